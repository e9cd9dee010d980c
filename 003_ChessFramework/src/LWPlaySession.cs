/*
 * Runs the local player's side of a live game against one opponent: it builds or adopts the game,
 * runs the start handshake, and exchanges moves and status messages with the opponent through the
 * lobby manager. Moves the local player enters reach OnMove through the descriptor's move event
 * and are sent together with the time spent. Incoming actions and statuses update the same
 * descriptor. Once both sides are ready, a five-second timer checks whether the opponent has gone
 * quiet, and flag claims use a separate one-shot timer. Both timers post their work to the lobby's
 * synchronization context, so the handlers run there.
 */
using System;
using FrameWork;
using System.Threading;
using System.Linq;
using ChessFrameWork.SSubFrmwrk;

namespace ChessFrameWork
{
	public class LWPlaySession : LWSession
	{
		#region Members
		Side m_eLocalSide;
		int m_idOpponent;
		/// <summary>
		/// Time the local player's turn began. It is set when an opponent move arrives or the game
		/// starts, and OnMove uses it to measure thinking time.
		/// </summary>
		DateTime m_dtOfLastMove;
		bool m_bLocalReady = false;
		bool m_bOpponentReady = false;
		bool m_bBothReady = false;
        /// <summary>
        /// Draw offer from the opponent that is still awaiting an answer; it is rejected
        /// automatically when the local player moves.
        /// </summary>
        IOffer m_lastDrawOffer = null;
        Timer m_timerClaimFlag;
		Timer m_timerChecking = null;
		/// <summary>
		/// Environment.TickCount of the last incoming action or status; DoTimerCheck measures the
		/// opponent's silence from this value.
		/// </summary>
		int m_tmLastAction;
		OnReady m_ready;		
        OnDrawOffer m_ondrawoffer;
		bool m_bRated;
		bool m_bRematchSent;
        bool m_bIsRestart;
        /// <summary>
        /// TickCount when a disconnect win was last claimed, or -1 before any claim; it holds back
        /// further claims for 30 seconds.
        /// </summary>
        int m_nTickDisconTimer = -1;
        #endregion
        #region Construction
        public LWPlaySession(LWSessionManager _parent, CBStartGameData _startData, CBGameData _gdata)
            : base(_parent)
        {
            m_bIsRestart = _startData.IsRestart;

            CBGame g = null;
            // Without game data a fresh game is built; any start moves are loaded and the
            // descriptor moves to their end, so play continues after them.
            if (_gdata == null)
            {
                g = new CBGame();
                bool bStartWithMoves=false;
                if (_startData.HasStartMoves)
                {
                    g.Moves = _startData.StartMoves;
                    bStartWithMoves = true;
                }

                m_gd = new GameDescriptor(g);

                if (bStartWithMoves)
                {
                    m_gd.GotoEnd();
                }
            }
            else
            {
                GameAndDescriptor pgd = _gdata.GetPGameAndDescriptor();
                m_gd = pgd.GameDescriptor;
                g = pgd.Game;

                // On a restart, a stored LINE result is turned back into an unfinished game before
                // play resumes.
                if (_startData.IsRestart)
                {
                    LWWatchSession.PatchGameResult(pgd);
                }
            }
            
			// The header is overwritten from the start data in both branches, including today's
			// date.
			g.Header.White = _startData.GetStrWhite();
			g.Header.Black = _startData.GetStrBlack();
			g.Header.WhElo = _startData.WhElo;
			g.Header.BlElo = _startData.BlElo;
			g.Header.ClockParams = _startData.GetClockParams();
			g.Header.SetDate(CBDate.Today());
			g.Header.Site = A.StringTable.Get(7343);

			m_idGame = _startData.GetIdGame();
            m_idWhite = _startData.GetIdWhite();
            m_idBlack   = _startData.GetIdBlack();
			// The local side is white only when the white id equals the local player's id; every
			// other case makes the local player black.
			bool bIsLocalSideWhite = _startData.GetIdWhite() == m_parent.IdMe;
			m_eLocalSide = bIsLocalSideWhite ? Side.WHITE : Side.BLACK;
			m_idOpponent = bIsLocalSideWhite ? _startData.GetIdBlack() : _startData.GetIdWhite();

			// This subscription is what causes locally entered moves to be sent to the opponent.
			m_gd.OnMove += new MoveHandler(OnMove);
			m_bRated = _startData.Rated;

			m_cht = new ChatThread(m_parent.LobbyManager, m_idOpponent,m_idGame);

        }
		void OnMove(object sender,CBMove move,MoveEnterType eType,int nVarLevel)
		{
			// After a local move the opponent is to move, so this branch runs only for moves the
			// local player entered. Executing an incoming opponent move leaves the local side to
			// move and sends nothing.
			if (m_eLocalSide != m_gd.CurrentPosition.SideToMove )
			{
				HandleOwnMoveEntered();
				CBMove lastMove = new CBMove();
				// The move two places back is sent as a control record; with fewer than two moves
				// an empty move is used.
				if (m_gd.MoveNo >= 2)
					lastMove = m_gd.GetMove(m_gd.MoveNo - 2);

				DateTime now = DateTime.Now;
				TimeSpan diff = now.Subtract(m_dtOfLastMove);
				int myTicks = (int)diff.TotalMilliseconds;
				
				// Milliseconds become hundredths of a second; for example, 12346 ms gives 1234.6,
				// which rounds to 1235.
				int hundreds = (int)Math.Round(myTicks / 10f);

				MoveRecord smr = new MoveRecord(lastMove);
				
				// The move is sent as a main-line overwrite at index MoveNo-1, carrying its time
				// in hundredths.
				GameAction act = new GameAction(new CBMoveData(move,m_gd.MoveNo-1,hundreds,m_idGame,(int)MoveEnterType.MET_OVERWRITE_MAIN));
				SessionAction sa = new SessionAction(m_idGame,act,smr);
                sa.m_nId = -1;
				// The local annotation keeps the full millisecond count.
				move.GetOrCreatePAnnotation().SetTicks(myTicks);
				LobbyManager.Send(sa,m_idOpponent);		
			}
		}
		/// <summary>
		/// Any pending draw offer lapses once the local player moves.
		/// </summary>
		void HandleOwnMoveEntered()
		{
			if (m_lastDrawOffer != null)
			{
				m_lastDrawOffer.Reject();
				m_lastDrawOffer = null;
			}		
		}
        #endregion
        #region Action Handling
        public override void HandleSessionAction(SessionAction _action)
        {
            m_tmLastAction = Environment.TickCount;
            GameAction gAction = _action.GameAction;
            MoveRecord mr = _action.GetControlMove();
			
			// A move that arrives while the opponent is to move starts the local player's turn for
			// OnMove. The timestamp is taken before Execute changes the side to move.
			if (m_gd.CurrentPosition.SideToMove != m_eLocalSide)
			{
				if (gAction.m_eType == GameActionType.GA_CBMOVEDATA)
				{
				   m_dtOfLastMove = DateTime.Now;
				}
			}

            gAction.Execute(m_gd,mr);

        }
		#endregion
		#region GUI help
		void OnBothReady()
		{
			// When both sides asked at once, each also confirms the other's query; the second
			// start is not run again.
			if (m_bBothReady)
				return;
			// Starting resets the turn time and the activity time, then runs the silence check
			// every 5000 ms after an initial 5000 ms delay.
			m_dtOfLastMove = DateTime.Now;
			m_bBothReady = true;
            m_tmLastAction = Environment.TickCount;
            
			m_timerChecking = new Timer(new TimerCallback(CheckingCallback),null,5000,5000);

            if (m_ready != null)
                m_ready(this);
        }
        public bool IsRestart
        {
            get { return m_bIsRestart; }
        }
		/// <summary>
		/// The timer fires on a pool thread; posting moves the check onto the lobby's context.
		/// </summary>
		void CheckingCallback(object data)
		{
			LobbyManager.SyncContext.Post(new SendOrPostCallback(DoTimerCheck),data);
		}

		public Side LocalSide { get { return m_eLocalSide; } }
		/// <summary>
		/// Setting this to true starts the handshake. A restart sends QUERYRESTART and waits for
		/// RESTARTOK. Otherwise, if the opponent has already queried, this side confirms and starts
		/// at once; if not, it sends its own query. Setting false, or repeating the current value,
		/// sends nothing.
		/// </summary>
		public bool LocalReady
		{
			set
			{
				if (m_bLocalReady == value)
					return;
				m_bLocalReady = value;
				if (m_bLocalReady)
				{
                    if (m_bIsRestart)
                    {
                        SendRestartQuery();
                    }
                    else
                    {
                        if (m_bOpponentReady)
                        {
                            StartButtonOk();
                            OnBothReady();
                        }
                        else
                        {
                            StartButtonTest();
                        }
                    }
				}
			}
		}
        void SendRestartQuery()
        {
            SendStatus(CBGS.QUERYRESTART);
        }
		public bool BothReady
		{
			get {return m_bBothReady;}
		}
        /// <summary>
        /// White confirms with BEGINOKBLACK and black with BEGINOK, matching the replies
        /// HandleStatusChange gives to an incoming query.
        /// </summary>
        void StartButtonOk()
        {
            if (m_eLocalSide == Side.WHITE)
                SendStatus(CBGS.BEGINOKBLACK);
            else
                SendStatus(CBGS.BEGINOK);
        }
        void StartButtonTest()
        {
            if (m_eLocalSide == Side.WHITE)
                SendStatus(CBGS.QUERYBEGIN);
            else
                SendStatus(CBGS.QUERYBEGINBLACK);
        }
		public event OnReady OnReadyBoth
		{
			add { m_ready += value;}
			remove { m_ready -= value;}
		}
        public event OnDrawOffer OnDrawOffer
        { 
            add { m_ondrawoffer += value;} 
            remove { m_ondrawoffer -= value;} 
        }

        /// <summary>
        /// Claims a win on disconnect when the opponent is to move and has sent nothing for too
        /// long. It does nothing before the game starts, after it ends, while the local side is to
        /// move, or within 30 seconds of the previous claim.
        /// </summary>
        void DoTimerCheck(object pdummy)
        {
            if (m_timerChecking == null)
                return;

            if (GameResultExt.Finished(m_gd.Game.Result))
                return;
            if (m_nTickDisconTimer != -1)
            {
                if (Environment.TickCount - m_nTickDisconTimer < 30 * 1000)
                    return;
            }
            if (m_gd.CurrentPosition.SideToMove == LocalSide)
                return;
            // The allowed silence is 180 seconds when no clock is defined. With a clock it is five
            // times (start ticks / 40 + increment), and at least 20000. For example, start 300000
            // and increment 2000 give 5 × (7500 + 2000) = 47500 ms.
            int nMinMs = 180 * 1000;
            ClockParams cp = m_gd.Game.Header.ClockParams;
            if (cp.IsDefined)
                nMinMs = Math.Max(5 * ((int)cp.StartTicks / 40 + cp.IncTicks), 20000);
            if (Environment.TickCount - m_tmLastAction > nMinMs)
            {
                m_nTickDisconTimer = Environment.TickCount;
                SendStatus(CBGS.CLAIMWIN_ON_DISCONNECT);
            }

        }
        #endregion
        #region status handling
        /// <summary>
        /// Every status counts as activity for the silence check; statuses not handled here fall
        /// through to the base result handling.
        /// </summary>
        public override bool HandleStatusChange(CBGameStatusChange _stt)
		{
			m_tmLastAction = Environment.TickCount;
			
			switch (_stt.Status)
			{
				// ABORT is caught here, so the base class's ABORT case is not reached from a play
				// session.
				case CBGS.ABORT:
					SetAbort();
					return true;
				case CBGS.RESIGN: GetResigned(); return true;
				case CBGS.CLAIMFLAG:
					return GetClaimFlag();
                case CBGS.REJECT_CLAIMFLAG: GetRejectClaimFlag(); return true;
                case CBGS.ACCEPT_CLAIMFLAG: GetAcceptClaimFlag(); return true;
                // With no subscriber the offer is rejected at once. Otherwise it is kept as
                // LastDrawOffer until it is answered or the local player moves.
                case CBGS.OFFERDRAW:
				{
                    DrawOffer doffer = new DrawOffer(this);
                    if (m_ondrawoffer == null)
                    {
                        doffer.Reject();
                    }
                    else
                    {
                        m_lastDrawOffer = doffer;
                        m_ondrawoffer(this, doffer);
                    }

                    return true;
				}
			
				// If the local side is not ready yet, the query is remembered and answered when
				// LocalReady becomes true.
				case CBGS.QUERYBEGIN:
				{
					if (m_bLocalReady)
					{
						SendStatus(CBGS.BEGINOK);
						OnBothReady();
					}
					else
						m_bOpponentReady = true;
					return true;
				}

                case CBGS.QUERYBEGINBLACK:
				{
					if (m_bLocalReady)
					{
						SendStatus(CBGS.BEGINOKBLACK);
						OnBothReady();
					}
					else
						m_bOpponentReady = true;
					return true;
				}
				case CBGS.BEGINOK:
                case CBGS.RESTARTOK:
                case CBGS.BEGINOKBLACK:
					OnBothReady();
					return true;
                // A restart query is always confirmed; this side starts only when the opponent's
                // RESTARTOK arrives.
                case CBGS.QUERYRESTART:
                    SendStatus(CBGS.RESTARTOK);
                    return true;
				case CBGS.ALLOW_ABORT: AllowAbort();return true;
				default: return base.HandleStatusChange(_stt);
			}
        }
        bool m_bCanAbort;
        void AllowAbort()
        {
            m_bCanAbort = true;
        }
        /// <summary>
        /// A claim from the opponent is rejected while the game is running; the status counts as
        /// handled either way.
        /// </summary>
        bool GetClaimFlag()
        {
            if (!GameResultExt.Finished(m_gd.Game.Result))
                SendStatus(CBGS.REJECT_CLAIMFLAG);
            return true;
        }
        public void SetAbort()
        {
            SetResult(GameResult.LINE);
        }
        public void Abort()
        {
            SendStatus(CBGS.ABORT);
            SetAbort();
        }
		/// <summary>
		/// True once ALLOW_ABORT has arrived, or while the main line is empty. Once there are
		/// moves, only black may abort, and only while the main line holds exactly one move, so
		/// white cannot abort after its first move without permission.
		/// </summary>
		public bool CanAbort
        {
            get
            {
                if (m_bCanAbort)
                    return true;
                if (m_gd.MainLine.Any())
                {
                    if (m_eLocalSide == Side.BLACK)
                        return m_gd.MainLine.Count() == 1;
                    else
                        return false;
                }
                return true;
            }
		}
		//-------------------------
		void GetResigned()
		{
			SetLocalWins();
		}
		void SetOpponentWins()
		{
			GameResult eRes = (m_eLocalSide == Side.WHITE) ? GameResult.BLACK_WINS : GameResult.WHITE_WINS;
			SetResult(eRes);
		}
		void SetLocalWins()
		{
			GameResult eRes = (m_eLocalSide == Side.WHITE) ? GameResult.WHITE_WINS : GameResult.BLACK_WINS;
			SetResult(eRes);
		}
        /// <summary>
        /// An accept counts only while a claim timer is pending; if the game is still running, the
        /// win status is sent and the local side is set as winner.
        /// </summary>
        void GetAcceptClaimFlag()
        {
            if (m_timerClaimFlag == null)
                return;
            StopWaitingTimer();
            if (!GameResultExt.Finished(m_gd.Game.Result))
            {
                SetLocalWinsOnClaim();
                SetLocalWins();
            }
        }
        void GetRejectClaimFlag()
        {
            StopWaitingTimer();

        }
		#endregion
		#region Sending status
		/// <summary>
		/// Sends the game's result, whose number is the matching CBGS status.
		/// </summary>
		internal void FinalizeGame()
		{
			SendStatus((CBGS)(int)m_gd.Game.Result);
		}

		internal void SendStatus(CBGS eStatus)
		{
			CBGameStatusChange aStatus = new CBGameStatusChange(eStatus,m_idGame,m_parent.IdMe);			
			LobbyManager.Send(aStatus,m_idOpponent);
		}

		/// <summary>
		/// Sends TIMEOVERSTEPPED, then either an opponent win or a draw, depending on
		/// DrawChecker.CanWin for the position and the local side. Each outcome is both sent and
		/// recorded locally.
		/// </summary>
		public void SetTimeOverstepped()
		{
			SendStatus(CBGS.TIMEOVERSTEPPED);
			if (DrawChecker.CanWin(m_gd,m_eLocalSide == Side.WHITE))
			{
				SetOpponentWinsOnTime();
				SetOpponentWins();
			}
			else
			{
				SetDrawOnTime();
				SetDraw();
			}
		}

		internal void SetDrawOnTime()
		{
			SendStatus(CBGS.DRAW);
		}

		internal void SetOpponentWinsOnTime()
		{
			CBGS status = (m_eLocalSide == Side.WHITE) ? CBGS.BLACKWINS : CBGS.WHITEWINS;
			SendStatus(status);
		}

		internal void SetLocalWinsOnClaim()
		{
			CBGS status = (m_eLocalSide == Side.BLACK) ? CBGS.BLACKWINS : CBGS.WHITEWINS;
			SendStatus(status);
		}

        /// <summary>
        /// A one-shot timer waits 10 seconds plus the estimated latency for the opponent's answer,
        /// for example 10500 ms at 500 ms latency. It starts only when latency is under 3000 and no
        /// timer is pending. CLAIMFLAG is sent in every case.
        /// </summary>
        public void ClaimFlag()
        {
            if (m_timerClaimFlag == null)
            {
                if (LobbyManager.EstimatedLatency < 3000)
                {
                    int nMs = 10000 + LobbyManager.EstimatedLatency;
                    m_timerClaimFlag = new Timer(new TimerCallback(AfterTimerGotClaimFlag), null,
                        TimeSpan.FromMilliseconds(nMs), Timeout.InfiniteTimeSpan);
                }
            }
            SendStatus(CBGS.CLAIMFLAG);
        }
        void AfterTimerGotClaimFlag(object data)
        {
            LobbyManager.SyncContext.Post(new SendOrPostCallback(AfterTimerGotClaimFlagDo), data);
        }
        /// <summary>
        /// If no answer came before the timer fired and the game is still running, a disconnect win
        /// is claimed instead.
        /// </summary>
        void AfterTimerGotClaimFlagDo(object data)
        {
            if (m_timerClaimFlag == null)
                return;
            StopWaitingTimer();
            if (!GameResultExt.Finished(m_gd.Game.Result))
            {
                SendStatus(CBGS.CLAIMWIN_ON_DISCONNECT);
            }

        }
        /// <summary>
        /// Nulling the field lets a later ClaimFlag start a new timer, and makes late accepts or
        /// already-posted timer work do nothing.
        /// </summary>
        void StopWaitingTimer()
        {
            if (m_timerClaimFlag != null)
            {
                m_timerClaimFlag.Change(-1, -1);
                m_timerClaimFlag.Dispose();
                m_timerClaimFlag = null;
            }
        }
		/// <summary>
		/// Sends RESIGN and the matching opponent-wins status, then records the opponent's win.
		/// </summary>
		public void Resign()
		{
			SendStatus(CBGS.RESIGN);
			SetOpponentWinsOnTime();
            SetOpponentWins();
		}
        public void CloseWin()
        {
            SendStatus(CBGS.WINDOWCLOSED);
        }
		/// <summary>
		/// Tells the opponent the window closed, stops both timers, then closes the chat and leaves
		/// the manager.
		/// </summary>
		public override void Close()
		{
            CloseWin();

            StopWaitingTimer();
			if (m_timerChecking != null)
			{
				m_timerChecking.Change(-1,-1);
				m_timerChecking.Dispose();
			}

            base.Close();
		}

		public int IdOpponent
		{
			get { return m_idOpponent; }
		}
		public bool Rated
		{
			get
			{
				return m_bRated;
			}
		}
		/// <summary>
		/// The rematch keeps the clock and rating and gives the local player the other colour:
		/// white asks for black, and black asks for white.
		/// </summary>
		public void OfferRematch()
		{
			ChallengeItem challenge = new ChallengeItem();
			challenge.ChallengerId = m_parent.LobbyManager.IdMe;
			challenge.ClockParams = m_gd.Game.Header.ClockParams;
			challenge.ToBeChallengedId = IdOpponent;
			challenge.eType = 1;
			challenge.WithClock = true;

			challenge.ColorMode = (LocalSide != Side.BLACK) ? ChallengeColorMode.BLACK : ChallengeColorMode.WHITE;
			challenge.Rated = Rated;
			m_parent.LobbyManager.SendNewChallenge(challenge);
			m_bRematchSent = true;
		}
		public bool RematchSent
		{
			get
			{
				return m_bRematchSent;
			}
		}
        public void OfferDraw()
        {
			SendStatus(CBGS.OFFERDRAW);
        }
        public IOffer LastDrawOffer { get { return m_lastDrawOffer; } }

        /// <summary>
        /// Header names come from the start data, so the opponent's name is the header entry for
        /// the other side.
        /// </summary>
        public string OpponentName
        {
            get
            {
                if (m_eLocalSide == Side.WHITE)
                    return m_gd.Game.Header.Black;
                else
                    return m_gd.Game.Header.White;
            }
        }

        public override void HandleSetClock(SetClockData _aSCD)
        {
            // ignore
        }
        #endregion
    }

}
