/*
 * Parses a group list message into GroupItem objects once, at construction, and then answers count
 * and id lookups from that list.
 */
using System.Collections.Generic;
using FrameWork;

namespace ChessFrameWork
{
    /// <summary>
    /// Payload of GROUPDATA: an int count, then that many groups.
    /// </summary>
    public class GroupData
    {
        private readonly List<GroupItem> m_groups = new List<GroupItem>();

        public GroupData(CSocketsMessage _rMsg)
        {
            // Rewinds the buffer so the count is read from the payload start.
            DataBuffer pBuf = _rMsg.GetRewindDataBuf();
            int nCount = pBuf.ReadInt();
            for (int i = 0; i < nCount; i++)
            {
                GroupItem aItem = new GroupItem();
                aItem.ReadFromDataBuffer(pBuf);
                m_groups.Add(aItem);
            }
        }

        public int Count()
        {
            return m_groups.Count;
        }

        public GroupItem GetById(int _nId)
        {
            // Returns the first group with that id, or null if none matches.
            return m_groups.Find(_g => _g.m_nId == _nId);
        }
    }
}
