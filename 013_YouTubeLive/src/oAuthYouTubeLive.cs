/*
 * Connects a streaming channel to YouTube Live. It keeps OAuth tokens that are saved to and loaded
 * from a per-user service profile. Before a start it creates or picks a live broadcast, finds or
 * creates a live stream for it, binds the two and writes the ingestion address and key into the
 * channel. GetRtmp checks authorization and applies encoder defaults. OnBeforeGetBestLocationAsync
 * sets up the event and snaps resolution, frame rate and video bitrate to YouTube's ranges,
 * leaving a clone of the arguments in _streamArgs that OnAfterGetBestLocationAsync restores. After
 * a stop, OnAfterStreamStop offers to complete the broadcast.
 */
using GoogleServicesAPI.YouTube;
using BriviRa.StreamingSdk;
using BriviRa.Quamelix.AddinFramework;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Google.Apis.Youtube.v3.Data;
using PingThread = BriviRa.Quamelix.AddinFramework.PingThread;

namespace YouTubeLive
{
    /// <summary>
    /// Keeps the token strings, the event title, category, privacy, broadcast id and any stream id
    /// it created, across the host's calls. YTClient is replaced whenever tokens are loaded, reset
    /// or revoked, so callers should read it afresh rather than hold on to an earlier instance.
    /// </summary>
    internal class oAuthYouTubeLive : StreamAuth
    {
        /// <summary>
        /// Client id and secret passed, with the developer key, to every YouTubeClient built here;
        /// all five construction sites use the same values.
        /// </summary>
        internal const string mClientId = "YOUR_CLIENT_ID";
        internal const string mClientSecret = "YOUR_CLIENT_SECRET";
        /// <summary>
        /// Each growl line is appended with this prefix, and its length is removed from the front
        /// of the finished message so the notice does not open with a blank line.
        /// </summary>
        private const string GrowlSeparator = "\r\n";

        public YouTubeClient YTClient;

        /// <summary>
        /// The GUID's text followed by the channel username forms the key under which GetRtmp loads
        /// the saved profile list from the host.
        /// </summary>
        private Guid _serviceId = new Guid("6CAFFE7A-3C74-4eab-960E-48E944BF5CA8");
        private string accessToken = "";
        private string refreshToken = "";
        /// <summary>
        /// Expiry and issue times are kept as text; LoadToken parses both with DateTime.Parse, so
        /// they must hold date strings.
        /// </summary>
        private string tokenExpiry = "";
        private string tokenIssued = "";
        private string mTitle = "";
        private string mChannelCategory = "";
        private string mPrivacy = "";
        /// <summary>
        /// Id of the broadcast in use, exposed as VideoId; set after a successful bind or reuse in
        /// OnBeforeGetBestLocationAsync or to "0" by GetRtmp, and passed to the complete transition
        /// in OnAfterStreamStop.
        /// </summary>
        private string mBroadcastId = "";
        public List<LiveBroadcast> validBroadcasts;
        
        /// <summary>
        /// Id of a live stream this class inserted for the current broadcast; empty when an
        /// existing stream was reused or when setup did not finish.
        /// </summary>
        private string mStreamId = "";
        
        private ChannelPropsForm1 mParent;
        /// <summary>
        /// Clone of the start arguments prepared in OnBeforeGetBestLocationAsync; it stays null
        /// until a bind succeeds or a bound stream is reused, and a null here makes
        /// OnAfterGetBestLocationAsync cancel the start.
        /// </summary>
        private StartStreamArgs _streamArgs;
        /// <summary>
        /// Event dialog shown on the non-ad-hoc path; it also decides whether the failure branch
        /// shows an error box, which happens only while this is null.
        /// </summary>
        private StreamPopup popup;

        /// <summary>
        /// Starts with a client that holds no tokens; setting the token properties later does not
        /// rebuild YTClient, only LoadToken does.
        /// </summary>
        public oAuthYouTubeLive(ChannelPropsForm1 parent)
            : base()
        {
            this.mParent = parent;
            YTClient = new YouTubeClient("XSplit Broadcaster", "YOUR_DEVELOPER_KEY", mClientId, mClientSecret);
        }

        ~oAuthYouTubeLive()
        {
            mParent = null;
        }
        
        public void Dispose()
        {
            mParent = null;
        }

        public string AccessToken
        {
            set { this.accessToken = value; }
            get { return this.accessToken; }
        }


        public string RefreshToken
        {
            set { this.refreshToken = value; }
            get { return this.refreshToken; }
        }

        public string TokenExpiry
        {
            set { this.tokenExpiry = value; }
            get { return this.tokenExpiry; }
        }

        public string TokenIssued
        {
            set { this.tokenIssued = value; }
            get { return this.tokenIssued; }
        }

        /// <summary>
        /// VideoId shares its field with the broadcast id, so the videoId setting read in GetRtmp
        /// and the id stored after setup overwrite each other.
        /// </summary>
        public string VideoId
        {
            set { mBroadcastId = value; }
            get { return mBroadcastId; }
        }

        public string Title
        {
            set { mTitle = value; }
            get { return mTitle; }
        }

        public string ChannelCategory 
        {
            set { mChannelCategory = value; }
            get { return mChannelCategory; }
        }

        public string Privacy 
        {
            set { mPrivacy = value; }
            get { return mPrivacy; }
        }

        /// <summary>
        /// Drops any tokens held by the client by building a new one with the same app credentials;
        /// unlike RevokeToken, the token string fields are left unchanged.
        /// </summary>
        public void ResetYouTubeClient()
        {
            YTClient = new YouTubeClient("XSplit Broadcaster", "YOUR_DEVELOPER_KEY", mClientId, mClientSecret);
        }

        /// <summary>
        /// Factor turning the max video bitrate into the buffer size, used in GetRtmp and when
        /// OnBeforeGetBestLocationAsync rewrites the bitrate; for example 2 with "2500k" gives
        /// "5000k".
        /// </summary>
        internal decimal MaxBitrateToBufferSizeMultiplier { get; set; }
        /// <summary>
        /// When true, an audio bitrate above 1000 is divided by 1000 before the video bitrate is
        /// adjusted, so 128000 becomes 128.
        /// </summary>
        public bool UseKbitAudioRate { get; set; } = false;

        /// <summary>
        /// "0" maps to public, "1" to unlisted, and any other value, including an empty string, to
        /// private; the argument must not be null because Equals is called on it.
        /// </summary>
        public YouTubeClient.YouTubeVideoPrivacy GetPrivacy(string privacy)
        {
            if (privacy.Equals("0"))
                return YouTubeClient.YouTubeVideoPrivacy.Public;
            else if (privacy.Equals("1"))
                return YouTubeClient.YouTubeVideoPrivacy.Unlisted;
            else
                return YouTubeClient.YouTubeVideoPrivacy.Private;
        }

        /// <summary>
        /// Clears the four token fields, asks the current client to revoke, then swaps in a fresh
        /// client; the revoke has to run on the old client before it is replaced.
        /// </summary>
        public void RevokeToken()
        {
            AccessToken = null;
            RefreshToken = null;
            TokenIssued = null;
            TokenExpiry = null;
            YTClient.RevokeToken();
            YTClient = new YouTubeClient("XSplit Broadcaster", "YOUR_DEVELOPER_KEY", mClientId, mClientSecret);
        }

        /// <summary>
        /// Always reports success; no RTMP check is made for this service.
        /// </summary>
        public override bool CheckRtmp()
        {
            Debug.WriteLine("CheckRtmp() called");
            return (true);
        }

        /// <summary>
        /// Packs the current token strings and the given username into a profile under the same
        /// keys LoadToken reads, so a profile built here loads back unchanged; the expiry text goes
        /// under expires_in.
        /// </summary>
        internal ServiceProperties CreateNewAccount(string username)
        {
            ServiceProperties profile = new ServiceProperties();
            profile.SetStringProperty("access_token", this.accessToken);
            profile.SetStringProperty("refresh_token", this.refreshToken);
            profile.SetStringProperty("expires_in", this.tokenExpiry);
            profile.SetStringProperty("token_issued", this.tokenIssued);
            profile.SetStringProperty("username", username);

            return profile;
        }

        /// <summary>
        /// A null profile leaves every field and the client as they are; otherwise the four token
        /// strings are copied in and the client is rebuilt from them, and both date strings must
        /// parse or DateTime.Parse throws.
        /// </summary>
        internal void LoadToken(ServiceProperties profile)
        {
            if (profile == null)
                return;

            this.accessToken = profile.GetStringProperty("access_token");
            this.refreshToken = profile.GetStringProperty("refresh_token");
            this.tokenExpiry = profile.GetStringProperty("expires_in");
            this.tokenIssued = profile.GetStringProperty("token_issued");

            #region Check if authorized by refreshing the access token
            this.YTClient = new YouTubeClient("XSplit Broadcaster", "YOUR_DEVELOPER_KEY", mClientId, mClientSecret, 
                accessToken, refreshToken, DateTime.Parse(tokenIssued), DateTime.Parse(tokenExpiry));
            // If refreshing the user profile fails, the client is replaced with one holding no
            // tokens, while the token fields keep the loaded strings.
            if (!YTClient.RefreshUserProfile())
                YTClient = new YouTubeClient("XSplit Broadcaster", "YOUR_DEVELOPER_KEY", mClientId, mClientSecret);
            #endregion
        }

        /// <summary>
        /// Returns null until the current client has a user profile, for example after LoadToken's
        /// refresh succeeds.
        /// </summary>
        internal string GetUsername()
        {
            if (YTClient.UserProfile != null)
                return YTClient.UserProfile.UserName;
            else
                return (null);
        }

        /// <summary>
        /// Offers a single fixed channel, so no channel list is fetched from the service.
        /// </summary>
        public override Dictionary<string, string> GetChannels()
        {
            Dictionary<string, string> channels = new Dictionary<string, string>();
            channels.Add("Default", "default");
            return (channels);
        }

        /// <summary>
        /// Reads the ingestion address and key already stored on the channel; returns true only
        /// when both are non-empty.
        /// </summary>
        public override bool GetRtmp(out string rtmpUrl, out string streamName)
        {
            Debug.WriteLine("GetRtmp() called");
            streamName = Channel.StreamName;
            rtmpUrl = Channel.RtmpUrl;
            return (!String.IsNullOrEmpty(rtmpUrl) && !String.IsNullOrEmpty(streamName));
        }

        /// <summary>
        /// Checks that the account is usable and prepares encoder settings before a start; a
        /// clipboard copy skips all of it and succeeds. Tokens and event details are read only
        /// while accessToken is empty, so later calls keep the values from the first load.
        /// </summary>
        public override bool GetRtmp(StartStreamArgs streamArgs)
        {
            if (streamArgs.CopyToClipboard)
                return (true);

            base.GetRtmp(streamArgs);

            bool ok = true;
            bool newLSDetails = false;  // check if we need to get new live stream details

            // check authentication
            if (String.IsNullOrEmpty(this.accessToken))
            {
                // On the first call the event details come from the channel settings, and the
                // saved profile whose username matches the channel's supplies the tokens.
                Title = Channel.StreamChannel;
                Username = Channel.Username;
                ChannelCategory = Channel.GetRtmpConfig("channel_category");
                Privacy = Channel.GetRtmpConfig("privacy");
                VideoId = Channel.GetRtmpConfig("videoId");

                #region Fetch ServiceProperties if servicePropertiesString is empty
                // Only the first profile whose username equals the channel's is loaded; with no
                // match the current client stays, and ok follows its Authorized value.
                ServicePropertiesList servicePropertiesList = ServicePropertiesList.Deserialize(((ChannelProps)mParent).Host.LoadShareServiceData(_serviceId + Username));
                if (servicePropertiesList.Count > 0)
                {
                    foreach (ServiceProperties profile in servicePropertiesList)
                        if (profile.GetStringProperty("username").Equals(Channel.Username))
                        {
                            LoadToken(profile);
                            break;
                        }
                }
                ok = YTClient.Authorized;
                #endregion
            }

            // A missing title, username or category fails the check even when the account is
            // authorized.
            if (ok)
                if (String.IsNullOrEmpty(Title) || String.IsNullOrEmpty(Username) || String.IsNullOrEmpty(ChannelCategory))
                {
                    ok = false;
                }
            // A missing ingestion address, stream key or video id is not an error here;
            // placeholders are set below and the real values are written by
            // OnBeforeGetBestLocationAsync.
            if (ok)
                if (String.IsNullOrEmpty(Channel.RtmpUrl) || String.IsNullOrEmpty(Channel.StreamName) || String.IsNullOrEmpty(VideoId))
                    newLSDetails = true;

            if (newLSDetails)
            {
                ok = false;
                newLSDetails = false;
                // The broadcast id and share link become "0", the stream arguments take the
                // channel's current, possibly empty, address and key, and ok ends true.
                mBroadcastId = "0";
                streamArgs.RtmpUrl = Channel.RtmpUrl;
                streamArgs.StreamName = Channel.StreamName;
                streamArgs.ShareLink = "0";
                ok = true;
            }

            // Every failure above is reported with the same expired-or-invalid authorization
            // message, whatever the cause.
            if (!ok)
                streamArgs.Exception = new ShowMessageException(((ChannelProps)mParent).GetLocalizedText("msgAuthExpiredOrInvalid"));
            else
            {
                #region Clean options for YouTube
                string coreVersion = Utils.CoreAssemblyFileVersion;
                string[] versionParts = coreVersion.Split('.');
                streamArgs.FlashUserAgent = Application.ProductName + "/" + versionParts[0] + "." + versionParts[1];

                // CBR and keyframe interval always come from the parent form's defaults; if the
                // max bitrate does not parse, TryParse leaves 0 and the buffer size becomes "0k".
                var defaults = ((frmYouTubeLive)mParent).ChannelDefaultsInt;
                Channel.CBR = defaults.CBR;
                Channel.KeyInt = defaults.KeyInt;
                decimal maxBitrate;
                decimal.TryParse(Channel.MaxBitrate.Replace("k", ""), out maxBitrate);
                Channel.BufferSize = ((MaxBitrateToBufferSizeMultiplier * maxBitrate).ToString("0k"));

                #region Only apply audio codec and bitrate if the I am not using another application's bandwidth test function
                // During a bandwidth test the channel's own audio settings are kept.
                if (!streamArgs.bwtest)
                {
                    Channel.ACodec = defaults.ACodec;
                    Channel.AudioFormat = defaults.AudioFormat;
                    Channel.AudioFormat2 = defaults.AudioFormat2;
                    Channel.ABitRate = defaults.ABitRate;
                }
                #endregion
                
                #endregion
            }
            return (ok);
        }

        /// <summary>
        /// Only logs and defers to the base class.
        /// </summary>
        public override Dictionary<string, string> GetRtmpTargets()
        {
            Debug.WriteLine("GetRtmpTargets() called");
            return base.GetRtmpTargets();
        }

        /// <summary>
        /// Location auto-selection is requested except during a bandwidth test.
        /// </summary>
        public override bool IsAutoSelectLocation(StartStreamArgs streamArgs)
        {
            return !streamArgs.bwtest;
        }

        /// <summary>
        /// Sets up the YouTube side before the host searches for a location: picks or creates a
        /// broadcast, gets a stream at a size YouTube supports, adjusts stage resolution, frame
        /// rate and bitrate, binds, and copies the ingestion details into the channel and a clone
        /// of the arguments. Clipboard copies and bandwidth tests skip it; on failure _streamArgs
        /// stays null so the later step cancels the start.
        /// </summary>
        public override void OnBeforeGetBestLocationAsync(StartStreamArgs streamArgs)
        {
            if (streamArgs.bwtest || streamArgs.CopyToClipboard)
                return;   // don't do anything if I am not auto selecting the best location
            
            Debug.WriteLine("YouTubeLive OnBeforeGetBestLocationAsync");
            LiveBroadcast newBroadcast = null;
            LiveStream liveStream = null;
            string newLiveStreamTitle = "";
            // These settings must hold "true" or "false" text in any case, since Convert.ToBoolean
            // rejects other strings, while a null value reads as false.
            bool adhoc = Convert.ToBoolean(Channel.GetRtmpConfig("isAdhoc"));
            bool isStreaming = Convert.ToBoolean(((ChannelProps)mParent).Host.GetProperty("isstreaming"));
            bool useBackupServer = Convert.ToBoolean(Channel.GetRtmpConfig("useBackupServer"));
            bool createNewLiveStream = true; // every time we create a new live event, we also need to create a new live stream
            // Per-run state is cleared first, so a failed run cannot leave the previous run's
            // stream id, arguments or dialog for the later steps.
            mStreamId = "";
            _streamArgs = null;
            
            popup = null;
            
            // calculate the stage resolution to use
            // change the stage resolution to match that designated by YouTube
            // assume output is 16:9 format
            var resolution = ((ChannelProps)mParent).Host.GetProperty("resolution");
            var suggestedResolution = resolution;

            // The host's resolution is "width,height"; both parts must be integers or the
            // conversion throws.
            string[] res = resolution.Split(',');
            int newWidth = Convert.ToInt32(res[0]);
            int newHeight = Convert.ToInt32(res[1]);

            // A size outside YouTube's five is snapped by width alone to the smallest size at
            // least as wide, or 1080p above 1280: "1600,900" becomes "1920,1080" and "1024,576"
            // becomes "1280,720". Only suggestedResolution changes here; the stage is not touched
            // yet.
            if (!resolution.Equals("426,240") &&
                !resolution.Equals("640,360") &&
                !resolution.Equals("854,480") &&
                !resolution.Equals("1280,720") &&
                !resolution.Equals("1920,1080"))
            {
                if (newWidth <= 426)
                {
                    newWidth = 426;
                    newHeight = 240;
                }
                else if (newWidth <= 640)
                {
                    newWidth = 640;
                    newHeight = 360;
                }
                else if (newWidth <= 854)
                {
                    newWidth = 854;
                    newHeight = 480;
                }
                else if (newWidth <= 1280)
                {
                    newWidth = 1280;
                    newHeight = 720;
                }
                else
                {
                    newWidth = 1920;
                    newHeight = 1080;
                }
                suggestedResolution = newWidth.ToString() + "," + newHeight.ToString();
            }
            // Messages collect here, each prefixed with a line break, and are shown together in
            // one notice once the stream is ready.
            var growlMsg = new StringBuilder();

            // Ad hoc starts need no dialog: a broadcast is created from the channel settings,
            // starting now and ending three hours later.
            if (adhoc)  // if user selected Yes for Adhoc
            {
                // create a new YouTube live event and bind it to a live stream
                DateTime startDT = DateTime.Now;
                newBroadcast = YTClient.InsertLiveBroadcast(
                    Title, 
                    Channel.GetRtmpConfig("description"), 
                    startDT, 
                    startDT.AddHours(3), 
                    GetPrivacy(Channel.GetRtmpConfig("privacy")), 
                    Channel.GetRtmpConfig("channel_category"),
                    Channel.GetRtmpConfig("tags"), 
                    false, null, null, null, null, null, null);

                if (newBroadcast != null)
                {
                    // A stream titled with the height and the broadcast id is reused if the
                    // listing returns one; otherwise one is inserted, its CDN format obtained by
                    // casting the height, e.g. 720.
                    newLiveStreamTitle = "XSplitBroadcaster " + newHeight.ToString() +"p " + newBroadcast.Id;
                    foreach (LiveStream ls in YTClient.ListLiveStreams(true, 50, null).Items)
                    {
                        if (ls.Snippet.Title.Equals(newLiveStreamTitle))
                        {
                            liveStream = ls;
                            break;
                        }
                    }
                    if (liveStream == null)
                        liveStream = YTClient.InsertLiveStream(newLiveStreamTitle, "Autogenerated by XSplit Broadcaster", (YouTubeClient.LiveStreamCdnFormat)newHeight);
                }
            }
            else
            {
                // show the popup
                popup = new StreamPopup(YTClient, Channel);
                // The dialog is shown modal to the host's main form with the parent's localizer,
                // which is detached again before the dialog is disposed.
                Form mainform = (Form)((ChannelProps)mParent).Host.CallFunction2("getmainform");
                popup.LocalizerFunction = this.mParent.GetLocalizedText;
                // OK without a chosen broadcast creates a new event from the dialog's fields, OK
                // with one reuses it and its bound stream, and any other result goes to the cancel
                // branch.
                if (popup.ShowDialog(mainform) == DialogResult.OK)
                {
                    useBackupServer = popup.UseBackupServer;
                    if (popup.SelectedBroadcast != null)
                        newBroadcast = popup.SelectedBroadcast.Broadcast;

                    if (newBroadcast == null)
                    {
                        Channel.StreamChannel = this.mTitle = popup.Title;
                        // create the new live event
                        DateTime startDT = DateTime.Now;
                        newBroadcast = YTClient.InsertLiveBroadcast(Title, popup.Description, startDT, startDT.AddHours(popup.DurationHour).AddMinutes(popup.DurationMin), 
                            GetPrivacy(popup.Privacy), popup.Category, popup.Tags, false, null, popup.EnableDvr, popup.RecordFromStart,
                            null, popup.AllowEmbed, null);

                        // For a new event the stage switches to the snapped size now unless
                        // another channel is streaming, and resolution takes the new value so the
                        // later check sees no difference and does not repeat the change or the
                        // message.
                        if (!resolution.Equals(suggestedResolution) && !isStreaming)
                        {
                            ((ChannelProps)mParent).Host.CallFunction2("setresolution", resolution = suggestedResolution);
                            growlMsg.Append("\r\nYour stage resolution has been changed to " + newHeight + "p.");
                        }

                        if (newBroadcast != null)
                        {
                            newLiveStreamTitle = "XSplitBroadcaster " + newHeight.ToString() + "p " + newBroadcast.Id;
                            foreach (LiveStream ls in YTClient.ListLiveStreams(true, 50, null).Items)
                            {
                                if (ls.Snippet.Title.Equals(newLiveStreamTitle))
                                {
                                    liveStream = ls;
                                    break;
                                }
                            }
                            if (liveStream == null)
                                liveStream = YTClient.InsertLiveStream(newLiveStreamTitle, "Autogenerated by XSplit Broadcaster", (YouTubeClient.LiveStreamCdnFormat)newHeight);
                        }
                    }
                    else
                    {
                        // For a reused event the stream bound to it is looked up; any exception
                        // leaves liveStream null, and then a new stream is inserted.
                        Channel.StreamChannel = this.mTitle = newBroadcast.Snippet.Title;
                        try
                        {
                            liveStream = YTClient.ListLiveStreams(newBroadcast.ContentDetails.BoundStreamId).Items[0];
                        }
                        catch (Exception)
                        {
                        }
                        if (liveStream == null)
                        {
                            newLiveStreamTitle = "XSplitBroadcaster " + newHeight.ToString() + "p " + newBroadcast.Id;
                            liveStream = YTClient.InsertLiveStream(newLiveStreamTitle, "Autogenerated by XSplit Broadcaster", (YouTubeClient.LiveStreamCdnFormat)newHeight);
                        }
                        else
                        {
                            // A bound stream is kept as is, so the target size follows its CDN
                            // format, e.g. "720p" gives 1280 by 720; an unlisted format keeps the
                            // size snapped from the stage. Since no stream is created, nothing is
                            // bound and mStreamId stays empty.
                            createNewLiveStream = false;
                            switch (liveStream.Cdn.Format)
                            {
                                case "240p":
                                    newWidth = 426;
                                    newHeight = 240;
                                    break;
                                case "360p":
                                    newWidth = 640;
                                    newHeight = 360;
                                    break;
                                case "480p":
                                    newWidth = 854;
                                    newHeight = 480;
                                    break;
                                case "720p":
                                    newWidth = 1280;
                                    newHeight = 720;
                                    break;
                                case "1080p":
                                    newWidth = 1920;
                                    newHeight = 1080;
                                    break;
                            }
                            suggestedResolution = newWidth.ToString() + "," + newHeight.ToString();
                        }
                    }
                }
                else
                {
                    // Cancelled dialog: if the host's resolution now differs from the one read at
                    // the start, it is set back to that value; no broadcast exists, so the run
                    // ends in the failure branch without a message.
                    if (!((ChannelProps)mParent).Host.GetProperty("resolution").Equals(resolution) && !isStreaming)
                    {
                        ((ChannelProps)mParent).Host.CallFunction2("setresolution", suggestedResolution = resolution);
                        growlMsg.Append("\r\nYour stage resolution has been changed to " + newHeight + "p.");
                    }
                }
                popup.LocalizerFunction = null;
                if (!popup.IsDisposed)
                    popup.Dispose();
            }

            // Goes on only when both a broadcast and a stream were obtained.
            if (newBroadcast != null && liveStream != null)
            {
                // The stage size, or only this channel's output size while another channel is
                // streaming, is changed to the target; e.g. a stage of 1600,900 on a new ad hoc
                // event becomes 1920,1080.
                if (!resolution.Equals(suggestedResolution))
                {
                    Channel.DontUseDefaultMixerResolution = true;   // this is set so that calcUserRecordingQuality will in ProducerForm.cs will calculate the correct recording size
                    // BUT... resolution will be an empty string initialized at ProducerForm.cs, so it won't avoid using of DefaultMixerResolution... so that's why I have to set these as well
                    Channel.VideoWidth = newWidth;
                    Channel.VideoHeight = newHeight;
                    if (!isStreaming)
                    {
                        ((ChannelProps)mParent).Host.CallFunction2("setresolution", suggestedResolution);
                        if (adhoc)
                            growlMsg.Append("\r\nYour stage resolution has been changed to " + newHeight + "p.");
                        else
                            growlMsg.Append("\r\nYour stage resolution has been changed to " + newHeight + "p to match the event's resolution.");
                    }
                    else
                    {
                        if (adhoc)
                            growlMsg.Append("\r\nYour broadcast resolution has been changed to " + newHeight + "p.");
                        else
                            growlMsg.Append("\r\nYour broadcast resolution has been changed to " + newHeight + "p. to match the event's resolution.");
                    }
                }
                // The frame rate is forced to 30 unless another channel is streaming, in which
                // case only a warning is added; the frame time is 10000000 / 30 = 333333.33,
                // rounded to 333333.
                if (Convert.ToDecimal(((ChannelProps)mParent).Host.GetProperty("framerate")) != 30)
                {
                    if (isStreaming)
                    {
                        growlMsg.Append("\r\nUnable to adjust your frame rate because you are currently streaming another channel. You may encounter problems with your stream.");
                    }
                    else
                    {
                        ((ChannelProps)mParent).Host.CallFunction2("setframerate", 30);
                        streamArgs.Channel.Framerate = "30";
                        streamArgs.Channel.Frametime = ((int)Math.Round(10000000M / 30)).ToString();
                        growlMsg.Append("\r\nYour frame rate has been changed to 30 FPS.");
                    }
                }

                #region Adjust the maximum video bitrate to suit the audio bitrate
                // use the kbit/sec audio rate
                decimal kbitAudioRate, kbitAudioRateRounded;
                // Audio is parsed after removing "k"; "128k" gives 128, rounded up to 130. An
                // unparseable value leaves 0, so no audio allowance is taken from the video range.
                decimal.TryParse(streamArgs.Channel.ABitRate.Replace("k", ""), System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.CurrentInfo, out kbitAudioRate);
                if (kbitAudioRate > 1000 && UseKbitAudioRate)
                    kbitAudioRate /= 1000;
                kbitAudioRateRounded = Math.Ceiling(kbitAudioRate / 10) * 10;   // round up to the nearest 10

                decimal maxBitrate, newMaxBitrate;
                decimal.TryParse(streamArgs.Channel.MaxBitrate.Replace("k", ""), System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.CurrentInfo, out maxBitrate);
                #region Adjust the max video bitrate
                // Clamps the current video bitrate into the range for the target size minus the
                // audio allowance, rather than taking the recommended value.
                newMaxBitrate = GetNewMaxBitrate(newWidth, newHeight, maxBitrate, kbitAudioRateRounded, false);
                #endregion

                // The bitrate and buffer size are rewritten and reported only when clamping
                // changed the value.
                if (maxBitrate != newMaxBitrate)
                {
                    streamArgs.Channel.MaxBitrate = newMaxBitrate.ToString("0k");
                    streamArgs.Channel.BufferSize = (newMaxBitrate * MaxBitrateToBufferSizeMultiplier).ToString("0k");
                    growlMsg.Append("\r\nYour video bitrate has been changed to " + newMaxBitrate.ToString("0 kbps") + ".");
                }
                #endregion
                
                if (growlMsg.Length > 0)
                {
                    growlMsg.Remove(0, GrowlSeparator.Length);
                    ((ChannelProps)mParent).Host.CallFunction2("showgrowlnotice", growlMsg.ToString(), "Adjusting for YouTube Live compatibility", "info");
                }

                // NOTE: I MUST bind it before modifying the RtmpUrl and StreamName becos modifying the RtmpUrl and StreamName will change the values in the DisplayName
                // up to this point, DisplayName is properly set to the 16 char unique ID, blank.JSON file name to store user details, "YouTube Live", username
                // after setting RtmpUrl and StreamName, DisplayName ends up replacing the 16 char unique ID with the RtmpUrl, in my case -> rtmp://a.rtmp.youtube.com/live2
                // up to this point, there is already a 16 char unique ID in DisplayName, it just needs to be appended with the username and appropriate text

                Channel.DisplayName = string.Format("{0} - {1} - {2}", "YouTube Live", Channel.Username, this.mTitle);
                
                // Binding is done only for a stream created here; a reused stream is already bound
                // to the chosen event. A failed bind leaves bindBroadcast null, so nothing is
                // stored and the start is later cancelled.
                LiveBroadcast bindBroadcast = null;
                if (createNewLiveStream)
                    bindBroadcast = YTClient.BindLiveBroadcast(newBroadcast.Id, liveStream.Id);
                
                if (bindBroadcast != null || !createNewLiveStream) // binding success OR using an existing lve stream
                {
                    mBroadcastId = newBroadcast.Id;
                    // mStreamId is set only on this path, for a new stream. OnAfterStreamStop
                    // deletes the stream only when this is non-empty, so a reused stream stays
                    // empty here and is never deleted.
                    if (createNewLiveStream)
                        mStreamId = liveStream.Id;

                    // The backup ingestion address is used when the setting or the dialog asked
                    // for it; the same address goes to the stream arguments, the channel and its
                    // preferred URL.
                    streamArgs.RtmpUrl = Channel.RtmpUrl = Channel.PreferredRtmpUrl = 
                        useBackupServer ? liveStream.Cdn.IngestionInfo.BackupIngestionAddress : liveStream.Cdn.IngestionInfo.IngestionAddress;
                    streamArgs.StreamName = Channel.StreamName = liveStream.Cdn.IngestionInfo.StreamName;
                    streamArgs.ShareLink = Channel.Link = "https://www.youtube.com/watch?v=" + mBroadcastId;
                    #region Add Ingestion URLs to streamargs.ingest
                    // The ingest list is rebuilt with only the primary address, labelled with the
                    // stream's title, even when the backup address was chosen.
                    streamArgs.IngestsClear();
                    streamArgs.IngestsAdd(liveStream.Snippet.Title, liveStream.Cdn.IngestionInfo.IngestionAddress);
                    #endregion

                    ((frmYouTubeLive)mParent).YTMonitor.Init(YTClient, newBroadcast.Id, newBroadcast.ContentDetails.MonitorStream.EnableMonitorStream.Value);

                    // The clone is taken after every channel and argument change so that
                    // OnAfterGetBestLocationAsync restores exactly this state; the monitor set up
                    // just before needs the broadcast's monitor-stream flag to have a value.
                    _streamArgs = streamArgs.Clone();

                    // The main menu stays disabled until OnAfterGetBestLocationAsync re-enables
                    // it.
                    if (mParent != null)
                        ((ChannelProps)mParent).Host.CallFunction2("disable-mainmenu");
                }
            }
            else
            {
                // The error box appears only on the ad hoc path; after the dialog, whether
                // cancelled or failed, nothing is shown.
                if (popup == null)
                    MessageBox.Show(
                        mParent,
                        "There was a problem communicating with the YouTube Live servers. This may be a network issue or you may not have access to YouTube Live.",
                        mParent.Text,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
            }
        }

        // adjust the max video bitrate to suit the audio bitrate
        internal static decimal GetNewMaxBitrate(int width, int height, decimal maxBitrate, decimal kbitAudioRateRounded, bool getSuggested)
        {
            // Rows are checked in order and the first whose first two columns multiply to at least
            // width times height is used, the last row taking anything larger. With getSuggested
            // the recommended rate minus audio is returned; otherwise maxBitrate is clamped
            // between min and max minus audio. Example: 1280 by 720, 5000 and audio 130 match the
            // 720 row (720 × 1280 = 921600) and give 4000 − 130 = 3870.
            decimal newMaxBitrate = maxBitrate;

            #region Video Width Height, YouTube Resolution, Recommended Video Bitrate (kbps) @ 24bpp, Max Video Bitrate (kbps), Min Video Bitrate
            // https://support.google.com/youtube/answer/1722171?hl=en
            int[][] recommendations = { 
                              new int[] { 240, 426,  240,  400, 700, 300},
                              new int[] { 360, 640,  360,  750, 1000, 400},
                              new int[] { 480, 854,  480, 1000, 2000, 500},
                              new int[] { 720, 1280, 720, 2500, 4000, 1500},
                              new int[] {1080, 1920,1080, 4500, 6000, 3000} };
            #endregion

            // A size between rows, e.g. 1024 by 576 = 589824, takes the 720 row because the 480
            // row covers only 480 × 854 = 409920.
            int totalPixels = width * height;
            for (int i = 0; i < recommendations.Length; i++)
            {
                int[] recommendation = recommendations[i];
                int recommendedTotalPixels = recommendation[0] * recommendation[1];
                if (totalPixels <= recommendedTotalPixels || i == recommendations.Length - 1)
                {
                    if (getSuggested)
                        newMaxBitrate = recommendation[3] - kbitAudioRateRounded; // Recommended Video Bitrate (kbps) @ 24bpp - Audio bitrate
                    else
                    {
                        if (maxBitrate > recommendation[4] - kbitAudioRateRounded) // Max Video Bitrate (kbps) - Audio bitrate
                            newMaxBitrate = recommendation[4] - kbitAudioRateRounded;
                        else if (maxBitrate < recommendation[5] - kbitAudioRateRounded)  // Min Video Bitrate - Audio bitrate
                            newMaxBitrate = recommendation[5] - kbitAudioRateRounded;
                    }
                    break;
                }
            }
            return (newMaxBitrate);
        }

        /// <summary>
        /// Skips any ping search and hands the arguments straight back through the callback.
        /// </summary>
        public override void OnGetBestLocation(PingThread.GetBestLocationArgs gbla)
        {
            gbla.Callback.Invoke(gbla);
        }

        /// <summary>
        /// Clipboard copies and bandwidth tests return before the menu is re-enabled, matching
        /// OnBeforeGetBestLocationAsync, which does not disable it in those cases.
        /// </summary>
        public override void OnAfterGetBestLocationAsync(ref StartStreamArgs streamArgs)
        {
            if (streamArgs.bwtest || streamArgs.CopyToClipboard)
                return;
            
            Debug.WriteLine("YouTubeLive OnAfterGetBestLocationAsync");
            // This puts back the arguments prepared before the location search. It must run after
            // OnBeforeGetBestLocationAsync has stored them; when that prepared none (the event
            // dialog was cancelled or the bind failed), the start is cancelled.
            if (_streamArgs != null)
                streamArgs = _streamArgs;
            else
                streamArgs.Cancel = true;

            if (mParent != null)
                ((ChannelProps)mParent).Host.CallFunction2("enable-mainmenu");
        }

        /// <summary>
        /// Asks the user whether to end the event; on Yes the broadcast in mBroadcastId moves to
        /// complete. The prompt is shown modal to the host's main form and disposed afterwards
        /// whatever the answer.
        /// </summary>
        public override void OnAfterStreamStop(StartStreamArgs streamArgs)
        {
            Debug.WriteLine("YouTubeLive - Prompt for YouTubeLive complete broadcast");

            EndBroadcastPrompt endBroadcastPrompt = new EndBroadcastPrompt();
            Form mainform = (Form)((ChannelProps)mParent).Host.CallFunction2("getmainform");
            if (endBroadcastPrompt.ShowDialog(mainform) == DialogResult.Yes)
            {
                YTClient.TransitionLiveBroadcast(mBroadcastId, Google.Apis.Youtube.v3.LiveBroadcastsResource.BroadcastStatus.Complete);
                if (mStreamId.Length > 0)
                    YTClient.DeleteLiveStream(mStreamId);
            }
            if (!endBroadcastPrompt.IsDisposed)
                endBroadcastPrompt.Dispose();
        }
    }

    #region JSON classes
    /// <summary>
    /// Holds a single id string.
    /// </summary>
    public class VideoIdJson
    {
        public string id;
    }
    public class RtmpJson
    {
        public string live_publish_url;
        public string url;
    }

    /// <summary>
    /// Object of the channel.json file
    /// </summary>
    public class UserInfo
    {
        public string username;
    }

    /// <summary>
    /// object of the category.json file
    /// </summary>
    public class CategoryChannel
    {
        /// <summary>
        /// The list is an untyped ArrayList, so whoever reads its items must cast them.
        /// </summary>
        public int page;
        public int limit;
        public int total;
        public bool has_more;
        public System.Collections.ArrayList list;
    }
    #endregion
}
