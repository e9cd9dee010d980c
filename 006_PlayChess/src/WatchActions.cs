/*
 * Starts watching a lobby game, then waits up to a timeout for the session manager to report that
 * game attached. A progress dialog, passed in or shown here, stays up while a one-shot timer and
 * an OnGameAttached handler race. The shared flags bDone and bTimeout decide which side wins. On
 * success the caller's callback runs and the dialog closes. On timeout the handler is removed and
 * a snackbar offers a retry.
 */
using System;
using ChessFrameWork;
using ChessFrameWork.UIControllers;
using System.Threading;
using Android.Support.V4.App;
using FrameWork.SSubFrmwrk;
using VellaZa.MonoDroid.Utils;
using Android.Support.Design.Widget;
using Android.Views;

namespace PlayChess
{
	public static class WatchActions 
	{
        /// <summary>
        /// Timeout in seconds, used by the overloads that take no timeout argument.
        /// </summary>
        private const int DefaultTimeout = 10; // 10 sec to wait

        public static void DoLoadGame(Android.Support.V4.App.Fragment _invoker, ClientGameItem _itm, OnGame _onGameAttached)
        {
            DoLoadGame(_invoker, _itm, _onGameAttached, DefaultTimeout);
        }

        public static void DoLoadGame(Android.Support.V4.App.Fragment _invoker, ClientGameItem _itm, OnGame _onGameAttached, int _tsTimeout)
        {
            // Shows the "joining" progress dialog itself, then passes it on so it is dismissed on
            // success or timeout.
            var dlg = ProgressDialogFragment.Show(_invoker, Resource.String.sJoining, null);
            DoLoadGame(_invoker, _itm, _onGameAttached, _tsTimeout, dlg);
        }

        public static void DoLoadGame(Android.Support.V4.App.Fragment _invoker, ClientGameItem _itm, OnGame _onGameAttached, DialogFragment dlg)
        {
            DoLoadGame(_invoker, _itm, _onGameAttached, DefaultTimeout, dlg);
        }

        public static void DoLoadGame(Android.Support.V4.App.Fragment _invoker, ClientGameItem _itm, OnGame _onGameAttached, int _tsTimeout, DialogFragment dlg)
        {

            var app = (PlayChessApp)ChessAppInst.Current;

            var bDone = false;
            var bTimeout = false;

            // Declared before it is assigned so the timeout callback and the handler itself can
            // both unsubscribe it.
            OnGame handler = null;

            SendOrPostCallback onCheckTimeout = delegate (object _state)
            {
                // The handler already matched the game, so a late timer tick does nothing.
                if (bDone)  // already succeeded
                {
                    return;
                }

                bTimeout = true;
                app.LobbyManager.SessionManager.OnGameAttached -= handler; 

                dlg?.DismissAllowingStateLoss();

                // show snackbar with action try agin.
                if (_invoker.View != null)
                {
                    var s = Snackbar.Make(_invoker.View, Resource.String.sJoinFailed, Snackbar.LengthLong)
                                .SetAction(Resource.String.sTryAgain, 
                                            delegate (View _view) { 
                                                // ok lets try again.
                                                DoLoadGame(_invoker, _itm, _onGameAttached, _tsTimeout);
                                                });
                    s.Show();
                }
            };

            TimerCallback timeCB = delegate (object _state)
            {
                // The timer fires on its own thread, so the timeout work is posted to the lobby's
                // synchronization context.
                app.LobbyManager.SyncContext.Post(onCheckTimeout, _state);
            };

            // Created disarmed (due time -1, period -1) and armed only after the handler is
            // subscribed.
            var tout = new Timer(timeCB, null, -1, -1);

            handler = delegate (LWSessionManager _manager, ILWGameSession _session)
            {
                if (bTimeout)   // getting too late.
                {
                    return;
                }
                // Attachments for other games are ignored and leave the handler subscribed and
                // still waiting.
                if (_session.IdGame != _itm.Id)  // some other game
                {
                    return;
                }

                bDone = true;
                // Disarms the timer so the timeout path cannot fire after success.
                tout.Change(-1, -1);

                _onGameAttached(_manager, _session);

                app.LobbyManager.SessionManager.OnGameAttached -= handler;
               dlg?.DismissAllowingStateLoss();
            };

            // to adjust the invoker behaviour
            app.LobbyManager.SessionManager.OnGameAttached += handler;

            // One-shot timer: it fires once after _tsTimeout seconds and never repeats. With the
            // default of 10, there is a single tick at 10 s.
            tout.Change(TimeSpan.FromSeconds(_tsTimeout), TimeSpan.FromMilliseconds(-1));
            
            // The watch request is sent last so an attach event cannot arrive before the handler
            // and timer are in place.
            app.LobbyManager.WatchGame(_itm);
        }
    }
}
