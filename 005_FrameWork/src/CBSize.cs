namespace FrameWork
{
	/// <summary>
	/// A width and a height.
	/// </summary>
	public class CBSize
	{
		public int cx;

		public int cy;
	}
}
