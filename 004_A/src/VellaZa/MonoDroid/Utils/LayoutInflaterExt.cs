/*
 * Inflates a layout given by its resource name rather than its id, looking the id up through
 * GetResId.
 */
using Android.Content.Res;
using Android.Views;

namespace VellaZa.MonoDroid.Utils
{
	public static class LayoutInflaterExt
	{
		/// <summary>
		/// Inflates the layout of this name.
		/// </summary>
		public static View Inflate( this LayoutInflater _infl, string _strLayout, ViewGroup _viwRoot, bool _bAttach)
		{
			int nId = _infl.Context.GetResId( _strLayout, "layout");
			// A zero id throws NotFoundException naming "layout/" and the name.
			if ( nId == 0)
				throw new Resources.NotFoundException( "layout/" + _strLayout);
			return _infl.Inflate( nId, _viwRoot, _bAttach);
		}
	}
}
