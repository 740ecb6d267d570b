/*
 * A settings form for one streaming-service channel, built on SocialChannel1. On load it fills the
 * auto-VOD checkbox and buffer-time label from the Channel, and on OK it writes them back.
 * Whenever Channel is assigned or OK is clicked, the buffer time and video size are copied into
 * the OAuthLivestream object held in _oAuth. The announce path keeps a profile list in the host's
 * share-service store, keyed by service id plus username, builds one reusable AnnounceConfigUI,
 * and posts the description through the OAuth object. Layout hooks fit the buffer-time panel into
 * the row of encoding panels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BriviRa.Quamelix.AddinFramework;
using System.Web;
using System.Runtime.InteropServices;

namespace BriviRa.Quamelix.AddIn
{
	public class frmLivestreamProps : SocialChannel1
	{
        public static string ServiceName = "Livestream";
        /// <summary>
        /// Copied from ServiceName once, when the type is initialised, so a later change to
        /// ServiceName does not reach MenuName.
        /// </summary>
        public static string MenuName = frmLivestreamProps.ServiceName;
        /// <summary>
        /// Its string form is the prefix of every share-service store key built below.
        /// </summary>
        private static readonly Guid _serviceId = new Guid("2b7115f0-c065-46a2-977b-9e9b64d67b56");
		public static Bitmap ServiceIcon = LivestreamAddin.Properties.Resources._16x16_Livestream;

        /// <summary>
        /// Created on the first CreateSocialConfigurationGUI call and reused after that;
        /// UpdateChannel and IsShowingChannelIntro read it, so that call must come first.
        /// </summary>
        private AnnounceConfigUI _announceConfigUI;
        /// <summary>
        /// Holds the result of the last UpdateChannel; while true, a rebuilt announce UI opens on
        /// its status panel.
        /// </summary>
        private bool _showPosted;
        private bool _useNewPresetUI = false;
        private bool _topAdjustedForNewPresetUI = false;

        private System.Windows.Forms.CheckBox chkAutoVod;
        private System.Windows.Forms.Panel pnlNBufferTime;
        private System.Windows.Forms.Label lblNBufferTime1;
        private System.Windows.Forms.Label lblNBufferTime2;
        private System.Windows.Forms.Label lblNVBufferTime;
        private System.ComponentModel.IContainer components = null;

        #region Constructors

		public frmLivestreamProps()
		{
			InitializeComponent();
			this._serviceName = frmLivestreamProps.ServiceName;
            // In design mode _oAuth stays null, so SetResolution and SetBufferTime return early.
            if (this.DesignMode) return;

			this._oAuth = new OAuthLivestream();
        }

        public frmLivestreamProps(IAddinHost addinHost)
			: this()
		{
			// Runs after the default constructor has created the OAuth object, so activation finds
			// it in place.
			OnActivate(addinHost);
		}

        #endregion
        #region Events
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.LinkColors = new LinkColors
            {
                ActiveLinkColor = Color.SteelBlue,
                LinkColor = Color.SteelBlue,
                DisabledLinkColor = Color.CornflowerBlue,
                VisitedLinkColor = Color.LightSteelBlue
            };
            if (this.DesignMode) return;

            // A missing or non-numeric autoVOD value leaves autoVod at 0, so the box starts
            // unchecked; any nonzero integer, such as "2", checks it.
            int autoVod = 0;
            int.TryParse(Channel.GetRtmpConfig("autoVOD"), System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo, out autoVod);
            chkAutoVod.Checked = autoVod != 0;
            // An empty or missing buffer time is shown as "0" instead of a blank label.
            lblNVBufferTime.Text  = String.IsNullOrEmpty(Channel.BufferTime)  ? "0": Channel.BufferTime;

        }
        #endregion
        #region Public Methods
        #region ChannelManager

        public override Guid ServiceId
        {
            get { return frmLivestreamProps._serviceId; }
        }

        public override Channel Channel
        {
            get
            {
                return base.Channel;
            }
            set
            {
                // The base is assigned first so that both helpers below read the new channel and
                // not the old one.
                base.Channel = value;
                SetBufferTime();
                SetResolution();
            }
        }


        private void SetResolution()
        {
            if ( _oAuth == null) return;
            OAuthLivestream oauth = (OAuthLivestream)_oAuth;
            // With no channel the size is reset to 0x0, so no size from an earlier channel stays
            // behind.
            if (Channel == null)
            {
                oauth.VideoHeight =  0;
                oauth.VideoWidth = 0;
            }
            else
            {
                oauth.VideoWidth =  Channel.VideoWidth;
                oauth.VideoHeight = Channel.VideoHeight;
            }
        }

        private void SetBufferTime()
        {
            // A null channel clears the buffer time to an empty string.
            SetBufferTime(Channel == null ? "" : Channel.BufferTime);
        }

        private void SetBufferTime(string bufferTime)
        {
            if (_oAuth != null) ((OAuthLivestream)_oAuth).BufferTime = bufferTime;
        }

        /// <summary>
        /// Removes the first stored profile, then reloads the list. If the list is now empty, it
        /// stores a new profile with rememberMe set to 1. For example, a single stored profile is
        /// replaced by a fresh one with rememberMe 1, but with two profiles the second simply moves
        /// up and keeps its own rememberMe. Any exception is swallowed, and nothing happens without
        /// a Host.
        /// </summary>
        public void SaveHostDataStore()
        {
            ClearHostDataStore();
            try
            {
                if (Host != null)
                {
                    // Each username gets its own slot under the same service id.
                    string key = this.ServiceId + this.OAuth.Username;
                    _serviceProfiles = ServicePropertiesList.Deserialize(Host.LoadShareServiceData(key));
                    if (this.ServiceProfiles.Count == 0)
                    {
                        this.ServiceProfiles.Add(CreateNewAccount());
                        // Overwrites the 0 that CreateNewAccount puts there.
                        this.ServiceProfiles[0].SetIntegerProperty("rememberMe", 1);
                    }
                    Host.StoreShareServiceData(key, this.ServiceProfiles.Serialize());
                }
            }
            catch (Exception) { }
        }

        private ServiceProperties CreateNewAccount()
        {
            // A new profile starts with rememberMe 0, which leaves the intro panel in front.
            ServiceProperties props = new ServiceProperties();
            props.IntegerProperties.Add("rememberMe", 0);
            return props;
        }

        private void ClearHostDataStore()
        {
            try
            {
                if (Host != null)
                {
                    string key = this.ServiceId + this.OAuth.Username;
                    _serviceProfiles = ServicePropertiesList.Deserialize(Host.LoadShareServiceData(key));
                    if (_serviceProfiles.Count > 0)
                    {
                        // Only the first entry is removed; any later profiles are stored back
                        // unchanged.
                        _serviceProfiles.Remove(ServiceProfiles[0]);
                        Host.StoreShareServiceData(key, this.ServiceProfiles.Serialize());
                    }
                }
            }
            catch (Exception) { }
        }

        #endregion
        #region SocialChannelManager1
        public override string AnnounceText { get { return this.GetLocalizedText("btnUpdateChannel", "Update Channel"); } }

		public override Bitmap GetSocialButtonImage32x32()
		{
			return LivestreamAddin.Properties.Resources.livestream_icon;
		}

		public override Control CreateSocialConfigurationGUI(Channel channel)
		{
			bool skipIntro = false;
			// Only an exact value of 1 skips the intro; a missing profile leaves skipIntro false.
			if (this.ServiceProfiles.Count > 0) skipIntro = _serviceProfiles[0].GetIntegerProperty("dontShowAgain") == 1;

			return CreateSocialConfigurationGUI(channel, skipIntro, this.OAuth.Username);
		}

        public override Control CreateSocialConfigurationGUI(Channel channel, bool skipIntro, string userName)
        {
            string key = this.ServiceId + this.OAuth.Username;
            // Reloads the profiles from the host on every call, so changes made through
            // SaveHostDataStore are picked up.
            this._serviceProfiles = ServicePropertiesList.Deserialize(this.Host.LoadShareServiceData(key));
            if (this.ServiceProfiles.Count == 0)
            {
                this.ServiceProfiles.Add(CreateNewAccount());
            }
            if (this._announceConfigUI == null) this._announceConfigUI = new AnnounceConfigUI(this);
            if (this.ServiceProfiles.Count == 0) this.ServiceProfiles.Add(CreateNewAccount());
            // A remembered profile sends the intro panel behind the others, so the form opens
            // straight onto the description entry.
            if (this.ServiceProfiles[0].GetIntegerProperty("rememberMe") == 1)
            {
                this._announceConfigUI.pnlIntro.SendToBack();
                this._announceConfigUI.chkRememberMe.Checked = true;
            }
            // Reads Channel.Name, so a channel must be set before the UI is built.
            this._announceConfigUI.lblChannelName.Text = this.Channel.Name;
            if (_showPosted)
            {
                _announceConfigUI.pnlStatus.BringToFront();
            }
            return this._announceConfigUI;
        }
        
		public override bool UpdateChannel()
		{
			// Refuses to post while the intro panel is still on top, and returns false without
			// touching the OAuth object.
			if (this.IsShowingChannelIntro)
			{
				MessageBox.Show(this.GetLocalizedText("msgClickContinue", "Please click \"Continue\" button."), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			OAuthLivestream oAuthLivestream = this.OAuth as OAuthLivestream;
			// Credentials and target channel are copied from the Channel on every call, so edits
			// made since the last post are used.
			oAuthLivestream.Username = this.Channel.Username;
			oAuthLivestream.Password = this.Channel.Password;
			oAuthLivestream.StreamChannel = this.Channel.StreamChannel;
			this._showPosted = oAuthLivestream.UpdateChannel(this._announceConfigUI.txtDescription.Text);
            if (_showPosted)
            {
                _announceConfigUI.pnlStatus.BringToFront();
            }
            else
            {
                MessageBox.Show(this.GetLocalizedText("msgUnableToUpdateChannel", "Unable to post update. Your update might have invalid characters."), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
			return this._showPosted;

		}
        #endregion
        #region SocialServicePropertyPage
        #region Overriden Methods
		internal override string FlashUserAgent{ get { return "XSplit/?"; } }

        internal override void btnOK_Click(object sender, EventArgs e)
        {
            // Assigning a new Channel goes through the setter above, which already pushes its
            // empty buffer time and zero size into the OAuth object.
            if ( Channel == null) Channel = new Channel();
            Channel.BufferTime = lblNVBufferTime.Text;
            SetBufferTime(Channel.BufferTime);
            SetResolution();

            // Stored as "1" or "0", which the parse in OnLoad turns back into the checkbox state.
            Channel.SetRtmpConfig("autoVOD", chkAutoVod.Checked ? "1" : "0");
            // The base runs last, so it sees the Channel with both values already written.
            base.btnOK_Click(sender, e);
        }

        protected override QuameLix.ControlLibrary.VideoEncodingConfig  GetVideoEncodingConfigDialog()
        {
            return new LivestreamAddin.VideoEncodingConfig();
        }

        protected override void OnVideoEncodingConfigBeforeShowDialog(QuameLix.ControlLibrary.VideoEncodingConfig vec)
        {
            base.OnVideoEncodingConfigBeforeShowDialog(vec);
            LivestreamAddin.VideoEncodingConfig config = vec as LivestreamAddin.VideoEncodingConfig;
            if (config != null )
            {
                // Hands the current buffer time to the dialog so it opens with the saved value.
                config.bufferTime = Channel.BufferTime;
            }
        }

        protected override void OnVideoEncodingConfigAfterShowDialog(QuameLix.ControlLibrary.VideoEncodingConfig vec)
        {
            base.OnVideoEncodingConfigAfterShowDialog(vec);
            LivestreamAddin.VideoEncodingConfig config = vec as LivestreamAddin.VideoEncodingConfig;
            if (config != null)
            {
                 // The channel and the label are updated together, so a later OK writes the same
                 // value back.
                 lblNVBufferTime.Text = Channel.BufferTime  = config.bufferTime;
            }
        }

        #endregion

		protected override bool IsShowingChannelIntro
		{
            get
            {
                // True only when the handle returned for the announce UI is nonzero and equals the
                // intro panel's handle.
                IntPtr topWindow = Utils.GetTopWindow(this._announceConfigUI.Handle);
                return topWindow != IntPtr.Zero && topWindow == this._announceConfigUI.pnlIntro.Handle;
            }
		}

		protected override void LoadResourceManagers()
		{
			base.LoadResourceManagers();
			string name = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
			// The base managers are loaded first; this adds a file-based one named after the
			// executing assembly, read from the host's localization path.
			base.ResMgrs.Add(global::System.Resources.ResourceManager.CreateFileBasedResourceManager(name, this.Host.LocalizationPath, null));
		}
        protected override Boolean UseKbitAudioRate { get{ return true; } }
        #endregion
        /// <summary>
        /// Places the panels left to right, each one starting one pixel before the previous panel's
        /// right edge so their single borders overlap. For example, a pnlNBuffer right edge of 306
        /// puts the buffer-time panel at 305; with its width of 65 it ends at 370, so resolution
        /// starts at 369. When presets and strict CBR are both visible, nothing is moved.
        /// </summary>
        protected override void OnAfterPositionVesTable()
        {
            base.OnAfterPositionVesTable();
            if (!pnlNPreset.Visible)
            {
                if (isHw) pnlNBufferTime.Left = pnlNMaxKeyint.Right-1;
                    else pnlNBufferTime.Left = pnlNBuffer.Right-1; 
                pnlNResolution.Left = pnlNBufferTime.Right-1;
            }
            else if (!pnlStrictCBR.Visible)
            {
                pnlNBufferTime.Left = pnlNBuffer.Right-1;
                pnlNResolution.Left = pnlNBufferTime.Right-1;
                pnlNExtra.Left = pnlNResolution.Right - 1;
            }
        }

        /// <summary>
        /// After a reset, the buffer-time panel always follows pnlNBuffer, with resolution and
        /// extra chained after it.
        /// </summary>
        protected override void OnAfterResetVesTable()
        {
            base.OnAfterResetVesTable();
            {
                pnlNBufferTime.Left = pnlNBuffer.Right - 1;
                pnlNResolution.Left = pnlNBufferTime.Right - 1;
                pnlNExtra.Left = pnlNResolution.Right - 1;
            }
        }

        #endregion
        #region IDisposable Members
        protected override void Dispose(bool disposing)
        {
            // The picture is cleared and _oAuth is dropped before the base disposes the controls.
            pictureBox1.Image = null;
            this._oAuth = null;
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Adds the auto-VOD checkbox and the buffer-time panel to the inherited layout, resizes
        /// and moves inherited controls to make room, and turns off channel fetching on username
        /// input.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkAutoVod = new System.Windows.Forms.CheckBox();
            this.pnlNBufferTime = new System.Windows.Forms.Panel();
            this.lblNVBufferTime = new System.Windows.Forms.Label();
            this.lblNBufferTime2 = new System.Windows.Forms.Label();
            this.lblNBufferTime1 = new System.Windows.Forms.Label();
            this.grpChannel.SuspendLayout();
            this.grpVideoEncoding.SuspendLayout();
            this.grpAudioEncoding.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.pnlBwTest.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxBitrate)).BeginInit();
            this.pnlNConfigure.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.pnlNBufferTime.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpChannel
            // 
            this.grpChannel.Size = new System.Drawing.Size(527, 96);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(519, 333);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(438, 333);
            // 
            // txtUsername
            // 
            this.txtUsername.Size = new System.Drawing.Size(452, 20);
            // 
            // txtPassword
            // 
            this.txtPassword.Size = new System.Drawing.Size(452, 20);
            // 
            // cboStreamChannel
            // 
            this.cboStreamChannel.Size = new System.Drawing.Size(358, 21);
            // 
            // rtmp1ch
            // 
            this.rtmp1ch.Location = new System.Drawing.Point(71, 278);
            // 
            // grpVideoEncoding
            // 
            this.grpVideoEncoding.Controls.Add(this.pnlNBufferTime);
            this.grpVideoEncoding.Size = new System.Drawing.Size(527, 76);
            this.grpVideoEncoding.Controls.SetChildIndex(this.pnlNBufferTime, 0);
            this.grpVideoEncoding.Controls.SetChildIndex(this.cboCodec, 0);
            this.grpVideoEncoding.Controls.SetChildIndex(this.lblNCodec, 0);
            this.grpVideoEncoding.Controls.SetChildIndex(this.lblNMaxBitrate, 0);
            this.grpVideoEncoding.Controls.SetChildIndex(this.numMaxBitrate, 0);
            this.grpVideoEncoding.Controls.SetChildIndex(this.lblQMode, 0);
            this.grpVideoEncoding.Controls.SetChildIndex(this.cboMode, 0);
            this.grpVideoEncoding.Controls.SetChildIndex(this.txtnumBitrate, 0);
            this.grpVideoEncoding.Controls.SetChildIndex(this.pnlStrictCBR, 0);
            this.grpVideoEncoding.Controls.SetChildIndex(this.pnlNQuality, 0);
            this.grpVideoEncoding.Controls.SetChildIndex(this.pnlNMaxKeyint, 0);
            this.grpVideoEncoding.Controls.SetChildIndex(this.pnlNPreset, 0);
            this.grpVideoEncoding.Controls.SetChildIndex(this.pnlNResolution, 0);
            this.grpVideoEncoding.Controls.SetChildIndex(this.pnlNBuffer, 0);
            this.grpVideoEncoding.Controls.SetChildIndex(this.pnlNExtra, 0);
            this.grpVideoEncoding.Controls.SetChildIndex(this.pnlNConfigure, 0);
            this.grpVideoEncoding.Controls.SetChildIndex(this.lblVideoEncoding, 0);
            // 
            // grpAudioEncoding
            // 
            this.grpAudioEncoding.Size = new System.Drawing.Size(527, 45);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::LivestreamAddin.Properties.Resources.Vert_Livestream;
            this.pictureBox1.Location = new System.Drawing.Point(9, 12);
            this.pictureBox1.Size = new System.Drawing.Size(56, 237);
            // 
            // lnkSignUpHere
            // 
            this.lnkSignUpHere.LinkArea = new System.Windows.Forms.LinkArea(0, 36);
            this.lnkSignUpHere.Location = new System.Drawing.Point(68, 338);
            this.lnkSignUpHere.Size = new System.Drawing.Size(189, 13);
            this.lnkSignUpHere.TabIndex = 6;
            this.lnkSignUpHere.Tag = "https://secure.livestream.com/myaccount/selectwizard";
            this.lnkSignUpHere.Text = "No Livestream account? Sign up here.";
            // 
            // pnlBwTest
            // 
            this.pnlBwTest.Location = new System.Drawing.Point(432, 65);
            // 
            // txtnumBitrate
            // 
            this.txtnumBitrate.Location = new System.Drawing.Point(315, 22);
            // 
            // cboMode
            // 
            this.cboMode.Location = new System.Drawing.Point(435, 19);
            // 
            // lblQMode
            // 
            this.lblQMode.Location = new System.Drawing.Point(387, 19);
            // 
            // lblNMaxBitrate
            // 
            this.lblNMaxBitrate.Location = new System.Drawing.Point(237, 19);
            // 
            // cboCodec
            // 
            this.cboCodec.Size = new System.Drawing.Size(181, 21);
            // 
            // cboAudioCodec
            // 
            this.cboAudioCodec.Size = new System.Drawing.Size(110, 21);
            // 
            // cboAudioBitrate
            // 
            this.cboAudioBitrate.Location = new System.Drawing.Point(241, 19);
            this.cboAudioBitrate.Size = new System.Drawing.Size(95, 21);
            // 
            // cboAudioFormat
            // 
            this.cboAudioFormat.Location = new System.Drawing.Point(387, 19);
            this.cboAudioFormat.Size = new System.Drawing.Size(136, 21);
            // 
            // lblNAudioBitrate
            // 
            this.lblNAudioBitrate.Location = new System.Drawing.Point(166, 19);
            // 
            // lblNAudioFormat
            // 
            this.lblNAudioFormat.Location = new System.Drawing.Point(339, 19);
            // 
            // pnlMainBorder
            // 
            this.pnlMainBorder.Location = new System.Drawing.Point(70, 10);
            this.pnlMainBorder.Size = new System.Drawing.Size(530, 239);
            // 
            // numMaxBitrate
            // 
            this.numMaxBitrate.Location = new System.Drawing.Point(312, 19);
            // 
            // pnlNConfigure
            // 
            this.pnlNConfigure.Location = new System.Drawing.Point(499, 42);
            // 
            // pnlNExtra
            // 
            this.pnlNExtra.Location = new System.Drawing.Point(436, 42);
            // 
            // pnlNResolution
            // 
            this.pnlNResolution.Location = new System.Drawing.Point(369, 42);
            // 
            // chkAutoVod
            // 
            this.chkAutoVod.AutoSize = true;
            this.chkAutoVod.Location = new System.Drawing.Point(71, 296);
            this.chkAutoVod.Name = "chkAutoVod";
            this.chkAutoVod.Size = new System.Drawing.Size(237, 17);
            this.chkAutoVod.TabIndex = 5;
            this.chkAutoVod.Text = "Add recording to top of Video on Demand list";
            this.chkAutoVod.UseVisualStyleBackColor = true;
            // 
            // pnlNBufferTime
            // 
            this.pnlNBufferTime.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlNBufferTime.Controls.Add(this.lblNVBufferTime);
            this.pnlNBufferTime.Controls.Add(this.lblNBufferTime2);
            this.pnlNBufferTime.Controls.Add(this.lblNBufferTime1);
            this.pnlNBufferTime.Location = new System.Drawing.Point(305, 42);
            this.pnlNBufferTime.Name = "pnlNBufferTime";
            this.pnlNBufferTime.Size = new System.Drawing.Size(65, 29);
            this.pnlNBufferTime.TabIndex = 48;
            // 
            // lblNVBufferTime
            // 
            this.lblNVBufferTime.AutoSize = true;
            this.lblNVBufferTime.ForeColor = System.Drawing.Color.White;
            this.lblNVBufferTime.Location = new System.Drawing.Point(31, 13);
            this.lblNVBufferTime.Name = "lblNVBufferTime";
            this.lblNVBufferTime.Size = new System.Drawing.Size(13, 13);
            this.lblNVBufferTime.TabIndex = 2;
            this.lblNVBufferTime.Text = "0";
            // 
            // lblNBufferTime2
            // 
            this.lblNBufferTime2.AutoSize = true;
            this.lblNBufferTime2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(118)))), ((int)(((byte)(118)))), ((int)(((byte)(118)))));
            this.lblNBufferTime2.Location = new System.Drawing.Point(0, 13);
            this.lblNBufferTime2.Name = "lblNBufferTime2";
            this.lblNBufferTime2.Size = new System.Drawing.Size(35, 13);
            this.lblNBufferTime2.TabIndex = 1;
            this.lblNBufferTime2.Text = "(secs)";
            // 
            // lblNBufferTime1
            // 
            this.lblNBufferTime1.AutoSize = true;
            this.lblNBufferTime1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(118)))), ((int)(((byte)(118)))), ((int)(((byte)(118)))));
            this.lblNBufferTime1.Location = new System.Drawing.Point(0, 1);
            this.lblNBufferTime1.Name = "lblNBufferTime1";
            this.lblNBufferTime1.Size = new System.Drawing.Size(63, 13);
            this.lblNBufferTime1.TabIndex = 0;
            this.lblNBufferTime1.Text = "Flash Buffer";
            // 
            // frmLivestreamProps
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(609, 370);
            this.Controls.Add(this.chkAutoVod);
            this.FetchChannelsOnUsernameInput = false;
            this.Name = "frmLivestreamProps";
            this.Text = "Livestream Properties";
            this.Controls.SetChildIndex(this.rtmp1ch, 0);
            this.Controls.SetChildIndex(this.chkAutoVod, 0);
            this.Controls.SetChildIndex(this.pnlMainBorder, 0);
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.grpChannel, 0);
            this.Controls.SetChildIndex(this.pictureBox1, 0);
            this.Controls.SetChildIndex(this.grpAudioEncoding, 0);
            this.Controls.SetChildIndex(this.chkRecordStream, 0);
            this.Controls.SetChildIndex(this.lnkSignUpHere, 0);
            this.Controls.SetChildIndex(this.grpVideoEncoding, 0);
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
            this.pnlNBufferTime.ResumeLayout(false);
            this.pnlNBufferTime.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
