/*
 * Exercises the CustomRTMP add-in's channel form through the test host. It covers what an accepted
 * form writes into the channel, the message each invalid field brings on OK and on close, the
 * encoder settings taken from the gear dialog, choices the unlicensed host refuses, and the
 * bandwidth test handing the channel to the host. Dialogs the form opens are handled by the dialog
 * callback given to Ui.RunHost, Ui.WithForm or Ui.Run. Reopening a saved channel with Ui.WithForm
 * checks that its values come back on the form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BriviRa.Quamelix.AddinFramework;
using Host;
using QuameLix.ControlLibrary;
using Xunit;

namespace AddIns.Tests
{
    public class CustomRtmpTests
    {
        /// <summary>
        /// The defaults make a valid channel; the theory overrides name, address, stream and link,
        /// and the description stays fixed.
        /// </summary>
        static void Fill(ChannelProps form, string name = "My server", string rtmp = "rtmp://media.example.org/live", string stream = "key-1", string link = "https://watch.example.org/me")
        {
            Ui.Type(form, "txtName", name);
            Ui.Type(form, "txtDescription", "Evening streams");
            Ui.Type(form, "txtRtmpUrl", rtmp);
            Ui.Type(form, "txtStreamName", stream);
            Ui.Type(form, "txtLink", link);
        }

        [Fact]
        public void SetsUpAChannelThatReopensWithTheSameValuesAndBroadcastsItsAddress()
        {
            Channel channel;
            var output = Ui.RunHost("CustomRTMP", new AddinHost(), form =>
            {
                Fill(form);
                Ui.Find<NumericUpDown>(form, "numMaxBitrate").Value = 2500;
                var codecs = Ui.Find<ComboBox>(form, "cboAudioCodec");
                codecs.SelectedValue = "libmp3lame";
                Ui.Find<ComboBox>(form, "cboAudioFormat").SelectedIndex = 7;
                var bitrates = Ui.Find<ComboBox>(form, "cboAudioBitrate");
                bitrates.SelectedItem = 192;
                form.AcceptButton.PerformClick();
            }, out channel);
            Assert.Equal("My server", channel.Name);
            Assert.Equal("Evening streams", channel.Description);
            // Units are added on save. 2500 in the box becomes "2500k", and the audio bitrate item
            // 192 becomes "192000", a thousandfold. The audio format keeps its list index, 7, as
            // text.
            Assert.Equal("2500k", channel.MaxBitrate);
            Assert.Equal("libmp3lame", channel.ACodec);
            Assert.Equal("7", channel.AudioFormat);
            Assert.Equal("192000", channel.ABitRate);
            Assert.Contains("RTMP URL: rtmp://media.example.org/live", output);
            Assert.Contains("Stream name: key-1", output);
            Assert.Contains("Share link: https://watch.example.org/me", output);

            // Reopening must put the same values back: 2500 in the bitrate box and 192 as the
            // selected audio bitrate item.
            Ui.WithForm("CustomRTMP", new AddinHost(), channel, form =>
            {
                Assert.Equal("rtmp://media.example.org/live", Ui.Find<Control>(form, "txtRtmpUrl").Text);
                Assert.Equal(2500, Ui.Find<NumericUpDown>(form, "numMaxBitrate").Value);
                Assert.Equal("libmp3lame", Ui.Find<ComboBox>(form, "cboAudioCodec").SelectedValue);
                Assert.Equal(192, Ui.Find<ComboBox>(form, "cboAudioBitrate").SelectedItem);
            });
        }

        /// <summary>
        /// Each row breaks one field: an empty name, a colon in the name, an http address, an empty
        /// stream name, an ftp share link. The rows with an empty link show that no share link is
        /// accepted. The colon row's message is plain text, not a resource key.
        /// </summary>
        [Theory]
        [InlineData("", "rtmp://a.example/live", "k", "", "ChannelNameIsEmpty")]
        [InlineData("a:b", "rtmp://a.example/live", "k", "", "Channel name contains invalid character")]
        [InlineData("n", "http://a.example/live", "k", "", "RtmpUrlIsInvalid")]
        [InlineData("n", "rtmps://a.example/live", "", "", "StreamNameIsEmpty")]
        [InlineData("n", "rtmpt://a.example/live", "k", "ftp://a.example", "ShareLinkIsInvalid")]
        public void OkRefusesAnInvalidFieldWithItsMessageAndStaysOpen(string name, string rtmp, string stream, string link, string message)
        {
            var boxes = Ui.Run(() =>
            {
                using (var form = Broadcaster.CreateForm(Broadcaster.FindAddIns()["CustomRTMP"], new AddinHost(), null))
                {
                    form.Show();
                    Application.DoEvents();
                    Fill(form, name, rtmp, stream, link);
                    form.AcceptButton.PerformClick();
                    Assert.Equal(DialogResult.None, form.DialogResult);
                    Assert.True(form.Visible);
                    // Saving on close meets the same check and keeps the form open.
                    form.Close();
                    Assert.True(form.Visible);
                }
            }, null, DialogResult.Yes);
            // Only the first three boxes are compared: the refusal on OK, the save question, and
            // the refusal again on close.
            Assert.Equal(new[] { message, "msgSaveBeforeCloseConfirmation", message }, boxes.Take(3));
        }

        [Fact]
        public void TheGearsDialogSettingsShowOnTheFormAndAreSaved()
        {
            Channel channel;
            var output = Ui.RunHost("CustomRTMP", new AddinHost(), form =>
            {
                Fill(form);
                var gear = Ui.Find<PictureBox>(form, "pictureBox1");
                // Clicking the gear picture opens VideoEncodingConfig. The dialog callback below
                // fills it and closes it before the label is read.
                Ui.Raise(gear, "OnClick", new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
                Assert.Equal("fast", Ui.Find<Label>(form, "lblNVPreset").Text);
                form.AcceptButton.PerformClick();
            }, out channel, null, dialog =>
            {
                var config = (VideoEncodingConfig)dialog;
                // Quality typed as 12 does not reach the channel, which still saves 23 below. The
                // other values are saved, the buffer with a k added.
                config.cboQuality.Text = "12";
                config.cboPreset.Text = "fast";
                config.numBuffer.Value = 2500;
                config.numKeyInt.Value = 2;
                config.txtExtra.Text = "ref=2";
                config.Close();
            });
            Assert.Equal("fast", channel.Preset);
            Assert.Equal("ref=2", channel.CodecCommands);
            Assert.Equal("2500k", channel.BufferSize);
            Assert.Equal("2", channel.KeyInt);
            Assert.Equal("23", channel.Quality);

            string extra = null;
            Ui.WithForm("CustomRTMP", new AddinHost(), channel, form =>
            {
                // Reopened with stored codec commands, the mode list is enabled and the dialog
                // shows ref=2 again. Closing it unchanged leaves the commands as they were.
                Assert.True(Ui.Find<ComboBox>(form, "cboMode").Enabled);
                Ui.Raise(Ui.Find<PictureBox>(form, "pictureBox1"), "OnClick", new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
                form.AcceptButton.PerformClick();
            }, dialog =>
            {
                extra = ((VideoEncodingConfig)dialog).txtExtra.Text;
                dialog.Close();
            });
            Assert.Equal("ref=2", extra);
            Assert.Equal("ref=2", channel.CodecCommands);
        }

        [Fact]
        public void LicenceGatedChoicesPromptAndRevertWithTheUnlicensedHost()
        {
            var host = new AddinHost();
            // With a hardware encoder listed, selecting the second codec brings a prompt and falls
            // back to the first.
            host.HwEncoders.Add("AVerMedia H.264 Encoder");
            Ui.Run(() =>
            {
                using (var form = Broadcaster.CreateForm(Broadcaster.FindAddIns()["CustomRTMP"], host, null))
                {
                    form.Show();
                    Application.DoEvents();
                    var codecs = Ui.Find<ComboBox>(form, "cboCodec");
                    codecs.SelectedIndex = 1;
                    Assert.Equal(0, codecs.SelectedIndex);
                    Ui.Raise(Ui.Find<PictureBox>(form, "pictureBox1"), "OnClick", new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
                    Assert.Equal("default", Ui.Find<Label>(form, "lblNVResolution").Text);
                }
            }, dialog =>
            {
                var config = (VideoEncodingConfig)dialog;
                // Opening the resolution list is refused as well: it does not drop down, and the
                // form's label keeps "default".
                Ui.Raise(config.cboResolution, "OnDropDown", EventArgs.Empty);
                Assert.False(config.cboResolution.DroppedDown);
                config.Close();
            });
            // Each gated choice records one prompt: the codec choice names libh264aver, and the
            // resolution choice names nothing.
            Assert.Equal(new[] { "lblLoginTitle: libh264aver", "lblLoginTitle: " }, host.Prompts);
        }

        [Fact]
        public void TestBandwidthSavesTheChannelAndHandsItToTheHost()
        {
            var host = new AddinHost();
            Ui.WithForm("CustomRTMP", host, null, form =>
            {
                Fill(form);
                // The bandwidth test saves the form into its channel first. The host gets that
                // same object, once, holding the typed address.
                Ui.Raise(Ui.Find<Label>(form, "lblTestBW"), "OnClick", EventArgs.Empty);
                Assert.Equal("rtmp://media.example.org/live", host.BandwidthTests.Single().RtmpUrl);
                Assert.Same(form.Channel, host.BandwidthTests.Single());
            });
        }
    }
}
