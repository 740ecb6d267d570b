// Stand-in for the Google client libraries: the in-memory state that stands for Google's servers
// (accounts, tokens, broadcasts, streams, videos, moments). Not Google's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Google.StandIn
{
    /// <summary>A Google account, named by the sign-in code that reached it.</summary>
    internal class Account
    {
        public string Name;
        public readonly List<Apis.Youtube.v3.Data.LiveBroadcast> Broadcasts = new List<Apis.Youtube.v3.Data.LiveBroadcast>();
        public readonly List<Apis.Youtube.v3.Data.LiveStream> Streams = new List<Apis.Youtube.v3.Data.LiveStream>();
        public readonly List<YouTube.Video> Videos = new List<YouTube.Video>();
        public readonly List<Apis.Plus.v1.Data.Moment> Moments = new List<Apis.Plus.v1.Data.Moment>();
    }

    internal static class Cloud
    {
        public static readonly object Lock = new object();
        static readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
        static readonly Dictionary<string, KeyValuePair<Account, DateTime>> AccessTokens = new Dictionary<string, KeyValuePair<Account, DateTime>>();
        static readonly Dictionary<string, Account> RefreshTokens = new Dictionary<string, Account>();
        /// <summary>The refresh token each access token was issued with: the pair that a revoke ends.</summary>
        static readonly Dictionary<string, string> Pairs = new Dictionary<string, string>();
        static readonly Random Random = new Random();
        public static readonly TimeSpan TokenLifetime = TimeSpan.FromHours(1);

        /// <summary>Drops a known access or refresh token with the rest of its pair; false for an unknown one.</summary>
        public static bool Revoke(string token)
        {
            lock (Lock)
            {
                if (token == null || !AccessTokens.ContainsKey(token) && !RefreshTokens.ContainsKey(token))
                    return false;
                string refresh;
                if (!Pairs.TryGetValue(token, out refresh))
                    refresh = token;
                RefreshTokens.Remove(refresh);
                foreach (var access in Pairs.Where(p => p.Value == refresh).Select(p => p.Key).ToList())
                {
                    AccessTokens.Remove(access);
                    Pairs.Remove(access);
                }
                return true;
            }
        }

        public static string NewId(int length = 11)
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789-_";
            var id = new char[length];
            lock (Random)
                for (int i = 0; i < length; i++)
                    id[i] = chars[Random.Next(chars.Length)];
            return new string(id);
        }

        /// <summary>The account a sign-in code names ("name", or "name/anything"); null for an unknown code.</summary>
        public static Account ForCode(string code)
        {
            var name = (code ?? "").Split('/')[0];
            if (!System.Text.RegularExpressions.Regex.IsMatch(name, @"^[A-Za-z0-9._@-]+$"))
                return null;
            lock (Lock)
            {
                Account account;
                if (!Accounts.TryGetValue(name, out account))
                    Accounts[name] = account = new Account { Name = name };
                return account;
            }
        }

        public static string IssueAccessToken(Account account, string refreshToken)
        {
            var token = "ya29." + NewId(24);
            lock (Lock)
            {
                AccessTokens[token] = new KeyValuePair<Account, DateTime>(account, DateTime.UtcNow + TokenLifetime);
                Pairs[token] = refreshToken;
            }
            return token;
        }

        public static string IssueRefreshToken(Account account)
        {
            var token = "1/" + NewId(32);
            lock (Lock)
                RefreshTokens[token] = account;
            return token;
        }

        public static Account ForRefreshToken(string token)
        {
            lock (Lock)
            {
                Account account;
                return token != null && RefreshTokens.TryGetValue(token, out account) ? account : null;
            }
        }

        /// <summary>The account an unexpired access token belongs to, or null.</summary>
        public static Account ForAccessToken(string token)
        {
            lock (Lock)
            {
                KeyValuePair<Account, DateTime> entry;
                return token != null && AccessTokens.TryGetValue(token, out entry) && entry.Value > DateTime.UtcNow ? entry.Key : null;
            }
        }
    }

    /// <summary>Google's token revoke endpoint: a known token is dropped, an unknown one gets Google's 400.</summary>
    internal class RevokeRequest : System.Net.WebRequest, System.Net.IWebRequestCreate
    {
        public const string Url = "https://accounts.google.com/o/oauth2/revoke";
        Uri _uri;

        public System.Net.WebRequest Create(Uri uri)
        {
            return new RevokeRequest { _uri = uri };
        }

        public override Uri RequestUri { get { return _uri; } }

        public override System.Net.WebResponse GetResponse()
        {
            var token = System.Linq.Enumerable.FirstOrDefault(_uri.Query.TrimStart('?').Split('&'), p => p.StartsWith("token="));
            if (token == null || !Cloud.Revoke(Uri.UnescapeDataString(token.Substring(6))))
                throw new System.Net.WebException("The remote server returned an error: (400) Bad Request.", System.Net.WebExceptionStatus.ProtocolError);
            return new Revoked();
        }

        class Revoked : System.Net.WebResponse
        {
        }
    }
}
