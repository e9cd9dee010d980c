using System;
using System.Collections.Generic;
using System.Linq;
using FrameWork;

namespace ChessFrameWork
{
    /// <summary>
    /// Game search filter. Masks are prefix matches; a year or Elo of 0 is no bound. Wins, Draws and
    /// Loses are seen from White; none or all of them set means any result. IgnoreColors also
    /// accepts the players the other way round.
    /// </summary>
    public class ChessDBFilter : IDataBufferSerializable, ICloneReadWritable
    {
        public string WhiteMask { get; set; }
        public string BlackMask { get; set; }
        public string EventMask { get; set; }
        public string SiteMask { get; set; }
        public string FreePattern { get; set; }
        public int MinYear { get; set; }
        public int MaxYear { get; set; }
        public int MinWhElo { get; set; }
        public int MinBlElo { get; set; }
        public bool Wins { get; set; }
        public bool Draws { get; set; }
        public bool Loses { get; set; }
        public bool IgnoreColors { get; set; }
        /// <summary>
        /// Not serialized: CopyTo shares it, a buffer copy drops it.
        /// </summary>
        public ChessPosition Position { get; set; }

        public bool IsPosSet { get { return Position != null; } }
        public bool IsSetRes { get { return (Wins || Draws || Loses) && !(Wins && Draws && Loses); } }
        public bool IsSetPlayers { get { return !string.IsNullOrEmpty(WhiteMask) || !string.IsNullOrEmpty(BlackMask); } }
        public bool IsSetEvent { get { return !string.IsNullOrEmpty(EventMask) || !string.IsNullOrEmpty(SiteMask); } }
        public bool IsSetTextFilter { get { return IsSetPlayers || IsSetEvent || !string.IsNullOrEmpty(FreePattern); } }
        public bool IsSetYear { get { return MinYear != 0 || MaxYear != 0; } }
        public bool IsSetElo { get { return MinWhElo != 0 || MinBlElo != 0; } }
        public bool IsSet { get { return IsSetTextFilter || IsSetYear || IsSetElo || IsSetRes || IsPosSet; } }

        /// <summary>
        /// The words of FreePattern; each must match on its own.
        /// </summary>
        public IEnumerable<string> FreePatternTokens { get { return Words(FreePattern); } }

        internal static string[] Words(string _str)
        {
            return (_str ?? "").Split(new[] { ' ', ',', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Search-box text: the whole text becomes the free pattern.
        /// </summary>
        public static ChessDBFilter Parse(string _strFilter)
        {
            return new ChessDBFilter { FreePattern = _strFilter?.Trim() };
        }

        /// <summary>
        /// The filter's texts as search-box text, which Parse reads back as a free pattern.
        /// </summary>
        public override string ToString()
        {
            return string.Join(" ", new[] { WhiteMask, BlackMask, EventMask, SiteMask, FreePattern }.Where(s => !string.IsNullOrEmpty(s)));
        }

        public void CopyTo(ChessDBFilter _dst)
        {
            _dst.WhiteMask = WhiteMask; _dst.BlackMask = BlackMask; _dst.EventMask = EventMask; _dst.SiteMask = SiteMask;
            _dst.FreePattern = FreePattern; _dst.MinYear = MinYear; _dst.MaxYear = MaxYear;
            _dst.MinWhElo = MinWhElo; _dst.MinBlElo = MinBlElo; _dst.Wins = Wins; _dst.Draws = Draws; _dst.Loses = Loses;
            _dst.IgnoreColors = IgnoreColors; _dst.Position = Position;
        }

        #region IDataBufferSerializable, ICloneReadWritable
        public void WriteToDataBuffer(DataBuffer _pDataBuf)
        {
            foreach (var s in new[] { WhiteMask, BlackMask, EventMask, SiteMask, FreePattern })
                _pDataBuf.WriteString(s);
            foreach (var n in new[] { MinYear, MaxYear, MinWhElo, MinBlElo })
                _pDataBuf.WriteInt(n);
            foreach (var b in new[] { Wins, Draws, Loses, IgnoreColors })
                _pDataBuf.WriteBool(b);
        }

        public bool ReadFromDataBuffer(DataBuffer _pDataBuf)
        {
            WhiteMask = _pDataBuf.ReadString(); BlackMask = _pDataBuf.ReadString(); EventMask = _pDataBuf.ReadString();
            SiteMask = _pDataBuf.ReadString(); FreePattern = _pDataBuf.ReadString();
            MinYear = _pDataBuf.ReadInt(); MaxYear = _pDataBuf.ReadInt(); MinWhElo = _pDataBuf.ReadInt(); MinBlElo = _pDataBuf.ReadInt();
            Wins = _pDataBuf.ReadBool(); Draws = _pDataBuf.ReadBool(); Loses = _pDataBuf.ReadBool(); IgnoreColors = _pDataBuf.ReadBool();
            return true;
        }

        public void CWriteToDataBuffer(DataBuffer _bf) { WriteToDataBuffer(_bf); }
        public bool CReadFromDataBuffer(DataBuffer _bf) { return ReadFromDataBuffer(_bf); }
        #endregion
    }
}
