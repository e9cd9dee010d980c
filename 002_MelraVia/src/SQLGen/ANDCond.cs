/*
 * Joins child conditions with AND into a parenthesised SQL fragment. Each child's text goes to the
 * shared StringBuilder and its values go to the shared list in the same order, so the ?
 * placeholders line up with their values. Empty children are skipped, and the whole condition is
 * empty when it has no non-empty child.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MelraVia.SQLGen
{
    public class ANDCond : ICond
    {
        private readonly List<ICond> m_lstConds = new List<ICond>();

        /// <summary>
        /// If every child is empty this writes "()", so callers check IsEmpty first, as
        /// SQLWhereCond does.
        /// </summary>
        public void ToString(List<object> _lstParams, StringBuilder _sb)
        {
            Boolean bFirst = true;
            _sb.Append("(");
            foreach(ICond cnd in m_lstConds)
            {
                if(!cnd.IsEmpty)
                {
                    if(bFirst)
                    {
                        bFirst = false;
                    }
                    else
                    {
                        _sb.Append(" AND ");
                    }
                    
                    cnd.ToString(_lstParams, _sb);
                }
            }
            _sb.Append(")");
        }

        public void Add(ICond _cond)
        {
            m_lstConds.Add(_cond);
        }

        public static ICond Create(params ICond[] args)
        {
            ANDCond cnd = new ANDCond();
            cnd.m_lstConds.AddRange(args);
            return cnd;
        }

        public bool IsEmpty
        {
            get
            {
                foreach(ICond cnd in m_lstConds)
                {
                    if(!cnd.IsEmpty)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

    }
}
