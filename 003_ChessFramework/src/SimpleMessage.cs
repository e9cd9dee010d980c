/*
 * Sends a message of a socket type, or of a user type under USER, with its one int in IntVal.
 */
using FrameWork;

namespace ChessFrameWork
{
    /// <summary>
    /// A message with no payload whose one int travels as the message value.
    /// </summary>
    public class SimpleMessage : SocketMessageable
    {
        private readonly SocketsMessageType m_eSType;
        /// <summary>
        /// Stays 0 when built with a socket type, and only the user-type constructor sets it, after
        /// chaining to the first.
        /// </summary>
        private readonly int m_eUserType;

        public SimpleMessage(SocketsMessageType _eType, int _nVal)
        {
            m_eSType = _eType;
            IntVal = _nVal;
        }

        public SimpleMessage(UserDataMsgType _eType, int _nVal)
            : this(SocketsMessageType.USER, _nVal)
        {
            m_eUserType = (int)_eType;
        }

        protected override SocketsMessageType GetSocketsMsgType()
        {
            return m_eSType;
        }

        protected override int GetUserMsgType()
        {
            return m_eUserType;
        }
    }
}
