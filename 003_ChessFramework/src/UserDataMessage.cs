using FrameWork;

namespace ChessFrameWork
{
    /// <summary>
    /// A USER message of one user data type; the payload is filled by the caller.
    /// </summary>
    public class UserDataMessage : CSocketsMessage
    {
        public UserDataMessage(UserDataMsgType _eType)
            : base(SocketsMessageType.USER)
        {
            SetUserType((short)_eType);
        }
    }
}
