/*
 * Connects a streaming add-in to the Twitch REST API. It gets an OAuth token through a password
 * grant, keeps it in per-user profile data, and sends it in a shared header dictionary on each
 * later request. Those requests read the channel (stream key, display name, URL), the ingest
 * servers, the viewer count and the user's partner flag, and they also set the channel status and
 * start commercials. GetRtmp(StartStreamArgs) fills the RTMP URL and stream key, then applies
 * preset and AAC audio defaults. The auto-ingest hooks drive a popup through the shared
 * _streamArgs and _popupResult fields. Defining DEBUG keeps the Debug.Print calls compiled in.
 */
#define DEBUG

using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using System.Web;

using BriviRa.Quamelix.AddinFramework;

using QuameLix.ControlLibrary;
using Utils = BriviRa.Quamelix.AddinFramework.Utils;

using Twitch;

using TextBox = System.Windows.Forms.TextBox;
using ComboBox = System.Windows.Forms.ComboBox;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using DialogResult = System.Windows.Forms.DialogResult;
using Debugger = System.Diagnostics.Debugger;
using Debug = System.Diagnostics.Debug;
using StringBuilder = System.Text.StringBuilder;

namespace BriviRa.Quamelix.AddIn
{
    public class OAuthTwitch : OAuth, IDisposable
    {
        /// <summary>
        /// Base of the public channel link: GetRtmp appends the username, so user "bob" gets
        /// HomeUrl followed by "bob".
        /// </summary>
        public const string HomeUrl = "http://www.twitch.tv/";
        /// <summary>
        /// Fallback RTMP endpoint. IsAutoSelectLocation treats this value, compared without case,
        /// or an empty URL as automatic ingest selection.
        /// </summary>
        public const string DefaultRtmpUrl = "rtmp://live-3c.justin.tv/app";

        /// <summary>
        /// Key of a channel RTMP setting. The value "1" makes the user confirm the auto-selected
        /// ingest in the popup before broadcasting.
        /// </summary>
        public const string ConfirmAutoIngestOnBroadcast = "ConfirmAutoIngestOnBroadcast";

        /// <summary>
        /// Version string handed to every request helper call in this class, so all calls use the
        /// same API version.
        /// </summary>
        internal const string APIv2 = "application/vnd.twitchtv.v2+json";
        /// <summary>
        /// Sent both as the Client-ID header and as the client_id parameter of the token request
        /// body.
        /// </summary>
        private const string client_id = "YOUR_CLIENT_ID";

        /// <summary>
        /// Config path built from the add-in assembly path by swapping the extension, so
        /// "AddIn.dll" in a folder becomes "AddIn.config.xml" in the same folder.
        /// </summary>
        private readonly string _configXmlFile = Path.ChangeExtension(Assembly.GetExecutingAssembly().Location, ".config.xml");
        private readonly string client_secret = "YOUR_CLIENT_SECRET";
        /// <summary>
        /// Current access token. It is also sent in customHeader as "OAuth " followed by the token.
        /// </summary>
        private string token = "";
        /// <summary>
        /// Base URL for every endpoint field below. The fields holding {0} are formatted with the
        /// URL-encoded username before being appended.
        /// </summary>
        private string request_url = "https://api.twitch.tv/kraken/";
        private string url_token = "oauth2/token";
        private string url_channel_noauth = "channels/{0}";
        private string url_channel_commercial = "channels/{0}/commercial";
        private string url_channel = "channel";
        private string url_ingest = "ingests";
        private string url_stream = "streams/{0}";
        private string url_user = "user";

        /// <summary>
        /// Plus-separated scopes, sent verbatim in the token request. CheckIfTokenValid splits this
        /// on "+" and requires the server to report every one of them.
        /// </summary>
        private string scope = "user_read+channel_read+channel_editor+channel_commercial+chat_login";

        /// <summary>
        /// Owning form. Dispose and the finalizer clear it, so most methods test it for null before
        /// logging or reading profile data.
        /// </summary>
        internal ChannelProps _parent;

        /// <summary>
        /// Set only after a downloaded locations list has been written to the config file. After
        /// that, LoadIngestLocation reads the file instead of the network.
        /// </summary>
        private bool locationsLoaded;

        /// <summary>
        /// SetDefaultX264Preset changes the preset only while this is non-null.
        /// </summary>
        internal Channel ChannelDefaults;

        /// <summary>
        /// Headers for every API call. Client-ID is there from the start, and LoadToken and
        /// GetToken add or replace the Authorization entry.
        /// </summary>
        private Dictionary<string, string> customHeader = new Dictionary<string, string>
        {
            { "Client-ID", client_id }
        };

        #region Constructor
        /// <summary>
        /// At most one of jtvform and autosetup ends up non-null. The stream path uses them, in
        /// that order, to pick the service id for saved ingest data.
        /// </summary>
        public OAuthTwitch(ChannelProps parent)
        {
            _parent = parent;

            // The assignment inside the condition sets jtvform. Only when the parent is not that
            // form type is the AutoSetup cast tried.
            if ((jtvform = parent as frmTwitchProps) == null)
            {
                autosetup = parent as AutoSetup;
            }

            RequestTimeout = 2000;
        }

        ~OAuthTwitch()
        {
            _parent = null;
            autosetup = null;
        }

        /// <summary>
        /// Only drops the form references. The popup and cached API results stay as they are.
        /// </summary>
        public void Dispose()
        {
            _parent = null;
            autosetup = null;
        }

        /// <summary>
        /// Cache for ShareLink: the user the cached document was built for, and a document holding
        /// one channel_url element.
        /// </summary>
        private string _docShowUserName;
        private XmlDocument _docShow;
        #endregion

        #region Properties
        /// <summary>
        /// Any change, including one only in surrounding spaces, clears authorization so that the
        /// next DoAuthenticatedRequest fetches a token again. For example, setting " bob" while the
        /// value is "bob" differs before trimming, so it clears authorization and then stores
        /// "bob".
        /// </summary>
        public string Username
        {
            get { return username; }
            set
            {
                if (username != value)
                {
                    _isAuthorized = false;
                    authedUsername = authedPassword = null;
                }
                // Null is stored as null, and any other value is trimmed.
                username = value == null ? value : value.Trim();
            }
        }

        public string Password
        {
            get { return password; }
            set
            {
                // Changing the password drops authorization too, matching IsUserAuthorized's
                // password check.
                if (password != value)
                {
                    _isAuthorized = false;
                    authedUsername = authedPassword = null;
                }
                password = value == null ? value : value.Trim();
            }
        }

        /// <summary>
        /// Returns null when no user is set or a bandwidth test is running. Otherwise it returns
        /// the channel URL, from the API on first use and from _docShow afterwards.
        /// </summary>
        public override string ShareLink
        {
            get
            {
                if (string.IsNullOrEmpty(Username) || _isBwTesting)
                    return null;

                // A user change, or no cached document, goes to the API and returns the channel
                // URL directly; the URL is kept in _docShow as channel_url for the next calls.
                if (!string.Equals(_docShowUserName, Username) || _docShow == null)
                {
                    // Name and document are set before the request, so a failed request still
                    // counts as cached. Later calls for the same user then return "" without
                    // asking the API again.
                    _docShowUserName = Username;
                    _docShow = new XmlDocument();
                    try
                    {
                        var channel = GetChannel(Username);
                        // A null channel throws here, and the catch below turns that into null.
                        _docShow.AppendChild(_docShow.CreateElement("channel_url")).InnerText = channel.url;
                        return channel.url;
                    }
                    catch
                    {
                        return null;
                    }
                }

                var urls = _docShow.GetElementsByTagName("channel_url");
                // The first call returns the API URL as given. Cached calls return it with the
                // host text rewritten by the regex, and an empty document yields "".
                return urls.Count == 0 ? "" : Regex.Replace(urls[0].InnerText, @"justin\.tv", "twitch.tv", RegexOptions.IgnoreCase);
            }

            set { base.ShareLink = value; }
        }
        #endregion

        #region Authentication
        private string _oAuthToken;
        private string _oAuthTokenSecret;
        internal OAuthResultNewToken tokenResult;
        private bool _isAuthorized;
        internal bool IsAuthorized { get { return IsUserAuthorized(Username); } }

        private frmTwitchProps jtvform;

        private AutoSetup autosetup;

        private bool _isBwTesting;
        #endregion

        #region IStreamFeed methods
        /// <summary>
        /// Any exception from GetRtmp, including the credential and rate-limit messages, is
        /// reported as false.
        /// </summary>
        public override bool CheckRtmp()
        {
            try
            {
                string url, name;
                return GetRtmp(out url, out name);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Handles two cases. Without a password, the stream key passed in is used directly. With a
        /// password, the base class resolves the stream and a saved ingest location is checked
        /// against the server list. Each return clears _isBwTesting, so ShareLink and the other
        /// GetRtmp overload see the test flag only during this call.
        /// </summary>
        public override bool GetRtmp(StartStreamArgs streamArgs)
        {
            _isBwTesting = streamArgs.bwtest;
            // Default first. The password branch may replace it through the base call, and the
            // checks below may reset it.
            streamArgs.RtmpUrl = DefaultRtmpUrl;

            if (String.IsNullOrEmpty(streamArgs.Channel.Password))
            {
                streamArgs.Channel.RtmpUrl = streamArgs.RtmpUrl;

                if (!string.IsNullOrEmpty(streamArgs.StreamName))
                {
                    // The channel keeps the key handed in; the bandwidth-test flag goes only on the
                    // key the broadcast is started with.
                    streamArgs.Channel.StreamName = streamArgs.StreamName;
                    // With key "abc" and a bandwidth test, the broadcast key becomes
                    // "abc?bandwidthtest=true", while the channel keeps "abc".
                    streamArgs.StreamName = String.Concat(streamArgs.StreamName, streamArgs.bwtest ? "?bandwidthtest=true" : "");
                    streamArgs.Channel.Link = streamArgs.ShareLink = String.Concat(HomeUrl, streamArgs.Channel.Username);
                }

                if (string.IsNullOrEmpty(streamArgs.StreamName))
                {
                    streamArgs.Exception = new ShowMessageException(_parent.GetLocalizedText("msgStreamKeyOrPasswordEmpty"));
                    _isBwTesting = false;
                    return false;
                }

                // Channel RTMP settings come from the config file before the preset and audio
                // defaults are applied on top of them.
                SetRtmp2ChFromConfigFile(streamArgs.Channel);
                SetDefaultX264Preset(streamArgs.Channel);

                // A bandwidth test leaves the channel's audio settings untouched.
                if (!_isBwTesting)
                {
                    SetAacDefaults(streamArgs);
                }

                _isBwTesting = false;
                return true;
            }

            // The saved-ingest check runs only when the base class resolves the stream.
            if (base.GetRtmp(streamArgs))
            {
                try
                {
                    // Key of the saved ingest data, for example service id "twitch" and user "bob"
                    // give "twitch-ingest-bob". The service id comes from the Twitch form, else
                    // the AutoSetup form, else the parent.
                    var id = string.Format("{0}-{1}-{2}", (jtvform != null) ? jtvform.ServiceId : (autosetup != null) ? autosetup.ServiceId : _parent.ServiceId, "ingest", streamArgs.Channel.Username);
                    var txt = _parent.Host.LoadShareServiceData(id);
                    var props = ServicePropertiesList.Deserialize(txt);
                    var loc = "";
                    // Only the first saved property set is read.
                    if (props.Count > 0)
                        loc = props[0].GetStringProperty("Ingest Location");

                    if (!string.IsNullOrEmpty(loc))
                    {
                        // A location named "default", or named like the localized automatic entry,
                        // counts as valid with no server lookup.
                        var autoselect = Regex.IsMatch(loc, "default|" + _parent.GetLocalizedText("AutoIngestName"), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

                        if (!autoselect)
                        {// check ingest in server list
                            try
                            {
                                // Always asks the server. A failed lookup, or one with no list,
                                // keeps the saved location (see below).
                                var ingests = GetIngests();
                                if (ingests != null)
                                {
                                    foreach (var ingest in ingests)
                                    {
                                        // Compared with ingest names ignoring case. The first
                                        // match is enough.
                                        if (loc.Equals(ingest.name, StringComparison.OrdinalIgnoreCase))
                                        {
                                            autoselect = true;
                                            break;
                                        }
                                    }
                                }
                                else
                                    autoselect = true; // no server list to check against: the saved location stays
                            }
                            catch { autoselect = true; }
                        }

                        if (!autoselect) // not found in server list
                        {
                            // The ingest is gone from the server list, so both the stream and the
                            // channel's preferred URL fall back to the default.
                            // IsAutoSelectLocation then treats the stream as automatic.
                            streamArgs.RtmpUrl = streamArgs.Channel.PreferredRtmpUrl = DefaultRtmpUrl;
                        }
                    }
                    else
                        streamArgs.RtmpUrl = DefaultRtmpUrl;
                }
                catch { streamArgs.RtmpUrl = DefaultRtmpUrl; }

                streamArgs.Channel.RtmpUrl = streamArgs.RtmpUrl;

                if (!string.IsNullOrEmpty(streamArgs.StreamName))
                {
                    // Unlike the no-password branch, the channel stores the key with the test flag
                    // too. For example, "abc" becomes "abc?bandwidthtest=true" on both.
                    streamArgs.Channel.StreamName = streamArgs.StreamName = streamArgs.StreamName + (streamArgs.bwtest ? "?bandwidthtest=true" : "");
                    streamArgs.Channel.Link = streamArgs.ShareLink = HomeUrl + streamArgs.Channel.Username;
                }

                if (string.IsNullOrEmpty(streamArgs.StreamName))
                {
                    streamArgs.Exception = new ShowMessageException(_parent.GetLocalizedText("msgStreamKeyOrPasswordEmpty"));
                    _isBwTesting = false;
                    return false;
                }

                // This branch applies no config-file RTMP settings, only the preset and audio
                // defaults.
                SetDefaultX264Preset(streamArgs.Channel);

                if (!_isBwTesting)
                {
                    SetAacDefaults(streamArgs);
                }

                _isBwTesting = false;
                return true;
            }

            _isBwTesting = false;
            return false;
        }

        /// <summary>
        /// Forces AAC when the codec is empty or not AAC. Unlicensed hosts always get format 18, 96
        /// kbps and 44100/1; licensed hosts keep format 17 or 18 and a bitrate of 96000, 128000 or
        /// 160000, otherwise the defaults apply, whichever form is the parent.
        /// </summary>
        private void SetAacDefaults(StartStreamArgs streamArgs)
        {
            // The defaults come from the static settings of the Twitch form, whichever form is the
            // parent.
            var defaults = frmTwitchProps.ChannelDefaultsInt;

            // The pattern only has to appear somewhere in the codec name. "AAC-LC" is kept, while
            // "mp3" or an empty value is replaced.
            if (string.IsNullOrEmpty(streamArgs.Channel.ACodec) || !Regex.IsMatch(streamArgs.Channel.ACodec, "aac", RegexOptions.IgnoreCase))
            {
                streamArgs.Channel.ACodec = defaults.ACodec;
            }

            if (string.IsNullOrEmpty(streamArgs.Channel.CBR)) streamArgs.Channel.CBR = defaults.CBR;
            if (string.IsNullOrEmpty(streamArgs.Channel.KeyInt)) streamArgs.Channel.KeyInt = defaults.KeyInt;

            var premium = _parent.Host.HasLicense();

            if (!premium)
            {
                streamArgs.Channel.AudioFormat = "18";
                streamArgs.Channel.ABitRate = "96000";
                streamArgs.Channel.AudioFormat2 = "44100/1";
            }
            else
            {
                // The pattern is unanchored, so any format containing 17 or 18 is kept. Other
                // values get the default format.
                if (!Regex.IsMatch(streamArgs.Channel.AudioFormat, @"1[78]"))
                    streamArgs.Channel.AudioFormat = defaults.AudioFormat;

                // Any bitrate text containing one of the three listed values passes. For example,
                // "64000" is replaced by the default.
                if (!Regex.IsMatch(streamArgs.Channel.ABitRate, @"96000|128000|160000"))
                    streamArgs.Channel.ABitRate = defaults.ABitRate;

                var chs = Regex.Match(streamArgs.Channel.AudioFormat2, @"\d+/([12])").Groups[1].Value;

                // The channel count follows the format: "17" gives "44100/2", and any other format
                // gives "44100/1".
                streamArgs.Channel.AudioFormat2 = "44100/" + (streamArgs.Channel.AudioFormat == "17" ? "2" : "1");
            }
        }

        /// <summary>
        /// A preset that is empty or matches the pattern, on a channel with no x264 presets, is
        /// cleared, and the channel gets the single preset "veryfast". A channel that already lists
        /// presets, or has any other named preset, is left alone.
        /// </summary>
        private void SetDefaultX264Preset(Channel channel)
        {
            if (ChannelDefaults != null)
                if ((string.IsNullOrEmpty(channel.Preset) || Regex.IsMatch(channel.Preset, @"XSplit Default|veryfast", RegexOptions.IgnoreCase)) && (channel.X264Presets == null || channel.X264Presets.Length == 0))
                {
                    channel.Preset = string.Empty;
                    channel.X264Presets = new[] { @"veryfast" };
                }
        }

        /// <summary>
        /// Reads the stream key from the parent channel. When it is not authorized, has no key and
        /// lacks a username or password, it defers to the base class. Otherwise it fetches the
        /// channel with the stored credentials, copies the key and details into the parent channel,
        /// and reports success when a key is known. On this path rtmpUrl is always DefaultRtmpUrl.
        /// </summary>
        public override bool GetRtmp(out string rtmpUrl, out string streamName)
        {
            if (_parent == null || _parent.Channel == null)
                streamName = null;
            else
                streamName = _parent.Channel.StreamName;

            if (!IsAuthorized &&
                string.IsNullOrEmpty(streamName) &&
                (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password)))
            {
                return base.GetRtmp(out rtmpUrl, out streamName);
            }

            rtmpUrl = DefaultRtmpUrl;

            try
            {
                // Returns null when a credential is missing or authentication fails. In that case
                // the key read from the parent stays the result.
                var channel = GetChannel(username, password);

                if (_parent != null)
                    if (_parent.Channel != null)
                        if (channel != null)
                        {
                            // The key from the API replaces the one read from the parent channel.
                            _parent.Channel.StreamName = streamName = channel.stream_key;
                            _parent.Channel.Username = username;
                            // During a bandwidth test the display name and link are left as they
                            // are.
                            if (!_isBwTesting)
                            {
                                _parent.Channel.StreamChannel = channel.display_name;
                                _parent.Channel.Link = string.IsNullOrEmpty(channel.url) ? "" : Regex.Replace(
                                    channel.url,
                                    @"justin\.tv", "twitch.tv", RegexOptions.IgnoreCase);
                            }
                        }
            }
            catch (WebException we)
            {
                // Socket-level failures are rethrown as they are, so callers can tell a lost
                // connection from rejected credentials.
                if (we.InnerException is SocketException)
                    throw;

                // The error body is read only to detect the rate-limit text. Any other body falls
                // through to the credentials message.
                using (var rs = we.Response)
                {
                    if (rs != null)
                        using (var s = rs.GetResponseStream())
                        {
                            string body;
                            using (var reader = new StreamReader(s))
                            {
                                body = reader.ReadToEnd();
                            }

                            if (!string.IsNullOrEmpty(body) && Regex.IsMatch(body, @"rate\slimit\sexceeded"))
                            {
                                string limitMessage;
                                if (_parent == null)
                                    limitMessage = "API request limit exceeded. Please try again later.";
                                else
                                    limitMessage = _parent.GetLocalizedText("msgApiLimitExceeded");
                                // Both messages carry the original WebException as the inner
                                // exception.
                                throw new ShowMessageException(limitMessage, we);
                            }
                        }
                }

                string message;
                if (_parent == null)
                    message = "Password or stream key is not valid or server may be down. Please try to re-enter your credentials.";
                else
                    message = _parent.GetLocalizedText("msgIncorrectCredentialsOrServerDown");
                throw new ShowMessageException(message, we);
            }
            
            // True only when a non-empty key was found, whether it came from the parent or from
            // the API.
            return !String.IsNullOrEmpty(streamName);
        }

        /// <summary>
        /// Adds the user's channel to the base list, keyed by display name and valued by URL. The
        /// password decides between the authenticated and public lookups. An error placeholder from
        /// GetChannel is added like a real channel. Add throws if the base list already holds that
        /// display name.
        /// </summary>
        public override Dictionary<string, string> GetChannels()
        {
            var chList = base.GetChannels();

            if (!string.IsNullOrEmpty(Username))
            {
                var channel = String.IsNullOrEmpty(Password) ? GetChannel(Username) : GetChannel(Username, Password);

                if (channel != null)
                    chList.Add(channel.display_name, channel.url);
            }

            return chList;
        }

        public override Dictionary<string, string> GetRtmpTargets()
        {
            // The localized automatic entry, with an empty URL, always comes first, even when the
            // server list cannot be loaded.
            var targets = new Dictionary<string, string> {{_parent.GetLocalizedText("AutoIngestName"), ""}};

            var sorted = new SortedDictionary<string, string>();
            
            try
            {
                var ingests = GetIngests();

                foreach (var ingest in ingests)
                {
                    // Each URL is cut just before "{stream_key}", so "X/app/{stream_key}" gives
                    // "X/app/". A template without the marker, or a duplicate name, throws, and
                    // the empty catch then keeps only the entries added so far.
                    sorted.Add(ingest.name, ingest.url_template.Substring(0, ingest.url_template.IndexOf("{stream_key}")));
                }
            }
            catch { }

            // The SortedDictionary yields the servers ordered by name, and they follow the
            // automatic entry.
            foreach (var item in sorted)
            {
                targets.Add(item.Key, item.Value);
            }

            return targets;
        }

        /// <summary>
        /// On the first success it downloads the locations list from the URL stored in the config
        /// file, copies it into the file with any new URL, saves the file and sets locationsLoaded.
        /// A failed request falls back to the file. An empty response returns an empty document. If
        /// saving fails, the downloaded document is still returned and the next call downloads
        /// again.
        /// </summary>
        internal XmlDocument LoadIngestLocation()
        {
            const string xpathOwnerLocations = @"config/locations";

            var xmlDoc = new XmlDocument();

            if (locationsLoaded)
            {
                try
                {
                    xmlDoc.Load(_configXmlFile);
                }
                catch { }
                return xmlDoc;
            }

            var url = GetConfig(xpathOwnerLocations, "url", "");

            try
            {
                var xml = WebRequest(Method.GET, url, null);
                if (!string.IsNullOrEmpty(xml))
                {
                    xmlDoc.LoadXml(xml);

                    try
                    {
                        var xdoc = GetXmlConfig();
                        xdoc.SelectSingleNode(xpathOwnerLocations).InnerXml = xmlDoc.SelectSingleNode(xpathOwnerLocations).InnerXml;
                        // A URL in the downloaded list replaces the stored one, so the next
                        // download goes to the new address.
                        url = Utils.GetXmlValueDef(xmlDoc.SelectSingleNode(xpathOwnerLocations), "url", "");
                        if (!string.IsNullOrEmpty(url))
                            Utils.SetAttribute(xdoc, xdoc.SelectSingleNode(xpathOwnerLocations), "url", url);
                        xdoc.Save(_configXmlFile);
                        locationsLoaded = true;
                    }
                    catch { }
                }
            }
            catch
            {
                try
                {
                    xmlDoc.Load(_configXmlFile);
                }
                catch { }
            }

            return xmlDoc;
        }

        /// <summary>
        /// Profile data is keyed by service id joined directly to the username, so "twitch" and
        /// "bob" give "twitchbob".
        /// </summary>
        public string ProfileId { get { return _parent == null ? null : _parent.ServiceId + username; } }

        /// <summary>
        /// Clears all authorization state, then restores the stored token. It keeps the token only
        /// when the stored user matches the current Username and the stored password matches the
        /// current Password, or an announcement is running. An unreadable record leaves everything
        /// cleared.
        /// </summary>
        internal void LoadToken()
        {
            if (_parent == null) return;

            tokenResult = null;
            token = null;
            _isAuthorized = false;
            authedUsername = null;

            var txt = _parent.GetProfileData<string>(ProfileId, "token");

            if (string.IsNullOrEmpty(txt)) return;

            try
            {
                tokenResult = Utils.FromJson<OAuthResultNewToken>(txt);
                authedUsername = _parent.GetProfileData<string>(ProfileId, "authuser");
                authedPassword = _parent.GetProfileData<string>(ProfileId, "authpw");

                // Set first from the token alone, because IsUserAuthorized on the next line
                // requires _isAuthorized to be true already.
                _isAuthorized = !String.IsNullOrEmpty(token = tokenResult.access_token);
                _isAuthorized = IsUserAuthorized(authedUsername);

                // A mismatch discards the stored token along with its user and password.
                if (!_isAuthorized)
                {
                    authedUsername = authedPassword = token = null;
                    tokenResult = null;
                }

                // The header is written even after a mismatch, in which case it holds "OAuth "
                // with nothing after it.
                if (customHeader.ContainsKey("Authorization"))
                    customHeader["Authorization"] = "OAuth " + token;
                else
                    customHeader.Add("Authorization", "OAuth " + token);
            }
            catch { }
        }

        /// <summary>
        /// Stores the password alongside the token, because IsUserAuthorized compares the current
        /// password with authedPassword.
        /// </summary>
        public void SaveToken()
        {
            if (_parent == null) return;
            // tokenResult is serialized even when null, which replaces any earlier stored token.
            _parent.SetProfileData(ProfileId, "token", Utils.ToJson<OAuthResultNewToken>(tokenResult));
            _parent.SetProfileData(ProfileId, "authuser", authedUsername);
            _parent.SetProfileData(ProfileId, "authpw", authedPassword);
        }

        /// <summary>
        /// Automatic means the stream URL and the channel's preferred URL are each either empty or
        /// the default endpoint, compared without case.
        /// </summary>
        public override bool IsAutoSelectLocation(StartStreamArgs streamArgs)
        {
            var autoSelect = (string.IsNullOrEmpty(streamArgs.RtmpUrl) || String.Equals(streamArgs.RtmpUrl, DefaultRtmpUrl, StringComparison.InvariantCultureIgnoreCase)) &&
                (string.IsNullOrEmpty(streamArgs.Channel.PreferredRtmpUrl) || String.Equals(streamArgs.Channel.PreferredRtmpUrl, DefaultRtmpUrl, StringComparison.InvariantCultureIgnoreCase));

            return autoSelect;
        }

        /// <summary>
        /// Gives a popup URL only for automatic selection. The resource file path is resolved once
        /// and reused through popupUrl.
        /// </summary>
        public void GetPreIngestPopupUrl(StartStreamArgs streamArgs)
        {
            streamArgs.IngestPopupUrl = !IsAutoSelectLocation(streamArgs) ? null :
                                        !string.IsNullOrEmpty(popupUrl) ? popupUrl :
                                        (popupUrl = Utils.DoResourceFileCheck(null, null, "streaming-popup.html")); // reuse temp file if available
        }

        /// <summary>
        /// Gives a popup URL only when the automatic test produced an ingest URL.
        /// </summary>
        public void GetPostIngestPopupUrl(StartStreamArgs streamArgs)
        {
            streamArgs.IngestPopupUrl = String.IsNullOrEmpty(streamArgs.AutoIngestUrl) ? null :
                                        (!string.IsNullOrEmpty(popupUrl)) ? popupUrl :
                                        (popupUrl = Utils.DoResourceFileCheck(null, null, "streaming-popup.html")); // reuse temp file if available
        }

        /// <summary>
        /// Logs the test start and removes the "Automatic" entry when other servers exist. Outside
        /// a bandwidth test, it also removes the localized automatic entry, disables the main menu
        /// and opens the popup. OnAfterGetBestLocationAsync enables the menu again only in that
        /// same non-test case.
        /// </summary>
        public override void OnBeforeGetBestLocationAsync(StartStreamArgs streamArgs)
        {
            if (_parent != null)
            {
                _parent.WriteLogLine(null);
                _parent.WriteLogLine(string.Format("Ingest Test - {0}", frmTwitchProps.ServiceName));

                _parent.WriteLogLine(_parent.GetLocalizedText("BwTester_Autosel"));
            }

            if (streamArgs.Ingests != null)
                if (streamArgs.Ingests.Count > 1)
                    streamArgs.IngestsRemove("Automatic");

            if (streamArgs.bwtest)
                return;

            streamArgs.IngestsRemove(_parent.GetLocalizedText("AutoIngestName"));

            if (_parent != null) _parent.Host.CallFunction2("disable-mainmenu");

            ShowPreIngestPopup(streamArgs);
        }

        /// <summary>
        /// Logs the chosen server, using the localized automatic name when none was found. Outside
        /// a bandwidth test it logs the ping results, waits for or updates the popup, copies the
        /// popup's arguments back into the caller's ref parameter and enables the main menu again.
        /// </summary>
        public override void OnAfterGetBestLocationAsync(ref StartStreamArgs streamArgs)
        {
            if (_parent != null)
                _parent.WriteLogLine(string.Format(_parent.GetLocalizedText("rtbAutoIngestResult"), string.IsNullOrEmpty(streamArgs.AutoIngestName) ? _parent.GetLocalizedText("AutoIngestName") : streamArgs.AutoIngestName));

            if (streamArgs.bwtest)
                return;

            LogAutoIngestResult(streamArgs.PingTable, streamArgs.PingData);

            var dialogResult = ShowPostIngestPopup(streamArgs);

            if (dialogResult == DialogResult.OK)
                if (streamArgs.Channel.GetRtmpConfig(ConfirmAutoIngestOnBroadcast) == "1")
                    if (_parent != null)
                    {
                        _parent.WriteLogLine(string.Format("User-selected ingest server: {0} - {1}", streamArgs.AutoIngestName, streamArgs.AutoIngestUrl));
                    }

            // _streamArgs holds the clone made by OnPopupConfirm, or else the arguments stored by
            // ShowPreIngestPopup, so the caller gets the popup's choice and Cancel flag.
            streamArgs = _streamArgs;
            if (_parent != null) _parent.Host.CallFunction2("enable-mainmenu");
        }

        /// <summary>
        /// Updates the popup while the test runs, but only when one is open and the user has not
        /// confirmed it yet.
        /// </summary>
        public override void OnGetBestLocationElapsed(StartStreamArgs streamArgs)
        {
            if (streamArgs.bwtest)
                return;

            if (popup == null || popup.IsDisposed) // unintialized?
                return;

            if (_popupResult != DialogResult.None) // closed?
                return;

            if (streamArgs.Channel.GetRtmpConfig(ConfirmAutoIngestOnBroadcast) != "1")
            {
                popup.SetCurrentIngest(streamArgs);
                // The automatic pick is shown once elapsed time is within 250 of the total. With a
                // total of 10000, it appears at 9750.
                if (streamArgs.AutoIngestElapsedTime >= streamArgs.AutoIngestTime - 250)
                    popup.SetAutoIngest(streamArgs.AutoIngestName);
            }
            else // confirm on broadcast
            {
                // In confirm mode the whole ping table is shown, marked finished once the elapsed
                // time passes the total.
                popup.SetIngests(streamArgs.PingTable, streamArgs.AutoIngestElapsedTime > streamArgs.AutoIngestTime, streamArgs.AutoIngestName);
            }
        }


        /// <summary>
        /// Resets the confirm state and stores the arguments before anything can return. The popup
        /// is created through Send, and ShowDialog is queued through Post, so this method returns
        /// while the dialog stays open.
        /// </summary>
        private void ShowPreIngestPopup(StartStreamArgs args)
        {
            _popupResult = DialogResult.None;
            _streamArgs = args;
            GetPreIngestPopupUrl(args);

            if (string.IsNullOrEmpty(args.IngestPopupUrl))
                return;

            Context.Send(c => popup = new StreamPopup(args.IngestPopupUrl, this._parent), null);

            popup.Init(args);

            popup.OnConfirm = OnPopupConfirm;

            var mainForm = (Form)_parent.Host.CallFunction2("getmainform");
            Context.Post(c => popup.ShowDialog(mainForm), null);
        }

        /// <summary>
        /// Called by the popup. ShowPostIngestPopup waits for _popupResult to leave None, and the
        /// clone becomes the arguments handed back to the caller.
        /// </summary>
        void OnPopupConfirm(DialogResult dialogResult, StartStreamArgs args)
        {
            _popupResult = dialogResult;
            _streamArgs = args.Clone();
        }

        /// <summary>
        /// Waits for the user only in confirm mode, when an automatic URL was found and more than
        /// one ingest exists. Otherwise it just shows the automatic pick in any open popup. In both
        /// cases the popup closes after a one-second pause and the Cancel flag is set from the
        /// result.
        /// </summary>
        private DialogResult ShowPostIngestPopup(StartStreamArgs args)
        {
            var showPopup = !String.IsNullOrEmpty(args.AutoIngestUrl) && 
                            args.Channel.GetRtmpConfig(ConfirmAutoIngestOnBroadcast) == "1" && 
                            args.Ingests != null &&
                            args.Ingests.Count > 1;

            var dialogResult = DialogResult.OK;

            if (showPopup)
            {
                popup.SetIngests(args.PingTable, true, args.AutoIngestName);

                // Exits only once OnPopupConfirm stores a result other than None.
                while (_popupResult == DialogResult.None)
                {
                    // wait for popup
                }

                dialogResult = _popupResult;
            }
            else if (popup != null && !popup.IsDisposed)
            {
                popup.SetAutoIngest(args.AutoIngestName);
            }

            // The pause keeps the final state visible before the popup is hidden, closed and
            // disposed on the context.
            Context.Send(c =>
                {
                    if (popup == null || popup.IsDisposed) return;
                    Thread.Sleep(1000);
                    popup.Hide();
                    popup.Close();
                    popup.Dispose();
                }, null);

            _streamArgs.Cancel = dialogResult == DialogResult.Cancel;
            // Rebinding the parameter does not reach the caller. OnAfterGetBestLocationAsync reads
            // _streamArgs itself.
            args = _streamArgs;

            return dialogResult;
        }

        /// <summary>
        /// Writes one log line per ping table row: the row's first column, a tab, then that row's
        /// results from the display store.
        /// </summary>
        private void LogAutoIngestResult(string[][] pingTable, DisplayStore pingData)
        {
            if (_parent == null || pingTable == null || pingTable.Length <= 0 || pingData == null)
                return;
            for (var n = 0; n < pingTable.Length; n++)
            {
                _parent.WriteLogLine(string.Format("{0}\t{1}", pingTable[n][0], pingData.ResultsToLogString(n)));
            }
        }

        internal static string GetPingItem(string item)
        {
            // Splits on the characters '$', 'm' and 's' and drops empty pieces, so "42ms" gives
            // "42" and "$12" gives "12". An input made only of those characters gives "".
            var parts = item.Split(new[] { '$', 'm', 's' }, StringSplitOptions.RemoveEmptyEntries);
            return parts.Length >= 1 ? parts[0] : "";
        }

#endregion

        #region Internal Properties

        internal string Token
        {
            get
            {
                return token;
            }

            set
            {
                token = value;
            }
        }

        /// <summary>
        /// Gives "client_id=" followed by the id, as the first pair of the token request body.
        /// </summary>
        private string client_id_param { get { return string.Format("client_id={0}", client_id); } }

        /// <summary>
        /// Shared between the popup callbacks and the location hooks, and reset by
        /// ShowPreIngestPopup for each test.
        /// </summary>
        private StartStreamArgs _streamArgs;
        private string popupUrl;
        private StreamPopup popup;
        private DialogResult _popupResult;

        internal string ChannelStatus { get { return status; } }
        internal string ChannelLogo { get { return logo; } }
        /// <summary>
        /// False without both credentials. It fetches the user only when the cached one is missing
        /// or differs and authentication succeeds, so reading this property can hit the network.
        /// </summary>
        internal bool IsPartner
        {
            get
            {
                if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password)) return false;

                if ((userInfo == null || userInfo.name != username) && DoAuthenticatedRequest(username, password))
                {
                    GetUser(username);
                }
                return userInfo != null && userInfo.partnered;
            }
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Reuses a stored token that the server confirms for this user. Otherwise it requests a
        /// new one when a password is given, and without a password it leaves tokenResult null. A
        /// successful token sets the stored credentials and the Authorization header. The result is
        /// saved only after a new request, even a failed one. Clearing channelResult forces the
        /// next GetChannel call to fetch again.
        /// </summary>
        private void GetToken(string username, string password)
        {
            LoadToken();
            // Assigned to the field, not the Username property, so the authorization state that
            // LoadToken restored is not cleared.
            this.username = username;

            bool changed = true;
            // The validity check sends the stored token through the Authorization header that
            // LoadToken just set.
            if (!string.IsNullOrEmpty(token) && CheckIfTokenValid(username))
            {
                changed = false;
            }
            else
            {
                if (string.IsNullOrEmpty(password))
                {
                    changed = false;
                    tokenResult = null;
                }
                else
                {
                    tokenResult = RequestToken(username, password);
                }
            }

            if (tokenResult != null)
            {
                _isAuthorized = !string.IsNullOrEmpty(token = tokenResult.access_token);

                if (_isAuthorized)
                {
                    authedUsername = this.username = username;
                    authedPassword = this.password = password;

                    if (customHeader.ContainsKey("Authorization"))
                        customHeader["Authorization"] = "OAuth " + token;
                    else
                        customHeader.Add("Authorization", "OAuth " + token);
                }
            }

            if (changed) SaveToken();

            channelResult = null;
        }

        /// <summary>
        /// Requires a token, an authorized user equal to the given name (case-sensitive), and the
        /// current password equal to the one that got the token. During an announcement the
        /// password is not compared.
        /// </summary>
        internal bool IsUserAuthorized(string username)
        {
            return _isAuthorized && !string.IsNullOrEmpty(token) && !string.IsNullOrEmpty(authedUsername) &&
                username == authedUsername && (isAnnouncing || password == authedPassword);
        }

        /// <summary>
        /// Returns the key only when the channel's name matches the username, ignoring case. Error
        /// placeholders have no name, so they give null.
        /// </summary>
        internal string GetStreamKey(string username, string password)
        {
            string streamkey = null;

            var channel = GetChannel(username, password);
            if (channel != null)
                if (!string.IsNullOrEmpty(channel.stream_key) && !string.IsNullOrEmpty(channel.name) &&
                    string.Equals(channel.name, username, StringComparison.InvariantCultureIgnoreCase))
                    streamkey = channel.stream_key;

            return streamkey;
        }

        /// <summary>
        /// Last channel fetched by either GetChannel overload. It is reused while the requested
        /// name matches its name, ignoring case.
        /// </summary>
        private OAuthTwitchChannel channelResult;

        /// <summary>
        /// Public lookup with no credentials. An empty name clears the cache. A body that is not
        /// the named channel is parsed as an error, and its message (or error) and status become a
        /// placeholder's display name and URL. Placeholders have no name, so the next call fetches
        /// again.
        /// </summary>
        internal OAuthTwitchChannel GetChannel(string username)
        {
            if (string.IsNullOrEmpty(username))
                channelResult = null;

            else if (channelResult == null || !username.Equals(channelResult.name, StringComparison.InvariantCultureIgnoreCase))
            {
                var json = Utils.GenerateHttpWebRequestResponse(request_url + string.Format(url_channel_noauth, HttpUtility.UrlEncode(username)), "", "GET", null, APIv2, customHeader);

                if (string.IsNullOrEmpty(json))
                    channelResult = null;
                else
                {
                    try { channelResult = Utils.FromJson<OAuthTwitchChannel>(json); }
                    catch { channelResult = null; }
                }

                if (channelResult != null)
                {
                    if (!string.IsNullOrEmpty(channelResult.name) && string.Equals(channelResult.name, username, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // This goes through the Username property, so a name that differs only in
                        // letter case from the stored one still clears authorization.
                        Username = channelResult.name;
                        status = channelResult.status;
                        logo = channelResult.logo;
                    }
                    else
                    {
                        try
                        {
                            var error = Utils.FromJson<OAuthTwitchError>(json);
                            if (error != null)
                            {
                                channelResult = new OAuthTwitchChannel
                                {
                                    display_name = string.IsNullOrEmpty(error.message) ? error.error : error.message,
                                    url = error.status
                                };
                                // A placeholder missing either text is dropped and null is
                                // returned.
                                if (string.IsNullOrEmpty(channelResult.display_name) ||
                                    string.IsNullOrEmpty(channelResult.url)) channelResult = null;
                            }
                        }
                        catch { channelResult = null; }
                    }
                }
            }

            return channelResult;
        }

        /// <summary>
        /// Sends a PUT only when authorized. Empty values are sent as empty, so a null status with
        /// game "Chess" gives "&amp;channel[status]=" followed by "&amp;channel[game]=" and the
        /// encoded game. Success means the response parses as the same channel, and its status is
        /// then cached.
        /// </summary>
        internal bool SetChannelStatus(string status, string game)
        {
            if (IsUserAuthorized(Username))
            {
                var json = Utils.GenerateHttpWebRequestResponse(request_url + string.Format(url_channel_noauth, HttpUtility.UrlEncode(Username)),
                    string.Format("{0}{1}",
                        string.Format("&channel[status]={0}", string.IsNullOrEmpty(status) ? "" : base.UrlEncode(status)),
                        string.Format("&channel[game]={0}", string.IsNullOrEmpty(game) ? "" : base.UrlEncode(game))),
                    "PUT", null, APIv2, customHeader);

                OAuthTwitchChannel channel = null;

                if (!string.IsNullOrEmpty(json))
                {
                    try { channel = Utils.FromJson<OAuthTwitchChannel>(json); }
                    catch { }
                }

                // channel.name is null in an error body, which does not match.
                if (channel != null && string.Equals(channel.name, Username, StringComparison.InvariantCultureIgnoreCase))
                {
                    this.status = channel.status;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Authenticated lookup of the token owner's channel. It uses the same cache and error
        /// placeholder rules as the public overload and gives the logo a fallback image when empty.
        /// When authentication fails and the token response carried a message, that message and its
        /// status become the placeholder.
        /// </summary>
        internal OAuthTwitchChannel GetChannel(string username, string password)
        {
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
                channelResult = null;
            else if (DoAuthenticatedRequest(username, password))
            {
                if (channelResult == null || !username.Equals(channelResult.name, StringComparison.InvariantCultureIgnoreCase))
                {
                    var json = Utils.GenerateHttpWebRequestResponse(request_url + url_channel, "", "GET", null, APIv2, customHeader);

                    try
                    {
                        channelResult = string.IsNullOrEmpty(json) ? null : Utils.FromJson<OAuthTwitchChannel>(json);
                    }
                    catch { channelResult = null; }

                    if (channelResult != null)
                    {
                        if (!string.IsNullOrEmpty(channelResult.name) && string.Equals(channelResult.name, username, StringComparison.InvariantCultureIgnoreCase))
                        {
                            Username = channelResult.name;
                            status = channelResult.status;
                            logo = channelResult.logo;

                        }
                        else
                        {
                            try
                            {
                                var error = Utils.FromJson<OAuthTwitchError>(json);
                                if (error != null)
                                {
                                    channelResult = new OAuthTwitchChannel
                                        {
                                            display_name = string.IsNullOrEmpty(error.message) ? error.error : error.message,
                                            url = error.status
                                        };
                                    if (string.IsNullOrEmpty(channelResult.display_name) || 
                                        string.IsNullOrEmpty(channelResult.url))
                                        channelResult = null;
                                }
                            }
                            catch
                            {
                                channelResult = null;
                            }
                        }
                    }
                }

                // The fallback is set whenever authentication succeeds, even when the request is
                // served from the cache.
                if (string.IsNullOrEmpty(logo)) logo = "http://www-cdn.jtvnw.net/images/xarth/404_user_50x50.png";
            }
            else if (tokenResult != null && !string.IsNullOrEmpty(tokenResult.message))
            {
                channelResult = new OAuthTwitchChannel
                    {
                        display_name = string.IsNullOrEmpty(tokenResult.message) ? tokenResult.error : tokenResult.message,
                        url = tokenResult.status
                    };
                if (string.IsNullOrEmpty(channelResult.display_name) || string.IsNullOrEmpty(channelResult.url))
                    channelResult = null;
            }

            return channelResult;
        }

        /// <summary>
        /// Fetches a token only when the user is not already authorized, then checks again, so a
        /// failed request returns false.
        /// </summary>
        internal bool DoAuthenticatedRequest(string username, string password)
        {
            if (!IsUserAuthorized(username))
            {
                GetToken(username, password);
            }
            return IsUserAuthorized(username);
        }

        /// <summary>
        /// Password grant: the body holds the client id, the secret, the URL-encoded username and
        /// password, the scopes and grant_type=password. It also assigns the field, and an empty
        /// response leaves the previous tokenResult in place and returns it.
        /// </summary>
        private OAuthResultNewToken RequestToken(string username, string password)
        {
            var json = Utils.GenerateHttpWebRequestResponse(request_url + url_token,
                string.Format("{0}&client_secret={1}&username={2}&password={3}&scope={4}&grant_type=password",
                    client_id_param, client_secret, HttpUtility.UrlEncode(username), HttpUtility.UrlEncode(password), scope),
                "POST", null, APIv2, customHeader);

            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    tokenResult = Utils.FromJson<OAuthResultNewToken>(json);
                }
                catch { tokenResult = null; }
            }

            return tokenResult;
        }

        /// <summary>
        /// Asks the API root with the current headers. The token counts as valid only if it is
        /// valid, belongs to this exact user name (case-sensitive), and grants every requested
        /// scope. A token missing, for example, chat_login fails and leads to a new request.
        /// </summary>
        private bool CheckIfTokenValid(string username)
        {
                var json = Utils.GenerateHttpWebRequestResponse(request_url, "", "GET", null, APIv2, customHeader);

                OAuthTokenResult authtoken = null;
                if (!string.IsNullOrEmpty(json))
                {
                    try
                    {
                        authtoken = Utils.FromJson<OAuthTokenResult>(json);
                    }
                    catch { }
                }

                var scopes = scope.Split(new[] { "+" }, StringSplitOptions.RemoveEmptyEntries);

                return authtoken != null && authtoken.token != null && authtoken.token.valid && authtoken.token.user_name == username &&
                    authtoken.token.authorization != null && authtoken.token.authorization.scopes != null &&
                    Array.TrueForAll(scopes, authtoken.token.authorization.scopes.Contains);
        }

        /// <summary>
        /// Last ingest list fetched. A failed request or parse keeps the previous list, which may
        /// be null.
        /// </summary>
        private List<OAuthTwitchIngest> ingests;

        /// <summary>
        /// Always asks the server. GetIngests(false) reuses the cached list unless it is null or
        /// empty.
        /// </summary>
        internal List<OAuthTwitchIngest> GetIngests() { return GetIngests(true); }

        internal List<OAuthTwitchIngest> GetIngests(bool getFromServer)
        {
            if (getFromServer || ingests == null || ingests.Count == 0)
            {
                var json = Utils.GenerateHttpWebRequestResponse(request_url + url_ingest, "", "GET", null, APIv2, customHeader);

                if (!string.IsNullOrEmpty(json))
                {
                    try
                    {
                        var res = Utils.FromJson<OAuthResultIngest>(json);
                        ingests = res.ingests;
                    }
                    catch { }
                }
            }

            return ingests;
        }

        /// <summary>
        /// Returns 0 when no username is set, the response is empty or unreadable, or the stream
        /// object is null.
        /// </summary>
        internal int GetViewerCount()
        {
            var vcount = 0;

            if (!String.IsNullOrEmpty(username))
            {
                var json = Utils.GenerateHttpWebRequestResponse(request_url + string.Format(url_stream, HttpUtility.UrlEncode(username)), "", "GET", null, APIv2, customHeader);

                if (!string.IsNullOrEmpty(json))
                {
                    OAuthResultStream stream = null;
                    try
                    {
                        stream = Utils.FromJson<OAuthResultStream>(json);
                    }
                    catch { }

                    if (stream != null && stream.stream != null)
                        vcount = stream.stream.viewers;
                }
            }

            return vcount;
        }

        /// <summary>
        /// The credentials that obtained the current token. IsUserAuthorized compares them with the
        /// current Username and Password.
        /// </summary>
        private string authedUsername;
        private string authedPassword;
        internal bool isAnnouncing;

        public override bool ShowAds(Channel channel, ushort length)
        {
            return ShowAds(channel, length, null);
        }

        private string status;
        private string logo;
        private OAuthTwitchUser userInfo;

        /// <summary>
        /// Requires a host license and authentication. A user fetched as not partnered stops here,
        /// while a user that cannot be fetched still gets the commercial. The length parameter is
        /// sent only from 30 upward, so 20 sends an empty body and 60 sends "length=60". An empty
        /// response counts as success. Otherwise any error message goes to the stream monitor and
        /// false is returned.
        /// </summary>
        public override bool ShowAds(Channel channel, ushort length, IStreamStat streamStat)
        {
            var mon = streamStat as StreamMonitor;

            if (_parent != null && _parent.Host != null && !_parent.Host.HasLicense())
            {
                Debug.Print("Twitch ShowCommercial result: {0}", "not a licensed user");
                if (mon != null) mon.SetProperty("PropAdsStatus", "Ad failed: not a licensed user");
                return false;
            }

            if (DoAuthenticatedRequest(Username, Password))
            {
                GetUser(username);

                if (userInfo == null)
                {
                    Debug.Print("Twitch ShowCommercial result: {0}", "can't verify partnership, trying ads anyway");
                }
                else if (!userInfo.partnered)
                {
                    Debug.Print("Twitch ShowCommercial result: {0}", "not a partner");
                    if (mon != null) mon.SetProperty("PropAdsStatus", "Ad failed: not a partner");
                    return false;
                }

                var json = Utils.GenerateHttpWebRequestResponse(request_url +
                        string.Format(url_channel_commercial, HttpUtility.UrlEncode(Username)),
                        length < 30 ? "" : ("length=" + length),
                        "POST", null, APIv2, customHeader);

                Debug.Print("Twitch ShowCommercial result: {0}", json);

                if (string.IsNullOrEmpty(json))
                    return true;

                if (mon != null)
                {
                    try
                    {
                        var error = Utils.FromJson<OAuthTwitchError>(json);
                        if (!string.IsNullOrEmpty(error.message))
                        {
                            mon.SetProperty("PropAdsStatus", "Ad failed: " + error.message);
                        }
                    }
                    catch { }
                }
            }
            else
            {
                Debug.Print("Twitch ShowCommercial result: {0}", "failed to authenticate");
                if (mon != null) mon.SetProperty("PropAdsStatus", "Ad failed: failed to authenticate");
            }

            return false;
        }

        public override bool ShowAds(Channel channel, string triggerName, out ushort length)
        {
            // The trigger name is ignored, and every triggered commercial requests length 30.
            length = 30;

            return ShowAds(channel, length);
        }
        #endregion

        #region Get User info
        /// <summary>
        /// The username argument is only checked for being empty. The endpoint returns the user
        /// that owns the current token. A parsed user replaces userInfo, while an empty or
        /// unreadable response returns null and leaves the previous userInfo.
        /// </summary>
        internal OAuthTwitchUser GetUser(string username)
        {
            if (string.IsNullOrEmpty(username)) return null;

            var json = Utils.GenerateHttpWebRequestResponse(request_url + url_user, "", "GET", null, APIv2, customHeader);

            if (string.IsNullOrEmpty(json)) return null;

            try
            {
                userInfo = Utils.FromJson<OAuthTwitchUser>(json);
                return userInfo;
            }
            catch
            {
                return null;
            }
        }
        #endregion
    }
}
