using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.OS;
using ChessFrameWork;
using ChessFrameWork.SSubFrmwrk;
using FrameWork;
using FrameWork.SSubFrmwrk;
using LobbyServer;
using Xunit;

namespace PlayChess.Tests
{
	/// <summary>
	/// The lobby stand-in started in-process on port 4502 with an accounts file of its own, and
	/// lobby managers set up on it as PlayChessApp.SetupMgr sets them up. Dispose logs the managers
	/// out and stops the server.
	/// </summary>
	public sealed class LobbyTestServer : IDisposable
	{
		public const int WAIT_MS = 10000;

		public readonly ChessLobbyServer Server;
		public readonly string AccountsFile;
		readonly List<ChessLobbyManager> m_managers = new List<ChessLobbyManager>();

		/// <param name="_accounts">lines of the accounts file: id, password and e-mail, tab-separated</param>
		public LobbyTestServer(params string[] _accounts)
		{
			AccountsFile = Path.Combine(Path.GetTempPath(), "lobby-" + Guid.NewGuid().ToString("N") + ".txt");
			File.WriteAllLines(AccountsFile, _accounts);
			Server = new ChessLobbyServer(AccountsFile, TextWriter.Null);
			Server.Start();
		}

		/// <summary>
		/// A manager that is not connected yet, with the UI looper as its context.
		/// </summary>
		public ChessLobbyManager Create(AuthenticationData _auth, LobbyEvents _events)
		{
			ChessLobbyManager mgr = new ChessLobbyManager(new LobbyManagerAlertListener(), _auth) { Events = _events };
			mgr.SyncContext = Looper.MainLooper.SyncContext;
			m_managers.Add(mgr);
			return mgr;
		}

		/// <summary>
		/// Connects and waits for the session id.
		/// </summary>
		public ChessLobbyManager LogOn(string _strUID, string _strPwd, bool _bPlayMode, LobbyEvents _events = null)
		{
			LobbyEvents events = _events ?? new LobbyEvents();
			ChessLobbyManager mgr = Create(new AuthenticationData(_strUID, _strPwd, "") { PlayMode = _bPlayMode }, events);
			mgr.Connect();
			Assert.True(Pump(() => events.IdData != null), "no id for " + _strUID);
			return mgr;
		}

		/// <summary>
		/// Runs the UI looper until the condition holds or the time is up.
		/// </summary>
		public static bool Pump(Func<bool> _done, int _nMs = WAIT_MS)
		{
			return Looper.MainLooper.RunUntil(_done, _nMs);
		}

		/// <summary>
		/// The stop of every game start (DESIGN 11): the session manager builds the player's
		/// LWPlaySession, whose constructor reads the hidden site name.
		/// </summary>
		public static void AssertGameStartStops(Exception _ex)
		{
			Assert.IsType<TypeInitializationException>(_ex);
			Assert.Contains("A.StringTable", _ex.Message);
			Assert.Contains("LWPlaySession..ctor", _ex.StackTrace);
			Assert.Contains("LWSessionManager.HandleStartGame", _ex.StackTrace);
		}

		/// <summary>
		/// White challenges black with white's colour, black accepts, and both players' game starts
		/// stop at the play session.
		/// </summary>
		public static void StartGame(ChessLobbyManager _white, ChessLobbyManager _black, int _nMins, bool _bRated, int _nMs = WAIT_MS)
		{
			_white.SendNewChallenge(new ChallengeItem() { eType = 1, ToBeChallengedId = _black.IdMe, ClockParams = new ClockParams(_nMins, 0, 0), WithClock = true, Rated = _bRated, ColorMode = ChallengeColorMode.WHITE });
			Assert.True(Pump(() => _black.Challenges.Any(c => c.ChallengerId == _white.IdMe)), "no challenge");
			_black.AcceptChallenge(_black.Challenges.Single(c => c.ChallengerId == _white.IdMe));
			for (int i = 0; i < 2; i++)
				AssertGameStartStops(Record.Exception(() => Pump(() => false, _nMs)));
		}

		/// <summary>
		/// A move as LWPlaySession sends it, with the time it took and the move before it.
		/// </summary>
		public static CBMove Move(ChessLobbyManager _from, ChessLobbyManager _to, int _idGame, string _strFrom, string _strTo, int _nCentiSecs, CBMove _prev)
		{
			CBMove move = new CBMove((byte)ChessFramework.ChessRulesTests.Sq(_strFrom), (byte)ChessFramework.ChessRulesTests.Sq(_strTo), 0, 0);
			_from.Send(new SessionAction(_idGame, new GameAction(new CBMoveData(move, 0, _nCentiSecs, _idGame, 128)), new MoveRecord(_prev)) { m_nId = -1 }, _to.IdMe);
			return move;
		}

		public void Dispose()
		{
			m_managers.ForEach(m => m.LogOut());
			Server.Stop();
			File.Delete(AccountsFile);
		}
	}

	/// <summary>
	/// Lobby events as they came.
	/// </summary>
	public class LobbyEvents : ILobbyEvents
	{
		public YourIdData IdData;
		public bool InvalidPassword;
		public bool AlreadyLoggedOn;

		public void OnIdReceived(LobbyManager _sender, YourIdData _data) { IdData = _data; }
		public void OnInvalidPassword(LobbyManager _sender) { InvalidPassword = true; }
		public void OnAlreadyLoggedOn(LobbyManager _sender) { AlreadyLoggedOn = true; }
		public void OnReceivedStatistics(LobbyManager _sender, StatisticsData _stats) { }
		public void OnForceLogoff(LobbyManager _sender, int _nPopCount) { }
		public void OnAccountLockout(LobbyManager _sender) { }
		public void OnGuidDisabled(LobbyManager _sender) { }
		public void OnReceiveIdTimeout(LobbyManager _sender) { }
		public void OnAccessDenied(LobbyManager _sender) { }
		public void OnUnreachable(LobbyManager _sender) { }
	}
}
