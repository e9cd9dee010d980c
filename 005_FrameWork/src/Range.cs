/*
 * Represents an integer interval kept in the First and Second slots of a Pair, with Min and Max as
 * aliases and Clone returning a new Range with the same bounds.
 */
namespace FrameWork {
    public class Range : Pair < int, int > 
        {
        public Range( int nMin, int nMax) {
            First = nMin;
            Second = nMax;
            }

        /// <summary>
        /// Both ends are inclusive: with Min 3 and Max 5, the values 3, 4 and 5 return true. If Min
        /// is greater than Max, no value is inside.
        /// </summary>
        public bool IsInside(int nIs) {
            if (First <= nIs)
            if (nIs <= Second)
                return true;
            return false;
            }

        public int Min {
            get {
                return First;
                }
            set {
                First = value;
                } 
            }


        public int Max {
            get {
                return Second;
                } 
            set {
                Second = value;
                }
            }



        public Range Clone()
            {
            return new Range(Min, Max);
            }

        }
}
