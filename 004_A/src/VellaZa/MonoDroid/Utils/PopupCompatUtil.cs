using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace VellaZa.MonoDroid.Utils
{
	public static class PopupCompatUtil
	{
		/// <summary>
		/// Shows the menu as a popup at the anchor, prepared through the [Prepare] methods of the
		/// argument; a picked item runs its [Handler] method.
		/// </summary>
		public static void Show( Context _ctx, int _nIdsMenu, View _viwAnchor, object _oArg)
		{
			var popup = new PopupMenu( _ctx, _viwAnchor);
			popup.Inflate( _nIdsMenu);
			_oArg.Prepare( popup.Menu);
			popup.MenuItemClick += ( _s, _e) => _e.Handled = _oArg.Handle( _ctx, _e.Item.ItemId);
			popup.Show();
		}
	}

	public static class FallToDash
	{
		/// <summary>
		/// The up button leaves the screen, back to the dashboard that started it.
		/// </summary>
		public class MenuListener
		{
			private readonly Activity m_act;

			public MenuListener( Activity _act)
			{
				m_act = _act;
			}

			public bool OnMenuItemClick( IMenuItem _item)
			{
				if ( _item.ItemId != Android.Resource.Id.Home)
					return false;
				m_act.Finish();
				return true;
			}
		}
	}
}
