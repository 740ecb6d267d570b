using BriviRa.Quamelix.AddinFramework;

namespace BriviRa.Quamelix.AddIn
{
    /// <summary>
    /// The auth object of a custom RTMP channel: there is no service to ask, so the address is the
    /// RTMP URL and stream name typed into the channel being started.
    /// </summary>
    public class OAuthCustom : OAuth
    {
        Channel _channel;

        public override bool CheckRtmp()
        {
            string rtmpUrl, streamName;
            return GetRtmp(out rtmpUrl, out streamName);
        }

        public override bool GetRtmp(out string rtmpUrl, out string streamName)
        {
            rtmpUrl = _channel == null ? null : _channel.RtmpUrl;
            streamName = _channel == null ? null : _channel.StreamName;
            return !string.IsNullOrEmpty(rtmpUrl) && !string.IsNullOrEmpty(streamName);
        }

        public override bool GetRtmp(StartStreamArgs streamArgs)
        {
            _channel = streamArgs.Channel;
            ShareLink = _channel.Link;
            return base.GetRtmp(streamArgs);
        }
    }
}
