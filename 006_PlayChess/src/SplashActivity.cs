using Android.App;
using Android.Content;
using Android.OS;

namespace PlayChess
{
	/// <summary>
	/// The launcher: opens the dashboard and finishes.
	/// </summary>
	[Activity(Label = "@string/APPLICATION_NAME", Icon = "@drawable/icon", MainLauncher = true)]
	public class SplashActivity : Activity
	{
		protected override void OnCreate(Bundle _bundle)
		{
			base.OnCreate(_bundle);
			StartActivity(new Intent(this, typeof(MainPlayChessActivity)));
			Finish();
		}
	}
}
