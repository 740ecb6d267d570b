/*
 * Settings dialog for a Twitch channel. OnLoad fills the form from the stored Channel, or from the
 * Twitch defaults for a new one, and loads the ingest list and the current title and game from the
 * service. On OK, btnOK_Click checks the account, obtains or takes the stream key, saves the
 * ingest choice per user in shared service data, and writes everything back to Channel. The
 * OAuthTwitch instance created in the constructor is shared with the stream monitor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriviRa.Quamelix.AddinFramework;

namespace BriviRa.Quamelix.AddIn
{
    /// <summary>
    /// Settings dialog of a Twitch channel: the account (password, or the stream key alone), the
    /// ingest server, the channel's title and game, and whether the automatic ingest choice is
    /// confirmed on each broadcast.
    /// </summary>
    public class frmTwitchProps : ChannelProps
    {
        public static string ServiceName = "Twitch";
        public static string MenuName = "Twitch";
        public static Bitmap ServiceIcon = Twitch.Properties.Resources._16x16_Twitch;

        private static readonly Guid _serviceId = new Guid("9A3F6C21-5E8B-4D07-B1C4-2F7A8E6D0B35");

        private readonly OAuthTwitch oauth;
        private Label lblUsername, lblPassword, lblStreamKey, lblIngest, lblTitle, lblGame;
        private TextBox txtUsername, txtPassword, txtStreamKey, txtTitle, txtGame;
        private ComboBox cboIngest;
        private CheckBox chkConfirmIngest;
        private Button btnOK, btnCancel;

        /// <summary>
        /// In design mode no OAuthTwitch is created, so oauth stays null there.
        /// </summary>
        public frmTwitchProps()
        {
            InitializeComponent();
            if (DesignMode) return;
            oauth = new OAuthTwitch(this);
        }

        public override Guid ServiceId
        {
            get { return _serviceId; }
        }

        internal override IAuth OAuth
        {
            get { return oauth; }
        }

        /// <summary>The encoding a Twitch channel starts with: AAC audio, CBR and a 2-second keyframe interval.</summary>
        internal static Channel ChannelDefaultsInt
        {
            get
            {
                // Each get builds a new Channel, so a caller that changes the result does not
                // affect later defaults.
                return new Channel { ACodec = "libfaacext&profile:aac_low", CBR = "1", KeyInt = "2", AudioFormat = "17", ABitRate = "128000", AudioFormat2 = "44100/2" };
            }
        }

        public override IStreamStat CreateStreamMonitor(string channelName)
        {
            // The monitor polls through this dialog's oauth, so viewer counts come from the
            // account it holds; channelName is not used.
            return new StreamMonitor(oauth) { Interval = 15000 };
        }

        string IngestKey(string username)
        {
            // Per-user key into shared service data, so each account keeps its own ingest choice;
            // for user alice it reads "9a3f6c21-5e8b-4d07-b1c4-2f7a8e6d0b35-ingest-alice".
            return string.Format("{0}-{1}-{2}", ServiceId, "ingest", username);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (Channel == null)
            {
                // A new channel starts from the general defaults, overlaid with the Twitch
                // encoding defaults.
                Channel = ChannelDefaults2.Clone();
                Channel.CopyFrom2(ChannelDefaultsInt);
            }
            oauth.ChannelDefaults = ChannelDefaultsInt;
            txtUsername.Text = Channel.Username;
            txtPassword.Text = Channel.Password;
            // The stream key box is filled only for an account saved without a password, which is
            // how btnOK_Click stores a key-only account.
            txtStreamKey.Text = string.IsNullOrEmpty(Channel.Password) ? Channel.StreamName : "";
            chkConfirmIngest.Checked = Channel.GetRtmpConfig(OAuthTwitch.ConfirmAutoIngestOnBroadcast) == "1";
            oauth.Username = Channel.Username;
            oauth.Password = Channel.Password;
            // Credentials are set on oauth first, because the ingest location and the ingest list
            // are fetched with them.
            oauth.LoadIngestLocation();
            FillIngests();
            // The service is asked for the title and game only when a password was saved.
            var current = string.IsNullOrEmpty(Channel.Password) ? null : oauth.GetChannel(Channel.Username);
            if (current != null)
            {
                txtTitle.Text = oauth.ChannelStatus;
                txtGame.Text = current.game;
            }
        }

        /// <summary>The ingest list from the service, with the saved choice selected.</summary>
        private void FillIngests()
        {
            cboIngest.DataSource = new BindingSource { DataSource = oauth.GetRtmpTargets() };
            cboIngest.DisplayMember = "Key";
            cboIngest.ValueMember = "Value";
            var saved = ServicePropertiesList.Deserialize(Host.LoadShareServiceData(IngestKey(Channel.Username)));
            var location = saved.Count > 0 ? saved[0].GetStringProperty("Ingest Location") : null;
            // The saved location is matched against the displayed names. An unknown name, or none
            // saved, gives -1, and the first entry is chosen.
            var index = cboIngest.FindStringExact(location ?? "");
            cboIngest.SelectedIndex = index >= 0 ? index : 0;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            var username = txtUsername.Text.Trim();
            var password = txtPassword.Text.Trim();
            string streamKey;
            // A user name is required, plus either a password or a stream key; otherwise a warning
            // is shown and the dialog stays open.
            if (username.Length == 0 || (password.Length == 0 && txtStreamKey.Text.Trim().Length == 0))
            {
                MessageBox.Show(this, GetLocalizedText("msgStreamKeyOrPasswordEmpty"), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (password.Length > 0)
            {
                // With a password the key comes from the service, and an empty reply stops here.
                // The title and game are pushed only if one of them is filled in.
                streamKey = oauth.GetStreamKey(username, password);
                if (string.IsNullOrEmpty(streamKey))
                {
                    MessageBox.Show(this, GetLocalizedText("msgIncorrectCredentialsOrServerDown"), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (txtTitle.Text.Length > 0 || txtGame.Text.Length > 0)
                    oauth.SetChannelStatus(txtTitle.Text, txtGame.Text);
            }
            else
            {
                streamKey = txtStreamKey.Text.Trim();
                oauth.Username = username;
            }

            // Anything other than a name-URL pair counts as an empty pair, which is treated as the
            // automatic choice below.
            var ingest = cboIngest.SelectedItem is KeyValuePair<string, string> ? (KeyValuePair<string, string>)cboIngest.SelectedItem : new KeyValuePair<string, string>("", "");
            var automatic = string.IsNullOrEmpty(ingest.Value);
            var location = new ServiceProperties();
            // The automatic choice is stored as "default", and on load it is matched by name like
            // any other entry.
            location.SetStringProperty("Ingest Location", automatic ? "default" : ingest.Key);
            Host.StoreShareServiceData(IngestKey(username), new ServicePropertiesList { location }.Serialize());

            Channel.ServiceName = ServiceName;
            Channel.Username = username;
            Channel.Password = password;
            Channel.StreamName = streamKey;
            Channel.PreferredRtmpUrl = ingest.Value;
            // Automatic leaves PreferredRtmpUrl empty and uses the default URL. For user alice,
            // Link becomes HomeUrl followed by "alice" and Name becomes "Twitch - alice".
            Channel.RtmpUrl = automatic ? OAuthTwitch.DefaultRtmpUrl : ingest.Value;
            Channel.Link = OAuthTwitch.HomeUrl + username;
            Channel.Name = ServiceName + " - " + username;
            Channel.SetRtmpConfig(OAuthTwitch.ConfirmAutoIngestOnBroadcast, chkConfirmIngest.Checked ? "1" : "0");
            // OK has no DialogResult of its own, so the dialog closes only here; every early
            // return above keeps it open.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            Label AddLabel(string name, string text, int y)
            {
                var label = new Label { Name = name, Text = text, Location = new Point(12, y + 3), Size = new Size(110, 18) };
                Controls.Add(label);
                return label;
            }
            T AddField<T>(string name, int y) where T : Control, new()
            {
                var field = new T { Name = name, Location = new Point(125, y), Size = new Size(250, 20) };
                Controls.Add(field);
                return field;
            }
            SuspendLayout();
            lblUsername = AddLabel("lblUsername", "User name:", 12);
            txtUsername = AddField<TextBox>("txtUsername", 12);
            lblPassword = AddLabel("lblPassword", "Password:", 38);
            txtPassword = AddField<TextBox>("txtPassword", 38);
            txtPassword.PasswordChar = '*';
            lblStreamKey = AddLabel("lblStreamKey", "or stream key:", 64);
            txtStreamKey = AddField<TextBox>("txtStreamKey", 64);
            lblIngest = AddLabel("lblIngest", "Ingest server:", 90);
            cboIngest = AddField<ComboBox>("cboIngest", 90);
            cboIngest.DropDownStyle = ComboBoxStyle.DropDownList;
            lblTitle = AddLabel("lblTitle", "Title:", 116);
            txtTitle = AddField<TextBox>("txtTitle", 116);
            lblGame = AddLabel("lblGame", "Game:", 142);
            txtGame = AddField<TextBox>("txtGame", 142);
            chkConfirmIngest = AddField<CheckBox>("chkConfirmIngest", 168);
            chkConfirmIngest.Text = "Confirm the ingest server on each broadcast";
            chkConfirmIngest.AutoSize = true;
            btnOK = new Button { Name = "btnOK", Text = "OK", Location = new Point(219, 200), Size = new Size(75, 23) };
            btnOK.Click += btnOK_Click;
            btnCancel = new Button { Name = "btnCancel", Text = "Cancel", Location = new Point(300, 200), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(400, 235);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "frmTwitchProps";
            Text = "Twitch Properties";
            ResumeLayout(false);
        }
    }
}
