/*
 * Keeps a client session with a lobby server: it opens a connection, logs on once connected, and
 * routes incoming messages and logon callbacks to listeners and events. Callbacks from the
 * connection and from timers are handed to the SynchronizationContext captured at construction via
 * Post, so handlers run there and not on socket or timer threads. Incoming messages are queued
 * under a lock by PostMessage and drained by DoPostMessage into OnPostProcessMessage, where the
 * invoker sees each message before the type switch. A ten-second live timer pings an idle server
 * and restarts the connection when too many pings go unanswered, while an unreachable server after
 * an id was received schedules a delayed reconnect bounded by a retry counter.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace FrameWork.SSubFrmwrk
{
    public class LobbyManager : ILogonListener
    {
        #region Public Types

        public delegate void InAppPurchaseListReplyReceived(List<SubscriptionItem> vecIds);

        public delegate void InAppPurchaseReplyReceived(InAppPurchaseDataReply aData);

        #endregion

        /// <summary>
        /// Set by the expiry message handlers and cleared only by ResetExpires; exposed through
        /// AccountExpiresSoon and AccountExpired.
        /// </summary>
        protected bool bAccountExpiresSoon;
        protected bool bAccountIsExpired;
        protected bool bRequestSubscriptions;
        /// <summary>
        /// Set once an id reply arrives; it decides whether an unreachable report goes to listeners
        /// or starts the reconnect path.
        /// </summary>
        protected bool m_bIdReceived;
        protected bool m_bIsGuest;

        /// <summary>
        /// LogOut sets this; unreachable reports, reconnect callbacks, periodic work and message
        /// processing then do nothing, so callbacks already posted become no-ops.
        /// </summary>
        protected bool m_bShutdown;

        /// <summary>
        /// Every Post in this class goes through this context, so the instance must be built on a
        /// thread with a current SynchronizationContext, or SyncContext must be set before any
        /// callback arrives.
        /// </summary>
        protected SynchronizationContext m_ctx;

        protected ILobbyEvents m_events;

        protected LobbyManagerInvoke m_invoker;

        protected PlayerItem m_localPlayer;

        /// <summary>
        /// Counts pings sent, plus a penalty of 4 for each ping attempt made while disconnected;
        /// PeriodicWorkHdl compares it with the answered count and restarts when the gap exceeds 3.
        /// </summary>
        protected int m_nConnectQueries;

        /// <summary>
        /// Incremented by each server-alive reply; both counters return to zero in
        /// DoConnectionIsDown.
        /// </summary>
        protected int m_nConnectQueriesAnswered;

        /// <summary>
        /// Environment.TickCount at the last ping sent; zero means no ping is outstanding.
        /// </summary>
        protected int m_nPingTickCount;

        /// <summary>
        /// Holds the minutes-from-UTC value taken from the id reply.
        /// </summary>
        protected int m_nServerTimeUTC;

        protected LobbyClientConnection m_pConnection;
        protected AuthenticationData m_pAuthenticationData = new AuthenticationData("WowGuest1", "GUEST_PASSWORD", "");

        protected LobbyManagerAlertListener m_alertListener;

        /// <summary>
        /// Live timer that drives PeriodicWorkHdl; created on connect and disposed by Disconnect
        /// and LogOut.
        /// </summary>
        protected Timer m_timer;

        /// <summary>
        /// One-shot reconnect timer; while it is non-null a reconnect is pending, which stops
        /// PeriodicWorkHdl from restarting the connection a second time.
        /// </summary>
        protected Timer m_timerOnErrorReconnector;

        protected int nLoginTickCount;

        /// <summary>
        /// Decremented for each reconnect that is scheduled and reset to 3 after every successful
        /// connect.
        /// </summary>
        private int ReconnectRetryCount = 3;

        /// <summary>
        /// Filled from connection threads and drained on the context thread, so every access is
        /// guarded by lock(this).
        /// </summary>
        private readonly Queue<CSocketsMessage> MessageQueue = new Queue<CSocketsMessage>();

        private InAppPurchaseListReplyReceived _InAppPurchaseListReplyReceived;

        private InAppPurchaseReplyReceived _InAppPurchaseReplyReceived;

        protected NetAddress m_addrServer = new NetAddress("lobby.example", 4502);
        /// <summary>
        /// Running latency average in milliseconds, seeded at 1000 and halved toward each new round
        /// trip in OnPingAnswer.
        /// </summary>
        protected int m_lastPingTime = 1000;

        /// <summary>
        /// The virtual CreateLocalPlayerItem and CreateLocalPlayer run here, so a subclass override
        /// of either runs before that subclass's own constructor body. CreateLocalPlayer runs last
        /// and assigns m_localPlayer again.
        /// </summary>
        public LobbyManager(LobbyManagerAlertListener _alertListener, AuthenticationData pAuthenticationData)
        {
            this.m_alertListener = _alertListener;
            m_localPlayer = CreateLocalPlayerItem(pAuthenticationData);
            m_pAuthenticationData = pAuthenticationData;
            m_ctx = SynchronizationContext.Current;
            m_invoker = new LobbyManagerInvoke(this);
            CreateLocalPlayer();
        }

        #region ILogonListener Members

        /// <summary>
        ///     On Lost Connect
        /// </summary>
        public event EventHandler OnLostConnect;
        /// <summary>
        ///     On Reconnect
        /// </summary>
        public event EventHandler OnReconnect;

        /// <summary>
        ///     On new account response
        /// </summary>
        public event NewAccountResponseHandler OnNewAccountResponse;

        /// <summary>
        ///     On account expired
        /// </summary>
        public event LobbyEventHandler OnAccountExpired;

        /// <summary>
        ///     On account will expire
        /// </summary>
        public event LobbyEventHandler OnAccountExpiresSoon;

        public bool AccountExpired
        {
            get { return bAccountIsExpired; }
        }

        public bool AccountExpiresSoon
        {
            get { return bAccountExpiresSoon; }
        }

        public AuthenticationData AuthenticationData
        {
            get { return m_pAuthenticationData; }
        }

        /// <summary>
        /// Reports the running average kept by OnPingAnswer, not a single round trip.
        /// </summary>
        public int EstimatedLatency
        {
            get { return this.m_lastPingTime; }
        }

        public int IdMe
        {
            get { return LocalPlayer.Id; }
        }

        public PlayerItem LocalPlayer
        {
            get { return m_localPlayer; }
            set { m_localPlayer = value; }
        }

        public SynchronizationContext SyncContext
        {
            get { return m_ctx; }
            set { m_ctx = value; }
        }

        public string UID
        {
            get { return m_localPlayer.UID; }
        }

        /// <summary>
        /// Called on the connection's thread; the local function captures the connection and the
        /// reply so _IdReceived can run later on the context thread.
        /// </summary>
        public void IdReceived(LogonClientConnection _cnn, YourIdData rYourIdData)
        {
            m_ctx.Post(DO_IdReceived, null);

            void DO_IdReceived(object D)
            {
                _IdReceived(_cnn, rYourIdData);
            }
        }

        public void OnInvalidPassword(LogonClientConnection _cnn)
        {
            // The method group resolves to the OnInvalidPassword(object) overload, which matches
            // SendOrPostCallback, so this posts the private handler instead of calling itself; the
            // other logon callbacks below work the same way.
            m_ctx.Post(OnInvalidPassword, null);
        }

        public void OnAlreadyLoggedOn(LogonClientConnection _cnn)
        {
            m_ctx.Post(OnAlreadyLoggedOn, null);
        }

        public void OnAccountLockout(LogonClientConnection _cnn)
        {
            m_ctx.Post(OnAccountLockout, null);
        }

        public void OnGuidDisabled(LogonClientConnection _cnn)
        {
            m_ctx.Post(OnGuidDisabled, null);
        }

        public void OnIdTimeout(LogonClientConnection _cnn)
        {
            m_ctx.Post(OnIdTimeout, null);
        }

        public void OnUnreachable(LogonClientConnection _cnn)
        {
            // Unreachable reports after LogOut are dropped so that a shut-down manager does not
            // start reconnecting.
            if(m_bShutdown) return;
            
            m_ctx.Post(OnUnreachable, null);
        }

        #region private delegate handlers

        void OnInvalidPassword(object D)
        {
            // Passes 2 to HandleForcedLogOff, where the other forced-logoff handlers pass 1; the
            // value goes on to the listeners' OnForceLogoff.
            this.HandleForcedLogOff(2);
            m_events.OnInvalidPassword(this);
        }

        void OnAlreadyLoggedOn(object D)
        {
            HandleForcedLogOff(1);
            m_events.OnAlreadyLoggedOn(this);
        }

        void OnAccountLockout(object D)
        {
            HandleForcedLogOff(1);
            m_events.OnAccountLockout(this);
        }

        void OnGuidDisabled(object D)
        {
            HandleForcedLogOff(1);
            m_events.OnGuidDisabled(this);
        }

        void OnIdTimeout(object D)
        {
            HandleForcedLogOff(1);
            m_events.OnReceiveIdTimeout(this);
        }

        void OnUnreachable(object D)
        {
            // Before any id was received the failure is only reported to listeners; after that it
            // goes through the timed reconnect path.
            if (!m_bIdReceived)
            {
                m_events.OnUnreachable(this);
                return;
            }
            DoReconnect();
        }

        /// <summary>
        /// Handles a fatal connection error
        /// </summary>
        private void DoReconnect()
        {
            Logger.Debug("LobbyManager", "DoReconnect", null);

            // Traced from a fresh count of 3: the first report schedules a timer and leaves 2. A
            // report while a timer is pending falls through and disposes that timer. Once the
            // count reaches 0, reports only dispose the timer, until DO_OnConnected sets the count
            // back to 3.
            if (ReconnectRetryCount > 0)
            {
                // start a connecting timer
                if (m_timerOnErrorReconnector == null)
                {
                    ReconnectRetryCount --;

                    // Due in five seconds with an infinite period, so it fires once.
                    this.m_timerOnErrorReconnector = new Timer(OnReconnectTimeout, null, TimeSpan.FromMilliseconds(5000), Timeout.InfiniteTimeSpan);
                    
                    return;   
                }   
            }

            DisposeReconnectTimer();
        }
        
        /// <summary>
        /// Reconnect to the server again
        /// </summary>
        private void OnReconnectTimeout(object D)
        {
            Logger.Debug("LobbyManager", "OnReconnectTimeout", null);

            // reconnect by connection the normal way
            m_ctx.Post(OnReconnectTimeoutSyncContext, D);
        }

        void OnReconnectTimeoutSyncContext(object D)
        {
            // The timer is cleared first so that later failures can schedule a new reconnect, and
            // so that PeriodicWorkHdl may restart the connection again.
            this.DisposeReconnectTimer();

            if (m_bShutdown)
            {
                return;
            }

            // When the connection came back on its own in the meantime, nothing is done; otherwise
            // the full disconnect and connect cycle runs.
            if (!m_pConnection.IsConnected)
            {
                Logger.Debug("LobbyManager", "Reconnecting...", null);
                DoConnectionIsDown();
            }
        }

        void DoPostMessageSyncContext(object D)
        {
            DoPostMessage();
        }

        #endregion

        #endregion

        #region Public methods

        /// <summary>
        /// Runs on the context thread after IdReceived posts it; sets the flag that moves later
        /// unreachable reports onto the reconnect path.
        /// </summary>
        public virtual void _IdReceived(LogonClientConnection _cnn, YourIdData _rYourIdData)
        {
            m_bIdReceived = true;
            m_nServerTimeUTC = _rYourIdData.m_nMinutesFromUTC;
            m_localPlayer.Id = _rYourIdData.m_nId;

            m_events.OnIdReceived(this, _rYourIdData);
        }

        /// <summary>
        /// Wait for a specific message
        /// </summary>
        public IAsyncResult BeginWaitForPWDReset(AsyncCallback _cb, object _ctx = null)
        {
            // Every PASSWORD_RESETEMAILSENT message satisfies the filter, and the result is the
            // text of that message read as an AlertMessage; collect it with EndWaitForPWDReset.
            return m_invoker.BeginWaitFor<object, string>(SocketsMessageType.PASSWORD_RESETEMAILSENT, 0,
                (aMsg, D) => true,
                (aMsg, D) => new AlertMessage(aMsg).Message, _cb, _ctx);
        }

        public virtual void CheckIdleStatus()
        {
        }

        /// <summary>
        /// A new connection object is built on every call; this manager registers as its logon
        /// listener and as its connect handler, and Create starts the connection, so OnConnected
        /// later triggers Logon.
        /// </summary>
        public virtual void Connect()
        {
            m_pConnection = new LobbyClientConnection(m_pAuthenticationData, 1, m_addrServer, 15);
            m_pConnection.SetLogonListener(this);
            m_pConnection.OnLobbyConnect += OnConnected;
            m_pConnection.SetCodeKey(109839178);

            m_pConnection.Create();
        }

        public virtual void CreateLocalPlayer()
        {
            this.m_localPlayer = new LocalPlayerItem();
        }

        public virtual PlayerItem CreateLocalPlayerItem(AuthenticationData rAD)
        {
            var p = new LocalPlayerItem();
            p.SetAuthenticationData(rAD);
            return p;
        }

        /// <summary>
        /// Stops the live timer but leaves a pending reconnect timer in place.
        /// </summary>
        public void Disconnect()
        {
            m_pConnection?.Disconnect();
            m_pConnection = null;
            DisposeTimer();
        }

        /// <summary>
        /// The whole queue is drained while holding the lock, so each handler runs inside the lock
        /// and producers in PostMessage wait until the drain ends. Each PostMessage posts its own
        /// drain, so a later drain may find the queue already empty.
        /// </summary>
        public void DoPostMessage()
        {
            if (m_bShutdown) return;

            lock (this)
            {
                if (MessageQueue.Count > 0)
                {
                    do
                    {
                        var aMsg = MessageQueue.Dequeue();

                        int startTick = Environment.TickCount;
                        OnPostProcessMessage(aMsg);
                        int endTick = Environment.TickCount;
                        int dt = endTick - startTick;
                    }
                    while (MessageQueue.Count != 0);
                }
            }
        }

        public string EndWaitForPWDReset(IAsyncResult _ar)
        {
            return m_invoker.EndInvoke<string>(_ar);
        }

        public LocalPlayerItem GetLocalPlayerItem()
        {
            return m_localPlayer as LocalPlayerItem;
        }

        public int GetNId()
        {
            // Returns 0 when no connection exists.
            return m_pConnection?.m_nId ?? 0;
        }

        public virtual void HandleReconnectMsg(CSocketsMessage _rMsg)
        {
            this.LogIntoChat("CLOGON00701");
        }

        public bool IsConnected
        {
            get { return m_pConnection?.IsConnected == true; }
        }

        public virtual bool IsGuest()
        {
            return m_bIsGuest;
        }

        public virtual void LogIntoChat(string _strText)
        {
            Logger.Debug("LobbyManager", $"LogIntoChat {_strText}", null);
        }

        /// <summary>
        /// Needs a connection from Connect and a local player of type LocalPlayerItem, because
        /// GetLocalPlayerItem returns null for any other player type.
        /// </summary>
        public virtual bool Logon()
        {
            GetLocalPlayerItem().SetAuthenticationData(m_pAuthenticationData);
            this.m_pConnection.DoLogon(m_pAuthenticationData);

            return true;
        }

        public virtual void LogOut()
        {
            // The shutdown flag is set before teardown so that callbacks already queued on the
            // context exit early.
            m_bShutdown = true;
            if (m_pConnection != null)
            {
                this.m_pConnection.LogOff();
                this.m_pConnection.Disconnect();
                this.m_pConnection = null;
            }

            DisposeReconnectTimer();
            DisposeTimer();
        }

        /// <summary>
        /// Called from the connection, so Logon runs right away on that thread while timer setup
        /// and the reconnect event are posted to the context. A connect that finishes after LogOut
        /// tears the new connection down again.
        /// </summary>
        public void OnConnected(object sender, ConnectArgs e)
        {
            if (m_bShutdown)
            {
                this.LogOut();
                this.Disconnect();
                return;
            }
            this.nLoginTickCount = Environment.TickCount;
            Logon();

            m_ctx.Post(DO_OnConnected, null);
        }

        /// <summary>
        /// Runs after every successful connect, the first one included, so OnReconnect also fires
        /// for the initial connection.
        /// </summary>
        void DO_OnConnected(object D)
        {
            this.CreateLiveTimer();
            this.ReconnectRetryCount = 3;
            this.DisposeReconnectTimer();
            OnReconnect?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns true when a message was handled or the manager is shut down, and false for types
        /// it does not know. Messages claimed by the invoker for pending Begin calls never reach
        /// the switch.
        /// </summary>
        public virtual bool OnPostProcessMessage(CSocketsMessage _rMsg)
        {
            if (m_bShutdown)
            {
                return true;
            }

            var bContinue = true;

            if (this.m_invoker.HandleMessage(_rMsg))
            {
                return true;
            }

            switch ((SocketsMessageType)_rMsg.GetSType())
            {
                case SocketsMessageType.NEWACCOUNT:
                    OnNewAccount(_rMsg);
                    break;

                case SocketsMessageType.FORCE_LOGOFF:
                    HandleForcedLogOff(1);
                    break;

                case SocketsMessageType.INAPPPURCHASE_REPLY:
                    ReceiveSubscribeStatus(_rMsg);
                    break;

                case SocketsMessageType.INAPPPURCHASE_LIST_REPLY:
                    ReceiveSubscriptions(_rMsg);
                    break;

                case SocketsMessageType.RECONNECT_OK:
                    this.HandleReconnectMsg(_rMsg);
                    break;

                case SocketsMessageType.REDIRECT:
                    OnRedirectMessage(_rMsg);
                    break;

                case SocketsMessageType.ACCOUNTEXPIRED:
                    OnAccountIsExpired(_rMsg);
                    break;

                case SocketsMessageType.ACCOUNTEXPIRES_SOON:
                    OnAccountWillExpire(_rMsg);
                    break;

                case SocketsMessageType.SERVER_ISALIVE:
                    OnPingAnswer(_rMsg);
                    break;

                case SocketsMessageType.REQUESTSERIALID:
                    OnRequestSerialID(_rMsg);
                    break;

                case SocketsMessageType.SERIALIDANSWER:
                    OnSerialIDAnswer(_rMsg);
                    break;

                case SocketsMessageType.REQUESTSERIALCONVERSION_ANSWER:
                    OnRequestSerialIdAnswer(_rMsg);
                    break;

                case SocketsMessageType.STATISTICSDATA:
                    ReceiveStatisticsData(_rMsg);
                    break;

                case SocketsMessageType.ACCESS_DENIED:
                    ReceiveAccessDenied(_rMsg);
                    break;

                default:
                    bContinue = false;
                    break;
            }

            return bContinue;
        }

        public virtual bool OnProcessMessage(CSocketsMessage rMsg)
        {
            PostMessage(rMsg);
            return true;
        }

        /// <summary>
        /// Timer callback on a thread-pool thread; it only hands the periodic work to the context.
        /// </summary>
        public void PostPeriodicWorkHdl(object sender)
        {
            m_ctx.Post(PeriodicWorkHdl, sender);
        }

        /// <summary>
        /// Runs every ten seconds. Worked case: after three unanswered pings the gap is 3 and
        /// nothing happens; the fourth makes it 4 and the connection is restarted, unless a
        /// reconnect timer is already pending.
        /// </summary>
        public virtual void PeriodicWorkHdl(object sender)
        {
            if (m_pConnection == null) return;

            if (!m_bShutdown)
            {
                CheckIdleStatus();

                if (m_pConnection.IsIdleForNSecs(30))
                {
                    PingServer();
                }

                if ((m_nConnectQueries - m_nConnectQueriesAnswered) > 3)
                {
                    if (m_timerOnErrorReconnector == null)
                    {
                        Logger.Debug("LobbyManager", "[PeriodicWorkHdl] ConnectionIsDown??", null);
                        DoConnectionIsDown();
                    }
                }
            }
        }

        /// <summary>
        /// The counters are zeroed before Disconnect and Connect so the new connection starts with
        /// no unanswered pings; OnLostConnect and the alert come first.
        /// </summary>
        void DoConnectionIsDown()
        {
            OnLostConnect?.Invoke(this, EventArgs.Empty);

            m_alertListener.Alert(Messages.Mess("CLOGON00236"));
            LogIntoChat("CLOGON00219");
            m_nConnectQueriesAnswered =
                m_nConnectQueries = 0;
            Disconnect();
            Connect();
        }

        void DisposeReconnectTimer()
        {
            Logger.Debug("LobbyManager", $"DisposeReconnectTimer timer:{this.m_timerOnErrorReconnector}", null);
            if (this.m_timerOnErrorReconnector != null)
            {
                // Change(-1, -1) stops further callbacks before the timer is disposed and the
                // field is cleared.
                this.m_timerOnErrorReconnector.Change(-1, -1);
                this.m_timerOnErrorReconnector.Dispose();
                this.m_timerOnErrorReconnector = null;
            }
            Logger.Debug("LobbyManager", $"DisposeReconnectTimer after timer:{this.m_timerOnErrorReconnector}", null);
        }

        void DisposeTimer()
        {
            if(m_timer != null)
            {
                m_timer.Change(-1, -1);
                m_timer.Dispose();
                m_timer = null;
            }
        }

        /// <summary>
        /// Sends a ping only after 30 idle seconds, as called from PeriodicWorkHdl.
        /// </summary>
        public void PingServer()
        {
            if (this.m_pConnection != null)
            {
                if (this.m_pConnection.IsConnected)
                {
                    var aMsg = new CSocketsMessage(SocketsMessageType.QUERY_SERVERALIVE, this.GetNId(), 1);
                    this.m_pConnection.Send(aMsg);
                    this.LogIntoChat("CLOGON00236");
                    this.m_nConnectQueries++;
                    this.m_nPingTickCount = Environment.TickCount;
                }
                else
                {
                    this.LogIntoChat("CLOGON00481");
                    // Adding 4 while disconnected forces the gap above 3: with every earlier ping
                    // answered, the gap goes from 0 to 4, and the check in that same
                    // PeriodicWorkHdl call restarts the connection.
                    this.m_nConnectQueries = m_nConnectQueries + 4;
                }
            }
        }

        /// <summary>
        /// Safe to call from any thread; the message is queued under the lock and processed later
        /// on the context thread.
        /// </summary>
        public void PostMessage(CSocketsMessage aMsg)
        {
            lock (this)
            {
                this.MessageQueue.Enqueue(aMsg);
            }

            m_ctx.Post(DoPostMessageSyncContext, null);
        }

        public void ResetExpires()
        {
            bAccountExpiresSoon = false;
            bAccountIsExpired = false;
        }

        /// <summary>
        /// The receiver id is stamped on the wrapped message before sending; it defaults to 1.
        /// </summary>
        public void Send(ISocketMessageable _msg, int _idReceiver = 1)
        {
            var msg = _msg.GetSocketsMessage();
            msg.SetIdReceiver(_idReceiver);
            Send(msg);
        }

        public void Send(CSocketsMessage rMsg)
        {
            // With no connection the message is dropped without notice.
            this.m_pConnection?.Send(rMsg);
        }

        public virtual void SendPlayerData()
        {
        }

        #endregion

        #region Protected methods

        protected void CreateLiveTimer()
        {
            // First tick after ten seconds and then every ten seconds; each tick posts
            // PeriodicWorkHdl to the context.
            this.m_timer = new Timer(PostPeriodicWorkHdl, null, TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(10));
        }

        protected void HandleForcedLogOff(int nPopCount)
        {
            // The log-off and the listener notification happen only while a connection exists; the
            // chat entry is written in every case.
            if (this.m_pConnection != null)
            {
                this.m_pConnection.LogOff();
                this.m_events.OnForceLogoff(this, nPopCount);
            }
            this.LogIntoChat(Messages.Mess("CLOGON00701"));
        }

        #endregion

        #region Message handlers

        void ReceiveAccessDenied(CSocketsMessage rMsg)
        {
            m_events.OnAccessDenied(this);
        }

        void OnAccountIsExpired(CSocketsMessage rMsg)
        {
            this.bAccountIsExpired = true;
            this.bRequestSubscriptions = true;

            OnAccountExpired?.Invoke(this);
        }

        void OnAccountWillExpire(CSocketsMessage rMsg)
        {
            this.bAccountExpiresSoon = true;
            this.OnAccountExpiresSoon?.Invoke(this);
        }

        void OnNewAccount(CSocketsMessage rMsg)
        {
            // Stops the connection's id timer on any new-account answer, whether or not it
            // succeeded.
            m_pConnection.StopIdTimer();
            var e = (NewAccount)rMsg.GetIntVal();
            // On success listeners are told first and then a normal logon is sent with mode 0; a
            // failure code only reaches the listeners.
            if (e == NewAccount.SUCCESS)
            {
                if (OnNewAccountResponse != null)
                    this.OnNewAccountResponse(this, e);

                OnNewAccountLogon();
            }
            else if (OnNewAccountResponse != null)
                this.OnNewAccountResponse(this, e);
        }

        void OnRedirectMessage(CSocketsMessage rMsg)
        {
        }

        void ReceiveStatisticsData(CSocketsMessage rMsg)
        {
            var s = new StatisticsData();
            var d = rMsg.GetPDataBuf();
            // The buffer is rewound so reading starts at the beginning of the payload.
            d.Rewind();

            s.ReadFromDataBuffer(d);
            m_events.OnReceivedStatistics(this, s);
        }

        void OnPingAnswer(CSocketsMessage rMsg)
        {
            // A zero tick count means no ping is outstanding, so a reply without a ping
            // does not change the latency estimate but still counts as answered.
            if (m_nPingTickCount != 0)
            {
                var dTicks = Environment.TickCount - m_nPingTickCount;
                LogIntoChat(string.Format("CLOGON01024 {0}", dTicks * 0.001));

                // Halving the sum gives equal weight to the old average and the new round trip:
                // with 1000 ms stored and a 200 ms reply, (1000 + 200) / 2 = 600. The chat line
                // shows the round trip in seconds, 0.2 here.
                m_lastPingTime += dTicks;
                m_lastPingTime /= 2;
            }
            m_nPingTickCount = 0;
            m_nConnectQueriesAnswered++;
        }

        void OnNewAccountLogon()
        {
            m_pAuthenticationData.m_nMode = 0;

            m_pConnection.DoLogon(m_pAuthenticationData);
        }

        #endregion

        #region InAppPurchase Data

        /// <summary>
        /// The request carries the account UID and the product id. A reply counts as the answer
        /// only when its product id equals the requested one; the filter parses the reply into
        /// rData[0], and the result selector returns it through EndSubscribe.
        /// </summary>
        public IAsyncResult BeginSubscribe(string _strProductID, AsyncCallback _cb, object _ctx = null)
        {
            return m_invoker.BeginInvoke<string, InAppPurchaseDataReply, InAppPurchaseDataReply>(_strProductID, D =>
                {
                    var r = new InAppPurchaseDataRequest(m_pAuthenticationData.UID, D);
                    return r.GetSocketsMessage();
                },
                SocketsMessageType.INAPPPURCHASE_REPLY,
                0,
                (aMsg, rData) =>
                {
                    rData[0] = new InAppPurchaseDataReply(aMsg);
                    return rData[0].ProductID.Equals(_strProductID);
                },
                (aMsg, rData) => rData[0], _cb, _ctx);
        }

        public InAppPurchaseDataReply EndSubscribe(IAsyncResult _ar)
        {
            return m_invoker.EndInvoke<InAppPurchaseDataReply>(_ar);
        }

        void ReceiveSubscribeStatus(CSocketsMessage rMsg)
        {
            // Reached only for replies the invoker did not claim, since OnPostProcessMessage
            // returns early when HandleMessage returns true; the reply goes to the reply delegate
            // if one is set.
            var r = new InAppPurchaseDataReply(rMsg);

            if (this._InAppPurchaseReplyReceived != null)
            {
                this._InAppPurchaseReplyReceived(r);
            }
        }

        void ReceiveSubscriptions(CSocketsMessage aMsg)
        {
            var d = aMsg.GetPDataBuf();
            d.Rewind();

            // The payload starts with an entry count followed by that many items; a count of zero
            // or less gives an empty list.
            var entrycount = d.ReadInt();
            var subscriptions = new List<SubscriptionItem>();

            for (var i = 0; i < entrycount; i++)
            {
                var aItem = new SubscriptionItem();
                aItem.ReadFromDataBuffer(d);
                subscriptions.Add(aItem);
            }

            if (this._InAppPurchaseListReplyReceived != null)
            {
                this._InAppPurchaseListReplyReceived(subscriptions);
            }
        }

        void OnRequestSerialIdAnswer(CSocketsMessage aMsg) { }
        void OnRequestSerialID(CSocketsMessage aMsg) { }
        void OnSerialIDAnswer(CSocketsMessage aMsg) { }

        #endregion

    }
}
