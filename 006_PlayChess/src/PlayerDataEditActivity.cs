/*
 * Hosts PlayerDataEditFragment for editing a ChessPlayerItem and provides static helpers around
 * it: starting it for a result with a flag that says whether the id may change and an optional
 * serializable extra, then reading the password-changed flag and the extra back from the result
 * intent.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;					// For using the Bundle class
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using System.Timers;
using System.Diagnostics;
using Android.Support.V7.App;

using FrameWork;
using FrameWork.Client;
using FrameWork.GameMessage;
using FrameWork.Monitors;
using FrameWork.LobbyMessages;
using VellaZa.MonoDroid.Utils;
using ChessFrameWork;

namespace PlayChess
{
    [CBActivityExt(TitleResID = "TIT_ACCOUNT")]
    [Activity(Label = "@string/TIT_ACCOUNT")]
    public class PlayerDataEditActivity : CBEditorActivity<ChessPlayerItem, PlayerDataEditFragment>
    {
        // Constants. 
        private const String LogTag = "PlayerDataEditActivity";
        /// <summary>
        /// Intent extra keys: the id-change flag, the password-changed result flag and the optional
        /// extra payload.
        /// </summary>
        private const String ExtraCanChangeId = "UIDC"; 
        private const String ExtraPwdChanged = "PWDCHNG";
        private const String ExtraData = "EXTRA";

        public PlayerDataEditActivity() { }

        public static bool IsPWDChanged(Intent _intent)
        {
            // Returns false when the result intent has no flag.
            return _intent.GetBooleanExtra(ExtraPwdChanged, false);
        }

        protected override void OnCreate(Bundle _bundle)
        {
            Logger.Debug(LogTag, "In On Create", new String[] { });
            base.OnCreate(_bundle); 
            Logger.Debug(LogTag, "Fragment is initialized", new string[] { });
        }

        protected override void InitAddResult(ChessPlayerItem _data, Intent _resIntent)
        {
            base.InitAddResult(_data, _resIntent);

            // Copies the item's PWDChanged value into the result intent, which callers then read
            // with IsPWDChanged.
            _resIntent.PutExtra(ExtraPwdChanged, _data.m_aData.PWDChanged); 
        }

        public static void StartForResult(Android.Support.V4.App.Fragment _host, 
            int _reqCode, ChessPlayerItem _itm, bool _bCanChangeID)
        {
            // The id-change flag is added to the intent through the callback before the activity
            // starts.
            StartActivityForResult<PlayerDataEditActivity>(_host, _reqCode, _itm, _intnt =>
            {
                _intnt.PutExtra(ExtraCanChangeId, _bCanChangeID);
            });
        }
        public static void StartForResult<T>(Android.Support.V4.App.Fragment _host, 
            int _reqCode, ChessPlayerItem _itm, bool _bCanChangeID, T _extra) where T : IDataBufferSerializable
        {
            // Also stores _extra under ExtraData, which callers read back with GetExtra<T> using
            // the same T.
            StartActivityForResult<PlayerDataEditActivity>(_host, _reqCode, _itm, _intnt =>
            {
                _intnt.PutExtra(ExtraCanChangeId, _bCanChangeID);
                _intnt.PutExtra(ExtraData, _extra);
            });
        }

        protected override void InitAddParams(Bundle _bndArgs)
        {
            // Passes the id-change flag on to the fragment's arguments through BoolMarchaller.
            MarchallToFrag<bool, BoolMarchaller>(ExtraCanChangeId, _bndArgs); 
        }

        protected override void InitAddFrag(PlayerDataEditFragment _frag)
        {
        }

        public static T GetExtra<T>(Intent _data) where T : IDataBufferSerializable
        {
            // Reads the payload stored by the generic StartForResult under ExtraData.
            return _data.GetDataBufferSerializable<T>(ExtraData); 
        }
    }
}
