/*
 * Logon screen that edits AuthenticationData in a LogonFragment and carries the caller's
 * serialized extra under EXTRA_KEY. StartForResult puts the extra into the launching intent, and
 * InitAddParams passes its bytes on to the fragment. The activity also registers itself as the
 * fragment's action listener. The new-account and lost-password actions finish the screen with
 * IGNORE or EXIT, and FakeResults builds a result intent without showing the screen.
 */
using System;
using VellaZa.MonoDroid;
using VellaZa.MonoDroid.Utils;
using Android.OS;
using Android.App;
using Android.Widget;
using Java.Util;
using Android.Content;
using Android.Support.V4.App;
using Android.Views;
using ChessFrameWork.UIControllers;
using FrameWork.SSubFrmwrk;
using FrameWork;

namespace PlayChess
{
	[Activity(Label = "@string/TIT_LOGON")]
	[CBActivityExt(TitleResIID = Resource.String.TIT_LOGON)]
	public class LogonActivity : CBEditorActivity<AuthenticationData, LogonFragment>, IOnLogonActions
	{
		private const string EXTRA_KEY = "extra";

		public LogonActivity()
		{}

		protected override void InitAddParams(Bundle _bundle)
		{
			base.MarchallToFrag<byte[], ByteArrayMarchaller>(EXTRA_KEY, _bundle);
		}

		protected override void InitAddFrag(LogonFragment _frag)
		{
			base.InitAddFrag(_frag);
			_frag.OnLogonActionsListener = this;
		}

		public static void StartForResult<T>(Android.Support.V4.App.Fragment _host, int _reqCode, FrameWork.AuthenticationData _ad, T _extra) where T : IDataBufferSerializable
		{
			CBEditorActivity<AuthenticationData, LogonFragment, TDataBufferMarchaller<AuthenticationData>>.StartActivityForResult<LogonActivity>(_host, _reqCode, _ad, delegate(Intent intent_putter)
			{
				intent_putter.PutExtra<T>(EXTRA_KEY, _extra);
			});
		}

		/// <summary>
		/// Reads the extra back from a result intent; copies of the launching intent and intents
		/// from FakeResults both carry it.
		/// </summary>
		public static T GetExtra<T>(Intent _data) where T : IDataBufferSerializable
		{
			return _data.GetDataBufferSerializable<T>(EXTRA_KEY);
		}

		public static Intent FakeResults<T>(FrameWork.AuthenticationData _data, T _extra) where T : IDataBufferSerializable
		{
			Intent intent = CBEditorActivity<AuthenticationData, LogonFragment, TDataBufferMarchaller<AuthenticationData>>.FakeResults(_data);
			intent.PutExtra<T>(EXTRA_KEY, _extra);

			return intent;
		}

		/// <summary>
		/// Copying this.Intent into the result keeps the extra, so LogonActions can recover the
		/// caller's request code; only the UID is carried in Data.
		/// </summary>
		public void OnNewAccount(object _sender, string _strUID)
		{
			this.Data = new FrameWork.AuthenticationData(_strUID, "", "");
			base.SetResult((Result)CBGuiResult.IGNORE, new Android.Content.Intent(this.Intent));
			this.Finish();
		}

		public void OnLostPWD(object _sender, string _strUID)
		{
			this.Data = new AuthenticationData(_strUID, "", "");
			base.SetResult((Result)CBGuiResult.EXIT, new Intent(this.Intent));
			this.Finish();
		}
	}
}
