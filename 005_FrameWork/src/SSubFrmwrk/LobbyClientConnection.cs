namespace FrameWork.SSubFrmwrk
{
	/// <summary>
	/// The connection a lobby manager logs on through.
	/// </summary>
	public class LobbyClientConnection : LogonClientConnection
	{
		public LobbyClientConnection(AuthenticationData _rAD, int _nLoginMode, NetAddress _rAddr, int _nTimeoutSecs) : base(_rAD, _rAddr, _nTimeoutSecs)
		{
			this.m_nLoginMode = _nLoginMode;
		}
	}
}
