using System;
using System.Collections.Generic;
using System.Linq;
using FrameWork;

namespace ChessFrameWork
{
	/// <summary>
	/// A chess position: board, side to move, castling rights, en passant file and move number,
	/// with the legal moves, making a move and taking it back.
	/// </summary>
	public class ChessPosition
	{
		// Steps as (column, row): 0..3 straight, 4..7 diagonal, 8..15 knight; the king uses 0..7.
		static readonly int[] DC = { 1, -1, 0, 0, 1, 1, -1, -1, 1, 2, 2, 1, -1, -2, -2, -1 };
		static readonly int[] DR = { 0, 0, 1, -1, 1, -1, 1, -1, 2, 1, -1, -2, -2, -1, 1, 2 };
		static readonly Piece[] FIRST_ROW = { Piece.ROOK, Piece.KNIGHT, Piece.BISHOP, Piece.QUEEN, Piece.KING, Piece.BISHOP, Piece.KNIGHT, Piece.ROOK };
		static readonly byte[] PROMS = { (byte)Piece.QUEEN, (byte)Piece.ROOK, (byte)Piece.BISHOP, (byte)Piece.KNIGHT };
		// Rook squares of the CastleRights bits W000, W00, B000, B00; the kings start on 32 and 39.
		static readonly int[] CASTLE_ROOK = { 0, 56, 7, 63 };

		Board m_board;

		/// <summary>
		/// The standard start position.
		/// </summary>
		public ChessPosition()
		{
			m_board = new Board();
			for (int c = 0; c < 8; c++)
			{
				m_board[c, 0] = FIRST_ROW[c];
				m_board[c, 1] = Piece.PAWN;
				m_board[c, 6] = Piece.BLACK_PAWN;
				m_board[c, 7] = FIRST_ROW[c].SetSide(Side.BLACK);
			}
			CastleRights = CastleRights.ALL;
		}

		public ChessPosition(ChessPosition _pos) : this(_pos.m_board, _pos.SideToMove)
		{
			CastleRights = _pos.CastleRights;
			EPFile = _pos.EPFile;
			MoveNo = _pos.MoveNo;
		}

		/// <summary>
		/// A copy of _board with _side to move, no castling rights and no en passant file.
		/// </summary>
		internal ChessPosition(Board _board, Side _side)
		{
			m_board = new Board(_board);
			SideToMove = _side;
		}

		/// <summary>
		/// The live board; after writing through it call ReInit.
		/// </summary>
		public Board Board
		{
			get { return m_board; }
		}

		public Board GetBoard()
		{
			return m_board;
		}

		public Piece this[int _sq]
		{
			get { return m_board[_sq]; }
		}

		public Piece this[int _col, int _row]
		{
			get { return m_board[_col, _row]; }
		}

		public CastleRights CastleRights { get; set; }

		/// <summary>
		/// The column of a pawn that has just moved two squares, from 1; 0 for none.
		/// </summary>
		public int EPFile { get; set; }

		public Side SideToMove { get; set; }

		public bool IsBTM
		{
			get { return SideToMove == Side.BLACK; }
		}

		public bool GetBTM()
		{
			return IsBTM;
		}

		/// <summary>
		/// The full move number: 1 at the start, counted up after each black move.
		/// </summary>
		public int MoveNo { get; set; } = 1;

		/// <summary>
		/// Call after writing the board: drops each castling right whose king or rook has left its
		/// square.
		/// </summary>
		public void ReInit()
		{
			for (int i = 0; i < 4; i++)
			{
				Side sd = (Side)(i >> 1);
				if (m_board[32 + 7 * (i >> 1)] != Piece.KING.SetSide(sd) || m_board[CASTLE_ROOK[i]] != Piece.ROOK.SetSide(sd))
					CastleRights &= (CastleRights)~(1 << i);
			}
		}

		/// <summary>
		/// Same board, side to move and castling rights; the en passant file is not compared.
		/// </summary>
		public bool Equals(ChessPosition _pos)
		{
			return _pos != null && SideToMove == _pos.SideToMove && CastleRights == _pos.CastleRights && m_board.m_aSq.SequenceEqual(_pos.m_board.m_aSq);
		}

		public bool IsInCheck()
		{
			return InCheck(SideToMove);
		}

		public bool HasLegalMove()
		{
			return GetLegalMoves().Count > 0;
		}

		/// <summary>
		/// True if the side to move may play _mv; a promotion must name its piece.
		/// </summary>
		public bool IsLegal(CBMove _mv)
		{
			return GetLegalMoves().Exists(_m => _m.From == _mv.From && _m.To == _mv.To && (_m.Prom == Piece.NULL || _m.Prom == _mv.Prom.Nominal()));
		}

		/// <summary>
		/// Plays _mv without checking it (see IsLegal) and keeps in it what Retract needs.
		/// </summary>
		public void Execute(CBMove _mv)
		{
			_mv.CalcMoveContext(this);
			EPFile = 0;
			if (!_mv.IsNullMove)
			{
				int type = _mv.GetMoveType();
				m_board[_mv.To] = _mv.Prom != Piece.NULL ? _mv.Prom.SetSide(SideToMove) : _mv.Piece;
				m_board[_mv.From] = Piece.NULL;
				if ((type & CBMove.MT_EP) != 0)
					m_board[EPSquare(_mv)] = Piece.NULL;
				if ((type & CBMove.MT_CASTLE) != 0)
					MoveRook(_mv, false);
				CastleRights &= ~(Touched(_mv.From) | Touched(_mv.To));
				if (_mv.Piece.Nominal() == Piece.PAWN && Math.Abs(_mv.To - _mv.From) == 2)
					EPFile = (_mv.From >> 3) + 1;
			}
			if (IsBTM)
				MoveNo++;
			SideToMove = SideToMove.ChangeSide();
		}

		public void Execute(Square _from, Square _to, Piece _prom)
		{
			Execute(new CBMove(_from.Index, _to.Index, (byte)_prom, 0));
		}

		/// <summary>
		/// Takes back _mv, which must be the last move executed on this position.
		/// </summary>
		public void Retract(CBMove _mv)
		{
			SideToMove = SideToMove.ChangeSide();
			if (IsBTM)
				MoveNo--;
			CastleRights = _mv.m_ePrevCastle;
			EPFile = _mv.m_nPrevEP;
			if (_mv.IsNullMove)
				return;
			int type = _mv.GetMoveType();
			m_board[_mv.From] = _mv.Piece;
			m_board[_mv.To] = (type & CBMove.MT_EP) != 0 ? Piece.NULL : _mv.m_eCaptured;
			if ((type & CBMove.MT_EP) != 0)
				m_board[EPSquare(_mv)] = _mv.m_eCaptured;
			if ((type & CBMove.MT_CASTLE) != 0)
				MoveRook(_mv, true);
		}

		/// <summary>
		/// The legal moves of the side to move, each with its context; a promotion comes once per
		/// piece (queen, rook, bishop, knight).
		/// </summary>
		internal List<CBMove> GetLegalMoves()
		{
			var l = new List<CBMove>();
			Side sd = SideToMove;
			for (int s = 0; s < 64; s++)
			{
				Piece p = m_board[s];
				if (p == Piece.NULL || p.Side() != sd)
					continue;
				int c = s >> 3, r = s & 7;
				Piece n = p.Nominal();
				if (n == Piece.PAWN)
				{
					int dir = sd == Side.WHITE ? 1 : -1;
					int t = Sq(c, r + dir);
					if (t >= 0 && m_board[t] == Piece.NULL)
					{
						Add(l, s, t);
						t = Sq(c, r + 2 * dir);
						if (r == (sd == Side.WHITE ? 1 : 6) && m_board[t] == Piece.NULL)
							Add(l, s, t);
					}
					for (int dc = -1; dc <= 1; dc += 2)
					{
						t = Sq(c + dc, r + dir);
						if (t < 0)
							continue;
						Piece x = m_board[t];
						if (x != Piece.NULL ? x.Side() != sd : EPFile == c + dc + 1 && r == (sd == Side.WHITE ? 4 : 3))
							Add(l, s, t);
					}
					continue;
				}
				int d1 = n == Piece.KNIGHT ? 16 : n == Piece.ROOK ? 4 : 8;
				for (int d = n == Piece.KNIGHT ? 8 : n == Piece.BISHOP ? 4 : 0; d < d1; d++)
				{
					for (int i = 1; ; i++)
					{
						int t = Sq(c + DC[d] * i, r + DR[d] * i);
						if (t < 0 || m_board[t] != Piece.NULL && m_board[t].Side() == sd)
							break;
						Add(l, s, t);
						if (m_board[t] != Piece.NULL || n == Piece.KNIGHT || n == Piece.KING)
							break;
					}
				}
			}
			// Castling: king and rook on their squares, the squares between them empty, and the king
			// neither in check nor passing an attacked square (where it lands is checked below).
			int k = sd == Side.WHITE ? 32 : 39;
			for (int i = 2 * (int)sd; i < 2 * (int)sd + 2; i++)
			{
				int rook = CASTLE_ROOK[i], step = rook > k ? 8 : -8;
				if ((CastleRights & (CastleRights)(1 << i)) == 0 || m_board[k] != Piece.KING.SetSide(sd) || m_board[rook] != Piece.ROOK.SetSide(sd))
					continue;
				bool ok = !Attacked(k, sd.ChangeSide()) && !Attacked(k + step, sd.ChangeSide());
				for (int t = k + step; t != rook; t += step)
					ok &= m_board[t] == Piece.NULL;
				if (ok)
					l.Add(new CBMove((byte)k, (byte)(k + 2 * step), 0, 0));
			}
			l.RemoveAll(_m => {
				Execute(_m);
				bool bad = InCheck(sd);
				Retract(_m);
				return bad;
			});
			return l;
		}

		internal void WriteToDataBuffer(DataBuffer _buf)
		{
			m_board.WriteToDataBuffer(_buf);
			_buf.WriteBYTE((byte)SideToMove);
			_buf.WriteBYTE((byte)CastleRights);
			_buf.WriteBYTE((byte)EPFile);
			_buf.WriteShort((short)MoveNo);
		}

		internal void ReadFromDataBuffer(DataBuffer _buf)
		{
			m_board.ReadFromDataBuffer(_buf);
			SideToMove = (Side)_buf.ReadByte();
			CastleRights = (CastleRights)_buf.ReadByte();
			EPFile = _buf.ReadByte();
			MoveNo = _buf.ReadShort();
		}

		void Add(List<CBMove> _l, int _from, int _to)
		{
			if (m_board[_from].Nominal() != Piece.PAWN || ((_to + 1) & 7) > 1)
				_l.Add(new CBMove((byte)_from, (byte)_to, 0, 0));
			else
				foreach (byte p in PROMS)
					_l.Add(new CBMove((byte)_from, (byte)_to, p, 0));
		}

		/// <summary>
		/// The square number of column _c and row _r, or -1 off the board.
		/// </summary>
		static int Sq(int _c, int _r)
		{
			return (uint)_c < 8 && (uint)_r < 8 ? (_c << 3) + _r : -1;
		}

		bool InCheck(Side _sd)
		{
			int k = Array.IndexOf(m_board.m_aSq, Piece.KING.SetSide(_sd));
			return k >= 0 && Attacked(k, _sd.ChangeSide());
		}

		/// <summary>
		/// True if a piece of _by attacks square _sq.
		/// </summary>
		bool Attacked(int _sq, Side _by)
		{
			int c = _sq >> 3, r = _sq & 7, back = _by == Side.WHITE ? -1 : 1;
			for (int dc = -1; dc <= 1; dc += 2)
			{
				int t = Sq(c + dc, r + back);
				if (t >= 0 && m_board[t] == Piece.PAWN.SetSide(_by))
					return true;
			}
			for (int d = 0; d < 16; d++)
			{
				for (int i = 1; ; i++)
				{
					int t = Sq(c + DC[d] * i, r + DR[d] * i);
					if (t < 0)
						break;
					Piece p = m_board[t];
					if (p != Piece.NULL)
					{
						Piece n = p.Nominal();
						if (p.Side() == _by && (d >= 8 ? n == Piece.KNIGHT : n == Piece.QUEEN || n == (d < 4 ? Piece.ROOK : Piece.BISHOP) || i == 1 && n == Piece.KING))
							return true;
						break;
					}
					if (d >= 8)
						break;
				}
			}
			return false;
		}

		/// <summary>
		/// The castling rights lost when a piece leaves or reaches _sq.
		/// </summary>
		static CastleRights Touched(int _sq)
		{
			int i = Array.IndexOf(CASTLE_ROOK, _sq);
			return i >= 0 ? (CastleRights)(1 << i) : _sq == 32 ? CastleRights.W_ALL : _sq == 39 ? CastleRights.B_ALL : CastleRights.NONE;
		}

		/// <summary>
		/// The square of the pawn taken en passant: the column of To on the row of From.
		/// </summary>
		static int EPSquare(CBMove _mv)
		{
			return (_mv.To & ~7) | (_mv.From & 7);
		}

		/// <summary>
		/// Moves the castling rook from its corner next to the king, or back.
		/// </summary>
		void MoveRook(CBMove _mv, bool _bBack)
		{
			int r = _mv.From & 7;
			int corner = (_mv.To > _mv.From ? 56 : 0) + r, next = (_mv.From + _mv.To) / 2;
			int from = _bBack ? next : corner, to = _bBack ? corner : next;
			m_board[to] = m_board[from];
			m_board[from] = Piece.NULL;
		}
	}
}
