namespace FrameWork
{
	/// <summary>
	/// Program version: major, minor, revision, build and platform. Compressed into one number
	/// as major (16 bits), minor (8), revision (8), build (16), platform (16), highest first.
	/// </summary>
	public class VersionCode
	{
		public VersionCode()
		{
		}

		public VersionCode(int _nMajor, int _nMinor, int _nRevision, int _nBuild, int _nPlatform)
		{
			this.m_nMajor = _nMajor;
			this.m_nMinor = _nMinor;
			this.m_nRevision = _nRevision;
			this.m_nBuild = _nBuild;
			this.m_nPlatform = _nPlatform;
		}

		public void CreateFromCompressed(ulong _nCompressed)
		{
			this.m_nMajor = (int)(_nCompressed >> 48) & 0xFFFF;
			this.m_nMinor = (int)(_nCompressed >> 40) & 0xFF;
			this.m_nRevision = (int)(_nCompressed >> 32) & 0xFF;
			this.m_nBuild = (int)(_nCompressed >> 16) & 0xFFFF;
			this.m_nPlatform = (int)_nCompressed & 0xFFFF;
		}

		public ulong GetCompressed()
		{
			return ((ulong)(uint)this.m_nMajor << 48) | ((ulong)(this.m_nMinor & 0xFF) << 40) | ((ulong)(this.m_nRevision & 0xFF) << 32) | ((ulong)(this.m_nBuild & 0xFFFF) << 16) | (ulong)(this.m_nPlatform & 0xFFFF);
		}

		/// <summary>
		/// Index into the connection's key table, below its 16 entries.
		/// </summary>
		public int GetNCryptIndex()
		{
			return (int)(this.GetCompressed() % 16);
		}

		public int m_nMajor;

		public int m_nMinor;

		public int m_nRevision;

		public int m_nBuild;

		public int m_nPlatform;
	}
}
