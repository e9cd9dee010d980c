/*
 * Renders a single test as "column op ?" and appends the value to the parameter list, so the value
 * never enters the SQL text. The column name and operator are inserted verbatim.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MelraVia.SQLGen
{
    public class OpCond : ICond
    {
        private readonly string m_col;
        private readonly object m_val;
        private readonly string m_op;

        public OpCond(String _col, String _op, object _val)
        {
            m_col = _col;
            m_op = _op;
            m_val = _val;
        }

        public void ToString(List<object> _lstParams, StringBuilder _sb)
        {
            _sb.Append($"{m_col} {m_op} ?");
            _lstParams.Add(m_val);
        }

        public Boolean IsEmpty { get { return false; } }
    }
}
