namespace FrameWork
{
	/// <summary>
	/// Host name and port of a server.
	/// </summary>
	public class NetAddress
	{
		public NetAddress()
		{
		}

		public NetAddress(string _strHost, int _nPort)
		{
			this.m_strHost = _strHost;
			this.m_nPort = _nPort;
		}

		public string m_strHost = "";

		public int m_nPort;
	}
}
