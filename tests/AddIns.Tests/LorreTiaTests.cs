/*
 * Tests the LorreTia add-in against the server that Stand starts and routes requests to. Typing
 * the credentials and leaving the user field signs in, which fills the channel and ingest lists.
 * The token from sign-in is stored in the host under ServiceId followed by the user name. A form
 * reopened on the same host starts with that token even after the password changes. A wrong
 * password leaves the lists empty, shows the service's message and stores nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BriviRa.Quamelix.AddinFramework;
using Host;
using Xunit;

namespace AddIns.Tests
{
    public class LorreTiaTests
    {
        static readonly Guid ServiceId = new Guid("B1ABBE9A-AA66-43A9-B04A-68AA857D36DE");

        [Fact]
        public void TheSignUpLinkComesFromTheAppSettings()
        {
            // Reading Stand.Server runs its static initializer, which starts the server and
            // registers the route before any form opens. The variable itself is not used.
            var server = Stand.Server;
            Ui.WithForm("LorreTia", new AddinHost(), null, form =>
                Assert.Equal("http://lorretia.tv/register.php?accounts=1", Ui.Find<LinkLabel>(form, "lnkSignUpHere").Tag));
        }

        [Fact]
        public void SignsInListsChannelsAndIngestsSavesTheChoiceAndBroadcasts()
        {
            var server = Stand.Server;
            var host = new AddinHost();
            Channel channel;
            var output = Ui.RunHost("LorreTia", host, form =>
            {
                Ui.Type(form, "txtUsername", "lorre");
                Ui.Type(form, "txtPassword", "lorre-pass");
                // Leave validates the user field as tabbing out does, and the channel and ingest
                // assertions below depend on that step.
                Ui.Leave(form, "txtUsername");
                Assert.Equal("lorreshow", Ui.Find<ComboBox>(form, "cboStreamChannel").Text);
                var ingests = Ui.Find<ComboBox>(form, "cboIngest");
                Assert.Equal(2, ingests.Items.Count);
                // Index 1 is Amsterdam, in the order Moscow, Amsterdam that the reopen test shows,
                // which is why the output carries the amsterdam RTMP URL.
                ingests.SelectedIndex = 1;
                // This is a layout check: the category dropdown must lie inside the channel
                // group's client area.
                Assert.True(Ui.Find<GroupBox>(form, "grpChannel").ClientRectangle.Contains(Ui.Find<ComboBox>(form, "categoryDropdown").Bounds));
                form.AcceptButton.PerformClick();
            }, out channel);
            Assert.Contains("\"access_token\"", host.LoadShareServiceData(ServiceId + "lorre"));
            Assert.Equal("lorreshow", channel.StreamChannel);
            Assert.Equal("1", channel.GetRtmpConfig("channel_id"));
            Assert.Equal("http://lorretia.tv/lorreshow", channel.Link);
            Assert.StartsWith("lorreshow_", channel.StreamName);
            Assert.Contains("RTMP URL: rtmp://amsterdam.lorretia.tv/live", output);
            Assert.Contains("Stream name: " + channel.StreamName, output);
            Assert.Contains("Viewers: 17", output);
        }

        [Fact]
        public void AReopenedChannelListsItsServersAndUsesTheStoredToken()
        {
            var server = Stand.Server;
            var host = new AddinHost();
            var channel = new Channel { Username = "lorre", Password = "lorre-pass", StreamName = "lorreshow_x", StreamChannel = "lorreshow" };
            // Just opening the form on a channel with credentials signs in and stores the token;
            // the action itself does nothing.
            Ui.WithForm("LorreTia", host, channel.Clone(), form => { });
            var stored = host.LoadShareServiceData(ServiceId + "lorre");
            Assert.NotNull(stored);
            // The changed password makes the second form rely on the stored token, and the set
            // RtmpUrl decides which ingest is shown as chosen.
            channel.Password = "changed since";
            channel.RtmpUrl = "rtmp://amsterdam.lorretia.tv/live";
            Ui.WithForm("LorreTia", host, channel, form =>
            {
                var ingests = Ui.Find<ComboBox>(form, "cboIngest");
                Assert.Equal(new[] { "Moscow", "Amsterdam" }, ingests.Items.Cast<KeyValuePair<string, string>>().Select(i => i.Key));
                Assert.Equal("Amsterdam", ingests.Text);
                var args = Broadcaster.StartBroadcast(form, host, channel, TextWriter.Null);
                Assert.Null(args.Exception);
                Assert.Equal("rtmp://amsterdam.lorretia.tv/live", args.RtmpUrl);
            });
            // The stored data is unchanged, so the start reused the token instead of signing in
            // again.
            Assert.Equal(stored, host.LoadShareServiceData(ServiceId + "lorre"));
        }

        [Fact]
        public void AWrongPasswordShowsTheServicesError()
        {
            var server = Stand.Server;
            var host = new AddinHost();
            // Ui.Run is called directly rather than WithForm, because only Run returns the texts
            // of the message boxes that were shown.
            var boxes = Ui.Run(() =>
            {
                using (var form = Broadcaster.CreateForm(Broadcaster.FindAddIns()["LorreTia"], host, null))
                {
                    form.Show();
                    Application.DoEvents();
                    Ui.Type(form, "txtUsername", "lorre");
                    Ui.Type(form, "txtPassword", "wrong");
                    Ui.Leave(form, "txtUsername");
                    Assert.Equal(0, Ui.Find<ComboBox>(form, "cboStreamChannel").Items.Count);
                }
            });
            Assert.Equal("Wrong user name or password.", boxes.First());
            Assert.Null(host.LoadShareServiceData(ServiceId + "lorre"));
        }
    }
}
