// Stand-in for the chess lobby server (see ChessLobbyServer.cs): one game between two clients.
using System;
using System.Collections.Generic;
using FrameWork;
using ChessFrameWork;

namespace LobbyServer
{
	/// <summary>
	/// A game as the server keeps it: players, clock, rating, the moves played so far and its
	/// watchers. The clocks run from the first move, timed by the server.
	/// </summary>
	public class LobbyGame
	{
		public LobbyGame(int _idGame, LobbyClient _white, LobbyClient _black, ClockParams _aClock, RatingType _eRatingType, bool _bRated)
		{
			m_idGame = _idGame;
			m_white = _white;
			m_black = _black;
			m_eRatingType = _eRatingType;
			m_bRated = _bRated;
			CBGame aGame = new CBGame();
			aGame.Header.White = _white.m_strName;
			aGame.Header.Black = _black.m_strName;
			aGame.Header.WhElo = _white.IsGuest ? 0 : _white.m_account.GetElo(_eRatingType);
			aGame.Header.BlElo = _black.IsGuest ? 0 : _black.m_account.GetElo(_eRatingType);
			aGame.Header.ClockParams = _aClock;
			// The event names the kind of game, for instance "Rated blitz game".
			string strKind = _eRatingType == RatingType.BULLET ? "bullet" : _eRatingType == RatingType.BLITZ ? "blitz" : "slow";
			aGame.Header.Event = (_bRated ? "Rated " : "Casual ") + strKind + " game";
			aGame.Header.SetDate(CBDate.Today());
			m_gd = new GameDescriptor(aGame);
			m_anLeft[0] = m_anLeft[1] = (int)(_aClock.StartTicks / 10);
		}

		public readonly int m_idGame;
		public readonly LobbyClient m_white;
		public readonly LobbyClient m_black;
		public readonly RatingType m_eRatingType;
		public readonly bool m_bRated;
		public readonly GameDescriptor m_gd;
		public readonly List<LobbyClient> m_watchers = new List<LobbyClient>();
		/// <summary>
		/// The players who closed the game's window.
		/// </summary>
		public readonly HashSet<LobbyClient> m_closed = new HashSet<LobbyClient>();
		/// <summary>
		/// Time left of white and black in hundredths of a second, after the last move.
		/// </summary>
		readonly int[] m_anLeft = new int[2];
		long m_nLastMoveTick;

		public CHeader Header { get { return m_gd.Game.Header; } }

		public bool Finished { get { return GameResultExt.Finished(m_gd.Game.Result); } }

		public bool HasPlayer(LobbyClient _c)
		{
			return _c == m_white || _c == m_black;
		}

		public LobbyClient Opponent(LobbyClient _c)
		{
			return _c == m_white ? m_black : m_white;
		}

		public Side SideOf(LobbyClient _c)
		{
			return _c == m_white ? Side.WHITE : Side.BLACK;
		}

		/// <summary>
		/// Plays a move action of a player; returns false when it was not that player's turn or the
		/// move did not fit the game.
		/// </summary>
		public bool Play(LobbyClient _c, SessionAction _action)
		{
			if (Finished || m_gd.CurrentPosition.SideToMove != SideOf(_c))
				return false;
			int nMoveNo = m_gd.MoveNo;
			_action.GameAction.Execute(m_gd, _action.GetControlMove());
			if (m_gd.MoveNo == nMoveNo)
				return false;
			long nNow = Environment.TickCount64;
			int nSide = (int)SideOf(_c);
			if (nMoveNo > 0)
			{
				m_anLeft[nSide] -= (int)((nNow - m_nLastMoveTick) / 10);
			}
			m_anLeft[nSide] += Header.ClockParams.IncSecs * 100;
			m_nLastMoveTick = nNow;
			return true;
		}

		/// <summary>
		/// The clocks after the last move.
		/// </summary>
		public SetClockData GetClock()
		{
			return new SetClockData() { IdGame = m_idGame, IsBTM = m_gd.CurrentPosition.IsBTM, WhiteTicks = m_anLeft[0], BlackTicks = m_anLeft[1] };
		}

		/// <summary>
		/// True when the side to move has used up its time; the clock runs from the first move.
		/// </summary>
		public bool FlagFell(Side _eSide)
		{
			if (Finished || !Header.ClockParams.IsDefined || m_gd.MoveNo == 0 || m_gd.CurrentPosition.SideToMove != _eSide)
				return false;
			return m_anLeft[(int)_eSide] - (Environment.TickCount64 - m_nLastMoveTick) / 10 <= 0;
		}

		/// <summary>
		/// A finished game leaves the game list once neither player is at it any more.
		/// </summary>
		public bool Left
		{
			get { return Finished && (m_white.m_bGone || m_closed.Contains(m_white)) && (m_black.m_bGone || m_closed.Contains(m_black)); }
		}

		/// <summary>
		/// How the game lists show the game.
		/// </summary>
		public ClientGameItem GetItem()
		{
			return new ClientGameItem()
			{
				Id = m_idGame,
				Title = Header.White,
				m_strBlack = Header.Black,
				m_strTourn = Header.Event,
				m_idWhite = m_white.m_nId,
				m_idBlack = m_black.m_nId,
				m_nEloWhite = (short)Header.WhElo,
				m_nEloBlack = (short)Header.BlElo,
				m_nWatchers = m_watchers.Count,
				m_nMoves = (ushort)((m_gd.MoveNo + 1) / 2),
				ClockParams = Header.ClockParams
			};
		}
	}
}
