namespace LWPGNParser
{
    /// <remarks/>
    public enum TokenType
    {
        /// <summary>
        /// Values follow declaration order, so NONE is 0 and is the default. Adding members
        /// anywhere but the end shifts every later value.
        /// </summary>
        NONE,
        UNKNOWN,

        /// <remarks/>
        EOF,

        /// <remarks/>
        HEAD_OP,

        /// <remarks/>
        HEAD_CL,

        /// <remarks/>
        STR_VAR,

        /// <remarks/>
        STR_VAL,

        /// <remarks/>
        COMMENT,

        /// <remarks/>
        VAR_OP,

        /// <remarks/>
        VAR_CL,

        /// <remarks/>
        RES_STAR,

        /// <remarks/>
        RES_1_0,

        /// <remarks/>
        RES_0_1,

        /// <remarks/>
        RES_1_2,

        /// <remarks/>
        BUCK,

        /// <remarks/>
        CHECK,

        /// <remarks/>
        MATE,

        /// <remarks/>
        MOVE,

        /// <remarks/>
        ROCHADE,

        /// <remarks/>
        NULLMOVE,

        /// <remarks/>
        NUM,

        /// <remarks/>
        DOT,

        /// <remarks/>
        LONG_ROCHADE,

        /// <remarks/>
        SHORT_ROCHADE,

        /// <remarks/>
        BAD,

        /// <remarks/>
        VERY_BAD,

        /// <remarks/>
        GOOD,

        /// <remarks/>
        VERY_GOOD,

        /// <remarks/>
        BAD_GOOD,

        /// <remarks/>
        GOOD_BAD
    }
}
