/*
 * Hosts the challenges list in a ChallengesFragment inside the app's drawer-enabled activity
 * frame. It can be started from a fragment that wants a result back.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using ChessUI;
using VellaZa.MonoDroid.Utils;

namespace PlayChess
{
    [CBActivityExt(TitleResIID=Resource.String.TIT_CHALLENGES)]
    [Activity(Label = "@string/TIT_CHALLENGES", LaunchMode = LaunchMode.SingleTop)]
    public class ChallengesActivity : CBActivityExt
    {
        protected override void OnCreate(Bundle _bundle)
        {
            base.OnCreate(_bundle);

            // After a background kill, setup stops here and the Up arrow is not enabled.
            if (PlayChessApp.CheckKilledInBackround(this)) 
            {
                return;
            }

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
        }

        protected override void InitControls(Bundle _bundle)
        {
            base.InitControls(_bundle);
        
            // With a saved bundle, the restored fragment already exists, so a new one is installed
            // only on first creation.
            if (_bundle == null)
            {
                InstallContentFragment(new ChallengesFragment());
            }
        }

        public static void StartForResult(Android.Support.V4.App.Fragment _host, int _reqCode)
        {
            Intent  intent = new Intent(_host.Context, typeof(ChallengesActivity));
        
            // Starting from the fragment sends the result to that fragment's OnActivityResult
            // under _reqCode.
            _host.StartActivityForResult(intent, _reqCode);
        }

        protected override bool HasDrawer
        {
            get
            {
                // Makes CBActivityExt include the navigation drawer for this screen.
                return true;
            }
        }
    }
}
