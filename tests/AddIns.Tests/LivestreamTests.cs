/*
 * Tests of the Livestream add-in: signing in when the password box is left, choosing encoder
 * settings in a dialog, building the publish URL from the channel, and posting a status update
 * through the social panel. Results are read from the saved Channel, the printed output, the
 * collected message texts, the host's share-service data and the channel guide over HTTP.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using BriviRa.Quamelix.AddinFramework;
using Host;
using QuameLix.ControlLibrary;
using Xunit;

namespace AddIns.Tests
{
    public class LivestreamTests
    {
        static readonly Guid ServiceId = new Guid("2b7115f0-c065-46a2-977b-9e9b64d67b56");

        /// <summary>
        /// A saved channel for the start and update tests; its 1280×720 size and RecordStream flag
        /// shape the publish URL the start test expects.
        /// </summary>
        static Channel Saved()
        {
            return new Channel { Name = "Livestream - livechan", Username = "liveuser", Password = "live-pass", StreamChannel = "livechan", BufferTime = "2.5", VideoWidth = 1280, VideoHeight = 720, RecordStream = true };
        }

        [Fact]
        public void LogsInListsTheChannelsSavesBufferTimeAndAutoVodAndBroadcasts()
        {
            var server = Stand.Server;
            Channel channel;
            var output = Ui.RunHost("Livestream", new AddinHost(), form =>
            {
                Ui.Type(form, "txtUsername", "liveuser");
                Ui.Type(form, "txtPassword", "live-pass");
                Ui.Leave(form, "txtPassword");
                Assert.Equal("livechan", Ui.Find<ComboBox>(form, "cboStreamChannel").Text);
                Ui.Raise(Ui.Find<Panel>(form, "pnlNConfigure"), "OnClick", EventArgs.Empty);
                Assert.Equal("1.5", Ui.Find<Label>(form, "lblNVBufferTime").Text);
                Ui.Find<CheckBox>(form, "chkAutoVod").Checked = true;
                Ui.Find<CheckBox>(form, "chkRecordStream").Checked = true;
                form.AcceptButton.PerformClick();
            }, out channel, null, dialog =>
            {
                // Any dialog carrying an update-channel button is closed unchecked. The encoding
                // dialog gets its private numBufferTime control set to 1.5 through reflection,
                // which the label and the saved BufferTime then show.
                if (dialog.Controls.Find("btnUpdateChannel", true).Length > 0)
                {
                    dialog.Close();
                    return;
                }
                Assert.Equal("LivestreamAddin.VideoEncodingConfig", dialog.GetType().FullName);
                ((NumericUpDown)dialog.GetType().GetField("numBufferTime", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).Value = 1.5m;
                dialog.Close();
            });
            Assert.Equal("livechan", channel.StreamChannel);
            Assert.Equal("http://www.livestream.com/livechan", channel.Link);
            Assert.Equal("1.5", channel.BufferTime);
            Assert.Equal("1", channel.GetRtmpConfig("autoVOD"));
            // The URL carries the credentials, bufferTime=1.5 from the dialog, and autorecord and
            // autoVOD from the two ticked boxes.
            Assert.Contains("RTMP URL: rtmp://publish.livestream.com/mogulus/livechan/username=liveuser/password=live-pass/isAutoLive=true/bufferTime=1.5/autorecord=true/autoVOD=true", output);
            Assert.Contains("Stream name: livechan", output);
            Assert.Contains("Share link: http://www.livestream.com/livechan", output);
        }

        [Fact]
        public void AWrongPasswordListsNothingAndSaysSo()
        {
            var server = Stand.Server;
            var boxes = Ui.Run(() =>
            {
                using (var form = Broadcaster.CreateForm(Broadcaster.FindAddIns()["Livestream"], new AddinHost(), null))
                {
                    form.Show();
                    Application.DoEvents();
                    Ui.Type(form, "txtUsername", "liveuser");
                    Ui.Type(form, "txtPassword", "wrong");
                    Ui.Leave(form, "txtPassword");
                    Assert.Equal(0, Ui.Find<ComboBox>(form, "cboStreamChannel").Items.Count);
                }
            });
            // Exactly one message is shown, and the channel list stays empty.
            Assert.Equal(new[] { "No channel was found for this account." }, boxes);
        }

        [Fact]
        public void TheStartAddsTheAspectRatioOfTheChannelsSize()
        {
            var server = Stand.Server;
            var host = new AddinHost();
            var channel = Saved();
            Ui.WithForm("Livestream", host, channel, form =>
            {
                // TextWriter.Null discards the printed lines; only the returned arguments are
                // checked.
                var args = Broadcaster.StartBroadcast(form, host, channel, TextWriter.Null);
                // The aspect comes from 1280×720, which reduces to 16:9. bufferTime=2.5 and
                // autorecord come from Saved(), and no autoVOD part appears because that setting
                // was never stored.
                Assert.Equal("rtmp://publish.livestream.com/mogulus/livechan/username=liveuser/password=live-pass/isAutoLive=true/bufferTime=2.5/aspectWidth=16/aspectHeight=9/autorecord=true", args.RtmpUrl);
                Assert.False(args.bwtest);
            });
        }

        [Fact]
        public void TheUpdatePanelPostsTheDescriptionAndRemembersTheChoice()
        {
            var server = Stand.Server;
            var host = new AddinHost();
            var boxes = Ui.Run(() =>
            {
                using (var form = Broadcaster.CreateForm(Broadcaster.FindAddIns()["Livestream"], host, Saved()))
                {
                    form.Show();
                    Application.DoEvents();
                    var social = (SocialChannel1)form;
                    var panel = social.CreateSocialConfigurationGUI(form.Channel);
                    Assert.Equal("Livestream - livechan", Ui.Find<Label>(panel, "lblChannelName").Text);
                    // Before Continue is pressed, the update fails with the first message listed
                    // below.
                    Assert.False(social.UpdateChannel());
                    Ui.Find<CheckBox>(panel, "chkRememberMe").Checked = true;
                    Ui.Find<Button>(panel, "btnContinue").PerformClick();
                    Ui.Find<TextBox>(panel, "txtDescription").Text = "Live now: Q&A <the late show>";
                    Assert.True(social.UpdateChannel());
                    // With a wrong password the post fails and the second message is shown.
                    form.Channel.Password = "wrong";
                    Assert.False(social.UpdateChannel());
                }
            });
            Assert.Equal(new[] { "Please click \"Continue\" button.", "Unable to post update. Your update might have invalid characters." }, boxes);
            // The guide returns the description XML-escaped, so &, < and > appear as &amp;, &lt;
            // and &gt;.
            using (var client = new WebClient())
                Assert.Contains("description=\"Live now: Q&amp;A &lt;the late show&gt;\"", client.DownloadString("http://channelguide.api.livestream.com/programguide?method=getChannels&user=liveuser&password=live-pass"));
            // The remember-me choice is stored under the Livestream GUID text plus "liveuser".
            Assert.Contains("\"rememberMe\":1", host.LoadShareServiceData(ServiceId + "liveuser"));
            Ui.WithForm("Livestream", host, Saved(), form =>
            {
                var panel = ((SocialChannel1)form).CreateSocialConfigurationGUI(form.Channel);
                Assert.True(Ui.Find<CheckBox>(panel, "chkRememberMe").Checked);
                // On reopening, remember-me is already ticked and the update panel comes first, so
                // an update succeeds without pressing Continue.
                Assert.Equal("pnlUpdate", panel.Controls[0].Name);
                Assert.True(((SocialChannel1)form).UpdateChannel());
            });
        }
    }
}
