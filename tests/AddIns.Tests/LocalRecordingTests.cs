/*
 * Tests of the LocalRecording add-in form. They cover quality presets and custom encoder strings
 * written into the Channel, settings restored on reopening, gates on hardware codecs and MP4
 * output, and the save prompt on close. The MP4 gate depends on an "EnableMP4" entry in the
 * AppDomain data, set only for the span of WithFlag.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BriviRa.Quamelix.AddinFramework;
using Host;
using QuameLix.ControlLibrary;
using Xunit;

namespace AddIns.Tests
{
    public class LocalRecordingTests
    {
        /// <summary>
        /// Sets the named AppDomain entry to "true" for the action and clears it to null in
        /// finally, so a failing assertion does not leave the flag on for later tests.
        /// </summary>
        static void WithFlag(string name, Action action)
        {
            AppDomain.CurrentDomain.SetData(name, "true");
            try { action(); }
            finally { AppDomain.CurrentDomain.SetData(name, null); }
        }

        [Fact]
        public void SetsUpARecordingThatReopensWithTheSameSettings()
        {
            var host = new AddinHost();
            Channel channel = null;
            WithFlag("EnableMP4", () => Ui.RunHost("LocalRecording", host, form =>
            {
                Ui.Find<ComboBox>(form, "cboQuality").SelectedIndex = 1;
                Assert.Contains("higher quality", Ui.Find<Label>(form, "lblInformation").Text);
                Ui.Find<ComboBox>(form, "cboAudioBitrate").SelectedItem = 160;
                Ui.Find<ComboBox>(form, "cboFileType").SelectedItem = "mp4";
                Ui.Find<NumericUpDown>(form, "numSplitFilesAtValue").Value = 100;
                Ui.Find<CheckBox>(form, "chkForceCfr").Checked = true;
                form.AcceptButton.PerformClick();
            }, out channel));
            // Quality index 1 maps to the veryfast preset at CRF 23 and stores "1" as the quality
            // setting.
            Assert.Equal("ex:preset:veryfast&ex:crf:23", channel.CodecCommands);
            Assert.Equal(new[] { "veryfast" }, channel.X264Presets);
            Assert.Equal("1", channel.GetRtmpConfig("quality"));
            Assert.Equal("mp4", channel.RecordingFileType);
            // The 160 chosen in the audio box is saved multiplied by 1000, as "160000".
            Assert.Equal("160000", channel.ABitRate);
            // Ticking Force CFR saves FrametimeMode "0".
            Assert.Equal("0", channel.FrametimeMode);
            // The split size is in MiB: 100 × 1,048,576 = 104,857,600 bytes reach the host.
            Assert.Equal(100 * 1048576.0, host.GetMaxFileSize());

            // Reopening sets the flag again; the gate test shows that without it mp4 falls back to
            // flv.
            WithFlag("EnableMP4", () => Ui.WithForm("LocalRecording", host, channel, form =>
            {
                Assert.Equal(1, Ui.Find<ComboBox>(form, "cboQuality").SelectedIndex);
                Assert.Equal("mp4", Ui.Find<ComboBox>(form, "cboFileType").Text);
                Assert.Equal(100, Ui.Find<NumericUpDown>(form, "numSplitFilesAtValue").Value);
                Assert.True(Ui.Find<CheckBox>(form, "chkForceCfr").Checked);
                Assert.Equal(160, Ui.Find<ComboBox>(form, "cboAudioBitrate").SelectedItem);
                form.AcceptButton.PerformClick();
                Assert.Equal("ex:preset:veryfast&ex:crf:23", form.Channel.CodecCommands);
            }));
        }

        [Fact]
        public void TheCustomQualitysEncoderStringIsEditedInCustomConfigAndSaved()
        {
            Channel channel;
            Ui.RunHost("LocalRecording", new AddinHost(), form =>
            {
                Ui.Find<ComboBox>(form, "cboQuality").SelectedIndex = 4;
                // Clicking the settings picture opens the CustomConfig dialog, whose encoder text
                // box is editable for the custom quality; its text becomes CodecCommands.
                Ui.Raise(Ui.Find<PictureBox>(form, "pictureBoxSettings"), "OnClick", new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
                form.AcceptButton.PerformClick();
            }, out channel, null, dialog =>
            {
                var config = (VideoEncodingConfig)dialog;
                Assert.Equal("BriviRa.LocalRecording.CustomConfig", config.GetType().FullName);
                Assert.False(config.txtExtra.ReadOnly);
                config.txtExtra.Text = "ex:preset:fast&ex:crf:20";
                config.Close();
            });
            Assert.Equal("ex:preset:fast&ex:crf:20", channel.CodecCommands);
            Assert.Equal("4", channel.GetRtmpConfig("quality"));
        }

        [Fact]
        public void GatesStayInForceWithTheUnlicensedHost()
        {
            var host = new AddinHost();
            host.HwEncoders.Add("AVerMedia H.264 Encoder");
            var boxes = Ui.Run(() =>
            {
                using (var form = Broadcaster.CreateForm(Broadcaster.FindAddIns()["LocalRecording"], host, null))
                {
                    form.Show();
                    Application.DoEvents();
                    var codecs = Ui.Find<ComboBox>(form, "cboCodec");
                    // With the AVerMedia hardware encoder listed, choosing the second codec snaps
                    // back to the first and records a prompt naming libh264aver in host.Prompts.
                    codecs.SelectedIndex = 1;
                    Assert.Equal(0, codecs.SelectedIndex);
                    var types = Ui.Find<ComboBox>(form, "cboFileType");
                    // Without the flag, mp4 falls back to flv and records the MP4 prompt. With the
                    // flag but MP3 audio it still falls back, this time with a message box rather
                    // than a prompt, which is why Prompts holds only two entries.
                    types.SelectedItem = "mp4";
                    Assert.Equal("flv", types.Text);
                    WithFlag("EnableMP4", () =>
                    {
                        Ui.Find<ComboBox>(form, "cboAudioCodec").SelectedValue = "libmp3lame";
                        types.SelectedItem = "mp4";
                        Assert.Equal("flv", types.Text);
                    });
                }
            });
            Assert.Equal(new[] { "lblLoginTitle: libh264aver", form_title + ": MP4" }, host.Prompts);
            Assert.Contains("Only AAC codec is allowed for MP4.", boxes);
        }

        /// <summary>
        /// The form title that the expected MP4 prompt text above begins with.
        /// </summary>
        const string form_title = "Local Recording";

        [Fact]
        public void ClosingWithUnsavedEditsAsksWhetherToSave()
        {
            var boxes = Ui.Run(() =>
            {
                using (var form = Broadcaster.CreateForm(Broadcaster.FindAddIns()["LocalRecording"], new AddinHost(), null))
                {
                    form.Show();
                    Application.DoEvents();
                    form.Close();
                    // Closing an unchanged form shows no message and leaves it disposed or hidden.
                    Assert.True(form.IsDisposed || !form.Visible);
                }
            });
            Assert.Empty(boxes);
            boxes = Ui.Run(() =>
            {
                using (var form = Broadcaster.CreateForm(Broadcaster.FindAddIns()["LocalRecording"], new AddinHost(), null))
                {
                    form.Show();
                    Application.DoEvents();
                    // One edit marks the form as changed, so closing it shows the save
                    // confirmation, compared here by its key text.
                    Ui.Find<CheckBox>(form, "chkForceCfr").Checked = true;
                    form.Close();
                }
            });
            Assert.Equal(new[] { "msgSaveBeforeCloseConfirmation" }, boxes);
        }
    }
}
