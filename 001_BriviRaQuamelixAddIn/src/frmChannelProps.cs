/*
 * Edits one streaming channel in a dialog: its name, description, RTMP URL, stream name, share
 * link, user agent, video codec and bitrate, and audio codec, format and bitrate. OnLoad copies
 * the Channel, or a clone of the defaults, into the controls and builds the video codec list from
 * what the host reports. Edits are held in private fields (_preset, _quality, _bufferVal, _keyint,
 * _cbrmode, _videoWidth, _videoHeight), shown in a row of summary labels and changed through a
 * VideoEncodingConfig pop-up. Save writes those fields and the controls back into Channel after
 * ChannelIsValid passes. Several methods on this form, its Channel and its Host are found by
 * reflection and called only when present, with fallbacks where one is given.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Collections;
using System.Reflection;
using System.ComponentModel;
using System.IO;
using System.Diagnostics;
using System.Resources;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Security.Cryptography;
using System.Globalization;

using QuameLix.ControlLibrary;
using Utils = BriviRa.Quamelix.AddinFramework.Utils;

using BriviRa.Quamelix.AddinFramework;

namespace BriviRa.Quamelix.AddIn
{
    /// <summary>
    /// The edited Channel lives in the base class. Save runs from three places: the OK button, the
    /// Yes answer of the save prompt shown on close, and the bandwidth test button. The bandwidth
    /// test saves before it starts, so it also clears the unsaved-changes flag.
    /// </summary>
    public class frmChannelProps : ChannelProps
    {
        /// <summary>
        /// Static identity of the service. Of these, only ServiceName is written into a channel,
        /// and Save stamps it on every save.
        /// </summary>
        public static Guid ServiceId = new Guid("20F75B51-7F6D-498d-ACB0-046636000870");
        public static string MenuName = "Custom RTMP";
        public static string ServiceName = "CustomRTMP";
        public static Bitmap ServiceIcon = CustomRTMP.Properties.Resources._16x16_CustomRtmp;

        #region defaults

        /// <summary>
        /// Ceiling of the bitrate spinner in kbit/s for the software codec. Choosing the AVerMedia
        /// encoder raises the ceiling to 20000.
        /// </summary>
        private const int DefaultMaxBitrate = 14000;
        /// <summary>
        /// Smallest bitrate in kbit/s for software encoding. Below it the buffer is zeroed and
        /// shown as NotSet. In VBR a value of 0 is still accepted and means that no bitrate is
        /// written.
        /// </summary>
        private const int DefaultMinBitrate = 200;
        /// <summary>
        /// Sentinel text kept in _quality and _preset. Save matches it case-insensitively and
        /// stores an empty Quality in its place.
        /// </summary>
        private const string NotSet = "Not set";
        /// <summary>
        /// Converts between the kbit/s shown in the audio bitrate list and the bit/s text stored in
        /// Channel.ABitRate, for example 128 to 128000.
        /// </summary>
        protected const float KbitDiv = 1000f;
        #endregion


        /// <summary>
        /// Created on first use and reused for the lifetime of the form.
        /// </summary>
        internal override IAuth OAuth
        {
            get { return oAuth ?? (oAuth = new OAuthCustom()); }
        }
        private IAuth oAuth;
        /// <summary>
        /// Uses the base default until a channel is assigned, then the channel's own value.
        /// </summary>
        internal override string FlashUserAgent
        {
            get { return Channel == null ? base.FlashUserAgent : Channel.FlashUserAgent; }
        }

        /// <summary>
        /// Captured in the constructor right after InitializeComponent. OnLoad restores the form
        /// height from this field on every load, so size changes from an earlier showing do not
        /// carry over.
        /// </summary>
        private readonly int _origFormHeight;
        private readonly int _origVideoEncodingHeight;
        private readonly int _origAudioEncodingTop;
        private readonly int _origResLabelTop;
        private readonly int _origResComboTop;
        private readonly int _origRecordStreamTop;
        private readonly int _origRtmp1ChTop;
        private bool _useNewPresetUI;
        private bool _topAdjustedForNewPresetUI;

        /// <summary>
        /// Path.ChangeExtension replaces the add-in assembly's extension, so "X.dll" becomes
        /// "X.config.xml" in the same folder.
        /// </summary>
        private readonly string _configFile;



        /// <summary>
        /// Rate-control code saved to Channel.CBR: "0" is VBR, "1" is CBR and "2" is strict CBR. It
        /// is set from the mode combo and from the pop-up's strict flag.
        /// </summary>
        private string _cbrmode;
        /// <summary>
        /// Keyframe interval as text. Empty or "default" (in any letter case) both mean the encoder
        /// default. Save writes "default" for either.
        /// </summary>
        private string _keyint;
        /// <summary>
        /// Stays -1 until SavedGOPIsValid parses the saved "gopsec" value into it. A value counts
        /// as valid only inside (0, 20].
        /// </summary>
        private decimal _gopsec;
        /// <summary>
        /// For the software codec this holds "preset&amp;params", for example "veryfast&amp;..."
        /// with the parameters after the first '&amp;'. For QuickSync it holds only
        /// "&amp;commands". For the AVerMedia encoder it holds NotSet.
        /// </summary>
        private string _preset;
        private string _extra;
        /// <summary>
        /// The quality as displayed, which is 35 minus the stored Channel.Quality. A stored 25
        /// shows as 10, and Save turns 10 back into 25.
        /// </summary>
        private string _quality;
        /// <summary>
        /// VBV buffer in kbit. It is normally the max bitrate times
        /// MaxBitrateToBufferSizeMultiplier, and it is 0 when the bitrate is below
        /// DefaultMinBitrate.
        /// </summary>
        private decimal _bufferVal;


        /// <summary>
        /// Output size chosen in the pop-up. When both are 0, Save marks the channel as using the
        /// default mixer resolution.
        /// </summary>
        private int _videoWidth;
        private int _videoHeight;
        /// <summary>
        /// Created anew on each click of the settings icon and disposed once its dialog returns.
        /// Other handlers check IsDisposed before they touch it.
        /// </summary>
        private VideoEncodingConfig veconfig;




        /// <summary>
        /// Maps each codec key to its display name. The map is the data source of cboCodec, so
        /// SelectedValue is the key that Save stores.
        /// </summary>
        private Dictionary<string, string> vCodecs;
        private static string _mediaLibVersion;

        /// <summary>
        /// Set by the mouse-wheel handler and cleared by both ValueChanged and KeyUp. It marks a
        /// change made by the wheel, which gets clamped to the minimum.
        /// </summary>
        private bool _numMaxBitrateValueChangedByWheel;

        private bool _qsAllowed;
        /// <summary>
        /// False while OnLoad sets up the codec selection and true once the form is visible. It
        /// keeps license prompts from appearing during load.
        /// </summary>
        private bool isInteractive;


        /// <summary>
        /// Fills the controls from Channel in a fixed order. The codec list is bound before its
        /// SelectedValue is set, the audio codec handler is detached while its list fills, and
        /// _changed is cleared last because setting the text boxes fires their TextChanged
        /// handlers.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {

            base.OnLoad(e);

            if (DesignMode)
                return;
            SuspendLayout();
            lblVersion.Text = string.Format("v. {0}", FileVersion);
            // Places the version label only once, so reloading the form does not move it again.
            if (!_versionPlaced)
            {
                _versionPlaced = true;
                lblVersion.Location = new Point(btnCancel.Right - lblVersion.Width, chkRecordStream.Top);
            }

            Height = _origFormHeight;

            // A new channel starts as a clone of the defaults with a bitrate of 1500k and a buffer
            // of 3000k.
            if (Channel == null)
            {
                Channel = Utils.GetClone<Channel>(ChannelDefaults);
                Channel.MaxBitrate = "1500k";
                Channel.BufferSize = "3000k";
            }

            // Detaching the handler keeps the refill from running the codec-change logic against a
            // half-filled list.
            cboAudioCodec.SelectedIndexChanged -= cboAudioCodec_SelectedIndexChanged;
            FillAudioCodecList(cboAudioCodec);
            cboAudioCodec.SelectedIndexChanged += cboAudioCodec_SelectedIndexChanged;
            RebindAudioFormatList(cboAudioFormat, ChannelDefaults.ACodec);
            // Prefers an overload taking (ComboBox, string, int) if this runtime type has one, and
            // otherwise uses the local rebind. Audio format 5 is passed either way.
            var mi = GetType().GetMethod("RebindAudioBitrateList",
                BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new[] { typeof(ComboBox), typeof(string), typeof(int) }, null);
            if (mi != null)
                mi.Invoke(this, new object[] { cboAudioBitrate, ChannelDefaults.ACodec, 5 });
            else
                RebindAudioBitrateList(5);
            txtName.Text = Channel.Name;
            txtDescription.Text = Channel.Description;
            txtRtmpUrl.Text = Channel.RtmpUrl;
            txtStreamName.Text = Channel.StreamName;
            txtLink.Text = Channel.Link;
            cboFlashUserAgent.SelectedText = Channel.FlashUserAgent;

            _preset = CombinePresetsAndCommandsFiles(Channel);
            string origCodec = Channel.VCodec;
            // A saved codec name that contains "264" but is not a list key falls back to the
            // display name "X.264", so the software entry gets selected.
            if (string.IsNullOrEmpty(origCodec))
                origCodec = this.DefaultCodec;
            if (origCodec.Contains("264"))
                origCodec = "X.264";
            // The list always holds the software codec. The AVerMedia and QuickSync entries are
            // added only when the host reports that encoder, and AVerMedia comes first when both
            // are present.
            vCodecs = new Dictionary<string, string>
                {
                    {"libx264ext", "X.264"},
                };
            cboCodec.Enabled = Host.IsHwEncoderAvailable("AVerMedia H.264 Encoder");
            if (cboCodec.Enabled)
            {
                vCodecs.Add("libh264aver", "AVerMedia H.264 Encoder".Replace(" Encoder", ""));
                if (Regex.IsMatch(Channel.VCodec, "libh264aver"))
                    cboCodec.SelectedIndex = 1;
            }
            // QuickSync is offered only when the "UseQsForStreaming" app-domain flag is true and
            // the host also has the encoder.
            bool useQS = UseQs && Host.IsHwEncoderAvailable("QuickSync H.264");
            if (!cboCodec.Enabled)
                cboCodec.Enabled = useQS;
            if (useQS)
            {
                _qsAllowed = Host.HasLicense();
                vCodecs.Add(Host.LibH264QSMode, "QuickSync H.264");
            }
            cboCodec.BeginUpdate();
            cboCodec.ValueMember = "Key";
            cboCodec.DisplayMember = "Value";
            cboCodec.DataSource = new BindingSource { DataSource = vCodecs };
            cboCodec.EndUpdate();

            // When the saved key matches no entry, setting Text to the display name picks the item
            // with that text.
            cboCodec.SelectedValue = Channel.VCodec;
            if (cboCodec.SelectedIndex < 0)
                cboCodec.Text = origCodec;

            if (isQSChosenOrSaved)
            {
            }

            DisplayCurrentVideoEncoding();

            // If the saved audio codec is not in the list, the selection falls back to
            // "libspeexext". The handler is also called directly, because reselecting the same
            // index fires no event and the format and bitrate lists still need rebuilding.
            if (!string.IsNullOrEmpty(Channel.ACodec))
            {
                cboAudioCodec.SelectedValue = Channel.ACodec;
                if (cboAudioCodec.SelectedValue == null)
                    cboAudioCodec.SelectedValue = "libspeexext";
                else
                    cboAudioCodec_SelectedIndexChanged(null, null);
            }
            DisplayCurrentAudioEncoding();


            chkRecordStream.Checked = Channel.RecordStream;
            // The "rtmp_2ch" value "0" means one interleaved channel. A missing or non-numeric
            // value makes int.Parse throw, which leaves the box unchecked.
            try
            {
                rtmp1ch.Checked = int.Parse(Channel.GetRtmpConfig("rtmp_2ch")) == 0;
            }
            catch
            {
                rtmp1ch.Checked = false;
            }

            TooltipControl = toolTip1;
            ApplyTheme();
            AlignBandwidthTesterButton();
            AlignSpeexControls();
            AlignResizeControls();
            _changed = false;
            ResumeLayout();
        }

        /// <summary>
        /// Compares the normalized combo text. An empty list can never count as QuickSync.
        /// </summary>
        private bool isQS
        {
            get { return cboCodec.Items.Count > 0 && string.Equals(cboCodecText, "QuickSync H.264"); }
        }

        /// <summary>
        /// Also true when the stored codec key contains "h264qs", even if another codec is shown.
        /// </summary>
        private bool isQSChosenOrSaved
        {
            get { return isQS || Channel.VCodec.Contains("h264qs"); }
        }


        /// <summary>
        /// Reads an app-domain setting on every call. A missing setting, or text that is not "true"
        /// or "false", yields false.
        /// </summary>
        public bool UseQs
        {
            get
            {
                var val = AppDomain.CurrentDomain.GetData("UseQsForStreaming");
                bool result = false;
                if (val != null)
                    bool.TryParse(val.ToString(), out result);
                return result;
            }
        }


        /// <summary>
        /// Format items come in two forms: a KeyValuePair&lt;string,string&gt; whose key begins
        /// "n|", or a KeyValuePair&lt;int,string&gt;. The unboxing cast throws on the wrong form,
        /// and the catch then compares the int key. A saved format "3" therefore matches a key
        /// starting with "3|" or an int key of 3.
        /// </summary>
        private void DisplayCurrentAudioEncoding()
        {
            int value;
            int.TryParse(Channel.AudioFormat, out value);
            if (!string.IsNullOrEmpty(Channel.AudioFormat))
            {
                for (int i = 0; i < cboAudioFormat.Items.Count; i++)
                {
                    try
                    {
                        if (((KeyValuePair<string, string>)cboAudioFormat.Items[i]).Key.StartsWith(string.Format("{0}|", value)))
                        {
                            cboAudioFormat.SelectedIndex = i;
                            break;
                        }
                    }
                    catch
                    {
                        if (((KeyValuePair<int, string>)cboAudioFormat.Items[i]).Key == value)
                        {
                            cboAudioFormat.SelectedIndex = i;
                            break;
                        }
                    }
                }
            }
            int bitrate;
            // The saved bitrate is selected only when it equals an item exactly. Otherwise the
            // current selection stays.
            if (int.TryParse(Channel.ABitRate, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out bitrate))
            {
                int index = cboAudioBitrate.Items.IndexOf(bitrate);
                if (index >= 0)
                    cboAudioBitrate.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Shows the saved video settings in the spinner and summary labels and loads the working
        /// fields. It runs from OnLoad, and from the codec handler whenever the chosen codec equals
        /// the saved one, so switching away and back restores the saved values.
        /// </summary>
        private void DisplayCurrentVideoEncoding()
        {
            decimal bitrate;
            bool save = false;
            decimal bufferVal;
            if (isHw)
            {
                numMaxBitrate.Maximum = 20000;
            }
            // With no saved bitrate, the hardware encoder gets 300 unless GOP is supported, in
            // which case the spinner keeps its value. The software codec gets DefaultMinBitrate.
            if (Channel.MaxBitrate == null)
            {
                if (isHw)
                {
                    if (!Utils.IsGopSupported)
                        numMaxBitrate.Value = 300;
                }
                else
                    numMaxBitrate.Value = DefaultMinBitrate;
            }
            else
            {
                // Strips "k" before parsing, so "1500k" becomes 1500. A value above the current
                // maximum is clamped, for example 25000 to 14000 for software, and flags the
                // channel for recomputation.
                decimal.TryParse(Channel.MaxBitrate.Replace("k", ""), out bitrate);
                if (bitrate > numMaxBitrate.Maximum)
                {
                    bitrate = numMaxBitrate.Maximum;
                    save = true;
                }
                numMaxBitrate.Value = bitrate;
                // A buffer that does not parse also flags recomputation. A parsed buffer is kept
                // unless this is the hardware encoder with GOP support.
                if (decimal.TryParse(Channel.BufferSize.Replace("k", ""), out bufferVal))
                {
                    if (!Utils.IsGopSupported || !isHw)
                        _bufferVal = bufferVal;
                }
                else
                    save = true;
                // Runs the value handler by hand so the buffer is recomputed from the clamped
                // bitrate.
                if (save)
                    numMaxBitrate_ValueChanged(numMaxBitrate, EventArgs.Empty);
            }
            if (isHw || string.IsNullOrEmpty(Channel.Quality))
            {
                _quality = NotSet;
            }
            else
            {
                // An unparsable quality counts as 25, which shows as 10.
                int q;
                if (!int.TryParse(Channel.Quality, out q))
                    q = 25;
                _quality = (35 - q).ToString();
            }
            if (numMaxBitrate.Value < DefaultMinBitrate)
            {
                _bufferVal = 0;
                lblNVBuffer.Text = NotSet;
            }
            else
            {
                lblNVBuffer.Text = _bufferVal.ToString("0");
            }

            // Splits the preset at the first '&'. "veryfast&..." shows "veryfast" with "with
            // data", and a preset with no '&' shows "no data".
            if (_preset.IndexOf("&") > -1)
            {
                lblNVPreset.Text = _preset.Remove(_preset.IndexOf("&"));
                lblNVExtra.Text = "with data";
            }
            else
            {
                lblNVPreset.Text = _preset;
                lblNVExtra.Text = "no data";
            }
            lblNVQuality.Text = _quality;

            _cbrmode = Channel.CBR;
            // Only "1" and "2" mean CBR, and only "2" turns the strict flag on. Empty or any other
            // value means VBR.
            bool iscbr = !string.IsNullOrEmpty(_cbrmode) && (_cbrmode.Equals("1") || _cbrmode.Equals("2"));
            lblVStrictCBR.Text = iscbr && _cbrmode.Equals("2") ? "ON" : "OFF";
            var modeSet = iscbr ? "CBR" : "VBR";
            // Setting Text to the value it already has raises no event, so the handler is called
            // directly to apply the panel layout and the bitrate minimum.
            if (cboMode.Text == modeSet)
                cboMode_SelectedIndexChanged(cboMode, null);
            else
                cboMode.Text = modeSet;

            // The quality label is already filled at this point. Only the field is cleared, so
            // Save writes an empty Quality for a CBR channel.
            if (iscbr)
                _quality = NotSet;

            _keyint = Channel.KeyInt;
            // Reading SavedGOPIsValid writes the parsed gopsec into _gopsec. When no keyframe
            // interval is saved, a valid saved GOP fills _keyint.
            if (Utils.IsGopSupported)
            {
                if (_gopsec < 0 && !SavedGOPIsValid)
                    _gopsec = -1;
                if (string.IsNullOrEmpty(_keyint) && SavedGOPIsValid)
                    _keyint = _gopsec.ToString();
            }

            lblNVKeyint.Text = !string.IsNullOrEmpty(_keyint) && !IsDefaultKeyInt ? _keyint : "default";

            if (!UseDefaultStageResolution)
            {
                var resolutions = GetSupportedResolutions(cboCodecText);
                var index = resolutions.FindIndex(res => res.Width == Channel.VideoWidth && res.Height == Channel.VideoHeight);
                // The saved size is taken whether or not it appears in the supported list. An
                // unlisted size still shows as "default" in the label below.
                _videoWidth = Channel.VideoWidth;
                _videoHeight = Channel.VideoHeight;
            }

            lblNVResolution.Text = GetResolutionsText(_videoWidth, _videoHeight);
        }

        protected static string MediaLibVersion
        {
            get
            {
                if (string.IsNullOrEmpty(_mediaLibVersion))
                {
                    try
                    {
                        var info = FileVersionInfo.GetVersionInfo(Path.Combine(Application.StartupPath, "VHMediaCOM.dll"));
                        _mediaLibVersion = info.FileVersion.Replace(", ", ".");
                    }
                    catch
                    {
                    }
                }
                return _mediaLibVersion;
            }
        }


        /// <summary>
        /// Working fields are set before InitializeComponent, because the designer code wires
        /// handlers that read them. The form then stops early in design mode, before capturing
        /// layout sizes or attaching paint handlers.
        /// </summary>
        public frmChannelProps()
        {
            _cbrmode = "";

            _keyint = "";
            _gopsec = -1;

            _preset = "";
            _extra = "";

            _quality = "";
            components = null;



            InitializeComponent();
            cboAudioCodec.DrawMode = DrawMode.OwnerDrawFixed;
            cboAudioCodec.DrawItem += PresetComboBox_DrawItem;
            cboAudioCodec.DropDownClosed += PresetComboBox_DropDownClosed;
            if (DesignMode)
                return;
            _origFormHeight = Height;
            _origVideoEncodingHeight = grpVideoEncoding.Height;
            _origAudioEncodingTop = grpAudioEncoding.Top;
            _origRecordStreamTop = chkRecordStream.Top;
            _origRtmp1ChTop = rtmp1ch.Top;
            _configFile = Path.ChangeExtension(Assembly.GetAssembly(GetType()).Location, ".config.xml");
            grpChannel.Paint += PaintBorderlessGroupBox;
            grpVideoEncoding.Paint += PaintBorderlessGroupBox;
            grpAudioEncoding.Paint += PaintBorderlessGroupBox;
            lblTestBW.Paint += lblTestBW_Paint;
            pnlMainBorder.Paint += pnlMainBorder_Paint;

            // Turns off the base framerate and resolution settings. Resolution is picked in the
            // pop-up instead.
            HideFramerateSetting = true;
            HideResolutionSetting = true;
        }

        /// <summary>
        /// Draws a one-pixel black frame inside the label. Width and Height are reduced by 1
        /// because DrawRectangle draws its right and bottom edges at x+width and y+height.
        /// </summary>
        void lblTestBW_Paint(object sender, PaintEventArgs e)
        {
            Label lbl = sender as Label;
            base.OnPaint(e);
            Rectangle rc = lbl.ClientRectangle;
            rc.Width -= 1;
            rc.Height -= 1;
            e.Graphics.DrawRectangle(Pens.Black, rc);
            e.Dispose();
        }

        /// <summary>
        /// Same inset frame in grey (169,169,169) around the main panel.
        /// </summary>
        void pnlMainBorder_Paint(object sender, PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle rc = pnlMainBorder.ClientRectangle;
            rc.Width -= 1;
            rc.Height -= 1;
            using (var pen = new Pen(Color.FromArgb(169, 169, 169))) e.Graphics.DrawRectangle(pen, rc);
            e.Dispose();
        }

        /// <summary>
        /// Fills the group box with the form's background colour (33,33,33), covering its standard
        /// frame. The caption is drawn in that same colour, so the caption labels placed inside
        /// each group carry the visible titles.
        /// </summary>
        private void PaintBorderlessGroupBox(object sender, PaintEventArgs e)
        {
            base.OnPaint(e);
            var grp = (GroupBox)sender;
            e.Graphics.Clear(Color.FromArgb(33, 33, 33));
            using (var brush = new SolidBrush(Color.FromArgb(33, 33, 33))) e.Graphics.DrawString(grp.Text, grp.Font, brush, 0, 0);
            e.Dispose();
        }

        private void FillResolutionList(ComboBox cbo)
        {
            // You need to reset the DataSource first to force the data to be rebound
            cbo.DataSource = null;

            cbo.BeginUpdate();
            // Supported sizes depend on the current codec text. LongDesc serves as both the
            // display text and the value.
            cbo.DataSource = GetSupportedResolutions(cboCodecText);
            cbo.DisplayMember = "LongDesc";
            cbo.ValueMember = "LongDesc";
            cbo.EndUpdate();
        }

        /// <summary>
        /// Rebuilds the audio bitrate items for one format and reselects the previous bitrate. It
        /// returns at once when the base class has no bitrate table.
        /// </summary>
        private void RebindAudioBitrateList(int audioFormat)
        {
            if (AudioBitrates == null)
                return;
            var old = Channel != null ? Channel.ABitRate : cboAudioBitrate.Text;

            cboAudioBitrate.Items.Clear();
            foreach (int bitrate in AudioBitrates[audioFormat])
            {
                cboAudioBitrate.Items.Add(bitrate);
            }

            // The items are ints in the unit shown, the saved value is bit/s text.
            int oldBitrate;
            // With kbit units a saved "128000" becomes 128000/1000 = 128 before the lookup.
            // Unparsable text becomes 0, which normally matches nothing, so the first item is
            // selected.
            int.TryParse(old, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out oldBitrate);
            var idx = cboAudioBitrate.Items.IndexOf(UseKbitAudioRate ? (int)(oldBitrate / KbitDiv) : oldBitrate);
            if (idx >= 0)
                cboAudioBitrate.SelectedIndex = idx;
            else
                cboAudioBitrate.SelectedIndex = 0;
        }

        /// <summary>
        /// Runs each time the form is shown. It reapplies skins and alignment, then enables license
        /// prompts for any codec change that follows.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
            {
                ResetControlSkins(this);
                AlignBandwidthTesterButton();
                AlignSpeexControls();
                AlignResizeControls();
                isInteractive = true;
            }
            base.OnVisibleChanged(e);
        }



        private void AlignSpeexControls()
        {
        }

        private void AlignBandwidthTesterButton()
        {
        }

        private void AlignResizeControls()
        {
        }

        /// <summary>
        /// Clears _changed so the closing handler does not ask to save, and sets Channel to null so
        /// the caller receives no channel. The button's DialogResult closes the form.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            base.UseDefaultStageResolution = true;
            _changed = false;
            Channel = null;
        }

        /// <summary>
        /// The form stays open when validation fails.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (ChannelIsValid())
            {
                Save();
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Checks the fields in order. The first failure shows a warning, focuses that field and
        /// returns false. The name, URL, stream name and link boxes are trimmed in place, which
        /// raises TextChanged and marks the form as changed.
        /// </summary>
        private bool ChannelIsValid()
        {
            txtName.Text = txtName.Text.Trim();
            string presetError = null;
            if (txtName.Text.Length == 0)
            {
                MessageBox.Show(this, GetLocalizedText("ChannelNameIsEmpty"), Text, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                txtName.Focus();
                return false;
            }

            // Each invalid path character goes into a regex character class, so any one of them in
            // the name rejects it.
            if (Regex.IsMatch(txtName.Text, string.Format("[{0}]", Utils.InvalidPathChars)))
            {
                MessageBox.Show(this, GetLocalizedText("InvalidCharactersInChannelName", "Channel name contains invalid character"), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtName.Focus();
                return false;
            }

            txtRtmpUrl.Text = txtRtmpUrl.Text.Trim();
            if (txtRtmpUrl.Text.Length == 0)
            {
                MessageBox.Show(this, GetLocalizedText("RtmpUrlIsEmpty"), Text, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                txtRtmpUrl.Focus();
                return false;
            }

            if (!Regex.IsMatch(txtRtmpUrl.Text,@"^(rtmp[ts]?)://[-A-Z0-9+&@#/%?=~_|$!:,.;]*[A-Z0-9+&@#/%=~_|$]", RegexOptions.IgnoreCase))
            {
                MessageBox.Show(this, GetLocalizedText("RtmpUrlIsInvalid"), Text, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                txtRtmpUrl.Focus();
                return false;
            }

            txtStreamName.Text = txtStreamName.Text.Trim();
            if (txtStreamName.Text.Length == 0)
            {
                MessageBox.Show(this, GetLocalizedText("StreamNameIsEmpty"), Text, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                txtStreamName.Focus();
                return false;
            }

            txtLink.Text = txtLink.Text.Trim();
            if (txtLink.Text.Length == 0)
            {
            }
            else if (!Regex.IsMatch(txtLink.Text, @"^(https?)://[-A-Z0-9+&@#/%?=~_|$!:,.;]*[A-Z0-9+&@#/%=~_|$]", RegexOptions.IgnoreCase))
            {
                MessageBox.Show(this, GetLocalizedText("ShareLinkIsInvalid"), Text, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                txtLink.Focus();
                return false;
            }

            _preset = _preset.Trim();
            // Only the software codec's preset text is checked.
            if (!isHw && !isQS && !string.IsNullOrEmpty(_preset))
            {
                if (!CheckPresetsInput(_preset, ref presetError))
                {
                    MessageBox.Show(this, presetError, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            // The message key depends on the mode text, for example "msgMaxBitrateIsTooLow_CBR",
            // and 300 is filled into its placeholder.
            if (isHw && numMaxBitrate.Value < 300)
            {
                MessageBox.Show(this,
                    string.Format(GetLocalizedText("msgMaxBitrateIsTooLow_" + cboMode.Text), 300), Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                numMaxBitrate.Focus();
                return false;
            }

            if (!isHw && !numMaxBitrate.AutoInput)
            {
                // Values from 1 to 199 always fail. In CBR modes 0 also fails. In VBR, 0 passes
                // and Save then writes no bitrate.
                if ((numMaxBitrate.Value > 0 || Regex.IsMatch(_cbrmode, "[12]")) && numMaxBitrate.Value < DefaultMinBitrate)
                {
                    MessageBox.Show(this,
                        string.Format(GetLocalizedText("msgMaxBitrateIsTooLow_" + cboMode.Text), DefaultMinBitrate), Text,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    numMaxBitrate.Focus();
                    return false;
                }
            }
            return true;
        }

        private void frmChannelProps_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_changed)
            {
                // Answering Yes goes through the OK path, including validation, before the close
                // goes on; a field that fails validation keeps the form open with the edits.
                DialogResult dr = MessageBox.Show(this, GetLocalizedText("msgSaveBeforeCloseConfirmation"), Text,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                // Answering No lets the close go on and drops the edits.
                if (dr == DialogResult.Yes)
                {
                    btnOK_Click(null, null);
                    e.Cancel = DialogResult != DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Shared by all five text boxes through the designer wiring. Any edit in them marks the
        /// form as changed.
        /// </summary>
        private void txtName_TextChanged(object sender, EventArgs e)
        {
            _changed = true;
        }

        /// <summary>
        /// Rebuilds the bitrate list for the new format and then reselects the channel's bitrate.
        /// The format number is the key part before '|' or the int key. The unboxing cast throws
        /// InvalidCastException on the int form, and the catch switches to that form.
        /// </summary>
        private void cboAudioFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            object item = cboAudioFormat.SelectedItem;
            if (item != null)
            {
                string codec = Convert.ToString(cboAudioCodec.SelectedValue);
                MethodInfo mi = GetType().GetMethod("RebindAudioBitrateList", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new[] { typeof(ComboBox), typeof(string), typeof(int) }, null);
                if (mi != null)
                {
                    try
                    {
                        string[] val = ((KeyValuePair<string, string>)item).Key.Split(new[] { '|' });
                        mi.Invoke(this, new object[] { cboAudioBitrate, codec, Convert.ToInt32(val[0]) });
                    }
                    catch (InvalidCastException)
                    {
                        mi.Invoke(this, new object[] { cboAudioBitrate, codec, ((KeyValuePair<int, string>)item).Key });
                    }
                }
                string bitrate = Channel.ABitRate;
                if (Regex.IsMatch(codec, "libspeexext", RegexOptions.IgnoreCase))
                {
                    // GetSpeexParams takes seven by-ref parameters. Reflection writes their
                    // outputs back into methodArgs, which is why each value is read from the array
                    // after Invoke. Of these, only the bitrate is used afterwards.
                    MethodInfo miSpeex = Channel.GetType().GetMethod("GetSpeexParams",
                        BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new[] { typeof(decimal).MakeByRefType(), typeof(bool).MakeByRefType(), typeof(string).MakeByRefType(), typeof(int).MakeByRefType(), typeof(bool).MakeByRefType(), typeof(bool).MakeByRefType(), typeof(bool).MakeByRefType() }, null);
                    if (miSpeex != null)
                    {
                        decimal quality = 0;
                        bool useFirstValueTypeBitrate = false;
                        int complexity = 0;
                        bool useNarrowBand = false;
                        bool useWideBand = false;
                        bool useUltraWideBand = false;
                        object[] methodArgs = new object[] { quality, useFirstValueTypeBitrate, bitrate, complexity, useNarrowBand, useWideBand, useUltraWideBand };
                        miSpeex.Invoke(Channel, methodArgs);
                        quality = Convert.ToDecimal(methodArgs[0]);
                        useFirstValueTypeBitrate = Convert.ToBoolean(methodArgs[1]);
                        bitrate = Convert.ToString(methodArgs[2]);
                        complexity = Convert.ToInt32(methodArgs[3]);
                        useNarrowBand = Convert.ToBoolean(methodArgs[4]);
                        useWideBand = Convert.ToBoolean(methodArgs[5]);
                        useUltraWideBand = Convert.ToBoolean(methodArgs[6]);
                    }
                }



                int ab;
                if (int.TryParse(bitrate, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out ab))
                {
                    int index = cboAudioBitrate.Items.IndexOf(ab);
                    if (index >= 0)
                        cboAudioBitrate.SelectedIndex = index;
                }
            }
        }

        /// <summary>
        /// Keeps the buffer label in step with the bitrate. It does nothing unless the sender is a
        /// NumericUpDown, so DisplayCurrentVideoEncoding passes the spinner itself.
        /// </summary>
        private void numMaxBitrate_ValueChanged(object sender, EventArgs e)
        {
            var numUpDown = sender as NumericUpDown;



            if (numUpDown == null)
                return;
            if (numUpDown.Value < DefaultMinBitrate)
            {
                lblNVBuffer.Text = NotSet;
            }
            else
            {
                // A value reached by the mouse wheel is raised to the codec's minimum: 300 for the
                // hardware encoder and 200 otherwise.
                if (_numMaxBitrateValueChangedByWheel)
                {
                    decimal minBitrate = isHw ? 300 : DefaultMinBitrate;
                    if (numUpDown.Value < minBitrate)
                    {
                        numUpDown.Value = minBitrate;
                    }
                }
                _numMaxBitrateValueChangedByWheel = false;
                // The hardware encoder with GOP support saves the bitrate as the buffer, so the
                // buffer field is left alone.
                if (isHw && Utils.IsGopSupported) return;
                // With a multiplier of 2, a bitrate of 1500 gives a buffer of 3000. A multiplier
                // of 0 or less keeps the old buffer, and the hardware encoder gets 0.
                _bufferVal = !isHw && numUpDown.Value > 0
                    ? MaxBitrateToBufferSizeMultiplier > 0
                        ? numUpDown.Value * MaxBitrateToBufferSizeMultiplier
                        : _bufferVal
                    : 0;
                if (numUpDown.Value < DefaultMinBitrate)
                {
                    _bufferVal = 0;
                    lblNVBuffer.Text = NotSet;
                }
                else
                    lblNVBuffer.Text = _bufferVal.ToString();
            }
        }

        private void frmChannelProps_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Control && e.Alt && e.KeyCode == Keys.R)
            {
            }
        }

        /// <summary>
        /// A handler of OnAudioCodecChanged can cancel the change. Otherwise the format list is
        /// rebuilt with the Ex variant, and any exception from it falls back to the plain rebind.
        /// </summary>
        private void cboAudioCodec_SelectedIndexChanged(object sender, EventArgs e)
        {
            CancelEventArgs ea = new CancelEventArgs(false);
            OnAudioCodecChanged(sender, ea);
            if (ea.Cancel) return;


            object item = cboAudioCodec.SelectedItem;
            string codec;
            if (item != null)
            {
                codec = ((KeyValuePair<string, string>)item).Key;
                try
                {
                    RebindAudioFormatListEx(cboAudioFormat, codec);
                }
                catch
                {
                    RebindAudioFormatList(cboAudioFormat, codec);
                }
            }
            else
            {
                codec = string.Empty;
            }


            bool useBitrate = Regex.IsMatch(codec, "libspeexext", RegexOptions.IgnoreCase) && (Control.ModifierKeys & Keys.Shift) == Keys.Shift;


            chkSpeexVbr_CheckedChanged(null, null);

            string format = Channel.AudioFormat;
            // Picks the format closest to the saved one. The two-argument Ex method, which also
            // takes the codec, is preferred over the one-argument method. If neither exists, the
            // saved format is used unchanged.
            MethodInfo miPick = typeof(ChannelProps).GetMethod("GetClosestAacAudioFormatEx",
              BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            if (miPick != null)
            {
                format = Convert.ToString(miPick.Invoke(this, new object[] { format, codec }));
            }
            else
            {
                miPick = typeof(ChannelProps).GetMethod("GetClosestAacAudioFormat",
              BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (miPick != null)
                {
                    format = Convert.ToString(miPick.Invoke(this, new object[] { format }));
                }
            }
            int val;
            int.TryParse(format, out val);
            if (!string.IsNullOrEmpty(format))
            {
                for (int i = 0; i < cboAudioFormat.Items.Count; i++)
                {
                    try
                    {
                        var kvp = (KeyValuePair<string, string>)cboAudioFormat.Items[i];
                        if (kvp.Key.StartsWith(string.Format("{0}|", val)))
                        {
                            cboAudioFormat.SelectedIndex = i;
                            break;

                        }
                    }
                    catch
                    {
                        var kvp = (KeyValuePair<int, string>)cboAudioFormat.Items[i];
                        if (kvp.Key == val)
                        {
                            cboAudioFormat.SelectedIndex = i;
                            break;
                        }
                    }
                }
            }

            // When the codec is back to the saved one, the saved format and bitrate are selected
            // again.
            if (codec == Channel.ACodec)
                DisplayCurrentAudioEncoding();
        }

        /// <summary>
        /// Runs before the pop-up's resolution list opens. Without a license it offers one and
        /// cancels the drop-down.
        /// </summary>
        private void cboResolutions_BeforeDropdown(object sender, CancelEventArgs e)
        {
            if (!Host.HasLicense())
            {
                PromptLicenseOfferForCustomResolution();
                e.Cancel = true;
                return;
            }

            var cbo = (ComboBox)sender;
            // With the default entry (index 0) or nothing selected, a warning is shown first. The
            // pop-up's allowClose is cleared for the duration of the message box and set again
            // afterwards.
            if (cbo.SelectedIndex <= 0)
            {
                if (veconfig != null && !veconfig.IsDisposed && veconfig.Visible) veconfig.allowClose = false;
                // The codec-specific key has a space before the codec text. If it has no text, the
                // generic message key is used instead.
                var message = GetLocalizedText("msgDefaultStageResolutionWarning " + cboCodecText);
                MessageBox.Show(
                    string.IsNullOrEmpty(message)
                        ? GetLocalizedText("msgDefaultStageResolutionWarning")
                        : message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);


                var pt = cbo.PointToScreen(new Point(0, 0));
                // If the cursor has left the combo box during the message box, it is moved back to
                // the box's top-left corner before focusing it.
                bool onButton = Cursor.Position.X >= pt.X && Cursor.Position.X <= pt.X + cbo.Width
                    && (Cursor.Position.Y >= pt.Y) && (Cursor.Position.Y <= pt.Y + cbo.Height);
                if (!onButton)
                    Cursor.Position = pt;
                cbo.Focus();

                if (veconfig != null && !veconfig.IsDisposed && veconfig.Visible) veconfig.allowClose = true;
            }
            UseDefaultStageResolution = false;
        }

        /// <summary>
        /// Clearing AudioCodecs makes FillAudioCodecList rebuild the list each time it opens. The
        /// handler is detached so the refill does not count as a codec change.
        /// </summary>
        private void cboAudioCodec_BeforeDropdown(object sender, CancelEventArgs e)
        {
            AudioCodecs = null;
            cboAudioCodec.SelectedIndexChanged -= cboAudioCodec_SelectedIndexChanged;
            FillAudioCodecList(cboAudioCodec);
            cboAudioCodec.SelectedIndexChanged += cboAudioCodec_SelectedIndexChanged;
        }

        private void chkSpeexVbr_CheckedChanged(object sender, EventArgs e)
        {
            object item = cboAudioCodec.SelectedItem;
            string codec;
            if (item != null)
            {
                codec = ((KeyValuePair<string, string>)item).Key;
            }
            else
            {
                codec = string.Empty;
            }
            bool useBitrate = Regex.IsMatch(codec, "libspeexext", RegexOptions.IgnoreCase);
            if (useBitrate)
            {

            }


        }

        private void numSpeexQuality_ValueChanged(object sender, EventArgs e)
        {
            MethodInfo miSetSpeexBitrate = GetType().GetMethod("SetSpeexBitrate",
                BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new[] { typeof(int), typeof(ComboBox) }, null);
            if (miSetSpeexBitrate != null)
            {
            }
        }

        /// <summary>
        /// Bitrates under 200 become 0 so that a VBR channel passes validation. The channel is then
        /// saved so the test uses the current values. The host's TestBandwidth is invoked only if
        /// the host type has it.
        /// </summary>
        private void btnTestBW_Click(object sender, EventArgs e)
        {
            if (numMaxBitrate.Value < DefaultMinBitrate) numMaxBitrate.Value = 0;
            if (ChannelIsValid())
            {
                Save();
                var mi = Host.GetType().GetMethod("TestBandwidth", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (mi != null)
                {
                    mi.Invoke(Host, new object[] { Channel, new Action<TestBandwidthEventArgs>(TestBW_Success), new Action<TestBandwidthEventArgs>(TestBW_Failure) });
                }
            }
        }

        void TestBW_Failure(TestBandwidthEventArgs obj)
        {
        }

        void TestBW_Success(TestBandwidthEventArgs obj)
        {
        }


        /// <summary>
        /// Writes the working fields and controls into Channel, creating one from ChannelDefaults2
        /// when there is none. It sets SetChannelDefaults before the Speex parameters, gopsec, CBR
        /// and KeyInt, so those four are written after the defaults step.
        /// </summary>
        private void Save()
        {
            if (Channel == null) Channel = ChannelDefaults2.Clone();
            Channel.ServiceName = ServiceName;
            Channel.VCodec = isHw ? "libh264aver" : isQS ? Host.LibH264QSMode : DefaultCodec;
            if (numMaxBitrate.Value > 0)
            {
                // Spinner text gets a "k" suffix, so 1500 becomes "1500k". The hardware encoder
                // with GOP support saves that same value as the buffer, and otherwise the buffer
                // is written as, for example, "3000k".
                Channel.MaxBitrate = numMaxBitrate.Text + "k";
                Channel.BufferSize = isHw && Utils.IsGopSupported ? Channel.MaxBitrate : _bufferVal + "k";
            }
            else
            {
                Channel.MaxBitrate = Channel.BufferSize = "";
            }
            if (UseKbitAudioRate)
            {
                float v;
                // Parsed with the current culture. "128" is saved as "128000", and text that does
                // not parse saves "0".
                float.TryParse(cboAudioBitrate.Text, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out v);
                Channel.ABitRate = (v * KbitDiv).ToString();
            }
            else
            {
                Channel.ABitRate = cboAudioBitrate.Text;
            }

            try
            {
                var fSel = (KeyValuePair<string, string>)cboAudioFormat.SelectedItem;
                // Stores only the number before '|' from a string key, or the int key as text.
                Channel.AudioFormat = fSel.Key.Split(new[] { '|' })[0];
            }
            catch
            {
                var fSel = (KeyValuePair<int, string>)cboAudioFormat.SelectedItem;
                Channel.AudioFormat = fSel.Key.ToString();
            }


            var cSel = (KeyValuePair<string, string>)cboAudioCodec.SelectedItem;
            Channel.ACodec = cSel.Key;

            Channel.Description = txtDescription.Text;
            Channel.Link = txtLink.Text;
            Channel.FlashUserAgent = cboFlashUserAgent.Text;
            if (isQS)
            {
            }
            SplitPresetsAndCommandsFiles(_preset, Channel);
            // NotSet is matched as a regex pattern, case-insensitively. Otherwise 35 minus the
            // displayed value is stored, and a non-number counts as 10, giving 25.
            if (Regex.IsMatch(_quality, NotSet, RegexOptions.IgnoreCase))
            {
                Channel.Quality = "";
            }
            else
            {
                int q;
                if (!int.TryParse(_quality, out q))
                    q = 10;
                Channel.Quality = (35 - q).ToString();
            }

            Channel.RtmpUrl = txtRtmpUrl.Text;
            Channel.Name = txtName.Text;
            Channel.StreamName = txtStreamName.Text;
            // Only a size with both sides above 0 counts as custom.
            Channel.DontUseDefaultMixerResolution = _videoWidth > 0 && _videoHeight > 0;
            Channel.VideoHeight = _videoHeight;
            Channel.VideoWidth = _videoWidth;

            Channel.RecordStream = chkRecordStream.Checked;
            // The checkbox value is inverted: checked writes "0" (one channel), unchecked writes
            // "1".
            Channel.SetRtmpConfig("rtmp_2ch", rtmp1ch.Checked ? "0" : "1");

            SetChannelDefaults(true);

            if (Regex.IsMatch(cSel.Key, "libspeexext", RegexOptions.IgnoreCase))
            {
                MethodInfo miSpeex = Channel.GetType().GetMethod("SetSpeexParams",
                    BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new[] { typeof(decimal), typeof(bool), typeof(string), typeof(int), typeof(bool), typeof(bool), typeof(bool) }, null);
                if (miSpeex != null)
                {
                    // The selected list index is passed as the quality argument, together with a
                    // fixed complexity of 4.
                    miSpeex.Invoke(Channel, new object[] { (decimal)cboAudioBitrate.SelectedIndex, false, Channel.ABitRate, 4, false, false, false });
                }
            }
            if (isHw && Utils.IsGopSupported)
            {
                Channel.SetRtmpConfig("gopsec", !string.IsNullOrEmpty(_keyint) && !IsDefaultKeyInt ? _keyint : "");
            }

            Channel.CBR = _cbrmode;
            // An empty keyframe interval is saved as "default" as well.
            Channel.KeyInt = string.IsNullOrEmpty(_keyint) || IsDefaultKeyInt ? "default" : _keyint;

            _changed = false;


        }

        private void cboAudioBitrate_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void cboResolutions_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Repeats the buffer update for typed digits. Any modifier key ends the handler once the
        /// wheel flag is cleared, and a wheel-marked Up or Down steps the value by one Increment
        /// within the limits.
        /// </summary>
        private void numMaxBitrate_KeyUp(object sender, KeyEventArgs e)
        {
            bool numMaxBitrateValueChangedByWheel = _numMaxBitrateValueChangedByWheel;
            _numMaxBitrateValueChangedByWheel = false;
            if (e.Alt || e.Control || e.Shift) return;
            var keyValue = e.KeyValue; // Did not use e.KeyData, because the KeyValue is for the combination of the (modifier)+key'
            if (numMaxBitrateValueChangedByWheel)
                if (e.KeyCode == Keys.Up)
                {
                    decimal i = numMaxBitrate.Increment * (e.KeyCode == Keys.Prior ? SystemInformation.MouseWheelScrollLines : 1);
                    if (numMaxBitrate.Maximum >= (numMaxBitrate.Value + i))
                        numMaxBitrate.Value += i;
                }
                else if (e.KeyCode == Keys.Down)
                {
                    decimal i = numMaxBitrate.Increment * (e.KeyCode == Keys.Next ? SystemInformation.MouseWheelScrollLines : 1);
                    if (numMaxBitrate.Minimum <= (numMaxBitrate.Value - i))
                        numMaxBitrate.Value -= i;
                }


            // Key values 48 to 57 are the top-row digits and 96 to 105 the keypad digits. No other
            // key changes the buffer.
            if ((keyValue < 96 || keyValue > 105) && (keyValue < 48 || keyValue > 57)) return;
            if (isHw && Utils.IsGopSupported) return;
            _bufferVal = !isHw && numMaxBitrate.Value > 0
                ? MaxBitrateToBufferSizeMultiplier > 0
                    ? numMaxBitrate.Value * MaxBitrateToBufferSizeMultiplier
                    : _bufferVal
                : 0;
            if (numMaxBitrate.Value < DefaultMinBitrate)
            {
                _bufferVal = 0;
                lblNVBuffer.Text = NotSet;
            }
            else
                lblNVBuffer.Text = _bufferVal.ToString();
        }


        private void numMaxBitrate_MouseWheel(object sender, MouseEventArgs e)
        {
            _numMaxBitrateValueChangedByWheel = true;
        }

        /// <summary>
        /// True only for the AVerMedia entry. Its shortened display name is normalized by
        /// cboCodecText.
        /// </summary>
        private bool isHw
        {
            get { return cboCodec.Items.Count > 0 && string.Equals(cboCodecText, "AVerMedia H.264 Encoder"); }
        }

        /// <summary>
        /// Every non-null assignment forces the "rtmp_args" setting to "inline" and applies the
        /// defaults. Assigning null, as Cancel does, skips both.
        /// </summary>
        public override Channel Channel
        {
            get { return base.Channel; }
            set
            {
                base.Channel = value;

                if (value != null)
                {
                    base.Channel.SetRtmpConfig("rtmp_args", "inline");
                    SetChannelDefaults(true);
                }
            }
        }

        protected void SetChannelDefaults(bool nullIfEqualsDefault)
        {
            base.SetChannelDefaults(nullIfEqualsDefault);
            var ver = new Version(Utils.AssemblyFileVersion);
            if (ver <= new Version("1.1.1210.1601"))
            {
                var extraConfig = typeof (Channel).InvokeMember("ExtraConfig", BindingFlags.NonPublic|BindingFlags.Instance|BindingFlags.GetProperty, null, ChannelDefaults,
                    null) as IDictionary<string, string>;
                if (extraConfig != null && extraConfig.Count > 0)
                {
                    var keys = new string[extraConfig.Keys.Count];
                    extraConfig.Keys.CopyTo(keys, 0);
                    foreach (var key in keys)
                    {
                        var value = Channel.GetRtmpConfig(key);
                        if (string.IsNullOrEmpty(value))
                            Channel.SetRtmpConfig(key, extraConfig[key]);
                    }
                }
            }
        }
        bool _versionPlaced;
        /// <summary>
        /// Codec text last handled by cboCodec_SelectedIndexChanged. Leave and the settings icon
        /// rerun the handler when the text has moved on without an index change.
        /// </summary>
        string _codec;

        private void cboCodec_Leave(object sender, EventArgs e)
        {
            if (_codec != cboCodecText)
                cboCodec_SelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// Applies the limits and summary layout for the chosen codec. A licensed hardware encoder
        /// is clamped to 300 to 20000 and has no preset or quality. Without a license the selection
        /// returns to entry 0, which raises this handler again for the software codec.
        /// </summary>
        private void cboCodec_SelectedIndexChanged(object sender, EventArgs e)
        {
            _codec = cboCodecText;
            if (isHw)
            {
              
                if (Host.HasLicense())
                {
                    if (numMaxBitrate.Value < 300)
                        numMaxBitrate.Value = 300;
                    if (numMaxBitrate.Value > 20000)
                        numMaxBitrate.Value = 20000;
                    numMaxBitrate.Maximum = 20000;

                    numMaxBitrate.Minimum2 = 300;
                    _preset = NotSet;
                    _quality = NotSet;

                    if (Utils.IsGopSupported)
                    {
                        if (_gopsec < 0 && !SavedGOPIsValid)
                            _gopsec = -1;
                        if (string.IsNullOrEmpty(_keyint) && SavedGOPIsValid)
                            _keyint = _gopsec.ToString();
                    }


                }
                else
                {
                    // Licence offers appear only once the form is visible, not while OnLoad sets
                    // up the selection; the offer is made for the encoder chosen, before the
                    // selection goes back to entry 0.
                    if (isInteractive)
                    {
                        if (isHw)
                            PromptLicenseOfferForAvermedia();
                        else if (isQS)
                            PromptLicenseOffer("libh264qs", null);
                    }
                    cboCodec.SelectedIndex = 0;
                }
            }
            else
            {
                // Software and QuickSync are clamped to 200 to 14000. In CBR the floor is 200. In
                // VBR it is one step lower, 150 with the designer step of 50, which leaves room
                // for the 0 or no-limit case.
                if (numMaxBitrate.Value < DefaultMinBitrate)
                    numMaxBitrate.Value = DefaultMinBitrate;
                if (numMaxBitrate.Value > DefaultMaxBitrate)
                    numMaxBitrate.Value = DefaultMaxBitrate;
                numMaxBitrate.Maximum = DefaultMaxBitrate;

                if (Regex.IsMatch(_cbrmode, "[12]"))
                {
                    numMaxBitrate.Minimum2 = DefaultMinBitrate;
                    numMaxBitrate.Value = Math.Max(numMaxBitrate.Value, DefaultMinBitrate);
                }
                else
                {
                    numMaxBitrate.Minimum2 = DefaultMinBitrate - numMaxBitrate.Increment;
                }
                if (isQS)
                {
                    // QuickSync keeps only its commands, with '&' in front. "abc" becomes "&abc",
                    // so the preset label is empty and the extra label reads "with data".
                    _preset = Channel.CodecCommands.StartsWith("&")
                            ? Channel.CodecCommands
                            : string.IsNullOrEmpty(Channel.CodecCommands)
                                ? ""
                                : "&" + Channel.CodecCommands;
                }
                else
                {
                    _preset = CombinePresetsAndCommandsFiles(Channel);
                    var curChannel = ChannelDefaults.Clone();
                    // An empty or NotSet software preset falls back to the default channel's
                    // preset.
                    _preset = string.IsNullOrEmpty(_preset) || Regex.IsMatch(_preset, NotSet, RegexOptions.IgnoreCase) ? CombinePresetsAndCommandsFiles(curChannel) : _preset;

                }
                _quality = NotSet;
                _bufferVal = numMaxBitrate.Value * MaxBitrateToBufferSizeMultiplier;
            }

            if (numMaxBitrate.Value < DefaultMinBitrate)
            {
                _bufferVal = 0;
                lblNVBuffer.Text = NotSet;
            }
            else
                lblNVBuffer.Text = _bufferVal.ToString();

            if (_preset.IndexOf("&") > -1)
            {
                lblNVPreset.Text = _preset.Remove(_preset.IndexOf("&"));
                lblNVExtra.Text = "with data";
            }
            else
            {
                lblNVPreset.Text = _preset;
                lblNVExtra.Text = "no data";
            }
            lblNVKeyint.Text = !string.IsNullOrEmpty(_keyint) && !IsDefaultKeyInt ? _keyint : "default";
            lblNVQuality.Text = _quality;
            // The hardware encoder hides the extra, buffer, strict, quality and preset panels, and
            // PositionVESTable closes the gaps. Its mode is forced to CBR and locked.
            pnlNExtra.Visible = !isHw;
            pnlNBuffer.Visible = pnlStrictCBR.Visible = pnlNQuality.Visible = pnlNPreset.Visible = !isHw;
            PositionVESTable();

            if (isHw)
                cboMode.Text = "CBR";
            cboMode.Enabled = !isHw;

            // Every codec change resets the size to default, since the supported sizes depend on
            // the codec.
            _videoWidth = _videoHeight = 0;
            lblNVResolution.Text = "default";

            // When the new key equals the saved codec, the saved values are shown again in place
            // of the generic ones set above.
            var codec = isHw ? "libh264aver" : isQS ? Host.LibH264QSMode : DefaultCodec;
            if (codec == Channel.VCodec)
                DisplayCurrentVideoEncoding();
        }

        private void lblTestBW_Click(object sender, EventArgs e)
        {
            btnTestBW_Click(sender, e);
        }
        /// <summary>
        /// Syncs the codec first, then opens the pop-up at the click point, loaded with the summary
        /// values and the channel defaults. After the modal dialog closes, each value that differs
        /// is read back into the fields and labels, and the pop-up is disposed.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            if (_codec != cboCodecText)
                cboCodec_SelectedIndexChanged(null, null);
            var pbox = sender as PictureBox;
            var ev = e as MouseEventArgs;
            veconfig = new VideoEncodingConfig();
            veconfig.Location = pbox.PointToScreen(ev.Location);


            FillPresetList(veconfig.cboPreset);
            FillResolutionList(veconfig.cboResolution);
            veconfig.cboPreset.DrawMode = DrawMode.OwnerDrawFixed;
            veconfig.cboPreset.DrawItem += PresetComboBox_DrawItem;
            veconfig.cboPreset.DropDownClosed += PresetComboBox_DropDownClosed; 
            // 초기값 설정
            veconfig.cboResolution.SelectedIndex = GetResolutionsIndex(_videoWidth, _videoHeight);
            veconfig.cboResolution.BeforeDropdown += cboResolutions_BeforeDropdown;
            // With GOP support the pop-up's buffer starts at the bitrate times the multiplier,
            // with a maximum of 28000.
            if (Utils.IsGopSupported)
            {
                veconfig.numBuffer.Maximum = 28000;
                veconfig.numBuffer.Value = numMaxBitrate.Value * MaxBitrateToBufferSizeMultiplier;
                veconfig.numBuffer.Increment = 10;
                veconfig.numBuffer.DecimalPlaces = 0;
            }
            veconfig.codec = isHw ? "1" : "0";
            veconfig.quality = lblNVQuality.Text;
            veconfig.preset = lblNVPreset.Text;
            veconfig.buffer = lblNVBuffer.Text;
            veconfig.cbr = lblVStrictCBR.Text.Equals("ON");
            veconfig.mode = cboMode.Text;
            veconfig.keyint = lblNVKeyint.Text;

            if (!isHw && !isQS)
            {
                // Splits into at most two parts, so "veryfast&a&b" passes "a&b" as the parameters.
                var iData = _preset.Split(new[] { "&" }, 2, StringSplitOptions.RemoveEmptyEntries);
                veconfig.param = iData.Length > 1 ? iData[1] : "";
            }
            else
            {
                veconfig.param = _preset;
            }
            // The pop-up's default values come from a clone of ChannelDefaults: the buffer without
            // "k", the first x264 preset or "veryfast", and 35 minus the default quality, or "10".
            var curChannel = ChannelDefaults.Clone();
            veconfig.d_buffer = curChannel.BufferSize.Replace("k","");
            veconfig.d_preset = isHw || isQS
                ? ""
                : curChannel.X264Presets != null && curChannel.X264Presets.Length > 0
                    ? curChannel.X264Presets[0]
                    : "veryfast";
            int val;
            veconfig.d_quality = int.TryParse(curChannel.Quality, out val) ? (35 - val).ToString() : "10"; 
            if (isQS)
                veconfig.AfterPositionElements = vec_AfterPositionElements;
            veconfig.ShowDialog(this);
            if (isQS)
                veconfig.AfterPositionElements = null;
            if (!veconfig.quality.Equals(lblNVQuality.Text))
                lblNVQuality.Text = _quality = veconfig.quality;
            // Rebuilds "preset&param" for the software codec. Hardware and QuickSync keep the
            // parameters alone.
            var xpreset = string.Format("{0}{1}", isHw || isQS ? "" : veconfig.preset + "&", veconfig.param);
            if (!xpreset.Equals(_preset))
            {
                _preset = xpreset;
                lblNVPreset.Text = isHw || isQS ? "" : veconfig.preset;
                lblNVExtra.Text = string.IsNullOrEmpty(veconfig.param) ? "no data" : "with data";
            }
            // && binds tighter than ||. A software buffer change or any keyint change enters this
            // block, and each part is then checked again inside.
            if (!isHw && !veconfig.buffer.Equals(lblNVBuffer.Text) ||
                !veconfig.keyint.Equals(lblNVKeyint.Text))
            {
                decimal v;
                if (!isHw)
                {
                    // Parsed as an integer, so "3000" is read but "3000.5" fails and becomes 0.
                    decimal.TryParse(veconfig.buffer, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out v);
                    if (numMaxBitrate.Value < DefaultMinBitrate)
                    {
                        v = 0;
                        lblNVBuffer.Text = NotSet;
                    }
                    else
                        lblNVBuffer.Text = v.ToString();
                    _bufferVal = v;
                }
                // Text that is not a number resets the interval to "default". A number becomes the
                // new interval and, for the hardware encoder, also the GOP length.
                if (!veconfig.keyint.Equals(lblNVKeyint.Text))
                    if (!decimal.TryParse(veconfig.keyint, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out v))
                    {
                        if (isHw) v = 10;
                        lblNVKeyint.Text = _keyint = "default";
                    }
                    else
                    {
                        _keyint = v.ToString();
                        lblNVKeyint.Text = v.ToString();
                        if (isHw) _gopsec = v;
                    }
            }
            lblVStrictCBR.Text = (veconfig.cbr ? "ON" : "OFF");
            // The mode combo decides between VBR ("0") and CBR. For CBR, the pop-up's strict flag
            // picks "2" over "1".
            _cbrmode = cboMode.Text.Equals("vbr", StringComparison.InvariantCultureIgnoreCase) ? "0" : veconfig.cbr ? "2" : "1";
            // Index 0 or below yields 0 x 0, which shows and saves as the default size.
            GetResolutionValues(veconfig.cboResolution.SelectedIndex, out _videoWidth, out _videoHeight);
            lblNVResolution.Text = GetResolutionsText(_videoWidth, _videoHeight);
            veconfig.Dispose();
        }
        /// <summary>
        /// Runs only while the pop-up exists and is not disposed. For QuickSync it empties and
        /// disables the preset list, since that codec keeps commands only.
        /// </summary>
        void vec_AfterPositionElements()
        {
            if (veconfig == null || veconfig.IsDisposed) return;
            if (isQS)
            {
                veconfig.cboPreset.Enabled = false;
                veconfig.cboPreset.Text = "";
            }
        }
        /// <summary>
        /// Shows the strict-CBR panel only in CBR, recomputes the mode code from the strict label,
        /// and sets the bitrate floor to match. The sender check lets DisplayCurrentVideoEncoding
        /// pass the combo explicitly.
        /// </summary>
        private void cboMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            var cbo = sender as ComboBox;
            if (cbo == null) return;

            pnlStrictCBR.Visible = cbo.Text.ToLower().Equals("cbr");
            _cbrmode = cbo.Text.Equals("vbr", StringComparison.InvariantCultureIgnoreCase) ? "0" : lblVStrictCBR.Text.Equals("on", StringComparison.InvariantCultureIgnoreCase) ? "2" : "1";
            if (Regex.IsMatch(_cbrmode, "[12]"))
            {
                numMaxBitrate.Minimum2 = DefaultMinBitrate;
                numMaxBitrate.Value = Math.Max(numMaxBitrate.Value, DefaultMinBitrate);
            }
            else
            {
                numMaxBitrate.Minimum2 = DefaultMinBitrate - numMaxBitrate.Increment;
            }
            PositionVESTable();
        }
        /// <summary>
        /// Closes the gaps left by hidden panels in the summary row. With the designer widths and
        /// the hardware encoder, keyint moves from 101 to 5, the left edge of the strict panel, and
        /// resolution is widened by 277 to 345 so it reaches the settings icon. With strict CBR
        /// hidden (VBR), every later panel moves left by 56 and the extra panel grows by 56.
        /// </summary>
        void PositionVESTable()
        {
            int shiftWidth; 
            if (!pnlNPreset.Visible)
            {
                ResetVESTable();
                shiftWidth = pnlStrictCBR.Width + pnlNQuality.Width - 2;
                pnlNMaxKeyint.Left -= shiftWidth;
                shiftWidth += pnlNPreset.Width + pnlNBuffer.Width;
                pnlNResolution.Left -= shiftWidth;
                shiftWidth += pnlNExtra.Width;
                pnlNResolution.Width += shiftWidth;
            }
            else if (!pnlStrictCBR.Visible)
            {
                ResetVESTable();
                shiftWidth = pnlStrictCBR.Width - 1;
                pnlNQuality.Left -= shiftWidth;
                pnlNPreset.Left -= shiftWidth;
                pnlNMaxKeyint.Left -= shiftWidth;
                pnlNBuffer.Left -= shiftWidth;
                pnlNResolution.Left -= shiftWidth;
                pnlNExtra.Left -= shiftWidth;
                pnlNExtra.Width += shiftWidth; 
            }
            else
                ResetVESTable();

        }

        /// <summary>
        /// Restores the designer widths and chains the panels left to right, each starting one
        /// pixel inside the previous right edge so the borders overlap. In software CBR, keyint
        /// takes the quality panel's position and the extra panel grows by the quality width.
        /// </summary>
        void ResetVESTable()
        {
            pnlNExtra.Width = 64;
            pnlNMaxKeyint.Width = 90;
            pnlNResolution.Width = 68;
            pnlNQuality.Left = pnlStrictCBR.Right - 1;
            bool mode = _cbrmode!="0";
            if (mode && !isHw)
                pnlNMaxKeyint.Left = pnlStrictCBR.Right - 1;
            else
                pnlNMaxKeyint.Left = pnlNQuality.Right - 1;
            pnlNPreset.Left = pnlNMaxKeyint.Right - 1;
            pnlNBuffer.Left = pnlNPreset.Right - 1;
            pnlNResolution.Left = pnlNBuffer.Right - 1;
            pnlNExtra.Left = pnlNResolution.Right - 1;
            if (mode && !isHw) pnlNExtra.Width += pnlNQuality.Width;
        }

        private bool IsDefaultKeyInt
        {
            get { return _keyint.Equals("default", StringComparison.InvariantCultureIgnoreCase); }
        }

        /// <summary>
        /// Not a pure getter: TryParse writes the parsed value into _gopsec, or 0 on failure, even
        /// when the range check then fails. "2" is valid, while "0" and "25" are not.
        /// </summary>
        private bool SavedGOPIsValid
        {
            get
            {
                return decimal.TryParse(Channel.GetRtmpConfig("gopsec"), NumberStyles.Float,
                    NumberFormatInfo.InvariantInfo, out _gopsec) && _gopsec > 0m && _gopsec <= 20m;
            }
        }
        /// <summary>
        /// Together with the handlers below, this switches the bandwidth label's background image
        /// between the pressed, hover and normal states.
        /// </summary>
        private void lbl_MouseDown(object sender, MouseEventArgs e)
        {

            var lbl = sender as Label;
            lbl.BackgroundImage = CustomRTMP.Properties.Resources.button_bg_down;
        }

        private void lbl_MouseHover(object sender, EventArgs e)
        {
            var lbl = sender as Label;
            lbl.BackgroundImage = CustomRTMP.Properties.Resources.button_bg_hover;
        }

        private void lbl_MouseLeave(object sender, EventArgs e)
        {
            var lbl = sender as Label;
            lbl.BackgroundImage = CustomRTMP.Properties.Resources.button_bg;

        }

        private void lbl_MouseUp(object sender, MouseEventArgs e)
        {
            var lbl = sender as Label;
            lbl.BackgroundImage = CustomRTMP.Properties.Resources.button_bg_hover;
        }

        private void lbl_Leave(object sender, EventArgs e)
        {
            var lbl = sender as Label;
            lbl.BackgroundImage = CustomRTMP.Properties.Resources.button_bg;
        }

        /// <summary>
        /// The combo text is used as the regex pattern against the full AVerMedia name. The
        /// shortened entry "AVerMedia H.264" therefore matches and maps to the full name. "X.264"
        /// does not match and stays as it is.
        /// </summary>
        private string cboCodecText
        {
            get
            {
                return Regex.IsMatch("AVerMedia H.264 Encoder", cboCodec.Text) ? "AVerMedia H.264 Encoder" : cboCodec.Text;
            }
        }

        /// <summary>
        /// Clicking at 50, one step above 0, jumps to 200. Other values below 200 drop to 0, the
        /// no-limit setting.
        /// </summary>
        private void numMaxBitrate_Click(object sender, EventArgs e)
        {
            if (numMaxBitrate.Value == 50)
                numMaxBitrate.Value = DefaultMinBitrate;
            else if (numMaxBitrate.Value < DefaultMinBitrate)
                numMaxBitrate.Value = 0;
        }

        /// <summary>
        /// Index 0 is the default entry, so both entry 0 and a size not in the list show "default".
        /// </summary>
        string GetResolutionsText(int width, int height)
        {
            var resolutions = GetSupportedResolutions(cboCodecText);
            var index = resolutions.FindIndex(res => res.Width == width && res.Height == height);
            return index > 0 ? string.Format("{0} x {1}", resolutions[index].Width, resolutions[index].Height) : "default";
        }
        /// <summary>
        /// Returns -1 for a size not in the list.
        /// </summary>
        int GetResolutionsIndex(int width, int height)
        {
            return GetSupportedResolutions(cboCodecText).FindIndex(res => res.Width == width && res.Height == height);
        }

        void GetResolutionValues(int index, out int width, out int height)
        {
            if (index > 0)
            {
                var resolutions = GetSupportedResolutions(cboCodecText);
                width = resolutions[index].Width;
                height = resolutions[index].Height;
            }
            else
            {
                width = height = 0;
            }
        }

        /// <summary>
        /// A Retry answer from the host prompt leads to a Yes/No question. Yes from either one
        /// opens the purchase page with "pp=WebForm" added.
        /// </summary>
        protected void PromptLicenseOfferForCustomResolution()
        {
            var result = Host.ShowPrompt(PurchasePoint.Url, GetLocalizedText("lblLoginTitle"), "");
            if (result == DialogResult.Retry)
            {
                result = MessageBox.Show(GetLocalizedText("msgChannelResolutionLicenseOffer", "Setting channel output resolution is only available to licensed users.\r\rWould you like to purchase a license now?"), GetLocalizedText("lblLoginTitle"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            }
            if (result == DialogResult.Yes)
            {
                Utils.OpenLinkInBrowser(Utils.AddRequiredQueryStrings(ChannelProps.BuyPageUrl, new[] { "pp=WebForm" }));
            }
        }

        /// <summary>
        /// Shows audio bitrates in kbit/s. Save multiplies by KbitDiv, and the rebind divides by
        /// it.
        /// </summary>
        protected override bool UseKbitAudioRate
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// In auto-input mode, a value below 200 shows NotSet in both the spinner and the buffer
        /// label.
        /// </summary>
        private void numMaxBitrate_BeforeUpdateEditText(object sender, NumericUpDownEx.BeforeUpdateEditTextEventArgs e)
        {
            if (e.Value < DefaultMinBitrate)
            {
                if (numMaxBitrate.AutoInput)
                {
                    e.NewText = lblNVBuffer.Text = NotSet;
                }
            }
        }

        /// <summary>
        /// Math.Round rounds halves to even, so with 0 decimal places 1500.5 becomes 1500 and
        /// 1501.5 becomes 1502.
        /// </summary>
        private void numMaxBitrate_Validated(object sender, EventArgs e)
        {
            var curVal = Math.Round(numMaxBitrate.Value, numMaxBitrate.DecimalPlaces);
            if (curVal != numMaxBitrate.Value)
                numMaxBitrate.Value = curVal;
        }
        private decimal? _mixerFps;
        /// <summary>
        /// Read from the host once and cached for the lifetime of the form.
        /// </summary>
        protected decimal MixerFps
        {
            get
            {
                if (!_mixerFps.HasValue)
                    _mixerFps = Convert.ToDecimal(Host.GetProperty("framerate"));
                return _mixerFps.GetValueOrDefault();
            }
        }
        private decimal? _mixerRes;
        /// <summary>
        /// The host's "resolution" text is split as "w,h" and the product is cached, so "1280,720"
        /// gives 921600. The numbers are parsed with the current culture.
        /// </summary>
        internal decimal MixerRes
        {
            get
            {
                if (!_mixerRes.HasValue)
                {
                    var res = Host.GetProperty("resolution").Split(new[] { ',' });
                    double w = Convert.ToDouble(res[0]);
                    double h = Convert.ToDouble(res[1]);
                    _mixerRes = (decimal)(w * h);
                }
                return _mixerRes.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Detaches the designer and form handlers before the base dispose. The component container
        /// is disposed only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            cboAudioFormat.SelectedIndexChanged -= cboAudioFormat_SelectedIndexChanged;
            btnOK.Click -= btnOK_Click;
            btnCancel.Click -= btnCancel_Click;

            txtName.TextChanged -= txtName_TextChanged;
            FormClosing -= frmChannelProps_FormClosing;
            KeyUp -= frmChannelProps_KeyUp;

            cboAudioBitrate.SelectedIndexChanged -= cboAudioBitrate_SelectedIndexChanged;
            cboAudioCodec.BeforeDropdown -= cboAudioCodec_BeforeDropdown;
            numMaxBitrate.ValueChanged -= numMaxBitrate_ValueChanged;

            numMaxBitrate.BeforeUpdateEditText -= new NumericUpDownEx.BeforeUpdateEditTextHandler(numMaxBitrate_BeforeUpdateEditText);

            numMaxBitrate.Validated -= numMaxBitrate_Validated;

            txtLink.TextChanged -= txtName_TextChanged;
            txtStreamName.TextChanged -= txtName_TextChanged;
            txtRtmpUrl.TextChanged -= txtName_TextChanged;
            txtDescription.TextChanged -= txtName_TextChanged;
            txtName.TextChanged -= txtName_TextChanged;

            cboCodec.SelectedIndexChanged -= cboCodec_SelectedIndexChanged;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The spinner starts at 1000 with a step of 50, a maximum of 14000 and a
        /// Minimum2 of 150. OK is the accept button, and Cancel is the cancel button with
        /// DialogResult.Cancel. KeyPreview routes keys to the form's KeyUp first.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmChannelProps));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.grpVideoEncoding = new System.Windows.Forms.GroupBox();
            this.cboMode = new System.Windows.Forms.ComboBox();
            this.pnlNConfigure = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pnlNExtra = new System.Windows.Forms.Panel();
            this.lblNVExtra = new System.Windows.Forms.Label();
            this.lblNExtra = new System.Windows.Forms.Label();
            this.pnlNBuffer = new System.Windows.Forms.Panel();
            this.lblNBuffer2 = new System.Windows.Forms.Label();
            this.lblNVBuffer = new System.Windows.Forms.Label();
            this.lblNBuffer1 = new System.Windows.Forms.Label();
            this.pnlNResolution = new System.Windows.Forms.Panel();
            this.lblNVResolution = new System.Windows.Forms.Label();
            this.lblNResolution = new System.Windows.Forms.Label();
            this.pnlNPreset = new System.Windows.Forms.Panel();
            this.lblNVPreset = new System.Windows.Forms.Label();
            this.lblNPreset = new System.Windows.Forms.Label();
            this.pnlNMaxKeyint = new System.Windows.Forms.Panel();
            this.lblNMaxKeyint2 = new System.Windows.Forms.Label();
            this.lblNVKeyint = new System.Windows.Forms.Label();
            this.lblNMaxKeyint1 = new System.Windows.Forms.Label();
            this.pnlNQuality = new System.Windows.Forms.Panel();
            this.lblNVQuality = new System.Windows.Forms.Label();
            this.lblNQuality = new System.Windows.Forms.Label();
            this.pnlStrictCBR = new System.Windows.Forms.Panel();
            this.lblVStrictCBR = new System.Windows.Forms.Label();
            this.lblStrictCBR = new System.Windows.Forms.Label();
            this.lblQMode = new System.Windows.Forms.Label();
            this.lblVideoEncoding = new System.Windows.Forms.Label();
            this.txtBufferSize = new System.Windows.Forms.TextBox();
            this.numMaxBitrate = new QuameLix.ControlLibrary.NumericUpDownEx2();
            this.lblNMaxBitrate = new System.Windows.Forms.Label();
            this.lblNCodec = new System.Windows.Forms.Label();
            this.cboCodec = new System.Windows.Forms.ComboBox();
            this.grpAudioEncoding = new System.Windows.Forms.GroupBox();
            this.lblAudioEncoding = new System.Windows.Forms.Label();
            this.cboAudioCodec = new QuameLix.ControlLibrary.ComboBoxEx2();
            this.lblNACodec = new System.Windows.Forms.Label();
            this.cboAudioBitrate = new System.Windows.Forms.ComboBox();
            this.cboAudioFormat = new System.Windows.Forms.ComboBox();
            this.lblNAudioBitrate = new System.Windows.Forms.Label();
            this.lblNAudioFormat = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.chkRecordStream = new System.Windows.Forms.CheckBox();
            this.rtmp1ch = new System.Windows.Forms.CheckBox();
            this.grpChannel = new System.Windows.Forms.GroupBox();
            this.lblChannel = new System.Windows.Forms.Label();
            this.pnlBwTest = new System.Windows.Forms.Panel();
            this.lblTestBW = new System.Windows.Forms.Label();
            this.cboFlashUserAgent = new System.Windows.Forms.ComboBox();
            this.lblNFlashUserAgent = new System.Windows.Forms.Label();
            this.lblNStreamName = new System.Windows.Forms.Label();
            this.lblNName = new System.Windows.Forms.Label();
            this.txtName = new QuameLix.ControlLibrary.BorderlessTextField();
            this.lblNDescription = new System.Windows.Forms.Label();
            this.txtLink = new QuameLix.ControlLibrary.BorderlessTextField();
            this.txtDescription = new QuameLix.ControlLibrary.BorderlessTextField();
            this.lblNLink = new System.Windows.Forms.Label();
            this.lblNRtmpUrl = new System.Windows.Forms.Label();
            this.txtStreamName = new QuameLix.ControlLibrary.BorderlessTextField();
            this.txtRtmpUrl = new QuameLix.ControlLibrary.BorderlessTextField();
            this.lblVersion = new System.Windows.Forms.Label();
            this.pnlMainBorder = new System.Windows.Forms.Panel();
            this.grpVideoEncoding.SuspendLayout();
            this.pnlNConfigure.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.pnlNExtra.SuspendLayout();
            this.pnlNBuffer.SuspendLayout();
            this.pnlNResolution.SuspendLayout();
            this.pnlNPreset.SuspendLayout();
            this.pnlNMaxKeyint.SuspendLayout();
            this.pnlNQuality.SuspendLayout();
            this.pnlStrictCBR.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxBitrate)).BeginInit();
            this.grpAudioEncoding.SuspendLayout();
            this.grpChannel.SuspendLayout();
            this.pnlBwTest.SuspendLayout();
            this.pnlMainBorder.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.ForeColor = System.Drawing.Color.White;
            this.btnCancel.Location = new System.Drawing.Point(402, 363);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 17;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnOK.ForeColor = System.Drawing.Color.White;
            this.btnOK.Location = new System.Drawing.Point(321, 363);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 16;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // grpVideoEncoding
            // 
            this.grpVideoEncoding.Controls.Add(this.cboMode);
            this.grpVideoEncoding.Controls.Add(this.pnlNConfigure);
            this.grpVideoEncoding.Controls.Add(this.pnlNExtra);
            this.grpVideoEncoding.Controls.Add(this.pnlNBuffer);
            this.grpVideoEncoding.Controls.Add(this.pnlNResolution);
            this.grpVideoEncoding.Controls.Add(this.pnlNPreset);
            this.grpVideoEncoding.Controls.Add(this.pnlNMaxKeyint);
            this.grpVideoEncoding.Controls.Add(this.pnlNQuality);
            this.grpVideoEncoding.Controls.Add(this.pnlStrictCBR);
            this.grpVideoEncoding.Controls.Add(this.lblQMode);
            this.grpVideoEncoding.Controls.Add(this.lblVideoEncoding);
            this.grpVideoEncoding.Controls.Add(this.txtBufferSize);
            this.grpVideoEncoding.Controls.Add(this.numMaxBitrate);
            this.grpVideoEncoding.Controls.Add(this.lblNMaxBitrate);
            this.grpVideoEncoding.Controls.Add(this.lblNCodec);
            this.grpVideoEncoding.Controls.Add(this.cboCodec);
            this.grpVideoEncoding.ForeColor = System.Drawing.Color.White;
            this.grpVideoEncoding.Location = new System.Drawing.Point(2, 168);
            this.grpVideoEncoding.Name = "grpVideoEncoding";
            this.grpVideoEncoding.Size = new System.Drawing.Size(463, 78);
            this.grpVideoEncoding.TabIndex = 1;
            this.grpVideoEncoding.TabStop = false;
            this.grpVideoEncoding.Text = "Video Encoding";
            // 
            // cboMode
            // 
            this.cboMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cboMode.FormattingEnabled = true;
            this.cboMode.Items.AddRange(new object[] {
            "CBR",
            "VBR"});
            this.cboMode.Location = new System.Drawing.Point(370, 19);
            this.cboMode.Name = "cboMode";
            this.cboMode.Size = new System.Drawing.Size(89, 21);
            this.cboMode.TabIndex = 10;
            this.cboMode.SelectedIndexChanged += new System.EventHandler(this.cboMode_SelectedIndexChanged);
            // 
            // pnlNConfigure
            // 
            this.pnlNConfigure.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlNConfigure.Controls.Add(this.pictureBox1);
            this.pnlNConfigure.Location = new System.Drawing.Point(435, 42);
            this.pnlNConfigure.Name = "pnlNConfigure";
            this.pnlNConfigure.Size = new System.Drawing.Size(24, 29);
            this.pnlNConfigure.TabIndex = 36;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Image = global::CustomRTMP.Properties.Resources.icon_settings;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(22, 27);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // pnlNExtra
            // 
            this.pnlNExtra.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlNExtra.Controls.Add(this.lblNVExtra);
            this.pnlNExtra.Controls.Add(this.lblNExtra);
            this.pnlNExtra.Location = new System.Drawing.Point(372, 42);
            this.pnlNExtra.Name = "pnlNExtra";
            this.pnlNExtra.Size = new System.Drawing.Size(64, 29);
            this.pnlNExtra.TabIndex = 34;
            // 
            // lblNVExtra
            // 
            this.lblNVExtra.AutoSize = true;
            this.lblNVExtra.Location = new System.Drawing.Point(0, 13);
            this.lblNVExtra.Name = "lblNVExtra";
            this.lblNVExtra.Size = new System.Drawing.Size(50, 13);
            this.lblNVExtra.TabIndex = 1;
            this.lblNVExtra.Text = "with data";
            // 
            // lblNExtra
            // 
            this.lblNExtra.AutoSize = true;
            this.lblNExtra.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(118)))), ((int)(((byte)(118)))), ((int)(((byte)(118)))));
            this.lblNExtra.Location = new System.Drawing.Point(0, 1);
            this.lblNExtra.Name = "lblNExtra";
            this.lblNExtra.Size = new System.Drawing.Size(64, 13);
            this.lblNExtra.TabIndex = 0;
            this.lblNExtra.Text = "Extra Param";
            // 
            // pnlNBuffer
            // 
            this.pnlNBuffer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlNBuffer.Controls.Add(this.lblNBuffer2);
            this.pnlNBuffer.Controls.Add(this.lblNVBuffer);
            this.pnlNBuffer.Controls.Add(this.lblNBuffer1);
            this.pnlNBuffer.Location = new System.Drawing.Point(241, 42);
            this.pnlNBuffer.Name = "pnlNBuffer";
            this.pnlNBuffer.Size = new System.Drawing.Size(65, 29);
            this.pnlNBuffer.TabIndex = 33;
            // 
            // lblNBuffer2
            // 
            this.lblNBuffer2.AutoSize = true;
            this.lblNBuffer2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(118)))), ((int)(((byte)(118)))), ((int)(((byte)(118)))));
            this.lblNBuffer2.Location = new System.Drawing.Point(0, 13);
            this.lblNBuffer2.Name = "lblNBuffer2";
            this.lblNBuffer2.Size = new System.Drawing.Size(30, 13);
            this.lblNBuffer2.TabIndex = 2;
            this.lblNBuffer2.Text = "(kbit)";
            // 
            // lblNVBuffer
            // 
            this.lblNVBuffer.AutoSize = true;
            this.lblNVBuffer.Location = new System.Drawing.Point(26, 13);
            this.lblNVBuffer.Name = "lblNVBuffer";
            this.lblNVBuffer.Size = new System.Drawing.Size(37, 13);
            this.lblNVBuffer.TabIndex = 1;
            this.lblNVBuffer.Text = "88888";
            // 
            // lblNBuffer1
            // 
            this.lblNBuffer1.AutoSize = true;
            this.lblNBuffer1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(118)))), ((int)(((byte)(118)))), ((int)(((byte)(118)))));
            this.lblNBuffer1.Location = new System.Drawing.Point(0, 1);
            this.lblNBuffer1.Name = "lblNBuffer1";
            this.lblNBuffer1.Size = new System.Drawing.Size(59, 13);
            this.lblNBuffer1.TabIndex = 0;
            this.lblNBuffer1.Text = "VBV Buffer";
            // 
            // pnlNResolution
            // 
            this.pnlNResolution.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlNResolution.Controls.Add(this.lblNVResolution);
            this.pnlNResolution.Controls.Add(this.lblNResolution);
            this.pnlNResolution.Location = new System.Drawing.Point(305, 42);
            this.pnlNResolution.Name = "pnlNResolution";
            this.pnlNResolution.Size = new System.Drawing.Size(68, 29);
            this.pnlNResolution.TabIndex = 38;
            // 
            // lblNVResolution
            // 
            this.lblNVResolution.AutoSize = true;
            this.lblNVResolution.Location = new System.Drawing.Point(0, 13);
            this.lblNVResolution.Name = "lblNVResolution";
            this.lblNVResolution.Size = new System.Drawing.Size(66, 13);
            this.lblNVResolution.TabIndex = 1;
            this.lblNVResolution.Text = "1920 x 1080";
            // 
            // lblNResolution
            // 
            this.lblNResolution.AutoSize = true;
            this.lblNResolution.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(118)))), ((int)(((byte)(118)))), ((int)(((byte)(118)))));
            this.lblNResolution.Location = new System.Drawing.Point(0, 1);
            this.lblNResolution.Name = "lblNResolution";
            this.lblNResolution.Size = new System.Drawing.Size(57, 13);
            this.lblNResolution.TabIndex = 0;
            this.lblNResolution.Text = "Video Size";
            // 
            // pnlNPreset
            // 
            this.pnlNPreset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlNPreset.Controls.Add(this.lblNVPreset);
            this.pnlNPreset.Controls.Add(this.lblNPreset);
            this.pnlNPreset.Location = new System.Drawing.Point(190, 42);
            this.pnlNPreset.Name = "pnlNPreset";
            this.pnlNPreset.Size = new System.Drawing.Size(52, 29);
            this.pnlNPreset.TabIndex = 32;
            // 
            // lblNVPreset
            // 
            this.lblNVPreset.AutoSize = true;
            this.lblNVPreset.ForeColor = System.Drawing.Color.White;
            this.lblNVPreset.Location = new System.Drawing.Point(1, 13);
            this.lblNVPreset.Name = "lblNVPreset";
            this.lblNVPreset.Size = new System.Drawing.Size(50, 13);
            this.lblNVPreset.TabIndex = 1;
            this.lblNVPreset.Text = "superfast";
            // 
            // lblNPreset
            // 
            this.lblNPreset.AutoSize = true;
            this.lblNPreset.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(118)))), ((int)(((byte)(118)))), ((int)(((byte)(118)))));
            this.lblNPreset.Location = new System.Drawing.Point(0, 1);
            this.lblNPreset.Name = "lblNPreset";
            this.lblNPreset.Size = new System.Drawing.Size(37, 13);
            this.lblNPreset.TabIndex = 0;
            this.lblNPreset.Text = "Preset";
            // 
            // pnlNMaxKeyint
            // 
            this.pnlNMaxKeyint.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlNMaxKeyint.Controls.Add(this.lblNMaxKeyint2);
            this.pnlNMaxKeyint.Controls.Add(this.lblNVKeyint);
            this.pnlNMaxKeyint.Controls.Add(this.lblNMaxKeyint1);
            this.pnlNMaxKeyint.Location = new System.Drawing.Point(101, 42);
            this.pnlNMaxKeyint.Name = "pnlNMaxKeyint";
            this.pnlNMaxKeyint.Size = new System.Drawing.Size(90, 29);
            this.pnlNMaxKeyint.TabIndex = 31;
            // 
            // lblNMaxKeyint2
            // 
            this.lblNMaxKeyint2.AutoSize = true;
            this.lblNMaxKeyint2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(118)))), ((int)(((byte)(118)))), ((int)(((byte)(118)))));
            this.lblNMaxKeyint2.Location = new System.Drawing.Point(0, 13);
            this.lblNMaxKeyint2.Name = "lblNMaxKeyint2";
            this.lblNMaxKeyint2.Size = new System.Drawing.Size(35, 13);
            this.lblNMaxKeyint2.TabIndex = 2;
            this.lblNMaxKeyint2.Text = "(secs)";
            // 
            // lblNVKeyint
            // 
            this.lblNVKeyint.AutoSize = true;
            this.lblNVKeyint.Location = new System.Drawing.Point(32, 13);
            this.lblNVKeyint.Name = "lblNVKeyint";
            this.lblNVKeyint.Size = new System.Drawing.Size(19, 13);
            this.lblNVKeyint.TabIndex = 1;
            this.lblNVKeyint.Text = "10";
            // 
            // lblNMaxKeyint1
            // 
            this.lblNMaxKeyint1.AutoSize = true;
            this.lblNMaxKeyint1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(118)))), ((int)(((byte)(118)))), ((int)(((byte)(118)))));
            this.lblNMaxKeyint1.Location = new System.Drawing.Point(0, 1);
            this.lblNMaxKeyint1.Name = "lblNMaxKeyint1";
            this.lblNMaxKeyint1.Size = new System.Drawing.Size(89, 13);
            this.lblNMaxKeyint1.TabIndex = 0;
            this.lblNMaxKeyint1.Text = "Keyframe Interval";
            // 
            // pnlNQuality
            // 
            this.pnlNQuality.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlNQuality.Controls.Add(this.lblNVQuality);
            this.pnlNQuality.Controls.Add(this.lblNQuality);
            this.pnlNQuality.Location = new System.Drawing.Point(61, 42);
            this.pnlNQuality.Name = "pnlNQuality";
            this.pnlNQuality.Size = new System.Drawing.Size(41, 29);
            this.pnlNQuality.TabIndex = 30;
            // 
            // lblNVQuality
            // 
            this.lblNVQuality.AutoSize = true;
            this.lblNVQuality.Location = new System.Drawing.Point(0, 13);
            this.lblNVQuality.Name = "lblNVQuality";
            this.lblNVQuality.Size = new System.Drawing.Size(19, 13);
            this.lblNVQuality.TabIndex = 1;
            this.lblNVQuality.Text = "10";
            // 
            // lblNQuality
            // 
            this.lblNQuality.AutoSize = true;
            this.lblNQuality.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(118)))), ((int)(((byte)(118)))), ((int)(((byte)(118)))));
            this.lblNQuality.Location = new System.Drawing.Point(0, 1);
            this.lblNQuality.Name = "lblNQuality";
            this.lblNQuality.Size = new System.Drawing.Size(39, 13);
            this.lblNQuality.TabIndex = 0;
            this.lblNQuality.Text = "Quality";
            // 
            // pnlStrictCBR
            // 
            this.pnlStrictCBR.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlStrictCBR.Controls.Add(this.lblVStrictCBR);
            this.pnlStrictCBR.Controls.Add(this.lblStrictCBR);
            this.pnlStrictCBR.Location = new System.Drawing.Point(5, 42);
            this.pnlStrictCBR.Name = "pnlStrictCBR";
            this.pnlStrictCBR.Size = new System.Drawing.Size(57, 29);
            this.pnlStrictCBR.TabIndex = 29;
            // 
            // lblVStrictCBR
            // 
            this.lblVStrictCBR.AutoSize = true;
            this.lblVStrictCBR.Location = new System.Drawing.Point(1, 13);
            this.lblVStrictCBR.Name = "lblVStrictCBR";
            this.lblVStrictCBR.Size = new System.Drawing.Size(23, 13);
            this.lblVStrictCBR.TabIndex = 1;
            this.lblVStrictCBR.Text = "ON";
            // 
            // lblStrictCBR
            // 
            this.lblStrictCBR.AutoSize = true;
            this.lblStrictCBR.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(118)))), ((int)(((byte)(118)))), ((int)(((byte)(118)))));
            this.lblStrictCBR.Location = new System.Drawing.Point(0, 1);
            this.lblStrictCBR.Name = "lblStrictCBR";
            this.lblStrictCBR.Size = new System.Drawing.Size(56, 13);
            this.lblStrictCBR.TabIndex = 0;
            this.lblStrictCBR.Text = "Strict CBR";
            // 
            // lblQMode
            // 
            this.lblQMode.BackColor = System.Drawing.Color.Black;
            this.lblQMode.Location = new System.Drawing.Point(322, 19);
            this.lblQMode.Name = "lblQMode";
            this.lblQMode.Size = new System.Drawing.Size(48, 21);
            this.lblQMode.TabIndex = 28;
            this.lblQMode.Text = "Mode";
            this.lblQMode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblVideoEncoding
            // 
            this.lblVideoEncoding.AutoSize = true;
            this.lblVideoEncoding.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(169)))), ((int)(((byte)(169)))));
            this.lblVideoEncoding.Location = new System.Drawing.Point(6, 0);
            this.lblVideoEncoding.Name = "lblVideoEncoding";
            this.lblVideoEncoding.Size = new System.Drawing.Size(82, 13);
            this.lblVideoEncoding.TabIndex = 23;
            this.lblVideoEncoding.Text = "Video Encoding";
            // 
            // txtBufferSize
            // 
            this.txtBufferSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBufferSize.Enabled = false;
            this.txtBufferSize.Location = new System.Drawing.Point(499, 89);
            this.txtBufferSize.Name = "txtBufferSize";
            this.txtBufferSize.Size = new System.Drawing.Size(75, 20);
            this.txtBufferSize.TabIndex = 27;
            this.txtBufferSize.TabStop = false;
            this.txtBufferSize.Text = "Not Set";
            this.txtBufferSize.Visible = false;
            // 
            // numMaxBitrate
            // 
            this.numMaxBitrate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numMaxBitrate.Increment = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.numMaxBitrate.Location = new System.Drawing.Point(247, 19);
            this.numMaxBitrate.Maximum = new decimal(new int[] {
            14000,
            0,
            0,
            0});
            this.numMaxBitrate.Minimum2 = new decimal(new int[] {
            150,
            0,
            0,
            0});
            this.numMaxBitrate.Name = "numMaxBitrate";
            this.numMaxBitrate.Size = new System.Drawing.Size(72, 20);
            this.numMaxBitrate.TabIndex = 8;
            this.numMaxBitrate.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numMaxBitrate.ValueChanged += new System.EventHandler(this.numMaxBitrate_ValueChanged);
            this.numMaxBitrate.Validated += new System.EventHandler(this.numMaxBitrate_Validated);
            this.numMaxBitrate.BeforeUpdateEditText += new QuameLix.ControlLibrary.NumericUpDownEx.BeforeUpdateEditTextHandler(this.numMaxBitrate_BeforeUpdateEditText);
            // 
            // lblNMaxBitrate
            // 
            this.lblNMaxBitrate.BackColor = System.Drawing.Color.Black;
            this.lblNMaxBitrate.Location = new System.Drawing.Point(172, 19);
            this.lblNMaxBitrate.Name = "lblNMaxBitrate";
            this.lblNMaxBitrate.Size = new System.Drawing.Size(75, 21);
            this.lblNMaxBitrate.TabIndex = 6;
            this.lblNMaxBitrate.Text = "Bitrate (kbps)";
            this.lblNMaxBitrate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNCodec
            // 
            this.lblNCodec.BackColor = System.Drawing.Color.Black;
            this.lblNCodec.Location = new System.Drawing.Point(5, 19);
            this.lblNCodec.Name = "lblNCodec";
            this.lblNCodec.Size = new System.Drawing.Size(48, 21);
            this.lblNCodec.TabIndex = 2;
            this.lblNCodec.Text = "Codec";
            this.lblNCodec.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cboCodec
            // 
            this.cboCodec.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCodec.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cboCodec.FormattingEnabled = true;
            this.cboCodec.Location = new System.Drawing.Point(53, 19);
            this.cboCodec.Name = "cboCodec";
            this.cboCodec.Size = new System.Drawing.Size(116, 21);
            this.cboCodec.TabIndex = 9;
            this.cboCodec.SelectedIndexChanged += new System.EventHandler(this.cboCodec_SelectedIndexChanged);
            // 
            // grpAudioEncoding
            // 
            this.grpAudioEncoding.Controls.Add(this.lblAudioEncoding);
            this.grpAudioEncoding.Controls.Add(this.cboAudioCodec);
            this.grpAudioEncoding.Controls.Add(this.lblNACodec);
            this.grpAudioEncoding.Controls.Add(this.cboAudioBitrate);
            this.grpAudioEncoding.Controls.Add(this.cboAudioFormat);
            this.grpAudioEncoding.Controls.Add(this.lblNAudioBitrate);
            this.grpAudioEncoding.Controls.Add(this.lblNAudioFormat);
            this.grpAudioEncoding.ForeColor = System.Drawing.Color.White;
            this.grpAudioEncoding.Location = new System.Drawing.Point(2, 251);
            this.grpAudioEncoding.Name = "grpAudioEncoding";
            this.grpAudioEncoding.Size = new System.Drawing.Size(462, 47);
            this.grpAudioEncoding.TabIndex = 2;
            this.grpAudioEncoding.TabStop = false;
            this.grpAudioEncoding.Text = "Audio Encoding";
            // 
            // lblAudioEncoding
            // 
            this.lblAudioEncoding.AutoSize = true;
            this.lblAudioEncoding.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(169)))), ((int)(((byte)(169)))));
            this.lblAudioEncoding.Location = new System.Drawing.Point(6, 0);
            this.lblAudioEncoding.Name = "lblAudioEncoding";
            this.lblAudioEncoding.Size = new System.Drawing.Size(82, 13);
            this.lblAudioEncoding.TabIndex = 22;
            this.lblAudioEncoding.Text = "Audio Encoding";
            // 
            // cboAudioCodec
            // 
            this.cboAudioCodec.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAudioCodec.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cboAudioCodec.FormattingEnabled = true;
            this.cboAudioCodec.IsDroppedDown = false;
            this.cboAudioCodec.Location = new System.Drawing.Point(53, 19);
            this.cboAudioCodec.Name = "cboAudioCodec";
            this.cboAudioCodec.Size = new System.Drawing.Size(89, 21);
            this.cboAudioCodec.TabIndex = 12;
            this.cboAudioCodec.BeforeDropdown += new QuameLix.ControlLibrary.ComboBoxEx2.BeforeDropdownEventHandler(this.cboAudioCodec_BeforeDropdown);
            // 
            // lblNACodec
            // 
            this.lblNACodec.BackColor = System.Drawing.Color.Black;
            this.lblNACodec.Location = new System.Drawing.Point(5, 19);
            this.lblNACodec.Name = "lblNACodec";
            this.lblNACodec.Size = new System.Drawing.Size(48, 21);
            this.lblNACodec.TabIndex = 2;
            this.lblNACodec.Text = "Codec";
            this.lblNACodec.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cboAudioBitrate
            // 
            this.cboAudioBitrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAudioBitrate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cboAudioBitrate.FormattingEnabled = true;
            this.cboAudioBitrate.Location = new System.Drawing.Point(220, 19);
            this.cboAudioBitrate.Name = "cboAudioBitrate";
            this.cboAudioBitrate.Size = new System.Drawing.Size(74, 21);
            this.cboAudioBitrate.TabIndex = 11;
            this.cboAudioBitrate.SelectedIndexChanged += new System.EventHandler(this.cboAudioBitrate_SelectedIndexChanged);
            // 
            // cboAudioFormat
            // 
            this.cboAudioFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAudioFormat.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cboAudioFormat.FormattingEnabled = true;
            this.cboAudioFormat.Location = new System.Drawing.Point(345, 19);
            this.cboAudioFormat.Name = "cboAudioFormat";
            this.cboAudioFormat.Size = new System.Drawing.Size(113, 21);
            this.cboAudioFormat.TabIndex = 13;
            this.cboAudioFormat.SelectedIndexChanged += new System.EventHandler(this.cboAudioFormat_SelectedIndexChanged);
            // 
            // lblNAudioBitrate
            // 
            this.lblNAudioBitrate.BackColor = System.Drawing.Color.Black;
            this.lblNAudioBitrate.Location = new System.Drawing.Point(145, 19);
            this.lblNAudioBitrate.Name = "lblNAudioBitrate";
            this.lblNAudioBitrate.Size = new System.Drawing.Size(75, 21);
            this.lblNAudioBitrate.TabIndex = 4;
            this.lblNAudioBitrate.Text = "Bitrate (kbps)";
            this.lblNAudioBitrate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNAudioFormat
            // 
            this.lblNAudioFormat.BackColor = System.Drawing.Color.Black;
            this.lblNAudioFormat.Location = new System.Drawing.Point(297, 19);
            this.lblNAudioFormat.Name = "lblNAudioFormat";
            this.lblNAudioFormat.Size = new System.Drawing.Size(48, 21);
            this.lblNAudioFormat.TabIndex = 0;
            this.lblNAudioFormat.Text = "Format";
            this.lblNAudioFormat.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // chkRecordStream
            // 
            this.chkRecordStream.AutoSize = true;
            this.chkRecordStream.Location = new System.Drawing.Point(12, 315);
            this.chkRecordStream.Name = "chkRecordStream";
            this.chkRecordStream.Size = new System.Drawing.Size(171, 17);
            this.chkRecordStream.TabIndex = 14;
            this.chkRecordStream.Text = "Automatically record broadcast";
            this.chkRecordStream.UseVisualStyleBackColor = true;
            // 
            // rtmp1ch
            // 
            this.rtmp1ch.AutoSize = true;
            this.rtmp1ch.Location = new System.Drawing.Point(12, 338);
            this.rtmp1ch.Name = "rtmp1ch";
            this.rtmp1ch.Size = new System.Drawing.Size(259, 17);
            this.rtmp1ch.TabIndex = 15;
            this.rtmp1ch.Text = "Interleave audio and video in one RTMP channel";
            this.rtmp1ch.UseVisualStyleBackColor = true;
            // 
            // grpChannel
            // 
            this.grpChannel.Controls.Add(this.lblChannel);
            this.grpChannel.Controls.Add(this.pnlBwTest);
            this.grpChannel.Controls.Add(this.cboFlashUserAgent);
            this.grpChannel.Controls.Add(this.lblNFlashUserAgent);
            this.grpChannel.Controls.Add(this.lblNStreamName);
            this.grpChannel.Controls.Add(this.lblNName);
            this.grpChannel.Controls.Add(this.txtName);
            this.grpChannel.Controls.Add(this.lblNDescription);
            this.grpChannel.Controls.Add(this.txtLink);
            this.grpChannel.Controls.Add(this.txtDescription);
            this.grpChannel.Controls.Add(this.lblNLink);
            this.grpChannel.Controls.Add(this.lblNRtmpUrl);
            this.grpChannel.Controls.Add(this.txtStreamName);
            this.grpChannel.Controls.Add(this.txtRtmpUrl);
            this.grpChannel.ForeColor = System.Drawing.Color.White;
            this.grpChannel.Location = new System.Drawing.Point(12, 12);
            this.grpChannel.Name = "grpChannel";
            this.grpChannel.Size = new System.Drawing.Size(463, 160);
            this.grpChannel.TabIndex = 0;
            this.grpChannel.TabStop = false;
            this.grpChannel.Text = "Channel";
            // 
            // lblChannel
            // 
            this.lblChannel.AutoSize = true;
            this.lblChannel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(169)))), ((int)(((byte)(169)))));
            this.lblChannel.Location = new System.Drawing.Point(7, 0);
            this.lblChannel.Name = "lblChannel";
            this.lblChannel.Size = new System.Drawing.Size(46, 13);
            this.lblChannel.TabIndex = 28;
            this.lblChannel.Text = "Channel";
            // 
            // pnlBwTest
            // 
            this.pnlBwTest.BackColor = System.Drawing.Color.Transparent;
            this.pnlBwTest.BackgroundImage = global::CustomRTMP.Properties.Resources.button_bg;
            this.pnlBwTest.Controls.Add(this.lblTestBW);
            this.pnlBwTest.Location = new System.Drawing.Point(368, 86);
            this.pnlBwTest.Margin = new System.Windows.Forms.Padding(0);
            this.pnlBwTest.Name = "pnlBwTest";
            this.pnlBwTest.Size = new System.Drawing.Size(91, 21);
            this.pnlBwTest.TabIndex = 12;
            // 
            // lblTestBW
            // 
            this.lblTestBW.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTestBW.Location = new System.Drawing.Point(0, 0);
            this.lblTestBW.Name = "lblTestBW";
            this.lblTestBW.Size = new System.Drawing.Size(91, 21);
            this.lblTestBW.TabIndex = 5;
            this.lblTestBW.Text = "Test bandwidth";
            this.lblTestBW.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblTestBW.MouseLeave += new System.EventHandler(this.lbl_MouseLeave);
            this.lblTestBW.Click += new System.EventHandler(this.lblTestBW_Click);
            this.lblTestBW.Leave += new System.EventHandler(this.lbl_Leave);
            this.lblTestBW.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbl_MouseDown);
            this.lblTestBW.MouseHover += new System.EventHandler(this.lbl_MouseHover);
            this.lblTestBW.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lbl_MouseUp);
            // 
            // cboFlashUserAgent
            // 
            this.cboFlashUserAgent.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cboFlashUserAgent.FormattingEnabled = true;
            this.cboFlashUserAgent.Items.AddRange(new object[] {
            "QuameLix/?",
            "FME/2.5",
            "FMLE/3.0"});
            this.cboFlashUserAgent.Location = new System.Drawing.Point(87, 132);
            this.cboFlashUserAgent.Name = "cboFlashUserAgent";
            this.cboFlashUserAgent.Size = new System.Drawing.Size(372, 21);
            this.cboFlashUserAgent.TabIndex = 7;
            // 
            // lblNFlashUserAgent
            // 
            this.lblNFlashUserAgent.BackColor = System.Drawing.Color.Black;
            this.lblNFlashUserAgent.Location = new System.Drawing.Point(5, 132);
            this.lblNFlashUserAgent.Name = "lblNFlashUserAgent";
            this.lblNFlashUserAgent.Size = new System.Drawing.Size(82, 21);
            this.lblNFlashUserAgent.TabIndex = 10;
            this.lblNFlashUserAgent.Text = "User Agent";
            this.lblNFlashUserAgent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblNStreamName
            // 
            this.lblNStreamName.BackColor = System.Drawing.Color.Black;
            this.lblNStreamName.Location = new System.Drawing.Point(5, 86);
            this.lblNStreamName.Name = "lblNStreamName";
            this.lblNStreamName.Size = new System.Drawing.Size(82, 20);
            this.lblNStreamName.TabIndex = 6;
            this.lblNStreamName.Text = "Stream Name";
            this.lblNStreamName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblNName
            // 
            this.lblNName.BackColor = System.Drawing.Color.Black;
            this.lblNName.Location = new System.Drawing.Point(5, 17);
            this.lblNName.Name = "lblNName";
            this.lblNName.Size = new System.Drawing.Size(82, 20);
            this.lblNName.TabIndex = 0;
            this.lblNName.Text = "Name";
            this.lblNName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtName
            // 
            this.txtName.BackColor = System.Drawing.SystemColors.Window;
            this.txtName.Location = new System.Drawing.Point(87, 17);
            this.txtName.MinimumSize = new System.Drawing.Size(0, 20);
            this.txtName.Name = "txtName";
            this.txtName.PasswordChar = '\0';
            this.txtName.ReadOnly = false;
            this.txtName.Size = new System.Drawing.Size(372, 20);
            this.txtName.TabIndex = 1;
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // lblNDescription
            // 
            this.lblNDescription.BackColor = System.Drawing.Color.Black;
            this.lblNDescription.Location = new System.Drawing.Point(5, 40);
            this.lblNDescription.Name = "lblNDescription";
            this.lblNDescription.Size = new System.Drawing.Size(82, 20);
            this.lblNDescription.TabIndex = 2;
            this.lblNDescription.Text = "Description";
            this.lblNDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtLink
            // 
            this.txtLink.BackColor = System.Drawing.SystemColors.Window;
            this.txtLink.Location = new System.Drawing.Point(87, 109);
            this.txtLink.Name = "txtLink";
            this.txtLink.PasswordChar = '\0';
            this.txtLink.ReadOnly = false;
            this.txtLink.Size = new System.Drawing.Size(372, 20);
            this.txtLink.TabIndex = 6;
            this.txtLink.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // txtDescription
            // 
            this.txtDescription.BackColor = System.Drawing.SystemColors.Window;
            this.txtDescription.Location = new System.Drawing.Point(87, 40);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.PasswordChar = '\0';
            this.txtDescription.ReadOnly = false;
            this.txtDescription.Size = new System.Drawing.Size(372, 20);
            this.txtDescription.TabIndex = 2;
            this.txtDescription.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // lblNLink
            // 
            this.lblNLink.BackColor = System.Drawing.Color.Black;
            this.lblNLink.Location = new System.Drawing.Point(5, 109);
            this.lblNLink.Name = "lblNLink";
            this.lblNLink.Size = new System.Drawing.Size(82, 20);
            this.lblNLink.TabIndex = 8;
            this.lblNLink.Text = "Share Link";
            this.lblNLink.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblNRtmpUrl
            // 
            this.lblNRtmpUrl.BackColor = System.Drawing.Color.Black;
            this.lblNRtmpUrl.Location = new System.Drawing.Point(5, 63);
            this.lblNRtmpUrl.Name = "lblNRtmpUrl";
            this.lblNRtmpUrl.Size = new System.Drawing.Size(82, 20);
            this.lblNRtmpUrl.TabIndex = 4;
            this.lblNRtmpUrl.Text = "RTMP URL";
            this.lblNRtmpUrl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtStreamName
            // 
            this.txtStreamName.BackColor = System.Drawing.SystemColors.Window;
            this.txtStreamName.Location = new System.Drawing.Point(87, 86);
            this.txtStreamName.Name = "txtStreamName";
            this.txtStreamName.PasswordChar = '\0';
            this.txtStreamName.ReadOnly = false;
            this.txtStreamName.Size = new System.Drawing.Size(278, 20);
            this.txtStreamName.TabIndex = 4;
            this.txtStreamName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // txtRtmpUrl
            // 
            this.txtRtmpUrl.BackColor = System.Drawing.SystemColors.Window;
            this.txtRtmpUrl.Location = new System.Drawing.Point(87, 63);
            this.txtRtmpUrl.Name = "txtRtmpUrl";
            this.txtRtmpUrl.PasswordChar = '\0';
            this.txtRtmpUrl.ReadOnly = false;
            this.txtRtmpUrl.Size = new System.Drawing.Size(372, 20);
            this.txtRtmpUrl.TabIndex = 3;
            this.txtRtmpUrl.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // lblVersion
            // 
            this.lblVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right)));
            this.lblVersion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(169)))), ((int)(((byte)(169)))));
            this.lblVersion.Location = new System.Drawing.Point(365, 315);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(115, 13);
            this.lblVersion.TabIndex = 29;
            this.lblVersion.Text = "v. 1.0.0.0";
            this.lblVersion.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // pnlMainBorder
            // 
            this.pnlMainBorder.BackColor = System.Drawing.Color.Transparent;
            this.pnlMainBorder.Controls.Add(this.grpVideoEncoding);
            this.pnlMainBorder.Controls.Add(this.grpAudioEncoding);
            this.pnlMainBorder.Location = new System.Drawing.Point(10, 8);
            this.pnlMainBorder.Name = "pnlMainBorder";
            this.pnlMainBorder.Size = new System.Drawing.Size(467, 301);
            this.pnlMainBorder.TabIndex = 29;
            // 
            // frmChannelProps
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(490, 401);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.rtmp1ch);
            this.Controls.Add(this.chkRecordStream);
            this.Controls.Add(this.grpChannel);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.pnlMainBorder);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmChannelProps";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Channel Properties";
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmChannelProps_KeyUp);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmChannelProps_FormClosing);
            this.grpVideoEncoding.ResumeLayout(false);
            this.grpVideoEncoding.PerformLayout();
            this.pnlNConfigure.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.pnlNExtra.ResumeLayout(false);
            this.pnlNExtra.PerformLayout();
            this.pnlNBuffer.ResumeLayout(false);
            this.pnlNBuffer.PerformLayout();
            this.pnlNResolution.ResumeLayout(false);
            this.pnlNResolution.PerformLayout();
            this.pnlNPreset.ResumeLayout(false);
            this.pnlNPreset.PerformLayout();
            this.pnlNMaxKeyint.ResumeLayout(false);
            this.pnlNMaxKeyint.PerformLayout();
            this.pnlNQuality.ResumeLayout(false);
            this.pnlNQuality.PerformLayout();
            this.pnlStrictCBR.ResumeLayout(false);
            this.pnlStrictCBR.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxBitrate)).EndInit();
            this.grpAudioEncoding.ResumeLayout(false);
            this.grpAudioEncoding.PerformLayout();
            this.grpChannel.ResumeLayout(false);
            this.grpChannel.PerformLayout();
            this.pnlBwTest.ResumeLayout(false);
            this.pnlMainBorder.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox grpVideoEncoding;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lblNCodec;
        private System.Windows.Forms.GroupBox grpAudioEncoding;
        private System.Windows.Forms.ComboBox cboAudioFormat;
        private System.Windows.Forms.Label lblNAudioFormat;
        private System.Windows.Forms.ComboBox cboAudioBitrate;
        private System.Windows.Forms.Label lblNAudioBitrate;
        private System.Windows.Forms.CheckBox chkRecordStream;
        private QuameLix.ControlLibrary.ComboBoxEx2 cboAudioCodec;
        private System.Windows.Forms.Label lblNACodec;
        private QuameLix.ControlLibrary.NumericUpDownEx2 numMaxBitrate;
        private System.Windows.Forms.Label lblNMaxBitrate;
        protected System.Windows.Forms.CheckBox rtmp1ch;
        private System.Windows.Forms.ComboBox cboCodec;
        private System.Windows.Forms.TextBox txtBufferSize;
        private System.Windows.Forms.GroupBox grpChannel;
        private System.Windows.Forms.ComboBox cboFlashUserAgent;
        private System.Windows.Forms.Label lblNFlashUserAgent;
        private System.Windows.Forms.Label lblNStreamName;
        private System.Windows.Forms.Label lblNName;
        private QuameLix.ControlLibrary.BorderlessTextField txtName;
        private System.Windows.Forms.Label lblNDescription;
        private QuameLix.ControlLibrary.BorderlessTextField txtLink;
        private QuameLix.ControlLibrary.BorderlessTextField txtDescription;
        private System.Windows.Forms.Label lblNLink;
        private System.Windows.Forms.Label lblNRtmpUrl;
        private QuameLix.ControlLibrary.BorderlessTextField txtStreamName;
        private QuameLix.ControlLibrary.BorderlessTextField txtRtmpUrl;
        private System.Windows.Forms.Panel pnlBwTest;
        private System.Windows.Forms.Label lblTestBW;
        private System.Windows.Forms.Label lblVideoEncoding;
        private System.Windows.Forms.Label lblAudioEncoding;
        private System.Windows.Forms.Label lblChannel;
        private System.Windows.Forms.Label lblQMode;
        private System.Windows.Forms.Panel pnlMainBorder;
        private System.Windows.Forms.Panel pnlStrictCBR;
        private System.Windows.Forms.Label lblStrictCBR;
        private System.Windows.Forms.Label lblVStrictCBR;
        private System.Windows.Forms.Panel pnlNQuality;
        private System.Windows.Forms.Label lblNVQuality;
        private System.Windows.Forms.Label lblNQuality;
        private System.Windows.Forms.Panel pnlNMaxKeyint;
        private System.Windows.Forms.Label lblNVKeyint;
        private System.Windows.Forms.Label lblNMaxKeyint1;
        private System.Windows.Forms.Label lblNMaxKeyint2;
        private System.Windows.Forms.Panel pnlNPreset;
        private System.Windows.Forms.Label lblNVPreset;
        private System.Windows.Forms.Label lblNPreset;
        private System.Windows.Forms.Panel pnlNBuffer;
        private System.Windows.Forms.Label lblNBuffer2;
        private System.Windows.Forms.Label lblNVBuffer;
        private System.Windows.Forms.Label lblNBuffer1;
        private System.Windows.Forms.Panel pnlNExtra;
        private System.Windows.Forms.Label lblNVExtra;
        private System.Windows.Forms.Label lblNExtra;
        private System.Windows.Forms.Panel pnlNConfigure;
        private System.Windows.Forms.ComboBox cboMode;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel pnlNResolution;
        private System.Windows.Forms.Label lblNVResolution;
        private System.Windows.Forms.Label lblNResolution;
        private System.Windows.Forms.Label lblVersion;

    }
}
