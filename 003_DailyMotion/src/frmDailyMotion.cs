/*
 * Edits the properties of a DailyMotion streaming channel: it authorizes an account through OAuth,
 * keeps the token per username and fetches the RTMP endpoint during validation. On load, stored
 * token profiles for the channel's username are read from host share-service data, then saved
 * title, category and video id are restored into the controls and the oAuthDailyMotion helper. The
 * Authorize label toggles between running the OAuth dialog and clearing the token and endpoint.
 * After a successful save, category, video id, name, link and display name are written to the
 * channel.
 */
#pragma warning disable 628
#pragma warning disable 219
#pragma warning disable 168

using BriviRa.Quamelix.AddinFramework;
using BriviRa.StreamingSdk;

using System;
using System.Windows.Forms;
using System.Web.Script.Serialization;
using System.Diagnostics;
using DailyMotion.Properties;
using System.Drawing;

namespace DailyMotion
{
    public partial class frmDailyMotion : ChannelPropsForm1
    {
        /// <summary>
        /// Static so that SetChannelDisplayName and other code can use the service label and icon
        /// without a form instance.
        /// </summary>
        public static string ServiceName = "DailyMotion";
        public static string MenuName = ServiceName;
        public static Bitmap ServiceIcon = Resources._16x16_DailyMotion;

        /// <summary>
        /// Sent in the authorize URL and passed with the secret to the oAuth2 dialog.
        /// </summary>
        internal const string mClientId = "YOUR_CLIENT_ID";
        internal const string mClientSecret = "YOUR_CLIENT_SECRET";

        /// <summary>
        /// Prefix of the share-service data key; the username is appended, so each account is
        /// stored under its own entry.
        /// </summary>
        private Guid _serviceId = new Guid("f339db49-5268-4333-8a7e-060b3b13928a");
        /// <summary>
        /// Held both here and in StreamAuth; it carries token, username, title, category and video
        /// id from loading through validation to saving.
        /// </summary>
        private oAuthDailyMotion oauth;
        public frmDailyMotion() : base()
        {
            InitializeComponent();

            _serviceName = frmDailyMotion.ServiceName;
            // The helper is created only at run time, so in designer mode oauth stays null.
            if (!this.DesignMode)
                this.StreamAuth = this.oauth = new oAuthDailyMotion(this);

            // Detaches the inherited username handlers so only txtUsername_Validated_1, attached
            // by the designer, reacts to the box.
            this.txtUsername.Validated -= new EventHandler(this.txtUsername_Validated);
            this.txtUsername.TextChanged -= new EventHandler(this.txtUsername_TextChanged);
            
            // The Authorize label is styled and wired as a button through the base form's mouse
            // and paint handlers; a click runs btnGetAuth2_Click.
            lblAuthorize.BackgroundImage = BriviRa.Quamelix.AddinFramework.Properties.Resources.button_bg;
            lblAuthorize.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbl_MouseDown);
            lblAuthorize.Leave += new System.EventHandler(this.lbl_Leave);
            lblAuthorize.MouseHover += new System.EventHandler(this.lbl_MouseHover);
            lblAuthorize.MouseLeave += new System.EventHandler(this.lbl_MouseLeave);
            lblAuthorize.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lbl_MouseUp);
            lblAuthorize.Paint += new System.Windows.Forms.PaintEventHandler(base.lbl_Paint);
            lblAuthorize.Click += new System.EventHandler(this.btnGetAuth2_Click);

        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Tokens must load first because LoadParam reads oauth.IsAuthorized to pick the label
            // text.
            LoadTokenCredentials();
            LoadParam();
        }
        protected override void OnAfterSave()
        {
            base.OnAfterSave();
            // Both the category value and its shown text are kept; SetChannelDisplayName prefers
            // the text and falls back to the value.
            this.Channel.SetRtmpConfig("channel_category", Convert.ToString(cboStreamChannel.SelectedValue));
            this.Channel.SetRtmpConfig("channel_category_name", cboStreamChannel.Text);
            this.Channel.SetRtmpConfig("videoId", oauth.VideoId);
            // Example: username "ann", category text "Music", title "Live set" gives "DailyMotion
            // - ann - Music - Live set".
            this.Channel.Name = _serviceName + " - " + this.Channel.Username + " - " + this.cboStreamChannel.Text.Trim() + " - " + this.txtTitle.Text;
            // Built from video id, title with spaces turned into hyphens and category value; id
            // "x1", title "Live set", category "music" ends in "video/x1_Live-set_music".
            this.Channel.Link = "http://www.dailymotion.com/video/" + oauth.VideoId + "_" + this.txtTitle.Text.Replace(" ", "-") + "_" + this.cboStreamChannel.SelectedValue;
            this.Channel.StreamChannel = this.txtTitle.Text;
            // Passing true doubles each ampersand so WinForms shows it as a literal character
            // rather than a mnemonic.
            frmDailyMotion.SetChannelDisplayName(frmDailyMotion.MenuName, this.Channel, true);
        }
        protected override bool OnBeforeValidate()
        {
            Debug.WriteLine("OnBeforeValidate() called");

            // Trimmed text is written back so the checks below and the saved channel see the same
            // value.
            this.txtUsername.Text = this.txtUsername.Text.Trim();
            this.txtTitle.Text = this.txtTitle.Text.Trim();
            oauth.Username = this.txtUsername.Text;
            this.txtPassword.Text = "password";

            // The base result can still be turned false below; the checks run in order and only
            // the first failing one shows a message and moves focus.
            bool isValid = base.OnBeforeValidate();

            if (txtUsername.Text.Length == 0)
            {
                MessageBox.Show(this, GetLocalizedText("UsernameIsEmpty"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtUsername.Focus();
                isValid = false;
            }
            else if (string.IsNullOrEmpty(oauth.AccessTokenJson.access_token))
            {
                MessageBox.Show(this, GetLocalizedText("NoAuthenticationExists"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtUsername.Focus();
                isValid = false;
            }
            else if (cboStreamChannel.Text.Length == 0)
            {
                MessageBox.Show(this, string.Format(GetLocalizedText("StreamChannelIsEmpty"), _serviceName), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                cboStreamChannel.Focus();
                isValid = false;
            }
            else if (txtTitle.Text.Length == 0)
            {
                MessageBox.Show(this, GetLocalizedText("TitleIsEmpty"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtTitle.Focus();
                isValid = false;
            }
            else if (txtTitle.Text.Length < 5)
            {
                MessageBox.Show(this, GetLocalizedText("TitleMinLengthWarning"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtTitle.Focus();
                isValid = false;
            }

            if (isValid)
            {
                // The helper gets title, username and category before GetRtmp, whose result
                // replaces isValid.
                oauth.Title = txtTitle.Text;
                oauth.Username = txtUsername.Text;
                oauth.ChannelCategory = Convert.ToString(cboStreamChannel.SelectedValue);

                StartStreamArgs args = new StartStreamArgs();
                args.Channel = this.Channel;

                isValid = oauth.GetRtmp(args);
            }

            if (isValid) // Final Validation
            {
                // Even after GetRtmp succeeds, both an RTMP URL and a stream name must be on the
                // channel, otherwise the generic web API error is shown.
                if (string.IsNullOrEmpty(this.Channel.RtmpUrl) || string.IsNullOrEmpty(this.Channel.StreamName))
                {
                    MessageBox.Show(this, GetLocalizedText("msgGeneralWebApiError"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtUsername.Focus();
                    isValid = false;
                }
            }

            return isValid;
        }
        private void btnGetAuth2_Click(object sender, EventArgs e)
        {
            // A read-only username means the account is authorized. A click then deauthorizes by
            // unlocking the box and dropping the token and the endpoint.
            if (txtUsername.ReadOnly)
            {
                txtUsername.Text = "";
                txtUsername.ReadOnly = false;
                oauth.IsAuthorized = false;
                oauth.AccessTokenJson = new AccessTokenJson();
                lblAuthorize.Text = "Authorize";
                this.Channel.RtmpUrl = "";
                this.Channel.StreamName = "";
            }
            else
            {

                // Not authorized: runs the OAuth dialog, then resolves the account name from the
                // token.
                bool isValid = false;
                //built request to authenticate our app and get the token

                string paramToUse = "scope=manage_videos userinfo&response_type=code&client_id=" + mClientId + "&redirect_uri=" + "http://www.broadcaster.example" + "&display=popup";
                // The request asks for the manage_videos and userinfo scopes with a code response
                // in popup display.
                string urlToUse = "https://api.dailymotion.com/oauth/authorize?" + paramToUse;

                using (var dlg = new oAuth2(urlToUse, mClientId, mClientSecret, txtUsername.Text))
                {

                    dlg.ShowDialog();
                    // A null token means the dialog ended without authorization; an error code is
                    // shown only if one was set.
                    if (dlg.AccessTokenJson != null)
                    {
                        isValid = true;
                        oauth.AccessTokenJson = dlg.AccessTokenJson;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(dlg.ErrorCode))
                        {
                            MessageBox.Show(this, dlg.ErrorCode, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }

                }

                if (isValid)
                {

                    // Endpoint values are cleared so that values from an earlier account cannot
                    // pass the final check in OnBeforeValidate.
                    this.Channel.RtmpUrl = "";
                    this.Channel.StreamName = "";

                    string tokenUserName = "";
                    if (isValid)
                    {
                        isValid = false;
                        // The username comes from the token, not from the box; an empty answer
                        // leaves the label unchanged and stores nothing.
                        tokenUserName = oauth.GetUserNameByToken();
                        if (!string.IsNullOrEmpty(tokenUserName))
                        {
                            isValid = true;

                            txtUsername.Text = tokenUserName;
                            txtUsername.ReadOnly = true;

                        }
                    }

                    if (isValid)
                    {
                        // Any profile with the same username is replaced, so the list holds one
                        // per user, then the whole list is saved under service id plus username.
                        this.ServiceProfiles.RemoveAll(p => p.GetStringProperty("username") == tokenUserName);
                        this.ServiceProfiles.Add(oauth.CreateNewAccount(tokenUserName));
                        base.Host.StoreShareServiceData(_serviceId + tokenUserName, this.ServiceProfiles.Serialize());
                       
                        lblAuthorize.Text = "Deauthorize";
                    }
                }

            }
        }
        private void LoadParam()
        {
            // A channel without a username has nothing to restore.
            if (this.Channel == null || string.IsNullOrEmpty(this.Channel.Username)) return;
            if (oauth.IsAuthorized) lblAuthorize.Text = "Deauthorize";
            txtUsername.Text = this.Channel.Username;
            txtTitle.Text = this.Channel.StreamChannel;
            // The same stored category selects the combo item and feeds the helper.
            cboStreamChannel.SelectedValue = this.Channel.GetRtmpConfig("channel_category");
            oauth.ChannelCategory = this.Channel.GetRtmpConfig("channel_category");
            oauth.VideoId = this.Channel.GetRtmpConfig("videoId");

        }
        private void LoadTokenCredentials()
        {
            if (this.Channel == null || string.IsNullOrEmpty(this.Channel.Username)) return;
            // Reads the list written by btnGetAuth2_Click; each profile whose username matches
            // exactly, case included, loads its token, so with several matches the last one wins.
            ServicePropertiesList svcList = ServicePropertiesList.Deserialize(this.Host.LoadShareServiceData(_serviceId + this.Channel.Username));
            if (svcList.Count > 0)
            {
                foreach (var item in svcList)
                {

                    if (string.Equals(item.GetStringProperty("username"), this.Channel.Username))
                    {
                        oauth.LoadToken(item);
                        oauth.IsAuthorized = true;
                    }
                }

                // A loaded token locks the username box, which btnGetAuth2_Click reads as the
                // authorized state.
                if (oauth.IsAuthorized) this.txtUsername.ReadOnly = true;
            }
        }
        private void txtUsername_Validated_1(object sender, EventArgs e)
        {
            // Only while unauthorized: typing a name that has a stored profile authorizes without
            // the OAuth dialog and locks the box.
            if (txtUsername.Text.Trim().Length > 0 && !oauth.IsAuthorized)
            {
                this.Channel.Username = txtUsername.Text.Trim();
                LoadTokenCredentials();
                txtUsername.ReadOnly = oauth.IsAuthorized;
            }
        }
        protected override bool UseKbitAudioRate
        {
            get
            {
                return true;
            }
        }
        public static void SetChannelDisplayName(string menuName, Channel channel, bool escapeAmpersand)
        {
            // Example: empty category name, value "music", title "A&B", username "ann" gives
            // "DailyMotion - ann - music - A&&B" with escaping.
            string streamChannelName = channel.GetRtmpConfig("channel_category_name");
            string streamName = (string.IsNullOrEmpty(streamChannelName) ? channel.GetRtmpConfig("channel_category") : streamChannelName) + " - " + channel.StreamChannel;
            if (escapeAmpersand)
                streamName = streamName.Replace("&", "&&");
            channel.DisplayName = frmDailyMotion.ServiceName + " - " + channel.Username + " - " + streamName;
        }
        protected override void Dispose(bool disposing)
        {
            // Unhooks the designer-wired handler and releases the image and stream auth reference
            // before the base form disposes.
            this.txtUsername.Validated -= new EventHandler(this.txtUsername_Validated_1);
            this.pictureBox1.Image = null;
            this.StreamAuth = null;
            
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
