using System;
using System.Reflection;
using Android.App;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Fragment = Android.Support.V4.App.Fragment;

namespace VellaZa.MonoDroid.Utils
{
	/// <summary>
	/// The title of a CBActivityExt: the string resource of this name, or of this id.
	/// </summary>
	[AttributeUsage( AttributeTargets.Class)]
	public class CBActivityExtAttribute : Attribute
	{
		public string TitleResID { get; set; }
		public int TitleResIID { get; set; }
	}

	/// <summary>
	/// An activity whose content is one fragment: OnCreate sets the title of its
	/// CBActivityExtAttribute and calls InitControls, which installs the content fragment.
	/// </summary>
	public class CBActivityExt : AppCompatActivity
	{
		public CBActivityExt()
		{
		}

		/// <summary>
		/// The id of the view that holds the content fragment.
		/// </summary>
		public int ContentId
		{
			get { return Android.Resource.Id.Content; }
		}

		/// <summary>
		/// A screen with a navigation drawer leaves the up button to its fragments; others go back
		/// with it.
		/// </summary>
		protected virtual bool HasDrawer
		{
			get { return false; }
		}

		protected override void OnCreate( Bundle _bundle)
		{
			base.OnCreate( _bundle);
			var attr = GetType().GetCustomAttribute<CBActivityExtAttribute>();
			if ( attr != null && ( attr.TitleResID != null || attr.TitleResIID != 0))
			{
				int nId = attr.TitleResID != null ? this.GetResId( attr.TitleResID, "string") : attr.TitleResIID;
				Title = GetString( nId);
				SupportActionBar.Title = Title;
			}
			InitControls( _bundle);
		}

		/// <summary>
		/// Called from OnCreate with its bundle, which is null on a fresh start.
		/// </summary>
		protected virtual void InitControls( Bundle _bundle)
		{
		}

		/// <summary>
		/// The fragment is in place on return, so that its tag finds it.
		/// </summary>
		protected void InstallContentFragment( Fragment _frag, string _strTag = null)
		{
			SupportFragmentManager.BeginTransaction().Replace( ContentId, _frag, _strTag).Commit();
			SupportFragmentManager.ExecutePendingTransactions();
		}

		public override void OnBackPressed()
		{
			OnBackPressed( true);
		}

		/// <summary>
		/// Back from the system button (true) or from the up button (false).
		/// </summary>
		protected virtual void OnBackPressed( bool _bSystemButton)
		{
			base.OnBackPressed();
		}

		public override bool OnOptionsItemSelected( IMenuItem _item)
		{
			if ( _item.ItemId == Android.Resource.Id.Home && !HasDrawer)
			{
				OnBackPressed( false);
				return true;
			}
			return base.OnOptionsItemSelected( _item);
		}
	}
}
