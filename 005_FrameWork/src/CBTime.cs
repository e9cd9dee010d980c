namespace FrameWork
{
	/// <summary>
	/// A time of day or a duration in hundredths of a second.
	/// </summary>
	public class CBTime
	{
		public CBTime(int _nTimeIn100th)
		{
			this.m_nTimeIn100th = _nTimeIn100th;
		}

		public int GetTimeIn100th()
		{
			return this.m_nTimeIn100th;
		}

		private readonly int m_nTimeIn100th;
	}
}
