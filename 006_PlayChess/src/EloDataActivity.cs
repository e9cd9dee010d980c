/*
 * Shows Elo and rank data in a fragment, in a screen with an up button. StartActivityForResult
 * puts both objects into the launch intent, and the eloData and rankData properties read them back
 * from the intent on each access. The fragment is created from them only when there is no saved
 * state, because a re-created activity gets its fragment back from the fragment manager.
 */
using Android.App;
using Android.OS;
using ChessFrameWork;
using VellaZa.MonoDroid.Utils;
using VellaZa.MonoDroid;
using Android.Support.V7.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using A;
using Android.Support.V4.App;
using System.IO;
using Fragment = Android.Support.V4.App.Fragment;

namespace PlayChess {
	[Activity(Label = "@string/TIT_ELO_RATING")]
	[CBActivityExt(TitleResIID = Resource.String.TIT_ELO_RATING)]
	public class EloDataActivity: CBActivityExt {
		const string BT = "EloResultData";
		const string IT = "RankInfoData";
		const string B = "EloDataActivity";
		public EloDataActivity() { }
		override protected void InitControls(Bundle _bundle) {
			base.InitControls (_bundle);
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			if(_bundle == null) {
				Fragment sub=EloDataFragment.Create(eloData, rankData);
				InstallContentFragment(sub, A.L.EF);
			}
		}
		public static void StartActivityForResult(Fragment _host, int _reqCode,
			    EloResultData eloData, RankInfoData rankData) {
			var intent = new Android.Content.Intent(_host.Context, typeof(EloDataActivity));
			intent.PutExtra(A.L.BT, eloData);
			intent.PutExtra(A.L.IT, rankData);
			_host.StartActivityForResult(intent, _reqCode);
		}
		/// <summary>
		/// Read from the intent anew on every access; the value is not cached.
		/// </summary>
		private EloResultData eloData {
			get { return Intent.GetDataBufferSerializable<EloResultData>(A.L.BT); }
		}
		private RankInfoData rankData {
			get { return Intent.GetDataBufferSerializable<RankInfoData>(A.L.IT); }
		}
	}
}
