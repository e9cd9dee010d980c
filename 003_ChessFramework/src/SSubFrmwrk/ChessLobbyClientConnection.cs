using FrameWork;
using FrameWork.SSubFrmwrk;

namespace ChessFrameWork.SSubFrmwrk
{
  /// <summary>
  /// Lobby connection that picks its encryption key from the server version once connected and
  /// hands group data to the lobby manager.
  /// </summary>
  public class ChessLobbyClientConnection : LobbyClientConnection
  {
    private ChessLobbyManager m_objChessLobbyManager;

    public ChessLobbyClientConnection(AuthenticationData rAD, int nLoginMode, NetAddress rAddr, int nTimeoutSecs)
      : base(rAD, nLoginMode, rAddr, nTimeoutSecs)
    {
      m_nLoginMode = nLoginMode;
      m_strPassword = rAD.PWD;
      m_strName = rAD.UID;
      m_netAddr = rAddr;
      // Fixed starting key, used only until ConnectHdl replaces it with the entry chosen by the
      // version code.
      m_nCryptKey = 0xE5813021; // init value                   
    }
    public ChessLobbyManager LobbyManager { get { return m_objChessLobbyManager; } set { m_objChessLobbyManager = value; } }
    
    public override void ConnectHdl(object sender, ConnectArgs e)
    {
      FireConnect(sender, e);

      VersionCode vc = GetPVersionCode();
      // The key index comes from the version code, so client and server must agree on the same key
      // table order.
      m_nCryptKey = glNCryptKeyArr[vc.GetNCryptIndex()];
    }
    public override void HandleYourIdMsg(CSocketsMessage rMsg)
    {
      // Stop the id timer first so a timeout cannot fire after the id has already arrived; the
      // field is cleared too, so DoLogon does not re-arm a disposed timer.
      StopIdTimer();
      YourIdData yid = new YourIdData(rMsg);
      // The key sent in the id message replaces the version-based key for all later traffic.
      SetCodeKey(yid.m_nCryptKey);
      m_nId = yid.m_nId;
      IdReceived(yid);
    }
    public override void OnReceiveIdTimeout()
    {
    }
    public override void OnGroupDataReceived(CSocketsMessage rMsg)
    {
      ChessLobbyManager lm = LobbyManager;
      // Group data can arrive before a lobby manager is attached; it is dropped rather than
      // dereferencing null.
      if (null == lm)
      {
        return;
      }
      lm.GroupDataReceived(rMsg);
    }
  }

}
