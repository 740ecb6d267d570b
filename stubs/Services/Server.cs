// Stand-in for the streaming services the add-ins call: an HttpListener on 127.0.0.1 that answers
// each service's requests from the accounts in accounts.json and the state its calls build up.
// Not any service's code. A request's first path segment names the service host it was meant for.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Script.Serialization;

namespace Services
{
    /// <summary>One request, with the service host taken off its path.</summary>
    public class Call
    {
        public string Method, Host, Path, Body, BaseUrl;
        public NameValueCollection Query, Form, Headers;
    }

    public class Reply
    {
        public int Status = 200;
        public string ContentType = "text/plain", Body = "", Location;

        public static Reply Json(object value, int status = 200)
        {
            return new Reply { Status = status, ContentType = "application/json", Body = new JavaScriptSerializer().Serialize(value) };
        }

        public static Reply Xml(string body)
        {
            return new Reply { ContentType = "text/xml", Body = body };
        }
    }

    /// <summary>An account of one service, as the data file gives it; Fields holds what update calls change.</summary>
    public class Account
    {
        public string service, user, password, channel;
        public int viewers;
        public Dictionary<string, string> fields = new Dictionary<string, string>();
    }

    /// <summary>One service: the hosts it answers for and its handler.</summary>
    public abstract class Service
    {
        protected readonly List<Account> Accounts;

        protected Service(ServiceServer server, string name)
        {
            Accounts = server.Data.accounts.Where(a => a.service == name).ToList();
        }

        public abstract string[] Hosts { get; }

        public abstract Reply Handle(Call call);

        protected Account Find(string user, string password)
        {
            return Accounts.FirstOrDefault(a => string.Equals(a.user, user, StringComparison.OrdinalIgnoreCase) && a.password == password);
        }

        protected static string NewToken()
        {
            return Guid.NewGuid().ToString("N");
        }

        protected readonly Dictionary<string, Account> Tokens = new Dictionary<string, Account>();

        /// <summary>The account a token was issued to, or null.</summary>
        protected Account Holder(string token)
        {
            Account account;
            // Issued tokens are never removed from Tokens, so any token stays valid until this
            // process stops, unlike an OAuth service, which rejects an access token after its
            // expires_in.
            return token != null && Tokens.TryGetValue(token, out account) ? account : null;
        }

        /// <summary>The OAuth password grant: a token pair for the right user name and password, else error_desc.</summary>
        protected Reply PasswordGrant(Call call)
        {
            var account = Find(call.Form["username"], call.Form["password"]);
            if (account == null)
                return Reply.Json(new { error = "invalid_grant", error_desc = "Wrong user name or password." }, 400);
            var token = NewToken();
            Tokens[token] = account;
            // The refresh token returned here is not recorded anywhere, so no later call can
            // redeem it, unlike OAuth, where a refresh token can be exchanged at the token
            // endpoint for a new access token.
            return Reply.Json(new { access_token = token, refresh_token = NewToken(), expires_in = 3600, token_type = "bearer", scope = call.Form["scope"] });
        }

        protected static Reply InvalidToken()
        {
            return Reply.Json(new { error = "invalid_token", error_desc = "The access token is not valid." }, 401);
        }

        /// <summary>The account's stream key: its channel and a digest of its user name.</summary>
        protected static string StreamKey(Account account)
        {
            using (var sha = System.Security.Cryptography.SHA1.Create())
                return account.channel + "_" + string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(account.user)).Take(4).Select(b => b.ToString("x2")));
        }

        protected static string Escape(string text)
        {
            return System.Security.SecurityElement.Escape(text ?? "");
        }
    }

    public class ServiceData
    {
        public List<Account> accounts = new List<Account>();
        public List<string> normelio_games = new List<string>();
        public List<string> lorretia_ingests = new List<string>();
        public List<Dictionary<string, string>> dailymotion_channels = new List<Dictionary<string, string>>();
        public List<string> twitch_ingests = new List<string>();
    }

    public class ServiceServer : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        readonly Dictionary<string, Service> _services = new Dictionary<string, Service>(StringComparer.OrdinalIgnoreCase);
        public readonly ServiceData Data;
        public readonly string BaseUrl;

        public ServiceServer(int port)
        {
            var file = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(new Uri(typeof(ServiceServer).Assembly.CodeBase).LocalPath), "accounts.json");
            Data = new JavaScriptSerializer().Deserialize<ServiceData>(File.ReadAllText(file));
            foreach (var service in new Service[] { new NicoVideo(this), new NormeLio(this), new LorreTia(this), new GoodGame(this), new DailyMotion(this), new Livestream(this), new Twitch(this) })
                foreach (var host in service.Hosts)
                    _services[host] = service;
            BaseUrl = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>The service hosts this server stands in for.</summary>
        public static string[] Hosts
        {
            get { return new[] { NicoVideo.HostNames, NormeLio.HostNames, LorreTia.HostNames, GoodGame.HostNames, DailyMotion.HostNames, Livestream.HostNames, Twitch.HostNames }.SelectMany(h => h).ToArray(); }
        }

        public static ServiceServer StartOnFreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return new ServiceServer(port);
        }

        void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                Reply reply;
                try { reply = Answer(context.Request); }
                catch (Exception ex) { reply = new Reply { Status = 500, Body = ex.Message }; }
                var response = context.Response;
                response.StatusCode = reply.Status;
                response.ContentType = reply.ContentType + "; charset=utf-8";
                if (reply.Location != null)
                    response.RedirectLocation = reply.Location;
                var bytes = Encoding.UTF8.GetBytes(reply.Body);
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
                response.Close();
            }
        }

        Reply Answer(HttpListenerRequest request)
        {
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();
            var path = request.Url.AbsolutePath.TrimStart('/');
            int slash = path.IndexOf('/');
            var call = new Call
            {
                Method = request.HttpMethod,
                Host = slash < 0 ? path : path.Substring(0, slash),
                Path = slash < 0 ? "/" : path.Substring(slash),
                Body = body,
                BaseUrl = BaseUrl,
                Query = HttpUtility.ParseQueryString(request.Url.Query),
                Headers = request.Headers,
                Form = (request.ContentType ?? "").StartsWith("application/x-www-form-urlencoded") ? HttpUtility.ParseQueryString(body) : new NameValueCollection(),
            };
            Service service;
            if (!_services.TryGetValue(call.Host, out service))
                return new Reply { Status = 404, Body = "No stand-in for " + call.Host };
            lock (service)
                return service.Handle(call);
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
