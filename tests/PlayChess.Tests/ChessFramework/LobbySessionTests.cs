/*
 * Drives two or three ChessLobbyManager sessions against an in-process LobbyTestServer, and after
 * each action pumps the UI looper until the expected state or event shows. The tests cover a
 * challenge and its game start, watching that game to its rated result, an answer that replaces an
 * outgoing challenge, another player's status change, refused logons with new-account creation,
 * and account expiry before and after payment. Each test builds its own server with its own
 * accounts file, so logons and accounts do not carry over between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ChessFrameWork;
using ChessFrameWork.SSubFrmwrk;
using FrameWork;
using Xunit;
using static PlayChess.Tests.LobbyTestServer;

namespace PlayChess.Tests.ChessFramework
{
	/// <summary>
	/// The lobby and session layer through ChessLobbyManager, against the lobby stand-in.
	/// </summary>
	public class LobbySessionTests
	{
		/// <summary>
		/// Each account is user id, password and e-mail, tab-separated, the form the server's
		/// accounts file is read in.
		/// </summary>
		const string ANNA = "anna\tpw1\tanna@example.org";
		const string BERT = "bert\tpw2\tbert@example.org";

		/// <summary>
		/// Anna challenges Bert to play white, Bert accepts, and a guest watches. Each player's
		/// LWPlaySession stops in its constructor at the hidden site name (A.StringTable.Get(7343),
		/// DESIGN section 2), so the players' moves and resignation are sent here as LWPlaySession
		/// sends them.
		/// </summary>
		[Fact]
		public void AcceptedChallengeStartsAGameThatWatchersFollowToItsRatedResult()
		{
			using (LobbyTestServer lobby = new LobbyTestServer(ANNA, BERT))
			{
				ChessLobbyManager anna = lobby.LogOn("anna", "pw1", true);
				ChessLobbyManager bert = lobby.LogOn("bert", "pw2", true);
				// An empty user id and password, not in play mode, gives a guest session.
				ChessLobbyManager guest = lobby.LogOn("", "", false);
				Assert.True(guest.IsGuest());

				anna.SendNewChallenge(new ChallengeItem() { eType = 1, ToBeChallengedId = bert.IdMe, ClockParams = new ClockParams(5, 0, 0), WithClock = true, Rated = true, ColorMode = ChallengeColorMode.WHITE });
				Assert.True(Pump(() => bert.Challenges.Any(c => c.ChallengerId == anna.IdMe)), "no challenge");
				ChallengeItem challenge = bert.Challenges.Single();
				// The challenger asked for white, so the challenged side sees black: the colour
				// mode is shown from the receiver's side.
				Assert.Equal(ChallengeColorMode.BLACK, challenge.ColorMode);
				bert.AcceptChallenge(challenge);

				// Accepting starts the game for both players, and each start throws from the play
				// session's constructor; a pump with a condition that never holds runs until one
				// such exception escapes, once per player.
				for (int i = 0; i < 2; i++)
					AssertGameStartStops(Record.Exception(() => Pump(() => false)));
				// The game still reaches the guest's game list although both player sessions
				// stopped.
				Assert.True(Pump(() => guest.Games.Count == 1), "no game in the list");
				ClientGameItem game = guest.Games[0];
				Assert.Equal((anna.IdMe, bert.IdMe), (game.m_idWhite, game.m_idBlack));
				Assert.Equal(5, game.ClockParams.StartMins);

				ILWGameSession watched = null;
				// The handler is hooked before WatchGame so the attached session is caught
				// whenever it arrives.
				guest.SessionManager.OnGameAttached += (m, s) => watched = s;
				guest.WatchGame(game);
				Assert.True(Pump(() => watched != null), "not watching");

				// White's move is sent straight from the manager as the play session would send
				// it: 150 centiseconds taken, and an empty CBMove as the move before the first
				// ply.
				CBMove e4 = Move(anna, bert, game.Id, "e2", "e4", 150, new CBMove());
				Assert.True(Pump(() => watched.GameDescriptor.MoveNo == 1), "the watcher did not get the move");
				Assert.Equal(e4.To, watched.GameDescriptor.PreviousMove.To);

				// Both rating handlers go on before the result is sent, so neither change can be
				// missed.
				Dictionary<ChessLobbyManager, int> newElo = new Dictionary<ChessLobbyManager, int>();
				anna.OnEloChanged += (m, a) => newElo[anna] = a.NewElo;
				bert.OnEloChanged += (m, a) => newElo[bert] = a.NewElo;
				// Black resigns and then reports white's win; the wait below needs both new
				// ratings and the watcher's result.
				bert.Send(new CBGameStatusChange(CBGS.RESIGN, game.Id, bert.IdMe), anna.IdMe);
				bert.Send(new CBGameStatusChange(CBGS.WHITEWINS, game.Id, bert.IdMe), anna.IdMe);
				Assert.True(Pump(() => newElo.Count == 2 && watched.GameDescriptor.Game.Result == GameResult.WHITE_WINS), "no result or ratings");
				// Both start at 1580; the first game counts fivefold: 1580 ± 34 * 5 * 0.5.
				Assert.Equal(1665, newElo[anna]);
				Assert.Equal(1495, newElo[bert]);
			}
		}

		[Fact]
		public void AMirrorAnswerToAnOutgoingChallengeTakesItsPlace()
		{
			using (LobbyTestServer lobby = new LobbyTestServer(ANNA, BERT))
			{
				ChessLobbyManager anna = lobby.LogOn("anna", "pw1", true);
				ChessLobbyManager bert = lobby.LogOn("bert", "pw2", true);
				anna.SendNewChallenge(new ChallengeItem() { eType = 1, ToBeChallengedId = bert.IdMe, ClockParams = new ClockParams(5, 0, 0), WithClock = true, ColorMode = ChallengeColorMode.WHITE });
				Assert.True(Pump(() => bert.Challenges.Any()), "no challenge");

				// The answer goes from the challenged player back to the challenger, with the same
				// clock and black from its sender's side.
				ChallengeItem answer = new ChallengeItem() { Title = "bert", ChallengerId = bert.IdMe, ToBeChallengedId = anna.IdMe, ClockParams = new ClockParams(5, 0, 0), WithClock = true, ColorMode = ChallengeColorMode.BLACK };
				// The receiver must keep this status value unchanged.
				answer.SetStatus(5);
				bert.Send(answer, anna.IdMe);
				// Single passes only if the answer replaced the outgoing challenge rather than
				// being added next to it.
				Assert.True(Pump(() => anna.Challenges.Single().ChallengerId == bert.IdMe), "the answer was not kept");
				// The sender's BLACK shows as WHITE at the receiver, as colour modes are seen from
				// the receiving side.
				Assert.Equal((5, ChallengeColorMode.WHITE), (anna.Challenges[0].Status, anna.Challenges[0].ColorMode));
			}
		}

		[Fact]
		public void AnotherPlayersStatusChangeReachesItsListItemOnly()
		{
			using (LobbyTestServer lobby = new LobbyTestServer(ANNA, BERT))
			{
				ChessLobbyManager anna = lobby.LogOn("anna", "pw1", true);
				ChessLobbyManager bert = lobby.LogOn("bert", "pw2", true);
				// The other player must be listed before its status change can be looked up.
				Assert.True(Pump(() => anna.GetPlayerItemById(bert.IdMe) != null), "bert is not listed");
				// The own status is kept to prove afterwards that the change did not touch it.
				int nOwn = anna.LocalPlayer.m_eStatus;
				bert.CheckIdleStatus();
				// The other manager's idle check must set bit 0x80 in the item this manager keeps
				// for it.
				Assert.True(Pump(() => (anna.GetPlayerItemById(bert.IdMe).m_eStatus & 0x80) != 0), "bert's item did not change");
				Assert.Equal(nOwn, anna.LocalPlayer.m_eStatus);
			}
		}

		[Fact]
		public void WrongPasswordAndSecondLogonAreRefusedAndANewAccountLogsOn()
		{
			using (LobbyTestServer lobby = new LobbyTestServer(ANNA))
			{
				LobbyEvents wrong = new LobbyEvents();
				// Create and Connect are used instead of LogOn, because LogOn asserts that an id
				// arrives and a refused logon never gets one.
				lobby.Create(new AuthenticationData("anna", "pw2", "") { PlayMode = true }, wrong).Connect();
				Assert.True(Pump(() => wrong.InvalidPassword), "wrong password not refused");

				// This logon succeeds and stays on, so the next one with the same credentials is
				// refused.
				lobby.LogOn("anna", "pw1", true);
				LobbyEvents second = new LobbyEvents();
				lobby.Create(new AuthenticationData("anna", "pw1", "") { PlayMode = true }, second).Connect();
				Assert.True(Pump(() => second.AlreadyLoggedOn), "second log-on not refused");

				// The new-account exchange as LogonActions.OnNewAccountResult runs it.
				foreach (string strUID in new[] { "anna", "carl" })
				{
					LobbyEvents events = new LobbyEvents();
					List<NewAccount> answers = new List<NewAccount>();
					// Mode 2 starts the new-account exchange: an existing id gets USER_EXISTS; a
					// new one gets WAITFORDATA, then the account data is sent and SUCCESS follows
					// with a session id.
					ChessLobbyManager mgr = lobby.Create(new AuthenticationData(strUID, "pw3", "") { m_nMode = 2, PlayMode = true }, events);
					mgr.OnNewAccountResponse += (m, r) =>
					{
						answers.Add(r);
						// The account data is sent from inside the callback, as the answer to
						// WAITFORDATA.
						if (r == NewAccount.WAITFORDATA)
							m.Send(new ChessCBPlayerData() { UID = strUID, PWD = "pw3", m_sEmail = strUID + "@example.org" }.GetSocketsMessage(SocketsMessageType.NEW_ACCOUNT));
					};
					mgr.Connect();
					// The wait ends on either outcome: USER_EXISTS as the first answer, or the
					// session id after a successful creation.
					Assert.True(Pump(() => answers.Count > 0 && (answers[0] == NewAccount.USER_EXISTS || events.IdData != null)), "no answer for " + strUID);
					Assert.Equal(strUID == "anna" ? new[] { NewAccount.USER_EXISTS } : new[] { NewAccount.WAITFORDATA, NewAccount.SUCCESS }, answers);
				}
				// The server must have written the new account to its accounts file in the same
				// tab-separated form.
				Assert.Contains("carl\tpw3\tcarl@example.org", File.ReadAllLines(lobby.AccountsFile));
			}
		}

		[Fact]
		public void AccountIsExpiredUntilTheTestMarksItPaid()
		{
			using (LobbyTestServer lobby = new LobbyTestServer(ANNA))
			{
				foreach (bool bPaid in new[] { false, true })
				{
					if (bPaid)
						Assert.True(lobby.Server.MarkPaid("anna", 12));
					ChessLobbyManager anna = lobby.LogOn("anna", "pw1", true);
					CBPaymentAccountData account = null;
					// The callback of the asynchronous request stores the result, which the pump
					// then waits for.
					anna.BeginGetAccountData(ar => account = anna.EndGetAccountData(ar));
					Assert.True(Pump(() => account != null), "no account data");
					Assert.Equal(!bPaid, anna.AccountExpired);
					// Expiry means the mobile expiry date lies before today.
					Assert.Equal(!bPaid, account.MobileExpiry < CBDate.Today());
					// The session must be gone on the server before the next round, or the next
					// logon would be refused as already logged on.
					anna.LogOut();
					Assert.True(Pump(() => !lobby.Server.IsLoggedOn("anna")), "not logged off");
				}
			}
		}
	}
}
