/*
 * Defines the node types of a parsed PGN game, each exposed as IPGNNota: moves, nested variation
 * lines, comments, numeric annotation glyphs and move numbers. PGNMove reads its move text from
 * right to left into target square, optional source file and rank, capture flag, promotion piece
 * and moved piece. Castling, null move, check and mate flags are set from outside through its
 * internal setters. Each node's ToString rebuilds PGN text, taking fixed text and format strings
 * from StringTable.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using ChessFrameWork;
using A;

namespace LWPGNParser
{
	public class PGNMove : IPGNNota
	{
		/// <summary>
		/// Archived move string representation.
		/// </summary>
		private string m_sMove;
		private bool m_bIsMate;
		private bool m_bIsCheck;
		/// <summary>
		/// Represent a castle move, for example:
		/// O-O, O-O-O
		/// </summary>
		private bool m_bIsShortCastle, m_bIsLongCastle;
		private bool m_bIsCapture;
		private bool m_bIsNullMove;
		/// <summary>
		/// The moved piece.
		/// </summary>
		private Piece m_idMoved;
		/// <summary>
		/// The promoted piece.
		/// </summary>
		private Piece m_idProm;
		/// <summary>
		/// Represent the from coord.
		/// For example.
		/// exd4
		///  ^
		///  | colFrom is 4
		/// </summary>
		private int m_colFrom = -1;
		private int m_rowFrom = -1;
		/// <summary>
		/// Represents to... coord. For example.
		/// Bc5
		///   ^^
		///   ||
		///   |+--rowTo is  4
		///   +---colTo is 2
		/// </summary>
		private int m_colTo = -1;
		private int m_rowTo = -1;

		/// <summary>
		/// Instantiates a new instance of the PGNMove class.
		/// </summary>
		/// <param name="_sMove">Archived pgn move.</param>
		internal PGNMove(string _sMove)
		{
			m_sMove = _sMove;
			ParseMoveString(_sMove);
		}

		internal PGNMove() {}

		public override string ToString()
		{
			// Castling and null moves print fixed text from the table instead of the stored
			// string.
			if(m_bIsShortCastle)
				return StringTable.Get(805);
			if (m_bIsLongCastle)
				return StringTable.Get(812);
			if(m_bIsNullMove)
				return StringTable.Get(823);
			return m_sMove;
		}

		public bool IsNullMove {
			get => m_bIsNullMove;
		}
		public bool IsShortCastle {
			get => m_bIsShortCastle;
		}
		public bool IsLongCastle {
			get => m_bIsLongCastle;
		}

		internal void SetCheck() {
			m_bIsCheck = true;
		}

		internal void SetMate() {
			m_bIsMate = true;
		}

		internal void SetNullMove()
		{
			m_bIsNullMove = true;
		}

		internal void SetLongCastle() {
			m_bIsLongCastle = true;
		}

		internal void SetShortCastle() {
			m_bIsShortCastle = true;
		}

		public int FromCol { get => m_colFrom; }
		public int FromRow { get => m_rowFrom; }
		public int ToRow { get => m_rowTo; }
		public Piece Moved { get => m_idMoved; }
		public Piece Prom { get => m_idProm; }
		public bool Takes { get => m_bIsCapture; }

		private void ParseMoveString(string _sMove)
		{
			HandleMoveString(_sMove);
			// A move with an incomplete source square that names no piece (Piece.NULL) is taken as
			// a pawn move.
			if(m_colFrom < 0 || m_rowFrom < 0) {
				if(m_idMoved == Piece.NULL) m_idMoved = Piece.PAWN;
			}
		}

		private void HandleMoveString(string _sMove)
		{
			// Strings shorter than two characters leave every coordinate at -1.
			if(string.IsNullOrEmpty(_sMove)) return;
			if (_sMove.Length < 2) {
				return;
			}
			// Reads backwards through optional parts in this order: promotion piece, '=', target
			// rank and file, capture or dash, source rank and file, then moved piece. Each part is
			// consumed only if present, and running out of characters ends the parse. Example:
			// "Nbd7" gives target file 3 and rank 6, source file 1, no source rank, and the moved
			// piece from 'N', so From stays -1.
			int i = _sMove.Length - 1;
			char cx = _sMove[i--];
			if (PieceExt.TryParse(cx, out m_idProm))
			{
				if(i < 0) {
					return;
				}
				cx = _sMove[i--];
			}
			if (cx == '=') {
				if(i < 0) {
					return;
				}
				cx = _sMove[i--];
			}
			if(TryParseRow(cx, out m_rowTo)) {
				if(i < 0) {
					return;
				}
				cx = _sMove[i--];
			}
			if (TryParseCol(cx, out m_colTo)) {
				if(i < 0) {
					return;
				}
				cx = _sMove[i--];
			}
			if (cx == 'x' || cx == '-') {
				m_bIsCapture = (cx == 'x');
				if(i < 0) {
					return;
				}
				cx = _sMove[i--];
			}
			if (TryParseRow(cx, out m_rowFrom)) {
				if(i < 0) {
					return;
				}
				cx = _sMove[i--];
			}
			if (TryParseCol(cx, out m_colFrom)) {
				if(i < 0) {
					return;
				}
				cx = _sMove[i--];
			}
			if (PieceExt.TryParse(cx, out m_idMoved))
			{
				if(i < 0) {
					return;
				}
				cx = _sMove[i--];
			}
		}

		private bool TryParseRow(char c, out int row) {
			row = -1;
			if (c <= '8' && c >= '1') {
				// Ranks '1' to '8' map to 0 to 7; any other character leaves -1 and reports
				// failure.
				row = c - '1';
			}
			return row >= 0;
		}

		private bool TryParseCol(char c, out int col) {
			col = -1;
			if (c <= 'h' && c >= 'a') {
				col = c - 'a';
			}
			return col >= 0;
		}

		/// <summary>
		/// A square index is returned only when both file and rank are known; otherwise the result
		/// is -1.
		/// </summary>
		public int To { get => (m_colTo == -1 || m_rowTo == -1) ? -1 : Chess.SquareIndex( m_colTo, m_rowTo ); }
		public int From { get => (m_colFrom == -1 || m_rowFrom == -1) ? -1 : Chess.SquareIndex( m_colFrom, m_rowFrom ); }
	}

	public class PGNSubLine : IPGNNota, IEnumerable<IPGNNota>
	{
		private readonly List<IPGNNota> m_lstMember = new List<IPGNNota>();

		public PGNSubLine() {}

		internal void Add(IPGNNota _oNota) {
			m_lstMember.Add(_oNota);
		}

		public IEnumerator<IPGNNota> GetEnumerator()
		{
			return m_lstMember.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return m_lstMember.GetEnumerator();
		}

		public override string ToString()
		{
			var str = new StringBuilder();
			str.Append("(");
			foreach (var oNota in m_lstMember)
			{
				// Every member is formatted with the same table format string inside one pair of
				// parentheses. A nested subline is formatted through its own ToString, so nesting
				// is handled recursively.
				str.AppendFormat(StringTable.Get(828), oNota);
			}
			str.Append(")");
			return str.ToString();
		}
	}

    public class PGNComment : IPGNNota {
        internal PGNComment(String _sComment) {
			m_sComment = _sComment;
		}

        private string m_sComment;

        public String Comment => m_sComment;
		
		public override string ToString()
		{
			return StringTable.Get(837) + m_sComment + StringTable.Get(840);
		}
	}

	public class PGNGlyph : IPGNNota
	{
		internal PGNGlyph(String _sGlyphNum) {
			// Int32.Parse throws on text that is not an integer, so callers must pass digits only.
			m_nGlyphNum = Int32.Parse(_sGlyphNum);
		}
		internal PGNGlyph(int _nGlyphNum) {
			m_nGlyphNum = _nGlyphNum;
		}
	
		private int m_nGlyphNum;

		public int GlyphNum => m_nGlyphNum;

        public override string ToString()
        {
            return string.Format(StringTable.Get(843), m_nGlyphNum);
        }
	}

	public class PGNMoveNum : IPGNNota
	{
		internal PGNMoveNum(String _sMoveNum, bool _bIsBlack = false) {
			m_nMoveNum = Int32.Parse(_sMoveNum);
			m_bIsBlackMove = _bIsBlack;
		}

		private int m_nMoveNum;
		private bool m_bIsBlackMove;

		public override string ToString()
        {
            // The black-move marker text is added only for black moves; for white moves the second
            // argument is empty.
            return string.Format(StringTable.Get(852), m_nMoveNum, m_bIsBlackMove ? StringTable.Get(867) : "");
        }
	}
}
