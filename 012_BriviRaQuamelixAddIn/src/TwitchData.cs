/*
 * Plain classes whose public fields receive the values of Twitch API JSON replies: channel, error,
 * token check, new token, ingest list, live stream and user.
 */
using System.Collections.Generic;

namespace Twitch
{
    // The replies of the Twitch API; member names are the JSON keys.

    public class OAuthTwitchChannel
    {
        /// <summary>
        /// One channel's details, including its stream key.
        /// </summary>
        public string name, display_name, url, status, game, logo, stream_key;
    }

    public class OAuthTwitchError
    {
        public string error, message, status;
    }

    public class OAuthResultNewToken
    {
        public string access_token, error, message, status;
    }

    public class OAuthTokenResult
    {
        public TokenInfo token;

        /// <summary>
        /// Whether the token is valid, whose it is, and the scopes it was granted under
        /// authorization.
        /// </summary>
        public class TokenInfo
        {
            public bool valid;
            public string user_name;
            public TokenAuthorization authorization;
        }

        public class TokenAuthorization
        {
            public List<string> scopes;
        }
    }

    public class OAuthTwitchIngest
    {
        public string name, url_template;
    }

    public class OAuthResultIngest
    {
        public List<OAuthTwitchIngest> ingests;
    }

    public class OAuthResultStream
    {
        public StreamInfo stream;

        /// <summary>
        /// Holds the viewer count of a live stream.
        /// </summary>
        public class StreamInfo
        {
            public int viewers;
        }
    }

    public class OAuthTwitchUser
    {
        public string name;
        public bool partnered;
    }
}
