/*
 * Joins non-empty child conditions with OR inside parentheses. Text and parameter values are
 * written in step, so placeholders match their values. The condition is empty when no child is
 * non-empty, and in that case it writes "()" if rendered anyway.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MelraVia.SQLGen
{
    public class ORCond : ICond
    {
        public void ToString(List<object> _lstParams, StringBuilder _sb)
        {
            Boolean bFirst = true;
            _sb.Append("(");
            foreach (ICond cnd in m_lstConds)
            {
                if (!cnd.IsEmpty)
                {
                    if (bFirst)
                    {
                        bFirst = false;
                    }
                    else
                    {
                        _sb.Append(" OR ");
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

        /// <summary>
        /// Children keep the order given here, which sets both the order of the text and the order
        /// of the parameters.
        /// </summary>
        public static ICond Create(params ICond[] args)
        {
            ORCond cnd = new ORCond();
            cnd.m_lstConds.AddRange(args);
            return cnd;
        }

        private readonly List<ICond> m_lstConds = new List<ICond>();

        public bool IsEmpty
        {
            get
            {
                foreach (ICond cnd in m_lstConds)
                {
                    if (!cnd.IsEmpty)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
    }
}
