using System;
using BriviRa.Quamelix.AddinFramework;

namespace BriviRa.Quamelix.AddIn
{
    /// <summary>The Twitch channel that the broadcaster's automatic setup creates.</summary>
    public class AutoSetup : ChannelProps
    {
        private static readonly Guid _serviceId = new Guid("4E7C2A19-6B0D-4F3E-8C52-1A9D7E3B6F20");

        public override Guid ServiceId
        {
            get { return _serviceId; }
        }
    }
}
