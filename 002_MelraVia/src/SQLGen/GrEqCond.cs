/*
 * Fixes the comparison operator for OpCond as equal, greater-or-equal, less-or-equal, LIKE or
 * not-equal. Each value is bound as a parameter.
 */
using System;

namespace MelraVia.SQLGen
{
    public class EqCond : OpCond
    {
        public EqCond(String _col, object _val) : base(_col, "=", _val)
        {
            
        }
    }

    public class GrEqCond : OpCond
    {
        public GrEqCond(String _col, object _val) : base(_col, ">=", _val)
        {
            
        }
    }

    public class LEqCond : OpCond
    {
        public LEqCond(String _col, object _val) : base(_col, "<=", _val)
        {
            
        }
    }

    /// <summary>
    /// The pattern is used as given, so the caller supplies any wildcards.
    /// </summary>
    public class LikeCond : OpCond
    {
        public LikeCond(String _col, String _val) : base(_col, "LIKE", _val)
        {
            
        }
    }

    public class NEqCond : OpCond
    {
        public NEqCond(String _col, object _val) : base(_col, "<>", _val)
        {

        }
    }
}
