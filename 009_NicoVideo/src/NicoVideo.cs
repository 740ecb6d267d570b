/*
 * Connects a streaming channel to the NicoVideo live service and provides the settings form for
 * it. NicoProps is the form: it sets audio defaults from process-wide flags, rejects low MP3
 * bitrates during validation and creates a NicoAuth bound to itself. When a stream starts,
 * NicoAuth.GetRtmp calls GetTicket to post the email and password to a login endpoint, puts the
 * returned ticket into a publish-status request, and stores the RTMP url, stream id and share link
 * from the reply on the channel. Endpoint urls, parameter templates and the link template come
 * from configuration, which is loaded lazily on first use.
 */
using BriviRa.StreamingSdk;

using BriviRa.Quamelix.AddinFramework;
using OAuthHelper = BriviRa.Quamelix.AddinFramework.OAuthBase;
using Utils = BriviRa.Quamelix.AddinFramework.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Text.RegularExpressions;

using System.Xml;

namespace NicoVideo
{
    class NicoAuth : StreamAuth
    {
        /// <summary>
        /// Owning form, used here only to look up localized error messages.
        /// </summary>
        NicoProps _parent;
        /// <summary>
        /// The configuration fields stay empty until LoadConfig runs, and _linkUrl holds the raw
        /// link template until a successful publish request replaces it.
        /// </summary>
        string _ticket, _authApiUrl, _authApiParams, _rtmpApiUrl, _rtmpApiParams, _linkUrl, _linkTemplate;
        public NicoAuth(NicoProps parent)
            : base()
        {
            _parent = parent;
        }

        public override bool CheckRtmp()
        {
            return true;
        }

        public override Dictionary<string, string> GetChannels()
        {
            var channels = base.GetChannels();

            // Before any publish request has set a stream name, the list shows a placeholder entry
            // instead of a real stream.
            if (string.IsNullOrEmpty(Channel.StreamName))
                channels.Add("Assigned at broadcast time.", "TBD");
            else
                channels.Add(Channel.StreamName, ShareLink);

            return channels;
        }

        public override string ShareLink
        {
            get
            {
                // While _linkUrl is empty, the link already saved on the channel is returned.
                return string.IsNullOrEmpty(_linkUrl) ? Channel.Link : _linkUrl;
            }
            set
            {
                Channel.Link = _linkUrl = value;
            }
        }

        public override bool GetRtmp(out string rtmpUrl, out string streamName)
        {
            int bitrate;
            // A rate that cannot be parsed leaves bitrate at 0, so an MP3 codec with an unreadable
            // rate is rejected too. For example, 96000 is rejected and 112000, the form's default,
            // passes.
            int.TryParse(Channel.ABitRate, System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo, out bitrate);
            if (Regex.IsMatch(Channel.ACodec, "mp3", RegexOptions.IgnoreCase) && bitrate <= 96000)
            {
                throw new ShowMessageException(_parent.GetLocalizedText("msgMp3BitrateTooLow"));
            }


            // Without stored credentials there is no login, and the base class's plain RTMP
            // settings are used.
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
                return base.GetRtmp(out rtmpUrl, out streamName);

            // Reading RtmpApiUrl runs LoadConfig on first use, which sets _linkTemplate before the
            // link is built below. GetTicket logs in again on every call, so each publish request
            // gets a fresh ticket.
            var apiUrl = RtmpApiUrl + "?" + RtmpApiParams.Replace("%token%", GetTicket());

            // WebRequest is called outside the try, so its exceptions are not turned into
            // ShowMessageException here.
            var content = WebRequest(OAuthHelper.Method.GET, apiUrl);

            var xmldoc = new XmlDocument();

            try
            {
                xmldoc.LoadXml(content);

                // Success is detected in the raw text: the element name, optional whitespace, then
                // status="ok", in any letter case. Any other attribute layout falls to the error
                // branch.
                if (Regex.IsMatch(content, @"getpublishstatus\s*status=""ok""", RegexOptions.IgnoreCase))
                {
                    string ticket = Utils.GetNodeValueDef(xmldoc.SelectSingleNode("getpublishstatus/rtmp/ticket"), "");
                    // A url node U with a ticket T gives "U?T". With no ticket, the url is used
                    // alone.
                    Channel.RtmpUrl = rtmpUrl = Utils.GetNodeValueDef(xmldoc.SelectSingleNode("getpublishstatus/rtmp/url"), "") + (string.IsNullOrEmpty(ticket) ? "" : "?" + ticket);
                    Channel.StreamName = streamName = Utils.GetNodeValueDef(xmldoc.SelectSingleNode("getpublishstatus/stream/id"), "");
                    // The link is made from the configured template, so each broadcast gets its own
                    // stream id.
                    Channel.Link = _linkUrl = _linkTemplate.Replace("%id%", streamName);
                    // The profile and level are added once, however often the channel is started.
                    const string profileAndLevel = "&ex:profile:main&ex:level:3.1";
                    if (!Channel.VCodec.EndsWith(profileAndLevel))
                        Channel.VCodec += profileAndLevel;
                }
                else
                {
                    // The error code from the response is shown, or "unknown" when the node is
                    // missing.
                    throw new ShowMessageException(_parent.GetLocalizedText("msgGetRtmpFailed", "Publish request to NicoVideo returned an error: ") + Utils.GetNodeValueDef(xmldoc.SelectSingleNode("getpublishstatus/error/code"), "unknown"));
                }
            }
            catch (ShowMessageException)
            {
                // Service errors keep their own message. Every other failure, such as malformed
                // XML, becomes the generic message with the original exception kept as the inner
                // exception.
                throw;
            }
            catch (Exception ex)
            {
                throw new ShowMessageException(_parent.GetLocalizedText("msgGetRtmpFailed1", "NicoVideo service returned an unexpected result."), ex);
            }

            // An "ok" response that lacks the url or id nodes leaves empty strings, so the method
            // returns false.
            return !string.IsNullOrEmpty(rtmpUrl) && !string.IsNullOrEmpty(streamName);

        }

        /// <summary>
        /// The ticket is kept in _ticket and returned. An "ok" response without a ticket node
        /// yields "", which then goes into the %token% placeholder.
        /// </summary>
        internal string GetTicket()
        {
            // The credentials are form-encoded into a template taken from configuration.
            var apiParams = AuthApiParams.Replace("%email%", System.Web.HttpUtility.UrlEncode(Channel.Username)).Replace("%password%", System.Web.HttpUtility.UrlEncode(Channel.Password));

            var content = WebRequest(OAuthHelper.Method.POST, AuthApiUrl, apiParams);

            var xmldoc = new XmlDocument();

            try
            {
                xmldoc.LoadXml(content);

                if (Regex.IsMatch(content, @"nicovideo_user_response\s*status=""ok""", RegexOptions.IgnoreCase))
                {
                    _ticket = Utils.GetNodeValueDef(xmldoc.SelectSingleNode("nicovideo_user_response/ticket"), "");
                }
                else
                {
                    throw new ShowMessageException(_parent.GetLocalizedText("msgGetRtmpFailed", "Publish request to NicoVideo returned an error: ") + Utils.GetNodeValueDef(xmldoc.SelectSingleNode("nicovideo_user_response/error/description"), "unknown"));
                }
            }
            catch (ShowMessageException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ShowMessageException(_parent.GetLocalizedText("msgGetRtmpFailed1", "NicoVideo service returned an unexpected result."), ex);
            }

            return _ticket;
        }

        /// <summary>
        /// Each of the four getters calls LoadConfig when its own field is empty. LoadConfig
        /// rewrites all five fields, including resetting _linkUrl to the raw template, so a setting
        /// configured as empty causes a reload on every read.
        /// </summary>
        protected string AuthApiParams
        {
            get
            {
                if (string.IsNullOrEmpty(_authApiParams))
                    LoadConfig();

                return _authApiParams;
            }
        }

        protected string AuthApiUrl
        {
            get
            {
                if (string.IsNullOrEmpty(_authApiUrl))
                    LoadConfig();

                return _authApiUrl;
            }
        }

        protected string RtmpApiUrl
        {
            get
            {
                if (string.IsNullOrEmpty(_rtmpApiUrl))
                    LoadConfig();

                return _rtmpApiUrl;
            }
        }

        protected string RtmpApiParams
        {
            get
            {
                if (string.IsNullOrEmpty(_rtmpApiParams))
                    LoadConfig();

                return _rtmpApiParams;
            }
        }
        /// <summary>
        /// Each value is an attribute of a configuration element and defaults to "" when missing.
        /// </summary>
        private void LoadConfig()
        {
            _authApiUrl = GetConfig("config/authApi", "url", "");
            _authApiParams = GetConfig("config/authApi", "params", "");
            _rtmpApiUrl = GetConfig("config/rtmpApi", "url", "");
            _rtmpApiParams = GetConfig("config/rtmpApi", "params", "");
            _linkUrl = _linkTemplate = GetConfig("config/link", "url", "");
        }
    }

    public class NicoProps : ChannelPropsForm1
    {
        /// <summary>
        /// Because this uses new rather than override, only code going through the NicoProps type
        /// sees it. A missing or non-boolean EnableMp3 value gives false, and the Speex and AAC
        /// flags below work the same way.
        /// </summary>
        protected new bool Mp3Enabled
        {
            get
            {
                var setting = System.AppDomain.CurrentDomain.GetData("EnableMp3");
                bool enabled = false;
                if (setting != null) Boolean.TryParse(setting.ToString(), out enabled);
                return enabled;
            }

        }

        protected new bool SpeexEnabled
        {
            get
            {
                var setting = System.AppDomain.CurrentDomain.GetData("EnableSpeex");
                bool enabled = false;
                if (setting != null) Boolean.TryParse(setting.ToString(), out enabled);
                return enabled;
            }

        }

        protected new bool AacEnabled
        {
            get
            {
                var setting = System.AppDomain.CurrentDomain.GetData("EnableAac");
                bool enabled = false;
                if (setting != null) Boolean.TryParse(setting.ToString(), out enabled);
                return enabled;
            }

        }
        
        /// <summary>
        /// ServiceName also becomes the prefix of the channel name in OnAfterSave.
        /// </summary>
        public static Guid ServiceId = new Guid("daf47630-f747-4bfc-86c9-b630d6c3436b");
        public static string ServiceName = "NicoVideo";
        public static string MenuName = "Nico Nico Live 2";
        public static Bitmap ServiceIcon = Properties.Resources._16x16_Nico;
        private IContainer components = null;
        /// <summary>
        /// _serviceName is set before the designer check, while the auth object is created only at
        /// run time.
        /// </summary>
        public NicoProps()
            : base()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
            _serviceName = ServiceName;
            if (this.DesignMode)
                return;
            this.StreamAuth = new NicoAuth(this);
        }

        protected override void OnLoad(EventArgs e)
        {
            // The defaults are set before base.OnLoad runs. The codec is chosen in order MP3, then
            // AAC, then Speex, else none.
            ChannelDefaults.MaxBitrate = "288k";
            ChannelDefaults.AudioFormat = "0";
            ChannelDefaults.ABitRate = "112000";
            // For example, with EnableMp3 absent, EnableAac "true" and UseWin7Aac false, the codec
            // becomes "libfaacext&profile:aac_low".
            ChannelDefaults.ACodec = Mp3Enabled ? "libmp3lame" : (AacEnabled ? (UseWin7Aac ? "libw7aac" : "libfaacext&profile:aac_low") : (SpeexEnabled ? "libspeexext" : ""));
            base.OnLoad(e);
        }

        protected override void LoadResourceManagers()
        {
            base.LoadResourceManagers();
            string executingAssemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
            // The resource file named after this add-in's assembly is read from the host's
            // localization folder and added beside the base managers.
            _resourceManager = System.Resources.ResourceManager.CreateFileBasedResourceManager(executingAssemblyName, Host.LocalizationPath, null);
            ResMgrs.Add(_resourceManager);
        }

        protected override bool OnBeforeValidate()
        {
            // Validating txtUsername first makes its trim and lowercase handler run before the
            // base checks.
            txtUsername.Validate();
            return base.OnBeforeValidate();
        }

        protected override bool OnAfterValidate()
        {
            bool isValid = base.OnAfterValidate();
            if (isValid)
            {
                int aBitrate;
                int.TryParse(cboAudioBitrate.Text, out aBitrate);
                // The box holds kbit, so "96" gives 96 × 1000 = 96000 and is rejected with an MP3
                // codec, while "112" passes.
                if (aBitrate * (UseKbitAudioRate ? 1000f : 1f) <= 96000f && Regex.IsMatch(cboAudioCodec.Text, "mp3", RegexOptions.IgnoreCase))
                {
                    System.Windows.Forms.MessageBox.Show(GetLocalizedText("msgMp3BitrateTooLow"), Text, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    cboAudioBitrate.Focus();
                    isValid = false;
                }
            }

            return isValid;
        }

        protected override void OnAfterSave()
        {
            base.OnAfterSave();

            // A username "name" gives the channel name "NicoVideo - name".
            Channel.Name = _serviceName + " - " + txtUsername.Text;
        }

        /// <summary>
        /// This makes the audio bitrate box count in kbit, which is why OnAfterValidate multiplies
        /// by 1000.
        /// </summary>
        protected override bool UseKbitAudioRate
        {
            get
            {
                return true;
            }
        }
        private void txtUsername_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // For example, "  Name@Mail " becomes "name@mail".
            txtUsername.Text = txtUsername.Text.Trim().ToLower();
        }

        protected override void Dispose(bool disposing)
        {
            // The handler is unhooked, the image released and the auth object dropped before the
            // components and the base form are disposed.
            txtUsername.Validating -= new CancelEventHandler(txtUsername_Validating);
            pictureBox1.Image = null;
            StreamAuth = null;

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer layout hides the ingest and channel pickers, labels the username field
        /// "Email:", requires a login and turns off fetching channels on username input.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpChannelCustom.SuspendLayout();
            this.grpChannel.SuspendLayout();
            this.grpVideoEncoding.SuspendLayout();
            this.grpAudioEncoding.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.pnlBwTest.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxBitrate)).BeginInit();
            this.pnlNConfigure.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // lblIngest
            // 
            this.lblIngest.Visible = false;
            // 
            // cboIngest
            // 
            this.cboIngest.Visible = false;
            // 
            // grpChannelCustom
            // 
            this.grpChannelCustom.Location = new System.Drawing.Point(71, 12);
            // 
            // grpChannel
            // 
            this.grpChannel.Size = new System.Drawing.Size(462, 68);
            // 
            // chkRecordStream
            // 
            this.chkRecordStream.Location = new System.Drawing.Point(71, 227);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(458, 288);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(377, 288);
            // 
            // lblStreamChannel
            // 
            this.lblStreamChannel.Visible = false;
            // 
            // txtUsername
            // 
            this.txtUsername.Validating += new System.ComponentModel.CancelEventHandler(this.txtUsername_Validating);
            // 
            // lblLiveUsername
            // 
            this.lblLiveUsername.Text = "Email:";
            // 
            // txtPassword
            // 
            this.txtPassword.Size = new System.Drawing.Size(293, 20);
            // 
            // cboStreamChannel
            // 
            this.cboStreamChannel.Visible = false;
            // 
            // rtmp1ch
            // 
            this.rtmp1ch.Location = new System.Drawing.Point(71, 245);
            // 
            // grpVideoEncoding
            // 
            this.grpVideoEncoding.Location = new System.Drawing.Point(71, 86);
            // 
            // grpAudioEncoding
            // 
            this.grpAudioEncoding.Location = new System.Drawing.Point(71, 168);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::NicoVideo.Properties.Resources.Vert_Nico;
            this.pictureBox1.Location = new System.Drawing.Point(6, 12);
            this.pictureBox1.Size = new System.Drawing.Size(63, 210);
            // 
            // lnkSignUpHere
            // 
            this.lnkSignUpHere.Location = new System.Drawing.Point(12, 293);
            this.lnkSignUpHere.Tag = "http://live.nicovideo.jp";
            // 
            // pnlBwTest
            // 
            this.pnlBwTest.Location = new System.Drawing.Point(367, 42);
            // 
            // pnlMainBorder
            // 
            this.pnlMainBorder.Location = new System.Drawing.Point(70, 10);
            this.pnlMainBorder.Size = new System.Drawing.Size(465, 211);
            // 
            // NicoProps
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(545, 328);
            this.FetchChannelsOnUsernameInput = false;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "NicoProps";
            this.RequiresLogin = true;
            this.SelectFlashUserAgent = false;
            this.SignUpLinkUrl = "http://live.nicovideo.jp";
            this.Text = "Nico Nico Live";
            this.grpChannelCustom.ResumeLayout(false);
            this.grpChannel.ResumeLayout(false);
            this.grpChannel.PerformLayout();
            this.grpVideoEncoding.ResumeLayout(false);
            this.grpVideoEncoding.PerformLayout();
            this.grpAudioEncoding.ResumeLayout(false);
            this.grpAudioEncoding.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.pnlBwTest.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numMaxBitrate)).EndInit();
            this.pnlNConfigure.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
