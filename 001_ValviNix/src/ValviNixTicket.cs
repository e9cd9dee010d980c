using System;
using ValviNix.Messages;

namespace ValviNix
{
    /// <summary>
    /// A user's session on the account server; makes requests on the user's behalf.
    /// </summary>
    public class ValviNixTicket
    {
        public ValviNixTicket(string _strUser, string _strToken)
        {
            User = _strUser;
            Token = _strToken;
        }

        public string User { get; }
        public string Token { get; }

        public TReq To<TReq>() where TReq : UserRequest, new()
        {
            return new TReq { User = User, Token = Token };
        }

        public TReq To<TReq>(Action<TReq> _init) where TReq : UserRequest, new()
        {
            var req = To<TReq>();
            _init(req);
            return req;
        }
    }
}
