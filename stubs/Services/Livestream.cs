// Stand-in for the Livestream channel guide that 007_BriviRa calls (OAuthLivestream): the account's
// channels, and the update of a channel's description. Not the service's code.
using System.Linq;
using System.Xml;

namespace Services
{
    public class Livestream : Service
    {
        public static readonly string[] HostNames = { "channelguide.api.livestream.com" };

        public Livestream(ServiceServer server) : base(server, "livestream") { }

        public override string[] Hosts { get { return HostNames; } }

        public override Reply Handle(Call call)
        {
            if (call.Path != "/programguide")
                return new Reply { Status = 404 };
            var args = call.Method == "POST" ? call.Form : call.Query;
            var account = Find(args["user"], args["password"]);
            if (account == null)
                return Reply.Xml("<response status=\"401\"><error>Invalid user name or password.</error></response>");
            switch (args["method"])
            {
                case "getChannels":
                    string description;
                    account.fields.TryGetValue("description", out description);
                    return Reply.Xml("<response status=\"200\"><channels><channel shortName=\"" + Escape(account.channel) + "\" description=\"" + Escape(description) + "\" /></channels></response>");
                case "updateChannelInfo":
                    if (args["channel"] != account.channel)
                        return Reply.Xml("<response status=\"403\">channel not found</response>");
                    var config = new XmlDocument();
                    config.LoadXml(args["configXml"]);
                    account.fields["description"] = config.SelectSingleNode("channel/description").InnerText;
                    return Reply.Xml("<?xml version=\"1.0\" encoding=\"utf-8\"?><response status=\"200\">updated</response>");
            }
            return Reply.Xml("<response status=\"400\">unknown method</response>");
        }
    }
}
