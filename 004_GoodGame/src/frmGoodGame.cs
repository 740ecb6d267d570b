/*
 * Provides the properties window for a GoodGame streaming channel: it signs the user in through
 * Auth, keeps the returned token in host shared data, fills the channel drop-down and supplies a
 * viewer-count monitor. OnLoad restores a stored token, and OnShown then lists channels if that
 * token authorizes. Leaving the username or password box runs txtUsername_Validated_1, which asks
 * for a new token only when the credentials changed, saves it and reloads channels.
 * OnBeforeValidate and OnAfterValidate keep OK from succeeding until a username, password and
 * selected channel exist.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BriviRa.Quamelix.AddinFramework;
using BriviRa.StreamingSdk;

namespace GoodGame
{
    /// <summary>
    /// Properties window of GoodGame.
    /// </summary>
    public class frmGoodGame : ChannelPropsForm1
    {
        /// <summary>
        /// ServiceId is also the prefix of the shared-data key in LoadTokenCredentials and
        /// SaveTokenCredentials, so changing it makes earlier saved tokens unreachable under the
        /// new key.
        /// </summary>
        public static Guid ServiceId = new Guid("6F8C8518-BE9B-486B-98D1-D0CB177EE57F");
        public static string ServiceName = "GoodGame";
        public static string MenuName = "GoodGame.ru";
        public static Bitmap ServiceIcon = Properties.Resources._16x16_goodgame; 

        /// <summary>
        /// Initializes a new instance of the <see cref="frmGoodGame"/> class.
        /// </summary>
        public frmGoodGame()
            : base()
        {
            // Set to null before InitializeComponent; Dispose only disposes components when it is
            // not null.
            components = null;
            InitializeComponent();
            _serviceName = ServiceName;

            // In the designer the constructor stops here, so oauth stays null;
            // OnFetchChannelMetrics creates an Auth when it finds oauth null.
            if (DesignMode) return;
            // The same Auth object serves as the base form's StreamAuth and as the local oauth;
            // Dispose clears StreamAuth.
            StreamAuth = oauth = new Auth(this);
        }

        protected override void OnLoad(EventArgs e)
        {
            // Loading the token before the form is shown lets OnShown see IsAuthorized from stored
            // data without a new server request.
            LoadTokenCredentials();
            base.OnLoad(e);
        }
        /// <summary>
        /// Occurs when the form is displayed for the first time.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            if (oauth.IsAuthorized)
            {
                LoadChannels();
            }
            base.OnShown(e);
        }

        private Auth oauth;
        private LiveStats monitor;
        private void LoadChannels()
        {
            // Channels are fetched only once per list: when the drop-down already has items for
            // the same user, nothing is requested again.
            fetchChannels = oauth.IsAuthorized && (cboStreamChannel.Items.Count == 0 || Channel.Username != txtUsername.Text.Trim());
            if (fetchChannels)
            {
                using (new WaitCursor())
                {
                    Dictionary<string, string> channels = new Dictionary<string, string>();
                    Exception ex = null;
                    try
                    {
                        // Trimmed credentials are written back to the text boxes, Channel and
                        // oauth together so all three hold the same values before GetChannels
                        // runs.
                        oauth.Username = Channel.Username = txtUsername.Text = txtUsername.Text.Trim();
                        oauth.Password = Channel.Password = txtPassword.Text = txtPassword.Text.Trim();
                        channels = oauth.GetChannels();
                    }
                    catch (Exception err)
                    {
                        // The error is kept rather than rethrown, so the drop-down is still
                        // rebound, with an empty dictionary when GetChannels threw.
                        ex = err;
                    }
                    finally
                    {
                        // A warning appears both when no channels came back and when channels
                        // exist but Channel.StreamName is still empty; a ShowMessageException
                        // shows its own text, any other failure the generic localized text.
                        if (channels.Count == 0 || string.IsNullOrEmpty(Channel.StreamName))
                        {
                            if (ex is ShowMessageException)
                            {
                                MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                            else
                            {
                                MessageBox.Show(GetLocalizedText("StreamChannelIsEmpty"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }
                    }
                    BindChannels(channels);
                }
            }
        }

        private void BindChannels(Dictionary<string, string> channels)
        {
            // Each dictionary entry becomes one item: the Key is shown and the Value is the
            // selected value, e.g. an entry "mychannel" → "123" displays mychannel with
            // SelectedValue "123".
            var channelBindingSource = new BindingSource() { DataSource = channels };
            // Detaching the old source first lets DisplayMember and ValueMember change without
            // rebinding the previous list; binding last applies them to the new one.
            cboStreamChannel.DataSource = null;
            cboStreamChannel.BeginUpdate();
            cboStreamChannel.DisplayMember = "Key";
            cboStreamChannel.ValueMember = "Value";
            cboStreamChannel.DataSource = channelBindingSource; // DataSource binding should always call after setting above updates.
            cboStreamChannel.EndUpdate();
        }

        public void LoadTokenCredentials()
        {
            if (Channel == null || string.IsNullOrEmpty(Channel.Username)) return;
            // The storage key is the ServiceId text followed directly by the username; the loop
            // loads the first profile whose stored username matches exactly, case included.
            ServicePropertiesList list = ServicePropertiesList.Deserialize(Host.LoadShareServiceData(ServiceId + Channel.Username));
            if (list.Count > 0)
            {
                foreach (ServiceProperties sp in list)
                {
                    if (string.Equals(sp.GetStringProperty(UrlParams.Username), Channel.Username))
                    {
                        oauth.LoadToken(sp);
                        break;
                    }
                }
            }
        }

        public bool SaveTokenCredentials(AccessTokenJson json)
        {
            oauth.AccessTokenJson = json;
            // The new account replaces that user's profile in ServiceProfiles and the whole list is
            // stored under the current oauth.Username.
            ServiceProfiles.RemoveAll(sp => string.Equals(sp.GetStringProperty(UrlParams.Username), oauth.Username));
            ServiceProfiles.Add(oauth.CreateNewAccount());
            Host.StoreShareServiceData(ServiceId + oauth.Username, ServiceProfiles.Serialize());
            // Reports whether the saved response authorized oauth; the calls in this form ignore
            // the result.
            return oauth.IsAuthorized;
        }

        /// <summary>
        /// Called before the settings are validated. The method should check if something required was filled out correctly.
        /// </summary>
        /// <returns></returns>
        protected override bool OnBeforeValidate()
        {
            // Trimmed text is written back so the value kept by the form has no surrounding
            // spaces.
            txtUsername.Text = txtUsername.Text.Trim();
            bool isEmpty = (txtUsername.Text.Length == 0);
            if (isEmpty)
            {
                MessageBox.Show(this, GetLocalizedText("UsernameIsEmpty"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                txtUsername.Focus();
                return false;
            }

            txtPassword.Text = txtPassword.Text.Trim();
            isEmpty = (txtPassword.Text.Length == 0);
            if (isEmpty)
            {
                MessageBox.Show(this, GetLocalizedText("PasswordIsEmpty"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                txtPassword.Focus();
                return false;
            }

            // Without a token or a chosen channel, the same sign-in path as leaving the username
            // box runs, which may request a token and fill the drop-down.
            bool signedInWithChannel = oauth.IsAuthorized && cboStreamChannel.Text.Length != 0;
            if (!signedInWithChannel)
            {
                txtUsername_Validated_1(null, null);
            }

            isEmpty = (cboStreamChannel.Text.Length == 0);
            if (isEmpty)
            {
                // A server error description takes priority over the generic message and moves
                // focus to the password box.
                if (oauth.AccessTokenJson != null && !string.IsNullOrEmpty(oauth.AccessTokenJson.error_desc))
                {
                    MessageBox.Show(this, oauth.AccessTokenJson.error_desc, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    txtPassword.Focus();
                }
                else
                {
                    // The localized text receives _serviceName as its first format argument.
                    MessageBox.Show(this, string.Format(GetLocalizedText("StreamChannelIsEmpty"), _serviceName), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    cboStreamChannel.Focus();
                }
                return false;
            }

            return base.OnBeforeValidate();
        }

        protected override bool OnAfterValidate()
        {
            var bResult = base.OnAfterValidate();
            // When base validation passes but the username typed differs from the one oauth signed
            // in with, sign-in runs again so the token and channels match the new name.
            if (bResult && oauth.Username != txtUsername.Text)
            {
                txtUsername_Validated_1(null, null);
            }

            return (bResult && cboStreamChannel.Items.Count > 0 && !string.IsNullOrEmpty(Channel.StreamName)); //If the user really did something incorrectly, eg. no token could be fetched on a RTMP streaming. Turnoff the OKbutton by making OnAfterValidated to return false.
        }

        /// <summary>
        /// Handles the Validated event of both the username and password boxes, so editing either
        /// can trigger a new token request.
        /// </summary>
        private void txtUsername_Validated_1(object sender, EventArgs e)
        {
            // Validating sets this flag false and Validated sets it back to true, so it is false
            // only between the two events.
            FetchChannelsOnUsernameInput = true;
            if (txtUsername.Text.Trim().Length > 0) //No username no password
            {
                if (!oauth.IsAuthorized) LoadTokenCredentials();
                txtUsername.Text = txtUsername.Text.Trim();
                txtPassword.Text = txtPassword.Text.Trim();
                // No request is made when oauth already holds a token for exactly these
                // credentials, or when the password is empty; e.g. signed in as "bob" with the
                // same password, nothing is sent, but a changed password fetches a new token.
                if ((oauth.IsAuthorized && oauth.Username == txtUsername.Text && oauth.Password == txtPassword.Text && txtUsername.Text.Length > 0) || txtPassword.Text.Length <= 0) //Authorized, No Validation of Password
                {
                }
                else
                {
                    AccessTokenJson json;
                    using (new WaitCursor())
                    {
                        //Username checking begins here.
                        json = oauth.GetNewToken(txtUsername.Text, txtPassword.Text);
                    }
                    // The typed username is stored on the response before saving, so the saved
                    // profile can be found again by LoadTokenCredentials.
                    json.username = txtUsername.Text;
                    SaveTokenCredentials(json);
                }
                if (oauth.IsAuthorized) LoadChannels();
                else BindChannels(new Dictionary<string, string>()); // Unauthorized clear channel drop-down.
            }
            // Left true only when signed in but the drop-down is still empty.
            fetchChannels = oauth.IsAuthorized && cboStreamChannel.Items.Count == 0;
        }

        protected override bool UseKbitAudioRate
        {
            get
            {
                return true;
            }
        }

        private void txtUsername_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            FetchChannelsOnUsernameInput = false;
        }

         /// <summary>
         /// A single LiveStats is created on first call and reused; channelName is not used, and
         /// metrics come from OnFetchChannelMetrics.
         /// </summary>
         public override IStreamStat CreateStreamMonitor(string channelName)
        {
            if (monitor == null)
            {
                monitor = new LiveStats { Interval = 15000 };
                monitor.SetFetchChannelMetricsHandler(OnFetchChannelMetrics);
            }
            return monitor;
        }

         private void OnFetchChannelMetrics()
         {
             if (oauth == null)
             {
                 oauth = new Auth(this); //PluginParams.BuildProperties() initializes its channel setting before calling CreateStreamMonitor method. Here the oauth is not prepared yet.
                 // A freshly created Auth gets its username and channel from Channel when it has
                 // no username of its own.
                 if (string.IsNullOrEmpty(oauth.Username) && Channel != null)
                 {
                     oauth.Username = Channel.Username;
                     oauth.Channel = Channel;
                 }
             }
             var json = oauth.GetLiveStats();
             // When no stats are returned the monitor keeps its previous viewer count.
             if (json == null)
             {
                 return;
             }
             monitor.SetViewerCount(json.channel.viewers);
         }

         protected override void OnBeforeFixChannelSettings(bool isEditing)
         {
             base.OnBeforeFixChannelSettings(isEditing);
             // Channels that are not pre-installed receive ChannelDefaults2 after the base class
             // has fixed the settings.
             if (Channel != null && !Channel.IsPreInstalled) Channel.CopyFrom2(ChannelDefaults2);
         }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Event handlers are detached and StreamAuth cleared before components and the base
            // form are disposed.
            pictureBox1.Image = null;
            txtUsername.Validated -= new System.EventHandler(txtUsername_Validated_1);
            txtPassword.Validated -= new System.EventHandler(txtUsername_Validated_1);
            txtUsername.Validating -= new System.ComponentModel.CancelEventHandler(this.txtUsername_Validating);
            StreamAuth = null;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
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
            // grpChannelCustom
            // 
            this.grpChannelCustom.Location = new System.Drawing.Point(71, 12);
            // 
            // lblIngest
            // 
            this.lblIngest.Location = new System.Drawing.Point(500, 67);
            // 
            // cboIngest
            // 
            this.cboIngest.Location = new System.Drawing.Point(500, 67);
            this.cboIngest.Size = new System.Drawing.Size(292, 21);
            // 
            // grpChannel
            // 
            this.grpChannel.Size = new System.Drawing.Size(462, 90);
            // 
            // chkRecordStream
            // 
            this.chkRecordStream.Location = new System.Drawing.Point(68, 237);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(458, 299);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(377, 299);
            // 
            // txtUsername
            // 
            this.txtUsername.Validated += new System.EventHandler(this.txtUsername_Validated_1);
            this.txtUsername.Validating += new System.ComponentModel.CancelEventHandler(this.txtUsername_Validating);
            // 
            // txtPassword
            // 
            this.txtPassword.Validated += new System.EventHandler(this.txtUsername_Validated_1);
            // 
            // cboStreamChannel
            // 
            this.cboStreamChannel.Size = new System.Drawing.Size(292, 21);
            // 
            // rtmp1ch
            // 
            this.rtmp1ch.Location = new System.Drawing.Point(68, 255);
            // 
            // grpVideoEncoding
            // 
            this.grpVideoEncoding.Location = new System.Drawing.Point(71, 108);
            // 
            // grpAudioEncoding
            // 
            this.grpAudioEncoding.Location = new System.Drawing.Point(71, 180);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::GoodGame.Properties.Resources.vert_goodgame;
            this.pictureBox1.Location = new System.Drawing.Point(3, 10);
            this.pictureBox1.Size = new System.Drawing.Size(62, 150);
            // 
            // lnkSignUpHere
            // 
            this.lnkSignUpHere.LinkArea = new System.Windows.Forms.LinkArea(0, 37);
            this.lnkSignUpHere.Location = new System.Drawing.Point(70, 304);
            this.lnkSignUpHere.Size = new System.Drawing.Size(204, 13);
            this.lnkSignUpHere.Tag = "http://goodgame.ru/register/";
            this.lnkSignUpHere.Text = "No GoodGame.ru account? Sign up here.";
            // 
            // pnlBwTest
            // 
            this.pnlBwTest.Location = new System.Drawing.Point(366, 65);
            this.pnlBwTest.Size = new System.Drawing.Size(92, 21);
            this.pnlBwTest.TabIndex = 6;
            // 
            // lblTestBW
            // 
            this.lblTestBW.Size = new System.Drawing.Size(92, 21);
            // 
            // pnlMainBorder
            // 
            this.pnlMainBorder.Size = new System.Drawing.Size(468, 221);
            // 
            // lblVersion
            // 
            this.lblVersion.Location = new System.Drawing.Point(421, 237);
            // 
            // frmGoodGame
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(545, 339);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "frmGoodGame";
            this.RequiresLogin = true;
            this.SelectFlashUserAgent = false;
            this.SignUpLinkText = "No GoodGame.ru account? Sign up here.";
            this.SignUpLinkUrl = "http://goodgame.ru/register/";
            this.Text = "GoodGame.ru Properties";
            this.grpChannelCustom.ResumeLayout(false);
            this.grpChannelCustom.PerformLayout();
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

        /// <summary>
        /// Stays null unless the designer code assigns it; Dispose checks for null before
        /// disposing.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #endregion
    }
}
