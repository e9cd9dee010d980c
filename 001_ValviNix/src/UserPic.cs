/*
 * Builds a picture URL on the account server for one user ID. The ID is HTML-encoded, then
 * Base64-encoded, and sent as the User property, which the flattening lowercases to user.
 */
using System;

using Object = System.Object;
using ValviNix.Messages;

namespace ValviNix
{
    public class UserPic
    {
        readonly string _strUID;
        public UserPic(string _strUID)
        {
            this._strUID = _strUID;
        }

        public Uri ToUri()
        {
            return new Uri(ValviNixClient.BuildRequestUrl(new
            {
                User = ValviNixClient.EncodeAndBase64(_strUID)
            }));
        }
    }
}
