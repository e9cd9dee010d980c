/*
 * Sets only slots 0 and 500, then expects GetUpperBound(505) to return 505.
 */
using MelraVia;
using Xunit;

namespace PlayChess.Tests.MelraVia
{
	public class SparseArrayTests
	{
		[Fact]
		public void UpperBoundInsideTheSecondChunk()
		{
			SparseArray<int> arr = new SparseArray<int>(1000, -1, 10, 10);
			arr[0] = 1;
			arr[500] = 2;
			Assert.Equal(505, arr.GetUpperBound(505));
		}
	}
}
