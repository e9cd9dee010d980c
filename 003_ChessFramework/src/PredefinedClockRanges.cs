/*
 * Defines paired ranges for the clock categories, one for starting time and one for the increment
 * of each category. The bullet, fast blitz and blitz pairs allow no increment, while the
 * blitz-with-increment pair narrows the time to 3 to 5 and needs an increment of 1 to 3.
 */
using System;
using FrameWork;
using Range = FrameWork.Range;

namespace ChessFrameWork
{
    public static class PredefinedClockRanges
    {
        public static readonly Range BULLET_TIME      = new Range(1, 2);
        public static readonly Range BULLET_INC       = new Range(0, 0);
        
        public static readonly Range FAST_BLITZ_TIME  = new Range(3, 4 );
        public static readonly Range FAST_BLITZ_INC   = new Range(0, 0 );

        public static readonly Range BLITZ_TIME       = new Range(5, 10 );
        public static readonly Range BLITZ_INC        = new Range(0, 0 );

        public static readonly Range BLITZ_INC_TIME   = new Range(3, 5 );
        public static readonly Range BLITZ_INC_INC    = new Range(1, 3 );

        public static readonly Range SLOW_TIME        = new Range(16, 120 );
        public static readonly Range SLOW_INC         = new Range(0,  30);
    }
}
