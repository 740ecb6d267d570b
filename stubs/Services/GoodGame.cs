// Stand-in for the GoodGame API that 004_GoodGame calls (its Urls.cs): the password token grant, and
// for a token the account's channels and a channel's server and stream key; live viewers by user
// name. Not the service's code.
using System.Linq;

namespace Services
{
    public class GoodGame : Service
    {
        public static readonly string[] HostNames = { "goodgame.ru" };

        public GoodGame(ServiceServer server) : base(server, "goodgame") { }

        public override string[] Hosts { get { return HostNames; } }

        public override Reply Handle(Call call)
        {
            if (call.Path == "/api/token" && call.Method == "POST")
                return PasswordGrant(call);
            if (call.Path == "/getlivechannel")
            {
                var live = Accounts.FirstOrDefault(a => a.user == call.Query["name"]);
                return live == null ? Reply.Json(new { error = "not_found" }, 404) : Reply.Json(new { channel = new { name = live.channel, live.viewers } });
            }
            var account = Holder(call.Query["oauth_token"]);
            if (account == null)
                return InvalidToken();
            var id = (Accounts.IndexOf(account) + 1).ToString();
            switch (call.Path)
            {
                case "/api/getchannels":
                    return Reply.Json(new { channels = new[] { new { id, name = account.channel, link = "http://goodgame.ru/channel/" + account.channel + "/" } } });
                case "/api/getpublishurl":
                    if (call.Query["channel_id"] != id)
                        return Reply.Json(new { error = "not_found" }, 404);
                    return Reply.Json(new { server = "rtmp://live.goodgame.ru/live", key = StreamKey(account) });
            }
            return new Reply { Status = 404 };
        }
    }
}
