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

        public void SetFetchChannelMetricsHandler(Action handler)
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

        readonly System.Collections.Generic.Dictionary<string, string> _properties = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>A status the add-in reports for the broadcaster to show, e.g. of a commercial.</summary>
        public void SetProperty(string name, string value)
        {
            _properties[name] = value;
        }

        public string GetProperty(string name)
        {
            string value;
            return _properties.TryGetValue(name, out value) ? value : null;
        }
    }

    /// <summary>The viewer monitor of the token-based add-ins (002, 004): the add-in hands it each count it reads.</summary>
    public class LiveStats : StreamMonitor
    {
        public void SetViewerCount(int viewers)
        {
            _viewers = viewers;
        }
    }

    /// <summary>A token reply of the token-based add-ins (002, 004); error_desc is set where the service refused.</summary>
    public class AccessTokenJson
    {
        public string access_token, refresh_token, scope, token_type, username, error, error_desc;
        public int expires_in;

        /// <summary>The token of a stored account profile.</summary>
        public static AccessTokenJson FromProfile(ServiceProperties profile)
        {
            return new AccessTokenJson
            {
                username = profile.GetStringProperty("username"),
                access_token = profile.GetStringProperty("access_token"),
                refresh_token = profile.GetStringProperty("refresh_token"),
                expires_in = profile.GetIntegerProperty("expires_in"),
            };
        }

        /// <summary>The account profile that keeps this token for the user.</summary>
        public ServiceProperties ToProfile(string user)
        {
            var profile = new ServiceProperties();
            profile.SetStringProperty("username", user);
            profile.SetStringProperty("access_token", access_token);
            profile.SetStringProperty("refresh_token", refresh_token);
            profile.SetIntegerProperty("expires_in", expires_in);
            return profile;
        }
    }

    /// <summary>A live-channel reply of the token-based add-ins (002, 004).</summary>
    public class LiveChannelJson
    {
        public LiveChannel channel;

        public class LiveChannel
        {
            public string name;
            public int viewers;
        }
    }

    public class AnnounceUI : UserControl
    {
    }
}
