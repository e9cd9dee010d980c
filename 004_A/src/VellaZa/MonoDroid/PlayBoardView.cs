using System;
using System.Text;
using Android.Content;
using Android.Util;
using Android.Views;
using ChessFrameWork;
using ChessFrameWork.UIControllers;

namespace VellaZa.MonoDroid
{
	/// <summary>
	/// The board: shows the current position of its descriptor from the side SideToShow, as FEN in
	/// ContentDescription. The view is 8 x 8 equal squares, column 0 at the left; with White shown
	/// the top row is rank 8, with Black shown the left column is the h-file and the top row rank 1.
	/// A touch on a piece of the side to move (when CanMove allows that side) picks it up, a touch
	/// on another square then enters the move; a drag from the piece to the square does the same.
	/// A legal move is raised through OnMoveInput; a promotion first through OnPromRequested, which
	/// FirePromMove completes (with no listener it becomes a queen). On a Navigable board any other
	/// touch goes one move on when it ends in the right half (a drag to the left, too), else one move
	/// back; OnMoveNext may take the step on.
	/// </summary>
	public class PlayBoardView : View, IBoardView
	{
		sealed class CanMoveHelper : ICanMoveHelper
		{
			internal readonly bool[] m_abCan = new bool[2];

			public bool this[Side _sd]
			{
				set { m_abCan[(int) _sd] = value; }
			}
		}

		readonly CanMoveHelper m_canMove = new CanMoveHelper();
		GameDescriptor m_gd;
		int m_nSelected = -1;	// square of the piece picked up
		int m_nDown = -1;	// square the touch went down on
		float m_fDownX;
		internal DBGameController m_ctrl;

		public PlayBoardView( Context _ctx) : base( _ctx)
		{
		}

		public PlayBoardView( Context _ctx, IAttributeSet _attrs) : base( _ctx, _attrs)
		{
		}

		public event OnMoveInput OnMoveInput;
		public event OnPromRequested OnPromRequested;
		public event EventHandler<HandledEventArgs> OnMoveNext;

		public GameDescriptor GameDescriptor
		{
			set
			{
				m_gd = value;
				string strFen = m_gd == null ? null : Fen( m_gd);
				if ( strFen != ContentDescription)
					m_nSelected = -1;
				ContentDescription = strFen;
			}
		}

		public Side SideToShow { get; set; }

		public ICanMoveHelper CanMove
		{
			get { return m_canMove; }
		}

		public bool Navigable { get; set; }

		/// <summary>
		/// The board draws no pieces here, so it names no design.
		/// </summary>
		public string PiecesDesignString
		{
			get { return null; }
		}

		public void FirePromMove( int _from, int _to, Piece _pc)
		{
			if ( OnMoveInput != null)
				OnMoveInput( this, m_gd, new CBMove( (byte) _from, (byte) _to, (byte) _pc, 0));
		}

		public override bool OnTouchEvent( MotionEvent _e)
		{
			int sq = SquareAt( _e.GetX(), _e.GetY());
			switch ( _e.Action)
			{
				case MotionEventActions.Down:
					m_nDown = sq;
					m_fDownX = _e.GetX();
					return true;
				case MotionEventActions.Up:
					if ( m_nDown < 0)
						return false;
					int nFrom = m_nDown;
					m_nDown = -1;
					if ( nFrom == sq)
						OnSquare( sq, _e.GetX() >= Width / 2);
					else if ( CanPick( nFrom))
					{
						m_nSelected = -1;
						Input( nFrom, sq);
					}
					else if ( Navigable)
						Navigate( _e.GetX() < m_fDownX);
					return true;
				case MotionEventActions.Cancel:
					m_nDown = -1;
					return true;
			}
			return false;
		}

		/// <summary>
		/// The square under the point, from the view's size and the side shown.
		/// </summary>
		int SquareAt( float _x, float _y)
		{
			int c = Math.Clamp( (int) (_x * 8 / Width), 0, 7);
			int r = Math.Clamp( (int) (_y * 8 / Height), 0, 7);
			return SideToShow == Side.WHITE ? (c << 3) + 7 - r : ((7 - c) << 3) + r;
		}

		void OnSquare( int _sq, bool _bRightHalf)
		{
			if ( m_nSelected >= 0 && _sq != m_nSelected && !CanPick( _sq))
			{
				int nFrom = m_nSelected;
				m_nSelected = -1;
				Input( nFrom, _sq);
				return;
			}
			if ( CanPick( _sq))
			{
				m_nSelected = _sq == m_nSelected ? -1 : _sq;
				return;
			}
			m_nSelected = -1;
			if ( Navigable)
				Navigate( _bRightHalf);
		}

		/// <summary>
		/// A piece of the side to move stands there, and that side may move.
		/// </summary>
		bool CanPick( int _sq)
		{
			if ( m_gd == null)
				return false;
			ChessPosition pos = m_gd.CurrentPosition;
			Piece pc = pos[_sq];
			return pc != Piece.NULL && pc.Side() == pos.SideToMove && m_canMove.m_abCan[(int) pos.SideToMove];
		}

		void Input( int _from, int _to)
		{
			ChessPosition pos = m_gd.CurrentPosition;
			int nRow = _to & 7;
			if ( pos[_from].Nominal() == Piece.PAWN && (nRow == 0 || nRow == 7))
			{
				if ( !pos.IsLegal( new CBMove( (byte) _from, (byte) _to, (byte) Piece.QUEEN, 0)))
					return;
				if ( OnPromRequested != null)
					OnPromRequested( this, _from, _to, pos.SideToMove);
				else
					FirePromMove( _from, _to, Piece.QUEEN);
				return;
			}
			var mv = new CBMove( (byte) _from, (byte) _to, 0, 0);
			if ( pos.IsLegal( mv) && OnMoveInput != null)
				OnMoveInput( this, m_gd, mv);
		}

		void Navigate( bool _bNext)
		{
			if ( !_bNext)
			{
				if ( m_ctrl != null)
					m_ctrl.GotoPrevious();
				return;
			}
			var e = new HandledEventArgs();
			if ( OnMoveNext != null)
				OnMoveNext( this, e);
			if ( !e.Handled && m_ctrl != null)
				m_ctrl.GotoNext();
		}

		/// <summary>
		/// The current position in Forsyth-Edwards notation; the half-move clock counts the plies
		/// of the current line since its last pawn move or capture.
		/// </summary>
		static string Fen( GameDescriptor _gd)
		{
			ChessPosition pos = _gd.CurrentPosition;
			var sb = new StringBuilder();
			for ( int r = 7; r >= 0; r--)
			{
				int nEmpty = 0;
				for ( int c = 0; c < 8; c++)
				{
					Piece pc = pos[c, r];
					if ( pc == Piece.NULL)
					{
						nEmpty++;
						continue;
					}
					if ( nEmpty > 0)
						sb.Append( nEmpty);
					nEmpty = 0;
					char ch = "kqnbrp"[(int) pc.Nominal() - 1];
					sb.Append( pc.IsBlack() ? ch : char.ToUpperInvariant( ch));
				}
				if ( nEmpty > 0)
					sb.Append( nEmpty);
				if ( r > 0)
					sb.Append( '/');
			}
			sb.Append( pos.IsBTM ? " b " : " w ");
			CastleRights cr = pos.CastleRights;
			int nLen = sb.Length;
			if ( (cr & CastleRights.W00) != 0) sb.Append( 'K');
			if ( (cr & CastleRights.W000) != 0) sb.Append( 'Q');
			if ( (cr & CastleRights.B00) != 0) sb.Append( 'k');
			if ( (cr & CastleRights.B000) != 0) sb.Append( 'q');
			if ( sb.Length == nLen)
				sb.Append( '-');
			sb.Append( ' ');
			if ( pos.EPFile == 0)
				sb.Append( '-');
			else
				sb.Append( (char) ('a' + pos.EPFile - 1)).Append( pos.IsBTM ? '3' : '6');
			int nHalf = 0;
			// 0x10 is the capture bit of the move type.
			for ( int i = _gd.MoveNo - 1; i >= 0; i--, nHalf++)
			{
				CBMove mv = _gd.GetMove( i);
				if ( mv.Piece.Nominal() == Piece.PAWN || (mv.GetMoveType() & 0x10) != 0)
					break;
			}
			sb.Append( ' ').Append( nHalf).Append( ' ').Append( pos.MoveNo);
			return sb.ToString();
		}
	}
}
