/*
 * Web API endpoint address templates for the streaming service. In the composite-format
 * placeholders, {0} takes the OAuth token and {1}, where present, a channel ID, so callers must
 * supply the values in that order.
 */
namespace LorreTia
{
    static class Urls
    {
        public const string AppSettingsUrl = "https://api.lorretia.tv/appsettings.php";
        public const string GetChannelsUrl = "https://api.lorretia.tv/getchannels.php?oauth_token={0}";
        public const string TokenUrl = "https://api.lorretia.tv/token.php";
        public const string GetPublishUrl = "https://api.lorretia.tv/getpublishurl.php?oauth_token={0}";
        public const string GetLiveChannelUrl = "https://api.lorretia.tv/getlivechannel.php?oauth_token={0}&channel_id={1}";
        public const string UpdateChannelUrl = "https://api.lorretia.tv/updatechannel.php?oauth_token={0}&channel_id={1}";
    }
}
