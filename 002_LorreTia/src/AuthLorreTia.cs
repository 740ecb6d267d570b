/*
 * Signs in to the service by password for an access token, then uses that token to read the
 * account's channels, ingest servers and live viewer stats. Every token request goes through Get,
 * which puts the token into each URL and, when the reply names an invalid token, signs in again
 * once and repeats the request. The token and the user name belong together: a new user name drops
 * the token, LoadToken restores both from a saved profile, and CreateNewAccount turns them back
 * into one.
 */
namespace LorreTia
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using BriviRa.StreamingSdk;
    using BriviRa.Quamelix.AddinFramework;

    /// <summary>
    /// Signs in to the service with the user name and password for a token, and asks it for the
    /// account's channels, publish addresses and live viewers.
    /// </summary>
    public class AuthLorreTia : StreamAuth
    {
        const string ClientId = "YOUR_CLIENT_ID";
        const string ClientSecret = "YOUR_CLIENT_SECRET";
        const string RedirectUri = "http://lorretia.tv/oauth_redirect";

        /// <summary>
        /// The form that supplies localized failure texts and stores each new token.
        /// </summary>
        readonly frmLorreTia _parent;

        public AuthLorreTia(frmLorreTia parent)
        {
            _parent = parent;
        }

        public AccessTokenJson AccessTokenJson { get; set; }

        public string ChannelId { get; set; }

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
                // Setting the same name again keeps the token; only a different name clears it.
                if (value != base.Username)
                    AccessTokenJson = null;
                base.Username = value;
            }
        }

        /// <summary>
        /// Password sign-in. A refusal throws ShowMessageException with the service's text, else
        /// with the text of the failure code given.
        /// </summary>
        public AccessTokenJson GetNewToken(ErrorJson failure)
        {
            // Form body of the POST. Values that may hold reserved characters are URL-encoded, and
            // the four scopes are joined by spaces before encoding, so they travel as one
            // parameter.
            var data = string.Join("&", new[]
            {
                UrlParams.ResponseType + "=" + ResponseTypes.Token,
                UrlParams.ClientID + "=" + ClientId,
                UrlParams.ClientSecret + "=" + ClientSecret,
                UrlParams.Username + "=" + HttpUtility.UrlEncode(Username),
                UrlParams.Password + "=" + HttpUtility.UrlEncode(Password),
                UrlParams.Scope + "=" + HttpUtility.UrlEncode(string.Join(" ", Scopes.UserRead, Scopes.UserWrite, Scopes.ChannelRead, Scopes.ChannelWrite)),
                UrlParams.RedirectUri + "=" + HttpUtility.UrlEncode(RedirectUri),
            });
            var json = Utils.FromJson<AccessTokenJson>(Utils.GenerateHttpWebRequestResponse(Urls.TokenUrl, data, "POST"));
            if (json == null || string.IsNullOrEmpty(json.access_token))
            {
                // The service's error_desc wins; only a null reply or a missing description falls
                // back to the localized text for failure.error_code.
                throw new ShowMessageException((json == null ? null : json.error_desc) ?? _parent.GetLocalizedText(failure.error_code));
            }
            // Before the form saves the token, it is stamped with the user name it was issued for.
            json.username = Username;
            _parent.SaveTokenCredentials(json);
            return json;
        }

        public AppSettingsJson GetAppSettings()
        {
            return Utils.FromJson<AppSettingsJson>(Utils.GenerateHttpWebRequestResponse(Urls.AppSettingsUrl, "", "GET"));
        }

        /// <summary>GETs a URL made with the token; a refused token is replaced by a new sign-in once.</summary>
        T Get<T>(string format, params object[] args)
        {
            if (!IsAuthorized)
                GetNewToken(new ErrorJson { error_code = "token-fail" });
            // The token goes in front of args, so in format {0} is always the token and the
            // caller's values start at {1}. For example, GetLiveChannelUrl receives the channel id
            // as {1}.
            var reply = Utils.GenerateHttpWebRequestResponse(string.Format(format, new object[] { AccessTokenJson.access_token }.Concat(args).ToArray()), "", "GET");
            // A refusal is found by the quoted text "invalid_token" anywhere in the raw reply. The
            // token is then cleared and the request repeated once; a second refusal is parsed as
            // it is.
            if (reply.Contains("\"invalid_token\""))
            {
                AccessTokenJson = null;
                GetNewToken(new ErrorJson { error_code = "token-fail" });
                reply = Utils.GenerateHttpWebRequestResponse(string.Format(format, new object[] { AccessTokenJson.access_token }.Concat(args).ToArray()), "", "GET");
            }
            return Utils.FromJson<T>(reply);
        }

        /// <summary>The account's channels: title to "name@channel_id@link".</summary>
        public override Dictionary<string, string> GetChannels()
        {
            var channels = base.GetChannels();
            // With neither a token nor a user name to sign in with, only the base channels are
            // returned and no request is made.
            if (!IsAuthorized && string.IsNullOrEmpty(Username))
                return channels;
            var json = Get<ChannelsJson>(Urls.GetChannelsUrl);
            foreach (var channel in json.channels ?? new List<ChannelJson>())
                channels[channel.title] = channel.name + "@" + channel.channel_id + "@" + channel.link;
            return channels;
        }

        /// <summary>The ingest servers: name to RTMP URL.</summary>
        public override Dictionary<string, string> GetRtmpTargets()
        {
            var targets = new Dictionary<string, string>();
            foreach (var ingest in Get<PublishJson>(Urls.GetPublishUrl).ingests ?? new List<IngestJson>())
                targets[ingest.name] = ingest.url;
            return targets;
        }

        /// <summary>The chosen ingest if the service still offers it, else its first; the stream name from the channel.</summary>
        public override bool GetRtmp(out string rtmpUrl, out string streamName)
        {
            var urls = GetRtmpTargets().Values.ToList();
            // If the saved URL is not among the offered ones, the first ingest is used; if there
            // are no ingests, rtmpUrl is null and the method returns false.
            rtmpUrl = urls.Contains(Channel.RtmpUrl) ? Channel.RtmpUrl : urls.FirstOrDefault();
            streamName = Channel.StreamName;
            return !string.IsNullOrEmpty(rtmpUrl) && !string.IsNullOrEmpty(streamName);
        }

        public LiveChannelJson GetLiveStats()
        {
            // An explicit ChannelId wins; otherwise the "channel_id" setting of the started
            // channel is used.
            var channelId = string.IsNullOrEmpty(ChannelId) && Channel != null ? Channel.GetRtmpConfig("channel_id") : ChannelId;
            var json = Get<LiveChannelJson>(Urls.GetLiveChannelUrl, channelId);
            // A reply without a channel comes back as null rather than as an empty object.
            return json.channel == null ? null : json;
        }

        internal void LoadToken(ServiceProperties profile)
        {
            Username = profile.GetStringProperty(UrlParams.Username);
            // Username is set first because its setter clears AccessTokenJson whenever the name
            // changes; in the reverse order the loaded token would be dropped.
            AccessTokenJson = AccessTokenJson.FromProfile(profile);
        }

        internal ServiceProperties CreateNewAccount()
        {
            return AccessTokenJson.ToProfile(Username);
        }
    }
}
