using SQLite;

namespace MelraVia.Schema
{
    public enum DBItemType
    {
        GAME
    }

    /// <summary>
    /// One row per stored object; a game's row in "games" has the same Id and is deleted with it.
    /// </summary>
    [Table("items")]
    public class DBItem
    {
        [AutoIncrement,PrimaryKey]
        public int Id { get; set; }

        public DBItemType Type { get; set; }

        /// <summary>
        /// DateTimeUtil.EPOCHTime of the last append or replace.
        /// </summary>
        public long LastUsage { get; set; }
    }
}
