using System;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.Support.V4.Content;
using Android.Widget;
using FrameWork;
using FrameWork.SSubFrmwrk;
using Fragment = Android.Support.V4.App.Fragment;

namespace VellaZa.MonoDroid.Utils
{
	public static class UIConnectionChecker
	{
		/// <summary>
		/// False, with a toast, when the device has no network.
		/// </summary>
		public static bool PreCheckConnection( Context _ctx)
		{
			var cm = (ConnectivityManager) _ctx.GetSystemService( Context.ConnectivityService);
			if ( cm.ActiveNetworkInfo != null && cm.ActiveNetworkInfo.IsConnected)
				return true;
			Toast.MakeText( _ctx, _ctx.GetResString( "MSG_NEED_CONNECTION"), ToastLength.Short).Show();
			return false;
		}
	}

	public static class FragUtil
	{
		/// <summary>
		/// Asks for the permissions; the fragment's OnRequestPermissionsResult gets the answer,
		/// at once when all are granted already.
		/// </summary>
		public static void RequestPermissionExt( Fragment _frag, string[] _arrPerms, int _nReqCode)
		{
			var grants = _arrPerms.Select( p => ContextCompat.CheckSelfPermission( _frag.Context, p)).ToArray();
			if ( grants.All( g => g == Permission.Granted))
				_frag.OnRequestPermissionsResult( _nReqCode, _arrPerms, grants);
			else
				_frag.RequestPermissions( _arrPerms, _nReqCode);
		}
	}

	/// <summary>
	/// Holds permission results that come while the fragment is paused, and hands them to its
	/// OnRequestPermissionsResult when it resumes.
	/// </summary>
	public class PermissionFix
	{
		private readonly Fragment m_frag;
		private readonly System.Collections.Generic.List<Tuple<int, string[], Permission[]>> m_lstCalls = new System.Collections.Generic.List<Tuple<int, string[], Permission[]>>();
		private bool m_bResumed;

		public PermissionFix( Fragment _frag)
		{
			m_frag = _frag;
		}

		public void OnPause()
		{
			m_bResumed = false;
		}

		public void OnResume()
		{
			m_bResumed = true;
			var calls = m_lstCalls.ToArray();
			m_lstCalls.Clear();
			foreach ( var call in calls)
				m_frag.OnRequestPermissionsResult( call.Item1, call.Item2, call.Item3);
		}

		/// <summary>
		/// True when the result is held for later.
		/// </summary>
		public bool EnqueueCall( int _nReqCode, string[] _arrPerms, Permission[] _arrGrants)
		{
			if ( m_bResumed)
				return false;
			m_lstCalls.Add( Tuple.Create( _nReqCode, _arrPerms, _arrGrants));
			return true;
		}
	}

	public static class ShareManager
	{
		/// <summary>
		/// The address other apps read and write the file through.
		/// </summary>
		public static Android.Net.Uri GetUriForFile( Context _ctx, Java.IO.File _file)
		{
			return Android.Net.Uri.FromFile( _file);
		}
	}

	/// <summary>
	/// The app's version for the lobby: its package's version name (major.minor.revision) and
	/// code (build), on the platform number the client uses without a source.
	/// </summary>
	public class AndroidVersionSource : IVersionCodeSource
	{
		private const int PLATFORM = 70;
		private readonly Context m_ctx;

		public AndroidVersionSource( Context _ctx)
		{
			m_ctx = _ctx;
		}

		public VersionCode GetVersionCode()
		{
			PackageInfo pi = m_ctx.PackageManager.GetPackageInfo( m_ctx.PackageName, 0);
			int[] arr = pi.VersionName.Split( '.').Select( s => int.TryParse( s, out int n) ? n : 0).Concat( new int[3]).ToArray();
			return new VersionCode( arr[0], arr[1], arr[2], pi.VersionCode, PLATFORM);
		}
	}
}
