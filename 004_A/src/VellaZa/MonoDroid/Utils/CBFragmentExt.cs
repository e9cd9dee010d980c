using System;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Fragment = Android.Support.V4.App.Fragment;

namespace VellaZa.MonoDroid.Utils
{
	/// <summary>
	/// The views of a CBFragmentExt: its layout by name (ContentView) or id (ContentViewIId), and
	/// the layout of its custom view (the save and cancel buttons) by name.
	/// </summary>
	[AttributeUsage( AttributeTargets.Class)]
	public class CBFragmentExtAttribute : Attribute
	{
		public string ContentView { get; set; }
		public int ContentViewIId { get; set; }
		public string CustomView { get; set; }
	}

	/// <summary>
	/// A fragment built from its CBFragmentExtAttribute: the layout and custom view are inflated,
	/// InitControls injects the [View] fields, LoadData fills the views once the activity is
	/// created. [Retain] members are restored from the saved state, or from Arguments on the first
	/// create, and saved with the state. Options menu items go to the [Handler] method of their id,
	/// and are prepared by the [Prepare] methods of their id.
	/// </summary>
	public class CBFragmentExt : Fragment
	{
		public CBFragmentExt()
		{
			HasOptionsMenu = true;
		}

		public override void OnCreate( Bundle _bundle)
		{
			base.OnCreate( _bundle);
			Retainer.Restore( _bundle ?? Arguments, this);
		}

		/// <summary>
		/// The custom view is placed after the content, in one layout with it.
		/// </summary>
		public override View OnCreateView( LayoutInflater _infl, ViewGroup _viwParent, Bundle _bundle)
		{
			var attr = GetType().GetCustomAttribute<CBFragmentExtAttribute>();
			if ( attr == null)
				return base.OnCreateView( _infl, _viwParent, _bundle);
			View viwRoot = attr.ContentView != null ? _infl.Inflate( attr.ContentView, _viwParent, false) : _infl.Inflate( attr.ContentViewIId, _viwParent, false);
			if ( attr.CustomView != null)
			{
				var viwBoth = new LinearLayout( Context);
				viwBoth.AddView( viwRoot);
				viwBoth.AddView( _infl.Inflate( attr.CustomView, viwBoth, false));
				viwRoot = viwBoth;
			}
			InitControls( viwRoot);
			return viwRoot;
		}

		public override void OnActivityCreated( Bundle _bundle)
		{
			base.OnActivityCreated( _bundle);
			LoadData();
		}

		public override void OnSaveInstanceState( Bundle _bundle)
		{
			base.OnSaveInstanceState( _bundle);
			Retainer.Save( _bundle, this);
		}

		protected virtual void InitControls( View _viwRoot)
		{
			Injector.Inject( this, _viwRoot);
		}

		/// <summary>
		/// Fills the views from the data.
		/// </summary>
		protected virtual void LoadData()
		{
		}

		/// <summary>
		/// Takes the views' values into the data.
		/// </summary>
		protected virtual void SaveData()
		{
		}

		/// <summary>
		/// Hands the saved data on: the activity ends with Ok.
		/// </summary>
		protected virtual void FireSave()
		{
			Activity.SetResult( Result.Ok, new Intent( Activity.Intent));
			Activity.Finish();
		}

		protected virtual void OnSaveClick( object _sender, EventArgs _args)
		{
			SaveData();
			FireSave();
		}

		/// <summary>
		/// The activity ends with Canceled; its result carries the extras it was started with.
		/// </summary>
		protected void OnCancelClick( object _sender, EventArgs _args)
		{
			Activity.SetResult( Result.Canceled, new Intent( Activity.Intent));
			Activity.Finish();
		}

		public override void OnPrepareOptionsMenu( IMenu _menu)
		{
			base.OnPrepareOptionsMenu( _menu);
			this.Prepare( _menu);
		}

		public override bool OnOptionsItemSelected( IMenuItem _item)
		{
			return this.Handle( Context, _item.ItemId) || base.OnOptionsItemSelected( _item);
		}
	}
}
