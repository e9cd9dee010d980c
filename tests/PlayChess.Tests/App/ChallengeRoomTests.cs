using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ChessFrameWork;
using ChessFrameWork.SSubFrmwrk;
using ChessFrameWork.UIControllers;
using FrameWork;
using VellaZa.MonoDroid;
using VellaZa.MonoDroid.Utils;
using Xunit;
using static PlayChess.Tests.ChessFramework.ChessRulesTests;
using Fragment = Android.Support.V4.App.Fragment;

namespace PlayChess.Tests.App
{
	/// <summary>
	/// The challenge room and the games it leads to, against the lobby stand-in with paid accounts.
	/// The room stops on every resume at LoadFormula's hidden lookup (DESIGN 11), which the first
	/// test shows; past it the parts the room starts are started as the room starts them, from a
	/// plain host fragment, and the session layer is driven through ChessLobbyManager as the room
	/// drives it.
	/// </summary>
	public class ChallengeRoomTests
	{
		static readonly string[] ACCOUNTS = { "anna\tpw1\tanna@example.org", "bert\tpw2\tbert@example.org", "carl\tpw3\tcarl@example.org", "dora\tpw4\tdora@example.org", "emil\tpw5\temil@example.org" };

		// The room's request codes.
		const int REQUEST_CHALLENGE_EDIT = 1, REQUEST_FORMULA = 2, REQUEST_WATCH = 3, REQUEST_CLOCK_CHOICE = 5;

		static LobbyTestServer PaidLobby()
		{
			LobbyTestServer lobby = new LobbyTestServer(ACCOUNTS);
			foreach (string strAccount in ACCOUNTS)
				Assert.True(lobby.Server.MarkPaid(strAccount.Split('\t')[0], 12));
			return lobby;
		}

		/// <summary>
		/// Logs the app on to play as the logon screen does, through PlayChessApp.BeginGetLobbyManager.
		/// </summary>
		static ChessLobbyManager LogOn(string _strUID, string _strPwd)
		{
			PlayChessApp papp = PlayChessApp.Current;
			ChessLobbyManager lm = null;
			papp.BeginGetLobbyManager(new AuthenticationData(_strUID, _strPwd, "") { PlayMode = true }, ar => lm = papp.EndGetLobbyManager(ar));
			Assert.True(AppDriver.Until(() => lm != null), "no log-on");
			return lm;
		}

		/// <summary>
		/// The lobby manager's calls of ChallengesFragment.Challenge; gives the number of players
		/// the challenge was served to.
		/// </summary>
		static int Challenge(ChessLobbyManager _lm, ChallengeItem _itm)
		{
			int nServed = -1;
			_itm.WithClock = true;
			_itm.ChallengerId = _lm.IdMe;
			_itm.eType = 7;
			_itm.ToBeChallengedId = 1;
			_lm.BeginWaitForSeeksMatchNumber(ar => nServed = _lm.EndWaitForSeeksMatchNumber(ar), null);
			_lm.SendNewChallenge(_itm);
			Assert.True(AppDriver.Until(() => nServed >= 0), "not counted");
			return nServed;
		}

		/// <summary>
		/// The row view that the room's list makes for a challenge (ChallengeItemView is internal).
		/// </summary>
		static View Row(Context _ctx, ChallengeItem _itm)
		{
			Type t = typeof(PlayChessApp).Assembly.GetType("PlayChess.ChallengeItemView");
			View row = (View)Activator.CreateInstance(t, _ctx);
			t.GetProperty("Item").SetValue(row, _itm);
			return row;
		}

		static string Time(View _row) => _row.FindViewById<TextView>(Resource.Id.ID_TXT_TIME).Text;

		static Color Tint(View _row) => ((PorterDuffColorFilter)_row.FindViewById<ImageView>(Resource.Id.ID_IMG_RATED).ColorFilter).Color;

		/// <summary>
		/// A game of two players of the lobby, started as a challenge and its accept; both players'
		/// game starts stop at the play session. The game as a watching client's list shows it.
		/// </summary>
		static ClientGameItem StartGame(ChessLobbyManager _white, ChessLobbyManager _black, ChessLobbyManager _watcher)
		{
			LobbyTestServer.StartGame(_white, _black, 5, true, 3000);
			Assert.True(AppDriver.Until(() => _watcher.Games.Any(g => g.m_idWhite == _white.IdMe)), "no game in the list");
			return _watcher.Games.Single(g => g.m_idWhite == _white.IdMe);
		}

		/// <summary>
		/// The room's follow command (ChallengesFragment.OnFollowServer): the lobby manager's best
		/// game, loaded by WatchActions and opened in the watch screen in follow mode.
		/// </summary>
		static void Follow(AppDriver _app, Host _host)
		{
			ChessLobbyManager lm = PlayChessApp.Current.LobbyManager;
			FollowedGameHandler fgh = null;
			fgh = (lmg, game) =>
			{
				lmg.OnFollowedGame -= fgh;
				WatchActions.DoLoadGame(_host, game, (mgr, sess) => ServerWatchActivity.StartForResult(_host, REQUEST_WATCH, sess.IdGame, true));
			};
			lm.OnFollowedGame += fgh;
			lm.ViewBestGame();
			Assert.True(AppDriver.Until(() => _app.Top is ServerWatchActivity), "not following");
			_app.Run("screen");
		}

		/// <summary>
		/// Play on the dashboard, then the logon screen, opens the challenge room, whose resume
		/// stops at the hidden lookup of PlayChessApp.LoadFormula.
		/// </summary>
		[Fact]
		public void LoggingOnToPlayOpensTheRoomWhichStopsAtLoadFormula()
		{
			using (LobbyTestServer lobby = PaidLobby())
			using (AppDriver app = new AppDriver())
			{
				Exception ex = Record.Exception(() => { app.LogOn("Play", "anna", "pw1"); AppDriver.Until(() => false, 3000); });
				Assert.IsType<TypeInitializationException>(ex);
				Assert.Contains("PlayChessApp.LoadFormula", ex.StackTrace);
				Assert.Contains("ChallengesFragment.OnResume", ex.StackTrace);
				Assert.True(lobby.Server.IsLoggedOn("anna"));
			}
		}

		/// <summary>
		/// A quick challenge with the clock chosen in the clock choice dialog, and a custom one
		/// edited in ChallengeEditActivity (which refuses a minimum above the maximum), each sent
		/// as the room sends it, reach another player as made; their rows show clock and rated state.
		/// </summary>
		[Fact]
		public void QuickAndEditedChallengesReachAnotherPlayerAsMade()
		{
			using (LobbyTestServer lobby = PaidLobby())
			using (AppDriver app = new AppDriver())
			{
				ChessLobbyManager lm = LogOn("anna", "pw1");
				ChessLobbyManager bert = lobby.LogOn("bert", "pw2", true);
				Host host = Host.Open(app);

				Android.Support.V4.App.DialogFragment dlg = ClockChoiceDialogFragment.Create(new[] { new ClockParams(5, 0, 0), new ClockParams(3, 2, 0) });
				dlg.SetTargetFragment(host, REQUEST_CLOCK_CHOICE);
				dlg.Show(host.FragmentManager, "Challenge");
				Assert.Contains("item 1: 3 min + 2 sec", app.Run("screen"));
				app.Run("dialog 1");
				ClockParams clock = ClockChoiceDialogFragment.GetResult(host.Ok(REQUEST_CLOCK_CHOICE));
				Assert.Equal(1, Challenge(lm, new ChallengeItem() { ClockParams = clock, Rated = true }));
				Assert.True(LobbyTestServer.Pump(() => bert.Challenges.Count == 1 && lm.Challenges.Count == 1), "not served");
				ChallengeItem seen = bert.Challenges.Single();
				Assert.Equal(("anna", "3+2", true), (seen.Title, seen.ClockParams.ToString(), seen.Rated));
				View row = Row(app.Top, lm.Challenges.Single());
				Assert.Equal(("3 min + 2 sec", Color.DarkGreen.ToArgb()), (Time(row), Tint(row).ToArgb()));

				bert.DeclineChallenge(seen);
				ChallengeEditActivity.StartActivityForResult(host, REQUEST_CHALLENGE_EDIT, new ChallengeItem() { ClockParams = clock, Rated = true, WithClock = true });
				Assert.Contains("EditText #EDT_MIN_MINS \"3\"", app.Run("screen"));
				app.Run("type EDT_MIN_MINS 10");
				app.Run("type EDT_MAX_MINS 8");
				string screen = app.Run("tap BTN_SAVE");
				Assert.IsType<ChallengeEditActivity>(app.Top);
				Assert.Contains("EditText #EDT_MAX_MINS \"8\" error: " + Platform.App.GetString(Resource.String.MIN_MAX_SEC_ERROR), screen);
				app.Run("type EDT_MAX_MINS 12");
				app.Run("check CHK_RATED");
				app.Run("tap BTN_SAVE");
				ChallengeItem edited = CBEditorActivity<ChallengeItem, ChallengeEditFragment, TDataBufferMarchaller<ChallengeItem>>.GetData(host.Ok(REQUEST_CHALLENGE_EDIT));
				Assert.Equal(1, Challenge(lm, edited));
				Assert.True(LobbyTestServer.Pump(() => bert.Challenges.Count == 1), "edited one not served");
				seen = bert.Challenges.Single();
				Assert.Equal(("10+2", 2, false), (seen.ClockParams.ToString(), seen.ClockRange.Mins, seen.Rated));
				row = Row(app.Top, lm.Challenges.Single(c => c.ClockParams.StartMins == 10));
				Assert.Equal(("10 min + 2 sec", 128), (Time(row), (int)Tint(row).A));
			}
		}

		/// <summary>
		/// A server game, as far as it goes: another player's challenge is listed for us (its row
		/// shows whose and which clock), and its accept, as the room's OnSelected makes it, starts
		/// the game, which stops where the session managers build their LWPlaySession, before
		/// ChallengesFragment could open ServerPlayActivity for it.
		/// </summary>
		[Fact]
		public void AcceptingAListedChallengeStartsTheGameWhichStopsAtItsPlaySession()
		{
			using (LobbyTestServer lobby = PaidLobby())
			using (AppDriver app = new AppDriver())
			{
				ChessLobbyManager lm = LogOn("anna", "pw1");
				ChessLobbyManager bert = lobby.LogOn("bert", "pw2", true);
				// The title of a challenge is the user id, which the player list brings.
				Assert.True(AppDriver.Until(() => bert.UID == "bert"), "no player list");
				Assert.Equal(1, Challenge(bert, new ChallengeItem() { ClockParams = new ClockParams(1, 0, 0), Rated = true }));
				Assert.True(AppDriver.Until(() => lm.Challenges.Count == 1), "not listed");
				ChallengeItem listed = lm.Challenges.Single();
				View row = Row(app.Top, listed);
				Assert.Equal(("1 min + 0 sec", Color.Red.ToArgb()), (Time(row), Tint(row).ToArgb()));
				Assert.StartsWith("bert", row.FindViewById<TextView>(Resource.Id.ID_TXT_DESCR).Text);

				lm.AcceptChallenge(listed);
				for (int i = 0; i < 2; i++)
					LobbyTestServer.AssertGameStartStops(Record.Exception(() => AppDriver.Until(() => false, 3000)));
				Assert.Empty(lm.SessionManager.Sessions);
			}
		}

		/// <summary>
		/// The play screen's board, notation and clock, joined to a controller as ServerPlayFragment
		/// joins them (its session, which would hand it the game, is never built): two touches make
		/// a move of the side to move, the notation shows it and the clock runs for the other side.
		/// </summary>
		[Fact]
		public void TheBoardTakesAMoveOfTwoTouchesIntoTheGameOfItsController()
		{
			using (AppDriver app = new AppDriver())
			{
				View root = LayoutInflater.From(app.Top).Inflate(Resource.Layout.play_activity, null, false);
				PlayBoardView board = root.FindViewById<PlayBoardView>(Resource.Id.board);
				NotationView nota = root.FindViewById<NotationView>(Resource.Id.notation);
				ClockView clock = root.FindViewById<ClockView>(Resource.Id.clock);
				EngDBGameController ctrl = new EngDBGameController(Application.SynchronizationContext);
				ctrl.Add(clock);
				ctrl.Add(nota);
				ctrl.Add(board);
				board.OnMoveInput += OnMoveInputHandlers.OverwriteMain;
				CBGame game = new CBGame();
				game.Header.ClockParams = new ClockParams(5, 0, 0);
				ctrl.GameDescriptor = new GameDescriptor(game);
				board.CanMove[Side.WHITE] = true;
				clock.Start();
				Assert.True(AppDriver.Until(() => clock.ContentDescription == "W 5:00* B 5:00"), clock.ContentDescription);

				foreach (string strSq in new[] { "e7", "e5", "e2", "e4" })
				{
					int sq = Sq(strSq);
					float x = (sq >> 3) * 100 + 50, y = (7 - (sq & 7)) * 100 + 50;
					board.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, x, y, 0));
					board.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, x, y, 0));
				}
				Assert.True(AppDriver.Until(() => nota.ContentDescription == "1. e4"), nota.ContentDescription);
				Assert.Equal("rnbqkbnr/pppppppp/8/8/4P3/8/PPPP1PPP/RNBQKBNR b KQkq e3 0 1", board.ContentDescription);
				Assert.Equal("W 5:00 B 5:00*", clock.ContentDescription);
			}
		}

		/// <summary>
		/// Chat in a game as far as it goes: a played game's chat needs its play session, which is
		/// never built, so the chat screen is opened from the menu of the watched game that the
		/// room's follow command opens. Its line reaches the other watcher's chat thread, and the
		/// reply shows.
		/// </summary>
		[Fact]
		public void ChatOpenedFromTheGameMenuReachesTheOtherWatcherAndShowsTheReply()
		{
			using (LobbyTestServer lobby = PaidLobby())
			using (AppDriver app = new AppDriver())
			{
				LogOn("anna", "pw1");
				Host host = Host.Open(app);
				ChessLobbyManager dora = lobby.LogOn("dora", "pw4", false);
				ClientGameItem game = StartGame(lobby.LogOn("bert", "pw2", true), lobby.LogOn("carl", "pw3", true), dora);
				ILWGameSession watched = null;
				dora.SessionManager.OnGameAttached += (m, s) => watched = s;
				dora.WatchGame(game);
				Follow(app, host);
				Assert.True(AppDriver.Until(() => watched != null), "not watching");

				app.Run("menu play_chat");
				app.Run("type chatMsg Good luck to both");
				string screen = app.Run("tap chatSend");
				Assert.Contains("TextView #CHAT_MSG \"Good luck to both\"", screen);
				Assert.True(AppDriver.Until(() => watched.ChatThread.Count == 1), "not received");
				Assert.Equal(("anna", "Good luck to both"), (watched.ChatThread[0].SenderName, watched.ChatThread[0].MSG));

				watched.ChatThread.Reply("Thanks, anna");
				Assert.True(AppDriver.Until(() => ((ListView)app.Top.FindViewById(Resource.Id.chatList)).Count == 2), "no reply");
				screen = app.Run("screen");
				Assert.Contains("TextView #CHAT_UID \"dora\"", screen);
				Assert.Contains("TextView #CHAT_MSG \"Thanks, anna\"", screen);
			}
		}

		/// <summary>
		/// Following the best game: the room's follow command opens the server's best game in the
		/// watch screen, which shows its moves; when it ends the screen loads the next best game and
		/// stops there at the hidden lookup of AddWatchedToHistory, which files the game it leaves.
		/// </summary>
		[Fact]
		public void FollowingShowsTheBestGameAndGoesOnToTheNextWhenItEnds()
		{
			using (LobbyTestServer lobby = PaidLobby())
			using (AppDriver app = new AppDriver())
			{
				ChessLobbyManager lm = LogOn("anna", "pw1");
				Host host = Host.Open(app);
				ChessLobbyManager guest = lobby.LogOn("", "", false);
				ChessLobbyManager bert = lobby.LogOn("bert", "pw2", true), carl = lobby.LogOn("carl", "pw3", true);
				ClientGameItem first = StartGame(bert, carl, guest);
				ClientGameItem next = StartGame(lobby.LogOn("dora", "pw4", true), lobby.LogOn("emil", "pw5", true), guest);

				Follow(app, host);
				Assert.Equal(first.Id, lm.SessionManager.Sessions.Single().IdGame);
				LobbyTestServer.Move(bert, carl, first.Id, "e2", "e4", 150, new CBMove());
				Assert.True(AppDriver.Until(() => app.Top.FindViewById(Resource.Id.notation).ContentDescription == "1. e4"), "move not shown");
				string screen = app.Run("screen");
				Assert.StartsWith("== ServerWatchActivity \"bert - carl\"", screen);
				Assert.Contains("PlayBoardView #board <rnbqkbnr/pppppppp/8/8/4P3/8/PPPP1PPP/RNBQKBNR b KQkq e3 0 1>", screen);
				Assert.Matches("ClockView #clock <W 4:59 B [0-9:]+\\*>", screen);

				carl.Send(new CBGameStatusChange(CBGS.RESIGN, first.Id, carl.IdMe), bert.IdMe);
				carl.Send(new CBGameStatusChange(CBGS.WHITEWINS, first.Id, carl.IdMe), bert.IdMe);
				Exception ex = Record.Exception(() => AppDriver.Until(() => false, 3000));
				Assert.IsType<TypeInitializationException>(ex);
				Assert.Contains("PlayChessApp.AddWatchedToHistory", ex.StackTrace);
				Assert.Contains("ServerWatchFragment.OnLoadedDone", ex.StackTrace);
				Assert.Contains(lm.SessionManager.Sessions, s => s.IdGame == next.Id);
			}
		}

		/// <summary>
		/// The challenge formula form shows the formula as the room hands it over (a clone of the
		/// lobby manager's) and returns the edited one, which the lobby manager enacts as the room
		/// has it enacted; the room's next step, SaveFormula, is the hidden lookup that the first
		/// test shows stopping the room. The room's reset gives the default formula.
		/// </summary>
		[Fact]
		public void TheFormulaFormEditsTheRoomsFormulaAndTheLobbyEnactsIt()
		{
			using (LobbyTestServer lobby = PaidLobby())
			using (AppDriver app = new AppDriver())
			{
				ChessLobbyManager lm = LogOn("anna", "pw1");
				Host host = Host.Open(app);
				EloRating rating = lm.GetChessLocalPlayerItem().GetChessCBPlayerData().m_aEloRating;
				ChallengeFormula formula = new ChallengeFormula();
				formula.SetByCommandId(ChallengeFormula.COMMAND_STRENGTH, (int)FormulaStrengthType.EQUAL, rating);
				formula.SetByCommandId(ChallengeFormula.COMMAND_CLOCK, (int)FormulaClockType.BLITZ, rating);
				lm.HumanFormula = formula;

				FormulaActivity.StartForResult(host, REQUEST_FORMULA, lm.HumanFormula.Clone(), rating);
				string screen = app.Run("screen");
				Assert.IsType<FormulaActivity>(app.Top);
				Assert.Contains("Spinner #spnStrength [2] Equal players", screen);
				Assert.Contains("Spinner #spnClock [2] Blitz", screen);
				app.Run("item spnStrength 0");
				app.Run("item spnClock 4");
				app.Run("tap BTN_SAVE");
				lm.EnactFormula(CBEditorActivity<FormulaContainer, FormulaFragment, TDataBufferMarchaller<FormulaContainer>>.GetData(host.Ok(REQUEST_FORMULA)).Formula);

				Assert.Equal((FormulaStrengthType.STRONGER, FormulaClockType.SLOW), (lm.HumanFormula.m_eStrengthType, lm.HumanFormula.m_eClockType));
				Assert.Equal(PredefinedClockRanges.SLOW_TIME, lm.HumanFormula.TotalTimeRange);
				// Stronger players: 1 to 2000 above the rating the room handed over.
				Assert.Equal((formula.EloRange.Min + 181, formula.EloRange.Min + 2180), (lm.HumanFormula.EloRange.Min, lm.HumanFormula.EloRange.Max));
				// The room offers its reset only for a formula that is not the default, which its reset sets.
				Assert.False(lm.HumanFormula.IsDefault);
				lm.HumanFormula = new ChallengeFormula();
				Assert.True(lm.HumanFormula.IsDefault);
			}
		}

		/// <summary>
		/// A plain fragment, in an activity of its own, that only hosts what a test starts from it
		/// and keeps the results handed back to it.
		/// </summary>
		public class Host : Fragment
		{
			readonly List<(int nCode, int nResult, Intent data)> m_results = new List<(int, int, Intent)>();

			public override void OnActivityResult(int _requestCode, int _resultCode, Intent _data) => m_results.Add((_requestCode, _resultCode, _data));

			/// <summary>
			/// The data of the Ok result handed back for the request code.
			/// </summary>
			public Intent Ok(int _nCode)
			{
				Assert.True(AppDriver.Until(() => m_results.Any(r => r.nCode == _nCode)), "no result");
				var res = m_results.Single(r => r.nCode == _nCode);
				Assert.Equal((int)Result.Ok, res.nResult);
				return res.data;
			}

			public static Host Open(AppDriver _app)
			{
				Platform.StartActivity(typeof(HostActivity));
				_app.Run("screen");
				return Assert.IsType<HostActivity>(_app.Top).Host;
			}
		}

		public class HostActivity : Android.Support.V4.App.FragmentActivity
		{
			public readonly Host Host = new Host();

			protected override void OnCreate(Bundle _bundle)
			{
				base.OnCreate(_bundle);
				SupportFragmentManager.BeginTransaction().Add(Host, null).Commit();
			}
		}
	}
}
