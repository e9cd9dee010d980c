/*
 * Hosts the account editor fragment and turns its save into an activity result. A caller starts it
 * through StartForResult, which stores an AccountCallCtx in the intent. InitControls builds the
 * fragment from that context only on first creation; on re-creation it finds the existing fragment
 * by tag. When the fragment saves, OnSaveData copies the incoming intent, adds the player data,
 * picture bytes and password-change flag, sets Ok and finishes. The caller then reads the result
 * with GetPlayerData, GetPicData and IsPWDChange, which use the same keys.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using VellaZa.MonoDroid.Utils;
using ChessFrameWork;using A;
using Fragment = Android.Support.V4.App.Fragment;

namespace PlayChess {
	[Activity(Label = "@string/TIT_ACCOUNT")]
	[CBActivityExt(TitleResIID = Resource.String.TIT_ACCOUNT)]
	public class AccountDataActivity: CBActivityExt, AccountDataFragment.IListener {
		private const string EXTRA_CTX = "AccountCallCtx";
		private const string EXTRA_PIC = "pic";
		private const string EXTRA_PLAYER_DATA = "ChessCBPlayerData";
		private const string EXTRA_PWD_CHANGE = "PWDCHNG";
		protected override void InitControls(Bundle _bundle) {
			base.InitControls(_bundle);
			Fragment subFragment = null;
			if(_bundle == null) {
				subFragment = AccountDataFragment.Create(
					    IntentParamStore.GetParam<AccountCallCtx>(Intent,
							    A.P.M(EXTRA_CTX)));
				InstallContentFragment(subFragment, AccountDataFragment.TAG);
			} else {
				subFragment = SupportFragmentManager.
				    FindFragmentByTag(AccountDataFragment.TAG);
			}
			((AccountDataFragment)subFragment).Listener = this;
		}

		public AccountDataActivity() {
		}
		public static void StartForResult(Fragment _host,
			    AccountCallCtx _ctx, int _reqCode) {
			var intent = new Android.Content.Intent(_host.Context, 
				    typeof (AccountDataActivity));
			IntentParamStore.SetParam(intent, A.P.M(EXTRA_CTX), _ctx);
			_host.StartActivityForResult(intent, _reqCode);
		}
		public static ChessCBPlayerData GetPlayerData(
			    Android.Content.Intent _data) {
			return _data.GetDataBufferSerializable<ChessCBPlayerData>(
				    A.P.M(EXTRA_PLAYER_DATA));
		}
		public static byte[] GetPicData (Android.Content.Intent _data) {
			return _data.GetByteArrayExtra(A.P.M(EXTRA_PIC));
		}
		public static bool IsPWDChange (Android.Content.Intent _data) {
			return _data.GetBooleanExtra(A.P.M(EXTRA_PWD_CHANGE), false);
		}
		public void OnSaveData(object _sender, ChessCBPlayerData _data,
			    byte[] _arrUPic, bool _pwdChanged) {
			var intent = new Android.Content.Intent(Intent);
			intent.PutDataBufferSerializable(A.P.M(EXTRA_PLAYER_DATA), _data);
			intent.PutExtra(A.P.M(EXTRA_PIC), _arrUPic);
			intent.PutExtra(A.P.M(EXTRA_PWD_CHANGE), _pwdChanged);
			SetResult (Android.App.Result.Ok, intent);
			Finish ();
		}
	}
}
