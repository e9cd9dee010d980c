/*
 * Checks that a broadcast filter parsed from typed search text matches listed games by player
 * names, tournament and ECO code, and can also be limited to important games. Each game comes from
 * Listed, which writes the item into a message buffer and parses it back, so the filter sees only
 * the fields that survive that round trip.
 */
using ChessFrameWork;
using FrameWork;
using Xunit;

namespace PlayChess.Tests.ChessFramework
{
	public class BroadCastFilterTests
	{
		/// <summary>
		/// A game of the broadcast list as it arrives from the server.
		/// </summary>
		static ClientGameItem Listed(string _strWhite, string _strBlack, string _strTourn, string _strEco, bool _bImportant)
		{
			// The 8192 type flag is set only when _bImportant is true, and ImportantOnly is later
			// tested against exactly this.
			ClientGameItem itm = new ClientGameItem { Title = _strWhite, m_strBlack = _strBlack, m_strTourn = _strTourn, m_nEco = CHeader.StringToECO(_strEco), eType = (short)(_bImportant ? 8192 : 0) };
			CSocketsMessage msg = new CSocketsMessage(SocketsMessageType.USERDATAMSG);
			itm.WriteToDataBuffer(msg.GetPDataBuf());
			// The item is rebuilt through the message constructor, so a field that the buffer
			// format drops would make the matches below fail.
			return new ClientGameItem(msg);
		}

		[Fact]
		public void ParsedSearchTextMatchesPlayersTournamentAndEco()
		{
			ClientGameItem wch = Listed("Carlsen, Magnus", "Nepomniachtchi, Ian", "Dubai,UAE,World Championship", "C88", true);
			ClientGameItem open = Listed("Anand, V", "Giri, A", "Wijk,NED,Tata Steel", "D37", false);
			Assert.True(BroadCastFilter.Parse("carls").Matches(wch));
			// Case, spaces at either end and a comma between terms are all tolerated; every term
			// must match, since swapping only the ECO to C42 fails on the next line.
			Assert.True(BroadCastFilter.Parse(" nepo, dubai C88 ").Matches(wch));
			Assert.False(BroadCastFilter.Parse("nepo dubai C42").Matches(wch));
			Assert.False(BroadCastFilter.Parse("giri").Matches(wch));
			Assert.True(BroadCastFilter.Parse("giri").Matches(open));
			// Empty text puts no condition on a game.
			Assert.True(BroadCastFilter.Parse("").Matches(open));

			BroadCastFilter important = BroadCastFilter.Parse("");
			important.ImportantOnly = true;
			Assert.True(important.Matches(wch));
			Assert.False(important.Matches(open));
		}
	}
}
