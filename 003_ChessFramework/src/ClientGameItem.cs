/*
 * Gives client game items a CHeader built from their fields, which BroadCastFilter passes to
 * SearchableChessDatabase.Matches. Split breaks a tournament string into site, nation and event at
 * commas. ClockRange holds a minutes and seconds pair and serializes it as two ints.
 */
using System.Text.RegularExpressions;
using FrameWork;

namespace ChessFrameWork
{
    public class ClientGameItem : GameItem
    {
        public ClientGameItem() : base()
        {
        }

        public ClientGameItem(CSocketsMessage rMsg)
            : base(rMsg)
        {
        }

        public override string ToString()
        {
            return base.ToString();
        }

        public CHeader GetHeader()
        {
            // White is filled from Title, while the other header fields come straight from the
            // item's fields.
            return new CHeader()
            {
                White = this.Title,
                Black = m_strBlack,
                Event = m_strTourn,
                Round = m_nRound1,
                SubRound = m_nRound2,
                WhElo = m_nEloWhite,
                BlElo = m_nEloBlack,
                Result = m_eGameResult,
                ECOCode = m_nEco
            };
        }

        /// <summary>
        /// The first two groups are greedy, so the last two commas split the string. "A,B,C,D"
        /// gives site "A,B", nation "C" and event "D". Singleline lets a dot match line breaks.
        /// </summary>
        private static readonly Regex m_rxTourSplit = new Regex(@"(?<site>.*),(?<nat>.*),(?<event>.*)", RegexOptions.Compiled | RegexOptions.Singleline); 
        public static bool Split( string _strTourn, out string _strSite, out string _strNat, out string _strEvent )
        {
            // All three outputs stay null whenever the method returns false.
            _strEvent = _strNat = _strSite = null;

            if (string.IsNullOrEmpty(_strTourn))
                return false;

            Match match = m_rxTourSplit.Match(_strTourn);
            
            // A string with fewer than two commas, such as "Berlin", does not match. ",," matches
            // with three empty parts and returns true.
            if( match.Length == 0 )
                return( false );

            _strSite = match.Groups["site"].Value;
            _strNat = match.Groups["nat"].Value;
            _strEvent = match.Groups["event"].Value;
            return( true );
        }
    }

    //------------------------------------------------------------------------------
    /// <summary>
    /// history viewer clock range
    /// </summary>
    //------------------------------------------------------------------------------
    public class ClockRange : IDataBufferSerializable
    {
        #region Variable Declarations
        public int Mins { set { m_nMins = value; } get { return m_nMins; } }
        private int m_nMins;
        public int Secs { set { m_nSecs = value; } get { return m_nSecs; } }
        private int m_nSecs;
        #endregion

        public ClockRange() { }

        public ClockRange(ClockRange aRange) 
        {
            m_nMins = aRange.m_nMins; m_nSecs = aRange.m_nSecs;
        }

        #region IDataBufferSerializeable
        /// <summary>
        /// Minutes are written before seconds, and ReadFromDataBuffer reads them in that order.
        /// </summary>
        public void WriteToDataBuffer(DataBuffer _pDataBuf)
        {
            _pDataBuf.WriteInt(m_nMins);
            _pDataBuf.WriteInt(m_nSecs);
        }

        public bool ReadFromDataBuffer(DataBuffer _pDataBuf)
        {
            m_nMins = _pDataBuf.ReadInt();
            m_nSecs = _pDataBuf.ReadInt();
            return true;
        }

        #endregion
    }
}
