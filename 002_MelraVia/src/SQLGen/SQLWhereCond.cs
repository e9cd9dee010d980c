/*
 * Top-level AND condition that renders the text of a WHERE clause. It yields "1=1" when empty so
 * the clause stays valid. Params regenerates the text on every read, so its values match the
 * current children.
 */
using System.Collections.Generic;
using System.Text;

namespace MelraVia.SQLGen
{
    public class SQLWhereCond : ANDCond
    {
        private readonly StringBuilder m_sb = new StringBuilder();
        private readonly List<object> m_lstParams = new List<object>();

        public override string ToString()
        {
            if(IsEmpty)
            {
                return "1=1";
            }
            Generate();
            return m_sb.ToString();
        }

        private void Generate()
        {
            m_lstParams.Clear();
            m_sb.Clear();
            this.ToString(m_lstParams, m_sb);
        }

        public List<object> Params
        {
            get
            {
                Generate();
                return m_lstParams;
            }
        }
    }
}
