/*
 * Drives the CalvaLin add-in's channel form through the test host: filling and accepting it, the
 * message each invalid field brings, reading stored extras back and rewriting them, and starting a
 * broadcast. The start depends on setrtmp calls from the form's Flash movie. StartWithMovieCalls
 * reaches the form's private proxy and queues those calls before StartBroadcast runs, so the
 * add-in meets them while it waits for an answer. With no call at all the start fails only after
 * at least 15 seconds, while a refusal ends it sooner.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BriviRa.Quamelix.AddinFramework;
using Flash.External;
using Host;
using Xunit;

namespace AddIns.Tests
{
    public class CalvaLinTests
    {
        /// <summary>
        /// The defaults make a valid entry, and the theory passes one bad value among valid ones.
        /// </summary>
        static void Fill(ChannelProps form, string url = "rtmp://push.example.org/live", string user = "caller", string password = "secret", string stream = "show")
        {
            Ui.Type(form, "txtRtmpUrl", url);
            Ui.Type(form, "username", user);
            Ui.Type(form, "password", password);
            Ui.Type(form, "txtStreamName", stream);
        }

        [Fact]
        public void SetsUpAChannelAndItsStartEndsWithTheAddinsErrorWhenTheMovieGivesNoAnswer()
        {
            Channel channel;
            var watch = Stopwatch.StartNew();
            var output = Ui.RunHost("CalvaLin", new AddinHost(), form =>
            {
                Fill(form);
                Ui.Type(form, "txtDescription", "Talks");
                Ui.Type(form, "txtLink", "https://watch.example.org/show");
                form.AcceptButton.PerformClick();
            }, out channel);
            // Only the push URL goes into the extras XML; the user and stream name land in their
            // own channel properties.
            Assert.Equal("<extra><params pushFmsUrl=\"rtmp://push.example.org/live\" /></extra>", channel.ExtraPropsXml);
            Assert.Equal("caller", channel.Username);
            Assert.Equal("show", channel.StreamName);
            // The name joins the add-in name, the user and the stream name with " - ".
            Assert.Equal("CalvaLin - caller - show", channel.Name);
            Assert.Equal("Talks", channel.Description);
            Assert.Equal("https://watch.example.org/show", channel.Link);
            // No setrtmp call arrives here, so the start fails with the add-in's own error text,
            // after the wait of at least 15 seconds that the next line measures.
            Assert.Contains("Broadcast start failed: CalvaLin sign-in gave no publish URL.", output);
            Assert.True(watch.Elapsed.TotalSeconds >= 15);
        }

        /// <summary>
        /// Each row breaks exactly one field, so the single message box belongs to that field. The
        /// last three rows show that rtmpt and rtmps addresses pass the URL check, which http
        /// fails.
        /// </summary>
        [Theory]
        [InlineData("", "u", "p", "s", "RtmpUrlIsEmpty")]
        [InlineData("http://push.example.org/live", "u", "p", "s", "RtmpUrlIsInvalid")]
        [InlineData("rtmpt://push.example.org/live", "", "p", "s", "UsernameIsEmpty")]
        [InlineData("rtmps://push.example.org/live", "u", "", "s", "PasswordIsEmpty")]
        [InlineData("rtmp://push.example.org/live", "u", "p", "", "StreamNameIsEmpty")]
        public void OkRefusesAnInvalidFieldWithItsMessage(string url, string user, string password, string stream, string message)
        {
            var boxes = Ui.Run(() =>
            {
                using (var form = Broadcaster.CreateForm(Broadcaster.FindAddIns()["CalvaLin"], new AddinHost(), null))
                {
                    form.Show();
                    Application.DoEvents();
                    Fill(form, url, user, password, stream);
                    form.AcceptButton.PerformClick();
                    // DialogResult stays None, so a refused OK leaves the form open.
                    Assert.Equal(DialogResult.None, form.DialogResult);
                }
            });
            Assert.Equal(new[] { message }, boxes);
        }

        [Fact]
        public void AReopenedChannelReadsThePushUrlBackAndMovesAnOldRtmp2chIntoTheRtmpConfig()
        {
            // rtmp_2ch sits in the params node here. Opening the form moves it into the RTMP
            // config, and saving writes the node back without it.
            var channel = new Channel { Username = "caller", Password = "secret", StreamName = "show", ExtraPropsXml = "<extra><params pushFmsUrl=\"rtmp://push.example.org/old\" rtmp_2ch=\"0\" /></extra>" };
            Ui.WithForm("CalvaLin", new AddinHost(), channel, form =>
            {
                Assert.Equal("rtmp://push.example.org/old", Ui.Find<Control>(form, "txtRtmpUrl").Text);
                Assert.Equal("0", channel.GetRtmpConfig("rtmp_2ch"));
                form.AcceptButton.PerformClick();
            });
            Assert.Equal("<extra><params pushFmsUrl=\"rtmp://push.example.org/old\" /></extra>", channel.ExtraPropsXml);

            // Stored extras without a params node get one beside them, each time in the same place.
            channel = new Channel { Username = "caller", Password = "secret", StreamName = "show", ExtraPropsXml = "<extra><other /></extra>" };
            for (int i = 0; i < 2; i++)
                Ui.WithForm("CalvaLin", new AddinHost(), channel, form =>
                {
                    Ui.Type(form, "txtRtmpUrl", "rtmp://push.example.org/new");
                    form.AcceptButton.PerformClick();
                });
            Assert.Equal("<extra><other /><params pushFmsUrl=\"rtmp://push.example.org/new\" /></extra>", channel.ExtraPropsXml);
        }

        /// <summary>Starts a broadcast while the movie's calls into the host arrive, as the sign-in movie would make them.</summary>
        static StartStreamArgs StartWithMovieCalls(params string[] setrtmp)
        {
            StartStreamArgs args = null;
            var channel = new Channel { Username = "caller", Password = "secret", StreamName = "show", ExtraPropsXml = "<extra><params pushFmsUrl=\"rtmp://push.example.org/live\" /></extra>" };
            var host = new AddinHost();
            Ui.WithForm("CalvaLin", host, channel, form =>
            {
                // The proxy is private to the form, so it is read by reflection; renaming
                // _flashProxy breaks this helper.
                var proxy = (ExternalInterfaceProxy)form.GetType().GetField("_flashProxy", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                foreach (var text in setrtmp)
                    form.BeginInvoke(new Action(() => proxy.RaiseExternalInterfaceCall("setrtmp", text)));
                args = Broadcaster.StartBroadcast(form, host, channel, TextWriter.Null);
            });
            return args;
        }

        [Fact]
        public void TheSetrtmpAnswerDecidesTheStart()
        {
            // "retrying" is not taken as an answer. The start keeps waiting and accepts the rtmp
            // address that follows, writing it into both the arguments and the channel.
            var ok = StartWithMovieCalls("retrying", "rtmp://publish.example.org/app?token=1");
            Assert.Equal("rtmp://publish.example.org/app?token=1", ok.RtmpUrl);
            Assert.Equal("show", ok.StreamName);
            Assert.Equal("rtmp://publish.example.org/app?token=1", ok.Channel.RtmpUrl);

            var watch = Stopwatch.StartNew();
            // An error text and the word null each count as a refusal. Both runs together finish
            // within 10 seconds, short of the no-answer wait.
            foreach (var refusal in new[] { "error: wrong password", "null" })
            {
                var failed = StartWithMovieCalls(refusal);
                Assert.Null(failed.RtmpUrl);
                Assert.Equal("CalvaLin sign-in gave no publish URL.", failed.Exception.Message);
            }
            Assert.True(watch.Elapsed.TotalSeconds < 10);
        }
    }
}
