using System;
using System.Linq;
using Android.Runtime;
using ChessFrameWork;
using ChessFrameWork.SSubFrmwrk;
using FrameWork;
using Xunit;
using static PlayChess.Tests.LobbyTestServer;

namespace PlayChess.Tests.App
{
	/// <summary>
	/// Watching the lobby's games as a new user does on the device: the broadcast list, its
	/// filters and search, a watched game and the lobby guard notice. The games run between other
	/// clients, driven with raw messages: their own play sessions stop at the hidden site name
	/// (LWPlaySession, DESIGN section 2) as each game starts.
	/// </summary>
	public class BroadcastsTests
	{
		/// <summary>
		/// The lobby with the accounts of anna (paid, so that no expiry dialog comes up) and the players.
		/// </summary>
		static LobbyTestServer Lobby(params string[] _players)
		{
			LobbyTestServer lobby = new LobbyTestServer(_players.Prepend("anna").Select(p => p + "\tpw\t" + p + "@example.org").ToArray());
			Assert.True(lobby.Server.MarkPaid("anna", 12));
			return lobby;
		}

		/// <summary>
		/// Anna logs on to watch from the dashboard; returns the broadcasts screen.
		/// </summary>
		static string LogOnToWatch(AppDriver _app)
		{
			_app.LogOn("Watch", "anna", "pw");
			Assert.True(AppDriver.Until(() => _app.Top is BroadCastsActivity && Platform.Dialogs.Count == 0), "not on the broadcasts");
			return _app.Run("screen");
		}

		/// <summary>
		/// White challenges black to a rated 5-minute game (blitz) or a casual 1-minute one
		/// (bullet), black accepts, and both players' sessions stop at the hidden lookup.
		/// </summary>
		static (ChessLobbyManager, ChessLobbyManager) StartGame(LobbyTestServer _lobby, string _strWhite, string _strBlack, bool _bRated)
		{
			ChessLobbyManager white = _lobby.LogOn(_strWhite, "pw", true);
			ChessLobbyManager black = _lobby.LogOn(_strBlack, "pw", true);
			LobbyTestServer.StartGame(white, black, _bRated ? 5 : 1, _bRated);
			return (white, black);
		}

		static int Rows(AppDriver _app) => ((Android.Support.V4.App.ListFragment)((BroadCastsActivity)_app.Top).SupportFragmentManager.FindFragmentByTag(BroadCastsFragment.TAG)).ListAdapter.Count;

		[Fact]
		public void BroadcastListShowsEachRunningGameAndFollowsGamesStartingAndEnding()
		{
			using (LobbyTestServer lobby = Lobby("bert", "carl", "dora", "emil"))
			using (AppDriver app = new AppDriver())
			{
				var (bert, carl) = StartGame(lobby, "bert", "carl", true);
				string screen = LogOnToWatch(app);
				Assert.Contains("#idviwClock1 \"bert-carl\"\n      TextView #idviwClock2 \"Rated blitz game\"", screen);

				StartGame(lobby, "dora", "emil", false);
				Assert.True(AppDriver.Until(() => Rows(app) == 2), "the new game is not listed");
				Assert.Contains("#idviwClock1 \"dora-emil\"\n      TextView #idviwClock2 \"Casual bullet game\"", app.Run("screen"));

				// The finished game's row shows its result through GameResult.ToDisplayString,
				// which stops at 003's hidden table.
				carl.Send(new CBGameStatusChange(CBGS.WHITEWINS, PlayChessApp.Current.LobbyManager.Games.Single(g => g.Title == "bert").Id, carl.IdMe), bert.IdMe);
				Exception ex = Record.Exception(() => AppDriver.Until(() => false));
				Assert.IsType<TypeInitializationException>(ex);
				Assert.Contains("A.StringTable", ex.Message);
				Assert.Contains("BroadCastItemView.DispHeader", ex.StackTrace);

				// Once its players have left, the game leaves the list.
				bert.LogOut();
				carl.LogOut();
				Assert.True(AppDriver.Until(() => Rows(app) == 1), "the game that ended is still listed");
				Assert.DoesNotContain("bert-carl", app.Run("screen"));
			}
		}

		[Fact]
		public void FiltersShowOnlyMatchingGamesStackAndComeOffWithBackAndClear()
		{
			using (LobbyTestServer lobby = Lobby("bert", "carl", "dora", "emil", "fred", "gina"))
			using (AppDriver app = new AppDriver())
			{
				StartGame(lobby, "bert", "carl", true);
				StartGame(lobby, "dora", "emil", true);
				StartGame(lobby, "fred", "gina", false);
				LogOnToWatch(app);
				Assert.Equal(3, Rows(app));

				app.Run("menu ID_CMD_FILTER");
				app.Run("type editWhiteMask be");
				app.Run("type editBlackMask carl");
				app.Run("type editEventMask rated");
				string screen = app.Run("tap BTN_SAVE");
				Assert.Equal(1, Rows(app));
				Assert.Contains("bert-carl", screen);
				Assert.Contains("menu: ID_CMD_CLEAR_BROADCAST_FILTER \"Clear filter\"\n", screen);
				app.Run("menu ID_CMD_CLEAR_BROADCAST_FILTER");
				Assert.Equal(3, Rows(app));

				// The row popup's filters stack.
				int nBert = PlayChessApp.Current.LobbyManager.Games.FindIndex(g => g.Title == "bert");
				app.Run("tap idviwPopup:" + nBert);
				screen = app.Run("menu ID_CMD_WATCH");
				Assert.Equal(2, Rows(app));
				Assert.DoesNotContain("fred-gina", screen);
				app.Run("tap idviwPopup:" + (screen.IndexOf("dora-emil") < screen.IndexOf("bert-carl") ? 0 : 1));
				screen = app.Run("menu ID_CMD_WATCH_W");
				Assert.Equal(1, Rows(app));
				Assert.Contains("dora-emil", screen);

				screen = app.Run("back");
				Assert.Equal(2, Rows(app));
				app.Run("tap idviwPopup:" + (screen.IndexOf("bert-carl") < screen.IndexOf("dora-emil") ? 0 : 1));
				screen = app.Run("menu ID_CMD_WATCH_BLACK");
				Assert.Equal(1, Rows(app));
				Assert.Contains("bert-carl", screen);

				screen = app.Run("menu ID_CMD_CLEAR_BROADCAST_FILTER");
				Assert.Equal(3, Rows(app));
				Assert.Contains("\"Clear filter\" disabled", screen);
				Assert.IsType<BroadCastsActivity>(app.Top);
			}
		}

		[Fact]
		public void QuickSearchFiltersTheListByItsWords()
		{
			using (LobbyTestServer lobby = Lobby("bert", "carl", "dora", "emil"))
			using (AppDriver app = new AppDriver())
			{
				StartGame(lobby, "bert", "carl", true);
				StartGame(lobby, "dora", "emil", false);
				LogOnToWatch(app);
				Assert.Equal(2, Rows(app));

				app.Run("menu ID_CMD_QUICK_SEARCH");
				app.Run("type search_src_text casual em");
				string screen = app.Run("tap search_go_btn");
				// The search intent went to the broadcasts screen itself.
				Assert.Equal(2, Platform.Activities.Count);
				Assert.Equal(1, Rows(app));
				Assert.Contains("dora-emil", screen);

				app.Run("back");
				Assert.Equal(2, Rows(app));
			}
		}

		[Fact]
		public void SearchSuggestsUpToSevenKeywordsOfTheGamesThatCompleteTheLastWord()
		{
			using (LobbyTestServer lobby = Lobby("bea", "ben", "bill", "bob", "bram", "bert"))
			using (AppDriver app = new AppDriver())
			{
				StartGame(lobby, "bea", "ben", true);
				StartGame(lobby, "bill", "bob", false);
				StartGame(lobby, "bram", "bert", true);
				LogOnToWatch(app);

				// Six names, blitz and bullet start with b.
				app.Run("menu ID_CMD_QUICK_SEARCH");
				string screen = app.Run("type search_src_text b");
				Assert.Contains("ListView #search_suggestions (7 items)", screen);

				screen = app.Run("type search_src_text rated bu");
				Assert.Contains("ListView #search_suggestions (1 items)\n    [0]\n      TextView #Text1 \"rated bullet\"", screen);
				app.Run("type search_src_text casual bu");
				screen = app.Run("item search_suggestions 0");
				Assert.Equal(1, Rows(app));
				Assert.Contains("bill-bob", screen);
			}
		}

		[Fact]
		public void TappingAGameWatchesItsMovesClocksAndEnd()
		{
			using (LobbyTestServer lobby = Lobby("bert", "carl"))
			using (AppDriver app = new AppDriver())
			{
				LogOnToWatch(app);
				var (bert, carl) = StartGame(lobby, "bert", "carl", true);
				Assert.True(AppDriver.Until(() => Rows(app) == 1), "the game is not listed");
				int idGame = PlayChessApp.Current.LobbyManager.Games[0].Id;
				CBMove e4 = Move(bert, carl, idGame, "e2", "e4", 1500, new CBMove());

				app.Run("item List 0");
				Assert.True(AppDriver.Until(() => app.Top is ServerWatchActivity && app.Device.Screen().Contains("<1. e4>")), "the game so far is not shown");
				string screen = app.Run("screen");
				Assert.Contains("== ServerWatchActivity \"bert - carl\"", screen);
				Assert.Contains("<rnbqkbnr/pppppppp/8/8/4P3/8/PPPP1PPP/RNBQKBNR b KQkq e3 0 1>", screen);
				Assert.Contains("<W 4:45 B ", screen);

				Move(carl, bert, idGame, "e7", "e5", 2000, e4);
				Assert.True(AppDriver.Until(() => app.Device.Screen().Contains("<1. e4 e5>")), "the new move did not arrive");
				Assert.Matches("<W 4:4\\d\\* B 4:40>", app.Run("screen"));

				carl.Send(new CBGameStatusChange(CBGS.WHITEWINS, idGame, carl.IdMe), bert.IdMe);
				Assert.True(AppDriver.Until(() => PlayChessApp.Current.LobbyManager.SessionManager.Sessions.Single().GameDescriptor.Game.Result == GameResult.WHITE_WINS), "no result");
				// The result stops the clocks.
				Assert.Matches("<W 4:4\\d B 4:40>", app.Run("screen"));

				// Leaving the game adds it to the history through a hidden lookup (A.MH).
				bert.LogOut();
				carl.LogOut();
				Assert.True(AppDriver.Until(() => PlayChessApp.Current.LobbyManager.Games.Count == 0), "the game is still listed");
				Exception ex = Record.Exception(() => app.Run("back"));
				Assert.IsType<TypeInitializationException>(ex);
				Assert.Contains("A.MH", ex.Message);
				Assert.Contains("AddWatchedToHistory", ex.StackTrace);
			}
		}

		/// <summary>
		/// A failed logon, then Cancel, leaves neither the notice nor the service; nor does a
		/// challenges change of the lobby left behind.
		/// </summary>
		[Fact]
		public void LobbyGuardNoticeShowsWhileLoggedOnAndGoesWithTheLobby()
		{
			using (LobbyTestServer lobby = Lobby())
			using (AppDriver app = new AppDriver())
			{
				Assert.Empty(Platform.Notifications);
				app.Run("tap Watch");
				app.Run("type TXT_UID anna");
				app.Run("type TXT_PWD wrong");
				Assert.True(app.Toast("tap BTN_LOGON", Platform.App.GetString(Resource.String.err_InvlPwd)), "wrong password not shown");
				app.Run("tap BTN_CANCEL");
				Assert.IsType<MainPlayChessActivity>(app.Top);
				Assert.Empty(Platform.Notifications);
				Assert.Empty(Platform.Services);

				string screen = app.LogOn("Watch", "anna", "pw");
				Assert.Contains("notification: PlayChess: " + Platform.App.GetString(Resource.String.notify_waitForLogin), screen);
				Assert.True(AppDriver.Until(() => app.Top is BroadCastsActivity && lobby.Server.IsLoggedOn("anna")), "not logged on");
				Assert.Single(Platform.Notifications);

				ChessLobbyManager lm = PlayChessApp.Current.LobbyManager;
				app.Run("back");
				Assert.IsType<MainPlayChessActivity>(app.Top);
				Assert.True(AppDriver.Until(() => !lobby.Server.IsLoggedOn("anna")), "still logged on");
				Assert.Empty(Platform.Notifications);
				Assert.Empty(Platform.Services);
				lm.EnactFormula(new ChallengeFormula());
				Assert.False(AppDriver.Until(() => Platform.Services.Count > 0, 1000), "service started again");
			}
		}
	}
}
