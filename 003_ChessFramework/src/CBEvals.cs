/*
 * Reads an evaluation profile from a DataBuffer as two sized blocks: a header with the Elo, a list
 * of property indices, a legal-move count and a GUID, then a list of integer results stored in an
 * EvaluationArray. PropertyIndex only wraps one index read from the header.
 */
using System.Collections.Generic;
using FrameWork;

namespace ChessFrameWork
{
    internal class PropertyIndex
    {
        private uint m_propIndex;

        public PropertyIndex(ushort index)
        {
            m_propIndex = index;
        }
    }

    public class EvaluationProfile
    {
        private int m_Elo;
        private int m_numLegalMoves;
        private string m_GUID;

        private EvaluationArray m_arrResult;
        private List<PropertyIndex> m_proplist;

        private string m_networkName;
        

        public EvaluationProfile()
        {
            m_arrResult = new EvaluationArray();
            m_proplist = new List<PropertyIndex>();
            m_GUID = "";
            m_networkName = "";
        }

        public bool ReadFromDataBuffer(DataBuffer rDB)
        {
            // The header and the results each sit in their own sized read, and the second block
            // starts only after EndSizedRead closes the first.
            rDB.BeginSizedRead();
            m_Elo = rDB.ReadShort();
            int propCount = rDB.ReadShort();
            for (int x = 0; x < propCount; ++x)
            {
                ushort index = rDB.ReadUShort();
                PropertyIndex prop = new PropertyIndex(index);
                // Indices are appended, so reading twice into one profile keeps both lists.
                m_proplist.Add(prop);
            }
            m_numLegalMoves = rDB.ReadInt();
            rDB.ReadString(ref m_GUID, 128);
            rDB.EndSizedRead();

            rDB.BeginSizedRead();
            if (m_arrResult != null)
            {
                m_arrResult.Reset(0);

                int numValues = rDB.ReadInt();
                // For example, a count of 750 is cut to 600, so only slots 0 to 599 are set.
                if (numValues > 600) numValues = 600; // prevent attacks

                for (int x = 0; x < numValues; ++x) 
                    m_arrResult.Set(x, rDB.ReadInt());
            }

            int rem = rDB.EndSizedRead();
            return true;
           }
        
    };
}
