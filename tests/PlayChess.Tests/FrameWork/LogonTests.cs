/*
 * Tests the logon protocol of LobbyClientConnection, with the test acting as server over a
 * loopback TcpListener on a free port. Connect builds the connection, makes it send the logon once
 * connected and accepts the socket; each test then reads frames with CSocketsMessage.ReadFrame and
 * answers with ToFrame bytes. The Listener turns every logon callback into a string in a blocking
 * queue, so a test can wait for the next event or check that none comes. Covered are the id reply,
 * an invalid password, the id timer, an unreachable port, and a round trip of every header and
 * payload field of a frame.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using FrameWork;
using FrameWork.SSubFrmwrk;
using Xunit;

namespace PlayChess.Tests.FrameWork
{
	public class LogonTests
	{
		private class Listener : ILogonListener
		{
			/// <summary>
			/// A blocking queue lets the test wait, with a timeout, until some callback has added
			/// its event.
			/// </summary>
			public readonly BlockingCollection<string> Events = new BlockingCollection<string>();

			public YourIdData YourId;

			public void OnInvalidPassword(LogonClientConnection _sender) { Events.Add("InvalidPassword"); }
			public void OnAlreadyLoggedOn(LogonClientConnection _sender) { Events.Add("AlreadyLoggedOn"); }
			public void OnAccountLockout(LogonClientConnection _sender) { Events.Add("Lockout"); }
			public void OnGuidDisabled(LogonClientConnection _sender) { Events.Add("GuidDisabled"); }
			public void OnIdTimeout(LogonClientConnection _sender) { Events.Add("IdTimeout"); }
			public void IdReceived(LogonClientConnection _sender, YourIdData _yid) { YourId = _yid; Events.Add("IdReceived"); }
			public void OnUnreachable(LogonClientConnection _sender) { Events.Add("Unreachable"); }

			/// <summary>
			/// Waits up to 10 seconds and fails the test if no event came.
			/// </summary>
			public string Next()
			{
				Assert.True(Events.TryTake(out string strEvent, TimeSpan.FromSeconds(10)), "no logon event");
				return strEvent;
			}
		}

		/// <summary>
		/// Starts a connection to a listener of the test; it logs on as soon as it is connected,
		/// as LobbyManager.OnConnected does. Returns the server side of the socket.
		/// </summary>
		private static (LobbyClientConnection, Listener, NetworkStream, TcpListener) Connect(string _strUid, string _strPwd, int _nTimeoutSecs = 15)
		{
			// Port 0 lets the system pick a free port, read back from LocalEndpoint.
			TcpListener server = new TcpListener(IPAddress.Loopback, 0);
			server.Start();
			AuthenticationData ad = new AuthenticationData(_strUid, _strPwd, "");
			// The last argument is a timeout in seconds; tests pass 2 and then wait 3 seconds to
			// see whether an id timeout is reported.
			LobbyClientConnection cnn = new LobbyClientConnection(ad, 1, new NetAddress("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port), _nTimeoutSecs);
			Listener lstnr = new Listener();
			cnn.SetLogonListener(lstnr);
			// The logon is sent from the connect event, so it is always the first frame the server
			// side reads.
			cnn.OnLobbyConnect += (s, e) => cnn.DoLogon(ad);
			cnn.Create();
			// Blocks until the connection started by Create arrives.
			NetworkStream stream = server.AcceptTcpClient().GetStream();
			// Reads give up after 10 seconds instead of hanging a failed test.
			stream.ReadTimeout = 10000;
			return (cnn, lstnr, stream, server);
		}

		private static void Reply(NetworkStream _stream, CSocketsMessage _msg)
		{
			byte[] aFrame = _msg.ToFrame();
			_stream.Write(aFrame, 0, aFrame.Length);
		}

		[Fact]
		public void LogonSendsCredentialsAndYourIdGivesTheSessionId()
		{
			var (cnn, lstnr, stream, server) = Connect("anna", "secret");
			CSocketsMessage logon = CSocketsMessage.ReadFrame(stream);
			Assert.Equal((short)SocketsMessageType.LOGON, logon.GetSType());
			LogonData data = LogonData.FromSocketsMessage(logon);
			Assert.Equal("anna", data.m_strName);
			Assert.Equal("secret", data.m_strPwd);

			YourIdData yid = new YourIdData { m_nId = 4711, m_nCryptKey = 99, m_nIdDefaultGroup = 3 };
			// Sender 1, receiver 4711; the payload carries the id, a crypt key and the default
			// group.
			CSocketsMessage reply = new CSocketsMessage(SocketsMessageType.YOURID, 1, 4711);
			yid.WriteToDataBuffer(reply.GetPDataBuf());
			Reply(stream, reply);

			Assert.Equal("IdReceived", lstnr.Next());
			Assert.Equal(4711, lstnr.YourId.m_nId);
			Assert.Equal(3, lstnr.YourId.m_nIdDefaultGroup);
			Assert.Equal(4711, cnn.m_nId);
			cnn.LogOff();
			// LogOff must put a LOGOFF frame on the socket before Disconnect closes it.
			Assert.Equal((short)SocketsMessageType.LOGOFF, CSocketsMessage.ReadFrame(stream).GetSType());
			cnn.Disconnect();
			server.Stop();
		}

		[Fact]
		public void StoppedIdTimerReportsNoTimeout()
		{
			var (cnn, lstnr, stream, server) = Connect("anna", "secret", 2);
			// The logon frame is discarded and no YOURID is ever sent, so only the timer could
			// report.
			CSocketsMessage.ReadFrame(stream);
			cnn.StopIdTimer();
			// No event within 3 seconds, longer than the 2-second timeout, shows the stopped timer
			// did not fire; the message is the event if one came.
			Assert.False(lstnr.Events.TryTake(out string strEvent, TimeSpan.FromSeconds(3)), strEvent);
			cnn.Disconnect();
			server.Stop();
		}

		[Fact]
		public void SecondLogonThenYourIdReportsNoTimeout()
		{
			var (cnn, lstnr, stream, server) = Connect("anna", "secret", 2);
			CSocketsMessage.ReadFrame(stream);
			// A second logon before any reply; after the single YOURID no timeout may follow
			// within the 3 seconds.
			cnn.DoLogon(new AuthenticationData("anna", "secret", ""));
			CSocketsMessage.ReadFrame(stream);
			CSocketsMessage reply = new CSocketsMessage(SocketsMessageType.YOURID, 1, 4711);
			new YourIdData { m_nId = 4711 }.WriteToDataBuffer(reply.GetPDataBuf());
			Reply(stream, reply);
			Assert.Equal("IdReceived", lstnr.Next());
			Assert.False(lstnr.Events.TryTake(out string strEvent, TimeSpan.FromSeconds(3)), strEvent);
			cnn.Disconnect();
			server.Stop();
		}

		[Fact]
		public void InvalidPasswordReplyIsReported()
		{
			var (cnn, lstnr, stream, server) = Connect("anna", "wrong");
			CSocketsMessage.ReadFrame(stream);
			// An INVALIDPASSWORD frame with an empty payload is enough for the report.
			Reply(stream, new CSocketsMessage(SocketsMessageType.INVALIDPASSWORD, 1, 0));
			Assert.Equal("InvalidPassword", lstnr.Next());
			cnn.Disconnect();
			server.Stop();
		}

		[Fact]
		public void ConnectToClosedPortIsUnreachable()
		{
			// Binding and then stopping yields a port on which nothing listens when Create
			// connects.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int nPort = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			LobbyClientConnection cnn = new LobbyClientConnection(new AuthenticationData("anna", "x", ""), 1, new NetAddress("127.0.0.1", nPort), 15);
			Listener lstnr = new Listener();
			cnn.SetLogonListener(lstnr);
			// No logon handler is hooked, since the connect must fail and report Unreachable.
			cnn.Create();
			Assert.Equal("Unreachable", lstnr.Next());
			Assert.False(cnn.IsConnected);
		}

		[Fact]
		public void FrameCarriesEveryFieldOverTheSocket()
		{
			var (cnn, lstnr, stream, server) = Connect("anna", "secret");
			CSocketsMessage.ReadFrame(stream);

			// Sender 7, receiver 1; the user type and int value set next are header fields checked
			// after the round trip.
			CSocketsMessage msg = new CSocketsMessage(SocketsMessageType.USER, 7, 1);
			msg.SetUserType(513);
			msg.SetIntVal(-42);
			DataBuffer buf = msg.GetPDataBuf();
			buf.WriteInt(123456789);
			buf.WriteShort(-300);
			buf.WriteBool(true);
			// Non-ASCII letters test the default string encoding; the next string is written and
			// read with ASCII.
			buf.WriteString("Grünfeld Dvořák");
			buf.WriteString("plain", Encoding.ASCII);
			// A sized block of two ints; the reader reads only the first, EndSizedRead returns 4,
			// the bytes of the unread int, and the next read yields 77, so the block's rest is
			// skipped.
			buf.BeginSizedWrite();
			buf.WriteInt(5);
			buf.WriteInt(6);
			buf.EndSizedWrite();
			buf.WriteInt(77);
			cnn.Send(msg);

			CSocketsMessage got = CSocketsMessage.ReadFrame(stream);
			Assert.Equal((short)SocketsMessageType.USER, got.GetSType());
			Assert.Equal(513, got.GetUserType());
			Assert.Equal(7, got.GetIdSender());
			Assert.Equal(1, got.GetIdReceiver());
			Assert.Equal(-42, got.GetIntVal());
			DataBuffer rd = got.GetRewindDataBuf();
			Assert.Equal(123456789, rd.ReadInt());
			Assert.Equal(-300, rd.ReadShort());
			Assert.True(rd.ReadBool());
			Assert.Equal("Grünfeld Dvořák", rd.ReadString());
			Assert.Equal("plain", rd.ReadString(Encoding.ASCII));
			rd.BeginSizedRead();
			Assert.Equal(5, rd.ReadInt());
			Assert.Equal(4, rd.EndSizedRead());
			Assert.Equal(77, rd.ReadInt());
			cnn.Disconnect();
			server.Stop();
		}
	}
}
