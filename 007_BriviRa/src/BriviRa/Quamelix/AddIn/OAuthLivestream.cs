/*
 * Builds Livestream publishing settings on top of the OAuth base class. It lists the user's
 * channels from the channel-guide API, assembles an RTMP publish URL that carries the credentials
 * and optional buffer and aspect options, and posts a channel description back. Set BufferTime,
 * VideoWidth and VideoHeight before calling GetRtmp(out, out), because that method reads them. The
 * StartStreamArgs overload lets the base class produce the URL first and then appends recording
 * flags to it. Missing credentials or failed requests lead to a base-class fallback or a false
 * result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security;
using System.Text;
using System.Web;
using System.Xml;
using BriviRa.Quamelix.AddinFramework;

namespace BriviRa.Quamelix.AddIn
{
    public class OAuthLivestream : OAuth
    {
        string m_bufferTime;
        public string BufferTime { get { return m_bufferTime; } set { m_bufferTime = value; } }

        int m_videoWidth;
        public int VideoWidth { get { return m_videoWidth; } set { m_videoWidth = value; } }

        int m_videoHeight;
        public int VideoHeight { get { return m_videoHeight; } set { m_videoHeight = value; } }

        /// <summary>
        /// Reports only whether a publish URL can be built. The URL itself is discarded, and any
        /// exception counts as failure.
        /// </summary>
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

        public override Dictionary<string, string> GetChannels()
        {
            // With no user name the method returns null, not an empty dictionary.
            if (string.IsNullOrEmpty(username))
                return null;

            XmlDocument xdoc = new XmlDocument();
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                // A DOCTYPE in the response is ignored instead of being processed or rejected.
                settings.DtdProcessing = DtdProcessing.Ignore;
                using (XmlReader reader = XmlReader.Create("https://channelguide.api.livestream.com/programguide?method=getChannels&user=" + HttpUtility.UrlEncode(username)
                          + "&password=" + HttpUtility.UrlEncode(password), settings))
                {
                    xdoc.Load(reader);
                }
                XmlNodeList channels = xdoc.SelectNodes("response/channels/channel");
                Dictionary<string, string> channelLinks = new Dictionary<string, string>();
                foreach (XmlNode node in channels)
                {
                    // A channel without a shortName attribute, or with a duplicate one
                    // (Dictionary.Add throws), is skipped while the rest still load.
                    try
                    {
                        string channel = node.Attributes["shortName"].Value;
                        channelLinks.Add(channel, "http://www.livestream.com/" + channel);
                    }
                    catch { }
                }

                return channelLinks;
            }
            catch
            {
                // Any network or XML failure falls back to the base class's channel list.
                return base.GetChannels();
            }
        }

        public override bool GetRtmp(out string rtmpUrl, out string streamName)
        {
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
                return base.GetRtmp(out rtmpUrl, out streamName);

            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("rtmp://publish.livestream.com/mogulus/{0}",
                            HttpUtility.UrlEncode(StreamChannel));
            sb.AppendFormat("/username={0}", HttpUtility.UrlEncode(username));
            sb.AppendFormat("/password={0}", HttpUtility.UrlEncode(password));
            sb.Append("/isAutoLive=true");
            // BufferTime is appended as the stored string, without parsing or encoding.
            if (!string.IsNullOrEmpty(BufferTime))
                sb.AppendFormat("/bufferTime={0}", BufferTime);
            // Only the ratio from Resolution.ComputeAspectRatio is sent, not the pixel size, and
            // only when both dimensions are positive.
            if (VideoHeight > 0 && VideoWidth > 0)
            {
                int aspectWidth, aspectHeight;
                Resolution.ComputeAspectRatio(VideoWidth, VideoHeight, out aspectWidth, out aspectHeight);
                sb.AppendFormat("/aspectWidth={0}/aspectHeight={1}", aspectWidth, aspectHeight);
            }

            rtmpUrl = sb.ToString();
            streamName = StreamChannel;
            return true;
        }

        public override bool GetRtmp(StartStreamArgs streamArgs)
        {
            bool ok = base.GetRtmp(streamArgs);
            // Recording flags are added only when the base URL was built and the channel asks for
            // recording.
            if (ok && streamArgs.Channel.RecordStream)
            {
                StringBuilder sb = new StringBuilder(streamArgs.RtmpUrl);
                sb.Append("/autorecord=true");
                int autoVOD;
                // The value is parsed culture-invariantly. A missing or non-numeric value leaves
                // 0, so only a nonzero integer adds autoVOD=true.
                int.TryParse(streamArgs.Channel.GetRtmpConfig("autoVOD"), NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out autoVOD);
                if (autoVOD != 0)
                    sb.Append("/autoVOD=true");
                // The extended URL is written to both the args and the channel, so later reads of
                // either one see it.
                streamArgs.RtmpUrl = streamArgs.Channel.RtmpUrl = sb.ToString();
            }

            // The bandwidth test is switched off on every call, even when the base call fails.
            streamArgs.bwtest = false;
            return ok;
        }

        public bool UpdateChannel(string description)
        {
            // The description is XML-escaped first and then URL-encoded, so it cannot break the
            // configXml markup. The channel name is only URL-encoded.
            string template = "method=updateChannelInfo&user={0}&password={1}&channel={2}&configXml=<channel><full_name>{2}</full_name><description>{3}</description></channel>";
            string data = string.Format(template, HttpUtility.UrlEncode(username), HttpUtility.UrlEncode(password), HttpUtility.UrlEncode(StreamChannel), HttpUtility.UrlEncode(SecurityElement.Escape(description)));
            try
            {
                string result = WebRequest(OAuthBase.Method.POST, "https://channelguide.api.livestream.com/programguide", data);
                XmlDocument xdoc = new XmlDocument();
                // With no resolver, external resources referenced by the response are not fetched
                // during parsing.
                xdoc.XmlResolver = null;
                xdoc.LoadXml(result);
                XmlNode node = xdoc.DocumentElement;
                // A missing status attribute throws here and is turned into false by the catch.
                return node.Attributes["status"].Value == "200" && !node.InnerText.Contains("not");
            }
            catch
            {
                return false;
            }
        }
    }
}
