using System;

namespace ChessFrameWork
{
    /// <summary>
    /// What a rank info answer holds.
    /// </summary>
    [Flags]
    public enum RankInfoFlags
    {
        NONE = 0,
        GET_RATINGS_ELO = 1,
        GET_RATINGS_GAMES = 2
    }
}
