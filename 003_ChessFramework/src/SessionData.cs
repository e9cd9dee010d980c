/*
 * Defines message bodies for game sessions and per-user requests, each written to and read from a
 * DataBuffer in a fixed field order. CBFollowData carries a followed game, and CBGameData carries
 * a started game with its GameAndDescriptor and three banner strings. CBSessionData carries game
 * and group ids, flag bits, clock parameters and player names. CBGetPerUserData sends only a user
 * id, and its subclasses each pick the message or user type and offer a static helper that builds
 * the CSocketsMessage. CBSetPicture carries a user's picture bytes and rejects lengths of 160 KB
 * or more on read.
 */
using FrameWork;
using ChessFrameWork;

namespace ChessFrameWork
{
    public class CBFollowData
    {
        protected int m_idServerGame;
        protected int m_idGame;
        protected int m_idPlayers;       
        protected string m_pStrGame;
        protected short m_ftype;
        
        
        /// <summary>
        /// The server game id and the game id both start as the given id, m_idPlayers stays 0 and
        /// the game string is empty.
        /// </summary>
        public CBFollowData(int _idGame, FollowEventType _eType)
        {
            m_idServerGame = m_idGame = _idGame;
            m_ftype = (short)_eType;
            m_pStrGame = "";
        }

        /// <summary>
        /// Writes what the message constructor reads; a followed game's item is written after it.
        /// </summary>
        public void WriteToDataBuffer(DataBuffer rBuf)
        {
            rBuf.WriteInt(m_idServerGame);
            rBuf.WriteInt(m_idGame);
            rBuf.WriteInt(m_idPlayers);
            rBuf.WriteShort(m_ftype);
            rBuf.WriteString(m_pStrGame);
            // Matched by the empty BeginRead scope in the message constructor, at the same
            // position after the game string.
            using (rBuf.BeginWrite())
            {
            }
        }

        public CBFollowData(CSocketsMessage rMsg)
        {
            DataBuffer pDataBuf = rMsg.GetPDataBuf();
            // Reading starts from the beginning of the buffer after Rewind, whatever was read from
            // it before.
            pDataBuf.Rewind();
            m_idServerGame = pDataBuf.ReadInt();
            m_idGame = pDataBuf.ReadInt();
            m_idPlayers = pDataBuf.ReadInt();
          
             m_ftype = pDataBuf.ReadShort();

            pDataBuf.ReadString(ref m_pStrGame, 200);
            using (CBSpecDataSizeSession session = pDataBuf.BeginRead())
            {
            }
        }
        public FollowEventType GetFType()
        {
            // Casts the stored short back to the enum value given at construction or read from the
            // message.
            return (FollowEventType)m_ftype;
        }
    
        
    };

    public class CBGameData : ISocketMessageable
    {
        protected GameAndDescriptor m_pGAD = null;
        protected int m_idGame;
        protected int m_eType;
        protected int m_nReserved; // number of reservers with connect-string.
        /// <summary>
        /// Set to true whenever this object holds a descriptor: one passed to the first constructor
        /// or one it created while reading.
        /// </summary>
        protected bool m_bOwnsGAD;

        public CBGameData(int _idGame, GameAndDescriptor _pGAD)
        {
            m_bOwnsGAD = true;
            m_idGame = _idGame;
            m_pGAD = _pGAD;
        }

        public CBGameData(DataBuffer _bf)
        {
            m_bOwnsGAD = false;
            m_pGAD = null;
            
            FillDataFromBuffer(_bf);
        }

        public CBGameData(CSocketsMessage rMsg)
        {
            m_bOwnsGAD = false;
            m_pGAD = null;
            // Only these four user types carry a game body. For any other type no buffer is read,
            // the ids stay 0 and an empty GameAndDescriptor is created.
            if (rMsg.GetUserType() == (int)SessionMsgType.UT_START_GAME || rMsg.GetUserType() == (int)SessionMsgType.UT_REPLY_PLAYER ||
                rMsg.GetUserType() == (int)SessionMsgType.UT_CREATEREPLY || rMsg.GetUserType() == (int)SessionMsgType.UT_REPLY_ZERO)
            {
                DataBuffer pDataBuf = rMsg.GetPDataBuf();
                pDataBuf.Rewind();
                FillDataFromBuffer(pDataBuf);
            }
            else
            {
                m_bOwnsGAD = true;
                m_pGAD = new GameAndDescriptor();
            }
        }

        public GameAndDescriptor GetPGameAndDescriptor()
        {
            return m_pGAD;
        }

        public int GetIdGame()
        {
            return m_idGame;
        }

        public CSocketsMessage GetSocketsMessage()
        {
            CSocketsMessage msg = new CSocketsMessage(SocketsMessageType.Msg_IDB);
            // Always tagged UT_START_GAME in an IDB message, whatever type the data was first read
            // from.
            msg.SetUserType((short)SessionMsgType.UT_START_GAME);
            DataBuffer pDB = msg.GetPDataBuf();
            WriteToDataBuffer(pDB);
            return msg;
        }

        /// <summary>
        /// The field order matches FillDataFromBuffer: three ints, then the descriptor, then a
        /// sized block with banner, web site and wrap URL.
        /// </summary>
        public void WriteToDataBuffer(DataBuffer rBuf)
        {
            rBuf.WriteInt(m_idGame);
            rBuf.WriteInt(m_eType);
            rBuf.WriteInt(m_nReserved);

            m_pGAD.WriteToDataBuffer(rBuf);

            rBuf.BeginSizedWrite();
            rBuf.WriteString(Banner);
            rBuf.WriteString(WebSite);
            rBuf.WriteString(WrapUrl);
            rBuf.EndSizedWrite();
        }

        private void FillDataFromBuffer(DataBuffer rBuf)
        {
            // Replaces any earlier descriptor with a new one owned by this object before reading
            // into it.
            m_bOwnsGAD = true;
            m_pGAD = new GameAndDescriptor();

            m_idGame = rBuf.ReadInt();
            m_eType = rBuf.ReadInt();
            m_nReserved = rBuf.ReadInt();

            m_pGAD.ReadFromDataBuffer(rBuf);

            rBuf.BeginSizedRead();
            Banner = rBuf.ReadString();
            WebSite = rBuf.ReadString();
            WrapUrl = rBuf.ReadString();
            int rem = rBuf.EndSizedRead();
        }

        /// <summary>
        /// Banner, WebSite and WrapUrl stay null until they are set or read.
        /// </summary>
        public string Banner { get; set; }
        public string WebSite { get; set; }
        public string WrapUrl { get; set; }
        
    };

    public class CBSessionData
    {
        protected int m_idGame;
        protected int m_idGroup;

        /// <summary>
        /// Flag word tested through SessionBits.Is for the rated, start-moves and ducats-stake
        /// bits.
        /// </summary>
        protected SessionBits m_nFlags;
        
        protected ClockParams m_aClockParams = new ClockParams();

        protected string m_strWhite = "";
        protected string m_strBlack = "";

        public CBSessionData()
        {
        }
        
        public int GetIdGame() 
        {
            return m_idGame;
        }

        public bool GetRated()
        {
            return m_nFlags.Is(SessionBits.RATED);
        }

        public bool HasStartMoves
        {
            get
            {
                return m_nFlags.Is(SessionBits.WITH_STARTMOVES);
            }
        }
        
        public bool GetWithDucatsStake()
        {
            return m_nFlags.Is(SessionBits.DUCATSSTAKE);
        }

        public ClockParams GetClockParams()
        {
            return m_aClockParams;
        }

        public string GetStrWhite()
        {
             return m_strWhite ; 
        }		

        public string GetStrBlack()
        {
            return m_strBlack; 
        }
        
		/// <summary>
		/// Always returns true. Each player name is read with a limit of 100.
		/// </summary>
		public virtual bool ReadFromDataBuffer(DataBuffer rBuf)
        {
            m_idGame = rBuf.ReadInt();
            m_idGroup = rBuf.ReadInt();

            // The raw int is cast to SessionBits without checks, so unknown bits are kept and
            // written back unchanged.
            m_nFlags = (SessionBits)rBuf.ReadInt();

            m_aClockParams.ReadFromDataBuffer(rBuf);

            bool bRet = rBuf.ReadString(ref m_strWhite, 100);
            rBuf.ReadString(ref m_strBlack, 100);

            return true;
        }

        /// <summary>
        /// Writes what ReadFromDataBuffer reads, in the same order.
        /// </summary>
        public virtual void WriteToDataBuffer(DataBuffer rBuf)
        {
            rBuf.WriteInt(m_idGame);
            rBuf.WriteInt(m_idGroup);
            rBuf.WriteInt((int)m_nFlags);
            m_aClockParams.WriteToDataBuffer(rBuf);
            rBuf.WriteString(m_strWhite);
            rBuf.WriteString(m_strBlack);
        }

        /// <summary>
        /// Clears only the flags and the two ids; the clock parameters and player names keep their
        /// values.
        /// </summary>
        protected void Init()
        {
            m_nFlags = SessionBits.NONE;
            m_idGame = 0;
            m_idGroup = 0;
        }
    
        
    };


    public class CBGetPerUserData : SocketMessageable
    {
        /// <summary>
        /// The socket message type. It is set to Msg_IDB whenever a user type is given.
        /// </summary>
        private SocketsMessageType m_msgType;
        private UserDataMsgType m_userType;

        private string m_UID;

        /// <summary>
        /// With this constructor the user type stays UNDEFINED; CBGetPlayerData uses it with
        /// Msg_REQPLAYERDATA.
        /// </summary>
        public CBGetPerUserData(string _strUID, SocketsMessageType _msgType)
            : base()
        {
            this.m_UID = _strUID;
            this.m_msgType = _msgType;
            this.m_userType = UserDataMsgType.UNDEFINED;
        }

        /// <summary>
        /// Fixes the message type to Msg_IDB and sets the user type, as the picture, Elo and
        /// account requests do.
        /// </summary>
        public CBGetPerUserData(string _strUID, UserDataMsgType _userType)
            : base()
        {
            this.m_UID = _strUID;
            this.m_msgType = SocketsMessageType.Msg_IDB;
            this.m_userType = _userType;
        }
        protected override int GetUserMsgType()
        {
            return (int)m_userType;
        }
        protected override SocketsMessageType GetSocketsMsgType()
        {
            return m_msgType;
        }
        /// <summary>
        /// The body holds only the user id string; the two types are returned by the overrides
        /// above.
        /// </summary>
        public override void WriteToDataBuffer(DataBuffer _pDataBuf)
        {
            _pDataBuf.WriteString(m_UID);
        }
    };

    /// <summary>
    /// Picture request: the user id sent with the GETPICTURE user type in an IDB message.
    /// </summary>
    public class CBGetPicture : CBGetPerUserData
    {
        public CBGetPicture(string _strUID)
            : base(_strUID, UserDataMsgType.GETPICTURE)
        {
        }

        /// <summary>
        /// Builds the request and turns it into a CSocketsMessage through the inherited
        /// GetSocketsMessage.
        /// </summary>
        public static CSocketsMessage GetSocketsMessage(string _strUID)
        {
            CBGetPicture msg = new CBGetPicture( _strUID );
            return msg.GetSocketsMessage();
        }
    };

    /// <summary>
    /// Elo data request, sent with the REQUEST_ELODATA user type.
    /// </summary>
    public class CBGetEloData : CBGetPerUserData
    {
        public CBGetEloData(string _strUID)
            : base(_strUID, UserDataMsgType.REQUEST_ELODATA)
        {
        }

        public static CSocketsMessage GetSocketsMessage(string _strUID)
        {
            CBGetEloData msg = new CBGetEloData(_strUID);
            return msg.GetSocketsMessage();
        }
    }


    /// <summary>
    /// Account request, sent with the PAYMENTS_REQUESTACCOUNT user type.
    /// </summary>
    public class CBGetAccountData : CBGetPerUserData
    {
        public CBGetAccountData(string _strUID)
            : base(_strUID, UserDataMsgType.PAYMENTS_REQUESTACCOUNT)
        {
        }
 
        public static CSocketsMessage GetSocketsMessage(string _strUID)
        {
            CBGetAccountData msg = new CBGetAccountData(_strUID);
            return msg.GetSocketsMessage();
        }
    };

    /// <summary>
    /// Player data request, sent as a Msg_REQPLAYERDATA message with the user type left UNDEFINED.
    /// </summary>
    public class CBGetPlayerData : CBGetPerUserData
    {
        public CBGetPlayerData(string _strUID)
            : base(_strUID, SocketsMessageType.Msg_REQPLAYERDATA)
        {
        }

        public static CSocketsMessage GetSocketsMessage(string _strUID)
        {
            CBGetPlayerData msg = new CBGetPlayerData(_strUID);
            return msg.GetSocketsMessage();
        }
    };

    public class CBSetPicture : SocketMessageable
    {
        private byte[] m_pData;
        private bool m_bOverwrite;
        private string m_UID;
        public CBSetPicture(CSocketsMessage _msg)
            : base(_msg)
        {
        }
    
        public CBSetPicture(string _strUID, byte[] _arrData)
        {
            this.m_UID = _strUID;
            this.m_pData = _arrData;
            // A picture built locally is always sent with overwrite set.
            m_bOverwrite = true;
        }

        public override bool ReadFromDataBuffer(DataBuffer _pDataBuf)
        {
            m_UID = _pDataBuf.ReadString();
            m_bOverwrite = _pDataBuf.ReadBool();
            int length = _pDataBuf.ReadInt();
            // For example, a length of 163839 bytes is read, while 163840 clears the data and
            // fails the read.
            if (length < 0 || length >= 160 * 1024)
            {
                m_pData = null;
                return false;
            }
            m_pData = new byte[length];
            // A short read returns false.
            return _pDataBuf.ReadData(m_pData, (ulong)length);
        }

        public override void WriteToDataBuffer(DataBuffer _pDataBuf)
        {
            _pDataBuf.WriteString(m_UID);
            _pDataBuf.WriteBool(m_bOverwrite);
            // With no data a length of 0 is written and no bytes follow; the reader turns that
            // into an empty array.
            if (m_pData != null)
            {
                _pDataBuf.WriteInt(m_pData.Length);
                _pDataBuf.WriteData(m_pData, m_pData.Length);
            }
            else
                _pDataBuf.WriteInt(0);

        }
        protected override int GetUserMsgType()
        {
            return (int)UserDataMsgType.SETPICTURE;
        }

        public byte[] GetData()
        {
            return m_pData;
        }

        public string UID
        {
            get
            {
                return m_UID;
            }
        }
    };
}
