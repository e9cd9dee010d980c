using FrameWork;

namespace ChessFrameWork
{
	/// <summary>
	/// Minimal Chess position for the requirements in online.
	/// </summary>
	public class OnlinePosition
	{
		private Board esBoard = new Board();
		private Side eSideToMove;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:ChessFrameWork.OnlinePosition"/> class.
		/// </summary>
		/// <param name="rBoard">Board.</param>
		/// <param name="eSideToMove">side to move</param>
		public OnlinePosition(Board rBoard, Side eSideToMove)
		{
			this.esBoard = rBoard;
			this.eSideToMove = eSideToMove;
		}

		/// <summary>
		/// Writes to data buffer.
		/// </summary>
		/// <param name="rDB">The buffer to write to.</param>
		public void WriteToDataBuffer(DataBuffer rDB)
		{
			// The side byte is written before the board inside one sized block, and readers must
			// expect that order.
			rDB.BeginSizedWrite();
			rDB.WriteBYTE((byte)eSideToMove);
			esBoard.WriteToDataBuffer(rDB);
			rDB.EndSizedWrite();
		}
	}
}
