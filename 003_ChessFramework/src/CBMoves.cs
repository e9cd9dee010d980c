using FrameWork;

namespace ChessFrameWork
{
	/// <summary>
	/// The moves of a game: where they start, the main line with its variations, and the
	/// annotation before the first move.
	/// </summary>
	public class CBMoves
	{
		StartPosition m_start = new StartPosition();
		CBLine m_line = new CBLine();
		CBAnnotation m_pAnno;

		public CBMoves()
		{
		}

		/// <summary>
		/// Copies the start and the lines; annotations are shared.
		/// </summary>
		public CBMoves(CBMoves _src)
		{
			if (!_src.m_start.NormalInit)
				m_start.Position = _src.m_start.Position;
			m_line = _src.m_line.Clone();
			m_pAnno = _src.m_pAnno;
			ClockParams = _src.ClockParams;
		}

		public ClockParams ClockParams { get; set; }

		public CBLine MainLine
		{
			get { return m_line; }
			internal set { m_line = value; }
		}

		public CBLine GetLine()
		{
			return m_line;
		}

		public StartPosition StartPosInfo
		{
			get { return m_start; }
		}

		public StartPosition GetStartPosition()
		{
			return m_start;
		}

		/// <summary>
		/// The moves start from a copy of _pos.
		/// </summary>
		public void SetStartPosition(ChessPosition _pos)
		{
			m_start.Position = _pos;
		}

		public CBAnnotation GetOrCreatePAnnotation()
		{
			return m_pAnno ?? (m_pAnno = new CBAnnotation());
		}

		public CBAnnotation GetOrCreatePAnnotation(CBAnnotation _anno)
		{
			return m_pAnno = _anno;
		}

		/// <summary>
		/// Removes the annotation kinds in _mask everywhere, or every annotation when _bAll.
		/// </summary>
		public void UnAnnotate(uint _mask, bool _bAll)
		{
			if (_bAll)
				m_pAnno = null;
			else if (m_pAnno != null)
				m_pAnno.UnAnnotate(_mask);
			foreach (CBMove mv in m_line.AllMoves())
			{
				if (_bAll)
					mv.Anno = null;
				else if (mv.Anno != null)
					mv.Anno.UnAnnotate(_mask);
			}
		}

		public bool ReadFromDataBuffer(DataBuffer _buf)
		{
			return Read(_buf, false);
		}

		/// <summary>
		/// _nFlags is the int sent before the list (0 for a full list); it is not used.
		/// </summary>
		public bool ReadFromDataBuffer2(DataBuffer _buf, int _nFlags)
		{
			return Read(_buf, true);
		}

		public void WriteToDataBuffer(DataBuffer _buf)
		{
			Write(_buf, false);
		}

		public void WriteToDataBuffer2(DataBuffer _buf)
		{
			Write(_buf, true);
		}

		/// <summary>
		/// NormalInit as a bool, else the start position; the annotation (see CBMove.WriteAnno);
		/// the main line.
		/// </summary>
		void Write(DataBuffer _buf, bool _b2)
		{
			_buf.WriteBool(m_start.NormalInit);
			if (!m_start.NormalInit)
				m_start.Position.WriteToDataBuffer(_buf);
			CBMove.WriteAnno(_buf, m_pAnno);
			if (_b2)
				m_line.WriteToDataBuffer2(_buf);
			else
				m_line.WriteToDataBuffer(_buf);
		}

		bool Read(DataBuffer _buf, bool _b2)
		{
			m_start = new StartPosition();
			if (!_buf.ReadBool())
			{
				ChessPosition pos = new ChessPosition();
				pos.ReadFromDataBuffer(_buf);
				m_start.Position = pos;
			}
			m_pAnno = CBMove.ReadAnno(_buf);
			m_line = new CBLine();
			return _b2 ? m_line.ReadFromDataBuffer2(_buf, GameType.GAME_TYPE_CLASSICAL_CHESS) : m_line.ReadFromDataBuffer(_buf);
		}
	}

	/// <summary>
	/// Where a game's moves start: the standard position (NormalInit) or a set-up one.
	/// </summary>
	public class StartPosition
	{
		ChessPosition m_pos;

		/// <summary>
		/// Setting it true forgets a set-up position; false keeps the current one as set-up.
		/// </summary>
		public bool NormalInit
		{
			get { return m_pos == null; }
			set { m_pos = value ? null : Position; }
		}

		/// <summary>
		/// A copy of the start position; setting stores a copy.
		/// </summary>
		public ChessPosition Position
		{
			get { return m_pos == null ? new ChessPosition() : new ChessPosition(m_pos); }
			set { m_pos = new ChessPosition(value); }
		}

		public ChessPosition GetPosition()
		{
			return Position;
		}
	}
}
