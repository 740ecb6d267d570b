/*
 * Tests the NormeLio add-in's sign-up link, sign-in, broadcast output, wrong password and channel
 * update window. The sign-up link is read from the service while it answers. When
 * Stand.Unreachable routes requests to a port where nothing listens, a built-in link is used
 * instead. The last test works the update window through RunHost's dialog callback, then queries
 * the service's channel-info itself to see whether the chosen game was recorded.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using BriviRa.Quamelix.AddinFramework;
using Host;
using Xunit;

namespace AddIns.Tests
{
    public class NormeLioTests
    {
        [Fact]
        public void TheSignUpLinkComesFromTheServiceElseTheBuiltInOne()
        {
            var server = Stand.Server;
            // The service's link lies under the server's BaseUrl, so it differs from the built-in
            // https one checked next.
            Ui.WithForm("NormeLio", new AddinHost(), null, form =>
                Assert.Equal(server.BaseUrl + "id.streamhost.example/register/index.html", Ui.Find<LinkLabel>(form, "lnkSignUpHere").Tag));
            Stand.Unreachable(() => Ui.WithForm("NormeLio", new AddinHost(), null, form =>
                Assert.Equal("https://id.streamhost.example/register/index.html", Ui.Find<LinkLabel>(form, "lnkSignUpHere").Tag)));
        }

        [Fact]
        public void SignsInForTheChannelAndBroadcastsInlineWithItsViewers()
        {
            var server = Stand.Server;
            Channel channel;
            var output = Ui.RunHost("NormeLio", new AddinHost(), form =>
            {
                Ui.Type(form, "txtUsername", "norme");
                Ui.Type(form, "txtPassword", "norme-pass");
                form.AcceptButton.PerformClick();
            }, out channel);
            Assert.Equal("normechannel", channel.StreamChannel);
            Assert.Equal("https://www.streamhost.example/normechannel", channel.Link);
            Assert.Contains("RTMP URL: rtmp://ingest.streamhost.example/live/normechannel", output);
            Assert.Contains("Stream name: normechannel", output);
            Assert.Contains("Viewers: 42", output);
            Assert.Equal("inline", channel.GetRtmpConfig("rtmp_args"));
        }

        [Fact]
        public void AWrongPasswordShowsTheServicesMessageAndKeepsTheFormOpen()
        {
            var server = Stand.Server;
            // Ui.Run is used directly for its list of message box texts.
            var boxes = Ui.Run(() =>
            {
                using (var form = Broadcaster.CreateForm(Broadcaster.FindAddIns()["NormeLio"], new AddinHost(), null))
                {
                    form.Show();
                    Application.DoEvents();
                    Ui.Type(form, "txtUsername", "norme");
                    Ui.Type(form, "txtPassword", "wrong");
                    form.AcceptButton.PerformClick();
                    // DialogResult None means OK did not close the form after the failed sign-in.
                    Assert.Equal(DialogResult.None, form.DialogResult);
                }
            });
            Assert.Equal("Wrong user name or password.", boxes.First());
        }

        [Fact]
        public void TheUpdateChannelWindowListsTheGamesSortedAndPostsTheChosenOne()
        {
            var server = Stand.Server;
            Channel channel;
            var output = Ui.RunHost("NormeLio", new AddinHost(), form =>
            {
                Ui.Type(form, "txtUsername", "norme");
                Ui.Type(form, "txtPassword", "norme-pass");
                form.AcceptButton.PerformClick();
            }, out channel, null, window =>
            {
                var games = Ui.Find<ComboBox>(window, "cmbGame");
                var names = games.Items.Cast<object>().Select(games.GetItemText).ToList();
                // The listed names must equal themselves sorted by the default string comparer.
                Assert.Equal(names.OrderBy(n => n), names);
                games.SelectedItem = "Tetris";
                var intro = Ui.Find<Panel>(window, "pnlIntro");
                // Controls[0] is the front of the parent's z-order, so the intro panel must be on
                // top.
                Assert.Same(intro, intro.Parent.Controls[0]);
                Ui.Find<TextBox>(window, "txtPassword").Text = "norme-pass";
                Ui.Find<Button>(window, "btnLogIn").PerformClick();
                // The window takes its own password and log-in before the update; the host output
                // then reports the update's result as True.
                Ui.Find<Button>(window, "btnUpdateChannel").PerformClick();
                window.Close();
            });
            Assert.Contains("Update channel: True", output);
            string md5;
            // The query authenticates with the password's MD5 digest as lowercase hex, two digits
            // per byte, 32 characters in all.
            using (var hash = MD5.Create())
                md5 = string.Concat(hash.ComputeHash(Encoding.UTF8.GetBytes("norme-pass")).Select(b => b.ToString("x2")));
            using (var client = new WebClient())
            {
                var reply = Encoding.UTF8.GetString(client.UploadValues("https://api.streamhost.example/api/app/channel-info", new NameValueCollection { { "u", "norme" }, { "p", md5 } }));
                // A reply naming Tetris shows that the update reached the service, not only the
                // window.
                Assert.Contains("\"game\":\"Tetris\"", reply);
            }
        }
    }
}
