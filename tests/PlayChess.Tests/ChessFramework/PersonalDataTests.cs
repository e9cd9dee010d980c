using ChessFrameWork;
using FrameWork;
using Xunit;

namespace PlayChess.Tests.ChessFramework
{
	public class PersonalDataTests
	{
		/// <summary>
		/// PersonalData with its read fields in view.
		/// </summary>
		class Received : PersonalData
		{
			public int Date { get { return m_cDate.GetDate(); } }
		}

		[Fact]
		public void AnImageTooLargeToKeepIsSkippedAndTheDateAfterItIsRead()
		{
			DataBuffer buf = new DataBuffer();
			foreach (string str in new[] { "Anna Berg", "Anna", "Berg", "Main Street 1", "Hamburg", "" })
				buf.WriteString(str);
			buf.WriteInt(49);
			// 200 * 1024 = 204800 bytes, too large to keep, must still be read past so the date
			// after it lands right.
			buf.WriteInt(200 * 1024);
			buf.WriteData(new byte[200 * 1024], 200 * 1024);
			buf.WriteCBDate(new CBDate(2024, 5, 17));
			new EvaluationResults().WriteToDataBuffer(buf);
			buf.WriteInt(0);
			buf.Rewind();

			Received data = new Received();
			Assert.True(data.ReadFromDataBuffer(buf));
			Assert.Equal(new CBDate(2024, 5, 17).GetDate(), data.Date);
			// The whole buffer is consumed, including the trailing int.
			Assert.Equal(buf.GetLength(), buf.GetPos());
		}
	}
}
