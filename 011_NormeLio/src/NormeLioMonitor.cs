using System.Net;
using System.Web;
using BriviRa.StreamingSdk;

namespace NormeLio
{
    class NormeLioMonitor : StreamMonitor
    {
        NormeLioProps Parent;
        string Username;
        string ChannelName;

        public NormeLioMonitor(NormeLioProps parent, string username, string channelName)
        {
            Parent = parent;
            Username = username;

            ChannelName = channelName;

            //register callback
            SetFetchChannelMetricsHandler(OnFetchChannelMetrics);
        }

        private void OnFetchChannelMetrics()
        {
            try
            {
                var channelMetrics = Api.GetChannelMetrics(ChannelName);

                _viewers = channelMetrics.success ? channelMetrics.channel.viewers : 0;
            }
            catch (HttpParseException)
            {
                _viewers = 0;
            }
            catch (WebException)
            {
                _viewers = 0;
            }
        }
    }
}
