// Stand-in for the broadcaster's add-in SDK (BriviRa.StreamingSdk): the viewer monitor base and the
// announce panel base. Not the broadcaster's code.
using System;
using System.Windows.Forms;
using BriviRa.Quamelix.AddinFramework;

namespace BriviRa.StreamingSdk
{
    /// <summary>Polls a channel's metrics through the handler the add-in registers.</summary>
    public class StreamMonitor : IStreamStat
    {
        Action _fetch;
        protected int _viewers;

        /// <summary>How often the broadcaster polls, in milliseconds.</summary>
        public int Interval { get; set; }

        protected void SetFetchChannelMetricsHandler(Action handler)
        {
            _fetch = handler;
        }

        public void FetchChannelMetrics()
        {
            if (_fetch != null) _fetch();
        }

        public int GetViewerCount()
        {
            return _viewers;
        }
    }

    public class AnnounceUI : UserControl
    {
    }
}
