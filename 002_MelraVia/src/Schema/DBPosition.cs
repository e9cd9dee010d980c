using SQLite;
using ChessFrameWork;

namespace MelraVia.Schema
{
    /// <summary>
    /// A position shared by the games that reach it.
    /// </summary>
    [Table("positions")]
    public class DBPosition
    {
        [AutoIncrement,PrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// Setting it stores the board, two squares a byte, then the side to move, and the hash
        /// of those bytes; castling, en passant and move number are not part of it.
        /// </summary>
        [Ignore]
        public ChessPosition Position
        {
            set
            {
                var sqs = new byte[64];
                for (int i = 0; i < 64; i++)
                    sqs[i] = (byte)value[i];
                var key = new byte[33];
                HashCalculator.GetHashFromPosition(sqs, key);
                key[32] = (byte)value.SideToMove;
                _Position = key;
                int hash = 17;
                foreach (byte b in key)
                    hash = hash * 31 + b;
                PosHash = hash;
            }
        }

        [Column("Position")]
        public byte[] _Position { get; set; }

        public int PosHash { get; set; }
    }
}
