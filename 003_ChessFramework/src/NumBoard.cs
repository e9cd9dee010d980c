namespace ChessFrameWork
{
	/// <summary>
	/// Decodes GameEncoder's move codes. A code counts, from the first code given to Init, through
	/// the legal moves of the board's pieces in ChessPosition's order, leaving out castling and en
	/// passant; those come as FULL_MOVE_INFO with the squares in two more bytes.
	/// </summary>
	public class NumBoard
	{
		/// <summary>
		/// The code of a move whose squares follow; codes above it end the moves.
		/// </summary>
		public const byte FULL_MOVE_INFO = 254;

		Board m_board;
		int m_nFirst;

		public void Init(Board _board, int _nFirst)
		{
			m_board = _board;
			m_nFirst = _nFirst;
		}

		/// <summary>
		/// Sets the squares and promotion of _mv from _enc; a code past the list leaves _mv as it is.
		/// </summary>
		public void Decode(CBMove _mv, byte _enc, bool _btm)
		{
			var mvs = new ChessPosition(m_board, _btm ? Side.BLACK : Side.WHITE).GetLegalMoves();
			int i = _enc - m_nFirst;
			if (i >= 0 && i < mvs.Count)
			{
				_mv.From = mvs[i].From;
				_mv.To = mvs[i].To;
				_mv.Prom = mvs[i].Prom;
			}
		}

		/// <summary>
		/// Follows _pos, on which _mv has just been played.
		/// </summary>
		public void Execute(CBMove _mv, ChessPosition _pos)
		{
			m_board = _pos.Board;
		}
	}
}
