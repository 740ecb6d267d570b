/*
 * Supplies stream credentials to the streaming SDK. GetChannels logs in with the stored username
 * and password, records the channel's RTMP URL and stream name, and lists the channel; the GetRtmp
 * overloads read those stored values back. CheckRtmp only reports whether both stored values are
 * non-empty. Login and service errors are shown to the user in message boxes.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Web;
using System.Net;
using BriviRa.StreamingSdk;
using BriviRa.Quamelix.AddinFramework;

namespace NormeLio
{
    class NormeLioAuth : StreamAuth
    {
        NormeLioProps _parent;

        public NormeLioAuth(NormeLioProps parent)
        {
            _parent = parent;
        }

        #region StreamAuth, MemberMethods
        public override bool CheckRtmp()
        {
            Debug.WriteLine("CheckRtmp() called");

            string url, key;
            return GetRtmp(out url, out key);
        }

        public override Dictionary<string, string> GetChannels()
        {
            Debug.WriteLine("GetChannels() called");

            Dictionary<string, string> returnValue = base.GetChannels();

            // Without both credentials, no request is made and the base result is returned as it
            // is.
            if (!(String.IsNullOrEmpty(Username) || String.IsNullOrEmpty(Password)))
            {
                try
                {
                    var result = Api.GetChannelInfo(Username, Password);

                    if (result.success)
                    {
                        var channel = result.channel;

                        // Passing the URL through Uri normalizes it. A relative or malformed URL
                        // throws UriFormatException, which the WebException handler below does not
                        // catch.
                        Channel.RtmpUrl = new Uri(channel.broadcastUrl, UriKind.Absolute).AbsoluteUri;
                        Channel.StreamName = channel.channelName;

                        // The key is the channel name and the value is its page. Add throws if the
                        // base result already holds that name.
                        returnValue.Add(channel.channelName, channel.channelPage);
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(result.msg, _parent.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                catch (WebException)
                {
                    System.Windows.Forms.MessageBox.Show(_parent.GetLocalizedText("msgAPIError"), _parent.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }

            return returnValue;
        }

        public override bool GetRtmp(out string rtmpUrl, out string streamName)
        {
            rtmpUrl = Channel.RtmpUrl;
            streamName = Channel.StreamName;

            return !String.IsNullOrEmpty(rtmpUrl) && !String.IsNullOrEmpty(streamName);
        }

        public override bool GetRtmp(StartStreamArgs streamArgs)
        {
            bool returnValue = false;

            // With no password, the base call is skipped and false is returned; the SDK gets the
            // localized message through streamArgs.Exception.
            if (String.IsNullOrEmpty(streamArgs.Channel.Password))
            {
                streamArgs.Exception = new ShowMessageException(_parent.GetLocalizedText("msgPasswordEmpty"));
                return returnValue;
            }

            returnValue = base.GetRtmp(streamArgs);

            if (returnValue)
            {
                streamArgs.Channel.SetRtmpConfig("rtmp_args", "inline");
            }

            return returnValue;
        }
        #endregion
    }
}
