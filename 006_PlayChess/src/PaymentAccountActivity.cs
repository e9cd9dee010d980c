/*
 * Opens the payment-account editor, a CBEditorActivity paired with PaymentAccountFragment. A
 * support fragment starts it with a request code and CBPaymentAccountData, through the base's
 * generic starter, with null as the last argument.
 */
using Android.App;
using ChessFrameWork;
using VellaZa.MonoDroid.Utils;
using Fragment = Android.Support.V4.App.Fragment;

namespace PlayChess
{
	/// <summary>
	/// Hosts the payment account of the logged-on player.
	/// </summary>
	[Activity(Label = "@string/TIT_ABONEMENT")]
	[CBActivityExt(TitleResIID = Resource.String.TIT_ABONEMENT)]
	public class PaymentAccountActivity : CBEditorActivity<CBPaymentAccountData, PaymentAccountFragment>
	{
		public static void StartActivityForResult(Fragment _host, int _reqCode, CBPaymentAccountData _data)
		{
			StartActivityForResult<PaymentAccountActivity>(_host, _reqCode, _data, null);
		}
	}
}
