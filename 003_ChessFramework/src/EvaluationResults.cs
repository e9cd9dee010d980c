/*
 * Holds eleven 16-bit values: four character and fair-play ratings, a count field for each of
 * those four, and three applause values. Each value lives in a private field and is reached
 * through a public property, and serialization goes through those properties. WriteToDataBuffer
 * and ReadFromDataBuffer use the same sequence, so a buffer written by one is read back by the
 * other field for field.
 */
using System;
using FrameWork;

namespace ChessFrameWork
{
    public class EvaluationResults
    {
        #region member variables

        private Int16 m_badCharacter;
        private Int16 m_goodCharacter;
        private Int16 m_fairPlay;
        private Int16 m_unfairPlay;
        private Int16 m_cntBadCharacter;
        private Int16 m_cntGoodCharacter;
        private Int16 m_cntFairPlay;
        private Int16 m_cntUnfairPlay;
        private Int16 m_gameApplause;
        private Int16 m_eventApplause;
        private Int16 m_supportApplause;
        #endregion
        public EvaluationResults()
        {
        }

        public void WriteToDataBuffer(DataBuffer rBuf)
        {
            // Good character is written before bad even though the fields are declared the other
            // way round; the reader follows this write order, not the declaration order.
            rBuf.WriteShort(m_nGoodCharacter);
            rBuf.WriteShort(m_nBadCharacter);
            rBuf.WriteShort(m_nFairPlay);
            rBuf.WriteShort(m_nUnfairPlay);
            rBuf.WriteShort(m_nCntGoodCharacter);
            rBuf.WriteShort(m_nCntBadCharacter);
            rBuf.WriteShort(m_nCntFairPlay);
            rBuf.WriteShort(m_nCntUnfairPlay);
            rBuf.WriteShort(m_nGameApplause);
            rBuf.WriteShort(m_nEventApplause);
            rBuf.WriteShort(m_nSupportApplause);
            rBuf.BeginSizedWrite();
            rBuf.EndSizedWrite();
        }
        public bool ReadFromDataBuffer(DataBuffer rBuf)
        {
            // Values are stored exactly as read, with no range check, and the method returns true
            // in every case.
            m_nGoodCharacter = rBuf.ReadShort();
            m_nBadCharacter = rBuf.ReadShort();
            m_nFairPlay = rBuf.ReadShort();
            m_nUnfairPlay = rBuf.ReadShort();
            m_nCntGoodCharacter = rBuf.ReadShort();
            m_nCntBadCharacter = rBuf.ReadShort();
            m_nCntFairPlay = rBuf.ReadShort();
            m_nCntUnfairPlay = rBuf.ReadShort();
            m_nGameApplause = rBuf.ReadShort();
            m_nEventApplause = rBuf.ReadShort();
            m_nSupportApplause = rBuf.ReadShort();
            rBuf.BeginSizedRead();
            rBuf.EndSizedRead();
            return true;
        }

        #region Accessories

        /// <summary>
        /// The public properties carry the m_n names and the private fields the plain names; each
        /// is a direct get and set that does nothing else.
        /// </summary>
        public Int16 m_nBadCharacter
        {
            get { return m_badCharacter; }
            set { m_badCharacter = value; }
        }

        public Int16 m_nGoodCharacter
        {
            get { return m_goodCharacter; }
            set { m_goodCharacter = value; }
        }

        public Int16 m_nFairPlay
        {
            get { return m_fairPlay; }
            set { m_fairPlay = value; }
        }
        
        public Int16 m_nUnfairPlay
        {
            get { return m_unfairPlay; }
            set { m_unfairPlay = value; }
        }

        public Int16 m_nCntBadCharacter
        {
            get { return m_cntBadCharacter; }
            set { m_cntBadCharacter = value; }
        }

        public Int16 m_nCntGoodCharacter
        {
            get { return m_cntGoodCharacter; }
            set { m_cntGoodCharacter = value; }
        }

        public Int16 m_nCntFairPlay
        {
            get { return m_cntFairPlay; }
            set { m_cntFairPlay = value; }
        }

        public Int16 m_nCntUnfairPlay
        {
            get { return m_cntUnfairPlay; }
            set { m_cntUnfairPlay = value; }
        }

        public Int16 m_nGameApplause
        {
            get { return m_gameApplause; }
            set { m_gameApplause = value; }
        }

        public Int16 m_nEventApplause
        {
            get { return m_eventApplause; }
            set { m_eventApplause = value; }
        }

        public Int16 m_nSupportApplause
        {
            get { return m_supportApplause; }
            set { m_supportApplause = value; }
        }

        #endregion
    }
}
