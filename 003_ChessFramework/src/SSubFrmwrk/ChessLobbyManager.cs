/*
 * Runs the client side of a chess lobby. It opens the lobby connection, logs on, joins a group and
 * keeps three lists (games, players and challenges) in step with the messages the server pushes.
 * Incoming messages arrive through lobbyClientConnection_OnMessage and are routed by
 * OnPostProcessMessage and HandleUserDataMessage to handlers that update those lists and raise the
 * matching changed events, while play sessions, clock updates and watching go to the
 * LWSessionManager. Outgoing actions edit the same lists locally before sending the matching
 * message, many of them addressed to id 1. _IdReceived has to run before group selection, status
 * sends or applause checks, because it stores the group ids, daily resources and rank those steps
 * read.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;

using FrameWork;
using FrameWork.SSubFrmwrk;
using System.Diagnostics;

namespace ChessFrameWork.SSubFrmwrk
{
    public partial class ChessLobbyManager : LobbyManager
    {
        /// <summary>
        /// Callback type for OnGameListReceived; HandleGameList passes it m_Games itself, so
        /// handlers see the live list that later adds and removes keep changing.
        /// </summary>
        public delegate void GameListReceived(List<ClientGameItem> _pGameList);

        /// <summary>
        /// Backing field for OnGameListReceived, invoked last in HandleGameList after the list is
        /// rebuilt, sorted and announced through GamesChangedDelegates.
        /// </summary>
        private ChessLobbyManager.GameListReceived GameListReceivedDelegates;
        /// <summary>
        /// Current group. It is replaced wholesale by SelectGroup, and its m_nId decides which
        /// incoming challenges, client lists and game-list requests apply, and which group id
        /// outgoing challenges and follow requests carry.
        /// </summary>
        private GroupItem Group = new GroupItem();

        /// <summary>
        /// AcceptChallenge only sends an acceptance while this is true; otherwise every call ends
        /// in the not-accepted chat message.
        /// </summary>
        private readonly bool ALLOW_DIRECT_ACCEPT = true;

        /// <summary>
        /// Backing fields for the public events declared at the end of the class; each handler
        /// raises its field with a null-conditional call, so an event with no subscribers is simply
        /// skipped.
        /// </summary>
        private ChessLobbyEventHandler ChallengesChangedDelegates;
        private ChessLobbyEventHandler GamesChangedDelegates;
        private ChessLobbyEventHandler PlayersChangedDelegates;
        private ChatHandler ChatDelegates;
        private FollowedGameHandler GameFollowedDelegates;
        private EventHandler<EloChangeArgs> EloChangedDelegates;

        /// <summary>
        /// Lobby state that the server messages keep current. m_Games is sorted by watcher count,
        /// highest first, after each full list or AddGame. m_Challenges holds both our outgoing
        /// challenges or seeks and the ones aimed at us.
        /// </summary>
        private List<ClientGameItem> m_Games = new List<ClientGameItem>();
        private List<ChessPlayerItem> m_Players = new List<ChessPlayerItem>();
        private List<ChallengeItem> m_Challenges = new List<ChallengeItem>();

        /// <summary>
        /// Set in _IdReceived; GroupDataReceived selects this group once the server lists it and
        /// then sets it to 0, so later group data does not select it again.
        /// </summary>
        private int NInitialGroupId;
        private int NInitialPlayingGroupId;
        /// <summary>
        /// Last id sent by RequestGroupsOnce, used to suppress an immediate repeat of the same
        /// request.
        /// </summary>
        private int PlayGroupRequested;

        /// <summary>
        /// m_InitialGroupSet becomes true on the first non-empty group data and switches
        /// SelectInitialGroup from requesting groups to reselecting Group.
        /// </summary>
        private bool m_InitialGroupSet;
        private bool m_GamesRequested;
        private bool m_AdditionalGroupRequested;
        /// <summary>
        /// Set by SendFormula. HandleChallengeUpdates only pushes the formula itself while this is
        /// still false, so that send happens at most once unless something else sends first.
        /// </summary>
        private bool m_FormulaOut;

        /// <summary>
        /// Item of the last acceptance AcceptChallenge sent. A second accept of the same item is
        /// refused and clears this; HandleChallengeAnswer also clears it.
        /// </summary>
        private ChallengeItem _pLastAccepted = null;

        private readonly LobbyMsgAssistant _msgAssistant = new LobbyMsgAssistant();
        /// <summary>
        /// Created in the constructor with this manager, and used for play sessions, watching,
        /// clock updates and the last played game.
        /// </summary>
        private readonly LWSessionManager _pLWSessionManager;

        /// <summary>
        /// Only assigned in _IdReceived; CanSendApplause and SendEvaluation read it, so they need
        /// to run after the id has arrived.
        /// </summary>
        private DailyResources _pDailyResources;

        /// <summary>
        /// Created only in play mode by _IdReceived and disposed in LogOut.
        /// </summary>
        private System.Threading.Timer _pTimer;

		/// <summary>
		/// Display text for the current follow target, set by FollowPlayer; an id of 0 stores a
		/// composed text from message resources instead of a user name.
		/// </summary>
		private string m_strFollowedPlayerName = "";

        /// <summary>
        /// The session manager is built here, after the base constructor, so it exists before
        /// Connect or any message handler can reach it.
        /// </summary>
        public ChessLobbyManager(LobbyManagerAlertListener _alertListener, AuthenticationData _pAuthenticationData)
            : base(_alertListener, _pAuthenticationData)
        {
            _pLWSessionManager = new LWSessionManager(this);
        }

        /// <summary>
        /// Asks for the picture of the user with _strUID. The match lambda parses each GETPICTURE
        /// reply into val[0] and returns true only when its UID equals _strUID ignoring case, so
        /// pictures for other users do not end this request; the second lambda returns the picture
        /// bytes that EndGetPicture hands back.
        /// </summary>
        public IAsyncResult BeginGetPicture(string _strUID, AsyncCallback _cb, object _ctx = null)
        {
            return m_invoker.BeginInvoke<string, CBSetPicture, byte[]>(_strUID, CBGetPicture.GetSocketsMessage,
                SocketsMessageType.USERDATAMSG, (short)UserDataMsgType.GETPICTURE,
                (pMsg, val) =>
                {
                    val[0] = new CBSetPicture(pMsg);
                    return val[0].UID.Equals(_strUID, StringComparison.InvariantCultureIgnoreCase);
                },
                (pMsg, val) => (val[0] as CBSetPicture).GetData(), _cb, _ctx);
        }

        public byte[] EndGetPicture(IAsyncResult _ar)
        {
            return m_invoker.EndInvoke<byte[]>(_ar);
        }

        /// <summary>
        /// Same pattern as BeginGetPicture for PLAYERDATA replies: only a reply whose UID matches
        /// _strUID, ignoring case, is accepted, and the parsed ChessCBPlayerData is returned as is.
        /// </summary>
        public IAsyncResult BeginGetPlayerData(string _strUID, AsyncCallback _cb, object _ctx = null)
        {
            return m_invoker.BeginInvoke<string, ChessCBPlayerData, ChessCBPlayerData>(_strUID,
                CBGetPlayerData.GetSocketsMessage,
                SocketsMessageType.PLAYERDATA, 0,
                (pMsg, val) =>
                {
                    val[0] = new ChessCBPlayerData(pMsg);
                    return val[0].UID.Equals(_strUID, StringComparison.InvariantCultureIgnoreCase);
                },
                (pMsg, val) => val[0], _cb, _ctx);
        }

        public ChessCBPlayerData EndGetPlayerData(IAsyncResult _ar)
        {
            return m_invoker.EndInvoke<ChessCBPlayerData>(_ar);
        }

        /// <summary>
        /// The request is built from our own UID, and the match lambda returns true for every
        /// PLAYERRANKINFO reply, so the first one that arrives is parsed into RankInfoData.
        /// </summary>
        public IAsyncResult BeginGetRankInfo(AsyncCallback _cb, object _ctx = null)
        {
            return m_invoker.BeginInvoke<string, int, RankInfoData>(AuthenticationData.UID, (s) => new RankInfoRequest(s).GetSocketsMessage(),
                SocketsMessageType.PLAYERRANKINFO, 0,
                (pMsg, val) =>
                {
                    return true;
                },
                (pMsg, val) => new RankInfoData(pMsg), _cb, _ctx);
        }

        public RankInfoData EndGetRankInfo(IAsyncResult _ar)
        {
            return m_invoker.EndInvoke<RankInfoData>(_ar);
        }

        /// <summary>
        /// Account data for our own UID; the match lambda takes the first REQUEST_ACCOUNTDATA
        /// user-data reply without checking its content.
        /// </summary>
        public IAsyncResult BeginGetAccountData(AsyncCallback _cb, object _ctx = null)
        {
            return m_invoker.BeginInvoke<string, int, CBPaymentAccountData>(AuthenticationData.UID, CBGetAccountData.GetSocketsMessage,
                SocketsMessageType.USERDATAMSG, (short)UserDataMsgType.REQUEST_ACCOUNTDATA,
                (pMsg, val) =>
                {
                    return true;
                },
                (pMsg, val) => new CBPaymentAccountData(pMsg), _cb, _ctx);
        }

        public CBPaymentAccountData EndGetAccountData(IAsyncResult _ar)
        {
            return m_invoker.EndInvoke<CBPaymentAccountData>(_ar);
        }

        /// <summary>
        /// Overload for the local player, forwarding AuthenticationData.UID.
        /// </summary>
        public IAsyncResult BeginGetEloData(AsyncCallback _cb, object _ctx = null)
        {
            return BeginGetEloData(AuthenticationData.UID, _cb, _ctx);
        }

        /// <summary>
        /// Elo data for any user; the match lambda accepts the first REQUEST_ELODATA reply whatever
        /// UID it carries, so two overlapping requests for different users are not told apart here.
        /// </summary>
        public IAsyncResult BeginGetEloData(string _strUID, AsyncCallback _cb, object _ctx = null)
        {
            return m_invoker.BeginInvoke<string, int, EloResultData>(_strUID, CBGetEloData.GetSocketsMessage,
                SocketsMessageType.USERDATAMSG, (short)UserDataMsgType.REQUEST_ELODATA,
                (pMsg, val) =>
                {
                    return true;
                },
                (pMsg, val) => new EloResultData(pMsg), _cb, _ctx);
        }

        public EloResultData EndGetEloData(IAsyncResult _ar)
        {
            return m_invoker.EndInvoke<EloResultData>(_ar);
        }

        /// <summary>
        /// Waits for a server notice rather than sending a request. Only NOTIFY_CLIENT messages
        /// whose NotifyType is N_SEEKS_MATCHES complete the wait; other notify types are parsed and
        /// passed over.
        /// </summary>
        public IAsyncResult BeginWaitForSeeksMatchNumber(AsyncCallback _cb, object _ctx = null)
        {
            return m_invoker.BeginWaitFor<NotifyClientMsg, NotifyClientMsg>(SocketsMessageType.USERDATAMSG, (short)UserDataMsgType.NOTIFY_CLIENT,
                (pMsg, val) =>
                {
                    val[0] = new NotifyClientMsg(pMsg);
                    return val[0].NotifyType == NotifyClientMsgType.N_SEEKS_MATCHES;
                },
                (pMsg, val) => val[0], _cb, _ctx);
        }

        /// <summary>
        /// Returns only the Data field of the matching notice.
        /// </summary>
        public int EndWaitForSeeksMatchNumber(IAsyncResult _ar)
        {
            return m_invoker.EndInvoke<NotifyClientMsg>(_ar).Data;
        }

        /// <summary>
        /// Builds the connection, wires the message and connect handlers, sets the logon listener
        /// and code key, and only then calls Create, so the handlers are attached before the
        /// connection starts working.
        /// </summary>
        public override void Connect()
        {
            m_pConnection = new ChessLobbyClientConnection(m_pAuthenticationData, m_pAuthenticationData.m_nMode, m_addrServer, 15) { LobbyManager = this };

            // Every message from the connection goes through lobbyClientConnection_OnMessage into
            // OnProcessMessage.
            GetLobbyClientConnection().OnMessage += new MessageHandler(lobbyClientConnection_OnMessage);
            GetLobbyClientConnection().OnLobbyConnect += base.OnConnected;

            m_pConnection.SetLogonListener(this);
            m_pConnection.SetCodeKey(109839178);

            bool bCreated = m_pConnection.Create();
        }

        /// <summary>
        /// Casts the args to TMessageArgs&lt;CSocketsMessage&gt;; any other args type makes the
        /// cast throw. The message is marked handled after processing, whatever OnProcessMessage
        /// did with it.
        /// </summary>
        private void lobbyClientConnection_OnMessage(object _sender, MessageArgs _args)
        {
            var _pArgs = (TMessageArgs<CSocketsMessage>)_args;
            OnProcessMessage(_pArgs.Message);
            _pArgs.Handled = true;
        }

        /// <summary>
        /// The authentication data is set on the local player before logon is sent. With no
        /// connection yet nothing is sent, yet the method still returns true.
        /// </summary>
        public override bool Logon()
        {
            GetChessLocalPlayerItem().SetAuthenticationData(m_pAuthenticationData);
            m_pConnection?.DoLogon(m_pAuthenticationData);
            return true;
        }

        /// <summary>
        /// Watching is handled completely by the session manager.
        /// </summary>
        public void WatchGame(ClientGameItem _gmItm)
        {
            _pLWSessionManager.WatchGame(_gmItm);
        }

        /// <summary>
        /// Writes the text to the alert listener's chat with an empty sender and to the debug log
        /// under two categories; the colour argument is not used here.
        /// </summary>
        public void LogIntoChat(string _strText, COLOR _aCol = COLOR.COL_WHITE)
        {
            m_alertListener.LogIntoChat("", _strText);
            Logger.Debug("ChessLobbyManager", _strText);

            Logger.Debug("LobbyManager", _strText);
        }

        /// <summary>
        /// Reads group ids, daily resources and rank before base._IdReceived, so that the base
        /// handling and everything after it see them. A compressed rank of 0 marks the user as a
        /// guest.
        /// </summary>
        public override void _IdReceived(LogonClientConnection _cnn, YourIdData _rYourIdData)
        {
            // Outside play mode the initial playing group is the broadcast group. The play-mode
            // branch below replaces it with the default playing group.
            NInitialGroupId = _rYourIdData.m_nIdDefaultGroup;
            NInitialPlayingGroupId = _rYourIdData.m_nIdBroadcastGroup;
            _pDailyResources = _rYourIdData.m_aDailyResources;

            CPlayerRank aR = new CPlayerRank();

            aR.CreateFromCompressed(_rYourIdData.m_nRank);
            m_bIsGuest = aR.m_nRank == 0;
            m_localPlayer.m_aData.Rank = aR;

            // The base call may put the manager into shutdown; in that case no timer is created
            // and no group is selected.
            base._IdReceived(_cnn, _rYourIdData);
            if (m_bShutdown)
                return;

            if (m_pAuthenticationData.PlayMode)
            {
                NInitialGroupId = _rYourIdData.m_nIdDefaultGroup;
                NInitialPlayingGroupId = _rYourIdData.m_nIdDefaultPlayingGroup;

                // Play mode only: after 1 s and then every 1000 ms, RemoveOldChallenges runs on a
                // timer thread and posts the expiry pass to m_ctx.
                _pTimer = new System.Threading.Timer(RemoveOldChallenges, null, TimeSpan.FromSeconds(1), TimeSpan.FromMilliseconds(1000));
                Group.m_nId = _rYourIdData.m_nIdDefaultPlayingGroup;
            }
            else
                Group.m_nId = NInitialPlayingGroupId;

            // Group.m_nId is set on both branches before this, so SelectStartGroup compares the
            // chosen group with NInitialGroupId.
            SelectStartGroup();
            Logger.Debug("LobbyManager", "Groups selected");
        }

        /// <summary>
        /// Clears our side of the challenge list in three passes: withdraw our own challenges,
        /// decline those aimed at us, then drop any remaining seeks. Each pass restarts its foreach
        /// after one change, because the called methods remove items from m_Challenges and changing
        /// a List while enumerating it throws.
        /// </summary>
        public void RetractOrDeclineAllChallenges()
        {
            bool bFound;
            int nPos;
            // Pass one: WithdrawChallenge removes one item per call (by receiver id, or by
            // challenger id for seeks), so the loop ends once no challenge with our id as
            // challenger is left.
            do
            {
                bFound = false;
                nPos = 0;
                foreach (ChallengeItem pOwnChallenge in m_Challenges)
                {
                    if (pOwnChallenge.ChallengerId == LocalPlayer.Id)
                    {
                        WithdrawChallenge(pOwnChallenge);
                        bFound = true;
                        break;
                    }
                    nPos++;
                }
            } while (bFound);
            // Pass two: DeclineChallenge removes the first challenge from that challenger, so each
            // round makes the list shorter until none targets us.
            do
            {
                bFound = false;
                foreach (ChallengeItem pChallengeAgainstUs in m_Challenges)
                {
                    if (pChallengeAgainstUs.ToBeChallengedId == LocalPlayer.Id)
                    {
                        DeclineChallenge(pChallengeAgainstUs);
                        bFound = true;
                        break;
                    }
                }
            } while (bFound);
            // Pass three removes seeks directly by position and raises the change event once per
            // seek removed.
            do
            {
                bFound = false;
                nPos = 0;
                foreach (ChallengeItem pChallenge in m_Challenges)
                {
                    if (pChallenge.IsSeek)
                    {
                        m_Challenges.RemoveAt(nPos);
                        ChallengesChangedDelegates?.Invoke(this);
                        bFound = true;
                        break;
                    }
                    nPos++;
                }
            } while (bFound);
        }

        /// <summary>
        /// Used on reconnect: before any group data has arrived it asks for the groups of id 1;
        /// afterwards it selects the current Group again.
        /// </summary>
        private void SelectInitialGroup()
        {
            if (!m_InitialGroupSet)
                RequestGroupsOnce(1);
            else
                SelectGroup(Group);
        }

        /// <summary>
        /// Ignores id 0 and an id equal to the last one requested. Example: calls with 5, 5 and 7
        /// send two requests (5 and 7); a later 5 is sent again, because only the last id is
        /// remembered.
        /// </summary>
        private void RequestGroupsOnce(int _nGroupId)
        {
            if (_nGroupId != 0)
            {
                if (_nGroupId != PlayGroupRequested)
                {
                    base.Send(new RequestGroups(_nGroupId), 1);
                    PlayGroupRequested = _nGroupId;
                }
            }
        }

        /// <summary>
        /// Unlike RequestGroupsOnce this always sends; GroupDataReceived limits it through
        /// m_AdditionalGroupRequested.
        /// </summary>
        private void RequestAdditionalGroups(int _nGroupId)
        {
            base.Send(new RequestGroups(_nGroupId), 1);
        }

        /// <summary>
        /// Switches to a new group: stores it, clears our challenges (which still belong to the old
        /// group), requests its groups and, outside play mode, changes group on the server and asks
        /// for its game list.
        /// </summary>
        public void SelectGroup(GroupItem _aGroupItem)
        {
            Group = _aGroupItem;

            // This runs before Group.m_nId is sent in ChangeGroup; withdrawals and declines are
            // sent while the server still knows us in the previous group.
            RetractOrDeclineAllChallenges();
            RequestGroupsOnce(_aGroupItem.m_nId);
            if (!m_pAuthenticationData.PlayMode)
            {
                base.Send(new ChangeGroup(Group.m_nId), 1);
            }
            // Reset before the forced request, so a later RequestGameList(false) would also get
            // through when play mode skipped the request here.
            m_GamesRequested = false;
            if (!m_pAuthenticationData.PlayMode)
            {
                RequestGameList(true);
            }
        }

        /// <summary>
        /// Builds a LOGONDATA message from the authentication data, presumably carrying the changed
        /// password, addressed from 0 to 1.
        /// </summary>
        public void SendPWDChange()
        {
            var _pPasswordChangeMessage = AuthenticationData.GetSocketsMessage(SocketsMessageType.LOGONDATA);
            _pPasswordChangeMessage.Address(0, 1);
            Send(_pPasswordChangeMessage);
        }

        /// <summary>
        /// A ChangeGroup and our status flags are sent only when a valid Group differs from
        /// NInitialGroupId. Outside play mode the game list is always requested afterwards.
        /// </summary>
        private void SelectStartGroup()
        {
            if (Group.IsValid())
            {
                if (Group.m_nId != NInitialGroupId)
                {
                    base.Send(new ChangeGroup(Group.m_nId), 1);
                    SendFlags();
                }
            }

            if (!m_pAuthenticationData.PlayMode)
            {
                RequestGameList(true);
            }
        }

        /// <summary>
        /// Sends at most one game-list request until m_GamesRequested is reset, unless _bForceGet
        /// is true. The request names Group.m_nId, so it needs the intended group to be selected
        /// first.
        /// </summary>
        public void RequestGameList(bool _bForceGet)
        {
            // The single | evaluates both operands; the result equals a logical or here, because
            // both are plain bools.
            if (!m_GamesRequested | _bForceGet)
            {
                Logger.Debug("LobbyManager", "RETRIEVING GAME LIST");
                m_GamesRequested = true;

                RequestGameList _msg = new RequestGameList(Group.m_nId);

                base.Send(_msg, 1);
            }
        }

        /// <summary>
        /// Message pipeline after the connection layer. While shutting down every message is
        /// reported handled and dropped. Otherwise the base class goes first, then _msgAssistant,
        /// and only messages neither claims reach the switch below.
        /// </summary>
        public override bool OnPostProcessMessage(CSocketsMessage _rMsg)
        {

            if (m_bShutdown)
                return true;

            Logger.Debug("LobbyManager", $"OnPostProcessMessage: Type '{(SocketsMessageType)_rMsg.GetSType()}'");
            var _bHandled = base.OnPostProcessMessage(_rMsg);

            // The null-conditional with ?? false treats a missing assistant as not handled.
            if (!_bHandled)
                _bHandled |= _msgAssistant?.HandleMessage(_rMsg) ?? false;

            if (!_bHandled)
            {
                // Inside this switch _bHandled starts false, and the only branch that assigns
                // anything else is USERDATAMSG, taking HandleUserDataMessage's result. The other
                // handlers run, but the method still reports false for them.
                switch ((SocketsMessageType)_rMsg.GetSType())
                {
                    // These types are explicitly passed over; they fall to the same not-handled
                    // result as unknown types.
                    case SocketsMessageType.GAMEACCEPTRESPONSE:
                    case SocketsMessageType.SMGZERO:
                    case SocketsMessageType.DATAMSG:
                    case SocketsMessageType.USERLVDATASPACE:
                    case SocketsMessageType.ZERO:
                    case SocketsMessageType.TENMIN:
                    case SocketsMessageType.PWDCHANGED:
                        {
                            _bHandled = false;
                            break;
                        }
                    case SocketsMessageType.GAMEINVITE:
                        {
                            HandleClientConfigList(_rMsg);
                            break;
                        }
                    case SocketsMessageType.GAMECLIENTSTART:
                        {
                            HandleClientRemoveBatch(_rMsg);
                            break;
                        }
                    case SocketsMessageType.GAMEVIEW:
                        {
                            HandleGroupClientList(_rMsg);
                            break;
                        }
                    case SocketsMessageType.MESSAGE:
                        {
                            HandleChat(_rMsg);
                            break;
                        }
                    // Subtypes of USERDATAMSG are dispatched a second time in
                    // HandleUserDataMessage.
                    case SocketsMessageType.USERDATAMSG:
                        {
                            _bHandled = HandleUserDataMessage(_rMsg);
                            break;
                        }
                    case SocketsMessageType.STRERROR:
                        {
                            HandleStringError(_rMsg);
                            break;
                        }
                    case SocketsMessageType.NEWID:
                        {
                            HandleNewId(_rMsg);
                            break;
                        }
                    case SocketsMessageType.PLAYERDATA:
                        {
                            HandlePlayerData(_rMsg);
                            break;
                        }
                    case SocketsMessageType.CLIENTDATACHANGE:
                        {
                            HandleClientDataChange(_rMsg);
                            break;
                        }
                    case SocketsMessageType.CLIENTDATACHANGES:
                        {
                            HandleClientDataChanges(_rMsg);
                            break;
                        }
                    case SocketsMessageType.CLIENTINSERT:
                        {
                            HandleClientInsert(_rMsg);
                            break;
                        }
                    case SocketsMessageType.GROUPSELECTRESPONSE:
                        {
                            HandleGroupSelectResponse(_rMsg);
                            break;
                        }
                    case SocketsMessageType.ALERT:
                        {
                            HandleAlert(_rMsg);
                            break;
                        }
                    case SocketsMessageType.ACKACK:
                        {
                            HandleAckAck(_rMsg);
                            break;
                        }
                    case SocketsMessageType.PINGACK:
                        {
                            HandlePingAck(_rMsg);
                            break;
                        }
                    case SocketsMessageType.PING:
                        {
                            HandlePing(_rMsg);
                            break;
                        }
                    case SocketsMessageType.PERSONALDATA:
                        {
                            HandlePersonalData(_rMsg);
                            break;
                        }
                    default:
                        {
                            _bHandled = false;
                            break;
                        }
                }
            }
            return _bHandled;
        }

        /// <summary>
        /// Routes USERDATAMSG by its user type. _bHandled starts false and no branch sets it to
        /// true, so this always returns false after the matching handler has run.
        /// </summary>
        public bool HandleUserDataMessage(CSocketsMessage _rMsg)
        {
            bool _bHandled = false;
            Logger.Debug("LobbyManager", $"HandleUserDataMessage: Type '{(UserDataMsgType)_rMsg.GetUserType()}'");
            switch (_rMsg.GetUserType())
            {
                // Direct challenges are processed only in play mode; CHALLENGE_STATUS_UPDATE below
                // reaches the same handler in every mode.
                case (short)UserDataMsgType.CHALLENGE:
                    {
                        if (m_pAuthenticationData.PlayMode)
                        {
                            HandleChallengeMessage(_rMsg);
                        }
                        break;
                    }
                case (short)UserDataMsgType.STARTGAME_CLIENT:
                    {
                        HandleStartGame(_rMsg);
                        break;
                    }
                case (short)UserDataMsgType.USERRECEIVEGAMESTATUSCHANGE:
                    {
                        HandleUserGameStatusChange(_rMsg);
                        break;
                    }
                case (short)UserDataMsgType.USERRECEIVEGAMESTARTLISTENING:
                    {
                        HandleGameStartListening(_rMsg);
                        break;
                    }
                case (short)UserDataMsgType.USERRECEIVEGAMESTOPLISTENING:
                    {
                        HandleGameStopListening(_rMsg);
                        break;
                    }
                // Game and status changes of users, session restarts and new sessions are left
                // entirely to the session manager.
                case (short)UserDataMsgType.USERGAMECHANGE:
                case (short)UserDataMsgType.USRSTATUSCHANGE:
                    {
                        _pLWSessionManager.HandleUserGameData(_rMsg);
                        break;
                    }
                case (short)UserDataMsgType.STARTSESSION:
                    {
                        _pLWSessionManager.HandleUserReStartGameData(_rMsg);
                        break;
                    }
                case (short)UserDataMsgType.GETGOSERVER:
                    {
                        HandleGameList(_rMsg);
                        break;
                    }
                case (short)UserDataMsgType.NEWSESSION:
                    {
                        _pLWSessionManager.HandleUserSessionAction(_rMsg);
                        break;
                    }
                case (short)UserDataMsgType.SETCLOCK:
                    {
                        HandleSetClock(_rMsg);
                        break;
                    }
                case (short)UserDataMsgType.LEADERBOARD:
                    {
                        HandleLeaderBoard(_rMsg);
                        break;
                    }
                case (short)UserDataMsgType.ANSWER_ELODATA:
                    {

                        HandleAnswerEloData(_rMsg);
                        break;
                    }
                case (short)UserDataMsgType.NEW_ELO_NOTIFY:
                    {
                        HandleNewEloNotify(_rMsg);
                        break;
                    }
                case (short)UserDataMsgType.FOLLOWEVENT:
                    {
                        HandleFollowEvent(_rMsg);
                        break;
                    }
                case (short)UserDataMsgType.CHALLENGE_STATUS_UPDATE:
                    {
                        HandleChallengeMessage(_rMsg);
                        break;
                    }
                // Known types that this manager receives but ignores on purpose, kept out of the
                // default branch.
                case (short)UserDataMsgType.GLACCEPTDAYGAMES:
                case (short)UserDataMsgType.BATCHGAMEDATA:
                case (short)UserDataMsgType.GLACCEPT:
                case (short)UserDataMsgType.USERHISTORYLIST:
                    {
                        break;
                    }
                case (short)UserDataMsgType.NEWOPPENENTSELECTSETUP:
                    {
                        HandleNewOpponentSetup(_rMsg);
                        break;
                    }
                // Elo results change the local rating only in play mode.
                case (short)UserDataMsgType.NEW_ELO_RESULT:
                    {
                        if (m_pAuthenticationData.PlayMode)
                        {
                            HandleNewElo(_rMsg);
                        }
                        break;
                    }
                case (short)UserDataMsgType.GAMESTATUSCHANGE:
                    {
                        HandleGameStatusChangeMessage(_rMsg);
                        break;
                    }
                case (short)UserDataMsgType.LIVESTREAM_INFO:
                    {
                        HandleStreamInfo(_rMsg);
                        break;
                    }
                case (short)UserDataMsgType.LIVESTREAM_START:
                    {
                        HandleStreamStart(_rMsg);
                        break;
                    }
                case (short)UserDataMsgType.LIVESTREAM_STOP:
                    {
                        HandleStreamStop(_rMsg);
                        break;
                    }
                case (short)UserDataMsgType.REQUEST_MEDIAPLAYERSTATUS:
                    {
                        HandleMediaPlayerRequest(_rMsg);
                        break;
                    }
                case (short)UserDataMsgType.REQUEST_LIVESTREAM_DUCATS:
                    {
                        HandleLivestreamDucatsRequest(_rMsg);
                        break;
                    }
                case (short)UserDataMsgType.LIVESTREAM_DUCATS_RESULT:
                    {
                        HandleLivestreamDucatsAnswer(_rMsg);
                        break;
                    }
                case (short)UserDataMsgType.EVALUATIONPROFILE:
                    {
                        HandleEvaluationProfile(_rMsg);
                        break;
                    }
                case (short)UserDataMsgType.REQUEST_ELODATA:
                    {
                        HandleEloData(_rMsg);
                        break;
                    }
                case (short)UserDataMsgType.REQUEST_ACCOUNTDATA:
                    {
                        HandlePaymentsAccountData(_rMsg);
                        break;
                    }
                case (short)UserDataMsgType.GETPICTURE:
                    {
                        HandleSetPicture(_rMsg);
                        break;
                    }
                default:
                    {
                        _bHandled = false;
                        break;
                    }
            }
            return _bHandled;
        }

        /// <summary>
        /// Applies a new Elo after a game. The old Elo and the rating type come from the game the
        /// session manager guesses was played last; with no such game the old Elo is reported as 0
        /// with RatingType.NONE, and the local rating is left unchanged, although OnEloChanged
        /// still fires.
        /// </summary>
        private void HandleNewElo(CSocketsMessage _rMsg)
        {
            NewEloNotify aNotify = new NewEloNotify(_rMsg);
            int nNewElo = aNotify.NewElo;
            RatingType aRType = RatingType.NONE;
            int nOldElo = 0;
            LWPlaySession pLast = _pLWSessionManager.GuessLastPlayed;
            if (pLast != null)
            {
                // The header holds both players' Elos, indexed by side; LocalSide picks ours.
                // Example: with Elos {1500, 1620} and LocalSide 1, nOldElo is 1620.
                nOldElo = pLast.GameDescriptor.Game.Header.Elos[pLast.LocalSide];
                aRType = pLast.GameDescriptor.Game.Header.ClockParams.HumanRatingType;
                LocalRating.SetElo(nNewElo, aRType);
            }
            EloChangeArgs args = new EloChangeArgs(aRType, nOldElo, nNewElo);
            EloChangedDelegates?.Invoke(this, args);
        }

        /// <summary>
        /// The buffer is rewound so the string is read from its start, then shown as an alert.
        /// </summary>
        private void HandleStringError(CSocketsMessage _rMsg)
        {
            DataBuffer pData = _rMsg.GetPDataBuf();
            pData.Rewind();
            string strMsg = pData.ReadString();
            m_alertListener.Alert(strMsg);
        }

        /// <summary>
        /// Follow notifications: a followed game is read from the message buffer and raised through
        /// OnFollowedGame; when the followed player logs off, following is switched back to 0; a
        /// room change is only written to chat.
        /// </summary>
        private void HandleFollowEvent(CSocketsMessage _rMsg)
        {
            CBFollowData aData = new CBFollowData(_rMsg);
            switch (aData.GetFType())
            {
                case FollowEventType.FOLLOWEVENT_GAME:
                    {
                        DataBuffer pBuf = _rMsg.GetPDataBuf();
                        var pItem = new ClientGameItem();
                        var _pData = pItem.ReadFromDataBuffer(pBuf);

                        GameFollowedDelegates?.Invoke(this, pItem);
                        break;
                    }
                case FollowEventType.FOLLOWEVENT_LOGOFF:
                    LogIntoChat(Messages.Mess("E30_MSG_FOLLOW_STOP"), COLOR.COL_WHITE);
                    FollowPlayer(0);
                    break;
                case FollowEventType.FOLLOWEVENT_CHANGEDROOM:
                    LogIntoChat(Messages.Mess("E30_MSG_FOLLOW_EXIT"), COLOR.COL_WHITE);
                    break;
            }
        }

        /// <summary>
        /// Parses the message as a challenge with an empty title and routes it by Status. Status
        /// values other than those listed are ignored, so such a message changes nothing.
        /// </summary>
        private void HandleChallengeMessage(CSocketsMessage pMsg)
        {
            ChallengeItem pItem = new ChallengeItem("", pMsg);

            switch (pItem.Status)
            {
                case 1:
                    {
                        HandleIncomingChallenge(pItem);
                        break;
                    }
                case 4:
                case 11:
                    {
                        RemoveWithdrawnChallenge(pItem);
                        break;
                    }
                case CHListItemType.ChallengeRefused:
                    {
                        MarkChallengeDeclined(pItem);
                        break;
                    }
                case 7:
                    {
                        HandleChallengeUpdates(pItem);
                        break;
                    }
                case 5:
                    {
                        HandleChallengeAnswer(pItem);
                        break;
                    }
            }
        }

        /// <summary>
        /// Marks the first stored challenge whose receiver equals the refused item's receiver as
        /// refused; it stays in the list so the refusal can be shown, and nothing happens if none
        /// is found.
        /// </summary>
        private void MarkChallengeDeclined(ChallengeItem _pItem)
        {
            ChallengeItem aChll = FindByReceiverId(_pItem.ToBeChallengedId);
            if (aChll != null)
            {
                aChll.SetStatus(CHListItemType.ChallengeRefused);
                ChallengesChangedDelegates?.Invoke(this);
            }
        }

        /// <summary>
        /// A reply to one of our challenges. Its ChallengerId is the player we challenged, so it is
        /// looked up as a stored receiver id. The stored item is then replaced in place by the
        /// received one, after its colours are swapped, so it shows our side.
        /// </summary>
        private void HandleChallengeAnswer(ChallengeItem _pItem)
        {
            _pLastAccepted = null;

            ChallengeItem aChll = FindByReceiverId(_pItem.ChallengerId);

            if (aChll != null)
            {
                // The colours are swapped before the item goes into the list, so the stored copy
                // uses the same perspective as items added through AddNewChallenge.
                _pItem.ExchangeColors();
                m_Challenges[m_Challenges.IndexOf(aChll)] = _pItem;
                aChll = _pItem;
                aChll.Title = GetUserNameById(aChll.ChallengerId);
                ChallengesChangedDelegates?.Invoke(this);
            }
        }

        /// <summary>
        /// Removes only the first challenge from that challenger. The change event fires even when
        /// nothing matched.
        /// </summary>
        private void RemoveWithdrawnChallenge(ChallengeItem _pChallenge)
        {
            int i = 0;
            foreach (ChallengeItem pItem in m_Challenges)
            {
                if (pItem.ChallengerId == _pChallenge.ChallengerId)
                {
                    m_Challenges.RemoveAt(i);
                    break;
                }
                i++;
            }

            ChallengesChangedDelegates?.Invoke(this);
        }

        /// <summary>
        /// True when any stored challenge is the mirror of _pIn, as IsMirrorChallenge decides; the
        /// list is scanned in order and stops at the first hit.
        /// </summary>
        public bool MatchesOutgoingChallenge(ChallengeItem _pIn)
        {
            bool rtn = false;
            foreach (ChallengeItem pItem in m_Challenges)
            {
                if (pItem.IsMirrorChallenge(_pIn))
                {
                    rtn = true;
                    break;
                }
            }
            return rtn;
        }

        /// <summary>
        /// First challenge sent by _nId, or null; also used to keep a second challenge from the
        /// same sender out of the list.
        /// </summary>
        public ChallengeItem GetByChallengerId(int _nId)
        {
            ChallengeItem rtn = null;
            foreach (ChallengeItem pItem in m_Challenges)
            {
                if (pItem.ChallengerId == _nId)
                {
                    rtn = pItem;
                    break;
                }
            }
            return rtn;
        }

        /// <summary>
        /// First challenge aimed at _nId, or null.
        /// </summary>
        private ChallengeItem FindByReceiverId(int _nId)
        {
            ChallengeItem rtn = null;
            foreach (ChallengeItem pItem in m_Challenges)
            {
                if (pItem.ToBeChallengedId == _nId)
                {
                    rtn = pItem;
                    break;
                }
            }
            return rtn;
        }

        /// <summary>
        /// Linear search of the current group's players by network id; null when the player is not
        /// listed.
        /// </summary>
        public ChessPlayerItem GetPlayerItemById(int _nId)
        {
            foreach (ChessPlayerItem pPlayerItem in m_Players)
            {
                if (pPlayerItem.Id == _nId)
                    return pPlayerItem;
            }
            return null;
        }

        public ClientGameItem GetGameItemById(int _nId)
        {
            foreach (ClientGameItem gm in m_Games)
            {
                if (gm.Id == _nId)
                    return gm;
            }
            return null;
        }

        public bool IsInGame
        {
            get { return _pLWSessionManager.InGame; }
        }

        public bool IsWatching
        {
            get { return _pLWSessionManager.Watches; }
        }

        public bool IsAccepted() { return false; }

        /// <summary>
        /// Builds the status we report. It starts from the playing-mode bits, then sets exactly one
        /// of playing, watching, registered or standing, in that order of priority. The 0x2000 bit
        /// is added for an open seek only when we are not in a game.
        /// </summary>
        private CPlayerStatus myChessLobbyPlayerStatus()
        {
            CPlayerStatus st = new CPlayerStatus(GetChessLocalPlayerItem().m_aPlayingMode.GetPlayerStatusBits());
            if (IsInGame)
            {
                st.SetIsPlaying(true);
            }
            else
            {
                if (IsWatching)
                {
                    st.SetIsWatching(true);
                }
                else if (IsAccepted())
                {
                    st.SetIsRegistered(true);
                }
                else
                {
                    st.SetIsStanding(true);
                }

                if (IsSeeking)
                {
                    st.SetCode((int)st.GetCode() | 0x2000);
                }
            }

            return st;
        }

        /// <summary>
        /// Id 0 gives an empty name and id 1 gives "Server". Other ids are looked up among the
        /// current players, and unknown ids also give an empty string.
        /// </summary>
        public string GetUserNameById(int _dpnId)
        {
            switch (_dpnId)
            {
                case 0:
                    {
                        return "";
                    }
                case 1:
                    {
                        return "Server";
                    }
                default:
                    {
                        PlayerItem pPlayer = GetPlayerItemById(_dpnId);
                        if (pPlayer != null)
                        {
                            return pPlayer.GetUserIdStr();
                        }
                        break;
                    }
            }
            return "";
        }

        /// <summary>
        /// True when any stored challenge is a seek sent by us.
        /// </summary>
        public bool IsSeeking
        {
            get { return m_Challenges.Any(IsOwnSeek); }
        }

        /// <summary>
        /// Stores an incoming challenge unless one from the same challenger is already listed. In
        /// that case the stored one is kept and the new item is not added, but the change event
        /// fires either way.
        /// </summary>
        private void AddNewChallenge(ChallengeItem _pItem)
        {
            // Swaps the colours so that the stored item shows our side.
            _pItem.ExchangeColors();

            if (GetByChallengerId(_pItem.ChallengerId) == null)
            {
                m_Challenges.Add(_pItem);
                ChallengesChangedDelegates?.Invoke(this);
            }
            else
                ChallengesChangedDelegates?.Invoke(this);

            // The title is set after the change event has fired, so a listener that reads Title
            // during that event sees the value the item arrived with.
            string strUser = GetUserNameById(_pItem.ChallengerId);
            if (!string.IsNullOrEmpty(strUser))
            {
                _pItem.Title = strUser;
            }
        }

        /// <summary>
        /// Accepts a listed challenge by marking it as accepted by our id and sending it to the
        /// challenger. A null item logs the not-accepted message.
        /// </summary>
        public void AcceptChallenge(ChallengeItem _pItem)
        {
            if (_pItem != null)
            {
                if (ALLOW_DIRECT_ACCEPT)
                {
                    // Repeat guard: accepting the same item twice in a row logs the double-accept
                    // message and clears _pLastAccepted, so a third attempt is sent again.
                    if (_pItem != _pLastAccepted)
                    {
                        bool doAccept = false;
                        // Only challenges from our current group can be accepted; others log an
                        // error and leave nothing remembered.
                        if (_pItem.GetGroupId() == Group.m_nId)
                        {
                            ChallengeItem pACItem = _pItem;

                            // A resume challenge is neither sent nor reported, and _pLastAccepted
                            // ends up null for it.
                            if (!pACItem.GetIsResume())
                            {
                                pACItem.AcceptBy(GetNId());
                                Send(pACItem, pACItem.ChallengerId);
                                doAccept = true;
                            }
                        }
                        else
                        {
                            LogIntoChat(Messages.Mess("E30_MSG_CHL_ACCEPT_ERR"));
                        }
                        _pLastAccepted = (doAccept) ? _pItem : null;
                        return;
                    }
                    LogIntoChat(Messages.Mess("E30_MSG_CHL_ACCEPT_DBL"));
                    _pLastAccepted = null;
                    return;
                }
            }
            LogIntoChat(Messages.Mess("E30_MSG_CHL_ACCEPT_NOT"));
        }

        /// <summary>
        /// Does nothing until our id has been received. The change is applied to our own player
        /// item first and then sent with our network id as sender, addressed to 1.
        /// </summary>
        private void SendLocalPlayerDataChange(ClientDataChange _aChange)
        {
            if (m_bIdReceived)
            {
                GetChessLocalPlayerItem().ApplyClientDataChange(_aChange);
                _aChange.SetNId(GetNId());
                CSocketsMessage aMsg = _aChange.GetSocketsMessage();
                aMsg.Address(GetNId(), 1);
                Send(aMsg);
            }
        }

        /// <summary>
        /// Marks the item refused and declined by the user. Only a direct challenge is sent back to
        /// its challenger; a seek is just dropped locally.
        /// </summary>
        public void DeclineChallenge(ChallengeItem _pItem)
        {
            _pItem.SetStatus(CHListItemType.ChallengeRefused);
            _pItem.SetDeclinedByUser(true);

            if (!_pItem.IsSeek)
            {
                Send(_pItem, _pItem.ChallengerId);
            }

            // Removes the first challenge from that challenger, which can be another entry than
            // _pItem when that challenger has several.
            bool bSideEffect = RemoveByChallengerId(_pItem.ChallengerId);
        }

        /// <summary>
        /// Only acts on our own challenges. A direct challenge that has not been refused is sent to
        /// its receiver with status 4. Seeks are not announced; the list entry is removed, and for
        /// a seek our status is sent again.
        /// </summary>
        public void WithdrawChallenge(ChallengeItem _pItem)
        {
            if (_pItem.ChallengerId == LocalPlayer.Id)
            {
                if (_pItem.Status != CHListItemType.ChallengeRefused)
                {
                    if (!_pItem.IsSeek)
                    {
                        _pItem.SetStatus(4);

                        Send(_pItem, _pItem.ToBeChallengedId);
                    }
                }

                // Seeks are removed by challenger id (our id) and direct challenges by receiver
                // id; in both cases only the first match goes.
                bool bSeek = _pItem.IsSeek;

                bool gotRemoved = false;

                if (bSeek)
                {
                    gotRemoved = RemoveByChallengerId(_pItem.ChallengerId);
                }
                else
                {
                    gotRemoved = RemoveByReceiverId(_pItem.ToBeChallengedId);
                }

                // The status is computed after removal, so IsSeeking reflects the remaining seeks.
                // Example: with one own seek left before this call, the new status lacks the seek
                // bit.
                if (gotRemoved)
                {
                    if (bSeek)
                    {
                        SendLocalPlayerDataChange(new ClientDataChange((int)myChessLobbyPlayerStatus().GetCode()));
                    }
                }
            }
        }

        /// <summary>
        /// Handles a new challenge. Challenges for another group are ignored without an answer. A
        /// mirror of one of our own challenges is answered by AnswerMirrorChallenge, and anything
        /// else is either stored or refused back to its sender.
        /// </summary>
        private void HandleIncomingChallenge(ChallengeItem _pItem)
        {
            if( _pItem.GetGroupId() == Group.m_nId )
            {
                if( !AnswerMirrorChallenge( _pItem ) )
                {
                    bool doSend = true;
                    // An acceptable challenge is stored as Challenged. Any other challenge is
                    // answered at once as ChallengeRefused, so the sender is not left waiting.
                    if( IsChallengeAcceptable( _pItem ) )
                    {
                        _pItem.SetStatus( CHListItemType.Challenged );

                        AddNewChallenge( _pItem );

                        doSend = false;
                    }
                    else
                    {
                        LogIntoChat( "Rejecting a challenge from " + GetUserNameById( _pItem.ChallengerId ) );
                    }

                    if( doSend )
                    {
                        _pItem.SetStatus( CHListItemType.ChallengeRefused );

                        Send( _pItem, _pItem.ChallengerId );
                    }
                }
            }
        }

        /// <summary>
        /// Resume challenges and anything arriving while we are a guest are refused. Direct
        /// challenges are always acceptable, and seeks must pass our human formula's
        /// CheckChallenge.
        /// </summary>
        private bool IsChallengeAcceptable(ChallengeItem _pItem)
        {
            if (_pItem.GetIsResume() || IsGuest()) return false;
            if (!_pItem.IsSeek) return true;
            return GetChessLocalPlayerItem().m_aPlayingMode.m_aFormulaHuman.CheckChallenge(_pItem);
        }

        private GameType GetGameType()
        {
            return Group.m_eGameType;
        }

        /// <summary>
        /// Flags the player who posted a seek so the player list can show it; unknown ids are
        /// ignored.
        /// </summary>
        private void SetPlayerSeeking(int _nId)
        {
            ChessPlayerItem aPl = GetPlayerItemById(_nId);
            if (aPl != null)
            {
                aPl.SetStatusSeeks();
                PlayersChangedDelegates?.Invoke(this);
            }
        }

        /// <summary>
        /// Timer pass: removes incoming or accepted challenges whose IsExpired returns true and
        /// leaves every other kind alone. The event fires only when RemoveAll removed at least one
        /// item.
        /// </summary>
        private void RemoveExpiredChallenges(object _state)
        {
            if (m_Challenges != null)
            {
                if (m_Challenges.Any())
                {
                    if (m_Challenges.RemoveAll((ChallengeItem pItem) => { return (pItem.IsIncoming || pItem.IsAccepted) ? pItem.IsExpired() : false; }) > 0)
                    {
                        ChallengesChangedDelegates?.Invoke(this);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the timer thread; the expiry pass is posted to m_ctx so that the list is changed
        /// where m_ctx runs its callbacks instead of on the timer thread.
        /// </summary>
        public void RemoveOldChallenges(object _sender)
        {
            m_ctx.Post(new SendOrPostCallback(RemoveExpiredChallenges), _sender);
        }

        /// <summary>
        /// Seek announcements for our group. An acceptable seek, unless it is rated while we are a
        /// guest, is listed and its sender shown as seeking. Otherwise a non-guest sends its human
        /// formula once, as tracked by m_FormulaOut.
        /// </summary>
        private void HandleChallengeUpdates(ChallengeItem _pItem)
        {
            if (_pItem.GetGroupId() == Group?.m_nId)
            {
                if (IsChallengeAcceptable(_pItem))
                {
                    if (!(IsGuest() && _pItem.GetRated()))
                    {
                        // ChallengeOffer marks a listed seek. The sender is also shown as seeking in the
                        // player list.
                        _pItem.SetStatus(CHListItemType.ChallengeOffer);

                        AddNewChallenge(_pItem);

                        SetPlayerSeeking(_pItem.ChallengerId);
                        return;
                    }
                }
                if (!IsGuest() && !m_FormulaOut)
                {
                    SendFormula(GetChessLocalPlayerItem().m_aPlayingMode.m_aFormulaHuman);
                    LogIntoChat("My formula is set to [Any].", COLOR.COL_WHITE);
                }
            }
        }

        /// <summary>
        /// Rebuilds the game list from a GETGOSERVER reply. The list is cleared first, so a message
        /// of another type leaves it empty while the events below still fire.
        /// </summary>
        private void HandleGameList(CSocketsMessage _rMsg)
        {
            m_Games.Clear();
            if (_rMsg.GetSType() == (short)SocketsMessageType.USERDATAMSG)
            {
                if (_rMsg.GetUserType() == (short)UserDataMsgType.GETGOSERVER)
                {
                    DataBuffer pData = _rMsg.GetPDataBuf();
                    pData.Rewind();
                    // The payload is a count followed by that many games; each game is read even
                    // when it is skipped, so that the buffer stays in step for the next one.
                    int nCount = pData.ReadInt();
                    Logger.Debug("ChessLobbyManager", $"{nCount} games received");
                    for (int i = 0; i < nCount; i++)
                    {
                        var _pItem = new ClientGameItem();
                        var _bDataRead = _pItem.ReadFromDataBuffer(pData);
                        // Private games and games with streaming are left out of the list.
                        if (!_pItem.IsPrivate())
                        {
                            if (!_pItem.GetWithStreaming())
                            {
                                m_Games.Add(_pItem);
                            }
                        }
                    }
                    // Highest watcher count first.
                    SortAccordingToNumberOfWatchers(m_Games);
                }
            }
            // Environment.TickCount gives milliseconds, so the debug line logs how long the
            // synchronous listeners took.
            long nTWas = Environment.TickCount;
            GamesChangedDelegates?.Invoke(this);

            long nTNow = Environment.TickCount;
            Logger.Debug("ChessLobbyManager", $"LWChessLobbyManager::ET: GamesChangedDelegates.Invoke() took {nTNow - nTWas}");
            // After each list the server is told the update succeeded; the status is always
            // SUCCESS here.
            ListUpdateStatus aLUS = ListUpdateStatus.SUCCESS;
            HandleListUpdateIfRequired(aLUS);

            GameListReceivedDelegates?.Invoke(m_Games);
        }

        /// <summary>
        /// Sends a LISTUPDATESTATUS message from us to 1 carrying the status as an int; it is sent
        /// on every call.
        /// </summary>
        private void HandleListUpdateIfRequired(ListUpdateStatus _eStatus)
        {
            CSocketsMessage aMsg = new CSocketsMessage(SocketsMessageType.LISTUPDATESTATUS, GetNId(), 1);
            aMsg.GetPDataBuf().WriteInt((int)_eStatus);
            Send(aMsg);
        }

        /// <summary>
        /// The session manager starts the game first; afterwards every open challenge and seek of
        /// ours is withdrawn or declined, because we are now playing.
        /// </summary>
        private void HandleStartGame(CSocketsMessage _rMsg)
        {
            if (_rMsg.GetUserType() == (short)UserDataMsgType.STARTGAME_CLIENT)
            {
                CBStartGameData pMsg = new CBStartGameData(_rMsg);
                _pLWSessionManager.HandleStartGame(pMsg);
                RetractOrDeclineAllChallenges();
            }
        }

        private void HandleUserGameStatusChange(CSocketsMessage _rMsg)
        {
        }

        public void HandleEloData(CSocketsMessage _aMsg)
        {
            EloResultData aData = new EloResultData(_aMsg);
        }

        /// <summary>
        /// Needs at least one applause point left today and a non-guest account.
        /// </summary>
        public bool CanSendApplause()
        {
            if (_pDailyResources.GetNApplausePoints() > 0)
                return !IsGuest();
            return false;
        }

        /// <summary>
        /// A game we started listening to is added and the list re-sorted.
        /// </summary>
        private void HandleGameStartListening(CSocketsMessage _rMsg)
        {
            if (_rMsg.GetUserType() == (short)UserDataMsgType.USERRECEIVEGAMESTARTLISTENING)
            {
                ClientGameItem pItem = new ClientGameItem(_rMsg);
                AddGame(pItem);
            }
        }

        /// <summary>
        /// The message carries only the game id, so a bare item with that id is built and every
        /// listed game with the same id is removed.
        /// </summary>
        private void HandleGameStopListening(CSocketsMessage _rMsg)
        {
            if (_rMsg.GetUserType() == (short)UserDataMsgType.USERRECEIVEGAMESTOPLISTENING)
            {
                ClientGameItem pItem = new ClientGameItem() { Id = _rMsg.ReadSingleValue() };
                RemoveGame(pItem);
            }
        }

        private void HandleGameStatusChangeMessage(CSocketsMessage _rMsg)
        {
            CBGameStatusChange aChange = new CBGameStatusChange(_rMsg);
            HandleGameChange(aChange);
        }

        /// <summary>
        /// The session manager sees every status change first. The lobby game list is then updated
        /// only when the game is listed, and a change that carries a result and a value can raise
        /// GamesChanged twice.
        /// </summary>
        private void HandleGameChange(CBGameStatusChange _aChange)
        {
            bool handled = _pLWSessionManager.HandleStatusChange(_aChange);

            ClientGameItem pItem = GetGameItemById(_aChange.GetIdGame());
            if (pItem != null)
            {
                if (_aChange.IsGameResult())
                {
                    pItem.m_eGameResult = _aChange.GetGameResult();
                    GamesChangedDelegates?.Invoke(this);
                }

                // Each recognised value updates the listed game and raises GamesChanged; the
                // streaming values also write a message to chat. Other values leave the item as it
                // is.
                switch (_aChange.GetVal())
                {
                    case (int)CBGS.BEGINANALYSIS:
                        pItem.eType = 4;
                        pItem.m_eGameResult = GameResult.GAME_UNFINISHED;
                        GamesChangedDelegates?.Invoke(this);
                        break;
                    case (int)CBGS.ABORT:
                        pItem.eType = 17;
                        GamesChangedDelegates?.Invoke(this);
                        break;
                    case (int)CBGS.STREAMINGON:
                        pItem.SetWithStreaming(true);
                        LogIntoChat(Messages.Mess("E30_MSG_FOLLOW_STADIUM_PLAY"), COLOR.COL_WHITE);
                        GamesChangedDelegates?.Invoke(this);
                        break;
                    case (int)CBGS.STREAMINGOFF:
                        pItem.SetWithStreaming(false);
                        LogIntoChat(Messages.Mess("E30_MSG_FOLLOW_STADIUM_STOP"), COLOR.COL_WHITE);
                        GamesChangedDelegates?.Invoke(this);
                        break;
                }
            }
        }

        private void HandleNewEloNotify(CSocketsMessage _rMsg)
        {
        }

        private void HandleNewOpponentSetup(CSocketsMessage _rMsg)
        {
        }

        /// <summary>
        /// Clock settings are parsed here and applied by the session manager.
        /// </summary>
        private void HandleSetClock(CSocketsMessage _rMsg)
        {
            SetClockData aData = new SetClockData(_rMsg);
            if (_pLWSessionManager != null)
            {
                _pLWSessionManager.HandleSetClock(aData);
            }
        }

        private void HandleLeaderBoard(CSocketsMessage _rMsg)
        {
        }

        private void HandleAnswerEloData(CSocketsMessage _rMsg)
        {
        }

        /// <summary>
        /// Reads a batch of client configs: an int count, that many client records, then a bool
        /// that says more batches follow. The int value of the message is passed on as the group
        /// id.
        /// </summary>
        private void HandleClientConfigList(CSocketsMessage _rMsg)
        {
            DataBuffer pBuf = _rMsg.GetPDataBuf();
            pBuf.Rewind();
            int nSize = pBuf.ReadInt();

            // With a count of 0 nothing further is read, so no follow-up request is sent either.
            if (nSize != 0)
            {
                List<ClientData> aClients = new List<ClientData>();
                for (int i = 0; i < nSize; i++)
                {
                    ClientData aCD = new ChessClientData();

                    var _parsingOk = aCD.ReadFromDataBuffer(pBuf);
                    aClients.Add(aCD);
                }

                var _bMore = pBuf.ReadBool();

                ReceiveClientConfigs(aClients, _rMsg.GetIntVal(), _bMore);
            }
        }

        /// <summary>
        /// Refreshes a listed player from the new data or adds a new one, tagged with our own geo
        /// coordinates. PlayersChanged fires once per player. Null input returns null.
        /// </summary>
        private ChessPlayerItem FindOrCreatePlayer(ChessClientData _aData)
        {
            if (_aData != null)
            {
                ChessPlayerItem pItem = GetPlayerItemById(_aData.GetNId());
                if (pItem != null)
                {
                    pItem.FillFromClientData(_aData);
                }
                else
                {
                    pItem = new ChessPlayerItem(_aData) { m_geoLocalPlayer = LocalPlayer.m_aData.GeoCoords };
                    m_Players.Add(pItem);
                }
                PlayersChangedDelegates?.Invoke(this);
                return pItem;
            }
            return null;
        }

        /// <summary>
        /// Removes every player marked Gone, restarting the scan after each removal because the
        /// foreach cannot go on after the list has changed. Then it raises PlayersChanged and
        /// stores the remaining count as the group's people count.
        /// </summary>
        private void ClosePlayersList()
        {
            bool doOmit = true;
            while (doOmit)
            {
                doOmit = false;
                int i = 0;
                foreach (ChessPlayerItem pitm in m_Players)
                {
                    if (pitm.Gone())
                    {
                        m_Players.RemoveAt(i);
                        doOmit = true;
                        break;
                    }
                    i++;
                }
            }
            PlayersChangedDelegates?.Invoke(this);
            Group.m_nPeople = m_Players.Count;
        }

        private void ReceiveClientConfigs(List<ClientData> config, int nGroupId, bool bMore)
        {
            // && binds tighter than ||. The list is applied when it is for the current group and
            // that group already has a player list, or whenever nGroupId is 0, whatever the group.
            if (Group.m_bHasReceivedPlayerList && nGroupId == Group.m_nId || nGroupId == 0)
            {
                // Departed players are dropped before the new batch is applied; players in the
                // batch are then updated or added.
                ClosePlayersList();
                foreach (ClientData pIt in config)
                {
                    if (pIt is ChessClientData ClDt)
                    {
                        var _pPlayer = FindOrCreatePlayer(ClDt);
                    }
                }
            }
            // More batches are requested even when this batch was not applied because of its group
            // id.
            if (bMore)
            {
                RequestClientConfigs(null);
            }
        }

        /// <summary>
        /// Asks for the next batch of client configs from 1. The state argument is not used.
        /// </summary>
        private void RequestClientConfigs(object _state)
        {
            CSocketsMessage sm = new CSocketsMessage(SocketsMessageType.CLIENT_CONFIG_LIST, GetNId(), 1);

            Send(sm);
        }

		/// <summary>
		/// Rebuilds the player list of the current group from the received clients
		/// </summary>
        private void ReceiveGroupClientList(List<ClientData> _clients, int _nGroupId)
        {
            // Lists for any other group than the current one are ignored entirely.
            if (_nGroupId == Group.m_nId)
            {
                m_Players.Clear();
                Group.m_bHasReceivedPlayerList = true;

                // First pass: our own entry updates the local player item, so that later steps
                // such as the formula reset read our current data.
                foreach (ClientData pIt in _clients)
                {
                    if (pIt is ChessClientData pCt)
                    {
                        if (pCt.GetNId() == GetNId())
                            GetChessLocalPlayerItem().FillFromClientData(pCt);
                    }
                }
                // Second pass builds the list. Because m_Players was cleared above, a player is
                // only found again when the same id appears twice in the batch; the later entry
                // then only updates the status.
                foreach (ClientData pIt in _clients)
                {
                    if (pIt is ChessClientData pCt)
                    {
                        ChessPlayerItem pPl = GetPlayerItemById(pCt.GetNId());
                        if (pPl == null)
                        {
                            ChessPlayerItem pNPl = new ChessPlayerItem(pCt) { m_geoLocalPlayer = LocalPlayer.m_aData.GeoCoords };
                            m_Players.Add(pNPl);
                        }
                        else
                        {
                            pPl.m_eStatus = pCt.GetStatus();
                        }
                    }
                }
                // Each new group list resets the human formula with COMMAND_STRENGTH, keeping the
                // current strength type and our rating. It is then sent and the challenges are
                // filtered.
                HumanFormula.SetByCommandId(ChallengeFormula.COMMAND_STRENGTH, (int)HumanFormula.m_eStrengthType, LocalRating);
                EnactFormula(HumanFormula);
                PlayersChangedDelegates?.Invoke(this);
            }
        }

        /// <summary>
        /// Reads an int count and that many client records, then hands them on with the message's
        /// int value as the group id. A count of 0 leaves the current player list untouched.
        /// </summary>
        private void HandleGroupClientList(CSocketsMessage _rMsg)
        {
            List<ClientData> vcd = new List<ClientData>();
            DataBuffer pBuf = _rMsg.GetPDataBuf();
            pBuf.Rewind();
            int nSize = pBuf.ReadInt();
            if (nSize != 0)
            {
                for (int i = 0; i < nSize; i++)
                {
                    ClientData aCD = new ChessClientData();
                    bool bRead = aCD.ReadFromDataBuffer(pBuf);
                    vcd.Add(aCD);
                }

                ReceiveGroupClientList(vcd, _rMsg.GetIntVal());
            }
        }

        /// <summary>
        /// Reads an int count and that many player ids; a count of 0 or less does nothing.
        /// </summary>
        private void HandleClientRemoveBatch(CSocketsMessage _rMsg)
        {
            DataBuffer pBuf = _rMsg.GetPDataBuf();
            pBuf.Rewind();
            int nSize = pBuf.ReadInt();
            if (nSize > 0)
            {
                List<int> vi = new List<int>();
                for (int i = 0; i < nSize; i++)
                {
                    int nId = pBuf.ReadInt();
                    vi.Add(nId);
                }
                ClientRemoveBatch(vi);
            }
        }

        /// <summary>
        /// Sets the player's status to 1 and raises PlayersChanged; ids not in the list are
        /// ignored.
        /// </summary>
        private void MarkPlayerGone(int _nId)
        {
            ChessPlayerItem pPl = GetPlayerItemById(_nId);
            if (pPl != null)
            {
                pPl.m_eStatus = 1;
                PlayersChangedDelegates?.Invoke(this);
            }
        }

        /// <summary>
        /// For each id the player is marked, and the first challenge to them and the first
        /// challenge from them are removed.
        /// </summary>
        private void ClientRemoveBatch(List<int> _ids)
        {
            foreach (int nI in _ids)
            {
                MarkPlayerGone(nI);
                RemoveByReceiverId(nI);
                RemoveByChallengerId(nI);
            }
        }

        /// <summary>
        /// Wraps the chat stream data in message args and raises OnChat; no state is kept here.
        /// </summary>
        private void HandleChat(CSocketsMessage _msg)
        {
            var _pStreamData = new CBChatStreamData(_msg);
            var _pArgs = new TMessageArgs<CBChatStreamData>(_pStreamData);
            ChatDelegates?.Invoke(this, _pArgs);
        }

        /// <summary>
        /// Group data is ignored when it lists no groups. Otherwise the initial group is selected
        /// as soon as it appears and then cleared to 0; while it is missing, additional groups for
        /// it are requested once.
        /// </summary>
        public void GroupDataReceived(CSocketsMessage _rMsg)
        {
            GroupData aGrps = new GroupData(_rMsg);
            if (aGrps.Count() > 0)
            {
                if (!m_InitialGroupSet)
                {
                    m_InitialGroupSet = true;
                }
                if (NInitialGroupId != 0)
                {
                    if (aGrps.GetById(NInitialGroupId) != null)
                    {
                        SelectGroup(aGrps.GetById(NInitialGroupId));
                        NInitialGroupId = 0;
                    }
                    else if (!m_AdditionalGroupRequested)
                    {
                        RequestAdditionalGroups(NInitialGroupId);
                        m_AdditionalGroupRequested = true;
                    }
                }
            }
        }

        private void HandleGroupSelectResponse(CSocketsMessage _rMsg)
        {
        }

        /// <summary>
        /// Player data is applied only when its UID equals ours, ignoring case; data about other
        /// users is not stored here.
        /// </summary>
        private void HandlePlayerData(CSocketsMessage _rMsg)
        {
            ChessCBPlayerData aMsg = new ChessCBPlayerData(_rMsg);
            var aLocalPlayer = base.LocalPlayer as ChessPlayerItem;

            if (base.UID.Equals(aMsg.UID, StringComparison.InvariantCultureIgnoreCase))
            {
                aMsg.FillPlayerItem(aLocalPlayer);
            }
        }

        /// <summary>
        /// Serialises the local player into a PLAYERDATA message, with our network id as sender and
        /// 1 as receiver.
        /// </summary>
        public override void SendPlayerData()
        {
            ChessCBPlayerData cbpdata = new ChessCBPlayerData(base.LocalPlayer as ChessPlayerItem);

            CSocketsMessage aMsg = new CSocketsMessage(SocketsMessageType.PLAYERDATA);
            DataBuffer pBuf = aMsg.GetPDataBuf();
            cbpdata.WriteToDataBuffer(pBuf);
            aMsg.SetIdReceiver(1);
            aMsg.SetIdSender(GetNId());
            Send(aMsg);
        }

        /// <summary>
        /// Only a picture for our own UID, compared ignoring case, is stored in the local player
        /// item.
        /// </summary>
        private void HandleSetPicture(CSocketsMessage _rMsg)
        {
            CBSetPicture aPic = new CBSetPicture(_rMsg);
            if (base.UID.Equals(aPic.UID, StringComparison.InvariantCultureIgnoreCase))
            {

                GetChessLocalPlayerItem().m_bPicture = aPic.GetData();
            }
        }

        private void HandleNewId(CSocketsMessage _rMsg)
        {
        }

        /// <summary>
        /// Removes the first seek posted by _nId; direct challenges from that player stay. Returns
        /// whether one was removed and raises the change event only then.
        /// </summary>
        private bool DeleteSeekByUserId(int _nId)
        {
            bool rtn = false;
            int i = 0;
            while (!rtn && i < m_Challenges.Count)
            {
                ChallengeItem pItem = m_Challenges[i];
                if (pItem.ChallengerId == _nId)
                {
                    if (pItem.IsSeek)
                    {
                        m_Challenges.RemoveAt(i);
                        rtn = true;
                    }
                }
                i++;
            }
            if (rtn)
            {
                ChallengesChangedDelegates?.Invoke(this);
            }
            return rtn;
        }

        /// <summary>
        /// Removes only the first challenge from _nId and raises the event only when one was
        /// removed; callers that need all of them removed must call again.
        /// </summary>
        private bool RemoveByChallengerId(int _nId)
        {
            bool rtn = false;
            int i = 0;
            while (!rtn && i < m_Challenges.Count)
            {
                if (m_Challenges[i].ChallengerId == _nId)
                {
                    m_Challenges.RemoveAt(i);
                    rtn = true;
                }
                i++;
            }
            if (rtn)
            {
                ChallengesChangedDelegates?.Invoke(this);
            }
            return rtn;
        }

        /// <summary>
        /// Same as RemoveByChallengerId, matching the receiver instead.
        /// </summary>
        private bool RemoveByReceiverId(int _nId)
        {
            bool rtn = false;

            for (int i = 0; !rtn && i < m_Challenges.Count; i++)
            {
                if (m_Challenges[i].ToBeChallengedId == _nId)
                {
                    m_Challenges.RemoveAt(i);
                    rtn = true;
                }
            }
            if (rtn)
            {
                ChallengesChangedDelegates?.Invoke(this);
            }
            return rtn;
        }

        /// <summary>
        /// Keeps our challenge list in step with another player's status. If the player is no
        /// longer seeking, their seek is dropped. If they started playing, the first challenge from
        /// them and the first to them are both dropped.
        /// </summary>
        private void HandleOtherClientStatusChange(ClientDataChange _aChange)
        {
            if (_aChange.IsStatusChange())
            {
                bool onStatusChange = false;
                if (!new CPlayerStatus(_aChange.GetStatus()).IsSeeking())
                {
                    onStatusChange = DeleteSeekByUserId(_aChange.GetNId());
                }

                if (new CPlayerStatus(_aChange.GetStatus()).IsPlaying())
                {
                    onStatusChange = RemoveByChallengerId(_aChange.GetNId()) | onStatusChange;
                    onStatusChange = RemoveByReceiverId(_aChange.GetNId()) | onStatusChange;
                }
            }
        }

        /// <summary>
        /// Changes for our id go to the local player item and changes for others to the challenge
        /// cleanup. In both cases the player's entry in the list is updated as well, when present.
        /// The notify flag is not read.
        /// </summary>
        private void ApplyClientDataChange(ClientDataChange _aChange, bool _bNotify)
        {
            int pItNId = _aChange.GetNId();
            if (pItNId == GetNId())
            {
                GetChessLocalPlayerItem().ApplyClientDataChange(_aChange);
            }
            else
            {
                HandleOtherClientStatusChange(_aChange);
            }
            if (GetPlayerItemById(pItNId) != null)
            {
                GetPlayerItemById(pItNId).ApplyClientDataChange(_aChange);
            }
        }

        /// <summary>
        /// Applies each change in list order.
        /// </summary>
        private void HandleClientDataChanges(CSocketsMessage _rMsg)
        {
            ClientDataChangeList aChanges = new ClientDataChangeList(_rMsg);
            for (int i = 0; i < aChanges.Count(); i++)
            {
                ApplyClientDataChange(aChanges.GetItem(i), true);
            }
        }

        private void HandleClientInsert(CSocketsMessage _rMsg)
        {
        }

        private void HandleClientDataChange(CSocketsMessage _rMsg)
        {
            ClientDataChange aChange = new ClientDataChange(_rMsg);
            ApplyClientDataChange(aChange, true);
        }

        /// <summary>
        /// Shows an alert chosen by the message's int value: 1 gives one message, 2 and 3 share
        /// another, and other values show nothing.
        /// </summary>
        private void HandleAlert(CSocketsMessage _rMsg)
        {
            switch (_rMsg.GetIntVal())
            {
                case 1:
                    {
                        m_alertListener.Alert(Messages.Mess("E30_MSG_PWD_PROFFILE_EMPTY"));
                        break;
                    }
                case 2:
                case 3:
                    {
                        m_alertListener.Alert(Messages.Mess("E30_MSG_PWD_PROFFILE_SIZE"));
                        break;
                    }
            }
        }

        /// <summary>
        /// Each ping ack is answered with a new PING from us to the ack's sender.
        /// </summary>
        private void HandlePingAck(CSocketsMessage _rMsg)
        {
            CSocketsMessage sm = new CSocketsMessage(SocketsMessageType.PING);
            sm.Address(GetNId(), _rMsg.GetIdSender());
            Send(sm);
        }

        private void HandlePing(CSocketsMessage _rMsg)
        {
        }

        private void HandleAckAck(CSocketsMessage _rMsg)
        {
        }

        private void HandleStreamInfo(CSocketsMessage _rMsg)
        {
            _rMsg.GetUserType();
        }

        private void HandleStreamStart(CSocketsMessage _rMsg)
        {
            _rMsg.GetUserType();
        }

        private void HandleStreamStop(CSocketsMessage _rMsg)
        {
            _rMsg.GetUserType();
        }

        /// <summary>
        /// Answers a media player status request. The URL is read with a limit argument of 1000,
        /// and the reply holds the URL, our UID, the watch flag and an int 0, in that order, sent
        /// from us to 1.
        /// </summary>
        private void HandleMediaPlayerRequest(CSocketsMessage _rMsg)
        {
            if (_rMsg.GetUserType() == (short)UserDataMsgType.REQUEST_MEDIAPLAYERSTATUS)
            {
                DataBuffer pBuf = _rMsg.GetPDataBuf();
                pBuf.Rewind();
                string strURL = "";
                pBuf.ReadString(ref strURL, 1000);

                // This flag is false on every path, so the reply always says watching is not
                // allowed.
                bool bAllowToWatch = false;
                UserDataMessage aMsg = new UserDataMessage(UserDataMsgType.MEDIAPLAYERSTATUS);

                DataBuffer pReplyBuf = aMsg.GetPDataBuf();
                pReplyBuf.WriteString(strURL);
                pReplyBuf.WriteString(GetPLocalPlayer().m_aData.UID);
                pReplyBuf.WriteBool(bAllowToWatch);
                pReplyBuf.WriteInt(0);
                aMsg.Address(GetNId(), 1);
                Send(aMsg);
            }
        }

        /// <summary>
        /// Reads the ducat amount, a second int and the URL, in that order. The reply holds the
        /// allow flag, the URL and the ducat amount, in that order, which differs from the request.
        /// </summary>
        private void HandleLivestreamDucatsRequest(CSocketsMessage _rMsg)
        {
            if (_rMsg.GetUserType() == (short)UserDataMsgType.REQUEST_LIVESTREAM_DUCATS)
            {
                DataBuffer pBuf = _rMsg.GetPDataBuf();
                pBuf.Rewind();
                int nDucats = pBuf.ReadInt();
                int nNew = pBuf.ReadInt();
                string strURL = "";
                pBuf.ReadString(ref strURL, 1000);

                bool bAllowToWatch = false;

                UserDataMessage aMsg = new UserDataMessage(UserDataMsgType.ANSWER_LIVESTREAM_DUCATS);
                DataBuffer pReplyBuf = aMsg.GetPDataBuf();

                pReplyBuf.WriteBool(bAllowToWatch);
                pReplyBuf.WriteString(strURL);
                pReplyBuf.WriteInt(nDucats);
                aMsg.Address(GetNId(), 1);
                Send(aMsg);
            }
        }

        /// <summary>
        /// The answer holds the URL, an allowed flag and a ducat count. When allowed, the count is
        /// placed between two message texts in the alert; otherwise a fixed message is shown.
        /// </summary>
        private void HandleLivestreamDucatsAnswer(CSocketsMessage _rMsg)
        {
            if (_rMsg.GetUserType() == (short)UserDataMsgType.LIVESTREAM_DUCATS_RESULT)
            {
                DataBuffer pBuf = _rMsg.GetPDataBuf();
                pBuf.Rewind();
                string strURL = "";
                pBuf.ReadString(ref strURL, 1000);

                bool bAllowed = pBuf.ReadBool();
                int nDucats = pBuf.ReadInt();
                if (bAllowed)
                {
                    m_alertListener.Alert(Messages.Mess("E30_MSG_FOLLOW_STADIUM_ASK1") + " " + nDucats + " " + Messages.Mess("E30_MSG_FOLLOW_STADIUM_ASK2"));
                }
                else
                {
                    m_alertListener.Alert(Messages.Mess("E30_MSG_FOLLOW_STADIUM_ASK3"));
                }
            }
        }

        private void HandleEvaluationProfile(CSocketsMessage _rMsg)
        {
            EvaluationProfile eval = new EvaluationProfile();

            DataBuffer pBuf = _rMsg.GetPDataBuf();
            pBuf.Rewind();
            eval.ReadFromDataBuffer(pBuf);
        }

        /// <summary>
        /// Duplicates are not checked: a game already listed is added again before the list is
        /// sorted.
        /// </summary>
        private void AddGame(ClientGameItem _pGame)
        {
            m_Games.Add(_pGame);

            SortAccordingToNumberOfWatchers(m_Games);

            GamesChangedDelegates?.Invoke(this);
        }

        /// <summary>
        /// b minus a orders by watchers, highest first. Example: games with 3, 10 and 7 watchers
        /// end up as 10, 7, 3. List.Sort is not stable, so games with equal counts may change
        /// places.
        /// </summary>
        private static void SortAccordingToNumberOfWatchers(List<ClientGameItem> _games)
        {
            _games.Sort((ClientGameItem a, ClientGameItem b) => { return b.m_nWatchers - a.m_nWatchers; });
        }

        /// <summary>
        /// Removes every game with the given id and raises GamesChanged even when none matched.
        /// </summary>
        private void RemoveGame(ClientGameItem _pGame)
        {
            m_Games.RemoveAll((ClientGameItem pItm) => { return pItm.Id == _pGame.Id; });
            GamesChangedDelegates?.Invoke(this);
        }

        /// <summary>
        /// Filters the challenge list against the formula just set, then raises ChallengesChanged
        /// whether or not anything was removed.
        /// </summary>
        private void FilterChallenges()
        {
            int i = 0;
            while (i < m_Challenges.Count)
            {
                if (m_Challenges[i].eType != 1)
                {
                    int eType = m_Challenges[i].eType;
                    if (eType != CHListItemType.OutgoingChall)
                    {
                        // Items of type 1, OutgoingChall and Challenged are always kept. Any other type is removed when
                        // it no longer passes IsChallengeAcceptable. The i-- balances the i++
                        // below, so the item that slides into the freed slot is checked too.
                        if (eType != CHListItemType.Challenged && !IsChallengeAcceptable(m_Challenges[i]))
                        {
                            m_Challenges.RemoveAt(i);
                            i--;
                        }
                    }
                }
                i++;
            }
            ChallengesChangedDelegates?.Invoke(this);
        }

        /// <summary>
        /// Stores the formula on the local player in every case. Guests neither send it nor filter
        /// their challenges.
        /// </summary>
        public void EnactFormula(ChallengeFormula _rFormula)
        {
            GetChessLocalPlayerItem().m_aPlayingMode.m_aFormulaHuman = _rFormula;
            if (!IsGuest())
            {
                SendFormula(_rFormula);
                FilterChallenges();
            }
        }

        /// <summary>
        /// A null formula is ignored. Otherwise it is sent from us to 1 and m_FormulaOut is set.
        /// </summary>
        private void SendFormula(ChallengeFormula _rFormula)
        {
            if (_rFormula != null)
            {
                CSocketsMessage aMsg = _rFormula.GetSocketsMessage();
                aMsg.Address(GetNId(), 1);
                Send(aMsg);
                m_FormulaOut = true;
            }
        }

        /// <summary>
        /// Index of the challenge with both ids, or -1.
        /// </summary>
        private int FindChallengeIndex(int _nChallengerId, int _nChallengedId)
        {
            return m_Challenges.FindIndex((ChallengeItem pItem) => pItem.ChallengerId == _nChallengerId && pItem.ToBeChallengedId == _nChallengedId);
        }

        /// <summary>
        /// Sends a new challenge or seek. A copy is filled with our rating, a prepared formula,
        /// rating type, group and our id, and it is added to or replaces the matching list entry
        /// before being sent to its receiver.
        /// </summary>
        public void SendNewChallenge(ChallengeItem _chllng)
        {
            // The title is written to the caller's item before it is copied, so both the item
            // passed in and the copy carry our UID.
            _chllng.Title = base.UID;
            var _cllngCpy = new ChallengeItem(_chllng);
            Logger.Debug("ChessLobbyManager", $"Sending New Challenge");

            int nChallengerId = _chllng.ChallengerId;
            int nChallengedId = _chllng.ToBeChallengedId;
            // The lookup uses the ids of the item passed in, before ChallengerId is set to our
            // network id below. An entry with both ids matching is replaced; otherwise the copy is
            // appended.
            int nPos = FindChallengeIndex(nChallengerId, nChallengedId);

            _cllngCpy.SetEloRating(LocalRating);

            // The formula is cloned, so that PrepareFor adjusts only the copy sent with this
            // challenge, not the stored human formula.
            ChallengeFormula aHF = HumanFormula.Clone();

            if (aHF.Activated)
            {
                aHF.PrepareFor(_cllngCpy, LocalRating);

                _cllngCpy.SetFormula(aHF);
            }

            LocalChessPlayerItem pLocalPlayer = base.LocalPlayer as LocalChessPlayerItem;

            // Centaur play rates as CENTAUR. A computer player takes the engine rating type of the
            // group's game type, and anyone else the human rating type from the clock parameters
            // of the item passed in.
            if (pLocalPlayer.m_aPlayingMode.m_eMode == ServerPlayingModeType.SPM_CENTAUR_PLAYER)
            {
                _cllngCpy.SetRatingType(RatingType.CENTAUR);
            }
            else
            {
                ServerPlayingMode pMode = pLocalPlayer.m_aPlayingMode;
                if (pMode.m_eMode == ServerPlayingModeType.SPM_COMPUTER_PLAYER)
                {
                    _cllngCpy.SetRatingType(_cllngCpy.ClockParams.GetEngineRatingType(GetGameType()));
                }
                else
                {
                    _cllngCpy.SetRatingType(_chllng.ClockParams.GetHumanRatingType(Group.m_eGameType));
                }
            }

            _cllngCpy.SetGroupId(Group.m_nId);

            _cllngCpy.ChallengerId = GetNId();
            if (nPos < 0)
            {
                m_Challenges.Add(_cllngCpy);
            }
            else
            {
                m_Challenges[nPos] = _cllngCpy;
            }
            ChallengesChangedDelegates?.Invoke(this);

            // The list is updated and ChallengesChanged raised before the send, so the UI shows
            // the challenge at once.
            Send(_cllngCpy, _cllngCpy.ToBeChallengedId);
        }

        /// <summary>
        /// Returns true when the incoming challenge mirrors one of ours and was answered straight
        /// away: its status is set to 2, it is sent back to its challenger and it is not stored. A
        /// challenger already in the list skips this check and returns false.
        /// </summary>
        private bool AnswerMirrorChallenge(ChallengeItem _pItem)
        {
            if (GetByChallengerId(_pItem.ChallengerId) != null)
            {
                return false;
            }

            if (MatchesOutgoingChallenge(_pItem))
            {
                _pItem.SetStatus(2);
                Send(_pItem, _pItem.ChallengerId);
                return true;
            }

            return false;
        }

        public LocalChessPlayerItem GetPLocalPlayer()
        {
            return base.LocalPlayer as LocalChessPlayerItem;
        }

        /// <summary>
        /// Assigning to a CSocketsMessage variable selects the Send(CSocketsMessage) overload, so
        /// this method does not call itself.
        /// </summary>
        public void Send(UserDataMessage _rMsg)
        {
            CSocketsMessage cmsg = _rMsg;
            Send(cmsg);
        }

        /// <summary>
        /// Asks the server to follow a player. The message carries the current group id and the
        /// target id, and 0 switches to the best game. Following ourselves is ignored.
        /// </summary>
        public void FollowPlayer(int _nId)
        {
            if (_nId != GetNId())
            {
                UserDataMessage aMsg = new UserDataMessage(UserDataMsgType.FOLLOW);
                aMsg.SetIntVal(this.Group.m_nId);
                aMsg.WriteSingleValue(_nId);
                aMsg.Address(GetNId(), 1);
                Send(aMsg);
                // Only a real target is named and announced in chat; for 0 the stored text is
                // composed from message resources.
                if (_nId != 0)
                {
                    m_strFollowedPlayerName = GetUserNameById(_nId);
                    ClientChatData chat_To_Be_Followed = new ClientChatData(Messages.Mess("E30_MSG_FOLLOis_ON") + ' ' + m_strFollowedPlayerName);
                    LogIntoChat(chat_To_Be_Followed.GetMsg(), COLOR.COL_WHITE);
                }
                else
                {
                    m_strFollowedPlayerName = Messages.Mess("E30_REGION_BEST") + " (" + Messages.Mess("E30_MSG_FOLLOwing_off");
                }
            }
        }

        public void ViewBestGame()
        {
            FollowPlayer(0);
        }

        /// <summary>
        /// Spends applause points locally before sending. Example: with 5 points, an evaluation of
        /// 3 applause is sent and leaves 2, while one of 6 returns false and sends nothing.
        /// </summary>
        public bool SendEvaluation(PlayerEvaluation _rEval)
        {
            if (CheckEvaluationFeedback(_pDailyResources, _rEval))
            {
                AwardEvaluationFeedback(_pDailyResources, _rEval);
                base.Send(_rEval, 1);
                return true;
            }
            return false;
        }

        private static bool CheckEvaluationFeedback(DailyResources _resources, PlayerEvaluation _rEval)
        {
            return _resources.ApplausePoints >= _rEval.NGameApplause;
        }

        private static void AwardEvaluationFeedback(DailyResources _resources, PlayerEvaluation _rEval)
        {
            _resources.ApplausePoints -= _rEval.NGameApplause;
        }

        /// <summary>
        /// Sends only the flags part of our current status.
        /// </summary>
        private void SendFlags()
        {
            SendLocalPlayerDataChange(new ClientDataChange(myChessLobbyPlayerStatus().GetFlags()));
        }

        public LocalChessPlayerItem GetChessLocalPlayerItem()
        {
            return base.LocalPlayer as LocalChessPlayerItem;
        }

        public override void CreateLocalPlayer()
        {
            base.LocalPlayer = new LocalChessPlayerItem();
        }

        public LobbyClientConnection GetLobbyClientConnection()
        {
            return m_pConnection;
        }

        /// <summary>
        /// After a reconnect the group has to be chosen again; SelectInitialGroup either asks for
        /// groups or selects the current one.
        /// </summary>
        public override void HandleReconnectMsg(CSocketsMessage _rMsg)
        {
            LogIntoChat(Messages.Mess("E30_MSG_SVR_RECONNECTION_ON"));
            SelectInitialGroup();
        }

        /// <summary>
        /// The new item takes over the old one's id before replacing it, and is then bound to the
        /// authentication data.
        /// </summary>
        public void SetPlayerItem(LocalChessPlayerItem _rLpi)
        {
            _rLpi.Id = base.LocalPlayer.Id;
            base.LocalPlayer = _rLpi;
            (LocalPlayer as LocalChessPlayerItem).SetAuthenticationData(m_pAuthenticationData);
        }

        public void HandlePersonalData(CSocketsMessage _rMsg)
        {
            DataBuffer aDataBuffer = _rMsg.GetPDataBuf();
            aDataBuffer.Rewind();
            PersonalData aData = new PersonalData();
            aData.ReadFromDataBuffer(aDataBuffer);
        }

        /// <summary>
        /// Reports our current status code with 0x80 added.
        /// </summary>
        public override void CheckIdleStatus()
        {
            SendLocalPlayerDataChange(new ClientDataChange((int)myChessLobbyPlayerStatus().GetCode() | 0x80));
        }

        public void HandlePaymentsAccountData(CSocketsMessage _rMsg)
        {
        }

        /// <summary>
        /// The timer is disposed first, so no expiry pass is started while the lists are cleared
        /// and the base logs out.
        /// </summary>
        public override void LogOut()
        {
            Logger.Debug("ChessLobbyManager", "Logging Out");
            if (_pTimer != null)
            {
                _pTimer.Dispose();
                _pTimer = null;
            }
            m_Games.Clear();
            m_Players.Clear();
            m_Challenges.Clear();
            base.LogOut();
        }

        /// <summary>
        /// These return the live lists, not copies; callers see later changes and must not keep
        /// changing them behind the events.
        /// </summary>
        public List<ChallengeItem> Challenges { get { return m_Challenges; } }
        public List<ClientGameItem> Games { get { return m_Games; } }
        public LWSessionManager SessionManager { get { return _pLWSessionManager; } }

        /// <summary>
        /// Subscribing swaps in a combined delegate with Interlocked.CompareExchange and retries
        /// when another thread changed the field between the read and the swap, so concurrent adds
        /// or removes are not lost.
        /// </summary>
        public event ChessLobbyEventHandler OnChallengesChanged
        {
            add
            {
                ChessLobbyEventHandler current = ChallengesChangedDelegates;
                ChessLobbyEventHandler expected;
                do
                {
                    expected = current;
                    ChessLobbyEventHandler updated = (ChessLobbyEventHandler)Delegate.Combine(expected, value);
                    current = Interlocked.CompareExchange<ChessLobbyEventHandler>(ref ChallengesChangedDelegates, updated, expected);
                }
                while (current != expected);
            }
            remove
            {
                ChessLobbyEventHandler current = ChallengesChangedDelegates;
                ChessLobbyEventHandler expected;
                do
                {
                    expected = current;
                    ChessLobbyEventHandler updated = (ChessLobbyEventHandler)Delegate.Remove(expected, value);
                    current = Interlocked.CompareExchange<ChessLobbyEventHandler>(ref ChallengesChangedDelegates, updated, expected);
                }
                while (current != expected);
            }
        }

        /// <summary>
        /// Unlike the events around it, these accessors use plain += and -= on the field.
        /// </summary>
        public event ChessLobbyEventHandler OnPlayersChanged
        {
            add { PlayersChangedDelegates += value; }
            remove { PlayersChangedDelegates -= value; }
        }

        public event GameListReceived OnGameListReceived
        {
            add { GameListReceivedDelegates += value; }
            remove { GameListReceivedDelegates -= value; }
        }

        public event ChessLobbyEventHandler OnGamesChanged
        {
            add
            {
                ChessLobbyEventHandler current = GamesChangedDelegates;
                ChessLobbyEventHandler expected;
                do
                {
                    expected = current;
                    ChessLobbyEventHandler updated = (ChessLobbyEventHandler)Delegate.Combine(expected, value);
                    current = Interlocked.CompareExchange<ChessLobbyEventHandler>(ref GamesChangedDelegates, updated, expected);
                }
                while (current != expected);
            }
            remove
            {
                ChessLobbyEventHandler current = GamesChangedDelegates;
                ChessLobbyEventHandler expected;
                do
                {
                    expected = current;
                    ChessLobbyEventHandler updated = (ChessLobbyEventHandler)Delegate.Remove(expected, value);
                    current = Interlocked.CompareExchange<ChessLobbyEventHandler>(ref GamesChangedDelegates, updated, expected);
                }
                while (current != expected);
            }
        }
        public event ChatHandler OnChat
        {
            add
            {
                ChatHandler current = ChatDelegates;
                ChatHandler expected;
                do
                {
                    expected = current;
                    ChatHandler updated = (ChatHandler)Delegate.Combine(expected, value);
                    current = Interlocked.CompareExchange<ChatHandler>(ref ChatDelegates, updated, expected);
                }
                while (current != expected);
            }
            remove
            {
                ChatHandler current = ChatDelegates;
                ChatHandler expected;
                do
                {
                    expected = current;
                    ChatHandler updated = (ChatHandler)Delegate.Remove(expected, value);
                    current = Interlocked.CompareExchange<ChatHandler>(ref ChatDelegates, updated, expected);
                }
                while (current != expected);
            }
        }
        public event FollowedGameHandler OnFollowedGame
        {
            add
            {
                FollowedGameHandler current = GameFollowedDelegates;
                FollowedGameHandler expected;
                do
                {
                    expected = current;
                    FollowedGameHandler updated = (FollowedGameHandler)Delegate.Combine(expected, value);
                    current = Interlocked.CompareExchange<FollowedGameHandler>(ref GameFollowedDelegates, updated, expected);
                }
                while (current != expected);
            }
            remove
            {
                FollowedGameHandler current = GameFollowedDelegates;
                FollowedGameHandler expected;
                do
                {
                    expected = current;
                    FollowedGameHandler updated = (FollowedGameHandler)Delegate.Remove(expected, value);
                    current = Interlocked.CompareExchange<FollowedGameHandler>(ref GameFollowedDelegates, updated, expected);
                }
                while (current != expected);
            }
        }

        /// <summary>
        /// Sends STOPFOLLOW with a value of 0 to 1; m_strFollowedPlayerName is left as it is.
        /// </summary>
        public void StopFollow()
        {
            base.Send(new SimpleMessage(UserDataMsgType.STOPFOLLOW, 0), 1);
        }

        public ILobbyEvents Events
        {
            set { m_events = value; }
        }

        /// <summary>
        /// Reads and writes the human formula on the local player's playing mode. Assigning goes
        /// through EnactFormula, so it also sends the formula and filters challenges for
        /// non-guests.
        /// </summary>
        public ChallengeFormula HumanFormula
        {
            get { return GetChessLocalPlayerItem().m_aPlayingMode.m_aFormulaHuman; }

            set { EnactFormula(value); }
        }

        /// <summary>
        /// Read from the local player's data each time; HandleNewElo writes new values through this
        /// property.
        /// </summary>
        public EloRating LocalRating
        {
            get { return GetChessLocalPlayerItem().GetChessCBPlayerData().m_aEloRating; }
        }

        public event EventHandler<EloChangeArgs> OnEloChanged
        {
            add
            {
                EventHandler<EloChangeArgs> current = EloChangedDelegates;
                EventHandler<EloChangeArgs> expected;
                do
                {
                    expected = current;
                    EventHandler<EloChangeArgs> updated = (EventHandler<EloChangeArgs>)Delegate.Combine(expected, value);
                    current = Interlocked.CompareExchange<EventHandler<EloChangeArgs>>(ref EloChangedDelegates, updated, expected);
                }
                while (current != expected);
            }
            remove
            {
                EventHandler<EloChangeArgs> current = EloChangedDelegates;
                EventHandler<EloChangeArgs> expected;
                do
                {
                    expected = current;
                    EventHandler<EloChangeArgs> updated = (EventHandler<EloChangeArgs>)Delegate.Remove(expected, value);
                    current = Interlocked.CompareExchange<EventHandler<EloChangeArgs>>(ref EloChangedDelegates, updated, expected);
                }
                while (current != expected);
            }
        }

        /// <summary>
        /// A seek counts as ours when its challenger id equals our network id.
        /// </summary>
        private bool IsOwnSeek(ChallengeItem _pItem)
        {
            return _pItem.ChallengerId == GetNId() && _pItem.IsSeek;
        }
    }
}
