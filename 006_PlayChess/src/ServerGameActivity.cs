/*
 * Runs a chess game backed by a server session. The abstract activity reads a session id from its
 * intent and installs a game fragment for it. The fragment turns that id into a live session from
 * the lobby's session manager and feeds the session's game descriptor to one controller. Board,
 * clock, notation, sound and wake-lock objects are all registered with that controller. When the
 * chat menu item is chosen, the fragment asks the activity, through its listener, to swap in a
 * chat fragment.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Views;
using VellaZa.AndroidSupport.Utils;
using VellaZa.JSON;
using VellaZa.MonoDroid;
using VellaZa.MonoDroid.Utils;
using ChessFrameWork;
using ChessFrameWork.UIControllers;
using System;
using System.Linq;
using Fragment = Android.Support.V4.App.Fragment;

namespace PlayChess
{
	[Activity(Label ="Play Activity", Theme ="@style/CBTheme.NoActionBar", Icon ="@drawable/icon", LaunchMode =LaunchMode.SingleTop)]
	[CBActivityExt]
	public abstract class ServerGameActivity : CBActivityExt, ServerGameFragment.IListener
	{
		protected const string PARAM_SESSION_ID = ServerGameFragment.PARAM_SESSION_ID;
		protected const string FRAG_TAG = ServerGameFragment.TAG;

		protected abstract ServerGameFragment CreateGameFragment(int _session);

		protected override void OnCreate(Bundle _bundle)
		{
			base.OnCreate(_bundle);
			// If this check returns true, setup stops here, so the action bar and result are left
			// unset.
			if (PlayChessApp.CheckKilledInBackround(this))
				return;
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			// The result is set to Ok at creation, so the caller gets Ok unless something sets it
			// again later.
			SetResult(Result.Ok);
		}

		protected override void InitControls(Bundle _bundle)
		{
			base.InitControls(_bundle);
			// A new fragment is created only on a fresh start. A missing extra gives session id 0.
			if (_bundle == null)
			{
				var fragGame = CreateGameFragment(Intent.GetIntExtra(PARAM_SESSION_ID, 0));
				InstallContentFragment(fragGame, ServerGameFragment.TAG);
			}

			// The listener is set again on every pass, for both a new fragment and one found by
			// tag after recreation. The Listener field is not saved by the Retainer.
			var frag = (ServerGameFragment)SupportFragmentManager.FindFragmentByTag(ServerGameFragment.TAG);
			frag.Listener = this;
		}

		protected override void OnBackPressed(bool _bSystemButton)
		{
			var frag = (ServerGameFragment)SupportFragmentManager.FindFragmentByTag(ServerGameFragment.TAG);
			// A visible game fragment gets the back press first. If it returns true, the activity
			// does nothing more.
			if (frag != null && frag.IsVisible)
				if (frag.OnBackPressed(_bSystemButton)) return;

			base.OnBackPressed(_bSystemButton);
		}

		/// <summary>
		/// The session id is put under the same key the fragment uses. _actAddInit runs after that,
		/// so it can add more extras to the intent.
		/// </summary>
		public static void StartForResult<TActivity>(Fragment _host, int _reqCode, int _sessionID, System.Action<Intent> _actAddInit = null) where TActivity : ServerGameActivity
		{
			var i = new Intent(_host.Context, typeof(TActivity));
			i.PutExtra(ServerGameFragment.PARAM_SESSION_ID, _sessionID);
			if (_actAddInit != null)
				_actAddInit(i);
			_host.StartActivityForResult(i, _reqCode);
		}

		public void OnChatRequested(object sender, ILWGameSession _session)
		{
			var frag = ChatFragment.Create(_session);
			var trn = SupportFragmentManager.BeginTransaction();
			// Adding to the back stack makes Back restore the game fragment that Replace removes.
			trn = trn.AddToBackStack(null);
			trn = trn.Replace(ContentId, frag, frag.GetType().Name);
			trn.Commit();
		}

		public static void CleanUpSession()
		{
			var mgr = PlayChessApp.Current.LobbyManager?.SessionManager;
			if (mgr == null) return;

			// ToArray takes a snapshot, so closing sessions cannot change the collection the loop
			// runs over.
			foreach (var g in mgr.Sessions.ToArray())
				g.Close();
		}
	}

	public class ServerGameFragment : GameFragment
	{
		public interface IListener
		{
			void OnChatRequested(object sender, ILWGameSession _session);
		}

		public IListener Listener;

		/// <summary>
		/// This key is used for the intent extra, the fragment arguments and the Retain attribute
		/// on SessionID, so all three stay in step.
		/// </summary>
		public const string PARAM_SESSION_ID = "ILWGameSession";
		public const string TAG = "ServerGameFragment";

		BoardWndType m_Wnd;
		private const int CHAT_REQCODE = 10;

		ILWGameSession session;

		protected EngDBGameController m_ctrl;

		[View(Resource.Id.board)]
		protected PlayBoardView m_viwBoard;

		[View(Resource.Id.notation)]
		protected NotationView m_viwNota;

		[View(Resource.Id.clock)]
		protected ClockView m_viwClock;

		[View(Resource.Id.toolbar)]
		protected Android.Support.V7.Widget.ActionMenuView m_tb;

		protected SoundManager m_snd;
		protected GameWakeLock m_lock;

		public ServerGameFragment()
		{
			// The controller exists before any view. InitControls later registers the views and
			// helpers with it.
			m_ctrl = new EngDBGameController(Android.App.Application.SynchronizationContext);
		}

		public override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			PlayChessApp.CheckKilledInBackround(this);
		}

		protected virtual int LayoutResId => Resource.Layout.play_activity;

		public override View OnCreateView(LayoutInflater _infl, ViewGroup _viwParent, Bundle _saved)
		{
			var rootView = _infl.Inflate(LayoutResId, _viwParent, false);
			InitControls(rootView, _saved);
			RestoreState(rootView, _saved);
			return rootView;
		}

		protected virtual void InitControls(View _viwRoot, Bundle _bundle)
		{
			Injector.Inject(this, _viwRoot);

			var activity = (AppCompatActivity)Activity;
			var headTitles = new HeaderTitle(Context, activity.SupportActionBar);
			m_lock = new GameWakeLock(this);

			Activity.VolumeControlStream = Android.Media.Stream.Music;
			m_snd = new SoundManager(this.Context);

			m_ctrl.Add(m_snd);
			m_ctrl.Add(m_lock);
			m_ctrl.Add(m_viwClock);
			// The notation view is optional, since a subclass may supply a layout without it
			// through LayoutResId.
			if (m_viwNota != null)
				m_ctrl.Add(m_viwNota);
			m_ctrl.Add(m_viwBoard);
			m_ctrl.Add(headTitles);

			ConfViews();
		}

		protected override void LoadData()
		{
			// The Session setter always calls LoadData, so this guard skips loading while there is
			// no session or no board view.
			if (Session == null)
				return;

			if (m_viwBoard == null) return;

			base.LoadData();
		}

		public override BoardWndType WndType
		{
			get { return m_Wnd; }
			set { m_Wnd = value; }
		}

		public override void OnCreateOptionsMenu(IMenu _mnu, MenuInflater _infl)
		{
			_infl.Inflate(Resource.Menu.playgame, _mnu);
		}

		protected void OnChat()
		{
			var listener = Listener;
			if (listener == null) return;

			listener.OnChatRequested(this, this.session);
		}

		public override bool OnOptionsItemSelected(IMenuItem _item)
		{
			if (_item.ItemId == Resource.Id.play_chat) // Chat On request
			{
				OnChat();
				return true;
			}
			return base.OnOptionsItemSelected(_item);
		}

		protected IChatThread ChatThread => Session.ChatThread;

		#region Session

		[Retain(PARAM_SESSION_ID)]
        protected int SessionID
        {
            // With no session, the id reads as 0.
            get { return Session?.IdGame ?? 0; }
            set
            {
                // The id is looked up among the manager's live sessions. If nothing matches,
                // Session becomes null.
                var id = value;
                var mgr = PlayChessApp.Current.LobbyManager.SessionManager;
                Session = mgr.Sessions.FirstOrDefault(s => s.IdGame == id);
            }
        }

		public virtual ILWGameSession Session
		{
			get { return this.session; }
			set
			{
				// The old session is closed only when it differs by reference and by IdGame.
				// Assigning another object with the same game id keeps the old one open.
				if (session != value && session?.IdGame != value?.IdGame)
					session?.Close();

				session = value;
				if (session != null)
					m_ctrl.GameDescriptor = session.GameDescriptor;

				LoadData();
			}
		}

		public override DBGameController DBGameController => m_ctrl;

		protected override bool CanEditHeader => false;

		#endregion Session

		public override void OnDestroyView()
		{
			// Disposes the wake lock that InitControls created in OnCreateView.
			m_lock.Dispose();
			base.OnDestroyView();
		}

		#region Wake lock, pause, resume, state save

		bool m_bSndEnabled;

		public override void OnPause()
		{
			m_lock.OnPause();
			// The sound state is stored before muting, so OnResume can put it back.
			m_bSndEnabled = m_snd.Enabled;
			m_snd.Enabled = false;
			base.OnPause();
		}

		public override void OnResume()
		{
			base.OnResume();
			// If the check returns true, the wake lock and sound are not restored.
			if (PlayChessApp.CheckKilledInBackround(this))
				return;
			m_lock.OnResume();
			m_snd.Enabled = m_bSndEnabled;

		}

		#endregion Wake lock, pause, resume, state save

		#region Configuration

		protected override void ConfViews()
		{
			base.ConfViews();
			// Stores the configured sound state, so the first OnResume does not restore a stale
			// false.
			this.m_bSndEnabled = m_snd.Enabled;
		}

		#endregion Configuration

		#region Parcelization

		private void RestoreState(View _view, Bundle _saved)
		{
			// A saved bundle takes priority. On first creation the id comes from the Arguments
			// that Create filled.
			var state = _saved ?? Arguments;
			Retainer.Restore(state, this);
		}

		public override void OnSaveInstanceState(Bundle _bnd)
		{
			base.OnSaveInstanceState(_bnd);
			Retainer.Save(_bnd, this);
		}

		public virtual bool OnBackPressed(bool _bSystemButton) => false;

		#endregion Parcelization

		/// <summary>
		/// Puts the session id in the arguments bundle, where RestoreState reads it when there is
		/// no saved state.
		/// </summary>
		protected static ServerGameFragment Create<TFrag>(int _sessionID) where TFrag : ServerGameFragment, new()
		{
			var args = new Bundle();
			args.PutInt(ServerGameFragment.PARAM_SESSION_ID, _sessionID);

			var frag = new TFrag();
			frag.Arguments = args;
			return frag;
		}
	}

	[Activity]
	public class ServerPlayActivity : ServerGameActivity
	{
		public static void StartForResult(Fragment _host, int _reqCode, int _sessionID)
		{
			ServerGameActivity.StartForResult<ServerPlayActivity>(_host, _reqCode, _sessionID);
		}

		protected override ServerGameFragment CreateGameFragment(int _sessionID)
		{
			return ServerPlayFragment.Create(_sessionID);
		}
	}
}
