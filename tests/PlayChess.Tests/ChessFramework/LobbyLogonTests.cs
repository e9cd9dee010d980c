/*
 * Checks that a connected ChessLobbyManager sends a logon frame with its user name and, when given
 * a YOURID reply, raises OnIdReceived on the UI looper and takes over the id. The test acts as the
 * server itself: it listens on the loopback interface, reads the manager's raw frames and writes
 * its reply frames back by hand.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Android.OS;
using ChessFrameWork.SSubFrmwrk;
using FrameWork;
using FrameWork.SSubFrmwrk;
using Xunit;

namespace PlayChess.Tests.ChessFramework
{
	public class LobbyLogonTests
	{
		/// <summary>
		/// Keeps only the id reply and whether it came on the main looper's thread; every other
		/// callback is ignored.
		/// </summary>
		private class Events : ILobbyEvents
		{
			public YourIdData IdData;
			public bool OnLooper;

			/// <summary>
			/// The thread is checked inside the callback, because only there does it show which
			/// context raised the event.
			/// </summary>
			public void OnIdReceived(LobbyManager _sender, YourIdData _data) { IdData = _data; OnLooper = Looper.MainLooper.IsCurrentThread; }
			public void OnReceivedStatistics(LobbyManager _sender, StatisticsData _stats) { }
			public void OnForceLogoff(LobbyManager _sender, int _nPopCount) { }
			public void OnInvalidPassword(LobbyManager _sender) { }
			public void OnAlreadyLoggedOn(LobbyManager lobbyManager) { }
			public void OnAccountLockout(LobbyManager lobbyManager) { }
			public void OnGuidDisabled(LobbyManager lobbyManager) { }
			public void OnReceiveIdTimeout(LobbyManager lobbyManager) { }
			public void OnAccessDenied(LobbyManager lobbyManager) { }
			public void OnUnreachable(LobbyManager _lobbyManager) { }
		}

		[Fact]
		public void ChessLobbyManagerLogsOnAndRaisesIdReceivedOnItsContext()
		{
			// The listener is started before Connect, so the manager's attempt finds it pending;
			// the test relies on the manager reaching this fixed loopback port.
			TcpListener server = new TcpListener(IPAddress.Loopback, 4502);
			server.Start();
			Events events = new Events();
			ChessLobbyManager mgr = new ChessLobbyManager(new LobbyManagerAlertListener(), new AuthenticationData("anna", "secret", "")) { Events = events };
			// With the main looper's context set, lobby events are expected on that looper, which
			// is what the test checks.
			mgr.SyncContext = Looper.MainLooper.SyncContext;
			mgr.Connect();
			// Pending is polled for up to 10 seconds; on a timeout the listener is stopped before
			// failing, so the port is freed.
			if (!SpinWait.SpinUntil(server.Pending, 10000))
			{
				server.Stop();
				Assert.Fail("the lobby manager did not connect to lobby.example:4502");
			}
			using (TcpClient client = server.AcceptTcpClient())
			{
				NetworkStream stream = client.GetStream();
				stream.ReadTimeout = 10000;
				CSocketsMessage logon = CSocketsMessage.ReadFrame(stream);
				Assert.Equal((short)SocketsMessageType.LOGON, logon.GetSType());
				Assert.Equal("anna", LogonData.FromSocketsMessage(logon).m_strName);

				// Sender 1, receiver 12; the payload carries the same id, which GetNId and
				// LocalPlayer.Id must report afterwards.
				CSocketsMessage reply = new CSocketsMessage(SocketsMessageType.YOURID, 1, 12);
				new YourIdData { m_nId = 12, m_nRank = 3, m_nIdDefaultGroup = 5 }.WriteToDataBuffer(reply.GetPDataBuf());
				byte[] frame = reply.ToFrame();
				stream.Write(frame, 0, frame.Length);

				// The reply is only handled while the looper runs, so the test pumps it until the
				// callback has fired.
				Assert.True(Looper.MainLooper.RunUntil(() => events.IdData != null, 10000), "no OnIdReceived");
				Assert.True(events.OnLooper);
				Assert.Equal(12, mgr.GetNId());
				Assert.Equal(12, mgr.LocalPlayer.Id);
				Assert.False(mgr.IsGuest());
				// Logging out while the client socket is still open, before the using block closes
				// it.
				mgr.LogOut();
			}
			server.Stop();
		}
	}
}
