namespace ChessFrameWork
{
	/// <summary>
	/// Helpers on Piece and Side. The low three bits of a piece are its kind, bit 3 its colour.
	/// </summary>
	public static class PieceExt
	{
		public static Piece Nominal(this Piece _p)
		{
			return (Piece)((byte)_p & 7);
		}

		public static bool IsBlack(this Piece _p)
		{
			return ((byte)_p & 8) != 0;
		}

		public static ChessFrameWork.Side Side(this Piece _p)
		{
			return _p.IsBlack() ? ChessFrameWork.Side.BLACK : ChessFrameWork.Side.WHITE;
		}

		/// <summary>
		/// The same kind of piece in the colour of _sd; NULL stays NULL.
		/// </summary>
		public static Piece SetSide(this Piece _p, ChessFrameWork.Side _sd)
		{
			return _p == Piece.NULL ? _p : (Piece)((byte)_p.Nominal() | ((int)_sd << 3));
		}

		public static Piece ChangeSide(this Piece _p)
		{
			return _p == Piece.NULL ? _p : (Piece)((byte)_p ^ 8);
		}

		public static ChessFrameWork.Side ChangeSide(this ChessFrameWork.Side _sd)
		{
			return _sd ^ ChessFrameWork.Side.BLACK;
		}

		/// <summary>
		/// Reads a piece letter (K, Q, N, B, R, P) of either case as a piece without colour; any
		/// other character gives NULL and false.
		/// </summary>
		public static bool TryParse(char _c, out Piece _p)
		{
			int i = "KQNBRP".IndexOf(char.ToUpperInvariant(_c));
			_p = (Piece)(i + 1);
			return i >= 0;
		}
	}
}
