/*
 * Maps rows of the players table to a CBPlayer. The FirstName and LastName columns read from and
 * write to the Player object, while Player itself is not a column.
 */
using SQLite;
using ChessFrameWork;

namespace MelraVia.Schema
{
    [Table("players")]
    public class DBPlayer
    {
        [AutoIncrement,PrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// FirstName and LastName store into the Player object.
        /// </summary>
        public string FirstName
        {
            get
            {
                return Player.FirstName;
            }
            set
            {
                Player.FirstName = value;
            }
        }

        public string LastName
        {
            get
            {
                return Player.LastName;
            }
            set
            {
                Player.LastName = value;
            }
        }

        /// <summary>
        /// Initialized so the name setters have an object when a row is loaded; setting Player to
        /// null makes them throw.
        /// </summary>
        [Ignore]
        public CBPlayer Player { get; set; } = new CBPlayer();
    }
}
