using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Runtime;
using ChessFrameWork;
using ChessFrameWork.SSubFrmwrk;
using FrameWork;
using SkiaSharp;
using Xunit;
using static PlayChess.Tests.LobbyTestServer;

namespace PlayChess.Tests.App
{
	/// <summary>
	/// The account jobs of the app (issue 17) on the device against the lobby stand-in: stored
	/// accounts, account data, player data and password, photo, Elo data, payment account and
	/// expiry alerts.
	/// </summary>
	public class AccountJobsTests
	{
		const string ANNA = "anna\tsecret1\tanna@example.org";
		const string BERT = "bert\tsecret2\tbert@example.org";
		const string CARL = "carl\tsecret3\tcarl@example.org";

		/// <summary>
		/// Adds an account on the accounts screen: the log-on form, then the five data requests;
		/// the lobby is left when it is stored.
		/// </summary>
		static string AddAccount(AppDriver _app, LobbyTestServer _lobby, string _strUID, string _strPwd)
		{
			if (!(_app.Top is AccountsActivity))
				_app.Run("tap Accounts");
			_app.Run("menu idviwAdd");
			Assert.IsType<LogonActivity>(_app.Top);
			_app.Run("type TXT_UID " + _strUID);
			_app.Run("type TXT_PWD " + _strPwd);
			_app.Run("tap BTN_LOGON");
			Assert.True(AppDriver.Until(() => _app.Top is AccountsActivity && PlayChessApp.Current.CBAccountsManager.Exists(_strUID) && !_lobby.Server.IsLoggedOn(_strUID)), "not stored: " + _strUID);
			return _app.Run("screen");
		}

		/// <summary>
		/// Taps the account's row: it logs on and opens the account overview.
		/// </summary>
		static string OpenOverview(AppDriver _app, int _nRow)
		{
			_app.Run("item List " + _nRow);
			Assert.True(AppDriver.Until(() => _app.Top is AccountDataActivity), "no account overview");
			return _app.Run("screen");
		}

		/// <summary>
		/// The player data on the server, sent by the user from another client.
		/// </summary>
		static void SetServerPlayerData(LobbyTestServer _lobby, string _strUID, string _strPwd, Action<ChessCBPlayerData> _edit)
		{
			ChessLobbyManager mgr = _lobby.LogOn(_strUID, _strPwd, true);
			ChessCBPlayerData data = ServerPlayerData(mgr, _strUID);
			_edit(data);
			mgr.SetPlayerItem(new LocalChessPlayerItem() { m_aData = data });
			mgr.SendPlayerData();
			mgr.LogOut();
			Assert.True(Pump(() => !_lobby.Server.IsLoggedOn(_strUID)), "not logged off");
		}

		static ChessCBPlayerData ServerPlayerData(ChessLobbyManager _mgr, string _strUID)
		{
			ChessCBPlayerData data = null;
			_mgr.BeginGetPlayerData(_strUID, ar => data = _mgr.EndGetPlayerData(ar));
			Assert.True(Pump(() => data != null), "no player data");
			return data;
		}

		static string[] Rows(string _strScreen)
		{
			return Regex.Matches(_strScreen, "#idviwAcctNo \"(\\w+)\"").Select(m => m.Groups[1].Value).ToArray();
		}

		static string PictureFile(int _nWidth, int _nHeight)
		{
			string strFile = Path.Combine(Path.GetTempPath(), "pic-" + Guid.NewGuid().ToString("N") + ".png");
			using (SKBitmap bmp = new SKBitmap(_nWidth, _nHeight))
			using (FileStream stream = File.Create(strFile))
			{
				bmp.Erase(SKColors.SteelBlue);
				bmp.Encode(stream, SKEncodedImageFormat.Png, 100);
			}
			return strFile;
		}

		[Fact]
		public void StoredAccountsAreAddedListedSetToLogOnAndRemoved()
		{
			using (LobbyTestServer lobby = new LobbyTestServer(ANNA, BERT, CARL))
			{
				SetServerPlayerData(lobby, "bert", "secret2", d => d.GeoCoords.Country = CBNCode.CBN_GER);
				using (AppDriver app = new AppDriver())
				{
					string screen = app.Run("tap Accounts");
					Assert.Contains("ListView #List (0 items)", screen);
					AddAccount(app, lobby, "anna", "secret1");
					AddAccount(app, lobby, "bert", "secret2");
					screen = AddAccount(app, lobby, "carl", "secret3");
					Assert.Contains("ListView #List (3 items)", screen);
					// The newest is the log-on account, at the top; each row shows the id and the flag.
					Assert.Equal(new[] { "carl", "bert", "anna" }, Rows(screen));
					Assert.Contains("#idviwAcctNo \"bert\"\n      TextView #idviwDetails \"[flag_ger] Germany\"", screen);
					Assert.Contains("#idviwAcctNo \"anna\"\n      TextView #idviwDetails \"[flag_none] Unknown\"", screen);

					screen = app.Run("tap idivActionIndicator:0");
					Assert.Contains("popup: idmiLogin \"Use to log on\" disabled checked", screen);
					app.Run("back");
					app.Run("tap idivActionIndicator:2");
					screen = app.Run("menu idmiLogin");
					Assert.Equal(new[] { "anna", "carl", "bert" }, Rows(screen));
					app.Run("tap idivActionIndicator:2");
					screen = app.Run("menu idmiRemove");
					Assert.Equal(new[] { "anna", "carl" }, Rows(screen));

					// Play logs on with anna without the form; the challenge room then stops at its
					// hidden formula lookup (PlayChessApp.LoadFormula, A.MH).
					app.Run("back");
					Exception ex = Record.Exception(() => app.Run("tap Play"));
					Assert.IsType<TypeInitializationException>(ex);
					Assert.Contains("PlayChessApp.LoadFormula", ex.StackTrace);
					Assert.True(lobby.Server.IsLoggedOn("anna"));
					Assert.DoesNotContain(Platform.Activities, a => a is LogonActivity);
				}
			}
		}

		[Fact]
		public void TappedAccountShowsTheServersDataAndSaveStoresIt()
		{
			using (LobbyTestServer lobby = new LobbyTestServer(ANNA))
			{
				Assert.True(lobby.Server.MarkPaid("anna", 12));
				SetServerPlayerData(lobby, "anna", "secret1", d => { d.FirstName = "Anna"; d.GeoCoords.Country = CBNCode.CBN_SWE; });
				using (AppDriver app = new AppDriver())
				{
					AddAccount(app, lobby, "anna", "secret1");
					string screen = OpenOverview(app, 0);
					Assert.True(lobby.Server.IsLoggedOn("anna"));
					Assert.Contains("TextView #plViewName \"anna\"\n    TextView #plN \"Anna\"", screen);
					Assert.Contains("VarValItemView #ITM_ELO_BLITZ \"0 / 0\"", screen);
					string strPaidUntil = new CBDate(DateTime.Today.AddMonths(12).Year, DateTime.Today.AddMonths(12).Month, DateTime.Today.AddMonths(12).Day).ToLocalizedString();
					Assert.Contains("VarValItemView #ITM_EXPIRY_MOBILE \"" + strPaidUntil + "\"", screen);

					screen = app.Run("tap BTN_SAVE");
					Assert.True(AppDriver.Until(() => app.Top is AccountsActivity && !lobby.Server.IsLoggedOn("anna")), "not back on the list");
					Assert.Contains("TextView #idviwDetails \"[flag_swe] Sweden\"", app.Run("screen"));
					// The server got back the data it had sent.
					ChessCBPlayerData data = ServerPlayerData(lobby.LogOn("anna", "secret1", false), "anna");
					Assert.Equal(("Anna", CBNCode.CBN_SWE), (data.FirstName, data.GeoCoords.Country));
				}
			}
		}

		/// <summary>
		/// The player data form wants both names, and with both the player summary it returns to
		/// stops at its hidden separator (A.MH.T(654), DESIGN 11). So the overview hands on here,
		/// as its Save does, what the form returns, with one name: the player data and the new
		/// password go to the server, and the next log-on takes the new password.
		/// </summary>
		[Fact]
		public void PlayerDataAndNewPasswordGoToTheServerAndBothNamesStopAtTheSummary()
		{
			using (LobbyTestServer lobby = new LobbyTestServer(ANNA))
			using (AppDriver app = new AppDriver())
			{
				AddAccount(app, lobby, "anna", "secret1");
				OpenOverview(app, 0);
				AccountDataActivity overview = (AccountDataActivity)app.Top;
				ChessCBPlayerData data = overview.FindViewById<PlayerDataShortView>(Resource.Id.ITM_ACCOUNT_INFO).PlayerData;
				data.FirstName = "Anna";
				data.GeoCoords.Country = CBNCode.CBN_GER;
				data.PWD = "newpw1";
				overview.OnSaveData(overview, data, null, true);
				string screen = app.Run("screen");
				Assert.Contains("toast: " + Platform.App.GetString(Resource.String.MSG_PWD_CHANGE_DONE), screen);
				Assert.Contains("TextView #idviwDetails \"[flag_ger] Germany\"", screen);
				Assert.True(AppDriver.Until(() => !lobby.Server.IsLoggedOn("anna")), "not logged off");
				LobbyEvents old = new LobbyEvents();
				lobby.Create(new AuthenticationData("anna", "secret1", ""), old).Connect();
				Assert.True(Pump(() => old.InvalidPassword), "the old password still logs on");

				// The app logs on with the new password it stored; the server has the one name.
				screen = OpenOverview(app, 0);
				Assert.Contains("TextView #plN \"Anna\"", screen);
				app.Run("tap BTN_ACCOUNT_INFO");
				screen = app.Run("tap BTN_SAVE");
				Assert.Contains("#editLastName \"\" error: " + Platform.App.GetString(Resource.String.vald_error_msg_last_req), screen);
				app.Run("type editLastName Berg");
				Exception ex = Record.Exception(() => app.Run("tap BTN_SAVE"));
				Assert.IsType<TypeInitializationException>(ex);
				Assert.Contains("A.MH", ex.Message);
				Assert.Contains("PlayerDataShortView.LoadData", ex.StackTrace);
			}
		}

		/// <summary>
		/// The form takes a picture from the gallery, the camera or the crop app, or clears it. Its
		/// Save stops at the player summary (see above), so the overview hands on the picture the
		/// form made as its Save does.
		/// </summary>
		[Fact]
		public void PictureFromGalleryCameraOrCropGoesToTheServerAndTheList()
		{
			string[] files = { PictureFile(40, 30), PictureFile(30, 40), PictureFile(20, 20) };
			try
			{
				using (LobbyTestServer lobby = new LobbyTestServer(ANNA))
				using (AppDriver app = new AppDriver())
				{
					AddAccount(app, lobby, "anna", "secret1");
					OpenOverview(app, 0);
					app.Run("tap BTN_ACCOUNT_INFO");
					Assert.Contains("waiting for another app: android.intent.action.GET_CONTENT", app.Run("tap btn_edit"));
					Assert.Contains("ImageView #image picture 40x30", app.Run("pick " + files[0]));
					Assert.Contains("waiting for another app: android.media.action.IMAGE_CAPTURE", app.Run("tap btn_camera"));
					Assert.Contains("ImageView #image picture 30x40", app.Run("pick " + files[1]));
					Assert.Contains("waiting for another app: android.intent.action.CHOOSER", app.Run("tap btn_revert"));
					Assert.Contains("ImageView #image picture 20x20", app.Run("pick " + files[2]));
					string screen = app.Run("tap btn_clear");
					Assert.Contains("ImageView #image\n", screen);
					Assert.DoesNotContain("btn_revert", screen);
					app.Run("tap btn_edit");
					app.Run("pick " + files[0]);
					PlayerDataEditFragment form = (PlayerDataEditFragment)((PlayerDataEditActivity)app.Top).SupportFragmentManager.FindFragmentByTag("CBEditorFragment");
					byte[] pic = form.Data.m_bPicture;

					app.Run("back");
					AccountDataActivity overview = (AccountDataActivity)app.Top;
					overview.OnSaveData(overview, overview.FindViewById<PlayerDataShortView>(Resource.Id.ITM_ACCOUNT_INFO).PlayerData, pic, false);
					Assert.Contains("ImageView #idviwPortrait picture 40x30", app.Run("screen"));
					Assert.True(AppDriver.Until(() => !lobby.Server.IsLoggedOn("anna")), "not logged off");
					ChessLobbyManager mgr = lobby.LogOn("anna", "secret1", false);
					byte[] stored = null;
					mgr.BeginGetPicture("anna", ar => stored = mgr.EndGetPicture(ar));
					Assert.True(Pump(() => stored != null), "no picture on the server");
					Assert.Equal(pic, stored);
				}
			}
			finally
			{
				Array.ForEach(files, File.Delete);
			}
		}

		/// <summary>
		/// A played game's client sessions stop at the hidden site name (LWPlaySession,
		/// A.StringTable.Get(7343)) on the looper, so the rated game is played here with the
		/// messages its sessions send, as LobbySessionTests does.
		/// </summary>
		[Fact]
		public void EloScreenShowsTheServersEloDataAndARatedGameChangesIt()
		{
			using (LobbyTestServer lobby = new LobbyTestServer(ANNA, BERT))
			using (AppDriver app = new AppDriver())
			{
				AddAccount(app, lobby, "anna", "secret1");
				OpenOverview(app, 0);
				string screen = app.Run("tap BTN_ELO_DATA");
				Assert.IsType<EloDataActivity>(app.Top);
				Assert.Contains("TextView \"Blitz\"\n  VarValItemView #ITM_ELO \"0\"\n  VarValItemView #ITM_MIN_ELO \"0\"\n  VarValItemView #ITM_MAX_ELO \"1580\"\n  VarValItemView #ITM_GAMES_COUNT \"0\"", screen);
				app.Run("back");
				app.Run("tap BTN_CANCEL");
				Assert.True(AppDriver.Until(() => !lobby.Server.IsLoggedOn("anna")), "not logged off");

				ChessLobbyManager anna = lobby.LogOn("anna", "secret1", true);
				ChessLobbyManager bert = lobby.LogOn("bert", "secret2", true);
				StartGame(anna, bert, 5, true, 2000);
				int nNewElo = 0;
				anna.OnEloChanged += (m, a) => nNewElo = a.NewElo;
				// Bert resigns game 1, the server's first.
				bert.Send(new CBGameStatusChange(CBGS.RESIGN, 1, bert.IdMe), anna.IdMe);
				bert.Send(new CBGameStatusChange(CBGS.WHITEWINS, 1, bert.IdMe), anna.IdMe);
				Assert.True(Pump(() => nNewElo > 0), "not rated");
				anna.LogOut();
				bert.LogOut();
				Assert.True(Pump(() => !lobby.Server.IsLoggedOn("anna")), "not logged off");

				screen = OpenOverview(app, 0);
				Assert.Contains("VarValItemView #ITM_ELO_BLITZ \"0 / 1\"", screen);
				screen = app.Run("tap BTN_ELO_DATA");
				// Blitz, the second of the three types: one won game, 1580 to 1665.
				Assert.Contains("VarValItemView #ITM_MAX_ELO \"1665\"\n  VarValItemView #ITM_GAMES_COUNT \"1\"\n  BookStatView #ITM_STAT_BAR <+1 =0 -0 (1)>", screen);
				Assert.Contains("GraphView #GRPH_ELO <1580 1665>", screen);
			}
		}

		[Fact]
		public void PaymentScreenShowsTheServersAccountAndBuyingFailsAtTheStore()
		{
			using (LobbyTestServer lobby = new LobbyTestServer(ANNA))
			using (AppDriver app = new AppDriver())
			{
				AddAccount(app, lobby, "anna", "secret1");
				OpenOverview(app, 0);
				string strNever = new CBDate(0).ToLocalizedString();
				string screen = app.Run("tap BTN_ACCOUNT_PAYMENT");
				Assert.IsType<PaymentAccountActivity>(app.Top);
				Assert.Contains("VarValItemView #ITM_DUCATES \"0\"", screen);
				Assert.Contains("VarValItemView #ITM_EXPIRY_MOBILE \"" + strNever + "\"", screen);
				screen = app.Run("tap BTN_BUY_MARKET_MOBILE");
				Assert.Contains("item 2: 12 months", screen);
				screen = app.Run("dialog 2");
				Assert.Contains("toast: " + Platform.App.GetString(Resource.String.MSG_CNGD_FAILURE), screen);
				screen = app.Run("menu MI_SELECT_SUB_DURATION");
				Assert.Contains("VarValItemView #ITM_EXPIRY_MOBILE \"" + strNever + "\"", screen);

				// The screen shows what the server has: a test marks the account paid.
				Assert.True(lobby.Server.MarkPaid("anna", 12));
				screen = app.Run("menu MI_SELECT_SUB_DURATION");
				DateTime dtPaid = DateTime.Today.AddMonths(12);
				Assert.Contains("VarValItemView #ITM_EXPIRY_MOBILE \"" + new CBDate(dtPaid.Year, dtPaid.Month, dtPaid.Day).ToLocalizedString() + "\"", screen);
			}
		}

		/// <summary>
		/// Watch logs on with the first stored account; the broadcasts screen checks its expiry.
		/// </summary>
		static string Watch(AppDriver _app, LobbyTestServer _lobby, string _strUID)
		{
			if (_app.Top is AccountsActivity)
				_app.Run("back");
			_app.Run("tap Watch");
			Assert.True(AppDriver.Until(() => _app.Top is BroadCastsActivity && _lobby.Server.IsLoggedOn(_strUID)), "not watching as " + _strUID);
			return _app.Run("screen");
		}

		static void LeaveBroadcasts(AppDriver _app, LobbyTestServer _lobby, string _strUID)
		{
			_app.Run("back");
			Assert.True(AppDriver.Until(() => _app.Top is MainPlayChessActivity && !_lobby.Server.IsLoggedOn(_strUID)), "still in the lobby");
		}

		[Fact]
		public void ExpiredAccountIsAskedToRenewAPaidOneNotAndOneThatExpiresSoonOnceADay()
		{
			using (LobbyTestServer lobby = new LobbyTestServer(ANNA, BERT, CARL))
			using (AppDriver app = new AppDriver())
			{
				Assert.True(lobby.Server.MarkPaid("bert", 12));
				// Paid until today: the server reports that it expires soon.
				Assert.True(lobby.Server.MarkPaid("carl", 0));
				string strExpired = "dialog: \"Sorry\" \"" + Platform.App.GetString(Resource.String.expired) + "\"";
				string strSoon = "dialog: \"Sorry\" \"" + Platform.App.GetString(Resource.String.soon_alert) + "\"";

				AddAccount(app, lobby, "anna", "secret1");
				Assert.Contains(strExpired, Watch(app, lobby, "anna"));
				string screen = app.Run("dialog yes");
				Assert.True(AppDriver.Until(() => app.Top is PaymentAccountActivity), "no payment screen");
				screen = app.Run("back");
				Assert.Contains(strExpired, screen);
				app.Run("dialog no");
				Assert.True(AppDriver.Until(() => app.Top is MainPlayChessActivity && !lobby.Server.IsLoggedOn("anna")), "not back on the dashboard");

				AddAccount(app, lobby, "bert", "secret2");
				Assert.DoesNotContain("dialog:", Watch(app, lobby, "bert"));
				LeaveBroadcasts(app, lobby, "bert");

				AddAccount(app, lobby, "carl", "secret3");
				Assert.Contains(strSoon, Watch(app, lobby, "carl"));
				screen = app.Run("dialog no");
				Assert.IsType<BroadCastsActivity>(app.Top);
				Assert.DoesNotContain("dialog:", screen);
				LeaveBroadcasts(app, lobby, "carl");
				Assert.DoesNotContain("dialog:", Watch(app, lobby, "carl"));
			}
		}
	}
}
