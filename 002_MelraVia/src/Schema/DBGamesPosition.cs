/*
 * Maps the games_positions table, which links a game, a position and a move number. The three
 * columns form one unique index, so the same triple cannot be stored twice. PositionId also has
 * its own index for lookups by position.
 */
using FrameWork;
using SQLite;

namespace MelraVia.Schema
{
    [Table("games_positions")]
    public class DBGamesPosition
    {
        [MUIndexed(Order = 1, Unique = true, Name = "games_positions_id")]
        [NotNull]
        public int GameId { get; set; }

        [MUIndexed(Order = 2, Unique = true, Name = "games_positions_id")]
        [Indexed(Name = "games_positions_positionid")]
        [NotNull]
        public int PositionId { get; set; }

        [NotNull]
        [MUIndexed(Order = 3, Unique = true, Name = "games_positions_id")]
        public int MoveNumber { get; set; }
    }
}
