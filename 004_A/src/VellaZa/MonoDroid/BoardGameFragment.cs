using Android.Content;
using Android.Preferences;
using Android.Support.V4.App;
using ChessFrameWork;
using VellaZa.MonoDroid.Utils;

namespace VellaZa.MonoDroid
{
	/// <summary>
	/// A fragment around a board and the views of its game, which its DBGameController keeps in
	/// step. ConfViews configures the controller from the preferences; the views go with the
	/// fragment's view.
	/// </summary>
	public abstract class BoardGameFragment : CBFragmentExt
	{
		public abstract DBGameController DBGameController { get; }

		public virtual BoardWndType WndType { get; set; }

		public EngDBGameController Ctrl
		{
			get { return DBGameController as EngDBGameController; }
		}

		public CBGame Game
		{
			get { return DBGameController.Game; }
		}

		protected virtual void ConfViews()
		{
			ConfigController( PreferenceManager.GetDefaultSharedPreferences( Context));
		}

		/// <summary>
		/// The app keeps no setting of the board or its views (it has no settings screen), so
		/// there is nothing to read here.
		/// </summary>
		protected virtual void ConfigController( ISharedPreferences _prefs)
		{
		}

		/// <summary>
		/// One move on; false at the end of the line.
		/// </summary>
		protected bool OnGotoNext()
		{
			return DBGameController.GotoNext();
		}

		public override void OnDestroyView()
		{
			DBGameController.Clear();
			base.OnDestroyView();
		}

		/// <summary>
		/// Gives the host the fragment of its other game views, tagged _strKey: the one the host's
		/// fragment manager holds, else a new one placed after the host in its container. The views
		/// go to the host's controller; a pager is the only way they are shown.
		/// </summary>
		public static void InitFragSub<T>( T _host, ref GameViewsFragment _frag, ref BoardWndType _wnd, string _strKey) where T : Fragment, GameViewsFragment.IHost
		{
			FragmentManager fm = _host.Activity.SupportFragmentManager;
			_frag = (GameViewsFragment) fm.FindFragmentByTag( _strKey);
			_wnd = BoardWndType.pager;
			if ( _frag != null)
				return;
			_frag = new GameViewsFragment();
			_frag.SetTargetFragment( _host, 0);
			fm.BeginTransaction().Add( _host.Id, _frag, _strKey).Commit();
		}

		/// <summary>
		/// Configures the controller of the views fragment _strKey of the host; as for
		/// ConfigController, the preferences hold nothing for it.
		/// </summary>
		public static void BoardGameController_ConfigController( Fragment _host, string _strKey, ISharedPreferences _prefs)
		{
		}
	}
}
