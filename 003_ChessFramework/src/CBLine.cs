using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FrameWork;

namespace ChessFrameWork
{
	/// <summary>
	/// A line of moves. Each move may hold variations: other lines played instead of it.
	/// </summary>
	public class CBLine : IEnumerable<CBMove>
	{
		internal List<CBMove> m_aMoves;

		public CBLine()
		{
			m_aMoves = new List<CBMove>();
		}

		/// <summary>
		/// A line of the given move objects (not copies).
		/// </summary>
		public CBLine(IEnumerable<CBMove> _mvs)
		{
			m_aMoves = new List<CBMove>(_mvs);
		}

		public CBMove this[int _inx]
		{
			get { return m_aMoves[_inx]; }
		}

		public void Append(CBMove _mv)
		{
			m_aMoves.Add(_mv);
		}

		/// <summary>
		/// Plays the line on a copy of _pos and cuts it at the first illegal move (null moves pass);
		/// variations are checked from the position where they start. Moves before _nFrom are not
		/// checked; moves keep no notation text, so _nota is not used. Returns the moves kept.
		/// </summary>
		public int CheckMoves(ChessPosition _pos, CBNotation _nota, int _nFrom)
		{
			ChessPosition pos = new ChessPosition(_pos);
			for (int i = 0; i < m_aMoves.Count; i++)
			{
				CBMove mv = m_aMoves[i];
				if (i >= _nFrom && !mv.IsNullMove && !pos.IsLegal(mv))
				{
					m_aMoves.RemoveRange(i, m_aMoves.Count - i);
					break;
				}
				if (mv.m_pVars != null)
					foreach (CBLine l in mv.m_pVars)
						l.CheckMoves(pos, _nota, 0);
				pos.Execute(mv);
			}
			return m_aMoves.Count;
		}

		public bool ReadFromDataBuffer(DataBuffer _buf)
		{
			return Read(_buf, false);
		}

		/// <summary>
		/// The second wire version; only classical chess is played, so _type is not used.
		/// </summary>
		public bool ReadFromDataBuffer2(DataBuffer _buf, GameType _type)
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
		/// Same moves in the same order.
		/// </summary>
		public override bool Equals(object _o)
		{
			CBLine l = _o as CBLine;
			return l != null && m_aMoves.SequenceEqual(l.m_aMoves);
		}

		public override int GetHashCode()
		{
			return m_aMoves.Aggregate(0, (_h, _m) => _h * 31 + _m.GetHashCode());
		}

		public IEnumerator<CBMove> GetEnumerator()
		{
			return m_aMoves.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return m_aMoves.GetEnumerator();
		}

		internal CBLine Clone()
		{
			return new CBLine(m_aMoves.Select(_m => _m.Clone()));
		}

		/// <summary>
		/// The moves of the line and of all its variations.
		/// </summary>
		internal IEnumerable<CBMove> AllMoves()
		{
			return m_aMoves.SelectMany(_m => Enumerable.Repeat(_m, 1).Concat(_m.m_pVars == null ? Enumerable.Empty<CBMove>() : _m.m_pVars.SelectMany(_l => _l.AllMoves())));
		}

		/// <summary>
		/// A ushort count, then the moves.
		/// </summary>
		void Write(DataBuffer _buf, bool _b2)
		{
			_buf.WriteUShort((ushort)m_aMoves.Count);
			foreach (CBMove mv in m_aMoves)
				mv.Write(_buf, _b2);
		}

		bool Read(DataBuffer _buf, bool _b2)
		{
			bool ok = true;
			m_aMoves.Clear();
			for (int n = _buf.ReadUShort(); n > 0; n--)
			{
				CBMove mv = new CBMove();
				ok &= mv.Read(_buf, _b2);
				m_aMoves.Add(mv);
			}
			return ok;
		}
	}

	/// <summary>
	/// The moves from the start of the game through the current line to its end, by ply; a ply
	/// outside gives an empty move.
	/// </summary>
	public class CBCurrentLine
	{
		internal List<CBMove> m_aMoves = new List<CBMove>();

		public CBMove this[int _ply]
		{
			get { return _ply >= 0 && _ply < m_aMoves.Count ? m_aMoves[_ply] : new CBMove(); }
		}
	}
}
