namespace ChessFrameWork
{
    /// <summary>
    /// A game the robot formula has played.
    /// </summary>
    public class PlayedInfo
    {
    }
}
