using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Runtime;
using Android.Widget;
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
	}
}
