/*
 * Keeps the client's game sessions keyed by game id, and routes incoming session actions, status
 * changes and clock updates to the matching session; anything for an unknown id is dropped.
 * Watching takes two steps: WatchGame stores the game item and asks for the game, and when the
 * game data arrives the item is taken back out and a watch session is created and announced.
 * Starting a game creates a play session. If nobody listens to OnGameStarted yet, its id is kept
 * so RefireIfPending can announce it later or ResignIfPending can resign and close it. Sessions
 * remove themselves through Remove when closed.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using System.Linq;
using ChessFrameWork.SSubFrmwrk;

namespace ChessFrameWork
{
	public class LWSessionManager
	{
		private OnGame m_ongameattached;
        private OnGame m_ongamestarted;

        readonly ChessLobbyManager m_lobbymgr;
        readonly Dictionary<int, ILWGameSession> m_mapGames = new Dictionary<int,ILWGameSession>();
        /// <summary>
        /// Game items requested by WatchGame that are still waiting for their game data.
        /// </summary>
        readonly Dictionary<int, ClientGameItem> m_mapWaitingForMate = new Dictionary<int,ClientGameItem>();
		/// <summary>
		/// Id of one started game that has not been announced yet, or -1; a second unannounced
		/// start replaces it.
		/// </summary>
		int m_idPendingStartgameGame = -1;
        #region Construction
        public LWSessionManager(ChessLobbyManager _mgr)
		{
			m_lobbymgr = _mgr;
		}
        #endregion
        #region Events
        public event OnGame OnGameAttached { add { m_ongameattached += value; } remove { m_ongameattached -= value; } }
        public event OnGame OnGameStarted { add { m_ongamestarted += value; } remove { m_ongamestarted -= value; } }

        #endregion
        #region Actions
        /// <summary>
        /// The request is sent with recipient id 1.
        /// </summary>
        public void WatchGame(ClientGameItem _gm)
		{
			m_mapWaitingForMate[_gm.Id] = _gm;

			CBGameStatusChange aStatus = new CBGameStatusChange(CBGS.REQUESTGAME_ADDWATCHER,_gm.Id,IdMe);
			m_lobbymgr.Send(aStatus, 1);

		}
        // handling inbound actions
        public void HandleUserSessionAction(SessionAction _action)
		{
			int nIdGame = _action.IdGame;
            if (m_mapGames.ContainsKey(nIdGame))
            {
                m_mapGames[nIdGame].HandleSessionAction(_action);
            }
		}
        public void HandleUserSessionAction(CSocketsMessage _msg)
        {
            SessionAction action = new SessionAction(_msg);
            HandleUserSessionAction(action);
        }
        /// <summary>
        /// The waiting item, or null if none matches, is passed on so the watch session can take
        /// ids, header and clock from it.
        /// </summary>
        public void HandleUserGameData(CSocketsMessage _msg)
        {
            CBGameData gamedata = new CBGameData(_msg);
            ClientGameItem gameitm = null;

            if (m_mapWaitingForMate.TryGetValue(gamedata.GetIdGame(), out gameitm))
                m_mapWaitingForMate.Remove(gameitm.Id);
            HandleUserGameData(gamedata, gameitm);
        }
        /// <summary>
        /// A restart message carries both start data and the game, so the play session adopts the
        /// existing game instead of building a new one.
        /// </summary>
        public void HandleUserReStartGameData(CSocketsMessage _msg)
        {
            CBStartGameData startdata = new CBStartGameData(_msg);
            CBGameData gamedata = new CBGameData(_msg.GetPDataBuf());
            HandleStartGame(startdata, gamedata);
        }

        /// <summary>
        /// An existing session with the same id is replaced in the map without being closed.
        /// </summary>
        public void HandleUserGameData(CBGameData _gdata, ClientGameItem _itmGame)
        {
            ILWGameSession session = new LWWatchSession(this, _gdata, _itmGame);
            m_mapGames[session.IdGame] = session;
            if (m_ongameattached != null)
                m_ongameattached(this, session);
        }
		
		/// <summary>
		/// Returns false for unknown games, so the caller knows the status was not handled.
		/// </summary>
		public bool HandleStatusChange(CBGameStatusChange _stt)
		{
			int nIdGame = _stt.GetIdGame();
            if (m_mapGames.ContainsKey(nIdGame))
            {
                return m_mapGames[nIdGame].HandleStatusChange(_stt);
            }
            return false;
		}

		internal void Remove(ILWGameSession _sess)
		{
		    m_mapGames.Remove(_sess.IdGame);
        }

		public IEnumerable<ILWGameSession> Sessions { get { return m_mapGames.Values; } }
        // starting game
        public ChessLobbyManager LobbyManager { get { return m_lobbymgr; } }
        public int IdMe { get { return m_lobbymgr.LocalPlayer.Id; } }
        public void HandleStartGame(CBStartGameData _startData,CBGameData _gdata)
		{
            ILWGameSession session = new LWPlaySession(this, _startData, _gdata);
            m_mapGames[session.IdGame] = session;
            if (m_ongamestarted != null)
            {
                m_ongamestarted(this, session);
            }
            else
            {
                m_idPendingStartgameGame = session.IdGame;
            }
		}
        public void HandleStartGame(CBStartGameData _startData)
        {
            HandleStartGame(_startData, null);
        }

        /// <summary>
        /// The pending id is cleared once a listener exists, even if that session was removed in
        /// the meantime.
        /// </summary>
        public void RefireIfPending()
        {
            if (m_idPendingStartgameGame >= 0)
            {
                if (m_ongamestarted != null)
                {
                    ILWGameSession session = null;
                    if (m_mapGames.TryGetValue(m_idPendingStartgameGame, out session))
                    {
                        m_ongamestarted(this, session);
                    }
                    m_idPendingStartgameGame = -1;
                }
            }
        }
        /// <summary>
        /// Only a pending play session is resigned and closed; the pending id is cleared in every
        /// case.
        /// </summary>
        public void ResignIfPending()
        {
            if (m_idPendingStartgameGame >= 0)
            {
                ILWGameSession session = null;
                if (m_mapGames.TryGetValue(m_idPendingStartgameGame, out session))
                {
                    if (session is LWPlaySession)
                    {
                        LWPlaySession pls = (LWPlaySession)session;
                        pls.Resign();
                        pls.Close();
                    }
                }
                m_idPendingStartgameGame = -1;

            }

        }
        #endregion

        #region SetClock
        public void HandleSetClock(SetClockData _aSCD)
		{
			int nIdGame = _aSCD.IdGame;
            ILWGameSession gameSession = null;
            if (m_mapGames.TryGetValue(nIdGame, out gameSession))
            {
                gameSession.HandleSetClock(_aSCD);
            }
        }
        #endregion

        #region Find games
        /// <summary>
        /// A null predicate matches on type alone.
        /// </summary>
        bool HasGameType<T>(Predicate<T> _pred) where T : ILWGameSession
        {
            return Sessions.Any(s =>
                (s is T) && ((_pred != null) ? _pred((T)s) : true)
                );
        }
        public bool Watches { get { return this.HasGameType<LWWatchSession>(null); } }

        public bool InGame { get { return HasGameType<LWPlaySession>(null); } }
        /// <summary>
        /// Returns the first play session in the map's enumeration order, or null when there is
        /// none.
        /// </summary>
        public LWPlaySession GuessLastPlayed 
        { 
                get
                {
                    return (LWPlaySession)Sessions.FirstOrDefault(s => s is LWPlaySession)
;
                }
        }
        #endregion
    }
}
