/*
 * Main dashboard activity of the app: it plugs MainPlayChessDashFragment into the MainDashActivity
 * base and turns the navigation drawer on through HasDrawer.
 */
using Android.OS;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

using FrameWork.SSubFrmwrk;
using FrameWork;
using ChessFrameWork;
using ChessFrameWork.UIControllers;
using VellaZa.MonoDroid;
using VellaZa.MonoDroid.Utils;

namespace PlayChess
{
    [Activity(Label = "@string/APPLICATION_NAME",
        Icon = "@drawable/icon")]
    [CBActivityExt(TitleResID = "APPLICATION_NAME")]
    public class MainPlayChessActivity : MainDashActivity
    {
        public MainPlayChessActivity()
        {}

        protected override MainDashFragment CreateDashFragment()
        {
            return new MainPlayChessDashFragment();
        }

		protected override bool HasDrawer {
			get {
				return true;
			}
		}



    }
}
