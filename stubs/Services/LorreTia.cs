// Stand-in for the LorreTia API that 002_LorreTia calls (its Urls.cs): app settings, the password
// token grant, and for a token the account's channels, ingest servers and live viewers.
// Not the service's code.
using System.Linq;

namespace Services
{
    public class LorreTia : Service
    {
        public static readonly string[] HostNames = { "api.lorretia.tv" };
        readonly ServiceServer _server;

        public LorreTia(ServiceServer server) : base(server, "lorretia")
        {
            _server = server;
        }

        public override string[] Hosts { get { return HostNames; } }

        public override Reply Handle(Call call)
        {
            if (call.Path == "/appsettings.php")
                return Reply.Json(new { success = true, register_url = "http://lorretia.tv/register.php?accounts=" + Accounts.Count });
            if (call.Path == "/token.php" && call.Method == "POST")
                return PasswordGrant(call);
            var account = Holder(call.Query["oauth_token"]);
            if (account == null)
                return InvalidToken();
            var id = (Accounts.IndexOf(account) + 1).ToString();
            switch (call.Path)
            {
                case "/getchannels.php":
                    return Reply.Json(new { channels = new[] { new { title = account.channel, name = StreamKey(account), channel_id = id, link = "http://lorretia.tv/" + account.channel } } });
                case "/getpublishurl.php":
                    return Reply.Json(new { ingests = _server.Data.lorretia_ingests.Select(n => new { name = n, url = "rtmp://" + n.ToLowerInvariant() + ".lorretia.tv/live" }) });
                case "/getlivechannel.php":
                    if (call.Query["channel_id"] != id)
                        return Reply.Json(new { error = "not_found" }, 404);
                    return Reply.Json(new { channel = new { name = account.channel, account.viewers } });
            }
            return new Reply { Status = 404 };
        }
    }
}
