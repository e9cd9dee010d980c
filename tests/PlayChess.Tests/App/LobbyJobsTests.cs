using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using Android.Runtime;
using ChessFrameWork;
using ChessFrameWork.SSubFrmwrk;
using FrameWork;
using LobbyServer;
using Xunit;

namespace PlayChess.Tests.App
{
	/// <summary>
	/// The lobby jobs of the dashboard as a new user does them on the device, against the lobby
	/// stand-in: log on to play and to watch, logon errors, new account, lost password, leaving the
	/// lobby, connection lost and resumed.
	/// </summary>
	public class LobbyJobsTests
	{
		const string ANNA = "anna\tsecret\tanna@example.org";

		static string Str(int _nId) => Platform.App.GetString(_nId);

		/// <summary>
		/// The challenge room stops on its first resume at the hidden formula key
		/// (ChallengesFragment.Subscribe -> PlayChessApp.LoadFormula -> A.MH.T, DESIGN section 11).
		/// </summary>
		[Fact]
		public void PlayLogsOnStoresTheAccountAndStartsTheChallengeRoom()
		{
			using (LobbyTestServer lobby = new LobbyTestServer(ANNA))
			using (AppDriver app = new AppDriver())
			{
				Exception ex = Record.Exception(() =>
				{
					app.LogOn("Play", "anna", "secret");
					AppDriver.Until(() => app.Top is ChallengesActivity);
				});
				Assert.IsType<TypeInitializationException>(ex);
				Assert.Contains("A.MH", ex.Message);
				Assert.Contains("PlayChessApp.LoadFormula", ex.StackTrace);
				Assert.Contains("ChallengesFragment.Subscribe", ex.StackTrace);
				Assert.IsType<ChallengesActivity>(app.Top);
				Assert.True(lobby.Server.IsLoggedOn("anna"));
				Assert.True(PlayChessApp.Current.LobbyManager.AuthenticationData.PlayMode);
				Assert.Equal("anna", PlayChessApp.Current.CBAccountsManager.AuthenticationData.UID);
			}
		}

		[Fact]
		public void WatchListsTheGamesRunningOnTheLobby()
		{
			using (LobbyTestServer lobby = new LobbyTestServer(ANNA, "bert\tpw2\tb@example.org", "carl\tpw3\tc@example.org"))
			using (RawPlayer bert = new RawPlayer("bert", "pw2"))
			using (RawPlayer carl = new RawPlayer("carl", "pw3"))
			using (AppDriver app = new AppDriver())
			{
				ChallengeItem challenge = new ChallengeItem() { eType = 1, ChallengerId = bert.Id, ToBeChallengedId = carl.Id, ClockParams = new ClockParams(5, 0, 0), WithClock = true, ColorMode = ChallengeColorMode.WHITE };
				bert.Send(challenge.GetSocketsMessage(), carl.Id);
				carl.Await(UserDataMsgType.CHALLENGE);
				challenge.eType = 2;
				carl.Send(challenge.GetSocketsMessage(), bert.Id);
				carl.Await(UserDataMsgType.STARTGAME_CLIENT);

				app.LogOn("Watch", "anna", "secret");
				Assert.True(AppDriver.Until(() => app.Top is BroadCastsActivity && PlayChessApp.Current.LobbyManager.Games.Count == 1), "no game listed");
				string screen = app.Run("screen");
				Assert.Contains("ListView #List (1 items)", screen);
				Assert.Contains("\"bert-carl\"", screen);
			}
		}

		[Fact]
		public void LogonErrorsShowTheirMessages()
		{
			using (AppDriver app = new AppDriver())
			{
				app.Run("tap Play");
				app.Run("type TXT_UID anna");
				app.Run("type TXT_PWD wrong");
				Assert.True(app.Toast("tap BTN_LOGON", Str(Resource.String.err_Unreachable)), "not unreachable");
				Assert.IsType<MainPlayChessActivity>(app.Top);

				using (LobbyTestServer lobby = new LobbyTestServer(ANNA))
				{
					// The stored account logs on without the form, and is refused.
					Assert.True(app.Toast("tap Play", Str(Resource.String.err_InvlPwd)), "wrong password not shown");
					Assert.True(AppDriver.Until(() => app.Top is LogonActivity), "no logon form");

					lobby.LogOn("anna", "secret", false);
					app.Run("type TXT_PWD secret");
					Assert.True(app.Toast("tap BTN_LOGON", Str(Resource.String.err_AlreadyLoggedOn)), "second logon not refused");
					Assert.IsType<MainPlayChessActivity>(app.Top);
					Assert.Null(PlayChessApp.Current.LobbyManager);
				}
			}
		}

		/// <summary>
		/// The form's account-service checks fail at 001's hidden strings and its own catch logs
		/// that and goes on (DESIGN section 2).
		/// </summary>
		[Fact]
		public void NewAccountFormIsValidatedAndCreatesTheAccount()
		{
			using (LobbyTestServer lobby = new LobbyTestServer(ANNA))
			using (AppDriver app = new AppDriver())
			{
				app.Run("tap Watch");
				app.Run("type TXT_UID anna");
				app.Run("tap BTN_NEW_ACCOUNT");
				Assert.IsType<PlayerDataEditActivity>(app.Top);
				foreach (string cmd in new[] { "type editPWD1 Dora2024x", "type editPWD2 Dora2024y", "type editEMailAddress dora-at-example", "type editFirstName Dora", "type editLastName Berg", "item nationSelector 80" })
					app.Run(cmd);
				string screen = app.Run("tap BTN_SAVE");
				Assert.Contains("#editEMailAddress \"dora-at-example\" error: " + Str(Resource.String.vald_error_msg_email_fmt), screen);
				app.Run("type editEMailAddress dora@example.org");
				screen = app.Run("tap BTN_SAVE");
				Assert.Contains("#editPWD2 \"Dora2024y\" error: " + Str(Resource.String.vald_error_msg_pwds_diff), screen);

				app.Run("type editPWD2 Dora2024x");
				Assert.True(app.Toast("tap BTN_SAVE", string.Format(Str(Resource.String.MSG_UID_ALREADY_TAKEN), "anna")), "taken id not refused");
				Assert.True(AppDriver.Until(() => app.Top is PlayerDataEditActivity), "form not reopened");
				Assert.Contains("#editEMailAddress \"dora@example.org\"", app.Run("type editUID dora"));
				app.Run("tap BTN_SAVE");
				Assert.True(AppDriver.Until(() => app.Top is BroadCastsActivity), "not logged on");
				Assert.True(lobby.Server.IsLoggedOn("dora"));
				Assert.Contains("dora\tDora2024x\tdora@example.org", File.ReadAllLines(lobby.AccountsFile));
			}
		}

		/// <summary>
		/// A new account tried while the lobby is down leaves no answer handler behind: the next
		/// try's refusal reopens the form once.
		/// </summary>
		[Fact]
		public void NewAccountTriedWhileTheLobbyIsDownIsAnsweredOnceLater()
		{
			string[] arrForm = { "tap BTN_NEW_ACCOUNT", "type editPWD1 Dora2024x", "type editPWD2 Dora2024x", "type editEMailAddress dora@example.org", "type editFirstName Dora", "type editLastName Berg", "item nationSelector 80" };
			using (AppDriver app = new AppDriver())
			{
				app.Run("tap Watch");
				app.Run("type TXT_UID anna");
				foreach (string cmd in arrForm)
					app.Run(cmd);
				Assert.True(app.Toast("tap BTN_SAVE", Str(Resource.String.err_Unreachable)), "not unreachable");

				using (LobbyTestServer lobby = new LobbyTestServer(ANNA))
				{
					// The account stored by the first try is refused, and the form comes back.
					app.Run("tap Watch");
					Assert.True(AppDriver.Until(() => app.Top is LogonActivity), "no logon form");
					foreach (string cmd in arrForm)
						app.Run(cmd);
					Assert.True(app.Toast("tap BTN_SAVE", string.Format(Str(Resource.String.MSG_UID_ALREADY_TAKEN), "anna")), "taken id not refused");
					Assert.False(AppDriver.Until(() => Platform.Activities.Count(a => a is PlayerDataEditActivity) > 1, 1000), "answered twice");
				}
			}
		}

		/// <summary>
		/// Logging on in the other mode, as the logon screen does, ends the connection of the first.
		/// </summary>
		[Fact]
		public void LoggingOnToPlayWhileWatchingEndsTheWatchingConnection()
		{
			using (LobbyTestServer lobby = new LobbyTestServer(ANNA, "bert\tpw2\tb@example.org"))
			using (AppDriver app = new AppDriver())
			{
				app.LogOn("Watch", "anna", "secret");
				Assert.True(AppDriver.Until(() => app.Top is BroadCastsActivity && lobby.Server.IsLoggedOn("anna")), "not watching");
				PlayChessApp papp = PlayChessApp.Current;
				ChessLobbyManager lm = null;
				papp.BeginGetLobbyManager(new AuthenticationData("bert", "pw2", "") { PlayMode = true }, ar => lm = papp.EndGetLobbyManager(ar));
				Assert.True(AppDriver.Until(() => lm != null && !lobby.Server.IsLoggedOn("anna")), "watching connection left open");
				Assert.True(lobby.Server.IsLoggedOn("bert"));
			}
		}

		[Fact]
		public void LostPasswordRequestIsAnsweredThatTheMailWasSent()
		{
			using (LobbyTestServer lobby = new LobbyTestServer(ANNA))
			using (AppDriver app = new AppDriver())
			{
				app.Run("tap Play");
				app.Run("type TXT_UID anna");
				Assert.Contains("EditText #Edit", app.Run("tap BTN_REQUEST_PWD"));
				app.Run("type Edit anna@example.org");
				Assert.True(app.Toast("dialog ok", Str(Resource.String.MSG_EMAIL_HAS_BEEN_SENT)), "no answer");
			}
		}

		[Fact]
		public void BackFromTheBroadcastsLogsOffToTheDashboard()
		{
			using (LobbyTestServer lobby = new LobbyTestServer(ANNA))
			using (AppDriver app = new AppDriver())
			{
				Assert.True(lobby.Server.MarkPaid("anna", 1));
				app.LogOn("Watch", "anna", "secret");
				Assert.True(AppDriver.Until(() => app.Top is BroadCastsActivity), "not watching");
				app.Run("back");
				Assert.True(AppDriver.Until(() => app.Top is MainPlayChessActivity && !lobby.Server.IsLoggedOn("anna")), "not logged off");
				Assert.False(PlayChessApp.Current.LobbyManager?.IsConnected == true);
			}
		}

		[Fact]
		public void DroppedConnectionIsNoticedAndResumed()
		{
			using (LobbyTestServer lobby = new LobbyTestServer(ANNA))
			using (AppDriver app = new AppDriver())
			{
				app.LogOn("Watch", "anna", "secret");
				Assert.True(AppDriver.Until(() => app.Top is BroadCastsActivity), "not watching");
				Assert.True(lobby.Server.Drop("anna"));
				Assert.True(AppDriver.Until(() => Platform.Toasts.Contains(Str(Resource.String.txtConnectionLostReconnecting))), "no lost notice");
				Assert.True(AppDriver.Until(() => Platform.Toasts.Contains(Str(Resource.String.txtConnectionResumed)) && lobby.Server.IsLoggedOn("anna")), "not resumed");
				Assert.IsType<BroadCastsActivity>(app.Top);
			}
		}

		/// <summary>
		/// A player on the lobby stand-in through raw frames, so no session layer of its own runs
		/// on the UI looper (a started game would stop there at LWPlaySession's hidden site name).
		/// </summary>
		sealed class RawPlayer : IDisposable
		{
			readonly TcpClient m_tcp = new TcpClient("lobby.example", ChessLobbyServer.PORT) { ReceiveTimeout = AppDriver.WAIT_MS };
			public readonly int Id;

			public RawPlayer(string _strUID, string _strPwd)
			{
				LogonData logon = new LogonData(_strUID, _strPwd, 0);
				logon.FillCheckSum();
				CSocketsMessage msg = new CSocketsMessage();
				logon.GetSocketsMessage(msg);
				Send(msg, 1);
				CSocketsMessage yourId;
				while ((yourId = CSocketsMessage.ReadFrame(m_tcp.GetStream())).GetSType() != (short)SocketsMessageType.YOURID)
				{
				}
				Id = yourId.GetIdReceiver();
			}

			public void Send(CSocketsMessage _msg, int _idTo)
			{
				_msg.Address(Id, _idTo);
				byte[] frame = _msg.ToFrame();
				m_tcp.GetStream().Write(frame, 0, frame.Length);
			}

			/// <summary>
			/// Reads messages until a user message of this type; a read past the time limit throws.
			/// </summary>
			public void Await(UserDataMsgType _eType)
			{
				CSocketsMessage msg;
				do
					msg = CSocketsMessage.ReadFrame(m_tcp.GetStream());
				while (msg.GetSType() != (short)SocketsMessageType.USER || msg.GetUserType() != (short)_eType);
			}

			public void Dispose() => m_tcp.Dispose();
		}
	}
}
