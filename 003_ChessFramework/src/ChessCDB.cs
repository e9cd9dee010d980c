/*
 * DucatsStake carries a ducat ante and stake, a challenger id and two reserved ints in a fixed
 * buffer layout. It compares equal on ante and stake alone. EloChangeArgs carries the old and new
 * Elo of one rating type for change events.
 */
using System;

using FrameWork;

namespace ChessFrameWork
{
    public class DucatsStake
    {
        protected int m_nAnte;
        protected int m_nStake;
        protected int m_idChallenger;
        protected int m_nReserved1;
        protected int m_nReserved2;

        public DucatsStake() { }

        public void WriteToDataBuffer(DataBuffer rBuf)
        {
            // Ante and stake go out as shorts and must fit -32768..32767. An ante of 40000 would
            // come back as -25536.
            rBuf.WriteShort((short)m_nAnte);
            rBuf.WriteShort((short)m_nStake);
            rBuf.WriteInt(m_idChallenger);
            rBuf.WriteInt(m_nReserved1);
            rBuf.WriteInt(m_nReserved2);
            // The empty sized block is consumed by the BeginSizedRead/EndSizedRead pair in
            // ReadFromDataBuffer.
            rBuf.BeginSizedWrite();
            rBuf.EndSizedWrite();
        }

        public bool ReadFromDataBuffer(DataBuffer rBuf)
        {
            m_nAnte = rBuf.ReadShort();
            m_nStake = rBuf.ReadShort();
            m_idChallenger = rBuf.ReadInt();
            m_nReserved1 = rBuf.ReadInt();
            m_nReserved2 = rBuf.ReadInt();
            rBuf.BeginSizedRead();
            rBuf.EndSizedRead();
            return true;
        }

        /// <summary>
        /// Stakes are equal when ante and stake are; the challenger id is left out, as each side
        /// of a mirror challenge names itself.
        /// </summary>
        public override bool Equals(object _obj)
        {
            DucatsStake other = _obj as DucatsStake;
            return other != null && other.m_nAnte == m_nAnte && other.m_nStake == m_nStake;
        }

        public override int GetHashCode()
        {
            // Uses the same two fields as Equals, so equal stakes hash alike. Ante 5 and stake 3
            // give 6.
            return m_nAnte ^ m_nStake;
        }
    }

    public class EloChangeArgs : EventArgs
    {
        private readonly int m_nNewElo;
        private readonly int m_nOldElo;
        private readonly RatingType m_eType;

        public EloChangeArgs(RatingType _type, int _oldElo, int _newElo)
        {
            m_nNewElo = _newElo;
            m_nOldElo = _oldElo;
            m_eType = _type;
        }

        public int NewElo
        {
            get { return m_nNewElo; }
        }

        public int OldElo
        {
            get { return m_nOldElo; }
        }

        public RatingType RatingType
        {
            get { return m_eType; }
        }
    }
}
