using FrameWork;

namespace ChessFrameWork
{
    /// <summary>
    /// Player Item Wrapping the local players data
    /// </summary>
    public class LocalChessPlayerItem : ChessPlayerItem
    {

        #region constructor

        /// <summary>
        /// Copies the given player's data and starts with a fresh playing mode.
        /// </summary>
        public LocalChessPlayerItem(ChessPlayerItem _itm)
            : base(_itm)
        {
            m_aPlayingMode = new ServerPlayingMode();
        }
        public LocalChessPlayerItem()
        {
            m_aPlayingMode = new ServerPlayingMode();
        }

        #endregion constructor

        #region GetterSetter
        // Setters
        public void SetAuthenticationData( AuthenticationData rAD )
        {
            // Copies the user id, nickname, password, hint and login mode from the authentication data.
            SetUserId( rAD.UID );
            m_aData.UserName    = rAD.Nickname;
            m_aData.PWD         = rAD.PWD;
            m_aData.PasswordHint= rAD.Hint;
            m_nLoginMode       = rAD.m_nMode;
            // A zero GUID leaves the stored GUID unchanged.
            if ( !rAD.GUID.IsZero() ) { m_aData.GUID = rAD.GUID;
            }
        }

        public ServerPlayingMode m_aPlayingMode { get; set; }
        public int m_nLoginMode { set; private get; }
        #endregion GetterSetter
    }
}
