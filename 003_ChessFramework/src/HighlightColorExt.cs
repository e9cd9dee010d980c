/*
 * Maps a HighlightColor to its colour name for PGN output. Red, green and yellow have names, and
 * every other value gives an empty string.
 */
using FrameWork;

namespace ChessFrameWork
{
    public static class HighlightColorExt
    {
        public static string ToPGNString(this HighlightColor _col)
        {
            switch(_col)
            {
                case HighlightColor.HC_RED:
                    return "Red";
                case HighlightColor.HC_GREEN:
                    return "Green";
                case HighlightColor.HC_YELLOW:
                    return "Yellow";
            }
            return "";
        }
    
    };
}
