/*
 * Checks how chat threads attached to a lobby manager pick up the chat lines the manager receives.
 * A thread keeps the lines of its channel, or of one sender on a channel. Consecutive lines from
 * the same sender merge into one entry joined by a newline, older entries drop out, OnChange
 * fires, and nothing arrives after Close. Receive builds a MESSAGE frame and hands it to
 * OnPostProcessMessage as though it came from the server.
 */
using ChessFrameWork;
using ChessFrameWork.SSubFrmwrk;
using FrameWork;
using FrameWork.SSubFrmwrk;
using Xunit;

namespace PlayChess.Tests.ChessFramework
{
	public class ChatThreadTests
	{
		/// <summary>
		/// A chat line reaching the lobby manager from the server.
		/// </summary>
		static void Receive(ChessLobbyManager _mgr, int _idSender, int _idChannel, string _strText)
		{
			CSocketsMessage msg = new CSocketsMessage(SocketsMessageType.MESSAGE, _idSender, 12);
			new CBChatStreamData(_strText, _idSender, 12) { IdChannel = _idChannel }.WriteToDataBuffer(msg.GetPDataBuf());
			_mgr.OnPostProcessMessage(msg);
		}

		[Fact]
		public void ChatThreadFiltersMergesASendersLinesAndKeepsTheNewest()
		{
			ChessLobbyManager mgr = new ChessLobbyManager(new LobbyManagerAlertListener(), new AuthenticationData("anna", "secret", ""));
			ChatThread channel = new ChatThread(mgr, 0, 7, 2);
			ChatThread opponent = new ChatThread(mgr, 21, 8);
			int changes = 0;
			channel.OnChange += (s, e) => changes++;

			Receive(mgr, 21, 7, "hi");
			Receive(mgr, 21, 7, "there");
			Receive(mgr, 21, 8, "psst");
			Receive(mgr, 22, 8, "elsewhere");
			Assert.Equal(1, channel.Count);
			Assert.Equal("hi\nthere", channel[0].MSG);
			// Both the new entry for hi and its merge with there raise OnChange, giving 2; the
			// lines on channel 8 raise none.
			Assert.Equal(2, changes);
			Assert.Equal(1, opponent.Count);
			Assert.Equal("psst", opponent[0].MSG);

			Receive(mgr, 22, 7, "hello");
			Receive(mgr, 21, 7, "bye");
			// A third entry pushed out the merged hi/there, so only the newest two, hello and bye,
			// remain.
			Assert.Equal(2, channel.Count);
			Assert.Equal("hello", channel[0].MSG);
			Assert.Equal("bye", channel[1].MSG);

			channel.Close();
			Receive(mgr, 23, 7, "late");
			// After Close the late line neither replaces nor follows bye.
			Assert.Equal("bye", channel[1].MSG);
		}

		[Fact]
		public void TwoThreadsTakingOneSendersLinesEachMergeThemOnce()
		{
			ChessLobbyManager mgr = new ChessLobbyManager(new LobbyManagerAlertListener(), new AuthenticationData("anna", "secret", ""));
			ChatThread channel = new ChatThread(mgr, 7);
			ChatThread opponent = new ChatThread(mgr, 21, 7);

			Receive(mgr, 21, 7, "hi");
			Receive(mgr, 21, 7, "there");
			// Both threads take the same two lines, and each shows them merged exactly once, with
			// no doubled text.
			Assert.Equal("hi\nthere", channel[0].MSG);
			Assert.Equal("hi\nthere", opponent[0].MSG);
		}
	}
}
