using FrameWork;

namespace ChessFrameWork
{
    /// <summary>
    /// A lobby group (room): id, name, game type, people in it and whether its player list has
    /// arrived. An id of 0 is no group.
    /// </summary>
    public class GroupItem
    {
        public int m_nId;
        public string m_strName = "";
        public GameType m_eGameType;
        public int m_nPeople;
        public bool m_bHasReceivedPlayerList;

        public bool IsValid()
        {
            return m_nId != 0;
        }

        public bool ReadFromDataBuffer(DataBuffer _pDataBuf)
        {
            m_nId = _pDataBuf.ReadInt();
            m_eGameType = (GameType)_pDataBuf.ReadInt();
            m_nPeople = _pDataBuf.ReadInt();
            return _pDataBuf.ReadString(ref m_strName, 100);
        }

        public void WriteToDataBuffer(DataBuffer _pDataBuf)
        {
            _pDataBuf.WriteInt(m_nId);
            _pDataBuf.WriteInt((int)m_eGameType);
            _pDataBuf.WriteInt(m_nPeople);
            _pDataBuf.WriteString(m_strName);
        }
    }
}
