using System.Collections.Generic;
using System.Text;

namespace MelraVia.SQLGen
{
    /// <summary>
    /// A WHERE condition: writes its text with ? placeholders and adds their values in order.
    /// </summary>
    public interface ICond
    {
        void ToString(List<object> _lstParams, StringBuilder _sb);
        bool IsEmpty { get; }
    }
}
