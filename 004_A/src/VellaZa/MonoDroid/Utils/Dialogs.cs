using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using DialogFragment = Android.Support.V4.App.DialogFragment;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentManager = Android.Support.V4.App.FragmentManager;

namespace VellaZa.MonoDroid.Utils
{
	/// <summary>
	/// The base of the app's dialog fragments.
	/// </summary>
	public class DialogFragmentFix : DialogFragment
	{
	}

	/// <summary>
	/// A wait message that the user cannot cancel; the caller dismisses it.
	/// </summary>
	public class ProgressDialogFragment : DialogFragmentFix
	{
		private const string TAG = "ProgressDialogFragment";
		private const string PARAM_MSG = "msg";

		/// <summary>
		/// Shows the message of this string resource; a non-null argument fills its {0}.
		/// </summary>
		public static ProgressDialogFragment Show( Fragment _host, int _nMsgId, object _oArg = null)
		{
			var frg = Create( _host.Context, _nMsgId);
			if ( _oArg != null)
				frg.Arguments.PutString( PARAM_MSG, string.Format( frg.Arguments.GetString( PARAM_MSG), _oArg));
			frg.Show( _host.FragmentManager);
			return frg;
		}

		public static ProgressDialogFragment Create( Context _ctx, int _nMsgId)
		{
			var args = new Bundle();
			args.PutString( PARAM_MSG, _ctx.GetString( _nMsgId));
			return new ProgressDialogFragment { Arguments = args, Cancelable = false };
		}

		public DialogFragment Show( FragmentManager _fm)
		{
			Show( _fm, TAG);
			return this;
		}

		public override Dialog OnCreateDialog( Bundle _bundle)
		{
			return new AlertDialog.Builder( Activity).SetMessage( Arguments.GetString( PARAM_MSG)).Create();
		}
	}

	/// <summary>
	/// Asks for a text. Ok hands the text and the info context to the target fragment's
	/// OnActivityResult with Ok; Cancel with Canceled.
	/// </summary>
	public class EditTextDialogFragment : DialogFragmentFix
	{
		private const string PARAM_TITLE = "title";
		private const string PARAM_TEXT = "text";
		private const string PARAM_INFO = "info";

		public static EditTextDialogFragment Create( Context _ctx, int _nTitleId, string _strText, string _strInfoContext)
		{
			var args = new Bundle();
			args.PutString( PARAM_TITLE, _ctx.GetString( _nTitleId));
			args.PutString( PARAM_TEXT, _strText);
			args.PutString( PARAM_INFO, _strInfoContext);
			return new EditTextDialogFragment { Arguments = args };
		}

		public static string GetResult( Intent _intent)
		{
			return _intent.GetStringExtra( PARAM_TEXT);
		}

		public static string GetInfoContext( Intent _intent)
		{
			return _intent.GetStringExtra( PARAM_INFO);
		}

		public override Dialog OnCreateDialog( Bundle _bundle)
		{
			var txt = new EditText( Activity) { Id = Android.Resource.Id.Edit, Text = Arguments.GetString( PARAM_TEXT) };
			return new AlertDialog.Builder( Activity)
				.SetTitle( Arguments.GetString( PARAM_TITLE))
				.SetView( txt)
				.SetPositiveButton( Android.Resource.String.Ok, ( _s, _e) => Reply( Result.Ok, txt.Text))
				.SetNegativeButton( Android.Resource.String.Cancel, ( _s, _e) => Reply( Result.Canceled, txt.Text))
				.Create();
		}

		private void Reply( Result _res, string _strText)
		{
			var intent = new Intent();
			intent.PutExtra( PARAM_TEXT, _strText);
			intent.PutExtra( PARAM_INFO, Arguments.GetString( PARAM_INFO));
			TargetFragment?.OnActivityResult( TargetRequestCode, (int) _res, intent);
		}
	}
}
