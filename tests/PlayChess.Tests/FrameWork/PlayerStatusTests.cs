/*
 * Checks that a status holding only the DGT board bit gives its fixed display text.
 */
using FrameWork;
using Xunit;

namespace PlayChess.Tests.FrameWork
{
	public class PlayerStatusTests
	{
		[Fact]
		public void DgtBoardBitIsShownAsDgtBoard()
		{
			Assert.Equal("PLAYER IS USING A DGT BOARD", new CPlayerStatus((int)CPlayerStatus.Status.PS_DGT_BOARD).ToString());
		}
	}
}
