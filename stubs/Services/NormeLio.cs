// Stand-in for the NormeLio app API that 011_NormeLio calls (Api in its Helper.cs): settings, channel
// info for a user name and MD5 password, live viewers, the game list and the channel's game.
// Not the service's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Services
{
    public class NormeLio : Service
    {
        public static readonly string[] HostNames = { "api.streamhost.example" };
        readonly List<string> _games;
        readonly DateTime _started = DateTime.UtcNow;

        public NormeLio(ServiceServer server) : base(server, "normelio")
        {
            _games = server.Data.normelio_games;
        }

        public override string[] Hosts { get { return HostNames; } }

        static string Md5(string text)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        }

        Account SignIn(Call call)
        {
            return Accounts.FirstOrDefault(a => a.user == call.Form["u"] && Md5(a.password) == call.Form["p"]);
        }

        static Reply Fail(string message)
        {
            return Reply.Json(new Dictionary<string, object> { { "success", false }, { "msg", message } });
        }

        public override Reply Handle(Call call)
        {
            Account account;
            switch (call.Path)
            {
                case "/api/app/get-settings":
                    return Reply.Json(new Dictionary<string, object> { { "success", true }, { "0", new { register_url = call.BaseUrl + "id.streamhost.example/register/index.html" } } });
                case "/api/app/channel-info":
                    account = SignIn(call);
                    if (account == null)
                        return Fail("Wrong user name or password.");
                    string game, description;
                    account.fields.TryGetValue("game", out game);
                    account.fields.TryGetValue("description", out description);
                    return Reply.Json(new
                    {
                        success = true,
                        channel = new
                        {
                            channelName = account.channel,
                            description,
                            createdDate = _started.ToString("yyyy-MM-dd"),
                            channelPage = "https://www.streamhost.example/" + account.channel,
                            broadcastUrl = "rtmp://ingest.streamhost.example/live/" + account.channel,
                            game,
                        }
                    });
                case "/api/app/get-live-channel-info":
                    account = Accounts.FirstOrDefault(a => a.channel == call.Query["channel"]);
                    if (account == null)
                        return Fail("No such channel.");
                    return Reply.Json(new { success = true, channel = new { broadcastStart = _started.ToString("s"), account.viewers } });
                case "/api/app/get-game-list":
                    return Reply.Json(new { success = true, games = _games });
                case "/api/app/update-channel":
                    account = SignIn(call);
                    if (account == null)
                        return Fail("Wrong user name or password.");
                    account.fields["game"] = call.Form["game"];
                    return Reply.Json(new { success = true, msg = "" });
            }
            return new Reply { Status = 404 };
        }
    }
}
