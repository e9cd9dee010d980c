/*
 * A spinner that installs a CountryAdapter on itself and exposes the current selection as a
 * country code.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Android.Util;
using FrameWork;


namespace VellaZa.MonoDroid
{
	public class CountrySpinner : Android.Widget.Spinner
	{
      public CountrySpinner( Context context, IAttributeSet attrs) : base( context, attrs)   {    Initialise();    }
      public CountrySpinner( Context context, IAttributeSet attrs, int defStyle) : base( context, attrs, defStyle)   {    Initialise();    }

		void Initialise()
		{
			this.Adapter = new A.CountryAdapter( Context, this);
		}

		public FrameWork.CBNCode Nation {
			// Reads the code back from the adapter's item id, which is the code's integer value.
			get { return (FrameWork.CBNCode) (int) SelectedItemId; }
			set {
				int nPos = ((A.CountryAdapter) this.Adapter).FindIndex( value);
				// A code not found in the adapter's list leaves the current selection unchanged.
				if ( nPos >= 0)
					this.SetSelection( nPos, false);
			}
		}

	}
}
