/*
 * Shows alert dialogs when the lobby manager reports that the player's account has expired or will
 * expire soon, and offers either to open the payment account screen or to back out. An instance
 * checks the lobby manager's flags once and, if the account is not expired, subscribes to its
 * expiry events. StopCheckExpiry removes those same handlers, so it should be paired with
 * RegisterForCheck. The expires-soon alert is limited to once per day by storing today's date in
 * the default shared preferences under a fixed key. Choosing Yes fetches account data
 * asynchronously behind a progress dialog and then starts the payment activity with that data.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using Android.Preferences;
using Android.Support.V4.App;

using VellaZa.MonoDroid.Utils;

using FrameWork;
using FrameWork.SSubFrmwrk;

using ChessFrameWork;
using ChessFrameWork.UIControllers;
using ChessFrameWork.SSubFrmwrk;

using Fragment = Android.Support.V4.App.Fragment;
using DialogFragment = Android.Support.V4.App.DialogFragment;

namespace PlayChess
{
    public class ExpiryCheck
    {
        /// <summary>
        /// Fragment whose context hosts the dialogs and whose activity is backed out of; it is set
        /// once per instance.
        /// </summary>
        private readonly Fragment m_host = null;
        /// <summary>
        /// Preferences key holding the date of the last expires-soon alert, stored as the int from
        /// CBDate.GetDate.
        /// </summary>
        private const string LAST_EXP_SOON = "LASTEXPSOON";

        public ExpiryCheck(Fragment _host )
        {
            this.m_host = _host;
        }

        public static void OnExpiresSoon( Fragment _host )
        {

            ISharedPreferences sopPrefs = PreferenceManager.GetDefaultSharedPreferences(_host.Context);

            string strBaseDate = LAST_EXP_SOON;

            // A missing entry reads as 0.
            int iDefault = sopPrefs.GetInt(strBaseDate, 0);

            int iToday = CBDate.Today().GetDate();

            // already alerted today
            if (iDefault == iToday)
                return;

            // The date is saved before the dialog shows, so dismissing or cancelling the dialog
            // still counts as today's alert.
            ISharedPreferencesEditor spePrefsEd = sopPrefs.Edit();
            ISharedPreferencesEditor putRet = spePrefsEd.PutInt(strBaseDate, iToday);
            bool bOk = spePrefsEd.Commit();

            // Cancelable, so Back closes this dialog with no action.
            new Android.App.AlertDialog.Builder(_host.Context)
             .SetTitle(Resource.String.sorry)
             .SetMessage(Resource.String.soon_alert)
             .SetPositiveButton(Android.Resource.String.Yes, delegate (object sender, DialogClickEventArgs e) 
            { StartPaymentDataActivity(_host, false); })
             .SetNegativeButton(Android.Resource.String.No, delegate (object sender, DialogClickEventArgs e) 
            { FinishActivity(_host, false); })
             .SetCancelable(true)
            .Create().Show();
        }


        public static void OnExpired( Fragment _host )
        {
            // Not cancelable, so the user must pick. Yes opens payment data, and No backs out of
            // the host activity because true is passed.
            new Android.App.AlertDialog.Builder(_host.Context)
           .SetTitle(Resource.String.sorry)
           .SetMessage(Resource.String.expired)
           .SetPositiveButton(Android.Resource.String.Yes, delegate (object sender, DialogClickEventArgs e) { StartPaymentDataActivity(_host, true); })
           .SetNegativeButton(Android.Resource.String.No, delegate (object sender, DialogClickEventArgs e) { FinishActivity(_host, true); })
           .SetCancelable(false)
          .Create().Show();
        }

        private static void EndGetAccountData(Activity _host, IAsyncResult _iarResult)
        {
            CBPaymentAccountData padData = null; // start a new

            if (padData == null || padData.MobileExpiry < CBDate.Today())
                _host.Finish();
        }

        private static void StartPaymentDataActivity( Fragment _host, bool _bSendForResult )
        {
            PlayChessApp appCurrent = (PlayChessApp)ChessAppInst.Current;
            ChessLobbyManager lmLobbyMgr = appCurrent.LobbyManager;

            DialogFragment dlgProgress = ProgressDialogFragment.Show(_host, Resource.String.progress_dlg_wait_title);

            // Runs when the account data request completes. The progress dialog was passed as the
            // async state, so it is recovered here and closed without failing if state was already
            // saved.
            AsyncCallback acbResult = (_iarResult ) =>
            {
                if (_iarResult.AsyncState is DialogFragment dlgToDismiss)
                {
                    dlgToDismiss.DismissAllowingStateLoss();
                }
                ChessFrameWork.CBPaymentAccountData padData=  lmLobbyMgr.EndGetAccountData(_iarResult);

                // Request code 0.
                PaymentAccountActivity.StartActivityForResult(_host, 0, padData); // for update
            };

            IAsyncResult iarResult = lmLobbyMgr.BeginGetAccountData(acbResult, dlgProgress);

            
        }

        private static void FinishActivity(Fragment _host, bool _bSendForResult )
        {
            // Only the expired dialog passes true; for expires-soon, No just closes the dialog.
            if (_bSendForResult)
                _host.Activity.OnBackPressed();

        }


        /// <summary>
        /// check if and issue alert if account is expired or expires soon
        /// </summary>
        public void StartCheckExpiry()
        {
            // Subscribes only when the account is not already expired; an expired account gets its
            // alert and no subscription.
            if (CheckExpiry())
            {
                RegisterForCheck();
            }
        }

        public bool CheckExpiry()
        {
            ChessLobbyManager lmLobby = ((PlayChessApp)ChessAppInst.Current).LobbyManager;

            if (lmLobby.AccountExpired)
            {
                OnExpired(m_host);
                return false;
            }

            // Expiry is tested first, so an account flagged both ways shows only the expired
            // dialog.
            if( lmLobby.AccountExpiresSoon )
            {
                OnExpiresSoon(m_host);
            }
            return true;

        }


        public void RegisterForCheck()
        {
            ChessLobbyManager lmLobby = ((PlayChessApp)ChessAppInst.Current).LobbyManager;
            // Without a lobby manager nothing is subscribed.
            if (lmLobby != null)
            {
                lmLobby.OnAccountExpired += Lmlobby_OnAccountExpired;
                lmLobby.OnAccountExpiresSoon += Lmlobby_OnAccountExpiresSoon;
            }

        }

        private void Lmlobby_OnAccountExpiresSoon(LobbyManager _lmgr)
        {
            OnExpiresSoon(m_host);
        }

        private void Lmlobby_OnAccountExpired(LobbyManager _lmgr)
        {
            OnExpired(m_host);
        }

        public void StopCheckExpiry()
        {
            ChessLobbyManager lmLobby = ((PlayChessApp)ChessAppInst.Current).LobbyManager;
            if (lmLobby != null)
            {
                // The same method groups as in RegisterForCheck, so these remove the delegates
                // added there.
                lmLobby.OnAccountExpired -= Lmlobby_OnAccountExpired;
                lmLobby.OnAccountExpiresSoon -= Lmlobby_OnAccountExpiresSoon;
            }

        }
    }
}
