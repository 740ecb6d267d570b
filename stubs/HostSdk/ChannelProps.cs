// Stand-in for the broadcaster's add-in SDK: the base forms of a channel's settings dialog, built from
// plain WinForms controls, calling the hooks the add-ins override. Not the broadcaster's code.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using QuameLix.ControlLibrary;

namespace BriviRa.Quamelix.AddinFramework
{
    /// <summary>The settings dialog of one channel.</summary>
    public class ChannelProps : Form
    {
        Channel _channel;
        Channel _defaults = new Channel { MaxBitrate = "1000k", AudioFormat = "5", ABitRate = "128000", ACodec = "libfaacext&profile:aac_low", VCodec = "libx264", Preset = "veryfast" };

        protected List<ResourceManager> ResMgrs = new List<ResourceManager>();

        public virtual Channel Channel
        {
            get { return _channel; }
            set
            {
                _channel = value;
                UseDefaultStageResolution = value == null || !value.DontUseDefaultMixerResolution;
            }
        }

        public IAddinHost Host { get; set; }

        public virtual Guid ServiceId { get { return Guid.Empty; } }

        OAuth _oauth;

        /// <summary>The channel's auth object; a plain one where the add-in brings none.</summary>
        internal virtual IAuth OAuth { get { return _oauth ?? (_oauth = new OAuth()); } }

        /// <summary>The user agent the broadcaster's Flash player reports to RTMP servers.</summary>
        internal virtual string FlashUserAgent { get { return "FMLE/3.0 (compatible; FMSc/1.0)"; } }

        protected virtual Channel ChannelDefaults { get { return _defaults; } }

        /// <summary>The broadcaster's own channel defaults, whatever ChannelDefaults an add-in gives.</summary>
        protected Channel ChannelDefaults2 { get { return _defaults; } }

        protected virtual bool UseKbitAudioRate { get { return false; } }

        /// <summary>Where the broadcaster sells its licence.</summary>
        public static string BuyPageUrl = "https://shop.broadcaster.example/buy";

        /// <summary>Set when the user has edited the form since it was loaded or saved.</summary>
        protected bool _changed;

        /// <summary>The audio codecs offered: codec to display name. Null makes FillAudioCodecList reload them.</summary>
        protected Dictionary<string, string> AudioCodecs { get; set; }

        static readonly string[] AudioFormats = { "11025 Hz, mono", "11025 Hz, stereo", "22050 Hz, mono", "22050 Hz, stereo", "44100 Hz, mono", "44100 Hz, stereo", "48000 Hz, mono", "48000 Hz, stereo" };

        /// <summary>The audio bitrates offered for each audio format index, in the unit the form shows (kbit/s where UseKbitAudioRate).</summary>
        protected int[][] AudioBitrates
        {
            get
            {
                var rates = new[] { 32000, 48000, 64000, 96000, 112000, 128000, 160000, 192000, 256000, 320000 };
                return AudioFormats.Select(f => rates.Select(b => UseKbitAudioRate ? b / 1000 : b).ToArray()).ToArray();
            }
        }

        /// <summary>The VBV buffer as a multiple of the max bitrate.</summary>
        protected decimal MaxBitrateToBufferSizeMultiplier { get { return 2; } }

        /// <summary>The software video codec.</summary>
        protected string DefaultCodec { get { return "libx264ext"; } }

        /// <summary>True while the channel streams at the stage's own size.</summary>
        protected bool UseDefaultStageResolution { get; set; } = true;

        protected bool HideFramerateSetting { get; set; }
        protected bool HideResolutionSetting { get; set; }

        protected ToolTip TooltipControl { get; set; }

        /// <summary>The add-in's file version.</summary>
        protected string FileVersion
        {
            get { return System.Diagnostics.FileVersionInfo.GetVersionInfo(new Uri(GetType().Assembly.CodeBase).LocalPath).FileVersion ?? GetType().Assembly.GetName().Version.ToString(); }
        }

        static readonly string[] X264Presets = { "ultrafast", "superfast", "veryfast", "faster", "fast", "medium", "slow", "slower", "veryslow" };

        protected void FillAudioCodecList(ComboBox cbo)
        {
            if (AudioCodecs == null)
                AudioCodecs = new Dictionary<string, string> { { "libmp3lame", "MP3" }, { "libfaacext&profile:aac_low", "AAC" }, { "libspeexext", "Speex" } };
            cbo.DataSource = null;
            cbo.DataSource = new BindingSource { DataSource = AudioCodecs };
            cbo.ValueMember = "Key";
            cbo.DisplayMember = "Value";
        }

        /// <summary>The audio formats of a codec: format index to its description.</summary>
        protected void RebindAudioFormatList(ComboBox cbo, string codec)
        {
            cbo.DataSource = null;
            cbo.Items.Clear();
            cbo.DisplayMember = "Value";
            for (int i = 0; i < AudioFormats.Length; i++)
                cbo.Items.Add(new KeyValuePair<int, string>(i, AudioFormats[i]));
            cbo.SelectedIndex = 5;
        }

        protected void RebindAudioFormatListEx(ComboBox cbo, string codec)
        {
            RebindAudioFormatList(cbo, codec);
        }

        /// <summary>Raised before a new audio codec takes effect; a handler may cancel it.</summary>
        protected virtual void OnAudioCodecChanged(object sender, CancelEventArgs e)
        {
        }

        protected void FillPresetList(ComboBox cbo)
        {
            cbo.Items.Clear();
            cbo.Items.AddRange(X264Presets);
        }

        /// <summary>"preset&amp;extra parameters" of a channel.</summary>
        protected string CombinePresetsAndCommandsFiles(Channel channel)
        {
            return string.IsNullOrEmpty(channel.CodecCommands) ? channel.Preset : channel.Preset + "&" + channel.CodecCommands;
        }

        protected void SplitPresetsAndCommandsFiles(string presets, Channel channel)
        {
            var parts = presets.Split(new[] { '&' }, 2);
            channel.Preset = parts[0];
            channel.CodecCommands = parts.Length > 1 ? parts[1] : "";
        }

        /// <summary>Checks "preset&amp;name=value:name=value"; error tells what is wrong.</summary>
        protected bool CheckPresetsInput(string presets, ref string error)
        {
            var parts = presets.Split(new[] { '&' }, 2);
            if (parts[0] != "" && Array.IndexOf(X264Presets, parts[0]) < 0)
                error = string.Format(GetLocalizedText("msgUnknownPreset", "Unknown encoder preset: {0}"), parts[0]);
            else if (parts.Length > 1 && parts[1].Split(':').Any(p => p != "" && !System.Text.RegularExpressions.Regex.IsMatch(p, @"^[\w-]+=[^=]*$")))
                error = GetLocalizedText("msgInvalidCodecParameters", "Extra parameters must be name=value pairs separated by ':'.");
            else
                return true;
            return false;
        }

        /// <summary>The output sizes a codec supports; the first stands for the stage's own size.</summary>
        protected List<Resolution> GetSupportedResolutions(string codec)
        {
            return new List<Resolution>
            {
                new Resolution(), new Resolution { Width = 640, Height = 360 }, new Resolution { Width = 854, Height = 480 },
                new Resolution { Width = 1280, Height = 720 }, new Resolution { Width = 1920, Height = 1080 },
            };
        }

        protected void PresetComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            var cbo = (ComboBox)sender;
            e.DrawBackground();
            if (e.Index >= 0)
                TextRenderer.DrawText(e.Graphics, cbo.GetItemText(cbo.Items[e.Index]), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.Left);
        }

        protected void PresetComboBox_DropDownClosed(object sender, EventArgs e)
        {
        }

        /// <summary>The broadcaster drops its pending input checks here; the stand-in keeps none.</summary>
        protected void ClearInputs()
        {
        }

        /// <summary>The stand-in has one plain look, so there is no theme to apply.</summary>
        protected void ApplyTheme()
        {
        }

        protected void ResetControlSkins(Control control)
        {
        }

        /// <summary>Settings equal to the defaults may be stored empty; the stand-in stores every value as set.</summary>
        protected void SetChannelDefaults(bool nullIfEqualsDefault)
        {
        }

        /// <summary>Offers the licence that a feature needs, through the broadcaster's prompt.</summary>
        protected DialogResult PromptLicenseOffer(string feature, string title)
        {
            return Host.ShowPrompt(PurchasePoint.Url, title ?? GetLocalizedText("lblLoginTitle"), feature);
        }

        protected DialogResult PromptLicenseOfferForAvermedia()
        {
            return PromptLicenseOffer("libh264aver", null);
        }

        /// <summary>The viewer monitor of a live channel, where the add-in has one.</summary>
        public virtual IStreamStat CreateStreamMonitor(string channelName)
        {
            return null;
        }

        /// <summary>A value of an account's profile, kept in the host's share data under the profile's id.</summary>
        public T GetProfileData<T>(string profileId, string name)
        {
            var profiles = ServicePropertiesList.Deserialize(Host.LoadShareServiceData(profileId));
            var value = profiles.Count == 0 ? null : profiles[0].GetStringProperty(name);
            return value == null ? default(T) : (T)Convert.ChangeType(value, typeof(T));
        }

        public void SetProfileData(string profileId, string name, string value)
        {
            var profiles = ServicePropertiesList.Deserialize(Host.LoadShareServiceData(profileId));
            if (profiles.Count == 0)
                profiles.Add(new ServiceProperties());
            profiles[0].SetStringProperty(name, value);
            Host.StoreShareServiceData(profileId, profiles.Serialize());
        }

        /// <summary>A line of the broadcaster's log (null writes an empty line).</summary>
        public void WriteLogLine(string line)
        {
            Console.WriteLine(line ?? "");
        }

        public string GetLocalizedText(string key)
        {
            return GetLocalizedText(key, null);
        }

        public string GetLocalizedText(string key, string defaultText)
        {
            return defaultText ?? key;
        }

        protected virtual void LoadResourceManagers()
        {
        }

        protected virtual void OnBeforeFixChannelSettings(bool isEditing)
        {
        }

        /// <summary>Set where the form made a new channel from the defaults itself.</summary>
        protected bool isNewChannel;

        /// <summary>Load: the add-in fixes the channel's settings (a new channel is null here unless the form made it).</summary>
        protected override void OnLoad(EventArgs e)
        {
            LoadResourceManagers();
            OnBeforeFixChannelSettings(Channel != null && !isNewChannel);
            TrackEdits(this);
            base.OnLoad(e);
        }

        /// <summary>Any edit of a field from now on sets _changed.</summary>
        void TrackEdits(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                if (control is TextBoxBase || control is BorderlessTextField)
                    control.TextChanged += (s, e) => _changed = true;
                else if (control is ComboBox)
                    ((ComboBox)control).SelectedIndexChanged += (s, e) => _changed = true;
                else if (control is NumericUpDown)
                    ((NumericUpDown)control).ValueChanged += (s, e) => _changed = true;
                else if (control is CheckBox)
                    ((CheckBox)control).CheckedChanged += (s, e) => _changed = true;
                else
                    TrackEdits(control);
            }
        }
    }

    /// <summary>The settings dialog of a channel on a streaming service that the user signs in to.</summary>
    public class ChannelPropsForm1 : ChannelProps
    {
        OAuth _auth;
        protected string _serviceName;
        protected ResourceManager _resourceManager;
        protected bool fetchChannels = true;
        protected ServicePropertiesList _serviceProfiles = new ServicePropertiesList();

        protected GroupBox grpChannelCustom, grpChannel, grpVideoEncoding, grpAudioEncoding;
        protected PictureBox pictureBox1, pictureBox2;
        protected Panel pnlBwTest, pnlMainBorder, pnlNConfigure, pnlNExtra, pnlNBuffer, pnlNResolution, pnlNPreset, pnlNMaxKeyint, pnlNQuality, pnlStrictCBR;
        protected NumericUpDown numMaxBitrate;
        protected NumericUpDownEx2 numMaxBitrate2;
        protected Label lblRtmpUrl, lblStreamName, lblLink, lblDescription, lblFlashUserAgent2;
        protected ComboBox cboFlashUserAgent2, cboCodec, cboMode;
        protected Label lblVideoEncoding, lblNCodec, lblQMode, lblAudioEncoding, lblNVBuffer, lblNBuffer2, lblNVKeyint, lblNMaxKeyint2, lblStrictCBR, lblVStrictCBR;
        protected ToolTip toolTip1;
        protected TextBox txtnumBitrate;
        protected Label lblIngest, lblChannel, lblTestBW, lblStreamChannel, lblLiveUsername, lblLivePassword, lblName, lblVersion, lblNMaxBitrate, lblNACodec, lblNAudioBitrate, lblNAudioFormat;
        protected ComboBox cboIngest, cboStreamChannel, cboAudioBitrate, cboAudioFormat;
        protected ComboBoxEx2 cboAudioCodec;
        protected CheckBox chkRecordStream, rtmp1ch;
        protected Button btnOK, btnCancel;
        protected BorderlessTextField txtUsername, txtPassword, txtName, txtLink, txtDescription, txtStreamName, txtRtmpUrl;
        protected LinkLabel lnkSignUpHere;

        public ChannelPropsForm1()
        {
            InitializeBase();
        }

        /// <summary>The form's auth object; StreamAuth is the same slot where it is a StreamAuth.</summary>
        protected OAuth _oAuth
        {
            get { return _auth; }
            set { _auth = value; if (StreamAuth != null) StreamAuth.Channel = Channel; }
        }

        protected StreamAuth StreamAuth
        {
            get { return _auth as StreamAuth; }
            set { _oAuth = value; }
        }

        internal override IAuth OAuth { get { return _auth; } }

        public override Channel Channel
        {
            get { return base.Channel; }
            set { base.Channel = value; if (StreamAuth != null) StreamAuth.Channel = value; }
        }

        /// <summary>A service sign-in shows the login group; otherwise the channel's own address fields show.</summary>
        protected bool RequiresLogin
        {
            get { return _requiresLogin; }
            set { ShowLoginGroup(_requiresLogin = value); }
        }

        bool _requiresLogin, _loginGroup;

        /// <summary>Shows the sign-in group, or the group of the channel's own address fields.</summary>
        protected void ShowLoginGroup(bool login)
        {
            _loginGroup = grpChannel.Visible = login;
            grpChannelCustom.Visible = !login;
        }
        protected bool SelectFlashUserAgent { get; set; }
        protected bool FetchChannelsOnUsernameInput { get; set; } = true;
        protected bool UseWin7Aac { get { return false; } }

        /// <summary>The profiles of the accounts signed in to from this form.</summary>
        public ServicePropertiesList ServiceProfiles { get { return _serviceProfiles; } }

        protected string SignUpLinkText { set { lnkSignUpHere.Text = value; } }

        protected string SignUpLinkUrl
        {
            get { return lnkSignUpHere.Tag as string; }
            set { lnkSignUpHere.Tag = value; }
        }

        /// <summary>Lays out the encoding value table: its visible cells side by side.</summary>
        protected void PositionVESTable()
        {
            int x = 0;
            foreach (var cell in new[] { pnlNQuality, pnlNMaxKeyint, pnlNPreset, pnlNBuffer, pnlNResolution, pnlNExtra, pnlStrictCBR }.Where(p => p.Visible))
            {
                cell.Left = x;
                x += cell.Width;
            }
            OnAfterPositionVesTable();
        }

        protected virtual void OnAfterPositionVesTable()
        {
        }

        /// <summary>Puts every cell of the encoding value table back in its place.</summary>
        void ResetVesTable()
        {
            int x = 0;
            foreach (var cell in new[] { pnlNQuality, pnlNMaxKeyint, pnlNPreset, pnlNBuffer, pnlNResolution, pnlNExtra, pnlStrictCBR })
            {
                cell.Left = x;
                x += cell.Width;
            }
            OnAfterResetVesTable();
        }

        protected virtual void OnAfterResetVesTable()
        {
        }

        protected virtual QuameLix.ControlLibrary.VideoEncodingConfig GetVideoEncodingConfigDialog()
        {
            return new QuameLix.ControlLibrary.VideoEncodingConfig();
        }

        protected virtual void OnVideoEncodingConfigBeforeShowDialog(QuameLix.ControlLibrary.VideoEncodingConfig vec)
        {
        }

        protected virtual void OnVideoEncodingConfigAfterShowDialog(QuameLix.ControlLibrary.VideoEncodingConfig vec)
        {
        }

        /// <summary>The gear: the channel's encoder settings in the advanced dialog, taken back when it closes.</summary>
        void ShowVideoEncodingConfig()
        {
            using (var vec = GetVideoEncodingConfigDialog())
            {
                vec.preset = Channel.Preset;
                vec.buffer = Channel.BufferSize.TrimEnd('k');
                vec.keyint = Channel.KeyInt;
                vec.param = Channel.CodecCommands;
                vec.quality = Channel.Quality;
                OnVideoEncodingConfigBeforeShowDialog(vec);
                vec.ShowDialog(this);
                Channel.Preset = vec.preset;
                Channel.BufferSize = vec.buffer == "0" ? "" : vec.buffer + "k";
                Channel.KeyInt = vec.keyint;
                Channel.CodecCommands = vec.param;
                Channel.Quality = vec.quality;
                OnVideoEncodingConfigAfterShowDialog(vec);
            }
        }

        /// <summary>
        /// Load: a new channel starts from the defaults and is shown. Then, unless the add-in has
        /// listed the channels itself, the user name is checked as leaving its field does, so an
        /// add-in that lists its own channels (and servers) on it does so; where that lists none,
        /// the channels are fetched for the channel as it is, before the add-in's own load reads them.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (Channel == null)
            {
                isNewChannel = true;
                Channel = ChannelDefaults.Clone();
            }
            base.OnLoad(e);
            SetChannelToUi();
            if (FetchChannelsOnUsernameInput && cboStreamChannel.Items.Count == 0)
            {
                txtUsername.Validate();
                if (fetchChannels && cboStreamChannel.Items.Count == 0)
                    FetchChannels2();
            }
            ResetVesTable();
            _changed = false;
        }

        protected virtual void SetChannelToUi()
        {
            txtUsername.Text = Channel.Username;
            txtPassword.Text = Channel.Password;
            if (_oAuth != null)
            {
                _oAuth.Username = Channel.Username;
                _oAuth.Password = Channel.Password;
                _oAuth.StreamChannel = Channel.StreamChannel;
            }
            txtName.Text = Channel.Name;
            txtRtmpUrl.Text = Channel.RtmpUrl;
            txtStreamName.Text = Channel.StreamName;
            txtLink.Text = Channel.Link;
            txtDescription.Text = Channel.Description;
            // A form that lists no channels when shown shows the saved one.
            if (!FetchChannelsOnUsernameInput && !string.IsNullOrEmpty(Channel.StreamChannel))
                BindStreamChannels(new Dictionary<string, string> { { Channel.StreamChannel, Channel.Link } });
            decimal bitrate;
            if (decimal.TryParse((Channel.MaxBitrate ?? "").TrimEnd('k'), out bitrate))
                numMaxBitrate.Value = Math.Max(numMaxBitrate.Minimum, Math.Min(numMaxBitrate.Maximum, bitrate));
            FillAudioCodecList(cboAudioCodec);
            if (!AudioCodecs.ContainsKey(Channel.ACodec))
            {
                AudioCodecs[Channel.ACodec] = Channel.ACodec;
                FillAudioCodecList(cboAudioCodec);
            }
            cboAudioCodec.SelectedValue = Channel.ACodec;
            RebindAudioFormatList(cboAudioFormat, Channel.ACodec);
            int format;
            if (int.TryParse(Channel.AudioFormat, out format) && format < cboAudioFormat.Items.Count)
                cboAudioFormat.SelectedIndex = format;
            cboAudioBitrate.Items.Clear();
            cboAudioBitrate.Items.AddRange(AudioBitrates[cboAudioFormat.SelectedIndex].Select(b => (object)b.ToString()).ToArray());
            int abitrate;
            int.TryParse(Channel.ABitRate, out abitrate);
            cboAudioBitrate.SelectedItem = (UseKbitAudioRate ? abitrate / 1000 : abitrate).ToString();
            chkRecordStream.Checked = Channel.RecordStream;
            fetchChannels = true;
        }

        protected virtual void SetChannelFromUi()
        {
            Channel.ServiceName = _serviceName;
            Channel.Username = txtUsername.Text;
            Channel.Password = txtPassword.Text;
            Channel.Name = string.IsNullOrEmpty(txtName.Text) ? _serviceName : txtName.Text;
            if (cboStreamChannel.SelectedItem is KeyValuePair<string, string>)
            {
                var selected = (KeyValuePair<string, string>)cboStreamChannel.SelectedItem;
                Channel.StreamChannel = selected.Key;
                Channel.Link = selected.Value;
            }
            if (_oAuth != null)
                _oAuth.StreamChannel = Channel.StreamChannel;
            if (!_loginGroup)
            {
                Channel.RtmpUrl = txtRtmpUrl.Text;
                Channel.StreamName = txtStreamName.Text;
                Channel.Link = txtLink.Text;
                Channel.Description = txtDescription.Text;
            }
            if (cboIngest.Visible && cboIngest.SelectedValue is string)
                Channel.RtmpUrl = (string)cboIngest.SelectedValue;
            Channel.MaxBitrate = numMaxBitrate.Value + "k";
            Channel.ACodec = Convert.ToString(cboAudioCodec.SelectedValue);
            int abitrate;
            if (int.TryParse(cboAudioBitrate.Text, out abitrate))
                Channel.ABitRate = (UseKbitAudioRate ? abitrate * 1000 : abitrate).ToString();
            Channel.AudioFormat = ((KeyValuePair<int, string>)cboAudioFormat.SelectedItem).Key.ToString();
            Channel.RecordStream = chkRecordStream.Checked;
        }

        /// <summary>Signs in with the typed user name and password and lists the account's channels.</summary>
        protected void FetchChannels2()
        {
            if (_oAuth == null)
                return;
            _oAuth.Username = txtUsername.Text;
            _oAuth.Password = txtPassword.Text;
            Dictionary<string, string> channels;
            try
            {
                using (new WaitCursor())
                    channels = _oAuth.GetChannels() ?? new Dictionary<string, string>();
            }
            catch (Exception ex) when (ex is ShowMessageException || ex is System.Net.WebException)
            {
                MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                channels = new Dictionary<string, string>();
            }
            fetchChannels = false;
            BindStreamChannels(channels);
            if (channels.Count == 0 && txtUsername.Text != "" && txtPassword.Text != "")
                MessageBox.Show(GetLocalizedText("StreamChannelIsEmpty", "No channel was found for this account."), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>Lists the channels (display name to value) and selects the one the user has selected, else the saved one, else the first.</summary>
        void BindStreamChannels(Dictionary<string, string> channels)
        {
            var selected = cboStreamChannel.SelectedItem as KeyValuePair<string, string>?;
            var current = selected != null && channels.ContainsKey(selected.Value.Key) ? selected.Value.Key : Channel.StreamChannel;
            cboStreamChannel.DataSource = null;
            cboStreamChannel.DisplayMember = "Key";
            cboStreamChannel.ValueMember = "Value";
            cboStreamChannel.DataSource = new BindingSource { DataSource = channels };
            if (current != null && channels.ContainsKey(current))
                cboStreamChannel.SelectedIndex = channels.Keys.ToList().IndexOf(current);
        }

        protected void txtUsername_TextChanged(object sender, EventArgs e)
        {
            fetchChannels = true;
        }

        /// <summary>Image-button labels show pressed while the mouse is down on them.</summary>
        protected void lbl_MouseDown(object sender, MouseEventArgs e)
        {
            ((Label)sender).BorderStyle = BorderStyle.Fixed3D;
        }

        protected void lbl_MouseUp(object sender, MouseEventArgs e)
        {
            ((Label)sender).BorderStyle = BorderStyle.None;
        }

        protected void lbl_MouseHover(object sender, EventArgs e)
        {
            ((Label)sender).Cursor = Cursors.Hand;
        }

        protected void lbl_MouseLeave(object sender, EventArgs e)
        {
            ((Label)sender).BorderStyle = BorderStyle.None;
        }

        protected void lbl_Leave(object sender, EventArgs e)
        {
            ((Label)sender).BorderStyle = BorderStyle.None;
        }

        protected void lbl_Paint(object sender, PaintEventArgs e)
        {
        }

        protected void txtUsername_Validated(object sender, EventArgs e)
        {
            if (FetchChannelsOnUsernameInput && fetchChannels)
                FetchChannels2();
        }

        protected virtual bool OnBeforeValidate()
        {
            return true;
        }

        /// <summary>Around the host's bandwidth test of the channel.</summary>
        protected virtual void OnBeforeTestBandwidth()
        {
        }

        /// <summary>Test bandwidth: the host tests the channel as it stands, between the add-in's two hooks.</summary>
        void TestBandwidth()
        {
            OnBeforeTestBandwidth();
            var test = Host.GetType().GetMethod("TestBandwidth");
            if (test != null)
                test.Invoke(Host, new object[] { Channel, new Action<TestBandwidthEventArgs>(e => { }), new Action<TestBandwidthEventArgs>(e => { }) });
            OnAfterTestBandwidth();
        }

        protected virtual void OnAfterTestBandwidth()
        {
        }

        /// <summary>Raised before a new audio bitrate takes effect; a handler may cancel it.</summary>
        protected virtual void OnAudioBitrateChanged(object sender, CancelEventArgs e)
        {
        }

        protected virtual bool ChannelIsValid2()
        {
            if (RequiresLogin && (string.IsNullOrEmpty(txtUsername.Text) || string.IsNullOrEmpty(txtPassword.Text)))
            {
                MessageBox.Show(GetLocalizedText("msgLoginRequired", "Enter your user name and password."), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>The service check: signs in where the channels are not fetched yet, then asks the auth object for the stream address.</summary>
        protected virtual bool OnAfterValidate()
        {
            if (_oAuth == null || !RequiresLogin)
                return true;
            if (fetchChannels)
                FetchChannels2();
            _oAuth.Username = txtUsername.Text;
            _oAuth.Password = txtPassword.Text;
            try
            {
                if (_oAuth.CheckRtmp())
                    return true;
                MessageBox.Show(GetLocalizedText("msgCheckRtmpFailed", "The service gave no stream address for this account."), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (ShowMessageException ex)
            {
                MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return false;
        }

        protected virtual void OnAfterSave()
        {
        }

        internal virtual void btnOK_Click(object sender, EventArgs e)
        {
            if (!OnBeforeValidate() || !ChannelIsValid2() || !OnAfterValidate())
                return;
            SetChannelFromUi();
            OnAfterSave();
            DialogResult = DialogResult.OK;
        }

        void InitializeBase()
        {
            T Add<T>(Control parent, string name, int x, int y, int w, int h, string text = null) where T : Control, new()
            {
                var c = new T { Name = name, Location = new Point(x, y), Size = new Size(w, h) };
                if (text != null) c.Text = text;
                parent.Controls.Add(c);
                return c;
            }
            SuspendLayout();
            ClientSize = new Size(545, 328);
            toolTip1 = new ToolTip();
            pictureBox1 = Add<PictureBox>(this, "pictureBox1", 6, 12, 63, 210);
            pictureBox2 = Add<PictureBox>(this, "pictureBox2", 6, 230, 16, 16);
            grpChannel = Add<GroupBox>(this, "grpChannel", 71, 12, 462, 68);
            lblLiveUsername = Add<Label>(grpChannel, "lblLiveUsername", 6, 16, 70, 20, "Username:");
            txtUsername = Add<BorderlessTextField>(grpChannel, "txtUsername", 80, 14, 140, 20);
            lblLivePassword = Add<Label>(grpChannel, "lblLivePassword", 226, 16, 70, 20, "Password:");
            txtPassword = Add<BorderlessTextField>(grpChannel, "txtPassword", 300, 14, 150, 20);
            txtPassword.PasswordChar = '*';
            lblStreamChannel = Add<Label>(grpChannel, "lblStreamChannel", 6, 42, 70, 20, "Channel:");
            cboStreamChannel = Add<ComboBox>(grpChannel, "cboStreamChannel", 80, 40, 140, 21);
            cboStreamChannel.DropDownStyle = ComboBoxStyle.DropDownList;
            lblIngest = Add<Label>(grpChannel, "lblIngest", 226, 42, 70, 20, "Server:");
            cboIngest = Add<ComboBox>(grpChannel, "cboIngest", 300, 40, 150, 21);
            grpChannelCustom = Add<GroupBox>(this, "grpChannelCustom", 71, 12, 462, 74);
            RequiresLogin = false;
            lblName = Add<Label>(grpChannelCustom, "lblName", 5, 20, 84, 20, "Name:");
            txtName = Add<BorderlessTextField>(grpChannelCustom, "txtName", 89, 20, 368, 20);
            lblRtmpUrl = Add<Label>(grpChannelCustom, "lblRtmpUrl", 5, 20, 84, 20, "RTMP URL:");
            txtRtmpUrl = Add<BorderlessTextField>(grpChannelCustom, "txtRtmpUrl", 89, 20, 368, 20);
            lblStreamName = Add<Label>(grpChannelCustom, "lblStreamName", 5, 89, 84, 20, "Stream name:");
            txtStreamName = Add<BorderlessTextField>(grpChannelCustom, "txtStreamName", 89, 89, 275, 20);
            txtStreamName.TabIndex = 6;
            lblLink = Add<Label>(grpChannelCustom, "lblLink", 5, 112, 84, 20, "Share link:");
            txtLink = Add<BorderlessTextField>(grpChannelCustom, "txtLink", 89, 112, 368, 20);
            lblDescription = Add<Label>(grpChannelCustom, "lblDescription", 5, 135, 84, 20, "Description:");
            txtDescription = Add<BorderlessTextField>(grpChannelCustom, "txtDescription", 89, 135, 368, 20);
            lblFlashUserAgent2 = Add<Label>(grpChannelCustom, "lblFlashUserAgent2", 5, 158, 84, 20, "User agent:");
            cboFlashUserAgent2 = Add<ComboBox>(grpChannelCustom, "cboFlashUserAgent2", 89, 158, 368, 21);
            pnlBwTest = Add<Panel>(grpChannel, "pnlBwTest", 367, 42, 92, 21);
            lblTestBW = Add<Label>(pnlBwTest, "lblTestBW", 0, 0, 92, 21, "Test bandwidth");
            lblTestBW.Click += (s, e) => TestBandwidth();
            lblChannel = Add<Label>(grpChannel, "lblChannel", 6, 68, 0, 0);
            grpVideoEncoding = Add<GroupBox>(this, "grpVideoEncoding", 71, 86, 462, 70, "Video");
            lblVideoEncoding = Add<Label>(grpVideoEncoding, "lblVideoEncoding", 0, 0, 0, 0);
            lblNCodec = Add<Label>(grpVideoEncoding, "lblNCodec", 0, 0, 0, 0);
            cboCodec = Add<ComboBox>(grpVideoEncoding, "cboCodec", 0, 0, 0, 0);
            cboCodec.Visible = false;
            lblQMode = Add<Label>(grpVideoEncoding, "lblQMode", 0, 0, 0, 0);
            cboMode = Add<ComboBox>(grpVideoEncoding, "cboMode", 0, 0, 0, 0);
            cboMode.Visible = false;
            txtnumBitrate = Add<TextBox>(grpVideoEncoding, "txtnumBitrate", 0, 0, 0, 0);
            txtnumBitrate.Visible = false;
            lblNMaxBitrate = Add<Label>(grpVideoEncoding, "lblNMaxBitrate", 6, 18, 90, 20, "Max bitrate (k):");
            numMaxBitrate = Add<NumericUpDown>(grpVideoEncoding, "numMaxBitrate", 100, 16, 80, 20);
            numMaxBitrate.Maximum = 100000;
            numMaxBitrate2 = Add<NumericUpDownEx2>(grpVideoEncoding, "numMaxBitrate2", 100, 16, 80, 20);
            numMaxBitrate2.Visible = false;
            pnlNQuality = Add<Panel>(grpVideoEncoding, "pnlNQuality", 6, 40, 60, 28);
            pnlNMaxKeyint = Add<Panel>(grpVideoEncoding, "pnlNMaxKeyint", 66, 40, 60, 28);
            pnlNPreset = Add<Panel>(grpVideoEncoding, "pnlNPreset", 126, 40, 60, 28);
            pnlNBuffer = Add<Panel>(grpVideoEncoding, "pnlNBuffer", 186, 40, 60, 28);
            pnlNResolution = Add<Panel>(grpVideoEncoding, "pnlNResolution", 246, 40, 60, 28);
            pnlNExtra = Add<Panel>(grpVideoEncoding, "pnlNExtra", 306, 40, 60, 28);
            pnlStrictCBR = Add<Panel>(grpVideoEncoding, "pnlStrictCBR", 366, 40, 60, 28);
            lblNBuffer2 = Add<Label>(pnlNBuffer, "lblNBuffer2", 0, 0, 60, 14, "Buffer");
            lblNVBuffer = Add<Label>(pnlNBuffer, "lblNVBuffer", 0, 14, 60, 14);
            lblNMaxKeyint2 = Add<Label>(pnlNMaxKeyint, "lblNMaxKeyint2", 0, 0, 60, 14, "Keyframes");
            lblNVKeyint = Add<Label>(pnlNMaxKeyint, "lblNVKeyint", 0, 14, 60, 14);
            lblStrictCBR = Add<Label>(pnlStrictCBR, "lblStrictCBR", 0, 0, 60, 14, "Strict CBR");
            lblVStrictCBR = Add<Label>(pnlStrictCBR, "lblVStrictCBR", 0, 14, 60, 14);
            pnlNConfigure = Add<Panel>(grpVideoEncoding, "pnlNConfigure", 430, 40, 24, 28);
            pnlNConfigure.BorderStyle = BorderStyle.FixedSingle;
            pnlNConfigure.Click += (s, e) => ShowVideoEncodingConfig();
            grpAudioEncoding = Add<GroupBox>(this, "grpAudioEncoding", 71, 168, 462, 56, "Audio");
            lblAudioEncoding = Add<Label>(grpAudioEncoding, "lblAudioEncoding", 0, 0, 0, 0);
            lblNACodec = Add<Label>(grpAudioEncoding, "lblNACodec", 6, 22, 45, 20, "Codec:");
            cboAudioCodec = Add<ComboBoxEx2>(grpAudioEncoding, "cboAudioCodec", 52, 20, 110, 21);
            cboAudioCodec.DropDownStyle = ComboBoxStyle.DropDownList;
            lblNAudioBitrate = Add<Label>(grpAudioEncoding, "lblNAudioBitrate", 168, 22, 45, 20, "Bitrate:");
            cboAudioBitrate = Add<ComboBox>(grpAudioEncoding, "cboAudioBitrate", 214, 20, 70, 21);
            cboAudioBitrate.DropDownStyle = ComboBoxStyle.DropDownList;
            lblNAudioFormat = Add<Label>(grpAudioEncoding, "lblNAudioFormat", 290, 22, 50, 20, "Format:");
            cboAudioFormat = Add<ComboBox>(grpAudioEncoding, "cboAudioFormat", 340, 20, 110, 21);
            cboAudioFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            chkRecordStream = Add<CheckBox>(this, "chkRecordStream", 71, 227, 200, 18, "Record the stream");
            rtmp1ch = Add<CheckBox>(this, "rtmp1ch", 71, 245, 200, 18, "Mono audio");
            pnlMainBorder = Add<Panel>(this, "pnlMainBorder", 70, 10, 465, 211);
            pnlMainBorder.SendToBack();
            lblVersion = Add<Label>(this, "lblVersion", 421, 245, 100, 18);
            lnkSignUpHere = Add<LinkLabel>(this, "lnkSignUpHere", 12, 293, 200, 18, "Sign up here");
            lnkSignUpHere.LinkClicked += (s, e) => { if (SignUpLinkUrl != null) System.Diagnostics.Process.Start(SignUpLinkUrl); };
            btnOK = Add<Button>(this, "btnOK", 377, 288, 75, 23, "OK");
            btnOK.Click += btnOK_Click;
            btnCancel = Add<Button>(this, "btnCancel", 458, 288, 75, 23, "Cancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            txtUsername.TextChanged += txtUsername_TextChanged;
            txtPassword.TextChanged += (s, e) => fetchChannels = true;
            txtUsername.Validated += txtUsername_Validated;
            // A form that does not fetch on the user name alone fetches once the password is in.
            txtPassword.Validated += (s, e) => { if (!FetchChannelsOnUsernameInput && fetchChannels) FetchChannels2(); };
            ResumeLayout(false);
        }
    }

    /// <summary>The colours of a form's links.</summary>
    public class LinkColors
    {
        public Color ActiveLinkColor { get; set; }
        public Color LinkColor { get; set; }
        public Color DisabledLinkColor { get; set; }
        public Color VisitedLinkColor { get; set; }
    }

    /// <summary>A streaming service's settings dialog that also offers a panel to update the live channel.</summary>
    public class SocialChannel1 : ChannelPropsForm1
    {
        /// <summary>A social form signs in to its service: user name, password and channel one under another, with no server list.</summary>
        public SocialChannel1()
        {
            ShowLoginGroup(true);
            var rows = new[] { new Control[] { lblLiveUsername, txtUsername }, new Control[] { lblLivePassword, txtPassword }, new Control[] { lblStreamChannel, cboStreamChannel } };
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i][0].SetBounds(6, 16 + 26 * i, 62, 20);
                rows[i][1].Location = new Point(70, 14 + 26 * i);
            }
            lblIngest.Visible = cboIngest.Visible = false;
            pnlBwTest.Location = new Point(367, 66);
            grpChannel.Height = 96;
            grpVideoEncoding.Top = 108;
            grpAudioEncoding.Top = 191;
            chkRecordStream.Top = 252;
            rtmp1ch.Top = 270;
        }

        /// <summary>Whether the chosen video codec is a hardware encoder; the stand-in offers the software one only.</summary>
        protected bool isHw { get { return cboCodec.SelectedIndex > 0; } }

        protected string UserName { get { return Channel == null ? txtUsername.Text : Channel.Username; } }

        /// <summary>The caption of the broadcaster's button that opens the panel.</summary>
        public virtual string AnnounceText { get { return Text; } }

        protected virtual bool IsShowingChannelIntro { get { return false; } }

        protected LinkColors LinkColors
        {
            set
            {
                lnkSignUpHere.ActiveLinkColor = value.ActiveLinkColor;
                lnkSignUpHere.LinkColor = value.LinkColor;
                lnkSignUpHere.DisabledLinkColor = value.DisabledLinkColor;
                lnkSignUpHere.VisitedLinkColor = value.VisitedLinkColor;
            }
        }

        /// <summary>The broadcaster hands the form its host.</summary>
        protected void OnActivate(IAddinHost host)
        {
            Host = host;
        }

        /// <summary>Posts the panel's update to the service.</summary>
        public virtual bool UpdateChannel()
        {
            return true;
        }

        public virtual Control CreateSocialConfigurationGUI(Channel channel)
        {
            return CreateSocialConfigurationGUI(channel, false, UserName);
        }

        public virtual Control CreateSocialConfigurationGUI(Channel channel, bool skipIntro, string userName)
        {
            return null;
        }

        public virtual Bitmap GetSocialButtonImage32x32()
        {
            return null;
        }
    }

    public class SocialChannelProps1 : SocialChannel1
    {
    }
}
