using System;
using FrameWork;

namespace ChessFrameWork
{
	/// <summary>
	/// A move by its squares and promotion piece; From == To is a null move. CalcMoveContext adds,
	/// from the position before the move, the moved and taken pieces, the move type and what
	/// ChessPosition.Retract needs. Its variations are other lines played instead of it.
	/// </summary>
	public class CBMove
	{
		// Move type bits; the high nibble marks a move after which no earlier position returns.
		internal const int MT_CAPTURE = 0x10, MT_EP = 0x20, MT_CASTLE = 0x40, MT_PROM = 0x80;

		internal Piece m_eCaptured;
		internal CastleRights m_ePrevCastle;
		internal int m_nPrevEP;
		internal CBLinesCollection m_pVars;
		int m_nType;

		public CBMove()
		{
		}

		public CBMove(byte _from, byte _to, byte _prom, int _nType)
		{
			From = _from;
			To = _to;
			Prom = (Piece)_prom;
			m_nType = _nType;
		}

		public byte From { get; set; }

		public byte To { get; set; }

		/// <summary>
		/// The piece a pawn becomes, without colour; NULL for other moves once the context is known.
		/// </summary>
		public Piece Prom { get; set; }

		/// <summary>
		/// The moved piece with its colour, known after CalcMoveContext.
		/// </summary>
		public Piece Piece { get; private set; }

		public CBAnnotation Anno { get; set; }

		public bool IsNullMove
		{
			get { return From == To; }
		}

		public int FromRow
		{
			get { return From & 7; }
		}

		public int ToRow
		{
			get { return To & 7; }
		}

		public int ToCol
		{
			get { return To >> 3; }
		}

		public Piece GetPiece()
		{
			return Piece;
		}

		public int GetMoveType()
		{
			return m_nType;
		}

		public void SetMoveType(int _nType)
		{
			m_nType = _nType;
		}

		public void SetProm(byte _prom)
		{
			Prom = (Piece)_prom;
		}

		public CBAnnotation GetOrCreatePAnnotation()
		{
			return Anno ?? (Anno = new CBAnnotation());
		}

		/// <summary>
		/// Makes _anno this move's annotation.
		/// </summary>
		public CBAnnotation GetOrCreatePAnnotation(CBAnnotation _anno)
		{
			return Anno = _anno;
		}

		/// <summary>
		/// True if both squares are on the board, differ, and a piece stands on From.
		/// </summary>
		public bool IsValid(Board _b)
		{
			return From < 64 && To < 64 && !IsNullMove && _b[From] != Piece.NULL;
		}

		public void CalcMoveContext(ChessPosition _pos)
		{
			m_ePrevCastle = _pos.CastleRights;
			m_nPrevEP = _pos.EPFile;
			m_nType = 0;
			Piece = IsNullMove ? Piece.NULL : _pos[From];
			m_eCaptured = IsNullMove ? Piece.NULL : _pos[To];
			if (m_eCaptured != Piece.NULL)
				m_nType |= MT_CAPTURE;
			bool pawn = Piece.Nominal() == Piece.PAWN;
			if (pawn && ((From ^ To) >> 3) != 0 && m_eCaptured == Piece.NULL)
			{
				m_nType |= MT_CAPTURE | MT_EP;
				m_eCaptured = Piece.ChangeSide();
			}
			bool prom = pawn && (ToRow == 0 || ToRow == 7);
			if (prom)
				m_nType |= MT_PROM;
			Prom = prom ? Prom.Nominal() : Piece.NULL;
			if (Piece.Nominal() == Piece.KING && Math.Abs(To - From) == 16)
				m_nType |= MT_CASTLE;
		}

		/// <summary>
		/// Same squares and promotion piece.
		/// </summary>
		public override bool Equals(object _o)
		{
			CBMove mv = _o as CBMove;
			return mv != null && mv.From == From && mv.To == To && mv.Prom.Nominal() == Prom.Nominal();
		}

		public override int GetHashCode()
		{
			return From << 16 | To << 8 | (int)Prom.Nominal();
		}

		/// <summary>
		/// Long algebraic as UCI engines write it, e.g. e2e4, e7e8q; a null move is 0000.
		/// </summary>
		public override string ToString()
		{
			if (IsNullMove)
				return "0000";
			string s = "" + (char)('a' + (From >> 3)) + (char)('1' + FromRow) + (char)('a' + ToCol) + (char)('1' + ToRow);
			return Prom == Piece.NULL ? s : s + "kqnbrp"[(int)Prom.Nominal() - 1];
		}

		/// <summary>
		/// A copy with copies of the variations; the annotation is shared.
		/// </summary>
		internal CBMove Clone()
		{
			CBMove mv = (CBMove)MemberwiseClone();
			if (m_pVars != null)
			{
				mv.m_pVars = new CBLinesCollection();
				foreach (CBLine l in m_pVars)
					mv.m_pVars.Append(l.Clone());
			}
			return mv;
		}

		/// <summary>
		/// Squares, promotion, annotation, then the variations as a CBLinesCollection (a count byte
		/// of 0 when there are none).
		/// </summary>
		internal void Write(DataBuffer _buf, bool _b2)
		{
			_buf.WriteBYTE(From);
			_buf.WriteBYTE(To);
			_buf.WriteBYTE((byte)Prom);
			WriteAnno(_buf, Anno);
			if (m_pVars == null)
				_buf.WriteBYTE(0);
			else if (_b2)
				m_pVars.WriteToDataBuffer2(_buf);
			else
				m_pVars.WriteToDataBuffer(_buf);
		}

		internal bool Read(DataBuffer _buf, bool _b2)
		{
			From = _buf.ReadByte();
			To = _buf.ReadByte();
			Prom = (Piece)_buf.ReadByte();
			Anno = ReadAnno(_buf);
			m_pVars = _b2 ? CBLinesCollection.ReadFromDataBufferFactory2(_buf) : CBLinesCollection.ReadFromDataBufferFactory(_buf);
			return From < 64 && To < 64;
		}

		/// <summary>
		/// A flag, then the annotation as GameAction sends it (its reader gets a ushort length first).
		/// </summary>
		internal static void WriteAnno(DataBuffer _buf, CBAnnotation _anno)
		{
			_buf.WriteBool(_anno != null);
			if (_anno != null)
				_anno.WriteToDataBuffer(_buf);
		}

		internal static CBAnnotation ReadAnno(DataBuffer _buf)
		{
			if (!_buf.ReadBool())
				return null;
			CBAnnotation anno = new CBAnnotation();
			anno.ReadFromDataBuffer(_buf.ReadUShort(), _buf);
			return anno;
		}
	}
}
