/*
 * Tests the Twitch add-in's sign-in, ingest choice, stream key use and commercials. Each form
 * keeps its OAuthTwitch in a private field named oauth, which Auth reads by reflection so tests
 * can call GetRtmp, ShareLink and ShowAds directly. Sign-in stores a token under ServiceId plus
 * the user name, and the chosen ingest under ServiceId, "-ingest-" and the user name. Later forms
 * on the same host reuse both. The automatic ingest choice opens a modal popup, which AnswerPopup
 * confirms or cancels once its test is done.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BriviRa.Quamelix.AddinFramework;
using BriviRa.Quamelix.AddIn;
using Host;
using Xunit;

namespace AddIns.Tests
{
    public class TwitchTests
    {
        static readonly Guid ServiceId = new Guid("9A3F6C21-5E8B-4D07-B1C4-2F7A8E6D0B35");

        static Channel Saved(string password = "twitch-pass")
        {
            // An empty password gives the channel a stored stream key instead, for starts without
            // sign-in; any other password leaves the stream name empty.
            return new Channel { Username = "streamer", Password = password, StreamName = password == "" ? "live_stored_key" : "", ACodec = "libmp3lame" };
        }

        static OAuthTwitch Auth(ChannelProps form)
        {
            return (OAuthTwitch)form.GetType().GetField("oauth", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        [Fact]
        public void SignsInSavesTheChosenIngestAndTitleAndBroadcastsWithTheStreamKey()
        {
            var server = Stand.Server;
            var host = new AddinHost();
            Channel channel;
            var output = Ui.RunHost("Twitch", host, form =>
            {
                Ui.Type(form, "txtUsername", "streamer");
                Ui.Type(form, "txtPassword", "twitch-pass");
                var ingests = Ui.Find<ComboBox>(form, "cboIngest");
                // The first item is the automatic choice, followed by the ingests the service
                // offers.
                Assert.Equal(new[] { "AutoIngestName", "EU: Amsterdam, NL", "US East: New York, NY" }, ingests.Items.Cast<object>().Select(ingests.GetItemText));
                ingests.SelectedIndex = 1;
                Ui.Type(form, "txtTitle", "Night run");
                Ui.Type(form, "txtGame", "Chess");
                form.AcceptButton.PerformClick();
            }, out channel);
            Assert.Contains("\"token\"", host.LoadShareServiceData(ServiceId + "streamer"));
            Assert.Contains("EU: Amsterdam, NL", host.LoadShareServiceData(ServiceId + "-ingest-streamer"));
            Assert.StartsWith("Streamer_", channel.StreamName);
            // Substring(4) drops "http" from the server's BaseUrl, so the ingest URL is that base
            // with an rtmp scheme plus live-euamsterdamnl/app/, a path made from the ingest name.
            var amsterdam = "rtmp" + server.BaseUrl.Substring(4) + "live-euamsterdamnl/app/";
            Assert.Equal(amsterdam, channel.PreferredRtmpUrl);
            Assert.Contains("RTMP URL: " + amsterdam, output);
            Assert.Contains("Stream name: " + channel.StreamName, output);
            Assert.Contains("Share link: http://www.twitch.tv/streamer", output);
            Assert.Contains("Viewers: 1234", output);
            // After the broadcast the channel's audio is AAC at 96000.
            Assert.Equal("libfaacext&profile:aac_low", channel.ACodec);
            Assert.Equal("96000", channel.ABitRate);

            // The reopened form must show the title, game and ingest again. The third form must
            // still show the game, so saving with no changes keeps it.
            Ui.WithForm("Twitch", host, channel, form =>
            {
                Assert.Equal("Night run", Ui.Find<TextBox>(form, "txtTitle").Text);
                Assert.Equal("Chess", Ui.Find<TextBox>(form, "txtGame").Text);
                Assert.Equal("EU: Amsterdam, NL", Ui.Find<ComboBox>(form, "cboIngest").Text);
                form.AcceptButton.PerformClick();
            });
            Ui.WithForm("Twitch", host, channel, form => Assert.Equal("Chess", Ui.Find<TextBox>(form, "txtGame").Text));
        }

        [Fact]
        public void AStoredTokenIsReusedAndAWrongPasswordGivesTheCredentialsMessage()
        {
            var server = Stand.Server;
            var host = new AddinHost();
            // This first OK signs in with the password and stores the token.
            Ui.WithForm("Twitch", host, Saved(), form => form.AcceptButton.PerformClick());
            var token = host.LoadShareServiceData(ServiceId + "streamer");
            Assert.Contains("access_token", token);
            // The second form on the same host must close with OK using the stored token, and
            // leave that token unchanged.
            Ui.WithForm("Twitch", host, Saved(), form =>
            {
                form.AcceptButton.PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
            });
            Assert.Equal(token, host.LoadShareServiceData(ServiceId + "streamer"));

            var boxes = Ui.Run(() =>
            {
                // A new AddinHost holds no token, so the wrong password alone decides: the form
                // stays open and one box is shown.
                using (var form = Broadcaster.CreateForm(Broadcaster.FindAddIns()["Twitch"], new AddinHost(), null))
                {
                    form.Show();
                    Application.DoEvents();
                    Ui.Type(form, "txtUsername", "streamer");
                    Ui.Type(form, "txtPassword", "wrong");
                    form.AcceptButton.PerformClick();
                    Assert.Equal(DialogResult.None, form.DialogResult);
                }
            });
            Assert.Equal(new[] { "msgIncorrectCredentialsOrServerDown" }, boxes);
        }

        [Fact]
        public void WithoutAPasswordTheStoredStreamKeyIsUsedAsIsAndABandwidthTestAppendsItsFlag()
        {
            var server = Stand.Server;
            var host = new AddinHost();
            Channel channel;
            var output = Ui.RunHost("Twitch", host, form =>
            {
                Ui.Type(form, "txtUsername", "streamer");
                Ui.Type(form, "txtStreamKey", "live_stored_key");
                form.AcceptButton.PerformClick();
            }, out channel);
            Assert.Contains("Stream name: live_stored_key", output);
            // The RTMP URL line ends at app, with or without a slash, and carries no key.
            Assert.Matches(@"RTMP URL: rtmp://\S+/app/?\r?\n", output);
            Assert.Contains("Viewers: 1234", output);
            Assert.Equal("1", channel.GetRtmpConfig("rtmp_2ch"));
            Ui.WithForm("Twitch", host, channel, form =>
            {
                var auth = Auth(form);
                // bwtest marks a bandwidth test. GetRtmp appends the flag only to the args' stream
                // name.
                var test = new StartStreamArgs { Channel = channel, StreamName = channel.StreamName, bwtest = true };
                Assert.True(auth.GetRtmp(test));
                Assert.Equal("live_stored_key?bandwidthtest=true", test.StreamName);
                // The channel keeps its key, and the next start takes the key it is handed.
                Assert.Equal("live_stored_key", channel.StreamName);
                var next = new StartStreamArgs { Channel = channel, StreamName = "live_new_key" };
                Assert.True(auth.GetRtmp(next));
                Assert.Equal("live_new_key", next.StreamName);
                // The channel that the automatic setup makes starts the same way.
                var auto = new OAuthTwitch(new AutoSetup { Host = host });
                Assert.True(auto.GetRtmp(new StartStreamArgs { Channel = channel, StreamName = channel.StreamName }));
            });
        }

        [Fact]
        public void ASavedIngestNoLongerOfferedFallsBackToTheDefaultServer()
        {
            var server = Stand.Server;
            var host = new AddinHost();
            var location = new ServiceProperties();
            location.SetStringProperty("Ingest Location", "Moon base");
            // The stored ingest names a location the service no longer lists, and the channel
            // points at that location's URL.
            host.StoreShareServiceData(ServiceId + "-ingest-streamer", new ServicePropertiesList { location }.Serialize());
            var channel = Saved();
            channel.PreferredRtmpUrl = "rtmp://live-moonbase.twitch.tv/app/";
            Ui.WithForm("Twitch", host, channel, form =>
            {
                var args = new StartStreamArgs { Channel = channel };
                Assert.True(Auth(form).GetRtmp(args));
                // GetRtmp falls back to the default server for this start and also writes it back
                // to the channel's preferred URL.
                Assert.Equal(OAuthTwitch.DefaultRtmpUrl, args.RtmpUrl);
                Assert.Equal(OAuthTwitch.DefaultRtmpUrl, channel.PreferredRtmpUrl);
            });
        }

        [Fact]
        public void TheShareLinkHoldsOnEveryCallAndThePartnerCheckAsksTheUser()
        {
            var server = Stand.Server;
            Ui.WithForm("Twitch", new AddinHost(), Saved(), form =>
            {
                var auth = Auth(form);
                // ShareLink is read twice and must give the same link both times.
                Assert.Equal("http://www.twitch.tv/streamer", auth.ShareLink);
                Assert.Equal("http://www.twitch.tv/streamer", auth.ShareLink);
                // IsPartner is private, so reflection reads it; for this account it is false.
                Assert.False((bool)typeof(OAuthTwitch).GetProperty("IsPartner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(auth));
            });
        }

        /// <summary>The automatic choice's popup: once the test is done, confirms (or cancels) the ingest it chose.</summary>
        static Action<Form> AnswerPopup(bool confirm)
        {
            // The returned action is Ui.Run's onDialog callback. It does not block: it starts a UI
            // timer that polls every 50 ms.
            return dialog =>
            {
                var ok = Ui.Find<Button>(dialog, "btnOK");
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    // If the popup was closed some other way, the timer stops and the return below
                    // skips the click.
                    if (dialog.IsDisposed) timer.Dispose();
                    // btnOK stays disabled while the popup's test runs, so the click waits until
                    // it becomes enabled.
                    if (dialog.IsDisposed || !ok.Enabled) return;
                    // The timer is disposed before the click, so the click fires only once.
                    timer.Dispose();
                    Ui.Find<Button>(dialog, confirm ? "btnOK" : "btnCancel").PerformClick();
                };
                timer.Start();
            };
        }

        /// <summary>
        /// Signs in, picks the automatic ingest at index 0 and sets whether the choice is confirmed
        /// at broadcast time. AnswerPopup then confirms or cancels the popup.
        /// </summary>
        static string StartAutomatic(bool confirmOnBroadcast, bool confirm, out Channel channel)
        {
            return Ui.RunHost("Twitch", new AddinHost(), form =>
            {
                Ui.Type(form, "txtUsername", "streamer");
                Ui.Type(form, "txtPassword", "twitch-pass");
                Ui.Find<ComboBox>(form, "cboIngest").SelectedIndex = 0;
                Ui.Find<CheckBox>(form, "chkConfirmIngest").Checked = confirmOnBroadcast;
                form.AcceptButton.PerformClick();
            }, out channel, null, AnswerPopup(confirm));
        }

        [Fact]
        public void AnAutomaticIngestIsChosenByPingInThePopupAndConfirmOrCancelDecidesTheStart()
        {
            var server = Stand.Server;
            Channel channel;
            var output = StartAutomatic(false, true, out channel);
            // Either ingest may win, so the pattern accepts both names.
            Assert.Matches(@"RTMP URL: rtmp://127\.0\.0\.1:\d+/live-(euamsterdamnl|useastnewyorkny)/app/", output);

            output = StartAutomatic(true, true, out channel);
            Assert.Matches(@"RTMP URL: rtmp://127\.0\.0\.1:\d+/live-(euamsterdamnl|useastnewyorkny)/app/", output);

            // Cancelling the popup makes the start fail with the host's cancel message.
            output = StartAutomatic(true, false, out channel);
            Assert.Contains("Broadcast start failed: The add-in cancelled the start.", output);
        }

        [Fact]
        public void CommercialsAreRefusedWithoutALicence()
        {
            var server = Stand.Server;
            var host = new AddinHost();
            Ui.WithForm("Twitch", host, Saved(), form =>
            {
                // The monitor is cast to the SDK's StreamMonitor so its status property can be
                // read afterwards.
                var monitor = (BriviRa.StreamingSdk.StreamMonitor)form.CreateStreamMonitor("Streamer");
                // ShowAds with 30 returns false when the user has no licence, and the monitor's
                // PropAdsStatus keeps the reason.
                Assert.False(Auth(form).ShowAds(form.Channel, 30, monitor));
                Assert.Equal("Ad failed: not a licensed user", monitor.GetProperty("PropAdsStatus"));
            });
        }
    }
}
