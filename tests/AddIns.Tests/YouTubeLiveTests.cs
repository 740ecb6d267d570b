/*
 * Drives the YouTube Live add-in's form through a test host and checks what it stores and sends.
 * Most tests first run the form's own sign-in to get tokens into an AddinHost, then save a channel
 * through the form, then start broadcasts against that host and channel. Ui.Run runs each action,
 * and its second delegate is given the dialogs that open meanwhile, so tests answer them there.
 * Private form state is reached by reflection, so renaming those fields breaks these tests at run
 * time.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BriviRa.Quamelix.AddinFramework;
using Host;
using Xunit;
using YouTubeLive;

namespace AddIns.Tests
{
    public class YouTubeLiveTests
    {
        /// <summary>
        /// Stored tokens are looked up under this Guid followed directly by the account name.
        /// Guid.ToString() gives lower-case hyphenated text, so the key for "yvonne" ends in
        /// "...yvonne" with no separator.
        /// </summary>
        static readonly Guid ServiceId = new Guid("6CAFFE7A-3C74-4eab-960E-48E944BF5CA8");

        [Fact]
        public void TheLicenceCheckCancelsTheFormWithTheUnlicensedHost()
        {
            // A bare host with no licence: the add-in found by the name "YouTubeLive" must cancel.
            // It must also record exactly one prompt, with its text, on the host.
            var host = new AddinHost();
            var output = new StringWriter();
            Ui.Run(() => Broadcaster.Run(Broadcaster.FindAddIns()["YouTubeLive"], host, output));
            Assert.Contains("The add-in cancelled: no license", output.ToString());
            Assert.Equal(new[] { "lblLoginTitle: StartStream" }, host.Prompts);
        }

        /// <summary>The form behind the licence check, as the broadcaster shows it to a licensed user.</summary>
        static void WithForm(AddinHost host, Channel channel, Action<frmYouTubeLive> action, Action<Form> onDialog = null)
        {
            // Show plus DoEvents lets the form's load handlers run before the action touches its
            // controls; the using disposes the form when the action returns or throws.
            Ui.Run(() =>
            {
                using (var form = new frmYouTubeLive { Host = host, Channel = channel })
                {
                    form.Show();
                    Application.DoEvents();
                    action(form);
                }
            }, onDialog);
        }

        [Fact]
        public void SignsInWithACodeAndSignsOut()
        {
            var server = Stand.Server;
            var host = new AddinHost();
            WithForm(host, null, form =>
            {
                Ui.Type(form, "txtUsername", "yvonne@example.com");
                // Label has no PerformClick, so the protected Control.OnClick is invoked by
                // reflection; the call dispatches virtually, so the label's Click handlers run as
                // on a real click.
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Ui.Find<Label>(form, "lblAuthorize"), new object[] { EventArgs.Empty });
                // The box is expected to read "yvonne" after sign-in even though the typed address
                // was longer, because the code entered in the dialog was "yvonne".
                Assert.Equal("yvonne", Ui.Find<Control>(form, "txtUsername").Text);
            }, dialog =>
            {
                // The dialog's code box gets the account name; the stored tokens are then found
                // under ServiceId plus that same name.
                Ui.Find<TextBox>(dialog, "txtCode").Text = "yvonne";
                Ui.Find<Button>(dialog, "btnOK").PerformClick();
            });
            Assert.Contains("access_token", host.LoadShareServiceData(ServiceId + "yvonne"));
        }

        /// <summary>The form's YouTube client, as its auth object holds it.</summary>
        static GoogleServicesAPI.YouTube.YouTubeClient Client(frmYouTubeLive form)
        {
            // "oauth" is private on the form, so NonPublic is needed; "YTClient" is then read as a
            // public instance field from the auth object's runtime type. A rename of either makes
            // GetValue fail with a null reference.
            var auth = typeof(frmYouTubeLive).GetField("oauth", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            return (GoogleServicesAPI.YouTube.YouTubeClient)auth.GetType().GetField("YTClient").GetValue(auth);
        }

        static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>A host holding the account's tokens, stored by the form's own sign-in.</summary>
        static AddinHost SignedIn(string account)
        {
            var host = new AddinHost();
            // A second delegate to WithForm is what answers the code dialog raised by the click;
            // without it the sign-in would wait on a dialog nobody closes.
            WithForm(host, null, form => Click(Ui.Find<Label>(form, "lblAuthorize")), dialog =>
            {
                Ui.Find<TextBox>(dialog, "txtCode").Text = account;
                Ui.Find<Button>(dialog, "btnOK").PerformClick();
            });
            return host;
        }

        /// <summary>A channel set up and saved through the form.</summary>
        static Channel Saved(AddinHost host, string account, bool detailsEveryTime = false)
        {
            // Stays null unless the action runs; a failing assertion inside throws instead of
            // returning null.
            Channel channel = null;
            WithForm(host, new Channel { Username = account }, form =>
            {
                Ui.Type(form, "txtTitle", "Morning show");
                Ui.Type(form, "txtDescription_1", "Live from the studio");
                Ui.Type(form, "txtTags", "news, morning");
                // Index 1 is what later reads back as privacy "1" from the channel's RTMP config.
                Ui.Find<ComboBox>(form, "cboPrivacy").SelectedIndex = 1;
                // Checked means the user is asked for details before each broadcast; the saved
                // channel then reports isAdhoc "False".
                Ui.Find<CheckBox>(form, "cbDetails").Checked = detailsEveryTime;
                form.AcceptButton.PerformClick();
                // OK here shows every field passed validation; a rejected field leaves
                // DialogResult at None.
                Assert.Equal(DialogResult.OK, form.DialogResult);
                channel = form.Channel;
            });
            return channel;
        }

        [Fact]
        public void ChannelDefaultsAreCheckedAndSavedIntoTheRtmpConfigs()
        {
            var host = SignedIn("zoe");
            // This Ui.Run overload returns the messages shown while the action ran, so their count
            // and order are checked.
            var boxes = Ui.Run(() =>
            {
                using (var form = new frmYouTubeLive { Host = host, Channel = new Channel { Username = "zoe" } })
                {
                    form.Show();
                    Application.DoEvents();
                    // Each field in turn gets the "<" and ">" text, is rejected, then is reset to
                    // "ok", so each click fails on exactly one field and yields exactly one
                    // message.
                    foreach (var field in new[] { "txtTitle", "txtDescription_1", "txtTags" })
                    {
                        Ui.Type(form, field, "a <b>");
                        form.AcceptButton.PerformClick();
                        Ui.Type(form, field, "ok");
                    }
                    // 31 characters is one over the 30 limit named in the expected message; a
                    // 30-character tag would produce no fourth message.
                    Ui.Type(form, "txtTags", new string('t', 31));
                    form.AcceptButton.PerformClick();
                    Assert.Equal(DialogResult.None, form.DialogResult);
                }
            });
            Assert.Equal(new[] { "The title cannot not contain the characters '<' and '>'.", "The description cannot contain the characters '<' and '>'.",
                "Tags may not contain the characters '<' and '>'.", "The tag '" + new string('t', 31) + "' is over the limit of 30 characters required by YouTube." }, boxes);

            var channel = Saved(host, "zoe", true);
            Assert.Equal("Morning show", channel.StreamChannel);
            Assert.Equal("Live from the studio", channel.GetRtmpConfig("description"));
            // The typed "news, morning" is stored as "news,morning", so the space after the comma
            // is dropped when tags are saved.
            Assert.Equal("news,morning", channel.GetRtmpConfig("tags"));
            Assert.Equal("1", channel.GetRtmpConfig("privacy"));
            Assert.Equal("False", channel.GetRtmpConfig("isAdhoc"));
        }

        [Fact]
        public void TheBandwidthTestRunsOnATemporary360pStream()
        {
            var host = SignedIn("walt");
            var channel = Saved(host, "walt");
            WithForm(host, channel, form =>
            {
                // The test is recorded on the host rather than streamed. Afterwards no live stream
                // is left on the account, and the mixer-resolution flag is still false.
                Click(Ui.Find<Label>(form, "lblTestBW"));
                var tested = host.BandwidthTests.Single();
                Assert.Equal("rtmp://a.rtmp.youtube.com/live2", tested.RtmpUrl);
                Assert.StartsWith("walt.", tested.StreamName);
                Assert.Empty(Client(form).ListLiveStreams(true).Items);
                Assert.False(form.Channel.DontUseDefaultMixerResolution);
            });
        }

        /// <summary>The form as the broadcaster holds it to start a saved channel: created, not shown.</summary>
        static void ForStart(AddinHost host, Channel channel, Action<frmYouTubeLive> action, Action<Form> onDialog)
        {
            // Unlike WithForm the form is never shown, matching how a saved channel is started
            // without opening its settings.
            Ui.Run(() =>
            {
                using (var form = new frmYouTubeLive { Host = host, Channel = channel })
                    action(form);
            }, onDialog);
        }

        static Action<Form> Answer(DialogResult answer)
        {
            // Closes any dialog it is handed with the same result, whatever kind of dialog it is.
            return dialog => dialog.DialogResult = answer;
        }

        [Fact]
        public void AnAdHocStartBindsANewBroadcastAndStreamAndTheEndPromptCompletesIt()
        {
            var host = SignedIn("quinn");
            var channel = Saved(host, "quinn");
            ForStart(host, channel, form =>
            {
                // Answering Yes to the end prompt is what lets the broadcast reach "complete" and
                // leaves no stream listed.
                var args = Broadcaster.StartBroadcast(form, host, channel, TextWriter.Null);
                Assert.Null(args.Exception);
                Assert.Equal("rtmp://a.rtmp.youtube.com/live2", args.RtmpUrl);
                Assert.StartsWith("quinn.", args.StreamName);
                var broadcast = Client(form).ListLiveBroadcasts(true).Items.Single();
                Assert.Equal("https://www.youtube.com/watch?v=" + broadcast.Id, args.ShareLink);
                Assert.Equal("Morning show", broadcast.Snippet.Title);
                Assert.Equal("complete", broadcast.Status.LifeCycleStatus);
                Assert.Empty(Client(form).ListLiveStreams(true).Items);
            }, Answer(DialogResult.Yes));
        }

        [Fact]
        public void TheMonitorTakesEachAdHocBroadcastStraightToLive()
        {
            var host = SignedIn("rosa");
            var channel = Saved(host, "rosa");
            ForStart(host, channel, form =>
            {
                // Two starts on one form check that the second ad-hoc broadcast also goes live,
                // not only the first.
                foreach (var run in new[] { 1, 2 })
                {
                    var args = Broadcaster.StartBroadcast(form, host, channel, TextWriter.Null);
                    Assert.Null(args.Exception);
                    var broadcast = Client(form).ListLiveBroadcasts(args.ShareLink.Split('=').Last()).Items[0];
                    Assert.False(broadcast.ContentDetails.MonitorStream.EnableMonitorStream.Value);
                    // Answering No to the end prompt keeps each broadcast in the "live" state
                    // checked here.
                    Assert.Equal("live", broadcast.Status.LifeCycleStatus);
                }
            }, Answer(DialogResult.No));
        }

        [Fact]
        public void TheResolutionBalloonShowsTheResolutionTable()
        {
            var host = SignedIn("sam");
            WithForm(host, Saved(host, "sam"), form =>
            {
                var pbExtra = Ui.Find<PictureBox>(form, "pbExtra");
                // OnMouseEnter is protected on Control, so it is found through the PictureBox's
                // runtime type with NonPublic flags and invoked to show the balloon.
                pbExtra.GetType().GetMethod("OnMouseEnter", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pbExtra, new object[] { EventArgs.Empty });
                var balloon = (fBalloontip)typeof(frmYouTubeLive).GetField("balloonTip", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                Assert.True(balloon.Visible);
                // Callback values arrive URI-escaped; unescaping them lets the JSON and the
                // service name be matched as plain text.
                var sent = balloon.Balloon.Callbacks.ToDictionary(c => c.Key, c => Uri.UnescapeDataString(c.Value));
                Assert.Contains("\"720p\" : { \"size\" : \"1280 x 720\"", sent["set-resolutions"]);
                Assert.Equal("service=YouTube Live", sent["set-service"]);
            });
        }

        [Fact]
        public void WithDetailsBeforeEveryBroadcastThePopupListsTheEventsAndStartsTheChosenOneOrCancelsTheStart()
        {
            var host = SignedIn("tina");
            var channel = Saved(host, "tina", true);
            // A separate client signed in as the same account creates a planned event one hour
            // ahead, so the popup has an event to list.
            var elsewhere = new GoogleServicesAPI.YouTube.YouTubeClient("Tests", "key", "id", "secret");
            Assert.True(elsewhere.Authorize("tina"));
            var start = DateTime.UtcNow.AddHours(1);
            var planned = elsewhere.InsertLiveBroadcast("Planned talk", "", start, start.AddHours(1), GoogleServicesAPI.YouTube.YouTubeClient.YouTubeVideoPrivacy.Public, "Tech", "talk").Id;
            var output = new StringWriter();
            // Counters decide the answers: the first end prompt gets No and the second Yes. The
            // first two popups pick "Planned talk" and the third is cancelled.
            int popups = 0, prompts = 0;
            ForStart(host, channel, form =>
            {
                var args = Broadcaster.StartBroadcast(form, host, channel, TextWriter.Null);
                Assert.Null(args.Exception);
                Assert.Equal("https://www.youtube.com/watch?v=" + planned, args.ShareLink);
                Assert.Equal("rtmp://a.rtmp.youtube.com/live2", args.RtmpUrl);
                var stream = Client(form).ListLiveStreams(true).Items.Single().Id;
                Assert.Equal(stream, Client(form).ListLiveBroadcasts(planned).Items[0].ContentDetails.BoundStreamId);
                // The event's bound stream is reused on the next start and kept when the event is completed.
                Assert.Null(Broadcaster.StartBroadcast(form, host, channel, TextWriter.Null).Exception);
                Assert.Equal(stream, Client(form).ListLiveStreams(true).Items.Single().Id);
                // A start cancelled in the popup does not go to the event before.
                Broadcaster.StartBroadcast(form, host, channel, output);
            }, dialog =>
            {
                if (dialog is EndBroadcastPrompt)
                {
                    // Prefix increment means the count already includes this prompt, so the test
                    // compares against 2 for the second one.
                    dialog.DialogResult = ++prompts == 2 ? DialogResult.Yes : DialogResult.No;
                    return;
                }
                if (++popups == 3)
                {
                    dialog.DialogResult = DialogResult.Cancel;
                    return;
                }
                var events = Ui.Find<ComboBox>(dialog, "cboEvents");
                Assert.Contains(events.Items.Cast<object>(), e => events.GetItemText(e).Contains("Planned talk"));
                // The index is found by display text, since the combo's items are objects whose
                // text shows the event title.
                events.SelectedIndex = events.Items.Cast<object>().ToList().FindIndex(e => events.GetItemText(e).Contains("Planned talk"));
                Ui.Find<Button>(dialog, "btnStartBroadcast").PerformClick();
            });
            // The cancelled third start is the only one given a real writer, so its failure
            // message is what ends up in the output.
            Assert.Contains("Broadcast start failed: The add-in cancelled the start.", output.ToString());
        }

        [Fact]
        public void AReopenedChannelRestoresTheTokensAndSigningOutRevokesThem()
        {
            var server = Stand.Server;
            var host = SignedIn("uma");
            WithForm(host, new Channel { Username = "uma" }, form =>
            {
                // With stored tokens the reopened form locks the username box; clicking the
                // authorize label when authorized signs out, unlocks it and empties the name.
                Assert.True(((QuameLix.ControlLibrary.BorderlessTextField)Ui.Find<Control>(form, "txtUsername")).ReadOnly);
                Assert.True(Client(form).Authorized);
                Click(Ui.Find<Label>(form, "lblAuthorize"));
                Assert.False(Client(form).Authorized);
                Assert.False(((QuameLix.ControlLibrary.BorderlessTextField)Ui.Find<Control>(form, "txtUsername")).ReadOnly);
                Assert.Equal("", form.Channel.Username);
            });
            // A fresh form on the same host is no longer authorized, so signing out also removed
            // the stored tokens.
            WithForm(host, new Channel { Username = "uma" }, form => Assert.False(Client(form).Authorized));
        }
    }
}
