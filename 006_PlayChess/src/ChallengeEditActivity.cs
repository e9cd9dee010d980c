/*
 * Opens the challenge editor for a ChallengeItem. The generic CBEditorActivity base pairs it with
 * ChallengeEditFragment, and StartActivityForResult forwards the host, request code and item to
 * the base launcher, passing null as the last argument.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using ChessFrameWork;
using VellaZa.MonoDroid.Utils;
using A;
using Android.Support.V4.App;
using D = VellaZa.MonoDroid.Utils.Debug;
using X=A.X;
using Fragment = Android.Support.V4.App.Fragment;
namespace PlayChess {
	[Activity(Label = "@string/TIT_CHALLENGE")]
	[CBActivityExt(TitleResIID = Resource.String.TIT_CHALLENGE)]
	public class ChallengeEditActivity: CBEditorActivity<ChallengeItem, 
		    ChallengeEditFragment> {
		public ChallengeEditActivity() {
		}

		public static void StartActivityForResult(Fragment _host, int _reqCode, 
			    ChallengeItem _itm) { 
			StartActivityForResult<ChallengeEditActivity>(_host, _reqCode, 
				    _itm, null);
		}
	}
}
