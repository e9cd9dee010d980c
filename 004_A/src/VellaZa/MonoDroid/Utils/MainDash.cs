using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace VellaZa.MonoDroid.Utils
{
	/// <summary>
	/// An action of the dashboard: its title, its icon and what a tap does.
	/// </summary>
	public interface IUIAction
	{
		string Title { get; }
		int Drawable { get; }
		void Run( View _viw);
	}

	public class ActionUIAction : IUIAction
	{
		private readonly Action<View> m_actOnClick;

		public ActionUIAction( string _strTitle, int _nDrawable, Action<View> _actOnClick)
		{
			Title = _strTitle;
			Drawable = _nDrawable;
			m_actOnClick = _actOnClick;
		}

		public string Title { get; private set; }
		public int Drawable { get; private set; }

		public void Run( View _viw)
		{
			m_actOnClick( _viw);
		}
	}

	/// <summary>
	/// The dashboard: a button for each action of GetActions, showing its title; a tap runs it.
	/// </summary>
	public class MainDashFragment : CBFragmentExt
	{
		protected virtual IEnumerable<IUIAction> GetActions()
		{
			return Enumerable.Empty<IUIAction>();
		}

		public override View OnCreateView( LayoutInflater _infl, ViewGroup _viwParent, Bundle _bundle)
		{
			var viwRoot = new LinearLayout( Context);
			foreach ( IUIAction act in GetActions())
			{
				var btn = new Button( Context) { Id = View.GenerateViewId(), Text = act.Title };
				btn.Click += ( _s, _e) => act.Run( btn);
				viwRoot.AddView( btn);
			}
			InitControls( viwRoot);
			return viwRoot;
		}
	}

	/// <summary>
	/// The activity of the dashboard, which CreateDashFragment makes.
	/// </summary>
	public abstract class MainDashActivity : CBActivityExt
	{
		private const string DASH_TAG = "MainDashFragment";

		protected abstract MainDashFragment CreateDashFragment();

		protected override void InitControls( Bundle _bundle)
		{
			base.InitControls( _bundle);
			if ( _bundle == null)
				InstallContentFragment( CreateDashFragment(), DASH_TAG);
		}
	}
}
