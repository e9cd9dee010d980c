/*
 * Shows a selectable list of countries, each drawn as a flag image followed by its display name.
 * FlagItemView inflates a layout into itself and fills its text view with the flag and the name.
 * CountryAdapter builds a static list of (code, name) pairs the first time it is constructed, and
 * every later adapter shares that list. Each row is marked checked when its code equals the owning
 * spinner's Nation. Item ids are the codes' integer values, which is what lets CountrySpinner turn
 * the selected id back into a code.
 */
using System.Linq;
using FrameWork;
using VellaZa.MonoDroid;

namespace A
{

		internal class FlagItemView : Android.Widget.FrameLayout
		{
			[ VellaZa.MonoDroid.Utils.View( Android.Resource.Id.Text1) ]
			private Android.Widget.TextView txtCountry;
			/// <summary>
			/// One builder is reused by every Update call, so the spans and text from the previous
			/// row must be removed before new content is added.
			/// </summary>
			private Android.Text.SpannableStringBuilder msgText = new Android.Text.SpannableStringBuilder();

			public FlagItemView ( Android.Content.Context context, int inflateResId) : base (context)
			{
			  this.Initialise( inflateResId);

			}

			private void Initialise( int inflateResId)
			{
				using ( var inflater = Android.Views.LayoutInflater.From(Context) )
				{
					inflater.Inflate( inflateResId, this, true);

					// Injection has to run after inflation, because the attributed field points at
					// a view that only exists once the layout has been inflated into this frame.
					VellaZa.MonoDroid.Utils.Injector.Inject( this);

				}
			}
			public void Update( FrameWork.CBNCode _code, string _str, bool _big)
			{
				// ClearFlag recycles the bitmaps of the old image spans before the spans and text
				// are cleared. The rebuilt text is one space carrying the flag image, then a
				// space, then _str.
				VellaZa.MonoDroid.FlagUtil.ClearFlag( msgText);
				msgText.ClearSpans();
				msgText.Clear();
				VellaZa.MonoDroid.FlagUtil.AddFlagToSpannable( Context, msgText, _code, _big);
				msgText.Append( ' ').Append( _str);
				txtCountry.SetText( msgText, Android.Widget.TextView.BufferType.Spannable);
			}

			public bool IsChecked
			{
				get
				{
					// Only a CheckedTextView layout has a checked state; any other text view reads
					// as false and ignores writes.
					var chk = txtCountry as Android.Widget.CheckedTextView;
					return chk != null ? chk.Checked : false;
				}
				set
				{
					var chk = txtCountry as Android.Widget.CheckedTextView;
					if ( chk != null)
							chk.Checked = value;
				}
			}

		}

}

namespace A
{
	internal class AssemblyInfoAttribute : System.Attribute
	{
		public AssemblyInfoAttribute( string str) { } // empty
	}
}
namespace A
{

	internal class CountryAdapter :
		VellaZa.MonoDroid.Utils.BaseAdapterExt<FrameWork.CBNCode>,
		Android.Widget.ISpinnerAdapter
    {
		private VellaZa.MonoDroid.CountrySpinner spinner;
   		public CountryAdapter( Android.Content.Context context, VellaZa.MonoDroid.CountrySpinner s)
			: base( context)
		{
			// Countries is static, so the first adapter fills it and later ones reuse it as it is.
			if ( !Countries.Any())
				FillCountries( context, Countries);
			spinner = s;
		}
		public static System.Collections.Generic.List< FrameWork.Pair< FrameWork.CBNCode, string>> Countries = new System.Collections.Generic.List<FrameWork.Pair<FrameWork.CBNCode, string>>();

		void FillCountries( Android.Content.Context context, System.Collections.Generic.List<Pair<FrameWork.CBNCode, string>> list)
		{
			// Any code whose enum name appears in this string array is skipped, and so is any code
			// without a display-name string.
			var xlist = context.Resources.GetStringArray( FlagsRes.Resource.Array.NOT_EXISTING_COUNTRIES);
			for ( var i = 0; i < (int) FrameWork.CBNCode.CBN_NUM; i++)
			{
				FrameWork.CBNCode nat = (FrameWork.CBNCode) i;
				if ( xlist.Contains( nat.ToString()))
					continue;
				var str = FlagUtil.GetNation( context, nat);
				if ( !string.IsNullOrEmpty( str))
					list.Add( new Pair<FrameWork.CBNCode, string>( nat, str));
			}
			// Sorts by display name with string.CompareTo, which compares by culture, so the order
			// follows the current culture rather than code order.
			list.Sort( ( d, s) => d.Second.CompareTo( s.Second));
		}


	   	public override FrameWork.CBNCode this[int _pos] { get { return Countries[_pos].First; } }
        public override int Count { get { return Countries.Count; } }

		public override long GetItemId( int _pos)
   		{
			// The id is the code's integer value, not its position; CountrySpinner.Nation casts
			// SelectedItemId back to a code.
			return (int) Countries[_pos].First;
		}

		public Android.Views.View GetCheckableView( int _pos, Android.Views.View _viwReuse, Android.Views.ViewGroup _viwParent, bool _drop, int _resId)
  		{
			FlagItemView cv;
			if ( _viwReuse == null)
			{
				cv = new FlagItemView( m_ctx, _resId);
			}
			else
				cv = (FlagItemView) _viwReuse;
			cv.Update( Countries[_pos].First, Countries[_pos].Second, _drop);
			cv.IsChecked = spinner.Nation == Countries[_pos].First;
			return cv;
		}


		public override Android.Views.View GetView( int _pos, Android.Views.View _viwReuse, Android.Views.ViewGroup _viwParent)
		{
			return GetCheckableView( _pos, _viwReuse, _viwParent, false, Android.Resource.Layout.SimpleSpinnerItem);
		}

		/// <summary>
		/// The drop-down list passes true for _drop, which Update uses to request the big flag
		/// resource.
		/// </summary>
		Android.Views.View Android.Widget.ISpinnerAdapter.GetDropDownView( int _pos, Android.Views.View _viwReuse, Android.Views.ViewGroup _viwParent)
		{
			return GetCheckableView( _pos, _viwReuse, _viwParent, true, Android.Resource.Layout.SimpleSpinnerDropDownItem);
		}

		internal int FindIndex( FrameWork.CBNCode _nat)
		{
			// Returns -1 for a code that is not in the list, for example one that FillCountries
			// excluded.
			return Countries.FindIndex( (p) => p.First == _nat);
		}



	}

}
