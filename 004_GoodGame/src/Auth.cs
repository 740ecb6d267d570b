/*
 * Signs in with the stored user name and password to get an access token, then reads the account's
 * channels and the chosen channel's server and stream key. Get<T> puts the token into every
 * request URL and signs in again when no token is held or the reply reports invalid_token, so
 * AccessTokenJson is the state all calls share. GetRtmp runs GetChannels first so the base class
 * reads fresh values from Channel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web;
using BriviRa.Quamelix.AddinFramework;
using BriviRa.StreamingSdk;

namespace GoodGame
{
    /// <summary>
    /// Signs in to GoodGame with the user name and password for a token, lists the account's
    /// channels and gets the chosen channel's server and stream key.
    /// </summary>
    internal class Auth : StreamAuth
    {
        const string ClientId = "YOUR_CLIENT_ID";
        const string RedirectUri = "http://goodgame.ru/";

        readonly frmGoodGame _parent;
        /// <summary>
        /// Maps channel name to id and is refilled by each GetChannels call; the publish request
        /// needs the id, while the returned map holds links.
        /// </summary>
        readonly Dictionary<string, string> _channelIds = new Dictionary<string, string>();

        public Auth(frmGoodGame parent)
        {
            _parent = parent;
        }

        public AccessTokenJson AccessTokenJson { get; set; }

        public bool IsAuthorized
        {
            get { return AccessTokenJson != null && !string.IsNullOrEmpty(AccessTokenJson.access_token); }
        }

        /// <summary>Another user name drops the token of the previous one.</summary>
        public new string Username
        {
            get { return base.Username; }
            set
            {
                // The comparison runs before the base value changes, because after the assignment
                // the two would always match. A null token makes the next Get sign in again.
                if (value != base.Username)
                    AccessTokenJson = null;
                base.Username = value;
            }
        }

        /// <summary>Password sign-in; a refusal comes back in error_desc.</summary>
        public AccessTokenJson GetNewToken(string user, string pass)
        {
            // This goes through the Username setter, so a different user drops the old token
            // before the request is sent.
            Username = user;
            Password = pass;
            // Form-encoded body: the user name, the password, the space-joined scope list and the
            // redirect address are URL-encoded; the fixed names are not.
            var data = string.Join("&", new[]
            {
                UrlParams.ResponseType + "=" + ResponseTypes.Token,
                UrlParams.ClientID + "=" + ClientId,
                UrlParams.Username + "=" + HttpUtility.UrlEncode(user),
                UrlParams.Password + "=" + HttpUtility.UrlEncode(pass),
                UrlParams.Scope + "=" + HttpUtility.UrlEncode(string.Join(" ", Scopes.UserRead, Scopes.UserWrite, Scopes.UserSchedule, Scopes.UserFavorites, Scopes.ChannelRead, Scopes.ChannelWrite)),
                UrlParams.RedirectUri + "=" + HttpUtility.UrlEncode(RedirectUri),
            });
            try
            {
                // An unreadable reply becomes a token object carrying a general error, so callers
                // never get null.
                return Utils.FromJson<AccessTokenJson>(Utils.GenerateHttpWebRequestResponse(Urls.TokenUrl, data, "POST")) ?? new AccessTokenJson { error_desc = _parent.GetLocalizedText("msgGeneralWebApiError") };
            }
            catch (WebException ex)
            {
                return new AccessTokenJson { error_desc = ex.Message };
            }
        }

        /// <summary>GETs a URL made with the token ({0}); a refused token is replaced by a new sign-in once.</summary>
        T Get<T>(string format, params object[] args)
        {
            // Signs in lazily. SignIn throws when it fails, so the line below always has a token.
            if (!IsAuthorized)
                SignIn();
            // The token fills {0} and args fill {1} onward; for example, one channel id gives the
            // array [token, id].
            var reply = Utils.GenerateHttpWebRequestResponse(string.Format(format, new object[] { AccessTokenJson.access_token }.Concat(args).ToArray()), "", "GET");
            // This is retried only once: a second refusal is parsed as T as it stands.
            if (reply.Contains("\"invalid_token\""))
            {
                SignIn();
                reply = Utils.GenerateHttpWebRequestResponse(string.Format(format, new object[] { AccessTokenJson.access_token }.Concat(args).ToArray()), "", "GET");
            }
            return Utils.FromJson<T>(reply);
        }

        void SignIn()
        {
            var json = GetNewToken(Username, Password);
            json.username = Username;
            if (!_parent.SaveTokenCredentials(json))
                throw new ShowMessageException(json.error_desc ?? _parent.GetLocalizedText("msgGeneralWebApiError"));
        }

        /// <summary>
        /// The account's channels, name to page. The saved channel (else the first) gets its server
        /// and stream key from getpublishurl.
        /// </summary>
        public override Dictionary<string, string> GetChannels()
        {
            var channels = base.GetChannels();
            _channelIds.Clear();
            // With neither a token nor a user name there is nothing to sign in with, so only the
            // base channels are returned.
            if (!IsAuthorized && string.IsNullOrEmpty(Username))
                return channels;
            // A missing list counts as empty, and a repeated name keeps its last entry.
            foreach (var channel in Get<ChannelsJson>(Urls.GetChannelsUrl + "?" + UrlParams.OauthToken + "={0}").channels ?? new List<ChannelJson>())
            {
                channels[channel.name] = channel.link;
                _channelIds[channel.name] = channel.id;
            }
            // The ?? "" is needed because ContainsKey throws on null. With channels a and b, a
            // saved "b" picks b and a saved "c" picks a; no channels gives null and leaves the
            // address unchanged.
            var chosen = _channelIds.ContainsKey(Channel.StreamChannel ?? "") ? Channel.StreamChannel : _channelIds.Keys.FirstOrDefault();
            if (chosen != null)
            {
                var publish = Get<PublishJson>(Urls.GetPublishUrl + "?" + UrlParams.TokenAndChannelId, _channelIds[chosen]);
                Channel.RtmpUrl = publish.server;
                Channel.StreamName = publish.key;
            }
            return channels;
        }

        public override bool GetRtmp(out string rtmpUrl, out string streamName)
        {
            // Refreshes Channel.RtmpUrl and StreamName first, because the base call reads them.
            GetChannels();
            return base.GetRtmp(out rtmpUrl, out streamName);
        }

        public LiveChannelJson GetLiveStats()
        {
            var json = Utils.FromJson<LiveChannelJson>(Utils.GenerateHttpWebRequestResponse(Urls.GetLiveChannelUrl, "name=" + HttpUtility.UrlEncode(Username), "GET"));
            return json == null || json.channel == null ? null : json;
        }

        internal void LoadToken(ServiceProperties profile)
        {
            // Username is set before the token, since setting a different user name clears
            // AccessTokenJson.
            Username = profile.GetStringProperty(UrlParams.Username);
            AccessTokenJson = AccessTokenJson.FromProfile(profile);
        }

        internal ServiceProperties CreateNewAccount()
        {
            return AccessTokenJson.ToProfile(Username);
        }
    }

    internal class ChannelJson
    {
        public string id, name, link;
    }

    internal class ChannelsJson
    {
        public List<ChannelJson> channels;
    }

    internal class PublishJson
    {
        public string server, key;
    }
}
