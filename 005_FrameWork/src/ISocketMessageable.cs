/*
 * Contract for objects that can produce a CSocketsMessage.
 */
namespace FrameWork
{
	public interface ISocketMessageable
	{
		CSocketsMessage GetSocketsMessage();
	}
}
