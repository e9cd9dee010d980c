using FrameWork;

namespace ChessFrameWork
{
	/// <summary>
	/// The pieces on the 64 squares, indexed by square number (see Chess.SquareIndex) or by column and row.
	/// </summary>
	public class Board
	{
		internal Piece[] m_aSq = new Piece[64];

		public Board()
		{
		}

		internal Board(Board _b)
		{
			_b.m_aSq.CopyTo(m_aSq, 0);
		}

		public Piece this[int _sq]
		{
			get { return m_aSq[_sq]; }
			set { m_aSq[_sq] = value; }
		}

		public Piece this[int _col, int _row]
		{
			get { return m_aSq[(_col << 3) + _row]; }
			set { m_aSq[(_col << 3) + _row] = value; }
		}

		/// <summary>
		/// One byte a square, a1 first.
		/// </summary>
		public void WriteToDataBuffer(DataBuffer _buf)
		{
			foreach (Piece p in m_aSq)
				_buf.WriteBYTE((byte)p);
		}

		internal void ReadFromDataBuffer(DataBuffer _buf)
		{
			for (int i = 0; i < 64; i++)
				m_aSq[i] = (Piece)_buf.ReadByte();
		}
	}
}
