/*
 * Tracks the viewer count of one channel. The constructor registers OnFetchChannelMetrics with the
 * SDK monitor, and each call asks the service for live metrics and stores the viewers in _viewers.
 */
using System.Net;
using System.Web;
using BriviRa.StreamingSdk;

namespace NormeLio
{
    class NormeLioMonitor : StreamMonitor
    {
        NormeLioProps _parent;
        string _username;
        string _channelName;

        public NormeLioMonitor(NormeLioProps parent, string username, string channelName)
        {
            _parent = parent;
            _username = username;

            _channelName = channelName;

            //register callback
            SetFetchChannelMetricsHandler(OnFetchChannelMetrics);
        }

        private void OnFetchChannelMetrics()
        {
            try
            {
                var channelMetrics = Api.GetChannelMetrics(_channelName);

                // An unsuccessful reply, a null parse or a network failure each set the count to
                // 0.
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
