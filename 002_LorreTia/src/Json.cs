namespace LorreTia
{
    using System.Collections.Generic;

    /// <summary>The failure a sign-in reports when the service gives no text of its own.</summary>
    public class ErrorJson
    {
        public string error_code;
    }

    public class AppSettingsJson
    {
        public bool success;
        public string register_url;
    }

    public class ChannelJson
    {
        public string title, name, channel_id, link;
    }

    public class ChannelsJson
    {
        public List<ChannelJson> channels;
    }

    public class IngestJson
    {
        public string name, url;
    }

    public class PublishJson
    {
        public List<IngestJson> ingests;
    }
}
