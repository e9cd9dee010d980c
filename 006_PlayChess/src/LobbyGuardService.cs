using System;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using ButtonTextView = Android.Support.V7.Widget.AppCompatTextView;

using VellaZa.MonoDroid;
using VellaZa.MonoDroid.Utils;
using ChessFrameWork.SSubFrmwrk;
using ChessFrameWork.UIControllers;

namespace PlayChess
{
    [Service]
    public class LobbyGuardService : Service
    {
        public static class Consts
        {
            public const int MY_NOTIFY_ID = 1000;

            public const string PARAM_NOTIFY_ABOUT_ME          = "vellaza.notify.me";
            public const string PARAM_CHALLENGES_NUMBER        = "vellaza.challenges.count";
            public const string PARAM_PERSONAL_CHALLENGER      = "vellaza.challenger";

            public const string ActionStart                    = "vellaza.notify.lobby.start";
            public const string ActionStop                     = "vellaza.notify.lobby.stop";
            
            public const string ActionInChallengesRoom         = "vellaza.notify.lobby.inchallenge";
            public const string ActionPersonalChallenge        = "vellaza.notify.lobby.personalchallenge";
        }

        //
        //  instance members
        //

        private bool _serviceStarted = false;
        private ChessLobbyManager _lobbyManager;
        const string LOG_TAG = "LobbyGuardService";

        /// <summary>
        /// Every start request, the service's own included, is routed through OnCommand before the
        /// base result is returned.
        /// </summary>
        public override StartCommandResult OnStartCommand(
            Intent intent, StartCommandFlags flags, int startId)
        {
            OnCommand(intent);

            return base.OnStartCommand(intent, flags, startId);
        }

        public override void OnCreate()
        {
            base.OnCreate();

            _lobbyManager = ((PlayChessApp)ChessAppInst.Current).LobbyManager;
            _lobbyManager.OnChallengesChanged += new ChessLobbyEventHandler(OnChallengesChanged);
        }

        #region event handlers

        /// <summary>
        /// A challenges change is sent to the service as a new start request, with the current
        /// challenge count in the extras.
        /// </summary>
        void OnChallengesChanged(ChessLobbyManager sender)
        {
            var intent = new Intent(this, typeof(LobbyGuardService));
            intent.SetAction(Consts.ActionInChallengesRoom);

            var chlng_num = sender.Challenges.Count;
            intent.PutExtra(Consts.PARAM_CHALLENGES_NUMBER, chlng_num);

            StartService(intent);
        }

        #endregion

        /// <summary>
        /// Only start and stop are handled; the challenges-room and personal-challenge actions
        /// reach here but do nothing.
        /// </summary>
        private void OnCommand(Intent intent)
        {
            // A sticky service restarted by the system gets a null intent.
            var action = intent?.Action;
            // A start while already running replaces the visible notification with the generic
            // one.
            if (action == Consts.ActionStart)
            {
                OnStart(GenericStartNotify);
            }
            else if (action == Consts.ActionStop)
            {
                OnStop();
            }
        }

        /// <summary>
        /// A new notification is built on every read; it is ongoing, so the user cannot swipe it
        /// away.
        /// </summary>
        public Notification GenericStartNotify
        {
            get
            {
                return new Notification.Builder(this)
                    .SetContentTitle(Resources.GetString(Resource.String.app_name))
                    .SetContentText(GetString(Resource.String.notify_waitForLogin))
                    .SetSmallIcon(Resource.Drawable.ic_stat_vellaza)
                    .SetContentIntent(BuildIntentToShowMainActivity())
                    .SetOngoing(true)
                    .Build();
            }
        }

        /// <summary>
        /// The foreground notification is removed first, then the service stops; the flag is reset
        /// so the next start goes through StartForeground again.
        /// </summary>
        private void OnStop()
        {
            // Stop the service. It is stopped when it is not needed anymore
            StopForeground(true);
            StopSelf();

            _serviceStarted = false;
        }	

        private void OnStart(Notification _notify)
        {
            DoNotify(_notify);
        }

        void DoNotify(Notification _notify)
        {
            // StartForeground is needed only once per run; later updates reuse the same ID through
            // the notification manager.
            if (_serviceStarted)
            {
                // Do a Notify, the service is running already
                var nMgr = (NotificationManager)(GetSystemService(NotificationService));
                nMgr.Notify(Consts.MY_NOTIFY_ID, _notify);
            }
            else
            {
                // Start foreground on the first time
                StartForeground(Consts.MY_NOTIFY_ID, _notify);
                _serviceStarted = true;
            }
        }

        private PendingIntent BuildIntentToShowMainActivity()
        {
            // Build the notification      
            // Use main intent as an intent that should be started when the user clicks
            // on the notification
            var main_intent = new Intent(this, typeof(SplashActivity)); 
            // NewTask is needed because the activity is started from outside any activity context.
            main_intent.AddFlags(ActivityFlags.NewTask);     
            main_intent.SetAction("vellaza.android.playchess.startFromNotification");
            
            // The action and category make this intent distinct, and UpdateCurrent refreshes the
            // extras of any existing pending intent with request code 0.
            main_intent.AddCategory("vellaza.android.playchess.intent.category.LAUNCHERHACK");
            // Build the pending intent action
            return PendingIntent.GetActivity(this, 0, main_intent, 
                                                         PendingIntentFlags.UpdateCurrent);
        }

        
        public override IBinder OnBind(Intent intent)
        {
            // We don't provide binding, so return null
            return null;
        }

        /// <summary>
        /// The notification is cancelled here as well, so it does not outlive the service even when
        /// OnStop was not the path that ended it. The lobby manager subscribed to in OnCreate is
        /// left, so a destroyed service gets no more of its events.
        /// </summary>
        public override void OnDestroy()
        {
            _lobbyManager.OnChallengesChanged -= OnChallengesChanged;
            var nMgr = (NotificationManager)GetSystemService(Context.NotificationService);

            // Cancel the notification
            nMgr.Cancel(Consts.MY_NOTIFY_ID);
            
            base.OnDestroy();
        }

        // Static methods

        public static void StopService(Context _ctx)
        {
            // Stopping goes through StartService with the stop action, so the service instance
            // itself ends foreground mode.
            var intent = new Intent(_ctx, typeof(LobbyGuardService));
            intent.SetAction(Consts.ActionStop);
            _ctx.StartService(intent);
        }

        public static void StartChallengesRoom(Context _ctx)
        {
            var intent = new Intent(_ctx, typeof(LobbyGuardService));
            intent.SetAction(Consts.ActionInChallengesRoom);
            _ctx.StartService(intent);
        }

        public static void StartService(Context _ctx)
        {
            var intent = new Intent(_ctx, typeof(LobbyGuardService));
            intent.SetAction(Consts.ActionStart);
            _ctx.StartService(intent);
        }
    }
}
