/*
 * Carries one in-game status change between peers as a socket message: a CBGS status code, the
 * game id, a player id, a number and two 16-bit fields. It is built either from values, with the
 * extra fields set to zero, or from a received message. WriteToDataBuffer and ReadFromDataBuffer
 * keep the same field order, so what one side writes the other can read. The status code also
 * doubles as a game result, and a separate test picks out the codes meant for watchers.
 */
using System;
using FrameWork;

using SessionIdType = System.Int32;
using PlayerIdType = System.Int32;

namespace ChessFrameWork
{
    public class CBGameStatusChange : SocketMessageable
    {
        public static readonly int CBGSBITS_MUSTSENDIMMEDIATE = 1;
        #region Constructor
        public CBGameStatusChange(CBGS _eVal, int _idGame, int _idPlayer)
        {
            m_eVal = (int)_eVal;
            m_idGame = _idGame;
            m_idPlayer = _idPlayer;
            m_nNum = 0;
            m_nReserved = 0;
            m_nFlags = 0;
        }
        public CBGameStatusChange( CSocketsMessage rMsg )
            : base(rMsg)
        {
        }
        /// <summary>
        /// The session key of this message is the game id, so reading or setting IntVal reads or
        /// changes m_idGame.
        /// </summary>
        override protected SessionIdType IntVal
        {
            get { return m_idGame; }
            set { m_idGame = value; }
        }
        override protected int GetUserMsgType()
        {
            return (int)CHESSSOCKETSMESSAGES.CSMTOK_BTWGAMESTATUSCHANGE;
        }
        #endregion

        #region  Pack/Unpack
        override public void WriteToDataBuffer(DataBuffer _pDataBuf)
        {
            // Wire order is game, status, player and number, then flags and reserved as shorts;
            // ReadFromDataBuffer must consume them in exactly this order.
            _pDataBuf.WriteInt(m_idGame);
            _pDataBuf.WriteInt(m_eVal);
            _pDataBuf.WriteInt(m_idPlayer);
            _pDataBuf.WriteInt(m_nNum);
            _pDataBuf.WriteShort(m_nFlags);
            _pDataBuf.WriteShort(m_nReserved);

        }
        override public bool ReadFromDataBuffer(DataBuffer _pDataBuf)
        {
            m_idGame = _pDataBuf.ReadInt();
            m_eVal = _pDataBuf.ReadInt();
            m_idPlayer = _pDataBuf.ReadInt();
            m_nNum = _pDataBuf.ReadInt();
            m_nFlags = _pDataBuf.ReadShort();
            m_nReserved = _pDataBuf.ReadShort();
            return true;
        }
        #endregion 

        public override string ToString()
        {
            return ((CBGS)m_eVal).ToString();
        }
        public SessionIdType GetIdGame()
        {
            return m_idGame;
        }

        public int GetVal()
        {
            return m_eVal;
        }

        public CBGS Status
        {
            get { return (CBGS)m_eVal; }
        }

        public bool IsGameResult()
        {
            return (m_eVal < (int)CBGS.SENDING_ONLYSPECTATORMESSAGES);
        }
        public GameResult GetGameResult()
        {
            // Relies on GameResult and CBGS sharing numeric values below
            // SENDING_ONLYSPECTATORMESSAGES; any other status yields LINE instead of a result.
            if (IsGameResult())
                return (GameResult)m_eVal;
            return GameResult.LINE;
        }
        public bool IsWatcherMessage()
        {
            // The range test includes WATCHING_OFFERDRAW but excludes WATCHING_OFFERUNDO itself;
            // STARTGAME, ENDGAME and TIMEUPDATE also count as watcher messages.
            return (m_eVal >= (int)CBGS.WATCHING_OFFERDRAW && m_eVal < (int)CBGS.WATCHING_OFFERUNDO) || m_eVal == (int)CBGS.STARTGAME || m_eVal == (int)CBGS.ENDGAME || m_eVal == (int)CBGS.TIMEUPDATE;
        }

        protected int m_eVal;
        protected int m_idGame;
        protected PlayerIdType m_idPlayer;
        protected int m_nNum;
        protected Int16 m_nFlags;
        protected Int16 m_nReserved;
    }
}
