using System;
using System.Collections.Generic;
using System.Linq;

namespace ChessFrameWork
{
	/// <summary>
	/// A game and a place in it. The place is a line stack (for each variation entered from the
	/// main line down: the ply it branches at and its index) and MoveNo, the plies played from the
	/// start. A move index numbers the moves in notation order (a move, its variations, the next
	/// move), with 0 for the start.
	/// </summary>
	public class GameDescriptor
	{
		CBGame m_game;
		List<int> m_aStack = new List<int>();
		int m_nMoveNo;
		CBCurrentLine m_cl = new CBCurrentLine();
		ChessPosition m_pos;

		public event MoveHandler OnMove;
		public event AnnoChangedHandler OnAnnoChanged;

		public GameDescriptor() : this(new CBGame())
		{
		}

		public GameDescriptor(CBGame _game)
		{
			SetGame(_game);
		}

		/// <summary>
		/// The same game at the same place.
		/// </summary>
		public GameDescriptor(GameDescriptor _gd)
		{
			m_game = _gd.m_game;
			GotoMove(_gd.GetLineStack(), _gd.m_nMoveNo);
		}

		public CBGame Game
		{
			get { return m_game; }
			set { SetGame(value); }
		}

		public CBGame GetGame()
		{
			return m_game;
		}

		public void SetGame(CBGame _game)
		{
			m_game = _game;
			SetInit();
		}

		/// <summary>
		/// Goes to the start of the main line.
		/// </summary>
		public void SetInit()
		{
			GotoMove(new int[0], 0);
		}

		/// <summary>
		/// Clears the moves of the game.
		/// </summary>
		public void Reset()
		{
			m_game.Moves = new CBMoves();
			SetInit();
		}

		/// <summary>
		/// The moves start from the standard position.
		/// </summary>
		public void NormalInit()
		{
			m_game.Moves.GetStartPosition().NormalInit = true;
			SetInit();
		}

		public int MoveNo
		{
			get { return m_nMoveNo; }
		}

		public int GetMoveNo()
		{
			return m_nMoveNo;
		}

		/// <summary>
		/// The plies of the current line, from the start to its end.
		/// </summary>
		public int Count()
		{
			return m_cl.m_aMoves.Count;
		}

		public bool IsLineEnd
		{
			get { return m_nMoveNo >= Count(); }
		}

		public CBLine MainLine
		{
			get { return m_game.Moves.MainLine; }
		}

		public CBCurrentLine CurrentLine
		{
			get { return m_cl; }
		}

		public ChessPosition CurrentPosition
		{
			get { return m_pos; }
		}

		public ChessPosition GetPosition()
		{
			return m_pos;
		}

		public Board GetBoard()
		{
			return m_pos.GetBoard();
		}

		public bool GetBTM()
		{
			return m_pos.IsBTM;
		}

		/// <summary>
		/// The move at ply _nPly of the current line.
		/// </summary>
		public CBMove GetMove(int _nPly)
		{
			return m_cl[_nPly];
		}

		/// <summary>
		/// The move that led here; null at the start.
		/// </summary>
		public CBMove PreviousMove
		{
			get { return m_nMoveNo > 0 ? m_cl[m_nMoveNo - 1] : null; }
		}

		public CBMove GetPreviousMove()
		{
			return PreviousMove;
		}

		public int[] GetLineStack()
		{
			return m_aStack.ToArray();
		}

		/// <summary>
		/// Goes to ply _nMoveNo of the line that _stack (from GetLineStack) names.
		/// </summary>
		public void GotoMove(int[] _stack, int _nMoveNo)
		{
			m_aStack = new List<int>(_stack);
			m_nMoveNo = _nMoveNo;
			Sync();
		}

		/// <summary>
		/// Goes one move on if _mv is the next move or begins one of its variations.
		/// </summary>
		public bool GotoMove(CBMove _mv)
		{
			int s;
			CBLine line = Line(out s, null);
			int i = m_nMoveNo - s;
			if (i >= line.m_aMoves.Count)
				return false;
			if (!line[i].Equals(_mv))
			{
				int v = line[i].m_pVars == null ? -1 : line[i].m_pVars.ToList().FindIndex(_l => _l.Any() && _l[0].Equals(_mv));
				if (v < 0)
					return false;
				m_aStack.Add(m_nMoveNo);
				m_aStack.Add(v);
			}
			m_nMoveNo++;
			Sync();
			return true;
		}

		public void GotoEnd()
		{
			m_nMoveNo = Count();
			Sync();
		}

		public int MoveIndex
		{
			get { return GetMoveIndex(); }
			set { GotoMoveIndex(value, true); }
		}

		public int GetMoveIndex()
		{
			int n = 0;
			int[] stack = GetLineStack();
			if (m_nMoveNo > 0)
				Walk(MainLine, 0, new List<int>(), (_s, _ply) => ++n > 0 && _ply == m_nMoveNo && _s.SequenceEqual(stack));
			return n;
		}

		/// <summary>
		/// Goes to the move with index _inx; past the last move the place stays. _bUpdate is not used.
		/// </summary>
		public void GotoMoveIndex(int _inx, bool _bUpdate)
		{
			int n = 0;
			if (_inx <= 0)
				SetInit();
			else
				Walk(MainLine, 0, new List<int>(), (_s, _ply) => {
					if (++n < _inx)
						return false;
					GotoMove(_s.ToArray(), _ply);
					return true;
				});
		}

		public CBMove MakeMove(CBMove _mv)
		{
			return MakeMove(_mv, MoveEnterType.MET_NEWLINE, 0);
		}

		/// <summary>
		/// Plays _mv here if it is legal (a null move always is); else returns null. A move that
		/// follows already, as the next move or a variation, is only gone to. Otherwise it is added
		/// at the line end; in mid line the overwrite types replace the rest of the line and the
		/// others start a variation. _nLine is not used. Returns the move as the game keeps it.
		/// </summary>
		public CBMove MakeMove(CBMove _mv, MoveEnterType _et, int _nLine)
		{
			if (_et == MoveEnterType.MET_CANCEL || !_mv.IsNullMove && !m_pos.IsLegal(_mv))
				return null;
			_mv.CalcMoveContext(m_pos);
			if (!GotoMove(_mv))
			{
				int s;
				CBLine line = Line(out s, null);
				int i = m_nMoveNo - s;
				if (i < line.m_aMoves.Count && (_et & (MoveEnterType.MET_OVERWRITE_MAIN | MoveEnterType.MET_OVERWRITE_LINE)) == 0)
				{
					if (line[i].m_pVars == null)
						line[i].m_pVars = new CBLinesCollection();
					line[i].m_pVars.NewLine().Append(_mv);
					m_aStack.Add(m_nMoveNo);
					m_aStack.Add(line[i].m_pVars.Count() - 1);
				}
				else
				{
					line.m_aMoves.RemoveRange(i, line.m_aMoves.Count - i);
					line.Append(_mv);
				}
				m_nMoveNo++;
				Sync();
			}
			if (OnMove != null)
				OnMove(this, PreviousMove, _et, m_aStack.Count / 2);
			return PreviousMove;
		}

		/// <summary>
		/// Removes the current variation and goes to where it branched; -1 in the main line.
		/// </summary>
		public short DeleteLine()
		{
			int s, v, p = PopLine(out v);
			if (p < 0)
				return -1;
			CBMove br = Line(out s, null)[p - s];
			br.m_pVars.RemoveAt(v);
			if (br.m_pVars.Count() == 0)
				br.m_pVars = null;
			m_nMoveNo = p;
			Sync();
			return 0;
		}

		/// <summary>
		/// Swaps the current variation with the moves it replaces in its parent line, which become
		/// that variation; -1 in the main line.
		/// </summary>
		public short PromoteLine()
		{
			int s, v, p = PopLine(out v);
			if (p < 0)
				return -1;
			List<CBMove> l = Line(out s, null).m_aMoves;
			int i = p - s;
			CBLinesCollection vars = l[i].m_pVars;
			CBLine promoted = vars[v];
			vars[v] = new CBLine(l.Skip(i));
			l[i].m_pVars = null;
			l.RemoveRange(i, l.Count - i);
			l.AddRange(promoted);
			if (promoted[0].m_pVars != null)
				foreach (CBLine x in promoted[0].m_pVars)
					vars.Append(x);
			promoted[0].m_pVars = vars;
			Sync();
			return 0;
		}

		/// <summary>
		/// The current position becomes the start; the rest of the current line stays as main line.
		/// </summary>
		public void DeletePreviousMoves()
		{
			int s;
			CBLine line = Line(out s, null);
			m_game.Moves.SetStartPosition(m_pos);
			m_game.Moves.MainLine = new CBLine(line.Skip(m_nMoveNo - s));
			SetInit();
		}

		public void DeleteRemainingMoves()
		{
			int s;
			List<CBMove> l = Line(out s, null).m_aMoves;
			l.RemoveRange(m_nMoveNo - s, l.Count - m_nMoveNo + s);
			Sync();
		}

		/// <summary>
		/// The annotation of the previous move (at the start, of the moves), created if missing.
		/// </summary>
		public CBAnnotation BeginEditAnno()
		{
			return m_nMoveNo > 0 ? PreviousMove.GetOrCreatePAnnotation() : m_game.Moves.GetOrCreatePAnnotation();
		}

		public void EndEditAnno(AnnoType _type)
		{
			if (OnAnnoChanged != null)
				OnAnnoChanged(this, _type);
		}

		/// <summary>
		/// The current line and the ply of its first move; _aPath, if given, gets the moves played
		/// before it.
		/// </summary>
		CBLine Line(out int _nStart, List<CBMove> _aPath)
		{
			CBLine line = MainLine;
			_nStart = 0;
			for (int k = 0; k < m_aStack.Count; k += 2)
			{
				int i = m_aStack[k] - _nStart;
				if (_aPath != null)
					_aPath.AddRange(line.Take(i));
				line = line[i].m_pVars[m_aStack[k + 1]];
				_nStart = m_aStack[k];
			}
			return line;
		}

		/// <summary>
		/// Leaves the current variation: returns the ply it branches at (-1 in the main line) and
		/// its index.
		/// </summary>
		int PopLine(out int _v)
		{
			int n = m_aStack.Count - 2, p = n < 0 ? -1 : m_aStack[n];
			_v = n < 0 ? -1 : m_aStack[n + 1];
			if (n >= 0)
				m_aStack.RemoveRange(n, 2);
			return p;
		}

		/// <summary>
		/// Rebuilds CurrentLine and CurrentPosition. At the ply a variation branches at, the place
		/// is in its parent line.
		/// </summary>
		void Sync()
		{
			for (int n = m_aStack.Count - 2; n >= 0 && m_aStack[n] >= m_nMoveNo; n -= 2)
				m_aStack.RemoveRange(n, 2);
			List<CBMove> cl = m_cl.m_aMoves;
			int s;
			cl.Clear();
			cl.AddRange(Line(out s, cl));
			m_nMoveNo = Math.Max(0, Math.Min(m_nMoveNo, cl.Count));
			m_pos = m_game.Moves.GetStartPosition().GetPosition();
			for (int j = 0; j < m_nMoveNo; j++)
				m_pos.Execute(cl[j]);
		}

		/// <summary>
		/// Visits the moves of _line and of its variations in notation order, with the line stack and
		/// the ply after each move, until _visit returns true.
		/// </summary>
		static bool Walk(CBLine _line, int _nStart, List<int> _stack, Func<List<int>, int, bool> _visit)
		{
			for (int i = 0; i < _line.m_aMoves.Count; i++)
			{
				if (_visit(_stack, _nStart + i + 1))
					return true;
				CBLinesCollection vars = _line[i].m_pVars;
				for (int v = 0; vars != null && v < vars.Count(); v++)
				{
					_stack.Add(_nStart + i);
					_stack.Add(v);
					bool found = Walk(vars[v], _nStart + i, _stack, _visit);
					_stack.RemoveRange(_stack.Count - 2, 2);
					if (found)
						return true;
				}
			}
			return false;
		}
	}
}
