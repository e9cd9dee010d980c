/*
 * Shows a server game session read-only. Neither side can move pieces, the board can still be
 * navigated, and notation and engine views added to the controller are made non-editable. The
 * clock runs only while the loaded game is unfinished. In follow mode, which is set in the
 * fragment arguments by Create, the fragment listens to the lobby manager's followed-game event
 * while resumed. Each followed game is loaded and replaces the current session, with the previous
 * game written to watched history first. A retained flag set on pause lets OnResume ask the lobby
 * for a new game when the shown one has finished.
 */
namespace PlayChess
{
	using VellaZa.MonoDroid;
	using VellaZa.MonoDroid.Utils;
	using ChessFrameWork;
	using ChessFrameWork.SSubFrmwrk;
	using ChessFrameWork.UIControllers;
	using FrameWork;
	using global::Android.App;
	using global::Android.Content;
	using global::Android.OS;
	using global::Android.Support.V4.App;
	using global::Android.Views;
	using static VellaZa.MonoDroid.BoardGameFragment;
	using static VellaZa.MonoDroid.BoardWndType;

	public class ServerWatchFragment : ServerGameFragment, GameViewsFragment.IHost
	{
		#region Constants  
		const string LogTag = nameof(ServerWatchFragment);

		/// <summary>
		/// Name of the parameter telling that the followed game is watched.
		/// </summary>
		public const string PARAM_FOLLOW = "FOLLOW";

		const string PagerKey = "pager";

		/// <summary>
		/// Evaluates to "PlayChess.ServerWatchFragment.param_follow", matching the intent extra key
		/// used by ServerWatchActivity.
		/// </summary>
		static readonly string FollowKey = string.Join(".", nameof(PlayChess), nameof(ServerWatchFragment), nameof(RR.Ap.Res.f_serv_watch.param_follow));
		#endregion


		#region Fields  
		// retained between activity instance
		[Retain]
		bool m_bReturned;	// screen was paused, check followed game on resume
		#endregion




		#region Init & terminate  
		public ServerWatchFragment()
		{ }

		bool IsFollowing {
			// False when there are no arguments or the key was never written.
			get => Arguments?.GetBoolean(FollowKey, false) ?? false;
		}

		public override void OnCreate(Bundle bundle)
		{
			Logger.Debug(LogTag, "OnCreate(_bundle={0});", bundle);
			base.OnCreate(bundle);
			Logger.Debug(LogTag, "OnCreate; this:{0}", this);
			Logger.Debug(LogTag, "OnCreate; Activity:{0}", Activity);
			Logger.Debug(LogTag, "OnCreate; Application:{0}", Activity?.Application);
			Logger.Debug(LogTag, "OnCreate() end");
		}

		protected override int LayoutResId => Resource.Layout.f_serv_watch;

		LWWatchSession WatchSession {
			get => (LWWatchSession)Session;
			set => Session=value;
		}

		protected override void InitControls(View _viwRoot, Bundle _bundle)
		{
			Logger.Debug(LogTag, $"InitControls(_bundle={_bundle});");
			base.InitControls(_viwRoot, _bundle);
			// A watcher never moves pieces; Navigable still lets the user step through moves.
			m_viwBoard.CanMove[Side.WHITE]=m_viwBoard.CanMove[Side.BLACK]=false;
			m_viwBoard.Navigable=true;
			Ctrl.OnAddView+=OnAddView;
			m_viwBoard.OnMoveNext+=Board_MoveNext;
			// WndType is set to pager and a local copy is passed by ref, together with PagerKey,
			// to InitFragSub.
			var wndType = WndType=pager;

			GameViewsFragment viewsFrag=null;
			InitFragSub<ServerWatchFragment>(this, ref viewsFrag, ref wndType, PagerKey);

			m_viwClock.Visibility=ViewStates.Visible;
			Logger.Debug(LogTag, $"InitControls; END (_bundle={_bundle});");
		}

		/// <summary>
		/// Runs for each view the controller adds and applies the read-only settings to notation
		/// and engine views.
		/// </summary>
		void OnAddView(object _sender, IGameView _view)
		{
			if(_view is INotationView)
				(_view as INotationView).Editable=false;
			if(_view is IEngineView)
				(_view as IEngineView).CanEditNotation=false;
		}

		public override void OnResume()
		{
			base.OnResume();

			if(PlayChessApp.CheckKilledInBackround(this))
				return;

			if(IsFollowing) {
				var app=PlayChessApp.It;
				Logger.Debug(LogTag, "OnResume(); Entered, app.lobbyManager:{0}", app.LobbyManager);
				var lm=app.LobbyManager;
				lm.OnFollowedGame+=OnFollowedGame;
				// The retained flag is true only after a pause in follow mode.
				if(m_bReturned) {
					// when followed game finishes this screen does not know it. Rewatch game to find out
					// changed. Following game will be watched even if app is killed in background
					if(Game.Result.Finished())
						lm.ViewBestGame();
				}
				// Cleared so a later resume without a pause does not request a new game again.
				m_bReturned=false;

			}
		}

		protected override void ConfigController(ISharedPreferences _prefs) {
			base.ConfigController(_prefs);
			BoardGameFragment.BoardGameController_ConfigController(this, PagerKey, _prefs);
		}
		public override void OnPause()
		{
			base.OnPause();
			// The unsubscribe mirrors the subscription in OnResume, and the flag is only set in
			// follow mode.
			if(IsFollowing) {
				PlayChessApp.It.LobbyManager.OnFollowedGame-=OnFollowedGame;
				m_bReturned=true;
			}
		}

		public override void OnCreateOptionsMenu(IMenu _mnu, MenuInflater _infl)
		{
			base.OnCreateOptionsMenu(_mnu, _infl);
			_infl.Inflate(Resource.Menu.f_serv_watch, _mnu);



			// needed to reset when a tooltip prepares the menu text.
			// it sometimes fails to replace text when app is restored from background	=> reset menu
			if(m_tb!=null) {
				// Clearing first keeps repeated menu creation from adding the board items twice.
				m_tb.Menu.Clear();
				_infl.Inflate(Resource.Menu.m_board, m_tb.Menu);

				// moved action is executed before BoardGameFragment receives it => no tooltip
				m_tb.SetOnMenuItemClickListener(ItemHandler.GetTBMenuItemClickListener(this));
			}

		}

		protected override void LoadData() {
			if(Session==null)
				return;
			if(m_viwBoard==null)
				return; // view recreated
			// Start the clock only for an unfinished game; a finished game keeps its clock
			// stopped.
			if(!Game.Header.Result.Finished()) {
				m_viwClock.Start();
			}
		}

		void OnFollowedGame(ChessLobbyManager _lm, ClientGameItem _game)
		{
			// Events that arrive while the fragment is hidden are ignored, so no game is loaded.
			if(!IsVisible)
				return;

			WatchActions.DoLoadGame(this, _game, OnLoadedDone);
		}

		void OnLoadedDone(LWSessionManager _mgr, ILWGameSession _session)
		{
			if(!IsVisible)
				return;
			// Records the game being replaced. On the first load there is no session, so nothing
			// is recorded.
			if(Session != null) { // update history watched
				AddWatchedGameToHistory();
			}
			Session=_session;
		}

		public override void OnDestroy()
		{
			// The game still shown when the fragment is destroyed also goes to watched history.
			AddWatchedGameToHistory();
			base.OnDestroy();
		}

		public override void OnDestroyView()
		{
			Ctrl.OnAddView-=OnAddView;
			m_viwBoard.OnMoveNext-=Board_MoveNext;

			base.OnDestroyView();
		}

		void Board_MoveNext(object _sender, HandledEventArgs _e)
		{
			// The step is done here through the base class's OnGotoNext.
			_e.Handled=true; // indicate that event is handled here
			base.OnGotoNext();
		}


		void AddWatchedGameToHistory()
		{
			PlayChessApp.It.AddWatchedToHistory(Ctrl.Game);
		}
		#endregion

		public EngDBGameController EngDBGameController => Ctrl;

		public static ServerGameFragment Create(int _sessionID, bool _bFollow)
		{
			var f = Create<ServerWatchFragment>(_sessionID);
			// Stored in the bundle created by Create<T> and read back by IsFollowing.
			f.Arguments.PutBoolean(FollowKey, _bFollow);
			return f;
		}

	}
}
