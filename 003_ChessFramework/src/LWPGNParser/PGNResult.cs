namespace LWPGNParser
{
    /// <remarks/>
    public enum PGNResult
    {
        /// <remarks/>
        WHITE_WINS,

        /// <remarks/>
        BLACK_WINS,

        /// <remarks/>
        DRAW,

        /// <remarks/>
        LINE
    }
}
