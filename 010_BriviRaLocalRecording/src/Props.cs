/*
 * Runs the local recording settings dialog: it loads a saved Channel, shows its video codec,
 * quality preset, audio codec, format, bitrate, file type and split size, and on OK writes the
 * choices back into Channel and the host. OnLoad calls SetChannel and then DisplayChannel, which
 * fills the lists while isDisplaying stops the quality handler from rewriting presets. After that,
 * the combo handlers keep _preset, _customPreset and the license flags in step as the user edits.
 * Quality indexes 0 to 3 pick a fixed command string from the per-encoder arrays, and index 4
 * keeps one user preset per codec. OnBeforeFixChannelSettings normalises a stored channel by the
 * same rules without using the controls.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Xml;

using BriviRa.Quamelix.AddinFramework;
using Resources = BriviRa.LocalRecording.Properties.Resources;

using QuameLix.ControlLibrary;
using Utils = BriviRa.Quamelix.AddinFramework.Utils;

namespace BriviRa.LocalRecording {
    public partial class Props : ChannelProps {
        /// <summary>
        /// Identity of this service for the host; ServiceName is copied into _serviceName in the
        /// constructor and written to Channel.ServiceName on save.
        /// </summary>
        public static Guid ServiceId = new Guid("2d66bcb7-6631-4111-bc16-77e3da672e6d");
        public static string ServiceName = "LocalRecording";
        public static string MenuName = "Local Recording";
        public static Bitmap ServiceIcon = Resources.record_button;

        /// <summary>
        /// Placeholder written to _preset and _quality when a licensed isHw encoder is chosen in
        /// cboCodec_SelectedIndexChanged.
        /// </summary>
        const string NotSet = "Not set";
        /// <summary>
        /// Preset command strings indexed by cboQuality position 0 to 3 (Standard, High, Very High,
        /// Ultra High); position 4 is Custom and has no entry, so callers check the index first.
        /// For example quality 1 on the software codec gives
        /// "&amp;ex:preset:veryfast&amp;ex:crf:23". The leading '&amp;' is stripped before the
        /// string is stored in Channel.CodecCommands and is added back on load.
        /// </summary>
        string[] X264Config = {
                "&ex:preset:veryfast&ex:crf:25", "&ex:preset:veryfast&ex:crf:23", "&ex:preset:veryfast&ex:crf:21", "&ex:preset:veryfast&ex:crf:18"
            };
        /// <summary>
        /// Same four-level layout as X264Config, used when isQS is true; each level sets all three
        /// qp values to one number (25, 23, 21, 18).
        /// </summary>
        string[] QuickSyncConfig = {
                "&ex:profile:100&ex:rc_method:3&ex:qpp:25&ex:qpb:25&ex:qpi:25", "&ex:profile:100&ex:rc_method:3&ex:qpp:23&ex:qpb:23&ex:qpi:23", "&ex:profile:100&ex:rc_method:3&ex:qpp:21&ex:qpb:21&ex:qpi:21", "&ex:profile:100&ex:rc_method:3&ex:qpp:18&ex:qpb:18&ex:qpi:18"
            };
        /// <summary>
        /// Four levels used when isVCE is true, laid out like QuickSyncConfig.
        /// </summary>
        string[] VideoCodecEngineConfig = {
                "&ex:profile:77&ex:encRateControlMethod:0&ex:encQP_I:25&ex:encQP_P:25&ex:encQP_B:25", "&ex:profile:77&ex:encRateControlMethod:0&ex:encQP_I:23&ex:encQP_P:23&ex:encQP_B:23", "&ex:profile:77&ex:encRateControlMethod:0&ex:encQP_I:21&ex:encQP_P:21&ex:encQP_B:21", "&ex:profile:77&ex:encRateControlMethod:0&ex:encQP_I:18&ex:encQP_P:18&ex:encQP_B:18"
            };
        /// <summary>
        /// Four levels used when isHw is true, chosen by the same quality index.
        /// </summary>
        string[] AVermediaConfig = {
           "&ex:quality:standard", "&ex:quality:high", "&ex:quality:veryhigh", "&ex:quality:ultrahigh"
        };
        /// <summary>
        /// Codec id to display name, rebuilt by DisplayChannel; its insertion order fixes the
        /// cboCodec indexes, with the software codec always at index 0, which the license checks
        /// fall back to.
        /// </summary>
        Dictionary<string,string> vCodecs;
        protected string _serviceName;

        readonly int _origFormHeight;
        readonly int _origVideoEncodingHeight;
        readonly int _origAudioEncodingTop;
        readonly int _origResLabelTop;
        readonly int _origResComboTop;
        readonly int _origRecordingTop;
        /// <summary>
        /// _codec holds the cboCodec text last handled by cboCodec_SelectedIndexChanged, so Leave,
        /// Enter and the settings click rerun that handler only after a change; an empty or
        /// "default" _keyint means no explicit key interval.
        /// </summary>
        string _cbrmode = "0", _keyint = "", _codec;
        decimal _gopsec = -1, _prevNumMaxBitrateVal;
        string _preset = "", _extra = "", _quality = "";
        /// <summary>
        /// One user preset per cboCodec index, sized to vCodecs in DisplayChannel and used only
        /// while quality index 4 (Custom) is selected.
        /// </summary>
        string[] _customPreset;
        decimal _bufferVal;

        int _videoWidth, _videoHeight;

        QuameLix.ControlLibrary.VideoEncodingConfig veconfig;

        /// <summary>
        /// Bypass UI refresh when filling in UI using preset
        /// </summary>
        bool isDisplaying = false;

        /// <summary>
        /// Makes sure the version label is positioned only on the first load.
        /// </summary>
        bool _versionPlaced;

        /// <summary>
        /// Points the base OAuth object's ConfigFile at the assembly path with its extension
        /// replaced on every read, e.g. plugin.dll becomes plugin.config.xml, the same file
        /// FillFileTypeList reads.
        /// </summary>
        internal override IAuth OAuth {
            get {
                var auth = (OAuth) base.OAuth;
                auth.ConfigFile = Path.ChangeExtension(Assembly.GetAssembly(GetType()).Location, ".config.xml");
                return auth;
            }
        }

        private readonly string _configFile;

        protected override Channel ChannelDefaults {
            get {
                return base.ChannelDefaults2;
            }
        }

        bool _useNewPresetUI = false;

        bool _topAdjustedForNewPresetUI = false;

        /// <summary>
        /// _averAllowed, _qsAllowed and _vceAllowed record Host.HasLicense for each hardware
        /// encoder found in DisplayChannel; while one is false, picking that encoder sends cboCodec
        /// back to index 0.
        /// </summary>
        bool _averAllowed = false;

        bool _qsAllowed = false;

        bool _vceAllowed = false;

        /// <summary>
        /// Shared by all instances: stays null until the media library version can be read, so a
        /// failed read is tried again on the next query.
        /// </summary>
        static bool? _isGopSupported = null;
        static string _mediaLibVersion;

        #region Constructors

        /// <summary>
        /// Sets up owner-drawn audio codec items and the custom border painting; the rest is
        /// skipped in the designer. The original heights and tops are captured before any runtime
        /// resizing.
        /// </summary>
        public Props()
        {
            InitializeComponent();
            cboAudioCodec.DrawMode = DrawMode.OwnerDrawFixed;
            cboAudioCodec.DrawItem += PresetComboBox_DrawItem;
            cboAudioCodec.DropDownClosed += PresetComboBox_DropDownClosed;

            if (DesignMode)
                return;

            _configFile = Path.ChangeExtension(Assembly.GetAssembly(GetType()).Location, ".config.xml");
            _serviceName = ServiceName;

            _origFormHeight = Height;
            _origVideoEncodingHeight = grpVideoEncoding.Height;
            _origAudioEncodingTop = grpAudioEncoding.Top;

            grpVideoEncoding.Paint += PaintBorderlessGroupBox;
            grpAudioEncoding.Paint += PaintBorderlessGroupBox;
            pnlMainBorder.Paint += pnlMainBorder_Paint;
        }

        /// <summary>
        /// Refills cboAudioBitrate with the int list for audioFormat from AudioBitrates and
        /// reselects the saved bitrate, which is taken from Channel if one is loaded and otherwise
        /// from the box's current text. Does nothing when AudioBitrates is null.
        /// </summary>
        private void RebindAudioBitrateList(int audioFormat) {
            if (AudioBitrates == null) return;
            string savedBr = Channel != null ? Channel.ABitRate : cboAudioBitrate.Text;
            cboAudioBitrate.Items.Clear();
            int[] vals = AudioBitrates[audioFormat];
            for (int i=0; i<vals.Length; i++) {
                cboAudioBitrate.Items.Add(vals[i]);              
            }

            // If the saved bitrate is not found, the first entry is selected so the box never
            // stays empty.
            // The items are ints in the unit shown, the saved value is bit/s text.
            int savedBitrate;
            int.TryParse(savedBr, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out savedBitrate);
            // With a saved "128000", 128000 / 1000 = 128 is looked up; if TryParse fails, the
            // lookup uses 0.
            int estBRIndex = cboAudioBitrate.Items.IndexOf(UseKbitAudioRate ? savedBitrate / 1000 : savedBitrate);
            if (estBRIndex >= 0)
                cboAudioBitrate.SelectedIndex = estBRIndex;
            else
                cboAudioBitrate.SelectedIndex = 0;
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Order matters here: SetChannel must create Channel before DisplayChannel reads it, and
        /// the file type list must exist before DisplayChannel selects the saved type. _changed is
        /// reset afterwards so that filling the controls by code does not count as an unsaved edit
        /// in FormClosing.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (DesignMode)
                return;

            SuspendLayout();

            lblVersion.Text = string.Format("v. {0}", FileVersion);
            if (!_versionPlaced) {
                _versionPlaced = true;

                // Right-aligns the label with the bordered panel and places it 10 DPI-scaled
                // pixels below it; at a scale of 1.5 the gap is 15 pixels.
                lblVersion.Location = new Point(pnlMainBorder.Right - lblVersion.Width, pnlMainBorder.Bottom + (int)(10 * Utils.DpiScaleX));
            }

            if (!DesignMode) {
                FillFileTypeList(true);

                // new record
                SetChannel();

                DisplayChannel();

                TooltipControl = toolTip1;

                ApplyTheme();
            }

            _changed = false;

            AlignSpeexControls();

            ResumeLayout();
        }

        /// <summary>
        /// Sets isInteractive once the form is shown; until then, file type and codec checks return
        /// their results without showing license prompts or messages.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e) {
            if (Visible) {

                ResetControlSkins(this);

                AlignSpeexControls();

                isInteractive = true;
            }
            base.OnVisibleChanged(e);
        }

        bool isInteractive = false;

        private void AlignSpeexControls() {
        }

        /// <summary>
        /// Fills cboFileType from the comma-separated inner text of the config element in
        /// _configFile; "flv,mp4" gives two items, and empty entries are dropped. If the file
        /// cannot be loaded or has no config element, only "flv" is offered.
        /// </summary>
        private void FillFileTypeList(bool loadFromXml)
        {
            cboFileType.Items.Clear();
            XmlDocument xDoc;
            if (!loadFromXml) {
                cboFileType.Items.AddRange(new object[] { "flv" });
            }
            else {
                xDoc = new XmlDocument();
                try {
                    xDoc.Load(_configFile);
                    cboFileType.Items.AddRange(xDoc.SelectSingleNode("config").InnerText.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                }
                catch {
                    cboFileType.Items.AddRange(new object[] { "flv" });
                }
            }
        }

        /// <summary>
        /// Copies the saved Channel into the controls: audio lists first, then the video codec list
        /// built from the hardware encoders the host reports, then quality, file type, split size
        /// and the frame rate checkbox. Setting the controls still fires their handlers, so
        /// isDisplaying stays true until the end.
        /// </summary>
        private void DisplayChannel() {
            // setup recording parameters
            isDisplaying = true; //bypass visibility update

            // The selection handler is detached while the list is filled so the refill does not
            // run the codec change logic.
            cboAudioCodec.SelectedIndexChanged -= cboAudioCodec_SelectedIndexChanged;
            FillAudioCodecList(cboAudioCodec);
            cboAudioCodec.SelectedIndexChanged += cboAudioCodec_SelectedIndexChanged;

            RebindAudioFormatList(cboAudioFormat, ChannelDefaults.ACodec);

            // Uses a RebindAudioBitrateList(ComboBox, string, int) overload if the runtime type
            // has one, otherwise the local int overload; both are passed format 5.
            var rebindAudioBitrateList = GetType().GetMethod("RebindAudioBitrateList",
                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
                null, new Type[] { typeof(ComboBox), typeof(string), typeof(int) }, null);
            if (rebindAudioBitrateList != null) {
                rebindAudioBitrateList.Invoke(this, new object[] { cboAudioBitrate, ChannelDefaults.ACodec, 5 });
            }
            else {
                RebindAudioBitrateList(5);
            }

            // Saved commands are stored without a leading '&'; adding it back makes them
            // comparable with the preset arrays, e.g. "ex:preset:veryfast&ex:crf:21" becomes
            // X264Config[2].
            _preset = string.IsNullOrEmpty(Channel.CodecCommands) ? "" : "&" + Channel.CodecCommands;
            string codec = Channel.VCodec;
            if (string.IsNullOrEmpty(cboCodec.Text)) codec = DefaultCodec;

            // Any saved name containing 264 is shown as the software codec's display name when the
            // saved id is not in the list.
            if (codec.Contains("264")) codec = "X.264";

            vCodecs = new Dictionary<string, string>() { { "libx264ext", "X.264" } };
            // cboCodec is enabled only if at least one hardware encoder is reported; with the
            // software entry alone there is nothing to choose.
            cboCodec.Enabled = Host.IsHwEncoderAvailable("AVerMedia H.264 Encoder");
            if (cboCodec.Enabled) {
                _averAllowed = Host.HasLicense();
                vCodecs.Add("libh264aver", "AVerMedia H.264 Encoder".Replace(" Encoder", ""));
            }

            // allow quicksync
            var qsMode = Host.IsHwEncoderAvailable("QuickSync H.264");
            if (!cboCodec.Enabled) cboCodec.Enabled = qsMode;

            if (qsMode) {
                _qsAllowed = Host.HasLicense();
                vCodecs.Add(Host.LibH264QSMode, "QuickSync H.264");
            }

            // allow video codec engine
            var vce = Host.IsHwEncoderAvailable("VideoCodecEngine H.264");
            if (!cboCodec.Enabled) cboCodec.Enabled = vce;

            if (vce) {
                _vceAllowed = Host.HasLicense();
                vCodecs.Add(Host.LibH264VCEMode, "VideoCodecEngine H.264");
            }

            cboCodec.BeginUpdate();
            cboCodec.DataSource = new BindingSource { DataSource = vCodecs };
            cboCodec.ValueMember = "Key";
            cboCodec.DisplayMember = "Value";
            cboCodec.EndUpdate();
            // Selects by codec id; if the saved id is not among the keys, the display text is set
            // instead.
            cboCodec.SelectedValue = Channel.VCodec;
            if (cboCodec.SelectedIndex<0) cboCodec.Text = codec;

            // Custom (4) with no saved commands falls back to Standard; any other index replaces
            // _preset with the array entry for the codec now selected.
            int idx = GetQualityIndex();
            if (idx == 4 && _preset.Length==0) idx = 0;
            if (idx != 4) _preset = GetPresetByQuality(idx);
            cboQuality.SelectedIndex = idx;

            // Every codec starts with an empty custom slot, and only the current codec's slot
            // receives the saved commands, so switching codec in Custom mode starts from an empty
            // preset.
            _customPreset = new string[vCodecs.Count];
            for (int i = 0; i < vCodecs.Count; i++) _customPreset[i] = "";
            if (idx == 4) {
                _customPreset[cboCodec.SelectedIndex] = _preset;
            }
            

            // An audio codec id that is not in the list leaves SelectedValue null and falls back
            // to "libspeexext".
            if (!string.IsNullOrEmpty(Channel.ACodec)) {
                cboAudioCodec.SelectedValue = Channel.ACodec;
                if (cboAudioCodec.SelectedValue == null) cboAudioCodec.SelectedValue = "libspeexext";
            }

            DisplayCurrentAudioEncoding();

            if (!string.IsNullOrEmpty(Channel.RecordingFileType)) {
                var codecIndex = cboCodec.SelectedIndex; // this prevents changing codec to default after setting file type
                cboFileType.SelectedItem = Channel.RecordingFileType;

                cboCodec.SelectedIndex = codecIndex;
            }

            if (string.IsNullOrEmpty(cboFileType.Text)) cboFileType.SelectedIndex = 0;

            // Selecting the file type above runs cboFileType_SelectedIndexChanged, which resets
            // the split value to Minimum, so the saved size has to be applied after it. The host
            // size is in bytes: 2147483648 / 1048576 = 2048 MB, rounded to two decimals and
            // clamped to Minimum..4096.
            numSplitFilesAtValue.Maximum = 4096;
            var maxFileSizeMB = (decimal) Math.Round(Host.GetMaxFileSize() / 1048576.0, 2);
            if (maxFileSizeMB > numSplitFilesAtValue.Maximum) maxFileSizeMB = numSplitFilesAtValue.Maximum;
            else if (maxFileSizeMB < numSplitFilesAtValue.Minimum) maxFileSizeMB = numSplitFilesAtValue.Minimum;
            numSplitFilesAtValue.Value = maxFileSizeMB;
            // Only FrametimeMode "0" checks the box; btnOK_Click writes back "0" or an empty
            // string.
            chkForceCfr.Checked = !string.IsNullOrEmpty(Channel.FrametimeMode)? Channel.FrametimeMode == "0" : false;
            isDisplaying = false;
        }

        /// <summary>
        /// Selects the saved audio format and bitrate. Format items come in two shapes, string keys
        /// of the form "n|..." or int keys, and a failed cast to the string shape falls through to
        /// the int comparison; AudioFormat "3" matches a key "3|..." or 3. If no item matches, the
        /// selection is left as it is.
        /// </summary>
        private void DisplayCurrentAudioEncoding()
        {
            int audioFormat;
            Int32.TryParse(Channel.AudioFormat, out audioFormat);
            if (!string.IsNullOrEmpty( Channel.AudioFormat))
            {
                for (int i = 0; i < cboAudioFormat.Items.Count; i++)
                {
                    try
                    {
                        if(((KeyValuePair<string,string>)cboAudioFormat.Items[i]).Key.StartsWith(string.Format("{0}|", audioFormat)))
                        {
                            cboAudioFormat.SelectedIndex = i;
                            break;
                        }
                    }
                    catch
                    {
                        if(((KeyValuePair<int,string>)cboAudioFormat.Items[i]).Key == audioFormat)
                        {
                            cboAudioFormat.SelectedIndex = i;
                            break;
                        }
                    }
                }
            }

            int bitrate;
            // The saved bitrate is selected only if the parsed number is itself one of the items.
            if (int.TryParse(Channel.ABitRate, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out bitrate))
            {
                int index = cboAudioBitrate.Items.IndexOf(bitrate);
                if(index >= 0)
                    cboAudioBitrate.SelectedIndex = index;
            }
        }

        protected static bool IsGopSupported {
            get {
                if (!_isGopSupported.HasValue) {
                    if (!string.IsNullOrEmpty(MediaLibVersion)) {
                        _isGopSupported = new Version(MediaLibVersion) >= new Version(2,0,0,154);
                    }
                }
                return _isGopSupported.GetValueOrDefault(false);
            }
        }

        protected static string MediaLibVersion {
            get {
                if (string.IsNullOrEmpty(_mediaLibVersion)) {
                    try {
                        var fileVersionInfo = FileVersionInfo.GetVersionInfo(Path.Combine(Application.StartupPath, "VHMediaCOM.dll"));
                        _mediaLibVersion = fileVersionInfo.FileVersion.Replace(", ", ".");
                        return _mediaLibVersion;
                    }
                    catch {}
                }
                return _mediaLibVersion;
            }
        }

        /// <summary>
        /// When no Channel is loaded, creates one as a clone of ChannelDefaults2 with an empty
        /// buffer size and max bitrate. It then clears the inputs and stamps the service name and
        /// the user name from AppDomain data; in both branches of the conditional StreamChannel
        /// ends up equal to userName.
        /// </summary>
        private void SetChannel()
        {
            if (Channel == null) {
                Channel = Utils.GetClone<Channel>(ChannelDefaults2);
                Channel.BufferSize = "";
                Channel.MaxBitrate = "";
            }
            ClearInputs();
            var userName = (string) AppDomain.CurrentDomain.GetData("UserName");
            Channel.StreamChannel = Channel.StreamChannel == userName ? Channel.StreamChannel : userName;
            Channel.ServiceName = _serviceName;
        }

        /// <summary>
        /// Discards the edit: Channel is set to null and _changed cleared so FormClosing does not
        /// ask to save; the button's DialogResult closes the form.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            UseDefaultStageResolution = true;
            _changed = false;
            Channel = null;
        }

        /// <summary>
        /// Validates, then writes every control into Channel. The audio bitrate is shown in kbps
        /// and stored in bit/s, so "128" becomes "128000". The stored "quality" rtmp value is what
        /// GetQualityIndex and OnBeforeFixChannelSettings read back later, and _changed is cleared
        /// before Close so FormClosing does not prompt again.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (ChannelIsValid()) {
                SetChannel();

                Channel.ServiceName = _serviceName;
                // Maps the display text back to a codec id; any text not recognised as a hardware
                // encoder is saved as DefaultCodec.
                Channel.VCodec =
                    Regex.IsMatch(cboCodecText, "AVerMedia H.264 Encoder") ? "libh264aver" :
                    Regex.IsMatch(cboCodecText, "QuickSync H.264") ? Host.LibH264QSMode :
                    Regex.IsMatch(cboCodecText, "VideoCodecEngine H.264") ? Host.LibH264VCEMode :
                    DefaultCodec;

                Channel.MaxBitrate = Channel.BufferSize = "";

                float audioBitrate;
                if (UseKbitAudioRate) {
                    float.TryParse(cboAudioBitrate.Text, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out audioBitrate);
                    Channel.ABitRate = (audioBitrate * 1000).ToString();
                }
                else {
                    Channel.ABitRate = cboAudioBitrate.Text;
                }

                // Audio format items may have "n|..." string keys or int keys; with string keys
                // the part before '|' is stored, so "3|..." gives "3". A failed cast falls back to
                // the int shape.
                try {
                    var selectedAudioFormat = (KeyValuePair<string, string>)cboAudioFormat.SelectedItem;
                    Channel.AudioFormat = selectedAudioFormat.Key.Split(new[] { '|' })[0];
                }
                catch {
                    var selectedAudioFormat = (KeyValuePair<int, string>)cboAudioFormat.SelectedItem;
                    Channel.AudioFormat = selectedAudioFormat.Key.ToString();
                }

                var selectedAudioCodecPair = (KeyValuePair<string, string>) cboAudioCodec.SelectedItem;
                Channel.ACodec = selectedAudioCodecPair.Key;

                Channel.Name = MenuName;

                Channel.Quality = "";

                Channel.Preset = "";
                Channel.X264Presets = new string[] { };

                // In Custom mode the current codec's custom slot is saved, otherwise _preset from
                // the quality list; empty '&' segments are then dropped.
                var codecPreset = cboQuality.SelectedIndex == 4? _customPreset[cboCodec.SelectedIndex] : _preset;
                var codecCommands = string.Join("&", codecPreset.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries));
                Channel.CodecCommands = codecCommands;

                // Extracts the preset name when the commands start with ex:preset:. Trace:
                // "ex:preset:veryfast&ex:crf:23" splits into "" and "&ex:crf:23"; the tail starts
                // at 18, and splitting the first 18 characters again gives "veryfast", the only
                // X264Presets entry. Without a leading preset the split yields one part and
                // X264Presets stays empty.
                string[] x264presets = Regex.Split(codecCommands, "^&?ex:preset:[^&]+");
                if (x264presets.Length > 1) {
                    int presetEnd = codecCommands.IndexOf(x264presets[1]);
                    if (presetEnd >= 0) {
                        x264presets = Regex.Split(codecCommands.Substring(0, presetEnd), "^&?ex:preset:");
                        if (x264presets.Length > 1) {
                            Channel.X264Presets = new[] { x264presets[1] };
                        }
                    }
                }

                Channel.MaxBitrate = "";
                Channel.Username = "";
                Channel.Password = "";
                // A custom mixer resolution is flagged only when both dimensions are positive.
                Channel.DontUseDefaultMixerResolution = _videoWidth > 0 && _videoHeight > 0;
                Channel.VideoHeight = _videoHeight;
                Channel.VideoWidth = _videoWidth;
                Channel.RecordingFileType = cboFileType.Text;

                // For the speex codec, the channel's SetSpeexParams is called by reflection if it
                // exists, with the bitrate list index as its first argument.
                if (Regex.IsMatch(selectedAudioCodecPair.Key, "libspeexext", RegexOptions.IgnoreCase)) {
                    var setSpeexParams = Channel.GetType().GetMethod("SetSpeexParams",
                        BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
                        null, new Type[] { typeof(decimal), typeof(bool), typeof(string), typeof(int), typeof(bool), typeof(bool), typeof(bool) }, null);
                    if (setSpeexParams != null) {
                        setSpeexParams.Invoke(Channel, new object[] { (decimal) cboAudioBitrate.SelectedIndex, false, Channel.ABitRate, 4, false, false, false });
                    }
                }

                // Values at or below Minimum (shown as Never) store 0; otherwise MB becomes bytes,
                // e.g. 2048 becomes 2147483648.
                decimal size = numSplitFilesAtValue.Value > numSplitFilesAtValue.Minimum ? (numSplitFilesAtValue.Value*1048576) : (0);
                Host.SetMaxFileSize((double) size);
                // gopsec is written only for the isHw encoder when GOP is supported, and is
                // cleared when no explicit key interval is set.
                if (isHw && BriviRa.Quamelix.AddinFramework.Utils.IsGopSupported) {
                    Channel.SetRtmpConfig("gopsec", !string.IsNullOrEmpty(_keyint) && !IsDefaultKeyInt ? _keyint : "");
                }

                Channel.CBR = _cbrmode;
                // "default" is stored when no key interval has been chosen.
                Channel.KeyInt = !string.IsNullOrEmpty(_keyint) && !IsDefaultKeyInt ? _keyint : "default";
                Channel.FrametimeMode = chkForceCfr.Checked ? "0" : "";
                _changed = false;

                Channel.SetRtmpConfig("quality", Convert.ToString(cboQuality.SelectedIndex));

                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Checks only the file type and trims _preset on success; derived types can override it to
        /// add checks.
        /// </summary>
        protected virtual bool ChannelIsValid() {
            if (!ValidateFileType())
                return false;

            _preset = _preset.Trim();
            return true;
        }

        /// <summary>
        /// If edits are pending, asks whether to save; Yes runs the OK path, which sets
        /// DialogResult.OK only when validation passes.
        /// </summary>
        private void frmChannelProps_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_changed)
            {
                var dr = MessageBox.Show(this, GetLocalizedText("msgSaveBeforeCloseConfirmation"), Text, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);

                if (dr == DialogResult.Yes) btnOK_Click(null, null);
            }
        }

        /// <summary>
        /// Rebinds the bitrate list for the new format through a (ComboBox, string, int) overload
        /// if one exists, then reselects the saved bitrate. For speex, GetSpeexParams is invoked
        /// with by-ref parameters; reflection writes the results back into the parameters array, so
        /// the bitrate is read from parameters[2] after the call.
        /// </summary>
        private void cboAudioFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selectedAudioFormat = cboAudioFormat.SelectedItem;
            if (selectedAudioFormat != null) {
                var ac = Convert.ToString(cboAudioCodec.SelectedValue);
                var rebindAudioBitrateList = GetType().GetMethod("RebindAudioBitrateList",
                    BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
                    null, new Type[] { typeof(ComboBox), typeof(string), typeof(int) }, null);

                if(rebindAudioBitrateList != null)
                {
                    try {
                        var formatKey = ((KeyValuePair<string,string>)selectedAudioFormat).Key.Split(new[] { '|' });
                        rebindAudioBitrateList.Invoke(this, new object[] { cboAudioBitrate, ac, Convert.ToInt32(formatKey[0]) });

                    }
                    catch (InvalidCastException) {
                        // Reaching this catch means the item has int keys; any other failure on
                        // this path is ignored and the bitrate list stays as it was.
                        try
                        {
                            rebindAudioBitrateList.Invoke(this, new object[] { cboAudioBitrate, ac, ((KeyValuePair<int, string>)selectedAudioFormat).Key });
                        }
                        catch { }
                    }
                }

                var bitrate = Channel.ABitRate;

                if (Regex.IsMatch(ac, "libspeexext", RegexOptions.IgnoreCase)) {
                    var helper = Channel.GetType().GetMethod("GetSpeexParams",
                        BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
                         null, new Type[] { typeof(decimal).MakeByRefType(), typeof(bool).MakeByRefType(), typeof(string).MakeByRefType(), typeof(int).MakeByRefType(), typeof(bool).MakeByRefType(), typeof(bool).MakeByRefType(), typeof(bool).MakeByRefType() }, null);

                    if (helper != null) {
                        decimal quality = 0;
                        bool vbr = false;
                        int complexity = 0;
                        bool vad = false, dtx = false, swb = false;

                        var parameters = new object[] { quality, vbr, bitrate, complexity, vad, dtx, swb };

                        helper.Invoke(Channel, parameters);

                        quality = Convert.ToDecimal(parameters[0]);
                        vbr = Convert.ToBoolean(parameters[1]);
                        bitrate = Convert.ToString(parameters[2]);
                        complexity = Convert.ToInt32(parameters[3]);
                        vad = Convert.ToBoolean(parameters[4]);
                        dtx = Convert.ToBoolean(parameters[5]);
                        swb = Convert.ToBoolean(parameters[6]);
                    }
                }

                int parsedBitrate;
                if (int.TryParse(bitrate, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out parsedBitrate))
                {
                    int index = cboAudioBitrate.Items.IndexOf(parsedBitrate);
                    if(index >= 0)
                        cboAudioBitrate.SelectedIndex = index;
                }
            }
        }

        /// <summary>
        /// Lets an optional OnAudioCodecChanged hook cancel the change. Otherwise it rebinds the
        /// format list (the Ex version first, the plain one if that throws) and selects the format
        /// closest to the saved one for the new codec. When the chosen codec is the saved one, the
        /// saved format and bitrate are restored at the end.
        /// </summary>
        private void cboAudioCodec_SelectedIndexChanged(object sender, EventArgs e)
        {
            var method = GetType().GetMethod("OnAudioCodecChanged", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
                           null, new Type[] { typeof(object), typeof(CancelEventArgs) }, null);

            if(method != null)
            {
                var cancelArgs = new CancelEventArgs(false);
                method.Invoke(this, new object[] { sender, cancelArgs });

                if (cancelArgs.Cancel)
                    return;
            }


            string ac;
            var selectedAudioCodec = cboAudioCodec.SelectedItem;

            if(selectedAudioCodec != null) {
                ac = ((KeyValuePair<string, string>)selectedAudioCodec).Key;
                try {
                    RebindAudioFormatListEx (cboAudioFormat, ac);
                }
                catch {
                    RebindAudioFormatList (cboAudioFormat, ac);
                }
            }
            else {
                ac = string.Empty;
            }

            var speex = Regex.IsMatch(ac, "libspeexext", RegexOptions.IgnoreCase) && (ModifierKeys & Keys.Shift) == Keys.Shift ;

            chkSpeexVbr_CheckedChanged (null, null);

            var closestFormat = Channel.AudioFormat;
            // Uses GetClosestAacAudioFormatEx(format, codec) when present, else
            // GetClosestAacAudioFormat(format); with neither, the saved format is used as it is.
            method = typeof(ChannelProps).GetMethod("GetClosestAacAudioFormatEx", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if(method != null)
            {
                closestFormat = Convert.ToString(method.Invoke(this, new[] { closestFormat, ac}));
            }
            else
            {
                method = typeof(ChannelProps).GetMethod("GetClosestAacAudioFormat", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (method != null)
                {
                    closestFormat = Convert.ToString(method.Invoke(this, new[] { closestFormat}));
                }
            }

            int formatNumber;
            // A non-numeric format parses to 0, so the loop then looks for format 0.
            Int32.TryParse(closestFormat, out formatNumber);

            if (!string.IsNullOrEmpty(closestFormat))
            {
                for (int i = 0; i < cboAudioFormat.Items.Count; i++)
                {
                    try
                    {
                        if(((KeyValuePair<string,string>)cboAudioFormat.Items[i]).Key.StartsWith(string.Format("{0}|", formatNumber)))
                        {
                            cboAudioFormat.SelectedIndex = i;
                            break;
                        }
                    }
                    catch
                    {
                        if(((KeyValuePair<int,string>)cboAudioFormat.Items[i]).Key == formatNumber)
                        {
                            cboAudioFormat.SelectedIndex = i;
                            break;
                        }
                    }
                }
            }

            if(ac == Channel.ACodec)
                DisplayCurrentAudioEncoding();
        }

        /// <summary>
        /// Resets AudioCodecs and refills the list just before it drops down; the selection handler
        /// is detached during the refill so rebuilding the list does not count as a user choice.
        /// </summary>
        private void cboAudioCodec_BeforeDropdown(object sender, CancelEventArgs e)
        {
            AudioCodecs = null;
            cboAudioCodec.SelectedIndexChanged -= cboAudioCodec_SelectedIndexChanged;
            FillAudioCodecList(cboAudioCodec);
            cboAudioCodec.SelectedIndexChanged += cboAudioCodec_SelectedIndexChanged;
        }

        internal void ShowMessageBox(string message)
        {
            MessageBox.Show(message, Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        private void cboFileType_BeforeDropdown(object sender, CancelEventArgs e)
        {
        }

        private void chkSpeexVbr_CheckedChanged(object sender, EventArgs e)
        {
            var ac = cboAudioCodec.SelectedItem;
            string codec;
            if (ac != null) codec = ((KeyValuePair<string, string>)ac).Key; else codec = string.Empty;

            var speex = Regex.IsMatch(codec, "libspeexext", RegexOptions.IgnoreCase);
            if (speex) {
            }
        }

        private void numSpeexQuality_ValueChanged(object sender, EventArgs e)
        {
            var setSpeexBitrate = GetType().GetMethod("SetSpeexBitrate", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, new Type[] { typeof(int), typeof(ComboBox) }, null);

            if(setSpeexBitrate != null)
            {
            }
        }


        /// <summary>
        /// An invalid choice is replaced by "flv", which re-enters this handler and always
        /// validates. Every change resets the split size to Minimum (shown as Never), and the split
        /// size is enabled only for mp4.
        /// </summary>
        private void cboFileType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!ValidateFileType())
                cboFileType.SelectedItem = "flv";

            var isMp4 = cboFileType.Text.Equals("mp4", StringComparison.OrdinalIgnoreCase);

            numSplitFilesAtValue.Value = numSplitFilesAtValue.Minimum;
            numSplitFilesAtValue.Enabled = isMp4;
        }

        /// <summary>
        /// FLV needs no license; other types need the AppDomain value "Enable" plus the upper-cased
        /// type set to true, e.g. "EnableMP4". When interactive and not enabled, the host prompt is
        /// tried by reflection; Retry, or no prompt method, leads to a yes/no offer, and Yes opens
        /// the buy page tagged with the type. An enabled mp4 also needs an AAC audio codec. When
        /// not interactive, no dialogs appear and the flag result is returned.
        /// </summary>
        private bool ValidateFileType()
        {
            var file_type = cboFileType.Text.ToUpper();
            // The text is upper-cased first and matched as a substring, so any type containing FLV
            // passes.
            if (Regex.IsMatch(file_type, "FLV")) return true;
            var flag = AppDomain.CurrentDomain.GetData("Enable" + file_type);
            var ret = flag != null && Convert.ToBoolean(flag);
            if(isInteractive && !ret) {
                var ShowPrompt = Host.GetType().GetMethod("ShowPrompt",
                    BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public,
                    null, new Type[] { typeof(string), typeof(string), typeof(string) }, null);
                var ans = DialogResult.Retry;
                if (ShowPrompt != null) {
                    ans = (DialogResult) ShowPrompt.Invoke(Host, new object[] { BriviRa.Quamelix.AddinFramework.PurchasePoint.Url, Text, file_type });
                }
                if(ans == DialogResult.Retry) {
                    ans = MessageBox.Show(string.Format(GetLocalizedText("msgRecordingFileTypeLicenseOffer", "{0} recording file type is only available for licensed users.\r\rWould you like to purchase a license now?"), file_type), Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }

                if(ans == DialogResult.Yes) {
                    var AddRequiredQueryStrings = typeof(Utils).GetMethod("AddRequiredQueryStrings",
                                    BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public,
                                    null, new Type[] { typeof(string), typeof(string[]) }, null);

                    string burl;

                    if(AddRequiredQueryStrings != null) {
                        burl = AddRequiredQueryStrings.Invoke(null, new object[] { ChannelProps.BuyPageUrl, new[] { string.Format("pp={0}", file_type) } }) as string;
                    }
                    else {
                        burl = ChannelProps.BuyPageUrl;
                    }
                    Utils.OpenLinkInBrowser (burl);
                }

                return false;
            }
            else {
                if (isInteractive && Regex.IsMatch(cboFileType.Text, "mp4", RegexOptions.IgnoreCase) && !Regex.IsMatch(cboAudioCodec.Text, "aac", RegexOptions.IgnoreCase)) {
                    MessageBox.Show(this.GetLocalizedText ("msgMp4requiresAac", "Only AAC codec is allowed for MP4."), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                return ret;
            }
        }
        private void cboAudioBitrate_SelectedIndexChanged (object sender, EventArgs e)
        {
            var setSpeexQuality = GetType().GetMethod("SetSpeexQuality", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new Type[] {typeof(int), typeof(NumericUpDown) }, null);
            if(setSpeexQuality != null)
            {
            }
        }

        /// <summary>
        /// Reads a "max:buffer" ratio from the OAuth config and returns the second term divided by
        /// the first, e.g. "1:2" gives 2 and "2:3" gives 1.5; a missing, short or non-numeric value
        /// gives 1.
        /// </summary>
        private decimal MaxBitrateToBufferSizeMultiplier {
            get {
                if (OAuth == null) return 1;
                var ratio = OAuth.GetConfig("config/channel/configuration/video", "maxBitrateToBufferSizeRatio", "1:1");
                if (string.IsNullOrEmpty(ratio)) return 1;
                var terms = ratio.Split(new[] { ':' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (terms.Length < 2) return 1;
                try {
                    return Convert.ToDecimal(terms[1]) / Convert.ToDecimal(terms[0]);
                } catch {
                    return 1;
                }
            }
        }

        /// <summary>
        /// Handles a codec change: it records the text in _codec, recomputes _preset for the
        /// current quality, and refuses an unlicensed hardware encoder by going back to index 0,
        /// which re-enters this handler for the software codec. License offers appear only when the
        /// form is interactive, and the info text is refreshed at the end.
        /// </summary>
        private void cboCodec_SelectedIndexChanged (object sender, EventArgs e) {
            _codec = cboCodecText;
            if (isHw) {
                if (_averAllowed) {
                    _preset = NotSet;
                    _quality = NotSet;

                    if (BriviRa.Quamelix.AddinFramework.Utils.IsGopSupported) {
                        // SavedGOPIsValid parses into _gopsec as a side effect and leaves 0 on
                        // failure, so -1 is restored to mean no saved GOP. The second check copies
                        // a valid saved value, e.g. 2, into an empty _keyint.
                        if (_gopsec < 0 && !SavedGOPIsValid) _gopsec = -1;
                        if(string.IsNullOrEmpty(_keyint) && SavedGOPIsValid) _keyint = _gopsec.ToString();
                        _preset = "";
                    }
                } else {
                    cboCodec.SelectedIndex = 0;
                    if (isInteractive) {
                        PromptLicenseOfferForAvermedia();
                    }
                }
            }

            // Runs for every codec, so the NotSet placeholder set above is replaced by the preset
            // for the current quality.
            _preset = GetPresetByQuality(cboQuality.SelectedIndex);

            // prompt to allow the codecs
            if (isQS && !_qsAllowed) {
                cboCodec.SelectedIndex = 0;
                if(isInteractive) PromptLicenseOffer("libh264qs", null);
            }
            else if(isVCE && !_vceAllowed) {
                cboCodec.SelectedIndex = 0;
                if(isInteractive) PromptLicenseOffer("libh264vce", null);
            }

            UpdateInfoDisplay();
        }
        
        /// <summary>
        /// Returns the preset string for a quality index under the current codec. Custom (4) yields
        /// an empty string, and a negative index returns _preset unchanged. When isQS or isVCE is
        /// true without a license, X264Config[0] is returned for any index of zero or more.
        /// </summary>
        private string GetPresetByQuality(int index) {
            if (index < 0) return _preset;
            string temp = "";

            if (isHw) {
                if (index < 4 && index >= 0) {
                    temp = AVermediaConfig[index];
                }
            }
            else if (isQS) {
                if (_qsAllowed) {
                    if (index < 4 && index >= 0) {
                        temp = QuickSyncConfig[index];
                    }
                }
                else {
                    temp = X264Config[0];
                }
            }
            else if (isVCE) {
                if (_vceAllowed) {
                    if (index < 4 && index >= 0) {
                        temp = VideoCodecEngineConfig[index];
                    }
                }
                else {
                    temp = X264Config[0];
                }
            }
            else if (index >=0 && index < X264Config.Length) temp = X264Config[index];

            return temp;
        }

        /// <summary>
        /// Sets the info text for the selected codec; for every codec except isHw it then appends
        /// either the Custom warning (index 4) or the disk space note.
        /// </summary>
        private void UpdateInfoDisplay()
        {
            cboQuality.Enabled = true;
            if(pictureBoxSettings.Enabled != cboQuality.Enabled) pictureBoxSettings.Image = Resources.icon_settings;
            pictureBoxSettings.Enabled = true;
            if(isQS) lblInformation.Text = "Quick Sync records videos with the iGPU encoder for virtually no performance hit.";
            else if(isVCE) lblInformation.Text = "Video Codec Engine records videos with the (i)GPU encoder for virtually no performance hit.";
            else if(isHw) lblInformation.Text = "AVerMedia H264 Encoder records videos with the capture for no performance hit.";
            else lblInformation.Text = "X.264 records videos with the CPU which may cause a performance hit at higher qualities.";
            if (!isHw) {
                if(cboQuality.SelectedIndex == 4) { // custom
                lblInformation.Text += Environment.NewLine + "[ ! ] Custom quality configuration is for advanced users only. Please use at your own risk.";
                }
                else {
                lblInformation.Text += Environment.NewLine + "Please note that higher quality recordings use up more disk space.";
                }
            }
        }

        
        /// <summary>
        /// Shows values at or below Minimum as the localised "Never" and snaps the value to
        /// Minimum.
        /// </summary>
        private void numMaxFileSize_BeforeUpdateEditText(object sender, NumericUpDownEx.BeforeUpdateEditTextEventArgs e)
        {
            if (e.Value <= numSplitFilesAtValue.Minimum)
            {
                numSplitFilesAtValue.Value = numSplitFilesAtValue.Minimum;
                e.NewText = GetLocalizedText("lblNever", "Never");
            }
        }

        #endregion



        /// <summary>
        /// Adds a file-based resource manager, named after this assembly and read from the host's
        /// localisation folder, to ResMgrs after the base managers.
        /// </summary>
        protected override void LoadResourceManagers()
        {
            base.LoadResourceManagers();
            var internalResMgr = System.Resources.ResourceManager.CreateFileBasedResourceManager(Assembly.GetExecutingAssembly().GetName().Name,
                Host.LocalizationPath, null);
            ResMgrs.Add(internalResMgr);
        }
        /// <summary>
        /// isHw, isQS and isVCE compare the normalised codec text against each display name and are
        /// false while cboCodec has no items.
        /// </summary>
        bool isHw {
            get {
                return cboCodec.Items.Count > 0 ? string.Equals(cboCodecText, "AVerMedia H.264 Encoder") : false;
            }
        }
        bool isQS {
            get {
                return cboCodec.Items.Count > 0 ? string.Equals(cboCodecText, "QuickSync H.264") : false;
            }
        }
        /// <summary>
        /// Also true when the saved channel's codec id names that encoder, even if another codec is
        /// selected now.
        /// </summary>
        bool isQSChosenOrSaved {
            get {
                return isQS || Channel.VCodec.Contains("h264qs");
            }
        }
        bool isVCE {
            get {
                return cboCodec.Items.Count > 0 ? string.Equals(cboCodecText, "VideoCodecEngine H.264") : false;
            }
        }
        bool isVCEChosenOrSaved {
            get {
                return isVCE || Channel.VCodec.Contains("h264vce");
            }
        }

        #region Paint Borders

        /// <summary>
        /// Draws a one-pixel grey frame; width and height are reduced by one so the right and
        /// bottom edges fall inside the client area.
        /// </summary>
        private void pnlMainBorder_Paint(object sender, PaintEventArgs e) {
            base.OnPaint (e);
            Rectangle rectangle = pnlMainBorder.ClientRectangle;
            rectangle.Width -= 1;
            rectangle.Height -= 1;
            using (var pen = new Pen(Color.FromArgb(169, 169, 169))) e.Graphics.DrawRectangle(pen, rectangle);
            e.Dispose();
        }

        /// <summary>
        /// Clears the group box to the form background and draws its caption in that same colour,
        /// so neither the frame nor the built-in caption shows; the lblVideoEncoding and
        /// lblAudioEncoding labels carry the titles.
        /// </summary>
        private void PaintBorderlessGroupBox(object sender, PaintEventArgs e) {
            base.OnPaint(e);
            GroupBox gb = (GroupBox)sender;
            e.Graphics.Clear(Color.FromArgb(33, 33, 33));
            using (var brush = new SolidBrush(Color.FromArgb(33, 33, 33))) e.Graphics.DrawString(gb.Text, gb.Font, brush, 0, 0);
            e.Dispose();
        }
        #endregion
        /// <summary>
        /// Case-insensitive test for the "default" key interval; _keyint starts as an empty string.
        /// </summary>
        private bool IsDefaultKeyInt {
            get {
                return _keyint.Equals("default", StringComparison.InvariantCultureIgnoreCase);
            }
        }


        /// <summary>
        /// True when the saved gopsec parses as a number in (0, 20]; as a side effect it writes the
        /// parsed value into _gopsec, or 0 if parsing fails.
        /// </summary>
        private bool SavedGOPIsValid {
            get {
                return decimal.TryParse (Channel.GetRtmpConfig ("gopsec"), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out _gopsec) && _gopsec > 0 && _gopsec <= 20;
            }
            
        }
        /// <summary>
        /// The label handlers swap the background image for the pressed, hover and normal states.
        /// </summary>
        private void lbl_MouseDown(object sender, MouseEventArgs e) {
            var senderLabel = sender as Label;
            senderLabel.BackgroundImage = Resources.button_bg_down;
        }

        private void lbl_MouseHover(object sender, EventArgs e) {
            var senderLabel = sender as Label;
            senderLabel.BackgroundImage = Resources.button_bg_hover;
        }


        private void lbl_MouseLeave(object sender, EventArgs e) {
            var senderLabel = sender as Label;
            senderLabel.BackgroundImage = Resources.button_bg;
        }

        private void lbl_MouseUp(object sender, MouseEventArgs e) {
            var senderLabel = sender as Label;
            senderLabel.BackgroundImage = Resources.button_bg_hover;
        }

        private void lbl_Leave(object sender, EventArgs e) {
            var senderLabel = sender as Label;
            senderLabel.BackgroundImage = Resources.button_bg;
        }

        /// <summary>
        /// Maps the shortened display name back to the full hardware encoder name. The combo text
        /// is used as a regex pattern against the full name, so the entry DisplayChannel builds by
        /// removing " Encoder" matches and the full name is returned for isHw and btnOK_Click to
        /// compare against.
        /// </summary>
        private string cboCodecText {
            get {
                return Regex.IsMatch("AVerMedia H.264 Encoder", cboCodec.Text) ? "AVerMedia H.264 Encoder" : cboCodec.Text;
            }
        }

        /// <summary>
        /// Index 0 of the supported list counts as the default resolution, so a match there, or no
        /// match, gives "default".
        /// </summary>
        private string GetResolutionsText(int width, int height) {
            var resolutions = GetSupportedResolutions(cboCodecText);
            int toFind = resolutions.FindIndex(res => (res.Width == width && res.Height == height));
            return toFind > 0 ? string.Format("{0} x {1}", resolutions[toFind].Width, resolutions[toFind].Height) : "default";
        }

        private int GetResolutionsIndex(int width, int height) {
            var resolutions = GetSupportedResolutions(cboCodecText);
            int toFind = resolutions.FindIndex(res => (res.Width == width && res.Height == height));
            return toFind;
        }

        /// <summary>
        /// An index of 0 or below means default and yields 0 x 0, which btnOK_Click treats as no
        /// custom resolution.
        /// </summary>
        private void GetResolutionValues(int index, out int width, out int height) {
            if(index>0) {
                var resolutions = base.GetSupportedResolutions(cboCodecText);
                width = resolutions[index].Width;
                height = resolutions[index].Height;
            }
            else {
                width = height = 0;
            }
            
        }

        /// <summary>
        /// Shows the host prompt; Retry leads to a yes/no license offer, and Yes opens the buy page
        /// with pp=WebForm.
        /// </summary>
        protected void PromptLicenseOfferForCustomResolution() {
            var dr = Host.ShowPrompt(PurchasePoint.Url, GetLocalizedText("lblLoginTitle"), "");
            if (dr == DialogResult.Retry) {
                dr = MessageBox.Show(GetLocalizedText("msgChannelResolutionLicenseOffer", "Setting channel output resolution is only available to licensed users.\r\rWould you like to purchase a license now?"), GetLocalizedText ("lblLoginTitle"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            }
            if (dr == DialogResult.Yes) {
                Utils.OpenLinkInBrowser(BriviRa.Quamelix.AddinFramework.Utils.AddRequiredQueryStrings(BriviRa.Quamelix.AddinFramework.ChannelProps.BuyPageUrl, "pp=WebForm"));
            }
        }

        /// <summary>
        /// Opens the preset dialog at the click point. A codec change not yet handled is applied
        /// first so the preset matches the current codec. In Custom mode the dialog edits that
        /// codec's custom slot with a writable extra field; otherwise it shows the quality preset
        /// read-only, and _preset takes whatever param the dialog leaves.
        /// </summary>
        private void pictureBoxSettings_Click(object sender, EventArgs e) {
            if(_codec != cboCodecText) cboCodec_SelectedIndexChanged(null, null);

            var pictureBox = sender as PictureBox;

            if (!pictureBox.Enabled) return;

            var me = e as MouseEventArgs;

            var config = new CustomConfig();
            config.Location = pictureBox.PointToScreen(me.Location);
            config.mode = "cbr";
            var useUserPreset = cboQuality.SelectedIndex == 4;
            config.param = useUserPreset ? (_customPreset[cboCodec.SelectedIndex]) : GetPresetByQuality(cboQuality.SelectedIndex);
            veconfig = config;
            config.keyint = _keyint;
            config.txtExtra.ReadOnly = !useUserPreset;
            config.ShowDialog(this);
            _preset = config.param;
            if (useUserPreset) _customPreset[cboCodec.SelectedIndex] = _preset;
        }

        /// <summary>
        /// Derives the quality index from the saved "quality" config, treating a missing or
        /// non-numeric value as Custom (4), and loads _preset from Channel.CodecCommands if it is
        /// empty. For the software codec a non-Custom index is checked against X264Config: a saved
        /// "ex:preset:veryfast&amp;ex:crf:18" loads as "&amp;ex:preset:veryfast&amp;ex:crf:18" and
        /// returns 3, and any other string returns 4.
        /// </summary>
        private int GetQualityIndex() {
            int quality = 0;
            if(_preset.Length == 0) {
                if(!string.IsNullOrEmpty(Channel.CodecCommands))
                    _preset = "&" + Channel.CodecCommands;
            }
            try {
                quality = Convert.ToInt32(Channel.GetRtmpConfig("quality"));
            }
            catch(Exception) {
                quality = 4;
            }
            if (!isQS && !isVCE && !isHw && quality != 4) {
                if (_preset.Equals(X264Config[0])) quality = 0; else if (_preset.Equals(X264Config[1])) quality = 1; else if (_preset.Equals(X264Config[2])) quality = 2; else if (_preset.Equals(X264Config[3])) quality = 3; else quality = 4;
            }
            return quality;
        }

        /// <summary>
        /// Outside DisplayChannel, indexes 0 to 3 load the array preset for the current codec.
        /// Custom reloads the saved commands only when the selected codec is the saved one and has
        /// commands; otherwise _preset is kept.
        /// </summary>
        private void cboQuality_SelectedIndexChanged(object sender, EventArgs e) {
            var cb = sender as ComboBox;
            if (cb == null) return;
            if(cb.SelectedIndex < 4 && !isDisplaying) {
                if (isQS) _preset = QuickSyncConfig[cb.SelectedIndex]; 
                else if (isVCE) _preset = VideoCodecEngineConfig[cb.SelectedIndex]; 
                else if (isHw) _preset = AVermediaConfig[cb.SelectedIndex]; 
                else _preset = X264Config[cb.SelectedIndex];
            }
            else if (Channel.VCodec == Convert.ToString(cboCodec.SelectedValue) && cb.SelectedIndex == 4 && !string.IsNullOrEmpty(Channel.CodecCommands) && !isDisplaying) {
                _preset = "&" + Channel.CodecCommands;
            }

            UpdateInfoDisplay();
        }

        /// <summary>
        /// Bitrates are shown in kbps; btnOK_Click multiplies by 1000 when saving.
        /// </summary>
        protected override bool UseKbitAudioRate {
            get {
                return true;
            }
        }

        /// <summary>
        /// Wired to Leave on cboCodec and to Enter on cboQuality and cboAudioCodec, so a codec
        /// change not yet handled is processed when focus moves on.
        /// </summary>
        private void cboCodec_Leave(object sender, EventArgs e) {
            if (_codec != cboCodecText) cboCodec_SelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// Normalises a stored channel without the form. It resolves the quality index, rebuilds
        /// CodecCommands from the matching preset array and, for the software codec, derives
        /// X264Presets the same way btnOK_Click does. A hardware codec whose encoder is no longer
        /// reported gets quality 0 and the first software preset, while VCodec stays as saved.
        /// </summary>
        protected override void OnBeforeFixChannelSettings(bool isEditing) {
            base.OnBeforeFixChannelSettings(isEditing);
            if (Channel == null) return;
            int quality;
            string codecCommands;
            if (string.IsNullOrEmpty(Channel.VCodec) || Channel.VCodec.Contains("x264")) {
                Channel.Preset = _preset = "";
                Channel.X264Presets = new string[] { };
                try {
                    quality = Convert.ToInt32(Channel.GetRtmpConfig("quality"));
                }
                catch {
                    quality = 4;
                }

                // The assignment inside the test runs only when quality is 4 and loads the saved
                // commands; Custom with no commands becomes Standard. Math.Max keeps a negative
                // saved index at 0.
                if (quality == 4 && (_preset = (Channel.CodecCommands ?? "")).Length == 0) quality = 0;
                if(quality != 4) _preset = X264Config[Math.Max(quality, 0)];
                Channel.SetRtmpConfig("quality", Convert.ToString(quality));

                codecCommands = string.Join("&", _preset.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries));
                Channel.CodecCommands = codecCommands;

                string[] x264presets = Regex.Split(codecCommands, "^&?ex:preset:[^&]+");
                if (x264presets.Length > 1) {
                    int presetEnd = codecCommands.IndexOf(x264presets[1]);
                    if (presetEnd >= 0) {
                        x264presets = Regex.Split(codecCommands.Substring(0, presetEnd), "^&?ex:preset:");
                        if (x264presets.Length > 1) {
                            Channel.X264Presets = new[] { x264presets[1] };
                        }
                    }
                }


            }
            else if (Channel.VCodec.Contains("h264qs") || Channel.VCodec.Contains("h264vce") || Channel.VCodec.Contains("libh264aver")) {
                bool isQS = Channel.VCodec.Contains("h264qs"), isVCE = Channel.VCodec.Contains("h264vce");
                Channel.MaxBitrate = Channel.BufferSize = "";// so it doesn't block encoding
                Channel.Preset = _preset = "";
                Channel.X264Presets = new string[] { };

                try {
                    quality = Convert.ToInt32(Channel.GetRtmpConfig("quality"));
                }
                catch {
                    quality = 4;
                }
                if (quality == 4 && (_preset = (Channel.CodecCommands ?? "")).Length == 0) quality = 0;

                if (quality != 4) _preset = isQS ? QuickSyncConfig[Math.Max(quality, 0)] : 
                        (isVCE ? VideoCodecEngineConfig[Math.Max(quality, 0)] : AVermediaConfig[Math.Max(quality,0)]);

                var encoderAvailable = isQS ? Host.IsHwEncoderAvailable("QuickSync H.264") : isVCE
                    ? Host.IsHwEncoderAvailable("VideoCodecEngine H.264")
                    : Host.IsHwEncoderAvailable("AVerMedia H.264 Encoder");

                if (!encoderAvailable) {
                    quality = 0;
                    _preset = X264Config[quality];
                }
                Channel.SetRtmpConfig("quality", Convert.ToString(quality));

                if (encoderAvailable) {
                    if (!isQS) Channel.MaxBitrate = "0k";
                }


                // Drops empty segments, e.g. "&ex:quality:high" becomes "ex:quality:high".
                Channel.CodecCommands = string.Join("&",_preset.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries));
            }
        }

        #region Mixer settings Getter
        /// <summary>
        /// Read once from the host and cached per instance.
        /// </summary>
        protected decimal MixerFps {
            get {
                if (!_mixerFps.HasValue)
                    _mixerFps = Convert.ToDecimal(Host.GetProperty("framerate"));
                return _mixerFps.GetValueOrDefault();
            }
        }
        decimal? _mixerFps,_mixerRes;
        /// <summary>
        /// Pixel count of the host's "w,h" resolution, e.g. "1280,720" gives 921600, cached after
        /// the first read.
        /// </summary>
        internal decimal MixerRes {
            get {
                if (!_mixerRes.HasValue) {
                    var res = Host.GetProperty("resolution").Split (',');
                    var w1 = Convert.ToDouble (res [0]);
                    var h1 = Convert.ToDouble (res [1]);
                    _mixerRes = Convert.ToDecimal(w1*h1);
                }
                return _mixerRes.GetValueOrDefault();
            }
        }
        #endregion
        #region Dispose
        /// <summary>
        /// Detaches the event handlers attached by the designer and the constructor before
        /// disposing the components and the base form.
        /// </summary>
        protected override void Dispose(bool disposing) {
            FormClosing -= frmChannelProps_FormClosing;
            cboFileType.BeforeDropdown -= this.cboFileType_BeforeDropdown;
            cboFileType.SelectedIndexChanged -= this.cboFileType_SelectedIndexChanged;
            btnOK.Click -= this.btnOK_Click;
            cboAudioFormat.SelectedIndexChanged -= this.cboAudioFormat_SelectedIndexChanged;
            cboAudioBitrate.SelectedIndexChanged -= this.cboAudioBitrate_SelectedIndexChanged;
            cboAudioCodec.BeforeDropdown -= this.cboAudioCodec_BeforeDropdown;
            cboAudioCodec.Enter -= this.cboCodec_Leave;
            cboAudioCodec.SelectedIndexChanged -= this.cboCodec_SelectedIndexChanged;
            cboAudioCodec.DrawItem -= base.PresetComboBox_DrawItem;
            cboAudioCodec.DropDownClosed -= base.PresetComboBox_DropDownClosed;
            btnCancel.Click -= this.btnCancel_Click;
            numSplitFilesAtValue.BeforeUpdateEditText -= this.numMaxFileSize_BeforeUpdateEditText;
            cboCodec.SelectedIndexChanged -= this.cboCodec_SelectedIndexChanged;
            cboCodec.Leave -= this.cboCodec_Leave;
            cboQuality.Enter -= this.cboCodec_Leave;
            cboQuality.SelectedIndexChanged -= cboQuality_SelectedIndexChanged;
            pictureBoxSettings.Click -= this.pictureBoxSettings_Click;
            grpVideoEncoding.Paint -= PaintBorderlessGroupBox;
            grpAudioEncoding.Paint -= PaintBorderlessGroupBox;
            pnlMainBorder.Paint -= pnlMainBorder_Paint;
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Dispose
    }
}
