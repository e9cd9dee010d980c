/*
 * Follows a game being watched. It adopts the game sent by the server, takes ids, header and clock
 * from the lobby's game item when one is given, and applies incoming actions and clock updates to
 * the descriptor. It keeps its own move index and puts it back into the descriptor before each
 * update, so updates land where the previous one left off even if the index was moved in between.
 * Close sends REMOVE_WATCHER before the base cleanup.
 */
using FrameWork;

namespace ChessFrameWork
{
	public class LWWatchSession : LWSession
	{
		#region Members
        int m_nMoveIndex = -1;

		#endregion
		#region Construction
		public LWWatchSession(LWSessionManager _parent, CBGameData _gdata,ClientGameItem _itm) : base(_parent)
		{
			GameAndDescriptor pgd = _gdata.GetPGameAndDescriptor();
            m_gd = pgd.GameDescriptor;
			m_idGame = _gdata.GetIdGame();
            m_nMoveIndex = m_gd.MoveIndex;
            if (_itm!=null)
            {
                m_idWhite = _itm.m_idWhite;
                m_idBlack = _itm.m_idBlack;
                // When the data holds no game, a game containing only the item's header is
                // created.
                if (m_gd.Game == null)
                {
                    CBGame g = new CBGame();
                    g.Header = _itm.GetHeader();
                    m_gd.Game = g;
                }
            }
            PatchGameResult(pgd);

            // A clock is always set afterwards: the item's clock if it is defined, otherwise a
            // fixed default.
            if (m_gd.Game.Header.ClockParams == null || !m_gd.Game.Header.ClockParams.IsDefined)
            {
                if (_itm != null && _itm.ClockParams != null && _itm.ClockParams.IsDefined)
                {
                    m_gd.Game.Header.ClockParams = _itm.ClockParams;
                }
                else
                {
                    m_gd.Game.Header.ClockParams = new ClockParams(1, 0, 0);
                }
            }


			m_cht = new ChatThread(m_parent.LobbyManager,m_idGame);
		}
        /// <summary>
        /// Only LINE is changed, to GAME_UNFINISHED; every other result stays as it is.
        /// </summary>
        internal static void PatchGameResult(GameAndDescriptor pgd)
        {
            if (pgd.Game.Result == GameResult.LINE)
            {
                // restart of server with host running game
                pgd.Game.Result = GameResult.GAME_UNFINISHED;
            }
        }
		#endregion
		#region Properties
        public override GameDescriptor GameDescriptor
		{
			get {return m_gd;}
		}
		#endregion
		#region Actions
        public override void HandleSessionAction(SessionAction _action)
        {
            m_gd.MoveIndex = m_nMoveIndex;

            GameAction gAction = _action.GameAction;
            MoveRecord mr = _action.GetControlMove();
            // A whole new game sent with GA_SETGAME is patched the same way before it is applied.
            if (gAction.m_eType == GameActionType.GA_SETGAME)
            {
                PatchGameResult(gAction.m_pGameAndDescriptor);
            }

            bool bRes = gAction.Execute(m_gd,mr);
            m_nMoveIndex = m_gd.MoveIndex;
         
        }
        #endregion
        #region Close
        public override void Close()
		{
			int idMe = m_parent.IdMe;
			
			CBGameStatusChange aStatus = new CBGameStatusChange(CBGS.REMOVE_WATCHER,m_idGame,idMe);
			LobbyManager.Send(aStatus,1);

			base.Close();
		}
        #endregion
        #region others
        public override void HandleSetClock(SetClockData _aSCD)
        {
            m_gd.MoveIndex = m_nMoveIndex;
            CBMove prevMove = m_gd.PreviousMove;
            if (prevMove == null)
                return;
            // Proceeds only when the side of the previous move's piece fits the update's side to
            // move: a white move with black to move, or a black move with white to move.
            if ((PieceExt.Side(prevMove.Piece) == Side.WHITE) != _aSCD.IsBTM)
                return;

            CBAnnotation anno = prevMove.GetOrCreatePAnnotation();
            CBAnnotation newAnno = m_gd.BeginEditAnno();
            // The clock values go into the previous move's annotation, bracketed by the
            // descriptor's annotation edit and marked as a clock change.
            anno.SetClock(_aSCD.WhiteTicks, _aSCD.BlackTicks);
            m_gd.EndEditAnno(AnnoType.AT_CLOCK);
        }
        #endregion
    }
}
