/*
 * Abstract base shared by play and watch sessions. It holds the game descriptor, game and player
 * ids, chat thread and owning manager, and maps the three result statuses and ABORT onto the
 * game's result. Close shuts the chat and removes the session from the manager. The base
 * constructor stores only the parent, so derived constructors must fill m_gd, m_idGame and m_cht.
 */
using System.Collections.Generic;
using FrameWork;
using ChessFrameWork.SSubFrmwrk;

namespace ChessFrameWork
{
	public abstract class LWSession : ILWGameSession
	{
		#region members
		// the below fields can be accessed by derived classes
		protected ChatThread m_cht;
		protected GameDescriptor m_gd;
		
		// id of the game
		protected int m_idGame;
        // players
        protected int m_idWhite;
        protected int m_idBlack;

		// the parent
        protected readonly LWSessionManager m_parent;

		// overridables
		abstract public void HandleSessionAction(SessionAction _action);
		abstract public void HandleSetClock(SetClockData _aSCD);


		protected LWSession(LWSessionManager _parent)
		{
            m_parent = _parent;
		}

        #endregion
        #region properties
        public virtual GameDescriptor GameDescriptor
		{
			get {return m_gd;}
		}
        #endregion
        // On Game Result
        #region Result
        public virtual bool HandleStatusChange(CBGameStatusChange _stt)
		{
			switch (_stt.Status)
			{
				case CBGS.WHITEWINS: SetResult(GameResult.WHITE_WINS); return true;
				case CBGS.DRAW:      SetResult(GameResult.DRAW); return true;
				case CBGS.BLACKWINS: SetResult(GameResult.BLACK_WINS); return true;
				case CBGS.ABORT:     SetResult(GameResult.LINE); return true;
				default: return false;
			}
		}
        public void SetDraw()
        {
            SetResult(GameResult.DRAW);
        }
        /// <summary>
        /// Writes straight into the game; no message is sent.
        /// </summary>
        public void SetResult(GameResult _res)
        {
            m_gd.Game.Result = _res;
        }
        #endregion
        #region Public Properties
        public int IdGame
		{
			get { return m_idGame; }
		}
		public IChatThread ChatThread
		{
			get { return m_cht; }
		}
		protected ChessLobbyManager LobbyManager
		{
			get { return m_parent.LobbyManager; }
        }
        #endregion
        public virtual void Close()
        {
            m_cht.Close();
            m_parent.Remove(this);
        }
    }
}
