using System.Collections.Generic;
using System.Threading;
using ChessFrameWork;
using ChessFrameWork.UIControllers;

namespace VellaZa.MonoDroid
{
	/// <summary>
	/// Holds a game and a place in it for the views added to it and keeps them in step: every
	/// IGameView gets the descriptor again when a game is set, a move is added, an annotation or
	/// the header changes, or the place moves. The changes are posted on the SynchronizationContext
	/// given, once for a burst of them. WriteIndex is the game's place in the database it is
	/// written to, -1 for a new game.
	/// </summary>
	public class DBGameController
	{
		readonly SynchronizationContext m_ctx;
		readonly List<object> m_lstViews = new List<object>();
		GameDescriptor m_gd;
		CBGame m_game;	// the game whose header is followed
		bool m_bPosted;

		public DBGameController( SynchronizationContext _ctx)
		{
			m_ctx = _ctx;
			WriteIndex = -1;
		}

		/// <summary>
		/// Raised for each IGameView added, after it got the descriptor.
		/// </summary>
		public event OnViewHandler OnAddView;

		public SynchronizationContext SynchronizationContext
		{
			get { return m_ctx; }
		}

		public int WriteIndex { get; set; }

		public GameDescriptor GameDescriptor
		{
			get { return m_gd; }
			set
			{
				if ( m_gd != value)
				{
					if ( m_gd != null)
					{
						m_gd.OnMove -= OnMove;
						m_gd.OnAnnoChanged -= OnAnnoChanged;
					}
					m_gd = value;
					if ( m_gd != null)
					{
						m_gd.OnMove += OnMove;
						m_gd.OnAnnoChanged += OnAnnoChanged;
					}
				}
				PostUpdate();
			}
		}

		public CBGame Game
		{
			get { return m_gd == null ? null : m_gd.Game; }
		}

		/// <summary>
		/// Adds a view (or any other object that follows the game); an IGameView gets the
		/// descriptor at once.
		/// </summary>
		public void Add( object _view)
		{
			m_lstViews.Add( _view);
			if ( _view is PlayBoardView)
				((PlayBoardView) _view).m_ctrl = this;
			if ( _view is NotationView)
				((NotationView) _view).m_ctrl = this;
			var viw = _view as IGameView;
			if ( viw == null)
				return;
			if ( m_gd != null)
				viw.GameDescriptor = m_gd;
			if ( OnAddView != null)
				OnAddView( this, viw);
		}

		public void Remove( object _view)
		{
			m_lstViews.Remove( _view);
		}

		public void Clear()
		{
			m_lstViews.Clear();
		}

		/// <summary>
		/// One move on in the current line; false at its end.
		/// </summary>
		public bool GotoNext()
		{
			if ( m_gd == null || m_gd.IsLineEnd)
				return false;
			m_gd.GotoMove( m_gd.GetLineStack(), m_gd.MoveNo + 1);
			PostUpdate();
			return true;
		}

		/// <summary>
		/// One move back; false at the start.
		/// </summary>
		public bool GotoPrevious()
		{
			if ( m_gd == null || m_gd.MoveNo == 0)
				return false;
			m_gd.GotoMove( m_gd.GetLineStack(), m_gd.MoveNo - 1);
			PostUpdate();
			return true;
		}

		void OnMove( object _sender, CBMove _mv, MoveEnterType _type, int _nLine)
		{
			PostUpdate();
		}

		void OnAnnoChanged( object _sender, AnnoType _type)
		{
			PostUpdate();
		}

		void OnHeaderChanged( object _sender)
		{
			PostUpdate();
		}

		void PostUpdate()
		{
			if ( m_bPosted)
				return;
			m_bPosted = true;
			m_ctx.Post( _state => Update(), null);
		}

		/// <summary>
		/// Follows the header of the game the descriptor holds now, then hands the descriptor to
		/// each view again.
		/// </summary>
		void Update()
		{
			m_bPosted = false;
			CBGame game = Game;
			if ( game != m_game)
			{
				if ( m_game != null)
					m_game.OnHeaderChanged -= OnHeaderChanged;
				m_game = game;
				if ( m_game != null)
					m_game.OnHeaderChanged += OnHeaderChanged;
			}
			if ( m_gd == null)
				return;
			foreach ( object viw in m_lstViews.ToArray())
				if ( viw is IGameView)
					((IGameView) viw).GameDescriptor = m_gd;
		}
	}
}
