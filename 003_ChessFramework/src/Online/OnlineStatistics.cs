using System.Collections.Generic;
using FrameWork;

namespace ChessFrameWork.Online
{
    /// <summary>
    /// Move statistics of a position from the online book. The service's own format is not in the
    /// code; this reads a plain one: a count, then per move from, to and promotion bytes and ten
    /// ints (games, wins, draws, losses, Plaid, LastYear, then count and sum of White's and of
    /// Black's Elo).
    /// </summary>
    internal class OnlineStatistics
    {
        readonly List<OnlineStatEntry> m_lstEntries = new List<OnlineStatEntry>();

        public bool ReadFromDataBuffer(DataBuffer _buf, ChessPosition _pos)
        {
            m_lstEntries.Clear();
            for (uint n = _buf.ReadUnsigned(); n > 0; n--)
            {
                var e = new OnlineStatEntry { m_mv = new CBMove(_buf.ReadByte(), _buf.ReadByte(), _buf.ReadByte(), 0) };
                e.m_nGames = _buf.ReadInt(); e.m_nWins = _buf.ReadInt(); e.m_nDraws = _buf.ReadInt(); e.m_nLosses = _buf.ReadInt();
                e.Plaid = _buf.ReadInt(); e.LastYear = _buf.ReadInt();
                e.WhiteEloCount = _buf.ReadInt(); e.WhiteEloSum = _buf.ReadInt(); e.BlackEloCount = _buf.ReadInt(); e.BlackEloSum = _buf.ReadInt();
                m_lstEntries.Add(e);
            }
            return true;
        }

        public int Count() { return m_lstEntries.Count; }
        public OnlineStatEntry GetEntry(int _inx) { return m_lstEntries[_inx]; }
    }

    internal class OnlineStatEntry
    {
        internal CBMove m_mv;
        internal int m_nGames, m_nWins, m_nDraws, m_nLosses;
        public int Plaid, LastYear, WhiteEloCount, BlackEloCount;
        public long WhiteEloSum, BlackEloSum;

        public CBMove GetMove() { return m_mv; }
        public int GetNGames() { return m_nGames; }
        public int GetWins() { return m_nWins; }
        public int GetDraws() { return m_nDraws; }
        public int GetLosses() { return m_nLosses; }
    }
}
