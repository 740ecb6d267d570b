using BriviRa.Quamelix.AddinFramework;

namespace GoodGame
{
    /// <summary>
    /// Value for the response_type parameter.
    /// </summary>
    public static class ResponseTypes
    {
        public const string Token = "token";
    }

    /// <summary>
    /// Permission names a token can be requested with.
    /// </summary>
    internal static class Scopes
    {
        public const string UserRead = "user_read";
        public const string UserWrite = "user_write";
        public const string UserSchedule = "user_schedule";
        public const string UserFavorites = "user_favorites";
        public const string ChannelRead = "channel_read";
        public const string ChannelWrite = "channel_write";
    }

    /// <summary>
    /// Query and body parameter names; TokenAndChannelId is a format string taking the token first,
    /// then the channel id.
    /// </summary>
    internal static class UrlParams
    {
        public const string ResponseType = "response_type";
        public const string RedirectUri = "redirect_uri";
        public const string OauthToken = "oauth_token";
        public const string Username = "username";
        public const string Password = "password";
        public const string ClientID = "client_id";
        public const string ClientSecret = "client_secret";
        public const string Scope = "scope";
        public const string RefreshToken = "refresh_token";
        public const string TokenAndChannelId = "oauth_token={0}&channel_id={1}";
    }

    internal static class Urls
    {
        /// <summary>
        /// Returns the channels the signed-in user can stream to; its ids feed getpublishurl.
        /// </summary>
        public const string GetChannelsUrl = "https://goodgame.ru/api/getchannels";
        /// <summary>
        /// The client_secret query value is sent on every token request.
        /// </summary>
        public const string TokenUrl = "https://goodgame.ru/api/token?client_secret=YOUR_CLIENT_SECRET";
        //Body arguments: oauth_token (string, required), channel (value returned from getchannels).
        //Response: as JSON (server, key) or XML format: containing RTMP address and stream key

        //Request for GET method: https://goodgame.ru/api/getpublishurl?oauth_token={oauth_token}&channel_id={channel_id}
        //GET request parameters:
        //oauth_token (string, required) - response from token query
        //channel_id (integer, required ) - response from getchannels, for example
        public const string GetPublishUrl = "https://goodgame.ru/api/getpublishurl";

        //API not supported now for the livestatus of the current user. 
        //Hence using the following workaround. GG's staffs can only continue to check 
        //if the frontend exposed dynamic resized js and css, which may need the results of the following request.
        //http://goodgame.ru/getlivechannel.php?name={username} //returns a P html file.
        public const string GetLiveChannelUrl = "http://goodgame.ru/getlivechannel";
    }
}
