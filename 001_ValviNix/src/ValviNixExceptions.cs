/*
 * Raised by HttpReceiveResponse when a reply's Result marks an invalid token or server
 * maintenance, with the server's Result text as the message. They pass through HttpPost's rethrow.
 */
using System;

namespace ValviNix
{
    public class ValviNixInvalidTokenException : ValviNixException
    {
        public ValviNixInvalidTokenException(string _msg) : base(_msg) { }
        public ValviNixInvalidTokenException(string _msg, Exception _inner) : base(_msg, _inner) { }
    }

    public class CBServerMaintenanceException : ValviNixException
    {
        public CBServerMaintenanceException(string _msg) : base(_msg) { }
        public CBServerMaintenanceException(string _msg, Exception _inner) : base(_msg, _inner) { }
    }
}
