namespace BriviRa.Quamelix.AddIn
{
    /// <summary>The Twitch viewer monitor: each poll asks the service for the channel's viewers.</summary>
    public class StreamMonitor : BriviRa.StreamingSdk.StreamMonitor
    {
        public StreamMonitor(OAuthTwitch auth)
        {
            SetFetchChannelMetricsHandler(() => _viewers = auth.GetViewerCount());
        }
    }
}
