/*
 * Two kinds of alert message: informational or error.
 */
namespace FrameWork
{
	public enum AlertMsgType
	{
		Info,
		Error
	}
}
