/*
 * Serializable holder for an access token with its type, issue and expiry times, and user name.
 */
using System;

namespace rentetia.models
{
    [Serializable]
    public class Token
    {
        public string access_token;
        public DateTime expires;
        public DateTime issued;
        public long expires_in;
        public string token_type;
        public string userName;
    }
}
