/*
 * Contract for looking up an index with Find, which returns an int.
 */
namespace FrameWork
{
	public interface ISearchableIndexSubset
	{
		int Find(int _inx);
	}
}
