// Stand-in for the DailyMotion API that 003_DailyMotion calls: a plain sign-in page that redirects
// with a code, the code and refresh-token grants, the user, the categories, live videos and their
// publish addresses. Not the service's code.
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Services
{
    public class DailyMotion : Service
    {
        public static readonly string[] HostNames = { "api.dailymotion.com" };
        readonly ServiceServer _server;
        readonly Dictionary<string, KeyValuePair<Account, string>> _codes = new Dictionary<string, KeyValuePair<Account, string>>();
        readonly Dictionary<string, Account> _refreshTokens = new Dictionary<string, Account>();
        readonly Dictionary<string, Account> _videos = new Dictionary<string, Account>();

        public DailyMotion(ServiceServer server) : base(server, "dailymotion")
        {
            _server = server;
        }

        public override string[] Hosts { get { return HostNames; } }

        static Reply Error(int code, string type, string message)
        {
            return Reply.Json(new { error = new { code, type, message } }, code);
        }

        Reply Issue(Account account)
        {
            var access = NewToken();
            var refresh = NewToken();
            Tokens[access] = account;
            _refreshTokens[refresh] = account;
            // The expires_in of 3600 seconds is only reported here: the access token is never aged
            // out, whereas an OAuth service stops accepting an access token once that time has
            // passed.
            return Reply.Json(new { access_token = access, expires_in = 3600, refresh_token = refresh, scope = "manage_videos userinfo", uid = (Accounts.IndexOf(account) + 1).ToString() });
        }

        public override Reply Handle(Call call)
        {
            if (call.Path == "/oauth/authorize")
            {
                var redirect = call.Query["redirect_uri"];
                var account = call.Method == "POST" ? Find(call.Form["dm_username"], call.Form["dm_password"]) : null;
                if (account == null)
                    return new Reply
                    {
                        ContentType = "text/html",
                        Body = "<html><body><form method=\"post\"><table><tr><td>User name</td><td><input name=\"dm_username\"></td></tr><tr><td>Password</td><td><input name=\"dm_password\" type=\"password\"></td></tr></table>" +
                            (call.Method == "POST" ? "<p>Wrong user name or password.</p>" : "") + "<div class=button_cont><input type=\"submit\" value=\"Sign in\"></div></form></body></html>",
                    };
                var code = NewToken();
                // The code is kept until it is exchanged, with no time limit, unlike OAuth, where
                // an authorization code is short-lived and refused after a few minutes.
                _codes[code] = new KeyValuePair<Account, string>(account, redirect);
                return new Reply { Status = 302, Location = redirect + (redirect.Contains("?") ? "&" : "?") + "code=" + code };
            }
            if (call.Path == "/oauth/token")
            {
                KeyValuePair<Account, string> issued;
                Account account;
                if (call.Form["grant_type"] == "authorization_code" && _codes.TryGetValue(call.Form["code"] ?? "", out issued) && issued.Value == call.Form["redirect_uri"])
                {
                    _codes.Remove(call.Form["code"]);
                    return Issue(issued.Key);
                }
                if (call.Form["grant_type"] == "refresh_token" && _refreshTokens.TryGetValue(call.Form["refresh_token"] ?? "", out account))
                {
                    _refreshTokens.Remove(call.Form["refresh_token"]);
                    return Issue(account);
                }
                return Reply.Json(new { error = "invalid_grant", error_description = "The code or refresh token is not valid for this redirect_uri." }, 400);
            }
            if (call.Path == "/channels")
                return Reply.Json(new { page = 1, limit = 100, total = _server.Data.dailymotion_channels.Count, has_more = false, list = _server.Data.dailymotion_channels });
            var holder = Holder(call.Query["access_token"]);
            if (holder == null)
                return Error(401, "invalid_token", "The access token is not valid.");
            if (call.Path == "/user/me")
                return Reply.Json(new { username = holder.user });
            if (call.Path == "/videos" && call.Method == "POST")
            {
                if (holder.fields.ContainsKey("live") && holder.fields["live"] != "true")
                    return Error(403, "access_forbidden", "You are not allowed to create live streams.");
                var id = "x" + (_videos.Count + 1001);
                _videos[id] = holder;
                return Reply.Json(new { id });
            }
            if (call.Path.StartsWith("/video/"))
            {
                var id = call.Path.Substring("/video/".Length);
                if (!_videos.ContainsKey(id) || _videos[id] != holder)
                    return Error(404, "not_found", "No such video.");
                return Reply.Json(new { live_publish_url = "rtmp://publish.dailymotion.com/publish-dm/" + id + "?auth=" + StreamKey(holder), url = "http://www.dailymotion.com/video/" + id });
            }
            return new Reply { Status = 404 };
        }
    }
}
