/*
 * Tests the NicoVideo add-in's sign-in, publish request and audio codec rules. Account builds a
 * channel with credentials, AAC at 128000 and libx264. Each broadcast start gets a new live id,
 * which becomes the stream name, the tail of the RTMP URL and the share link. A wrong password or
 * MP3 at 96000 makes the start return an exception instead. The default audio codec follows three
 * AppDomain switches.
 */
using System;
using System.IO;
using System.Windows.Forms;
using BriviRa.Quamelix.AddinFramework;
using Host;
using Xunit;

namespace AddIns.Tests
{
    public class NicoVideoTests
    {
        static Channel Account(string password = "nico-pass", string user = "nico@example.com")
        {
            return new Channel { Username = user, Password = password, ACodec = "libfaacext&profile:aac_low", ABitRate = "128000", VCodec = "libx264" };
        }

        [Fact]
        public void SignsInWithTheNormalisedEmailAndBroadcastsWithThePublishStatus()
        {
            var server = Stand.Server;
            Channel channel;
            var output = Ui.RunHost("NicoVideo", new AddinHost(), form =>
            {
                // The spaces and capitals are typed on purpose; the saved user and channel names
                // show them trimmed and lowercased.
                Ui.Type(form, "txtUsername", "  Nico@Example.COM ");
                Ui.Type(form, "txtPassword", "nico-pass");
                form.AcceptButton.PerformClick();
            }, out channel);
            Assert.Equal("nico@example.com", channel.Username);
            Assert.Equal("NicoVideo - nico@example.com", channel.Name);
            Assert.Matches(@"RTMP URL: rtmp://publish\.live\.nicovideo\.jp/origin/co1001\?nico@example\.com:lv\d+", output);
            // The backreference \1 requires the share link to end with the same lv id as the
            // stream name.
            Assert.Matches(@"Stream name: (lv\d+)\s+Share link: http://live\.nicovideo\.jp/watch/\1", output);
        }

        [Fact]
        public void EachBroadcastGetsTheShareLinkOfItsOwnStream()
        {
            var server = Stand.Server;
            var host = new AddinHost();
            Ui.WithForm("NicoVideo", host, Account(), form =>
            {
                var first = Broadcaster.StartBroadcast(form, host, form.Channel, TextWriter.Null);
                var second = Broadcaster.StartBroadcast(form, host, form.Channel, TextWriter.Null);
                // Two starts on one form give two ids, and the share link belongs to the latest
                // start.
                Assert.NotEqual(first.StreamName, second.StreamName);
                Assert.Equal("http://live.nicovideo.jp/watch/" + second.StreamName, second.ShareLink);
                // A start appends the main profile and level 3.1 options to the plain libx264
                // codec the channel began with.
                Assert.Equal("libx264&ex:profile:main&ex:level:3.1", form.Channel.VCodec);
            });
        }

        [Fact]
        public void AWrongPasswordGivesTheServicesError()
        {
            var server = Stand.Server;
            var host = new AddinHost();
            Ui.WithForm("NicoVideo", host, Account("wrong"), form =>
            {
                var args = Broadcaster.StartBroadcast(form, host, form.Channel, TextWriter.Null);
                // No RTMP URL is set when the publish request fails, and the message wraps the
                // service's own error text.
                Assert.Null(args.RtmpUrl);
                Assert.Equal("Publish request to NicoVideo returned an error: The e-mail address or password is wrong.", args.Exception.Message);
            });
            // A password with form-encoding characters signs in as it is.
            Ui.WithForm("NicoVideo", host, Account("p&ss+w%rd", "nico2@example.com"), form =>
                Assert.Null(Broadcaster.StartBroadcast(form, host, form.Channel, TextWriter.Null).Exception));
        }

        [Fact]
        public void Mp3AtNinetySixKbitOrBelowIsRefusedOnBroadcastAndOnOk()
        {
            var host = new AddinHost();
            var channel = Account();
            channel.ACodec = "libmp3lame";
            channel.ABitRate = "96000";
            var boxes = Ui.Run(() =>
            {
                using (var form = Broadcaster.CreateForm(Broadcaster.FindAddIns()["NicoVideo"], host, channel))
                {
                    form.Show();
                    Application.DoEvents();
                    var args = Broadcaster.StartBroadcast(form, host, channel, TextWriter.Null);
                    // The refusal happens twice, once as the returned exception here and once on
                    // OK, yet the boxes list below holds exactly one text.
                    Assert.IsType<ShowMessageException>(args.Exception);
                    Assert.Equal("msgMp3BitrateTooLow", args.Exception.Message);
                    form.AcceptButton.PerformClick();
                    Assert.Equal(DialogResult.None, form.DialogResult);
                }
            });
            Assert.Equal(new[] { "msgMp3BitrateTooLow" }, boxes);
        }

        /// <summary>
        /// Each row gives the mp3, aac and speex switches, then the expected codec. mp3 "true"
        /// picks libmp3lame; mp3 "false" with aac "true" gives the AAC codec; speex alone gives
        /// libspeexext; no switch leaves the codec empty. The bitrate is 112000 in every row.
        /// </summary>
        [Theory]
        [InlineData("", "", "", "")]
        [InlineData("true", "true", "true", "libmp3lame")]
        [InlineData("false", "true", "true", "libfaacext&profile:aac_low")]
        [InlineData("", "", "true", "libspeexext")]
        public void TheDefaultCodecFollowsTheHostsCodecSwitches(string mp3, string aac, string speex, string codec)
        {
            // The switches are AppDomain data shared by the whole process. Parallel tests are
            // disabled for the assembly, and the finally clears the switches to null for later
            // tests.
            AppDomain.CurrentDomain.SetData("EnableMp3", mp3);
            AppDomain.CurrentDomain.SetData("EnableAac", aac);
            AppDomain.CurrentDomain.SetData("EnableSpeex", speex);
            try
            {
                Ui.WithForm("NicoVideo", new AddinHost(), null, form =>
                {
                    Assert.Equal(codec, form.Channel.ACodec);
                    Assert.Equal("112000", form.Channel.ABitRate);
                });
            }
            finally
            {
                foreach (var name in new[] { "EnableMp3", "EnableAac", "EnableSpeex" })
                    AppDomain.CurrentDomain.SetData(name, null);
            }
        }
    }
}
