namespace ChessFrameWork
{
	/// <summary>
	/// A square is numbered (column &lt;&lt; 3) + row, both from 0: a1 is 0, a2 is 1, b1 is 8, h8 is 63.
	/// </summary>
	public static class Chess
	{
		public static int SquareIndex(int _col, int _row)
		{
			return (_col << 3) + _row;
		}
	}

	/// <summary>
	/// A board square by its number (see Chess.SquareIndex).
	/// </summary>
	public struct Square
	{
		public readonly byte Index;

		public Square(byte _sq)
		{
			Index = _sq;
		}
	}
}
