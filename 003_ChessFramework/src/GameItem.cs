/*
 * Describes one game session for listings. It holds the base session data, then the two players,
 * the challenger, flag bits, tournament text, both Elo ratings, round numbers, kibitz costs,
 * watcher and move counts, m_nEco and the clock settings. Both constructors create ClockParams
 * first, so a read always has a clock object to fill; the message constructor rewinds the buffer
 * and reads straight into the item. The write and read methods mirror each other, including a
 * sized section that packs watchers and moves into one integer.
 */
using System;
using FrameWork;


using SessionIdType = System.Int32;

namespace ChessFrameWork
{
    public class GameItem : SessionItem
    {
        /// <summary>
        /// The first two are bits within m_nFlags; GAMETYPE_OFFICIAL is tested against m_eType
        /// instead.
        /// </summary>
        const int FLAG_PRIVATEGAME = 1024;
        const int FLAG_WITHSTREAM = 2048;
        const int GAMETYPE_OFFICIAL = 8192;

        #region Constructor
        public GameItem()
        {
            LocalInit();
        }
        public GameItem(CSocketsMessage rMsg)
        {
            LocalInit();

            rMsg.GetPDataBuf().Rewind();
            DataBuffer rBuf = rMsg.GetPDataBuf();
            ReadFromDataBuffer(rBuf);
        }
        #endregion

        override public void WriteToDataBuffer(DataBuffer _pDataBuf)
        {
            base.WriteToDataBuffer(_pDataBuf);

            _pDataBuf.WriteInt(m_idWhite);
            _pDataBuf.WriteInt(m_idBlack);
            _pDataBuf.WriteInt(m_idChallenger);
            _pDataBuf.WriteInt(m_nFlags);

            _pDataBuf.WriteString(m_strTourn);
            _pDataBuf.WriteShort(m_nEloWhite);
            _pDataBuf.WriteShort(m_nEloBlack);
            _pDataBuf.WriteBYTE(m_nRound1);
            _pDataBuf.WriteBYTE(m_nRound2);
            _pDataBuf.WriteShort(m_nKibitzCosts);

            _pDataBuf.BeginSizedWrite();

            // Private games always report zero watchers. Watchers take the low 16 bits and moves
            // take bits 22 to 30: 5 watchers and 40 moves give 40 << 22 | 5 = 167772165. Counts
            // above 511 moves wrap, so 512 is sent as 0.
            int val = IsPrivate() ? 0 : ((GetNWatchers() & 65535));
            val |= (((m_nMoves & 511)) << 22);
            _pDataBuf.WriteInt(val);
            _pDataBuf.WriteUShort(m_nEco);
            _pDataBuf.EndSizedWrite();

            ClockParams.WriteToDataBuffer(_pDataBuf);
        }
        override public bool ReadFromDataBuffer(DataBuffer _pDataBuf)
        {
            if (base.ReadFromDataBuffer(_pDataBuf))
            {
                m_idWhite = _pDataBuf.ReadInt();
                m_idBlack = _pDataBuf.ReadInt();
                m_idChallenger = _pDataBuf.ReadInt();
                m_nFlags = _pDataBuf.ReadInt();

                string strTourn = "";
                // The tournament text is read with a limit of 100.
                _pDataBuf.ReadString(ref strTourn, 100);
                m_strTourn = strTourn;
                // Only the low 13 bits are kept, so a read Elo lies between 0 and 8191.
                m_nEloWhite = (Int16)(_pDataBuf.ReadShort() & 8191);
                m_nEloBlack = (Int16)(_pDataBuf.ReadShort() & 8191);
                m_nRound1 = _pDataBuf.ReadByte();
                m_nRound2 = _pDataBuf.ReadByte();
                m_nKibitzCosts = _pDataBuf.ReadShort();

                _pDataBuf.BeginSizedRead();
                int val = _pDataBuf.ReadInt();
                m_nWatchers = (val & 65535);
                m_nMoves = (UInt16)((val >> 22) & 511);
                m_nEco = _pDataBuf.ReadUShort();
                int szSized = _pDataBuf.EndSizedRead();
                // The overall result is that of the clock read that comes last; a failed base read
                // returns false before any field of this item changes.
                return ClockParams.ReadFromDataBuffer(_pDataBuf);
            }
            return false;
        }

        #region Flags
        public bool IsPrivate()
        {
            return TestFlag(FLAG_PRIVATEGAME);
        }
        public void SetWithStreaming(Boolean b)
        {
            SetFlag(FLAG_WITHSTREAM, b);
        }
        public bool GetWithStreaming()
        {
            return TestFlag(FLAG_WITHSTREAM);
        }
        #endregion

        #region Init
        void LocalInit()
        {
            ClockParams = new ClockParams();
        }
        #endregion

        #region private  Helpers
        /// <summary>
        /// Sets or clears only the given bits and leaves the other flags untouched.
        /// </summary>
        void SetFlag(int rf, bool bSet)
        {
            if (bSet)
                m_nFlags |= rf;
            else
                m_nFlags &= (~rf);
        }
        bool TestFlag(int rf)
        {
            return (m_nFlags & rf) != 0;
        }

        public bool Important
        {
            get
            {
                return (m_eType & GAMETYPE_OFFICIAL) > 0;
            }
        }
        #endregion

        public override string ToString()
        {
            return A.StringTable.Get( 294 ) + m_idGame.ToString() + ": W " + m_idWhite + " B " + m_idBlack;
        }

        #region Member Variables
        public int m_idWhite { get; set; }
        public int m_idBlack { get; set; }
        public int m_idChallenger { get; set; }
        public ClockParams ClockParams { get; set; }

        public string m_strTourn { get; set; }
        public int m_nFlags { get; set; }
        public Int16 m_nEloWhite { get; set; }
        public Int16 m_nEloBlack { get; set; }
        public Byte m_nRound1 { get; set; }
        public Byte m_nRound2 { get; set; }
        public Int16 m_nKibitzCosts { get; set; }
        public int m_nWatchers { get; set; }
        public UInt16 m_nEco { get; set; }
        public UInt16 m_nMoves { get; set; }
        /// <summary>
        /// Starts as GAME_UNFINISHED and is not part of the serialized data, so an item built from
        /// a message keeps this default.
        /// </summary>
        public GameResult m_eGameResult { get; set; } = GameResult.GAME_UNFINISHED;
        #endregion

        public int GetNWatchers()
        {
            return m_nWatchers;
        }
    }
}
