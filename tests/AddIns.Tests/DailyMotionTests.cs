/*
 * Exercises the DailyMotion add-in: authorizing an account through its sign-in dialog, the profile
 * this stores in the host's share data, the checks OK makes before it creates a live video, and
 * token use when a broadcast starts. SignInOn plays the part of the dialog's browser: it posts the
 * credentials itself and feeds the dialog the navigation events a browser would raise.
 * AuthorizedHost runs that authorize path once and returns a host holding dmuser's profile. Later
 * tests reuse that host, and SetStoredTokens rewrites its tokens to give a broadcast expired or
 * revoked ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using BriviRa.Quamelix.AddinFramework;
using Host;
using Xunit;

namespace AddIns.Tests
{
    public class DailyMotionTests
    {
        /// <summary>
        /// Share data is keyed by this id followed by the user name, so ServiceId + "dmuser" finds
        /// that account's stored profiles.
        /// </summary>
        static readonly Guid ServiceId = new Guid("f339db49-5268-4333-8a7e-060b3b13928a");

        /// <summary>Signs in on the dialog's authorize page as a person would, and hands the dialog the redirect it lands on.</summary>
        static void SignInOn(Form dialog, string user, string password)
        {
            // The dialog keeps its authorize address in a private field, read by reflection.
            var entry = (string)dialog.GetType().GetField("_entryUrl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
            // The dialog's own handlers are called in the order a browser raises them: Navigating
            // for the entry page, then Navigated for the redirect target.
            dialog.GetType().GetMethod("webBrowser2_Navigating", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(dialog, new object[] { null, new WebBrowserNavigatingEventArgs(new Uri(entry), "") });
            var request = (HttpWebRequest)WebRequest.Create(entry);
            request.Method = "POST";
            // Redirects are not followed, so the response's Location header still holds the
            // address the sign-in sends the browser to.
            request.AllowAutoRedirect = false;
            request.ContentType = "application/x-www-form-urlencoded";
            // The credentials go in unescaped, so they must not hold '&', '=', '+' or '%'.
            var body = Encoding.UTF8.GetBytes("dm_username=" + user + "&dm_password=" + password);
            using (var s = request.GetRequestStream())
                s.Write(body, 0, body.Length);
            string location;
            using (var response = (HttpWebResponse)request.GetResponse())
                location = response.Headers["Location"];
            dialog.GetType().GetMethod("webBrowser2_Navigated", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(dialog, new object[] { null, new WebBrowserNavigatedEventArgs(new Uri(location)) });
        }

        static Label AuthorizeButton(Form form)
        {
            return Ui.Find<Label>(form, "lblAuthorize");
        }

        [Fact]
        public void AuthorizeExchangesTheCodeFillsTheUserAndStoresTheProfile()
        {
            var server = Stand.Server;
            var host = new AddinHost();
            Ui.Run(() =>
            {
                using (var form = Broadcaster.CreateForm(Broadcaster.FindAddIns()["DailyMotion"], host, null))
                {
                    form.Show();
                    Application.DoEvents();
                    // Four categories are listed before any sign-in.
                    Assert.Equal(4, Ui.Find<ComboBox>(form, "cboStreamChannel").Items.Count);
                    InvokeClick(AuthorizeButton(form));
                    // A successful authorize fills the user box from the profile and turns the
                    // button into Deauthorize.
                    Assert.Equal("dmuser", Ui.Find<Control>(form, "txtUsername").Text);
                    Assert.Equal("Deauthorize", AuthorizeButton(form).Text);
                    // Deauthorize, then authorize again. Afterwards the share data still holds one
                    // profile for dmuser, so a repeat sign-in replaces the profile rather than
                    // adding one.
                    InvokeClick(AuthorizeButton(form));
                    InvokeClick(AuthorizeButton(form));
                    Assert.Equal("Deauthorize", AuthorizeButton(form).Text);
                }
            }, dialog =>
            {
                // An account that may not stream live first, then the right one on the reloaded page.
                SignInOn(dialog, "dmviewer", "viewer-pass");
                SignInOn(dialog, "dmuser", "dm-pass");
            });
            Assert.Single(ServicePropertiesList.Deserialize(host.LoadShareServiceData(ServiceId + "dmuser")));
        }

        static void InvokeClick(Control control)
        {
            // Label has no public click method, so the protected OnClick is called by reflection
            // to raise Click.
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void AnAccountThatMayNotStreamLiveGetsTheServicesMessage()
        {
            var server = Stand.Server;
            var host = new AddinHost();
            var boxes = Ui.Run(() =>
            {
                using (var form = Broadcaster.CreateForm(Broadcaster.FindAddIns()["DailyMotion"], host, null))
                {
                    form.Show();
                    Application.DoEvents();
                    InvokeClick(AuthorizeButton(form));
                    Assert.Equal("Authorize", AuthorizeButton(form).Text);
                }
            }, dialog =>
            {
                SignInOn(dialog, "dmviewer", "viewer-pass");
                dialog.Close();
            });
            // The service's refusal is shown in its own words, the button stays Authorize, and
            // nothing is stored for dmviewer.
            Assert.Equal(new[] { "You are not allowed to create live streams." }, boxes);
            Assert.Null(host.LoadShareServiceData(ServiceId + "dmviewer"));
        }
    
        /// <summary>A host whose share data holds dmuser's profile, stored by the add-in's own authorize path.</summary>
        static AddinHost AuthorizedHost()
        {
            var host = new AddinHost();
            Ui.Run(() =>
            {
                using (var form = Broadcaster.CreateForm(Broadcaster.FindAddIns()["DailyMotion"], host, null))
                {
                    form.Show();
                    Application.DoEvents();
                    InvokeClick(AuthorizeButton(form));
                }
            }, dialog => SignInOn(dialog, "dmuser", "dm-pass"));
            return host;
        }

        [Fact]
        public void OkChecksEachFieldThenCreatesALiveVideoAndSavesTheChannel()
        {
            var server = Stand.Server;
            var boxes = Ui.Run(() =>
            {
                using (var form = Broadcaster.CreateForm(Broadcaster.FindAddIns()["DailyMotion"], new AddinHost(), null))
                {
                    form.Show();
                    Application.DoEvents();
                    // A fresh host has no stored profile. OK first refuses the empty user name,
                    // then refuses the typed dmuser for lacking authentication.
                    form.AcceptButton.PerformClick();
                    Ui.Type(form, "txtUsername", "dmuser");
                    form.AcceptButton.PerformClick();
                    Assert.Equal(DialogResult.None, form.DialogResult);
                }
            });
            Assert.Equal(new[] { "UsernameIsEmpty", "NoAuthenticationExists" }, boxes);

            var host = AuthorizedHost();
            Channel channel;
            boxes = new List<string>();
            var output = Ui.RunHost("DailyMotion", host, form =>
            {
                Ui.Type(form, "txtUsername", "dmuser");
                Ui.Leave(form, "txtUsername");
                var categories = Ui.Find<ComboBox>(form, "cboStreamChannel");
                categories.SelectedValue = "news";
                // Three OKs: an empty title is refused, "Show" draws the minimum-length warning,
                // and only "My live show" creates the video.
                form.AcceptButton.PerformClick();
                Ui.Type(form, "txtTitle", "Show");
                form.AcceptButton.PerformClick();
                Ui.Type(form, "txtTitle", "My live show");
                form.AcceptButton.PerformClick();
            }, out channel, boxes);
            Assert.Equal(new[] { "TitleIsEmpty", "TitleMinLengthWarning" }, boxes);
            Assert.Equal("rtmp://publish.dailymotion.com/publish-dm", channel.RtmpUrl);
            // The stream name is the new video id, an x and digits, followed by an auth query.
            Assert.Matches(@"^x\d+\?auth=dmchannel_", channel.StreamName);
            var video = channel.GetRtmpConfig("videoId");
            Assert.Equal("http://www.dailymotion.com/video/" + video + "_My-live-show_news", channel.Link);
            // The display name shows the category's label, News, while the stored value is news.
            Assert.Equal("DailyMotion - dmuser - News - My live show", channel.DisplayName);
            Assert.Contains("RTMP URL: rtmp://publish.dailymotion.com/publish-dm", output);

            Ui.WithForm("DailyMotion", host, channel, form =>
            {
                Assert.Equal("news", Ui.Find<ComboBox>(form, "cboStreamChannel").SelectedValue);
                form.AcceptButton.PerformClick();
            });
            // Reopening selects the stored category, and OK keeps it in the RTMP config.
            Assert.Equal("news", channel.GetRtmpConfig("channel_category"));
        }

        [Fact]
        public void AReopenedChannelRestoresTheStoredToken()
        {
            var server = Stand.Server;
            var host = AuthorizedHost();
            var channel = new Channel { Username = "dmuser", StreamChannel = "Evening show" };
            channel.SetRtmpConfig("channel_category", "news");
            var boxes = Ui.Run(() =>
            {
                using (var form = Broadcaster.CreateForm(Broadcaster.FindAddIns()["DailyMotion"], host, channel))
                {
                    form.Show();
                    Application.DoEvents();
                    // With a stored token for the channel's user, the user box is read-only and
                    // the button offers Deauthorize.
                    Assert.True(((QuameLix.ControlLibrary.BorderlessTextField)Ui.Find<Control>(form, "txtUsername")).ReadOnly);
                    Assert.Equal("Deauthorize", AuthorizeButton(form).Text);
                    // Signed out, another account without a stored token is not streamed with the old one.
                    InvokeClick(AuthorizeButton(form));
                    Ui.Type(form, "txtUsername", "dmviewer");
                    Ui.Leave(form, "txtUsername");
                    form.AcceptButton.PerformClick();
                    Assert.Equal(DialogResult.None, form.DialogResult);
                }
            });
            Assert.Equal(new[] { "NoAuthenticationExists" }, boxes);
        }

        /// <summary>Replaces the stored profile's tokens, as time or a revoke would have.</summary>
        static void SetStoredTokens(AddinHost host, string access, string refresh)
        {
            // profiles[0] requires a stored dmuser profile, as AuthorizedHost leaves. A null
            // refresh keeps the stored refresh token.
            var profiles = ServicePropertiesList.Deserialize(host.LoadShareServiceData(ServiceId + "dmuser"));
            profiles[0].SetStringProperty("access_token", access);
            if (refresh != null)
                profiles[0].SetStringProperty("refresh_token", refresh);
            host.StoreShareServiceData(ServiceId + "dmuser", profiles.Serialize());
        }

        [Fact]
        public void BroadcastRefreshesAnExpiredTokenAndAnInvalidOneGivesTheExpiredMessage()
        {
            var server = Stand.Server;
            var host = AuthorizedHost();
            // Only the access token is spoilt here. The start must renew it with the stored
            // refresh token and still return a publish address, stream name and share link.
            SetStoredTokens(host, "expired", null);
            var channel = new Channel { Username = "dmuser", StreamChannel = "Evening show" };
            channel.SetRtmpConfig("channel_category", "news");
            Ui.Run(() =>
            {
                using (var form = Broadcaster.CreateForm(Broadcaster.FindAddIns()["DailyMotion"], host, channel))
                {
                    var args = Broadcaster.StartBroadcast(form, host, channel, TextWriter.Null);
                    Assert.Null(args.Exception);
                    Assert.Equal("rtmp://publish.dailymotion.com/publish-dm", args.RtmpUrl);
                    Assert.StartsWith("x", args.StreamName);
                    Assert.StartsWith("http://www.dailymotion.com/video/x", args.ShareLink);
                }
            });
            // Now the refresh token is refused too, and the start fails with
            // msgAuthExpiredOrInvalid.
            SetStoredTokens(host, "expired", "revoked");
            // Both addresses are emptied so the second start has no earlier publish address on the
            // channel to use.
            channel.RtmpUrl = channel.StreamName = "";
            Ui.Run(() =>
            {
                using (var form = Broadcaster.CreateForm(Broadcaster.FindAddIns()["DailyMotion"], host, channel))
                {
                    var args = Broadcaster.StartBroadcast(form, host, channel, TextWriter.Null);
                    Assert.Equal("msgAuthExpiredOrInvalid", args.Exception.Message);
                }
            });
        }
    }
}
