/*
 * An empty class: it declares no fields, properties or methods.
 */
namespace ChessFrameWork
{
	public class HeaderRec
	{
	}
}
