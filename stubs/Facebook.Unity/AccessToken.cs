// Stand-in of the Facebook SDK: the token of a login (none is ever given, as no account exists here).
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; private set; }

        public DateTime ExpirationTime { get; private set; }

        public IEnumerable<string> Permissions { get; private set; }

        public string TokenString { get; private set; }
    }
}
