using System.Collections.Generic;
using BriviRa.Quamelix.AddinFramework;

namespace CalvaLin
{
    /// <summary>
    /// The auth object of a CalvaLin channel: the publish URL comes from the sign-in movie, which
    /// the form runs with the channel's push URL, user name and password.
    /// </summary>
    class Auth : StreamAuth
    {
        readonly Props _parent;

        public Auth(Props parent)
        {
            _parent = parent;
        }

        public override bool CheckRtmp()
        {
            try
            {
                string rtmpUrl, streamName;
                return GetRtmp(out rtmpUrl, out streamName);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>The one channel: the stream name typed into the form.</summary>
        public override Dictionary<string, string> GetChannels()
        {
            var channels = base.GetChannels();
            if (!string.IsNullOrEmpty(StreamChannel))
                channels[StreamChannel] = StreamChannel;
            return channels;
        }

        public override bool GetRtmp(out string rtmpUrl, out string streamName)
        {
            if (!_parent.GetRtmpFromFlash(out rtmpUrl, out streamName))
                return false;
            Channel.RtmpUrl = rtmpUrl;
            return true;
        }

        /// <summary>A sign-in that gives no publish URL ends the start with the add-in's message.</summary>
        public override bool GetRtmp(StartStreamArgs streamArgs)
        {
            bool ok = base.GetRtmp(streamArgs);
            if (!ok && streamArgs.Exception == null)
                streamArgs.Exception = new ShowMessageException(_parent.GetLocalizedText("msgAuthenticationFailed", "CalvaLin sign-in gave no publish URL."));
            return ok;
        }
    }
}
