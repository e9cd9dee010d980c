using System;
using System.Globalization;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Widget;

namespace VellaZa.MonoDroid
{
	/// <summary>
	/// A row showing a value as text: a number or text as it is, a list of values joined by " / ".
	/// </summary>
	public class VarValItemView : TextView
	{
		public VarValItemView( Context _ctx) : base( _ctx)
		{
		}

		public VarValItemView( Context _ctx, IAttributeSet _attrs) : base( _ctx, _attrs)
		{
		}

		public object Val
		{
			set
			{
				var arr = value as object[];
				Text = arr != null ? string.Join( " / ", arr.Select( Format)) : Format( value);
			}
		}

		static string Format( object _o)
		{
			return _o is float ? ((float) _o).ToString( "0.#", CultureInfo.CurrentCulture) : Convert.ToString( _o, CultureInfo.CurrentCulture);
		}
	}
}
