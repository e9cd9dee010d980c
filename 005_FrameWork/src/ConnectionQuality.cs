namespace FrameWork
{
	/// <summary>
	/// How good a player's connection is, as the server rates it.
	/// </summary>
	public class ConnectionQuality
	{
		public ConnectionQuality()
		{
		}

		public ConnectionQuality(short _nVal)
		{
			this.m_nVal = _nVal;
		}

		public short m_nVal;
	}
}
