namespace FrameWork {
    // Naming convention: XXX_Y
    // XXX ... recipient
    // Y   ... sender
    public enum SocketsMessageType {
        /// <summary>
        /// Values travel on the wire as numbers, so an existing member must never be renumbered;
        /// add new codes only in the free ranges listed further down.
        /// </summary>
        UNKNOWN = 0x00,
        AREYOUALIVE = 10,              /* Data:         <void>                   */
        IAMALIVE = 11,                 /* Data:         <Nothing>                */
        QUERY_SERVERALIVE = 12,        /* Query:        <void>                   */
        SERVER_ISALIVE = 13,           /* Answer:       <TimeSpan>               */
        YOURID = 14,                   /* Answer:       <YourIdData>             */
        LOGON = 15,                    /* Data:         <LogonRequest>           */
        LOGOFF = 16,                   /* Data:         <Nothing>                */
        INVALIDPASSWORD = 17,          /* Data:         <Nothing>                */
        NEWACCOUNT = 18,               /* Input:        <Nothing>                */
        NEWACCOUNTDATA = 19,           /* Data:         <NewAccount>             */
        PASSWORD_CHANGE = 20,          /* Data:         <NewPassword>            */
        REQUESTCLIENTDATA = 21,        /* Query:        <namestype>              */
        CLIENTDATA = 22,               /* Answer:       <clientdata>             */
        ALREADYLOGGEDON = 23,          /* Data:         <Nothing>                */
        LOCKOUT = 24,                  /* Data:         <Nothing>                */
        RECONNECT_OK = 25,             /* Answer:       <void>                   */
        REDIRECT = 26,                 /* Data:         <redirection url string> */
        FORCE_LOGOFF = 27,             /* Data:         <Nothing>                */
        QUERY_UPDATE = 28,             /* Answer:       <void>                   */
        UPDATE_INFO = 29,              /* Answer:       <VersionInfo>            */
        GUIDDISABLED = 30,             /* Data:         <Nothing>                */
        CLIENTPING = 31,               /* Query:        <void>                   */
        CLIENTECHO = 32,               /* Answer:       <void>                   */
        ACCOUNTEXPIRED = 33,           /* Data:         <Nothing>                */
        ACCOUNTEXPIRES_SOON = 34,      /* Data:         <Nothing>                */
        PINGFAILED = 35,               /* Data:         <Nothing>                */
        REQUESTSERIALID = 36,          /* REQUEST:      <Nothing>                */
        SERIALIDDATA = 37,             /* RESPONSE      <Nothing>                */
        SERIALIDANSWER = 38,           /* RESPONSE      <Nothing>                */
        QUERY_PLAYERONLINE = 39,       /* Data:         <RequestPlayerOnline>    */
        REQUEST_STATISTICS = 40,       /* Request:      <Nothing>                */
        STATISTICSDATA = 41,           /* Data:         <StatisticsData>         */
        ACCESS_DENIED = 42,            /* Data:         <Nothing>                */
        /// <summary>
        /// This and the following unnumbered members take 43 to 48 from their position after
        /// ACCESS_DENIED = 42; inserting a member above them shifts every code after it.
        /// </summary>
        REQUESTSERIALCONVERSION,       /* Data:         <NewSerialConversionKey                        */
        REQUESTSERIALCONVERSION_ANSWER,/* Data:         <NewSerialConversionAnswer                     */
        SOCKMSG_YOUR_LOGINTOKEN,       /* Data:         <YourLoginToken>                               */
        SOCKMSG_LOGIN_FROM_OTHER_MACHINE,/* Data:         <Nothing>                       */
        SOCKMSG_KICKED_OUT_OTHER_MACHINE,/* Data:         <Nothing>                       */
        /// <summary>
        /// Last implicit value is 48, which stays below the explicit 50 of REQUESTPEERCONNECT;
        /// adding two more members here would collide with it.
        /// </summary>
        SOCKMSG_IDLE_CLIENT_LOGOFF,    /* Data:         <Nothing>                                      */

        /* P2P CONNECT - REQUESTS */
        REQUESTPEERCONNECT = 50,      /* Query:        <Connection Machine ID [Fts.Guid]>              */
        REQUESTPEERLISTEN = 51,       /* Query:        <Nothing>                                       */
        REQUESTNETMEETINGCONNECT = 52,/* Query:        <Connection Machine ID [Fts.Guid]>              */
        REQUESTNETMEETINGLISTEN = 53, /* Query:        <Nothing>                                       */
        REQUESTAUDIOPEERCONNECT = 54, /* Query:        <Connection Machine ID [Fts.Guid]>              */
        REQUESTAUDIOPEERLISTEN = 55,  /* Query:        <Nothing>                                       */
        REQUESTVIDEOPEERCONNECT = 56, /* Query:        <Connection Machine ID [Fts.Guid]>              */
        REQUESTVIDEOPEERLISTEN = 57,  /* Query:        <Nothing>                                       */

        /// <summary>
        /// One-time requests use 70 to 72, so 58 to 69 stay unused between the P2P block and this
        /// one.
        /// </summary>
        ONETIME_REQUEST = 70,     /* Data          <serializable_request_class> }                      */
        ONETIME_RESPONSE = 71,    /* Data:         <serialized_response> or <OneTimeRequestFailed>}    */
        ONETIME_CLOSE = 72,       /* One time requests are automatically closed by server */

        /* Authorization */
        CLIENT_AUTHORIZE = 90,
        /// <summary>
        /// Implicit values run 91 to 95 from CLIENT_AUTHORIZE = 90, ending before ADDCLIENTS = 100.
        /// </summary>
        AUTHORIZE_RESPONSE,       /* The opcode follows with Data=<AuthorizationMessage>                 */
        CLIENT_POSTACTIVITY,
        POSTACTIVITY_RESPONSE,
        CLIENT_GETACTIVITY,       /* Client requests the recent public activity from server              */
        GETACTIVITY_RESPONSE,     /* The opcode follows with Data=<HistoryQuery> result                  */

        /* SocketsMessageType.ADDCLIENTS */
        ADDCLIENTS = 100,                  /* Lists Command:  Adds  <ClientDataEx>                        */
        REMOVECLIENTS = 101,               /* Lists Command:  Removes <Machine ID [Fts.Guid] List>        */
        CLIENTLIST = 102,                  /* Lists Command:  Clears client list                          */
        CLIENTDATACHANGE = 103,            /* Lists Command:  Overwrites <ClientDataEx>                   */
        CLIENTDATACHANGELIST = 104,        /* Lists Command:  Overwrites <List<ClientDataEx>>             */
        /// <summary>
        /// Codes 99 to 108 form one contiguous list-maintenance block.
        /// </summary>
        LISTUPDATECHANGE=105,
        SESSIONSTATUSCHANGELIST=106,
        REQUEST_CLIENTLIST = 107,          /* Query: Requests list of logged in persons                   */
        LISTFRAGMENT_RECEIVED = 108,       /* Reply: Will be sent after LISTAPPEND data was received      */

        REQUESTGROUPS = 110,               /* Data: Contains Group ID [Fts.Guid]                          */
        CHANGEGROUP = 111,                 /* Data: Contains Group ID [Fts.Guid]                          */
        FORCEJOINGROUP = 112,              /* Data: Contains Group ID [Fts.Guid]                          */
        GROUPDATA = 113,                   /* Data: Contains Group Information <ClientGroupData>         */
        GROUPSTATUSCHANGE = 114,           /* Data: Contains Group ID [Fts.Guid]                          */
        STOREGROUPHTML = 115,              /* Data: Contains [StoreGroupHtmlEntry]                        */
        GROUPHTMLCHANGED = 116,
        REFRESHALLGROUPSTATUS = 117,
        REQUESTPARENTGROUPS = 118,
        ADDGROUPBROADCASTURLS = 119,
        GROUPBROADCASTURLS_CHANGED = 120,  /* Group was added to account, changed or show state was changed*/
        REMOVEGROUPBROADCASTURLS = 121,
        UPLOADGROUPSTILLPICTURE = 122,
        GROUPSTILLPICTURECHANGED = 123,
        REQUESTGROUPBROADCASTURLS = 124,
        ADDGAMEBROADCASTURL = 125,
        DELETEGAMEBROADCASTURL = 126,
        STOREGROUPHTMLLIST = 127,
        SETGROUPFIXEDURL = 128,

        GETPICTURE = 130,
        /// <summary>
        /// SETPICTURE takes 131 from GETPICTURE; the channel block restarts at 140 so picture codes
        /// can grow to 139.
        /// </summary>
        SETPICTURE,
        CHANNELSTATUSCHANGE=140,
        /// <summary>
        /// CHANNELDATA through REQUESTSINGLECHANNEL take 141 to 149 implicitly, ending just before
        /// SEARCH_FRIENDS = 150; a tenth member here would clash.
        /// </summary>
        CHANNELDATA,
        REQUESTCHANNELS,
        JOINCHANNEL,
        LEAVECHANNEL,
        REFRESHALLCHANNELSTATUS,
        GETMEMBERSOFCHANNEL,
        CHANNELMEMBERS,
        CREATECHANNEL,
        REQUESTSINGLECHANNEL,

        SEARCH_FRIENDS = 150,              /* Data: Seach string                                          */
        /// <summary>
        /// FRIENDS_ONLINE is implicitly 151, matching the explicit 152 that follows.
        /// </summary>
        FRIENDS_ONLINE,                    /* Data: Answer - StringList of users online                   */
        IGNORELIST =152,                      /* Data: Answer - StringList of users that you ignore                   */
        RANKINFO =153,
        SEARCH_RANKED_PLAYERS=154,         /* Data: Search String optionalplace                           */
        RANKED_PLAYERS=155,

        /* Messages */
        POSTMESSAGE = 175,       /* Data:         Post Message to another user */
        ACKPOSTMESSAGE = 176,    /* Data:         Ack Message */
        CHECKFORMESSAGES = 177,  /* Data:         Post Message to another user */

        REQUEST_PERSONALDATA = 200,   /* Data:         Query personal data */
        PERSONALDATA = 201,           /* Data:         Post personal data */
        INFO = 202,		      /* Data:  Server info message */
        RESET_CACHES = 203,           /* Data:  optional Nationcode of nations to be purged, or empty for all */
        RESET_SERIAL = 204,           /* Data:  Reset Serial asking */

        /* Personal Server stuff - calendar */
        EVENTCALENDAR = 230,          /* Data:         Query all event actions*/

        /* Admin requests */
        REQUEST_ADMINSTATUS = 400,
        /// <summary>
        /// Implicit values run 401 to 407, so this admin block may grow up to 409 before meeting
        /// REQUEST_ADMINGREETING = 410.
        /// </summary>
        GRANT_ADMINSTATUS,
        REQUEST_ADMINUSERDATA,
        ADMINUSERDATA,
        PUT_ADMINUSERDATA,
        ADMIN_KICKOUT,
        GRANT_SERIALNUMBER_DIALOG,
        REQUEST_SERIALNUMBER_DIALOG,

        REQUEST_ADMINGREETING = 410,    /* Administrator asks for the greeting screen data             */
        /// <summary>
        /// Implicit members run 411 to 429, just filling the range before REQUEST_ADMIN_ACCOUNTANCE
        /// = 430.
        /// </summary>
        ADMINGREETINGDATA,              /* Data send to admin                                          */
        PUT_ADMINGREETINGDATA,          /* Updated data send back to server                            */
        REQUEST_ADMINSTATISTICS,        /* Administrator asks for the latest stats screen data         */
        ADMINSTATISTICSDATA,            /* Stats data send to admin                                    */
        REQUEST_ADMINPOSTSERVERMESSAGE, /* Request to get queue length and current voice msg status           */
        ADMINPOSTSERVERMESSAGEDATA,     /* Admin POSTSERVERMESSAGE Data send to admin                         */
        PUT_ADMINPOSTSERVERMESSAGEDATA, /* Server consumed a server message or added one. Send changed data   */
        REQUEST_ADMINGENERATESERIALNUMBER, /* Admin GenerateSerialNumber dialog data request                  */
        ADMINGENERATESERIALNUMBERDATA,     /* Admin GenerateSerialNumber data send to admin                   */
        PUT_ADMINGENERATESERIALNUMBERDATA, /* Admin GenerateSerialNumber data send back to server (to add a new serial)   */
        ADMIN_REQUEST_SAMEGUIDLIST,        /* Admin requests a list of current GUID users */
        ADMIN_SAMEGUIDLIST,
        ADMIN_LOCKGUID,                    /* Admin locks out a guid */
        ADMIN_LOCKIP,                      /* Admin locks out an ip */
        ADMIN_REQUEST_SAMEIPLIST,          /* Admin requests a list of current IP users */
        ADMIN_SAMEIPLIST,
        PUT_ADMINSERIALNUMBERENABLEDISABLE,/* change administrative status of a serial */
        PUT_ADMINA3SERIALNUMBERENABLEDISABLE, /* change administrative Analysis3 status of a serial */

        /* Admin - Accountancy Bookkeeping  */
        REQUEST_ADMIN_ACCOUNTANCE = 430,
        /// <summary>
        /// Implicit members count up from 430 to 452; REQUEST_HELPER_USERDIALOG is pinned at 453 to
        /// continue that sequence, so inserting a member above it creates a duplicate value.
        /// </summary>
        GRANT_ADMIN_ACCOUNTANCE,
        REQUEST_ADMIN_ACCOUNTANCE_DATA,  /* Request a list of account entries for a given month */
        ADMIN_ACCOUNTANCE_DATA,
        ADMIN_ACCOUNTANCE_BOOKING,
        ADMIN_ACCOUNTANCE_JOURNALREQUEST,
        REQUEST_ADMIN_USERDIALOG,
        GRANT_ADMIN_USERDIALOG,
        REQUEST_SYSOP_USERDIALOG,        /* request userdata for changing password */
        GRANT_SYSOP_USERDIALOG,
        REQUEST_ADMIN_SERIALINFODIALOG,
        GRANT_ADMIN_SERIALINFODIALOG,
        PUT_ADMINSERIALNUMBERINFO,
        ADMIN_SERIALINFODATA,
        REQUEST_ADMIN_CALENDAR,
        GRANT_ADMIN_CALENDAR,
        REQUEST_ADMINBROADCASTDATA,
        GRANT_ADMIN_BROADCASTDATA,
        GET_ADMINBROADCASTDATA,
        PUT_ADMINBROADCASTDATA,
        ADMIN_EXTENDSUBSCRIPTION, /* Data: <extend_subscription> */
        PUT_ADMINA3SERIALNUMBERINFO,
        ADMIN_A3SERIALINFODATA,
        REQUEST_HELPER_USERDIALOG = 453,     /* request userdata for helper */
        GRANT_HELPER_USERDIALOG = 454,
        REQUEST_HELPERUSERDATA = 455,
        PUT_ADMINA3SERIALNUMBERRESETUSAGECOUNT = 456,
        ADMINA3SERIALNUMBERRESETUSAGECOUNT_REPLY = 457,

        /* Skype-ID relevant messages */
        SET_SKYPEID = 458,                      /* Data: <ClientSkypeID>          */
        SET_SKYPEID_REPLY = 459,                /* Data: <Nothing>                */
        GET_SKYPEID = 460,                      /* Data: <ClientSkypeID>          */
        GET_SKYPEID_REPLY = 461,                /* Data: <BroadcastInfo array>    */

        /* NetworkCmd Test #1 */
        REGISTER_FOR_NOTIFICATION=462,           /* sender registers for a class of MessageIDs */
        REGISTER_FOR_NOTIFICATION_REPLY = 463,
        GETACTIVEHLSSTREAMS =464,
        GETACTIVEHLSSTREAMS_REPLY =465,
        GETGEOLEADERBOARD=466,
        GETGEOLEADERBOARD_REPLY=467,
        GETFRIENDSLEADERBOARD=468,
        GETFRIENDSLEADERBOARD_REPLY=469,
        RELAYFRIENDSMESSAGE=470,
        RELAYFRIENDSMESSAGE_REPLY=471,

        STREAM = 800,                     /* Stream between Livestream Server and (Personalserver  <- Client)         */
        STREAM_GETBROADCASTURLS = 850,    /* Request broadcast urls, data contains the urls at the time of response   */
        BROADCASTURLS_DATA = 851,
        ADDSTREAMINGUSER = 852,           /* Makes the LS-Server add a streaming user to its user list*/
        DELSTREAMINGUSER = 853,
        GETPUBLISHPGN_DEFAULTSETTINGS = 854,
        /// <summary>
        /// PUBLISHPGN_DEFAULTSETTINGS to BROADCASTURLSEX_DATA take 855 to 860 implicitly.
        /// </summary>
        PUBLISHPGN_DEFAULTSETTINGS,
        GET_WMSSERVERS,                   /*  Data: NCPgnStats                                           */
        WMSSERVERS_DATA,
        REQUESTBROADCASTURLSEX,           /*  Data: NCPgnStats                                           */
        BROADCASTURLSEX_DATA,             /* Answer: BroadcastUrlsData or BroadcastUrlsExData (depending on client version) */

        CHAT = 900,                        /* Data: <ChatInfo>                                              */
        /// <summary>
        /// ALERT, FEEDBACK_CODE and STARTTYPINGCHAT are 901 to 903; CHAT_COMPLAINT restarts at 910.
        /// </summary>
        ALERT,                             /* Data: <AlertInfo>                                             */
        FEEDBACK_CODE,                     /* Data: <Simple Cmd, None, Or other Data (Serial Number Data)>  */
        STARTTYPINGCHAT,                   /* Data: <Nothing>                                               */
        CHAT_COMPLAINT = 910,              /* Data: <ChatComplaint>                                         */
        REQUEST_IPINFO=911,                /* Data: <null>                                                  */
        IPINFO_DATA = 912,                 /* Answer: PersonalServerIpInfo                                  */
        REQUEST_ENCODERINSESSION = 913,    /* Data: <Nothing>, Request encoder on Livestream server         */
        GRANT_ENCODERINSESSION = 914,      /* Response to Request                                           */
        REQUEST_ENCODERINGROUP = 915,      /* Data: <Groupid or empty guid> Request encoder on Livestream server which are present in the same personal server and part of group (if chosen) */
        GRANT_ENCODERINGROUP = 916,        /* Response to Request; encoder data object array                                         */
        REQUEST_CLIENTIPDATA = 917,        /* Data: <Nothing>                                               */
        CLIENTIPDATA = 918,                /* Answer: IPData object holding information about the querying clients IP */
        STOPLEADER = 919,                  /* Data: <Nothing>                                               */
        STARTLEADER = 920,                  /* Data: <Nothing>                                              */
        REQUEST_USERIPINFO=921,            /* Admin opcode Data: <Nothing>                                               */
        USERIPINFO_DATA = 922,             /* Answer: IPData object holding information about */
        COMMANDSTATS_DATA = 923,           /* Answer: NetworkCmd command statistics */
        INAPPPURCHASE = 924,               /* Data: StoreUserId, SKUid */
        INAPPPURCHASE_REPLY = 925,         /* Answer: success/failure for the above */
        REQUEST_INAPPPURCHASE_LIST = 926,  /* Data: SKUid */
        INAPPPURCHASE_LIST_REPLY = 927,    /* Data: List<InAppPurchaseInfo> */

        USER = 1000,                      /* Data:         User (non-internal) */

        /* PEER - Peer to Peer communication (PTP Relay) */
        PEER_ID = 2000,                   /* Data:         Peer Info (Sender ID and other Peer ID)      */
        PEER_PING = 2001,                 /* Data:         <Nothing>                                    */
        PEER_ECHO = 2002,                 /* Data:         <Nothing>                                    */
        PEER_REQUESTPERSONALDATA = 2003,  /* Data:         <Nothing>                                    */
        PEER_PERSONALDATA = 2004,         /* Data:         VellaZa.LiveChess.PeerPersonalData         */

        /* SL - Strongest ligue */
        SLSYNC = 2500,                    /* Data:     Table         */
        /// <summary>
        /// SLSTART and SLCOMMAND are 2501 and 2502.
        /// </summary>
        SLSTART,                          /* Data:     Table         */
        SLCOMMAND,                        /* Data:     Table         */

        /* Data stream */
        DATASYNC = 3000,                  /* Data:     Data          */

        /* Man-in-the-middle-protection is a special case */
        /* MitM session set-up must occur before any other messages are sent */
        AUTHSYNC = 3500,                  /* Data:     Data + server ID                                    */

        /* Drop-through PERSONALSERVER messages for testing */
        MEDIALINK = 3700,                 /* Testing link to Media.Server project on VellaZa.Server    */
        MEDIACLOUDLINK = 3701,
        /* Forward messages to VellaZa.Server */
        ENGSERVERLINK = 3800,             /* Forward messages to EngServer to the VellaZa.Server       */
        TBRAINLINK = 3810,                /* Forward messages to Terabrain to the VellaZa.Server       */
        TBRAINDBLINK = 3820,              /* Forward messages to Terabrain to the VellaZa.Server       */
        SLAVELINK = 3830,                 /* Forward messages to Slave-Server to the VellaZa.Server    */
        WEBBRIDGELINK = 3840,             /* Forward messages to webbridge-Server to the VellaZa.Server*/
        ACCOUNTSLINK = 3850,              /* Forward messages to Accounts-Server to the VellaZa.Server */
        SEARCHSERVERLINK = 3860,          /* Forward messages to Search-Server The VellaZa.Server      */
        LIVEMEDIALINK = 3870,             /* Forward messages to LiveStream-Server The VellaZa.Server  */
        ACCOUNTSA3LINK = 3880,            /* Forward messages to VellaZa.Server serial admin           */
        CLOUDLINK = 3885,                 /* Forward messages to VellaZa.Server */
        MEDIAACCOUNTLINK = 3890,          /* Forward messages to VellaZa.Server */
        LIVEPLAYCHESSLINK = 3926,         /* Forward messages to PlayChess-Server */

        /* VellaZa.Server interfaces */
        SERIALADMIN = 4000,               /* Data:     Serial admin module on VellaZa.Server             */
        ACTIVATION = 4001,                /* Data:     Request activation code etc                         */
        CREATEUSER = 4002,                /* Data:     Create user block for serial admin                  */
        /* Client interfaces */
        A3CLIENT = 4003,                  /* Data:     Service messages for Pro interface                  */

        /* Client interfaces */
        MEDIACLIENT = 4004,

        /* Free ranges are 1066-1999, 2600-2999, 3100-3199, 3400-3699, 3900-3999, 4005-9599 - DOWN TO -> 9959 free*/
        PASSWORD_RESETEMAILSENT = 1050,   /* Data: <string> the lost password e-mail was sent */
        /* Names the lobby code uses for existing codes */
        USERDATAMSG = USER,
        Msg_IDB = USER,
        MESSAGE = CHAT,
        GAMEINVITE = ADDCLIENTS,
        GAMECLIENTSTART = REMOVECLIENTS,
        GAMEVIEW = CLIENTLIST,
        CLIENTDATACHANGES = CLIENTDATACHANGELIST,
        LISTUPDATESTATUS = LISTUPDATECHANGE,
        CLIENT_CONFIG_LIST = REQUEST_CLIENTLIST,
        PLAYERDATA = CLIENTDATA,
        Msg_REQPLAYERDATA = REQUESTCLIENTDATA,
        PLAYERRANKINFO = RANKINFO,
        MODULE_USER_RANKINFO = RANKINFO,
        LOGONDATA = PASSWORD_CHANGE,
        NEW_ACCOUNT = NEWACCOUNTDATA,
        STRERROR = INFO,
        PING = CLIENTPING,
        PINGACK = CLIENTECHO,
        /* Lobby codes with no earlier number */
        ACKACK = 1051,
        NEWID = 1052,
        CLIENTINSERT = 1053,
        GROUPSELECTRESPONSE = 1054,
        GAMEACCEPTRESPONSE = 1055,
        SMGZERO = 1056,
        DATAMSG = 1057,
        USERLVDATASPACE = 1058,
        ZERO = 1059,
        TENMIN = 1060,
        PWDCHANGED = 1061,
        CSMTOK_NEWPOINTS = 1062,
        CSMTOK_SRVSTATUS = 1063,
        CSMTOK_CHATSTREAM = 1064,
        CSTMTOK_GIVEEVALRESULT = 1065,
        QUERY_MULTI_NATION_INFO = 9600,   /* Data:     Guid serial, string nationcode                      */
        QUERY_FILL_PLAYER = 9601,         /* Data:     FillPlayerData                                      */
        QUERY_FILL_NEWCBPLAYER_PLAYER = 9602, /* Data: FillPlayerData                                      */
        QUERY_GET_BATCH_ID = 9603,           /* Data: NationCode, BatchType                               */
        QUERY_EXISTS_PLAYER = 9604,          /* Data: Fide Number                                         */
        ANS_MULTI_NATION_INFO = 9630,     /* Data:     Guid serial, string nationcode                      */
        ANS_FILL_PLAYER = 9631,           /* Data:     FillPlayerData                                      */
        ANS_FILL_NEWCBPLAYER_PLAYER = 9632, /* Data: FillPlayerData                                      */
        ANS_GET_BATCH_ID = 9633,          /* Data:     int32 (Batch Id)                                    */
        ANS_EXISTS_PLAYER = 9634,
        SEND_BATCH_FILE = 9660,           /* Data:     String AllyCode and FilePathNameExt                 */

        /* Terabrain messages (CBServer <--> Terabrain) */
        TERABRAIN_USER = 9700,            /* Data: TB Data                                                 */
        TERABRAIN_ERROR = 9701,           /* Data: Error                                                   */
        TERABRAIN_MAINTENANCE = 9702,     /* Data: Terabrain goes down                                     */
        REQUEST_TERABRAIN_POSITION = 9720,
        TERABRAIN_REQUEST = 9721,
        TERABRAIN_ENGINE_SEARCHDATA = 9722,
        TERABRAIN_BOOKINFO = 9723,
        TERABRAIN_TABLEDATA = 9740,

        /* Engserver messages (CBServer <--> EngServer) */
        ENGSERVER_USER = 9800,            /* Data: EngServer Data                                          */
        ENGSERVER_ERROR = 9801,           /* Data: Error                                                   */
        ENGSERVER_MAINTENANCE = 9802,     /* Data: Engserver goes down                                     */
        ENGSERVER_CONNECT_ID=9803,        /* Data: Unique Connection Id                                    */
        CLOUD_USER = 9830,                /* Data: Cloud Search Data                                       */
        TRAINING_USER = 9831,             /* Data: Training Search Data                                    */
        ANALYSIS_USER = 9832,             /* Data: Analysis3 Search Data                                   */
        LIVE_USER = 9833,                 /* Data: Cloud2 Search Data                                      */
        /// <summary>
        /// These request codes (9820 onward) are declared after 9830 to 9833 but do not overlap
        /// them; order in the source does not affect values when each is explicit.
        /// </summary>
        REQUEST_ENGSERVER_ENGINE_LIST = 9820,
        REQUEST_ENGSERVER_RECONNECT_LIST = 9821,
        REQUEST_ENGSERVER_ENGINE = 9822,
        REQUEST_ENGSERVER_UNLOAD = 9823,
        REQUEST_ENGSERVER_UNCONNECT = 9824,
        REQUEST_ENGSERVER_RECONNECT = 9825,
        REQUEST_ENGSERVER_SEARCH_DATA = 9826,
        REQUEST_ENGSERVER_SEARCH_INFO = 9827,
        REQUEST_ENGSERVER_SEARCH = 9840,
        ENGSERVER_ENGINE_LIST = 9860,
        ENGSERVER_RECONNECT_LIST = 9861,
        ENGSERVER_ENGINE = 9862,
        ENGSERVER_UNLOAD = 9863,
        ENGSERVER_UNCONNECT = 9864,
        ENGSERVER_RECONNECT = 9865,
        ENGSERVER_SEARCH_DATA_ANSWER = 9866,
        ENGSERVER_SEARCH_INFO_ANSWER = 9867,
        /// <summary>
        /// Codes 9866 to 9880 sit inside the range the free-ranges note further up leaves open, so
        /// that note is not a complete list of used codes.
        /// </summary>
        ENGSERVER_SEARCH_INFO = 9880,
        /* Internal service messages (CBServer -"-> Services)                                            */
        QUERY_ONLINE_DB = 9900,           /* Verify consistency, integrity of database                   */
        REQUEST_ONLINE_DB_GAMES = 9901,   /* Request a list of all games available for search on Cloud  */
        REQUEST_ONLINE_DB_HEADERS = 9902, /* Request a list of game headers for the Cloud match explorer */
        REQUEST_ONLINE_DB_STATISTICS = 9903, /* Request game stats for online db */
        REQUEST_ONLINE_DB_USER_INFO = 9904, /* Request a list of online usage info per user */
        REQUEST_ONLINE_DB_ADMIN_INFO = 9905, /* Request admin access info */
        ONLINE_DB_NUMBERS = 9930,         /* Answer with statistics                                      */
        ONLINE_DB_GAMES = 9931,           /* Answer with the online database games list                  */
        ONLINE_DB_HEADERS = 9932,         /* Answer with online database header data                     */
        ONLINE_DB_STATISTICS = 9933,      /* Answer with online database stats                           */
        ONLINE_DB_MAINTENANCE = 9934,     /* Stop server message                                         */
        ONLINE_DB_USER_INFO = 9960,       /* Answer with online database user info                       */
        ONLINE_DB_ADMIN_INFO = 9961,      /* Answer with online database admin    info                      */

        MAINTENANCE_ONLINE_DB_UPDATE = 9970, /* Online database is preparing for shutdown                */

        /* General Testing Messages */
        TESTDATA = 9999,                  /* Test basic message send/receive system                      */
        /* Masks */
        NUM = 10000,
        /// <summary>
        /// MASK is 16383 (low 14 bits); code &amp; MASK strips flag bits such as LINKRELAY_BIT to
        /// recover the base message type. Every message value must stay below 16384 to survive the
        /// mask.
        /// </summary>
        MASK = (1 << 14) - 1,
        /// <summary>
        /// LINKRELAY_BIT is 16384, the first bit above MASK; OR-ing it onto a code, e.g. CHAT 900
        /// becomes 17284, marks the relay case without losing the base code.
        /// </summary>
        LINKRELAY_BIT = 1 << 14
    }
}
