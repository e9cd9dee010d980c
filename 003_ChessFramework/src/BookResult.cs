using System.Collections.Generic;
using System.Linq;

namespace ChessFrameWork
{
    /// <summary>
    /// The book's answer for a position: its moves, and PosInfo for the position itself.
    /// </summary>
    public class BookResult
    {
        public ChessPosition Position { get; set; }
        public List<BookMoveInfo> BookMoves { get; } = new List<BookMoveInfo>();
        public BookMoveInfo PosInfo { get; set; }
    }

    /// <summary>
    /// Statistics of one book move; Wins and Loses are seen from White.
    /// </summary>
    public class BookMoveInfo
    {
        public CBMove Move { get; set; }
        public int Games { get; set; }
        public int Wins { get; set; }
        public int Loses { get; set; }
        public int Draws { get; set; }
        public int LastPlaid { get; set; }
        public int EloCount { get; set; }
        public long EloSum { get; set; }
        public double Weight { get; set; }

        /// <summary>
        /// White's score in 0..1, a draw counting half; 0 without games.
        /// </summary>
        public double SuccRate { get { return Games == 0 ? 0 : (Wins + Draws / 2.0) / Games; } }

        /// <summary>
        /// Scales the weights to sum to 1 (left alone when they sum to 0).
        /// </summary>
        public static void NormalizeWeights(List<BookMoveInfo> _lst)
        {
            double dSum = _lst.Sum(m => m.Weight);
            if (dSum > 0)
                _lst.ForEach(m => m.Weight /= dSum);
        }
    }
}
