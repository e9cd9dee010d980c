using System;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ChessFrameWork;
using ChessFrameWork.SSubFrmwrk;
using ChessFrameWork.UIControllers;
using VellaZa.MonoDroid;
using Xunit;
using static PlayChess.Tests.ChessFramework.ChessRulesTests;

namespace PlayChess.Tests.App
{
	/// <summary>
	/// The challenge room and the games it leads to, as the device drives them, against the lobby
	/// stand-in with paid accounts. The room stops on every resume at LoadFormula's hidden lookup,
	/// so past the first test its handlers are reached through RoomHost.
	/// </summary>
	public class ChallengeRoomTests
	{
		static readonly string[] ACCOUNTS = { "anna\tpw1\tanna@example.org", "bert\tpw2\tbert@example.org", "carl\tpw3\tcarl@example.org", "dora\tpw4\tdora@example.org", "emil\tpw5\temil@example.org" };

		static LobbyTestServer PaidLobby()
		{
			LobbyTestServer lobby = new LobbyTestServer(ACCOUNTS);
			foreach (string strAccount in ACCOUNTS)
				Assert.True(lobby.Server.MarkPaid(strAccount.Split('\t')[0], 12));
			return lobby;
		}

		/// <summary>
		/// The stop of every game start (DESIGN 11): the session manager builds the player's
		/// LWPlaySession, whose constructor reads the hidden site name.
		/// </summary>
		static void AssertGameStartStops(Exception _ex)
		{
			Assert.IsType<TypeInitializationException>(_ex);
			Assert.Contains("A.StringTable", _ex.Message);
			Assert.Contains("LWPlaySession..ctor", _ex.StackTrace);
			Assert.Contains("LWSessionManager.HandleStartGame", _ex.StackTrace);
		}

		/// <summary>
		/// A game of two players of the lobby, started as a challenge and its accept; both players'
		/// game starts stop at the play session. The game as a watching client's list shows it.
		/// </summary>
		static ClientGameItem StartGame(ChessLobbyManager _white, ChessLobbyManager _black, ChessLobbyManager _watcher)
		{
			_white.SendNewChallenge(new ChallengeItem() { eType = 1, ToBeChallengedId = _black.IdMe, ClockParams = new ClockParams(5, 0, 0), WithClock = true, Rated = true, ColorMode = ChallengeColorMode.WHITE });
			Assert.True(LobbyTestServer.Pump(() => _black.Challenges.Any(c => c.ChallengerId == _white.IdMe)), "no challenge");
			_black.AcceptChallenge(_black.Challenges.Single(c => c.ChallengerId == _white.IdMe));
			for (int i = 0; i < 2; i++)
				AssertGameStartStops(Record.Exception(() => AppDriver.Until(() => false, 3000)));
			Assert.True(AppDriver.Until(() => _watcher.Games.Any(g => g.m_idWhite == _white.IdMe)), "no game in the list");
			return _watcher.Games.Single(g => g.m_idWhite == _white.IdMe);
		}

		static void Move(ChessLobbyManager _player, ChessLobbyManager _opponent, ClientGameItem _game, string _from, string _to)
		{
			CBMove mv = new CBMove((byte)Sq(_from), (byte)Sq(_to), 0, 0);
			_player.Send(new SessionAction(_game.Id, new GameAction(new CBMoveData(mv, 0, 150, _game.Id, 128)), new MoveRecord(new CBMove())) { m_nId = -1 }, _opponent.IdMe);
		}

		static ImageView RatedIcon(AppDriver _app, int _nRow)
			=> ((ListView)_app.Top.FindViewById(Android.Resource.Id.List)).GetChildAt(_nRow).FindViewById<ImageView>(Resource.Id.ID_IMG_RATED);

		[Fact]
		public void QuickRepeatedAndEditedChallengesReachAnotherPlayerWhoAcceptsAndTheGameStartStops()
		{
			using (LobbyTestServer lobby = PaidLobby())
			{
				using (AppDriver app = new AppDriver())
				{
					app.Run("tap Play");
					app.Run("type TXT_UID anna");
					app.Run("type TXT_PWD pw1");
					Exception ex = Record.Exception(() => { app.Run("tap BTN_LOGON"); AppDriver.Until(() => false, 3000); });
					Assert.IsType<TypeInitializationException>(ex);
					Assert.Contains("PlayChessApp.LoadFormula", ex.StackTrace);
					Assert.Contains("ChallengesFragment.OnResume", ex.StackTrace);
				}
				Assert.True(LobbyTestServer.Pump(() => !lobby.Server.IsLoggedOn("anna")), "still logged on");

				using (AppDriver app = new AppDriver())
				{
					RoomHost.Open(app, "anna", "pw1");
					ChessLobbyManager bert = lobby.LogOn("bert", "pw2", true);
					app.Run("menu but_blitz");
					string screen = app.Run("dialog 3");
					Assert.Contains("toast: Your challenge was sent to 1 player.", screen);
					Assert.Contains("TextView #ID_TXT_TIME \"3 min + 2 sec\"", screen);
					Assert.Equal(Color.DarkGreen.ToArgb(), ((PorterDuffColorFilter)RatedIcon(app, 0).ColorFilter).Color.ToArgb());
					ChallengeItem seen = bert.Challenges.Single();
					Assert.Equal(("anna", "3+2", true), (seen.Title, seen.ClockParams.ToString(), seen.Rated));

					bert.DeclineChallenge(seen);
					app.Run("menu but_newChlng");
					Assert.True(LobbyTestServer.Pump(() => bert.Challenges.Count == 1), "not sent again");
					seen = bert.Challenges.Single();
					Assert.Equal(("3+2", true), (seen.ClockParams.ToString(), seen.Rated));

					bert.DeclineChallenge(seen);
					screen = app.Run("menu but_challenge");
					Assert.Contains("EditText #EDT_MIN_MINS \"3\"", screen);
					app.Run("type EDT_MIN_MINS 10");
					app.Run("type EDT_MAX_MINS 8");
					screen = app.Run("tap BTN_SAVE");
					Assert.IsType<ChallengeEditActivity>(app.Top);
					Assert.Contains("EditText #EDT_MAX_MINS \"8\" error: " + Android.Runtime.Platform.App.GetString(Resource.String.MIN_MAX_SEC_ERROR), screen);
					app.Run("type EDT_MAX_MINS 12");
					app.Run("check CHK_RATED");
					screen = app.Run("tap BTN_SAVE");
					Assert.IsType<RoomHost>(app.Top);
					Assert.Contains("TextView #ID_TXT_TIME \"10 min + 2 sec\"", screen);
					Assert.Equal(128, ((PorterDuffColorFilter)RatedIcon(app, 0).ColorFilter).Color.A);
					Assert.True(LobbyTestServer.Pump(() => bert.Challenges.Count == 1), "edited one not sent");
					seen = bert.Challenges.Single();
					Assert.Equal(("10+2", 2, false), (seen.ClockParams.ToString(), seen.ClockRange.Mins, seen.Rated));

					bert.AcceptChallenge(seen);
					for (int i = 0; i < 2; i++)
						AssertGameStartStops(Record.Exception(() => AppDriver.Until(() => false, 3000)));
					Assert.Empty(PlayChessApp.Current.LobbyManager.SessionManager.Sessions);
				}
			}
		}

		/// <summary>
		/// A server game, as far as it goes: the game that the accept of a listed challenge starts
		/// stops where the app's session manager builds its LWPlaySession, before ChallengesFragment
		/// can open ServerPlayActivity for it.
		/// </summary>
		[Fact]
		public void AcceptingAListedChallengeStartsTheGameWhichStopsAtItsPlaySession()
		{
			using (LobbyTestServer lobby = PaidLobby())
			using (AppDriver app = new AppDriver())
			{
				RoomHost.Open(app, "anna", "pw1");
				ChessLobbyManager bert = lobby.LogOn("bert", "pw2", true);
				// The title of a challenge is the user id, which the player list brings.
				Assert.True(AppDriver.Until(() => bert.UID == "bert"), "no player list");
				bert.SendNewChallenge(new ChallengeItem() { eType = 7, ToBeChallengedId = 1, ClockParams = new ClockParams(1, 0, 0), WithClock = true, Rated = true });
				Assert.True(AppDriver.Until(() => PlayChessApp.Current.LobbyManager.Challenges.Count == 1), "not listed");
				string screen = app.Run("screen");
				Assert.Contains("TextView #ID_TXT_TIME \"1 min + 0 sec\"", screen);
				Assert.Contains("TextView #ID_TXT_DESCR \"bert", screen);
				Assert.Equal(Color.Red.ToArgb(), ((PorterDuffColorFilter)RatedIcon(app, 0).ColorFilter).Color.ToArgb());

				Exception ex = Record.Exception(() => { app.Run("item List 0"); AppDriver.Until(() => false, 3000); });
				AssertGameStartStops(ex);
				Assert.Contains("ChessLobbyManager", ex.StackTrace);
				Assert.IsType<RoomHost>(app.Top);
				AssertGameStartStops(Record.Exception(() => AppDriver.Until(() => false, 3000)));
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
		/// room follows. Its line reaches the other watcher's chat thread, and the reply shows.
		/// </summary>
		[Fact]
		public void ChatOpenedFromTheGameMenuReachesTheOtherWatcherAndShowsTheReply()
		{
			using (LobbyTestServer lobby = PaidLobby())
			using (AppDriver app = new AppDriver())
			{
				RoomHost.Open(app, "anna", "pw1");
				ChessLobbyManager dora = lobby.LogOn("dora", "pw4", false);
				ClientGameItem game = StartGame(lobby.LogOn("bert", "pw2", true), lobby.LogOn("carl", "pw3", true), dora);
				ILWGameSession watched = null;
				dora.SessionManager.OnGameAttached += (m, s) => watched = s;
				dora.WatchGame(game);
				app.Run("menu but_followServer");
				Assert.True(AppDriver.Until(() => watched != null && app.Top is ServerWatchActivity), "not watching");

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
		/// Following the best game: the room's menu opens the server's best game in the watch
		/// screen, which shows its moves; when it ends the screen loads the next best game and stops
		/// there at the hidden lookup of AddWatchedToHistory, which files the game it leaves.
		/// </summary>
		[Fact]
		public void FollowingShowsTheBestGameAndGoesOnToTheNextWhenItEnds()
		{
			using (LobbyTestServer lobby = PaidLobby())
			using (AppDriver app = new AppDriver())
			{
				RoomHost.Open(app, "anna", "pw1");
				ChessLobbyManager guest = lobby.LogOn("", "", false);
				ChessLobbyManager bert = lobby.LogOn("bert", "pw2", true), carl = lobby.LogOn("carl", "pw3", true);
				ClientGameItem first = StartGame(bert, carl, guest);
				ClientGameItem next = StartGame(lobby.LogOn("dora", "pw4", true), lobby.LogOn("emil", "pw5", true), guest);

				app.Run("menu but_followServer");
				Assert.True(AppDriver.Until(() => app.Top is ServerWatchActivity), "not following");
				Assert.Equal(first.Id, PlayChessApp.Current.LobbyManager.SessionManager.Sessions.Single().IdGame);
				Move(bert, carl, first, "e2", "e4");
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
				Assert.Contains(PlayChessApp.Current.LobbyManager.SessionManager.Sessions, s => s.IdGame == next.Id);
			}
		}

		/// <summary>
		/// The challenge formula form shows the room's formula as the room hands it over (here set
		/// as the room's reset does, since the resume that loads it stops at LoadFormula) and
		/// returns the edited one, which the room enacts; saving it then stops at SaveFormula. The
		/// room offers to reset only a formula that is not the default.
		/// </summary>
		[Fact]
		public void TheFormulaFormEditsTheRoomsFormulaAndTheRoomEnactsIt()
		{
			using (LobbyTestServer lobby = PaidLobby())
			using (AppDriver app = new AppDriver())
			{
				RoomHost.Open(app, "anna", "pw1");
				Assert.Contains("menu: formulaReset \"Reset formula\" disabled", app.Run("screen"));
				ChessLobbyManager lm = PlayChessApp.Current.LobbyManager;
				ChallengeFormula formula = new ChallengeFormula();
				formula.SetByCommandId(ChallengeFormula.COMMAND_STRENGTH, (int)FormulaStrengthType.EQUAL, lm.LocalRating);
				formula.SetByCommandId(ChallengeFormula.COMMAND_CLOCK, (int)FormulaClockType.BLITZ, lm.LocalRating);
				lm.HumanFormula = formula;

				string screen = app.Run("menu but_formula");
				Assert.IsType<FormulaActivity>(app.Top);
				Assert.Contains("Spinner #spnStrength [2] Equal players", screen);
				Assert.Contains("Spinner #spnClock [2] Blitz", screen);
				app.Run("item spnStrength 0");
				app.Run("item spnClock 4");
				Exception ex = Record.Exception(() => app.Run("tap BTN_SAVE"));
				Assert.IsType<TypeInitializationException>(ex);
				Assert.Contains("PlayChessApp.SaveFormula", ex.StackTrace);
				Assert.Contains("ChallengesFragment.OnActivityResult", ex.StackTrace);

				Assert.Equal((FormulaStrengthType.STRONGER, FormulaClockType.SLOW), (lm.HumanFormula.m_eStrengthType, lm.HumanFormula.m_eClockType));
				Assert.Equal(PredefinedClockRanges.SLOW_TIME, lm.HumanFormula.TotalTimeRange);
				// Stronger players: 1 to 2000 above the rating the room handed over.
				Assert.Equal((formula.EloRange.Min + 181, formula.EloRange.Min + 2180), (lm.HumanFormula.EloRange.Min, lm.HumanFormula.EloRange.Max));
			}
		}
	}
}
