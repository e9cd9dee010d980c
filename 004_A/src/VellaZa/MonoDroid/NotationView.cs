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
	/// The moves of the current line of the game in SAN ("1. e4 e5 2. Nf3"), kept in
	/// ContentDescription. On a Navigable notation a touch in the right half goes one move on, in
	/// the left half one move back; on an Editable one a long click asks for the annotation of the
	/// current move to be edited.
	/// </summary>
	public class NotationView : View, INotationView
	{
		GameDescriptor m_gd;
		bool m_bEditable = true;
		internal DBGameController m_ctrl;

		public NotationView( Context _ctx) : base( _ctx)
		{
			LongClick += OnLongClick;
		}

		public NotationView( Context _ctx, IAttributeSet _attrs) : base( _ctx, _attrs)
		{
			LongClick += OnLongClick;
		}

		public event OnAnnoEditorRequested OnAnnoEditorRequested;

		public GameDescriptor GameDescriptor
		{
			set
			{
				m_gd = value;
				ContentDescription = m_gd == null ? null : Moves( m_gd);
			}
		}

		public bool Editable
		{
			set { m_bEditable = value; }
		}

		public bool Navigable { get; set; } = true;

		/// <summary>
		/// The moves are written with the English piece letters whatever the culture.
		/// </summary>
		public ChessCulture ChessCulture
		{
			set { }
		}

		public override bool OnTouchEvent( MotionEvent _e)
		{
			if ( !Navigable || m_ctrl == null)
				return false;
			if ( _e.Action == MotionEventActions.Up)
			{
				if ( _e.GetX() >= Width / 2)
					m_ctrl.GotoNext();
				else
					m_ctrl.GotoPrevious();
			}
			return true;
		}

		void OnLongClick( object _sender, LongClickEventArgs _e)
		{
			_e.Handled = m_bEditable && m_gd != null && OnAnnoEditorRequested != null;
			if ( _e.Handled)
				OnAnnoEditorRequested( this, m_gd.BeginEditAnno(), m_gd.GetMoveIndex());
		}

		/// <summary>
		/// The moves of the current line, each numbered where White moves or the line begins.
		/// </summary>
		static string Moves( GameDescriptor _gd)
		{
			ChessPosition pos = _gd.Game.Moves.GetStartPosition().GetPosition();
			var sb = new StringBuilder();
			for ( int i = 0; i < _gd.Count(); i++)
			{
				if ( i > 0)
					sb.Append( ' ');
				if ( !pos.IsBTM)
					sb.Append( pos.MoveNo).Append( ". ");
				else if ( i == 0)
					sb.Append( pos.MoveNo).Append( "... ");
				CBMove mv = _gd.GetMove( i);
				sb.Append( San( pos, mv));
				pos.Execute( mv);
				if ( pos.IsInCheck())
					sb.Append( pos.HasLegalMove() ? '+' : '#');
			}
			return sb.ToString();
		}

		/// <summary>
		/// The move in standard algebraic notation, without the check sign; the file or rank of
		/// the moving piece is added where another one of its kind could go there too.
		/// </summary>
		static string San( ChessPosition _pos, CBMove _mv)
		{
			if ( _mv.IsNullMove)
				return "--";
			Piece pc = _pos[_mv.From];
			string strTo = "" + (char) ('a' + (_mv.To >> 3)) + (char) ('1' + (_mv.To & 7));
			bool bCapture = _pos[_mv.To] != Piece.NULL;
			switch ( pc.Nominal())
			{
				case Piece.KING:
					if ( Math.Abs( _mv.To - _mv.From) == 16)
						return _mv.To > _mv.From ? "O-O" : "O-O-O";
					break;
				case Piece.PAWN:
					if ( (_mv.From >> 3) == (_mv.To >> 3))
						return strTo + Prom( _mv);
					return (char) ('a' + (_mv.From >> 3)) + "x" + strTo + Prom( _mv);
			}
			bool bOther = false, bSameFile = false, bSameRank = false;
			for ( int sq = 0; sq < 64; sq++)
			{
				if ( sq == _mv.From || _pos[sq] != pc || !_pos.IsLegal( new CBMove( (byte) sq, _mv.To, 0, 0)))
					continue;
				bOther = true;
				bSameFile |= (sq >> 3) == (_mv.From >> 3);
				bSameRank |= (sq & 7) == (_mv.From & 7);
			}
			var sb = new StringBuilder();
			sb.Append( "KQNBR"[(int) pc.Nominal() - 1]);
			if ( bOther && (!bSameFile || bSameRank))
				sb.Append( (char) ('a' + (_mv.From >> 3)));
			if ( bSameFile)
				sb.Append( (char) ('1' + (_mv.From & 7)));
			if ( bCapture)
				sb.Append( 'x');
			return sb.Append( strTo).ToString();
		}

		static string Prom( CBMove _mv)
		{
			Piece prom = _mv.Prom.Nominal();
			return prom == Piece.NULL ? "" : "=" + "KQNBR"[(int) prom - 1];
		}
	}
}
