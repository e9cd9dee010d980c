using ChessFrameWork;
using FrameWork;
using Xunit;

namespace PlayChess.Tests.ChessFramework
{
	public class EloResultDataTests
	{
		[Fact]
		public void RateSingleGameSpeedsUpOnlyTheFirstTwentyHumanGames()
		{
			Assert.Equal(1585.0, EloResultData.RateSingleGame(1500, 0, 1500, 1.0, RatingType.BLITZ), 6);
			Assert.Equal(1551.0, EloResultData.RateSingleGame(1500, 10, 1500, 1.0, RatingType.BLITZ), 6);
			Assert.Equal(1517.0, EloResultData.RateSingleGame(1500, 0, 1500, 1.0, RatingType.ENGINE), 6);
			Assert.Equal(1886.09, EloResultData.RateSingleGame(1900, 30, 1500, 0.5, RatingType.SLOW), 2);
		}

		/// <summary>
		/// Elo data as the server sends it: blitz win, draw, loss, win and one bullet win, then the
		/// per-type block with 0 (unknown) everywhere but the stored blitz game count and start,
		/// and with _nEngineBulletDate the engine bullet slot after the others.
		/// </summary>
		static EloResultData Received(int _nBlitzGames, double _fBlitzStart, int _nEngineBulletDate = 0)
		{
			CSocketsMessage msg = new CSocketsMessage(SocketsMessageType.USERDATAMSG);
			DataBuffer buf = msg.GetPDataBuf();
			int[,] games = { { 2, 1600 }, { 1, 1500 }, { 0, 1400 }, { 2, 1500 } };
			buf.WriteInt(5);
			buf.WriteInt(5);
			for (int i = 0; i < 5; i++)
			{
				buf.WriteInt(100 + i);
				buf.WriteBYTE((byte)(i < 4 ? games[i, 0] : 2));
				buf.WriteBYTE((byte)(i < 4 ? RatingType.BLITZ : RatingType.BULLET));
				buf.WriteBYTE(0);
				buf.WriteUShort((ushort)(i < 4 ? games[i, 1] : 2000));
				buf.WriteBYTE(0);
			}
			using (buf.BeginWrite())
			{
				buf.WriteInt(0);
				buf.WriteInt(0);
				buf.WriteInt(_nBlitzGames);
				buf.WriteData(new byte[36], 36);
				buf.WriteDouble(_fBlitzStart);
				buf.WriteData(new byte[144], 144);
				if (_nEngineBulletDate != 0)
				{
					buf.WriteInt(12);
					buf.WriteInt(0);
					buf.WriteDouble(2300);
					buf.WriteInt(_nEngineBulletDate);
				}
			}
			return new EloResultData(msg);
		}

		[Fact]
		public void RatingHistorySumsTheGamesOfOneType()
		{
			EloResultData data = Received(0, 0);
			Assert.Equal(4, data.CountGamesOfType(RatingType.BLITZ));
			Assert.Equal(2.5f, data.GetPoints(RatingType.BLITZ));
			Assert.Equal(0.625f, data.GetPerformance(RatingType.BLITZ));
			Assert.Equal(1500, data.GetAvgOppElo(RatingType.BLITZ));
			data.GetResults(RatingType.BLITZ, out int wins, out int draws, out int loses);
			Assert.Equal((2, 1, 1), (wins, draws, loses));
			Assert.Equal(new[] { 1580, 1670, 1633, 1509, 1582 }, data.CalcAllRatings(RatingType.BLITZ));
			Assert.Equal(1582, data.GetRating(RatingType.BLITZ));
			// One bullet game gives no rating yet.
			Assert.Equal(0, data.GetRating(RatingType.BULLET));
			// From a stored start, after six games not in the list: these are games 7 to 10, with less
			// acceleration.
			data = Received(10, 1700);
			Assert.Equal(new[] { 1700, 1747, 1709, 1610, 1648 }, data.CalcAllRatings(RatingType.BLITZ));
			Assert.Equal(1648, data.GetRating(RatingType.BLITZ));
		}

		[Fact]
		public void SavedDataKeepsTheRebuiltRatingAndTheEngineBulletSlot()
		{
			int nDate = new CBDate(2024, 5, 17).GetDate();
			DataBuffer buf = new DataBuffer();
			Received(0, 0, nDate).WriteToDataBuffer(buf);
			// The blitz rating unknown in the message is stored as rebuilt from the blitz start:
			// after the five results, the block's length and the bullet pair, the blitz pair.
			buf.SetPos(8 + 5 * 10 + 4 + 8 + 4);
			Assert.Equal(1582, buf.ReadInt());

			buf.Rewind();
			EloResultData data = new EloResultData();
			Assert.True(data.ReadFromDataBuffer(buf));
			Assert.Equal(nDate, data.GetLastGame(RatingType.ENGINE_BULLET).GetDate());
			Assert.Equal(2300, data.CalcAllRatings(RatingType.ENGINE_BULLET)[0]);
		}
	}
}
