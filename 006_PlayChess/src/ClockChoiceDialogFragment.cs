/*
 * Dialog that offers a list of clock presets and hands the chosen one to its target fragment.
 * Create stores the presets in the arguments, and the dialog rebuilds its rows from them each time
 * it is created. A tap sends the preset at that row's index straight to the target's
 * OnActivityResult with Ok and an intent. GetResult reads that intent.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using VellaZa.MonoDroid;
using VellaZa.MonoDroid.Utils;
using ChessFrameWork;

namespace PlayChess
{
  public class ClockChoiceDialogFragment : DialogFragmentFix
  {
    public const string TAG = "ClockChoiceDialogFragment";
    /// <summary>
    /// The argument key and the result key have the same text, but they live in separate bundles.
    /// </summary>
    private const string ARG_CLOCK_PARAMS = "ClockParams";
    private const string RESULT_CLOCK_PARAMS = "ClockParams";

    public ClockChoiceDialogFragment()
    {
    }

    public static Android.Support.V4.App.DialogFragment Create(ClockParams[] _arrParams)
    {

      Bundle argm = new Bundle();
      argm.PutDataBufferSerializableArray(ARG_CLOCK_PARAMS, _arrParams);

      return new ClockChoiceDialogFragment
      {
        Arguments=argm
      };
    }

    public override Dialog OnCreateDialog(Bundle savedInstanceState)
    {
      AlertDialog.Builder builder = new AlertDialog.Builder(Context);
      ClockParams[] arrClocks = Arguments.GetDataBufferSerializableArray<ClockParams>(ARG_CLOCK_PARAMS);

      // Row labels come from ClockParamsExt.ToString in array order, so a row's index matches its
      // preset.
      builder.SetAdapter(new ArrayAdapter<String>(Context,Android.Resource.Layout.SimpleListItem1,
        new List<String>(arrClocks.Select(n => ClockParamsExt.ToString(n, Context)))),
        (o, e) => { this.OnClockChosen(arrClocks, o, e); });

      return builder.Create();
    }
    private void OnClockChosen(ClockParams[] _clocks, System.Object _sender, DialogClickEventArgs _args)
    {
      int i = _args.Which;

      ClockParams cps = _clocks[i];
      Intent intent = new Intent();
      intent.PutDataBufferSerializable(RESULT_CLOCK_PARAMS, cps);
      // Calls the target directly with Ok, instead of going through an activity result. The target
      // must have been set with SetTargetFragment.
      TargetFragment.OnActivityResult(TargetRequestCode, (int)Result.Ok, intent);
    }
    public static ClockParams GetResult(Intent _intent)
    {
      return _intent.GetDataBufferSerializable<ClockParams>(RESULT_CLOCK_PARAMS);
    }
  }
}
