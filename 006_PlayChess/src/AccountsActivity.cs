using Android.App;
using Android.Content;
using Android.OS;
using VellaZa.MonoDroid.Utils;

namespace PlayChess
{
	/// <summary>
	/// Hosts the list of stored accounts.
	/// </summary>
	[CBActivityExt(TitleResIID = Resource.String.TIT_ACCOUNTS)]
	[Activity(Label = "@string/TIT_ACCOUNTS")]
	public class AccountsActivity : CBActivityExt
	{
		protected override void InitControls(Bundle _bundle)
		{
			base.InitControls(_bundle);
			// After a restore the fragment manager has put the fragment back under its tag.
			if (_bundle == null)
				InstallContentFragment(new AccountsFragment(), AccountsFragment.TAG);
		}

		public static void StartActivity(Android.Support.V4.App.Fragment _host)
		{
			_host.StartActivity(new Intent(_host.Context, typeof(AccountsActivity)));
		}
	}
}
