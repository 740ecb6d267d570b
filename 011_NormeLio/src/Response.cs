/*
 * Shapes of the service's JSON replies. Every reply type extends Response for the success flag and
 * msg text. Only Response, AdditionalMsg, RProviderSettings and ProviderSettings carry
 * DataContract attributes. The other types rely on public fields whose names must match the JSON
 * keys.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NormeLio
{
    //------ CLASSES --------

    [DataContract]
    public class Response
    {
        [DataMember]
        public bool success;

        [DataMember]
        public string msg;

        [DataMember]
        public AdditionalMsg additionalMsg;

        [DataContract]
        public class AdditionalMsg
        {
            [DataMember]
            public int result;

            [DataMember]
            public List<string> extra;
        }
    }

    [DataContract]
    public class RProviderSettings : Response
    {
        /// <summary>
        /// The settings object arrives under the JSON key "0", not under its field name.
        /// </summary>
        [DataMember(Name="0")]
        public ProviderSettings settings;
    }

    [DataContract]
    public class ProviderSettings : Response
    {
        [DataMember]
        public string register_url;
    }

    public class RChannelInfo : Response
    {
        public ChannelInfo channel;
    }

    public class ChannelInfo
    {
        public string channelName;
        public string description;
        public string createdDate;
        public string channelPage;
        public string broadcastUrl;
        public string game;
    }

    public class RChannelMetrics : Response
    {
        public ChannelMetrics channel;
    }

    public class ChannelMetrics
    {
        public string broadcastStart;
        public int viewers;
    }

    public class RGameList : Response
    {
        public List<string> games;
    }
}
