/*
 * Each method is static and keeps no state apart from two regexes built once when the class is
 * first used. ParseResult and ParseDate fall back to LINE or to zero fields for text they don't
 * recognise. ParseTControls splits a colon-separated list and keeps only the parts that give a
 * defined TControl. ResultToString and DateToString turn values back into text through the same
 * table lookups.
 */
using System.Linq;
using System.Text.RegularExpressions;

namespace ChessFrameWork
{
    /// <summary>
    /// Converts between text forms and values for game results, time controls and dates; the
    /// literal strings come from StringTable lookups.
    /// </summary>
    public static class PGNUtils
    {
        private static readonly Regex rxTCMoveTime = new Regex(A.StringTable.Get(4548));

        /// <summary>
        /// ParseTControl tries this pattern before rxTCMoveTime, so text matching both is read as
        /// moves, time and increment.
        /// </summary>
        private static readonly Regex rxTCMoveIncrTime = new Regex(A.StringTable.Get(4581));

        /// <summary>
        /// Any string not matched, null included, gives LINE, the same result as the explicit LINE
        /// text.
        /// </summary>
        public static GameResult ParseResult(string _strRes)
        {
            if (_strRes == (A.StringTable.Get(923)))
                return GameResult.DRAW;
            if (_strRes == (A.StringTable.Get(916)))
                return GameResult.WHITE_WINS;
            if (_strRes == (A.StringTable.Get(909)))
                return GameResult.BLACK_WINS;
            if (_strRes == (A.StringTable.Get(4477)))
                return GameResult.LINE;
            return GameResult.LINE;
        }
        
        /// <summary>
        /// Null or empty input returns null, while a non-empty string whose parts all fail returns
        /// an empty array.
        /// </summary>
        public static TControl[] ParseTControls(string _strTC)
        {
            if (string.IsNullOrEmpty(_strTC))
            {
                return null;
            }

            return _strTC.Split(':')
                .Select(strTC => ParseTControl(strTC))
                .Where(tc => tc != null && tc.IsDefined)
                .ToArray();
        }

        /// <summary>
        /// The two special strings checked first give null, which ParseTControls drops.
        /// </summary>
        private static TControl ParseTControl(string _strTC)
        {
            if (_strTC == A.StringTable.Get(4480))
                return null;
            if (_strTC == A.StringTable.Get(3370))
                return null;
            Match timeMovesIncr = rxTCMoveIncrTime.Match(_strTC);
            if (timeMovesIncr.Success)
            {
                var moves = 0;
                var time = 0;
                var incr = 0;

                // A missing or non-numeric group fails TryParse and leaves 0. For example, moves
                // 40 with incr 0 gives TOURN, moves 0 with incr 30 gives FISCHER, and moves 40
                // with incr 30 gives TOURN.
                bool ok1 = int.TryParse(timeMovesIncr.Groups[(A.StringTable.Get(4483))].Value, out moves);
                bool ok2 = int.TryParse(timeMovesIncr.Groups[(A.StringTable.Get(4490))].Value, out time);
                bool ok3 = int.TryParse(timeMovesIncr.Groups[(A.StringTable.Get(4499))].Value, out incr);

                // With an increment and zero moves it is FISCHER (countdown), otherwise TOURN.
                return new TControl
                {
                    TimeSecs = time,
                    timeType = incr == 0 ? TCType.TCT_TOURN :
                        moves == 0 ? TCType.TCT_FISCHER :
                        TCType.TCT_TOURN,
                    IncSecs = incr,
                    moves = moves
                };
            }
            Match timeMove = rxTCMoveTime.Match(_strTC);
            if (timeMove.Success)
            {
                // Uses int.Parse, so a captured number too large for int throws out of
                // ParseTControls.
                var time = int.Parse(timeMove.Groups[(A.StringTable.Get(4506))].Value);
                return new TControl
                {
                    TimeSecs = time,
                    timeType = TCType.TCT_TIME
                };
            }
            return null;
        }

        /// <summary>
        /// The text for LINE, also used for unknown values, is the one ParseResult maps back to
        /// LINE.
        /// </summary>
        public static string ResultToString(GameResult _res)
        {
            switch (_res)
            {
                case GameResult.WHITE_WINS: return A.StringTable.Get(916);
                case GameResult.BLACK_WINS: return A.StringTable.Get(909);
                case GameResult.DRAW: return A.StringTable.Get(923);
                case GameResult.LINE:
                default:
                    return A.StringTable.Get(4477);
            }
        }

        /// <summary>
        /// Splits on '.'; a missing or non-numeric field becomes 0 and extra parts are ignored.
        /// "1999.05" gives 1999, 5, 0 and "1999.xx.12" gives 1999, 0, 12. Null input throws.
        /// </summary>
        public static FrameWork.CBDate ParseDate(string _strDate)
        {
            var parts = _strDate.Split('.');
            var year = 0;
            var month = 0;
            var day = 0;
            if (parts.Length > 0)
            {
                bool ok1 = int.TryParse(parts[0], out year);
                if (parts.Length > 1)
                {
                    bool ok2 = int.TryParse(parts[1], out month);
                    if (parts.Length > 2)
                    {
                        bool ok3 = int.TryParse(parts[2], out day);
                    }
                }
            }
            return new FrameWork.CBDate(year, month, day);
        }

        public static string DateToString(FrameWork.CBDate _dt)
        {
            // Format text with three slots, filled in year, month, day order.
            string strRes = A.StringTable.Get(4515);
            string year;
            if (_dt.Year == 0)
            {
                year = A.StringTable.Get(3418);
            }
            else
            {
                year = _dt.Year.ToString();
            }
            string month;
            // Month and day use the same placeholder text when zero and the same number format
            // otherwise. The year uses its own placeholder and plain ToString.
            if (_dt.Month == 0)

            {
                month = A.StringTable.Get(4538);
            }
            else
            {
                month = _dt.Month.ToString(A.StringTable.Get(4543));
            }
            string day;
            if (_dt.Day == 0)
            {
                day = A.StringTable.Get(4538);
            }
            else
            {
                day = _dt.Day.ToString(A.StringTable.Get(4543));
            }
            return string.Format(strRes, year, month, day);
        }
    }
}
