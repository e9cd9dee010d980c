using System;
using SQLite;
using FrameWork;
using ChessFrameWork;

namespace MelraVia.Schema
{
    /// <summary>
    /// A stored game: the whole game as its DataBuffer bytes, and the header values searches use.
    /// </summary>
    [Table("games")]
    public class DBGame
    {
        [PrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// Setting it also sets GameHash, from the header's players, event, site, date and round.
        /// </summary>
        [Ignore]
        public CBGame Game
        {
            get
            {
                var gm = new CBGame();
                gm.ReadFromDataBuffer(new DataBuffer(_Game, _Game.Length));
                return gm;
            }
            set
            {
                var buf = new DataBuffer();
                value.WriteToDataBuffer(buf);
                var data = buf.GetPBuffer();
                Array.Resize(ref data, buf.GetLength());
                _Game = data;
                CHeader h = value.Header;
                int hash = 17;
                foreach (char c in string.Join("\n", h.White, h.Black, h.Event, h.Site, h.Date.GetDate(), h.RoundString))
                    hash = hash * 31 + c;
                GameHash = hash;
            }
        }

        [Column("Game")]
        public byte[] _Game { get; set; }

        public int WhiteId { get; set; }
        public int BlackId { get; set; }
        public int WhiteElo { get; set; }
        public int BlackElo { get; set; }
        public int EventId { get; set; }
        public string Round { get; set; }

        [Ignore]
        public CBDate Date
        {
            get
            {
                return new CBDate(_Date);
            }
            set
            {
                _Date = value.GetDate();
            }
        }

        [Column("Date")]
        public int _Date { get; set; }

        [Ignore]
        public GameResult Result
        {
            get
            {
                return (GameResult)_Result;
            }
            set
            {
                _Result = (int)value;
            }
        }

        /// <summary>
        /// Stored column for Result: 2 white wins, 1 draw, 0 black wins, -1 unfinished.
        /// </summary>
        [Column("Result")]
        public int _Result { get; set; }

        public ushort ECO { get; set; }
        public int GameHash { get; set; }
    }

    /// <summary>
    /// A game with its item's LastUsage.
    /// </summary>
    public class DBGameExt : DBGame
    {
        public long LastUsage { get; set; }
    }
}
