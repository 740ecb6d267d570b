// Stand-in for the Twitch API (kraken) that 012_BriviRaQuamelixAddIn calls (OAuthTwitch): the
// password token grant, the token check, channels (read, and title and game set), ingests,
// streams, the user and commercials; and the ingest locations file. Not the service's code.
using System.Collections.Generic;
using System.Linq;

namespace Services
{
    public class Twitch : Service
    {
        public static readonly string[] HostNames = { "api.twitch.tv", "www.twitch.tv" };
        readonly ServiceServer _server;
        readonly Dictionary<string, string[]> _scopes = new Dictionary<string, string[]>();

        public Twitch(ServiceServer server) : base(server, "twitch")
        {
            _server = server;
        }

        public override string[] Hosts { get { return HostNames; } }

        static Reply Error(int status, string error, string message)
        {
            return Reply.Json(new { error, status, message }, status);
        }

        object ChannelOf(Account account, bool withKey)
        {
            string status, game;
            account.fields.TryGetValue("status", out status);
            account.fields.TryGetValue("game", out game);
            var channel = new Dictionary<string, object>
            {
                { "name", account.user }, { "display_name", account.channel }, { "url", "http://www.twitch.tv/" + account.user },
                { "status", status }, { "game", game }, { "logo", null },
            };
            if (withKey)
                channel["stream_key"] = StreamKey(account);
            return channel;
        }

        public override Reply Handle(Call call)
        {
            if (call.Host == "www.twitch.tv")
                return call.Path == "/ingest/locations.xml"
                    ? Reply.Xml("<config><locations>" + string.Concat(_server.Data.twitch_ingests.Select(n => "<location name=\"" + Escape(n) + "\" />")) + "</locations></config>")
                    : new Reply { Status = 404 };
            var path = call.Path.StartsWith("/kraken") ? call.Path.Substring("/kraken".Length) : call.Path;
            var auth = call.Headers["Authorization"] ?? "";
            var holder = auth.StartsWith("OAuth ") ? Holder(auth.Substring(6)) : null;
            if (path == "/oauth2/token" && call.Method == "POST")
            {
                var account = Find(call.Form["username"], call.Form["password"]);
                if (account == null)
                    return Error(401, "Unauthorized", "Invalid login credentials");
                var token = NewToken();
                Tokens[token] = account;
                _scopes[token] = (call.Form["scope"] ?? "").Split(' ', '+');
                return Reply.Json(new { access_token = token, scope = _scopes[token] });
            }
            if (path == "/" || path == "")
                return Reply.Json(new { token = holder == null ? (object)new { valid = false } : new { valid = true, user_name = holder.user, authorization = new { scopes = _scopes[auth.Substring(6)] } } });
            if (path == "/ingests")
                return Reply.Json(new { ingests = _server.Data.twitch_ingests.Select(n => new { name = n, url_template = IngestUrl(call, n) + "{stream_key}" }) });
            if (path == "/channel")
                return holder == null ? Error(401, "Unauthorized", "Token invalid or missing required scope") : Reply.Json(ChannelOf(holder, true));
            if (path == "/user")
                return holder == null ? Error(401, "Unauthorized", "Token invalid or missing required scope") : Reply.Json(new { name = holder.user, partnered = holder.fields.ContainsKey("partnered") && holder.fields["partnered"] == "true" });
            var parts = path.Trim('/').Split('/');
            var owner = parts.Length > 1 ? Accounts.FirstOrDefault(a => a.user == parts[1]) : null;
            if (owner == null)
                return Error(404, "Not Found", "Channel '" + (parts.Length > 1 ? parts[1] : "") + "' does not exist");
            if (parts[0] == "streams")
                return Reply.Json(new { stream = new { owner.viewers } });
            if (parts[0] == "channels" && parts.Length == 2 && call.Method == "GET")
                return Reply.Json(ChannelOf(owner, false));
            if (holder != owner)
                return Error(401, "Unauthorized", "Token invalid or missing required scope");
            if (parts[0] == "channels" && parts.Length == 2 && call.Method == "PUT")
            {
                if (call.Form["channel[status]"] != null) owner.fields["status"] = call.Form["channel[status]"];
                if (call.Form["channel[game]"] != null) owner.fields["game"] = call.Form["channel[game]"];
                return Reply.Json(ChannelOf(owner, false));
            }
            if (parts.Length == 3 && parts[2] == "commercial" && call.Method == "POST")
                return owner.fields.ContainsKey("partnered") && owner.fields["partnered"] == "true" ? new Reply { Status = 204, Body = "" } : Error(422, "Unprocessable Entity", owner.user + " is not a partner");
            return new Reply { Status = 404 };
        }

        /// <summary>
        /// An ingest's RTMP base, made from its display name. The ingests stand on this machine, at
        /// the stand-in's own address, so that a ping reaches them; nothing streams to them.
        /// </summary>
        static string IngestUrl(Call call, string name)
        {
            return "rtmp" + call.BaseUrl.Substring(4) + "live-" + new string(name.ToLowerInvariant().Where(char.IsLetter).ToArray()) + "/app/";
        }
    }
}
