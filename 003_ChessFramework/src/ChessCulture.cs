namespace ChessFrameWork
{
    /// <summary>
    /// Language-dependent chess words.
    /// </summary>
    public class ChessCulture
    {
        public string Mate { get; set; }
    }
}
