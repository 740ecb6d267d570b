/*
 * Tests of the GoodGame add-in that drive its entry form through the Ui helpers, then read what
 * the AddinHost stored and what the broadcast run printed. Leaving the user-name box signs in and
 * fills the stream-channel list. Pressing the accept button saves the channel and starts the
 * broadcast. Stored share-service data is looked up under the service GUID's string form followed
 * by the user name.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BriviRa.Quamelix.AddinFramework;
using Host;
using Xunit;

namespace AddIns.Tests
{
    public class GoodGameTests
    {
        static readonly Guid ServiceId = new Guid("6F8C8518-BE9B-486B-98D1-D0CB177EE57F");

        [Fact]
        public void SignsInListsTheChannelSavesItsStreamNameAndBroadcasts()
        {
            var server = Stand.Server;
            var host = new AddinHost();
            Channel channel;
            var output = Ui.RunHost("GoodGame", host, form =>
            {
                Ui.Type(form, "txtUsername", "gamer");
                Ui.Type(form, "txtPassword", "gamer-pass");
                Ui.Leave(form, "txtUsername");
                Assert.Equal("gamerchannel", Ui.Find<ComboBox>(form, "cboStreamChannel").Text);
                // Another account lists its own channel; signing in again keeps one profile a user.
                Ui.Type(form, "txtUsername", "gamer2");
                Ui.Type(form, "txtPassword", "gamer2-pass");
                Ui.Leave(form, "txtUsername");
                Assert.Equal("gamer2channel", Ui.Find<ComboBox>(form, "cboStreamChannel").Text);
                Ui.Type(form, "txtUsername", "gamer");
                Ui.Type(form, "txtPassword", "gamer-pass");
                Ui.Leave(form, "txtUsername");
                Assert.Equal("gamerchannel", Ui.Find<ComboBox>(form, "cboStreamChannel").Text);
                form.AcceptButton.PerformClick();
            }, out channel);
            // Deserialize turns the stored text into property sets; exactly one with username
            // gamer must remain, although gamer signed in twice.
            Assert.Single(ServicePropertiesList.Deserialize(host.LoadShareServiceData(ServiceId + "gamer")).Where(p => p.GetStringProperty("username") == "gamer"));
            Assert.Contains("\"access_token\"", host.LoadShareServiceData(ServiceId + "gamer"));
            Assert.Equal("gamerchannel", channel.StreamChannel);
            // The stream name is the channel name plus an underscore suffix, so only its prefix is
            // fixed; the output check reuses the exact value.
            Assert.StartsWith("gamerchannel_", channel.StreamName);
            Assert.Contains("RTMP URL: rtmp://live.goodgame.ru/live", output);
            Assert.Contains("Stream name: " + channel.StreamName, output);
            Assert.Contains("Viewers: 256", output);
        }

        [Fact]
        public void AReopenedChannelUsesTheStoredTokenAndListsItsChannel()
        {
            var server = Stand.Server;
            var host = new AddinHost();
            var channel = new Channel { Username = "gamer", Password = "gamer-pass", StreamChannel = "gamerchannel" };
            // The first opening gets a clone, so the password change below reaches only the object
            // the second opening receives; leaving the user-name box signs in and stores a token.
            Ui.WithForm("GoodGame", host, channel.Clone(), form => Ui.Leave(form, "txtUsername"));
            var stored = host.LoadShareServiceData(ServiceId + "gamer");
            channel.Password = "changed since";
            // With the password changed, the channel list still fills and the stored data stays
            // equal, so the second opening signs in with the stored token rather than the
            // password.
            Ui.WithForm("GoodGame", host, channel, form =>
                Assert.Equal("gamerchannel", Ui.Find<ComboBox>(form, "cboStreamChannel").Text));
            Assert.Equal(stored, host.LoadShareServiceData(ServiceId + "gamer"));
        }

        [Fact]
        public void AWrongPasswordShowsTheServicesErrorAndStoresNoToken()
        {
            var server = Stand.Server;
            var host = new AddinHost();
            var boxes = Ui.Run(() =>
            {
                using (var form = Broadcaster.CreateForm(Broadcaster.FindAddIns()["GoodGame"], host, null))
                {
                    form.Show();
                    Application.DoEvents();
                    Ui.Type(form, "txtUsername", "gamer");
                    Ui.Type(form, "txtPassword", "wrong");
                    form.AcceptButton.PerformClick();
                    // DialogResult None means the failed sign-in left the form open.
                    Assert.Equal(DialogResult.None, form.DialogResult);
                }
            });
            Assert.Contains("Wrong user name or password.", boxes);
            // The ?? "" lets the check run when nothing at all was stored under the key.
            Assert.DoesNotContain("access_token\":\"", host.LoadShareServiceData(ServiceId + "gamer") ?? "");
        }
    }
}
