/*
 * Shows a borderless dialog for picking the YouTube live broadcast to stream to: an upcoming or
 * active broadcast from the channel, or a new event whose metadata the user fills in. The
 * constructor fills the combo boxes from the YouTubeClient and then selects index 0. That
 * selection runs cboEvents_SelectedIndexChanged, which loads the new-event defaults from the
 * Channel's stored settings. Picking a listed broadcast instead copies its settings into the
 * fields and locks them. Start Broadcast closes with DialogResult.OK only after Valid passes, and
 * the caller then reads SelectedBroadcast and the getters. Dispose removes the button skin and
 * unhooks every handler that InitializeComponent wired.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using BriviRa.Quamelix.AddinFramework;
using GoogleServicesAPI.YouTube;

using Google.Apis.Youtube.v3;
using Google.Apis.Youtube.v3.Data;

using RCM;

namespace YouTubeLive
{
    public class StreamPopup : Form
    {
        /// <summary>
        /// Parsed into dtNull; a scheduled end time equal to this instant is shown as "No end time"
        /// rather than as a date.
        /// </summary>
        private const string dtzNull = "1970-01-01T00:00:00.000Z";
        internal const string mClientId = "YOUR_CLIENT_ID";
        internal const string mClientSecret = "YOUR_CLIENT_SECRET";

        /// <summary>
        /// Holds dtzNull as a local DateTime, because AssumeUniversal parsing converts to local
        /// time. Broadcast end times are parsed the same way, so the equality test compares like
        /// with like.
        /// </summary>
        DateTime dtNull;

        private BriviRa.Quamelix.AddinFramework.ChannelProps _parent;
        internal Func<string, string, string> LocalizerFunction = null;

        /// <summary>
        /// Null while "New Live Event..." is selected, otherwise the chosen broadcast. The caller
        /// reads it after the dialog returns OK to tell a new event from an existing one.
        /// </summary>
        public BroadcastObject SelectedBroadcast;
        private YouTubeClient ytClient;
        private Channel channel;

        private cButton _cButtonSkin;

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.GroupBox grpMain;
        private System.Windows.Forms.CheckBox cbRecordFromStart;
        private System.Windows.Forms.CheckBox cbEnableDvr;
        private System.Windows.Forms.CheckBox cbAllowEmbed;
        private System.Windows.Forms.ComboBox cboPrivacy;
        private System.Windows.Forms.ComboBox cboCategory;
        private System.Windows.Forms.Label lblPrivacy;
        private System.Windows.Forms.Label lblCategory;
        private QuameLix.ControlLibrary.BorderlessTextField txtTags;
        private System.Windows.Forms.Label lblTags;
        private QuameLix.ControlLibrary.BorderlessTextField txtDescription;
        private System.Windows.Forms.Label lblDescription;
        private QuameLix.ControlLibrary.BorderlessTextField txtTitle;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.ComboBox cboDurationMin;
        private System.Windows.Forms.ComboBox cboDurationHr;
        private System.Windows.Forms.Label lblMin;
        private System.Windows.Forms.Label lblHrs;
        private System.Windows.Forms.Label lblDuration;
        private QuameLix.ControlLibrary.BorderlessTextField txtStartDate;
        private System.Windows.Forms.Label lblStartDate;
        private System.Windows.Forms.Label lblEvents;
        private System.Windows.Forms.ComboBox cboEvents;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.PictureBox pbTopBorder;
        private System.Windows.Forms.PictureBox pbBottomBorder;
        private System.Windows.Forms.Panel pnlStartBroadcast;
        private System.Windows.Forms.Panel pnlCancel;
        private System.Windows.Forms.Button btnStartBroadcast;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox cbBackupServer;
        private System.Windows.Forms.ToolTip toolTip1;

        /// <summary>
        /// The order matters. ytClient must be stored before DefineCboValues reads its Categories,
        /// and the event list must be loaded before index 0 is selected. Setting that index fires
        /// cboEvents_SelectedIndexChanged, which needs channel to fill in the defaults.
        /// </summary>
        public StreamPopup(YouTubeClient ytClient, Channel channel)
        {
            InitializeComponent();
            this.ytClient = ytClient;
            this.channel = channel;
            SelectedBroadcast = null;

            DefineCboValues();
            LoadBroadcastEvents();

            // The TryParse result is ignored; dtNull is set before the first selection so the
            // selection handler can compare against it.
            DateTime.TryParse(dtzNull, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal, out dtNull);

            cboEvents.SelectedIndex = 0;

            ApplyButtonTheme();
        }

        /// <summary>
        /// Reading Handle creates the form's window if it does not exist yet. Both buttons are
        /// registered by their window handles, so RemoveButtonTheme must unregister the same
        /// handles before the skin is disposed.
        /// </summary>
        private void ApplyButtonTheme()
        {
            _cButtonSkin        = new cButton(Handle);
            _cButtonSkin.PushbuttonGraphic = BriviRa.Quamelix.AddinFramework.Properties.Resources.command_button;
            _cButtonSkin.Add(btnStartBroadcast.Handle);
            _cButtonSkin.Add(btnCancel.Handle);
        }

        private void RemoveButtonTheme( )
        {
            // Returns early when ApplyButtonTheme never ran, so Dispose can call this without a
            // skin object.
            if( _cButtonSkin == null ) return;
            _cButtonSkin.Remove(btnStartBroadcast.Handle);
            _cButtonSkin.Remove(btnCancel.Handle);
            _cButtonSkin.PushbuttonGraphic = null;
            _cButtonSkin.Dispose( );
        }

        public string Title
        {
            get { return txtTitle.Text; }
        }

        public string Description
        {
            get { return txtDescription.Text; }
        }

        public string Tags
        {
            get { return txtTags.Text; }
        }

        /// <summary>
        /// Returns the selected index as text, for example "1" for the second privacy entry, not
        /// the enum name.
        /// </summary>
        public string Privacy
        {
            get { return cboPrivacy.SelectedIndex.ToString(); }
        }

        public string Category
        {
            // Returns the bound Value of the selected category entry, not the text the user sees.
            get { return cboCategory.SelectedValue.ToString(); }
        }

        public double DurationHour
        {
            // The hour list puts item i at index i, so the index is the hour count: "03" at index
            // 3 gives 3.
            get { return cboDurationHr.SelectedIndex; }
        }

        public double DurationMin
        {
            get { return cboDurationMin.SelectedIndex; }
        }

        public bool AllowEmbed
        {
            get { return cbAllowEmbed.Checked; }
        }

        public bool EnableDvr
        {
            get { return cbEnableDvr.Checked; }
        }

        public bool RecordFromStart
        {
            get { return cbRecordFromStart.Checked; }
        }

        public bool UseBackupServer
        {
            get { return cbBackupServer.Checked; }
        }


        /// <summary>
        /// cboEvents gets no DataSource; its items are KeyValuePair entries added by
        /// LoadBroadcastEvents, so Key is displayed and Value holds the BroadcastObject. Categories
        /// is bound through a BindingSource so Key is displayed and Value is selected.
        /// </summary>
        private void DefineCboValues()
        {
            cboEvents.DisplayMember = "Key";
            cboEvents.ValueMember = "Value";
            cboCategory.DataSource = new BindingSource(ytClient.Categories, null);
            cboCategory.DisplayMember = "Key";
            cboCategory.ValueMember = "Value";
            cboCategory.SelectedIndex = 0;

            // The list holds the enum values in declared order. GetPrivacy selects by index, so
            // its 0, 1 and 2 match only while the enum lists public, unlisted, then the rest.
            cboPrivacy.DataSource = Enum.GetValues(typeof(YouTubeClient.YouTubeVideoPrivacy));
            cboPrivacy.SelectedIndex = 0;

            ResetDurationValues();
            cboDurationHr.SelectedIndex = 0;
            cboDurationMin.SelectedIndex = 0;
        }

        /// <summary>
        /// Items below 10 are added as zero-padded strings and the rest as ints, so the list mixes
        /// types. Nothing reads the items back, because the getters use SelectedIndex. Clearing
        /// leaves SelectedIndex at -1 until a caller sets it.
        /// </summary>
        private void ResetDurationValues()
        {
            cboDurationHr.Items.Clear();
            cboDurationMin.Items.Clear();

            for (int i = 0; i < 24; i++)
            {
                if (i < 10) cboDurationHr.Items.Add("0" + i);
                else cboDurationHr.Items.Add(i);
            }

            for (int i = 0; i < 60; i++)
            {
                if (i < 10) cboDurationMin.Items.Add("0" + i);
                else cboDurationMin.Items.Add(i);
            }
        }

        /// <summary>
        /// Index 0 is always the "New Live Event..." entry with a null value, and Valid and the
        /// selection handler treat index 0 that way. Upcoming broadcasts come next, then active
        /// ones; each list request asks for 50. Each label is the scheduled start in the current
        /// culture's short date pattern, then " - ", then the title.
        /// </summary>
        private void LoadBroadcastEvents()
        {
            cboEvents.Items.Clear();
            cboEvents.Items.Add(new KeyValuePair<string, BroadcastObject>("New Live Event...", null));

            // Get Upcoming and Active Broadcasts currently in YouTube
            LiveBroadcastList upcoming = ytClient.ListLiveBroadcasts(null, LiveBroadcastsResource.BroadcastStatusEnum.Upcoming, 50, null);
            LiveBroadcastList active = ytClient.ListLiveBroadcasts(null, LiveBroadcastsResource.BroadcastStatusEnum.Active, 50, null);

            foreach (LiveBroadcast lb in upcoming.Items)
                cboEvents.Items.Add(new KeyValuePair<string, BroadcastObject>(String.Format("{0:d}", DateTime.Parse(lb.Snippet.ScheduledStartTime)) + " - " + lb.Snippet.Title, new BroadcastObject(lb, ytClient)));

            foreach (LiveBroadcast lb in active.Items)
                cboEvents.Items.Add(new KeyValuePair<string, BroadcastObject>(String.Format("{0:d}", DateTime.Parse(lb.Snippet.ScheduledStartTime)) + " - " + lb.Snippet.Title, new BroadcastObject(lb, ytClient)));
        }

        /// <summary>
        /// true sets up a new event: metadata is editable and the duration pickers are shown. false
        /// shows an existing broadcast: fields are read-only and the schedule text replaces the
        /// duration pickers at the same spot. cbBackupServer is not touched, so it stays usable in
        /// both modes.
        /// </summary>
        private void EnableFields(bool enable)
        {
            // Meta Data
            txtTitle.ReadOnly = !enable;
            txtDescription.ReadOnly = !enable;
            txtTags.ReadOnly = !enable;
            cboCategory.Enabled = enable;
            cboPrivacy.Enabled = enable;

            // Settings
            cboDurationHr.Enabled = enable;
            cboDurationMin.Enabled = enable;

            cbAllowEmbed.Enabled = enable;
            cbEnableDvr.Enabled = enable;
            cbRecordFromStart.Enabled = enable;

            lblStartDate.Visible = !enable;
            txtStartDate.Visible = !enable;

            lblDuration.Visible = enable;
            cboDurationHr.Visible = enable;
            lblHrs.Visible = enable;
            cboDurationMin.Visible = enable;
            lblMin.Visible = enable;
        }

        /// <summary>
        /// An existing broadcast skips every check. Otherwise the checks run in order, and the
        /// first failure shows a warning, focuses the field and returns false.
        /// </summary>
        private bool Valid()
        {
            if (cboEvents.SelectedIndex > 0) return true;

            bool valid = true;

            if (txtTitle.Text.Length == 0)
            {
                MessageBox.Show(this, "Title cannot be empty.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtTitle.Focus();
                valid = false;
            }
            else if (txtTitle.Text.Length > 100)
            {
                MessageBox.Show(this, "The title cannot be more than 100 characters (currently at " + txtTitle.Text.Length + ").", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtTitle.Focus();
                valid = false;
            }
            else if (txtTitle.Text.Contains("<") || txtTitle.Text.Contains(">"))
            {
                MessageBox.Show(this, "The title cannot not contain the characters '<' and '>'.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtTitle.Focus();
                valid = false;
            }
            else if (txtDescription.Text.Length > 5000)
            {
                MessageBox.Show(this, "The description cannot be more than 5000 characters (currently at " + txtDescription.Text.Length + ").", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtDescription.Focus();
                valid = false;
            }
            else if (txtDescription.Text.Contains("<") || txtDescription.Text.Contains(">"))
            {
                MessageBox.Show(this, "The description cannot contain the characters '<' and '>'.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtDescription.Focus();
                valid = false;
            }
            else if (txtTags.Text.Length > 500)
            {
                MessageBox.Show(this, "The total of all tags may not be more than 500 characters (currently at " + txtTags.Text.Length + ").", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtTags.Focus();
                valid = false;
            }
            else if (txtTags.Text.Contains("<") || txtTags.Text.Contains(">"))
            {
                MessageBox.Show(this, "Tags may not contain the characters '<' and '>'.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtTags.Focus();
                valid = false;
            }
            else
            {
                // Each tag is trimmed before its 30-character test and the trimmed list is written
                // back, so " a , b " becomes "a,b". After a break, tags past the failing one are
                // written back untrimmed.
                string[] tags = txtTags.Text.Split(',');
                for (int i = 0; i < tags.Length; i++)
                {
                    tags[i] = tags[i].Trim();
                    if (tags[i].Length > 30)
                    {
                        MessageBox.Show(this, "The tag '" + tags[i] + "' is over the limit of 30 characters required by YouTube.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        txtTags.Focus();
                        valid = false; break;
                    }
                }
                txtTags.Text = String.Join(",", tags);
            }

            return valid;
        }

        /// <summary>
        /// Maps a broadcast's privacy status text to a cboPrivacy index. Any value other than
        /// "public" or "unlisted" falls through to 2.
        /// </summary>
        private int GetPrivacy(string privacy)
        {
            if (privacy.Equals("public")) return 0;
            else if (privacy.Equals("unlisted")) return 1;
            else return 2;
        }
        
        public string GetLocalizedText( string name )
        {
            return GetLocalizedText(name, null);
        }
        
        /// <summary>
        /// Without a LocalizerFunction this returns defaultText, which is null through the
        /// one-argument overload.
        /// </summary>
        public string GetLocalizedText( string name, string defaultText )
        {
            // As a fail safe
            if( LocalizerFunction == null )
                return defaultText;
            
            return LocalizerFunction( name, defaultText );
        }
        
        #region Events

        /// <summary>
        /// Casting a null SelectedItem to the KeyValuePair throws, and the catch keeps the previous
        /// SelectedBroadcast. The duration lists are rebuilt before either branch sets indexes.
        /// </summary>
        private void cboEvents_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                SelectedBroadcast = ((KeyValuePair<string, BroadcastObject>)cboEvents.SelectedItem).Value;
            }
            catch (Exception) { }

            ResetDurationValues();

            if (cboEvents.SelectedIndex == 0)
            {
                // A single try covers every default below, so if one conversion throws (say the
                // stored privacy isn't a number), every later line is skipped; the conversions
                // come after the 3-hour duration and the checkbox defaults.
                try
                {
                    txtTitle.Text = channel.StreamChannel;
                    txtDescription.Text = channel.GetRtmpConfig("description");
                    cboCategory.SelectedValue = channel.GetRtmpConfig("channel_category");
                    txtTags.Text = channel.GetRtmpConfig("tags");
                    // Default duration for a new event: 3 hours, 0 minutes.
                    cboDurationHr.SelectedIndex = 3;
                    cboDurationMin.SelectedIndex = 0;
                    cbAllowEmbed.Checked = true;
                    cbEnableDvr.Checked = true;
                    cbRecordFromStart.Checked = true;
                    cboPrivacy.SelectedIndex = Convert.ToInt32(channel.GetRtmpConfig("privacy"));
                    cbBackupServer.Checked = Convert.ToBoolean(channel.GetRtmpConfig("useBackupServer"));
                }
                catch (Exception) { }

                EnableFields(true);
            }
            else if (SelectedBroadcast != null)
            {
                txtTitle.Text = SelectedBroadcast.Broadcast.Snippet.Title;
                txtDescription.Text = SelectedBroadcast.Broadcast.Snippet.Description;
                txtTags.Text = SelectedBroadcast.Tags;
                cboCategory.SelectedValue = SelectedBroadcast.Category;
                // Leaves cboPrivacy on index 2 for any status other than public or unlisted.
                cboPrivacy.SelectedIndex = GetPrivacy(SelectedBroadcast.Broadcast.Status.PrivacyStatus);
                cbAllowEmbed.Checked = (bool)SelectedBroadcast.Broadcast.ContentDetails.EnableEmbed;
                cbEnableDvr.Checked = (bool)SelectedBroadcast.Broadcast.ContentDetails.EnableDvr;
                cbRecordFromStart.Checked = (bool)SelectedBroadcast.Broadcast.ContentDetails.RecordFromStart;

                DateTime start, end;
                // AssumeUniversal reads the times as UTC and converts them to local time, so the
                // displayed hours are local.
                DateTime.TryParse(SelectedBroadcast.Broadcast.Snippet.ScheduledStartTime, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal, out start);
                DateTime.TryParse(SelectedBroadcast.Broadcast.Snippet.ScheduledEndTime, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal, out end);

                // Start and End dates match, display the date only once
                if (start.Date.Equals(end.Date))
                    txtStartDate.Text = String.Format("{0:HH:mm}", start) + " - " + String.Format("{0:HH:mm, dd MMM \\'yy}", end);
                else
                    txtStartDate.Text = String.Format("{0:HH:mm, dd MMM \\'yy}", start) + " - " + (end == dtNull ? "No end time" : String.Format("{0:HH:mm, dd MMM \\'yy}", end));

                EnableFields(false);
            }
        }

        /// <summary>
        /// The dialog stays open while Valid fails, so the caller sees OK only with values that
        /// passed.
        /// </summary>
        private void lblStartBroadcast_Click(object sender, EventArgs e)
        {
            if (Valid())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void lblCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Disables Start Broadcast only when both pickers sit at index 0, that is a 0-hour,
        /// 0-minute duration; 00 hours with 15 minutes enables it. After a duration list is
        /// cleared, index -1 counts as nonzero.
        /// </summary>
        private void cboDurationHr_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnStartBroadcast.Enabled = (cboDurationHr.SelectedIndex != 0 || cboDurationMin.SelectedIndex != 0);
        }

        /// <summary>
        /// The handler ignores its arguments, so the Enter and Leave handlers pass nulls just to
        /// re-run the button check.
        /// </summary>
        private void cboDurationHr_Leave(object sender, EventArgs e)
        {
            cboDurationHr_SelectedIndexChanged(null, null);
        }

        private void cboDurationMin_Enter(object sender, EventArgs e)
        {
            cboDurationHr_SelectedIndexChanged(null, null);
        }

        private void cboDurationMin_Leave(object sender, EventArgs e)
        {
            cboDurationHr_SelectedIndexChanged(null, null);
        }

        private void txtStartDate_Enter(object sender, EventArgs e)
        {
            cboDurationHr_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Warns on leaving the title and returns focus there, but does not block closing. An empty
        /// title is caught only by Valid.
        /// </summary>
        private void txtTitle_Leave(object sender, EventArgs e)
        {
            if (txtTitle.Text.Length > 100)
            {
                MessageBox.Show(this, "The title cannot be more than 100 characters (currently at " + txtTitle.Text.Length + ").", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtTitle.Focus();
            }
            else if (txtTitle.Text.Contains("<") || txtTitle.Text.Contains(">"))
            {
                MessageBox.Show(this, "The title cannot not contain the characters '<' and '>'.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtTitle.Focus();
            }
        }

        private void txtDescription_Leave(object sender, EventArgs e)
        {
            if (txtDescription.Text.Length > 5000)
            {
                MessageBox.Show(this, "The description cannot be more than 5000 characters (currently at " + txtDescription.Text.Length + ").", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtDescription.Focus();
            }
            else if (txtDescription.Text.Contains("<") || txtDescription.Text.Contains(">"))
            {
                MessageBox.Show(this, "The description cannot contain the characters '<' and '>'.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtDescription.Focus();
            }
        }

        private void txtTags_Leave(object sender, EventArgs e)
        {
            if (txtTags.Text.Length > 500)
            {
                MessageBox.Show(this, "The total of all tags may not be more than 500 characters (currently at " + txtTags.Text.Length + ").", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtTags.Focus();
            }
            else if (txtTags.Text.Contains("<") || txtTags.Text.Contains(">"))
            {
                MessageBox.Show(this, "Tags may not contain the characters '<' and '>'.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtTags.Focus();
            }
            else
            {
                // Unlike Valid, tags are not trimmed here, so surrounding spaces count toward the
                // 30-character limit and the text is left as typed.
                string[] tags = txtTags.Text.Split(',');
                foreach (string tag in tags)
                {
                    if (tag.Length > 30)
                    {
                        MessageBox.Show(this, "The tag '" + tag + "' is over the limit of 30 characters required by YouTube.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        txtTags.Focus();
                        break;
                    }
                }
            }
        }

        private void pictureBox1_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private void pictureBox1_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            // Opens the YouTube site through the shell's default handler for the URL.
            Process.Start("http://www.youtube.com");
        }

        /// <summary>
        /// The tooltip key is the control's name plus "_Tooltip", for example
        /// "cbBackupServer_Tooltip", and it is looked up each time the mouse enters. Without a
        /// LocalizerFunction the tooltip text is null.
        /// </summary>
        void cbBackupServer_MouseEnter(object sender, EventArgs e)
        {
            Control control = (sender as Control);
            if (control != null)
                toolTip1.SetToolTip(control, GetLocalizedText(control.Name + "_Tooltip"));
        }

        void cbBackupServer_MouseLeave(object sender, EventArgs e)
        {
            Control control = (sender as Control);
            if (control != null)
                toolTip1.Hide(control);
        }

        #endregion



        /// <summary>
        /// The Lime BackColor matches TransparencyKey, so uncovered form areas are transparent and
        /// the border images form the visible frame. btnCancel is both the CancelButton and a
        /// DialogResult.Cancel button, so Escape closes with Cancel. txtStartDate sits on the
        /// duration pickers' row, which is why EnableFields shows only one of them. Every event
        /// wired here is unhooked in Dispose.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StreamPopup));
            this.pbBottomBorder = new System.Windows.Forms.PictureBox();
            this.pbTopBorder = new System.Windows.Forms.PictureBox();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.cbBackupServer = new System.Windows.Forms.CheckBox();
            this.pnlCancel = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlStartBroadcast = new System.Windows.Forms.Panel();
            this.btnStartBroadcast = new System.Windows.Forms.Button();
            this.grpMain = new System.Windows.Forms.GroupBox();
            this.cbRecordFromStart = new System.Windows.Forms.CheckBox();
            this.cbEnableDvr = new System.Windows.Forms.CheckBox();
            this.cbAllowEmbed = new System.Windows.Forms.CheckBox();
            this.cboPrivacy = new System.Windows.Forms.ComboBox();
            this.cboCategory = new System.Windows.Forms.ComboBox();
            this.lblPrivacy = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.txtTags = new QuameLix.ControlLibrary.BorderlessTextField();
            this.lblTags = new System.Windows.Forms.Label();
            this.txtDescription = new QuameLix.ControlLibrary.BorderlessTextField();
            this.lblDescription = new System.Windows.Forms.Label();
            this.txtTitle = new QuameLix.ControlLibrary.BorderlessTextField();
            this.lblTitle = new System.Windows.Forms.Label();
            this.cboDurationMin = new System.Windows.Forms.ComboBox();
            this.cboDurationHr = new System.Windows.Forms.ComboBox();
            this.lblMin = new System.Windows.Forms.Label();
            this.lblHrs = new System.Windows.Forms.Label();
            this.lblDuration = new System.Windows.Forms.Label();
            this.lblStartDate = new System.Windows.Forms.Label();
            this.lblEvents = new System.Windows.Forms.Label();
            this.cboEvents = new System.Windows.Forms.ComboBox();
            this.txtStartDate = new QuameLix.ControlLibrary.BorderlessTextField();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pbBottomBorder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbTopBorder)).BeginInit();
            this.pnlMain.SuspendLayout();
            this.pnlCancel.SuspendLayout();
            this.pnlStartBroadcast.SuspendLayout();
            this.grpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pbBottomBorder
            // 
            this.pbBottomBorder.Image = global::YouTubeLive.Properties.Resources.BigBorderBottom;
            this.pbBottomBorder.Location = new System.Drawing.Point(0, 260);
            this.pbBottomBorder.Name = "pbBottomBorder";
            this.pbBottomBorder.Size = new System.Drawing.Size(389, 13);
            this.pbBottomBorder.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbBottomBorder.TabIndex = 0;
            this.pbBottomBorder.TabStop = false;
            // 
            // pbTopBorder
            // 
            this.pbTopBorder.Image = global::YouTubeLive.Properties.Resources.BigBorderTop;
            this.pbTopBorder.Location = new System.Drawing.Point(0, 0);
            this.pbTopBorder.Name = "pbTopBorder";
            this.pbTopBorder.Size = new System.Drawing.Size(389, 13);
            this.pbTopBorder.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbTopBorder.TabIndex = 1;
            this.pbTopBorder.TabStop = false;
            // 
            // pnlMain
            // 
            this.pnlMain.BackgroundImage = global::YouTubeLive.Properties.Resources.BigBorderSide;
            this.pnlMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlMain.Controls.Add(this.cbBackupServer);
            this.pnlMain.Controls.Add(this.pnlCancel);
            this.pnlMain.Controls.Add(this.pnlStartBroadcast);
            this.pnlMain.Controls.Add(this.grpMain);
            this.pnlMain.Controls.Add(this.pictureBox1);
            this.pnlMain.Location = new System.Drawing.Point(0, 12);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(389, 252);
            this.pnlMain.TabIndex = 0;
            // 
            // cbBackupServer
            // 
            this.cbBackupServer.AutoSize = true;
            this.cbBackupServer.BackColor = System.Drawing.Color.Transparent;
            this.cbBackupServer.ForeColor = System.Drawing.Color.White;
            this.cbBackupServer.Location = new System.Drawing.Point(19, 223);
            this.cbBackupServer.Name = "cbBackupServer";
            this.cbBackupServer.Size = new System.Drawing.Size(116, 17);
            this.cbBackupServer.TabIndex = 1;
            this.cbBackupServer.Text = "Use backup server";
            this.cbBackupServer.UseVisualStyleBackColor = false;
            this.cbBackupServer.MouseLeave += new System.EventHandler(this.cbBackupServer_MouseLeave);
            this.cbBackupServer.MouseEnter += new System.EventHandler(this.cbBackupServer_MouseEnter);
            // 
            // pnlCancel
            // 
            this.pnlCancel.BackColor = System.Drawing.Color.Transparent;
            this.pnlCancel.Controls.Add(this.btnCancel);
            this.pnlCancel.Location = new System.Drawing.Point(298, 219);
            this.pnlCancel.Name = "pnlCancel";
            this.pnlCancel.Size = new System.Drawing.Size(64, 23);
            this.pnlCancel.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.ForeColor = System.Drawing.Color.White;
            this.btnCancel.Location = new System.Drawing.Point(0, 0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(64, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.lblCancel_Click);
            // 
            // pnlStartBroadcast
            // 
            this.pnlStartBroadcast.BackColor = System.Drawing.Color.Transparent;
            this.pnlStartBroadcast.BackgroundImage = global::YouTubeLive.Properties.Resources.btn_normal_M;
            this.pnlStartBroadcast.Controls.Add(this.btnStartBroadcast);
            this.pnlStartBroadcast.Location = new System.Drawing.Point(177, 219);
            this.pnlStartBroadcast.Name = "pnlStartBroadcast";
            this.pnlStartBroadcast.Size = new System.Drawing.Size(103, 23);
            this.pnlStartBroadcast.TabIndex = 2;
            // 
            // btnStartBroadcast
            // 
            this.btnStartBroadcast.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnStartBroadcast.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnStartBroadcast.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(89)))), ((int)(((byte)(89)))));
            this.btnStartBroadcast.FlatAppearance.BorderSize = 0;
            this.btnStartBroadcast.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnStartBroadcast.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnStartBroadcast.ForeColor = System.Drawing.Color.White;
            this.btnStartBroadcast.Location = new System.Drawing.Point(0, 0);
            this.btnStartBroadcast.Name = "btnStartBroadcast";
            this.btnStartBroadcast.Size = new System.Drawing.Size(103, 23);
            this.btnStartBroadcast.TabIndex = 0;
            this.btnStartBroadcast.Text = "Start Broadcast";
            this.btnStartBroadcast.UseVisualStyleBackColor = false;
            this.btnStartBroadcast.Click += new System.EventHandler(this.lblStartBroadcast_Click);
            // 
            // grpMain
            // 
            this.grpMain.BackColor = System.Drawing.Color.Transparent;
            this.grpMain.Controls.Add(this.cbRecordFromStart);
            this.grpMain.Controls.Add(this.cbEnableDvr);
            this.grpMain.Controls.Add(this.cbAllowEmbed);
            this.grpMain.Controls.Add(this.cboPrivacy);
            this.grpMain.Controls.Add(this.cboCategory);
            this.grpMain.Controls.Add(this.lblPrivacy);
            this.grpMain.Controls.Add(this.lblCategory);
            this.grpMain.Controls.Add(this.txtTags);
            this.grpMain.Controls.Add(this.lblTags);
            this.grpMain.Controls.Add(this.txtDescription);
            this.grpMain.Controls.Add(this.lblDescription);
            this.grpMain.Controls.Add(this.txtTitle);
            this.grpMain.Controls.Add(this.lblTitle);
            this.grpMain.Controls.Add(this.cboDurationMin);
            this.grpMain.Controls.Add(this.cboDurationHr);
            this.grpMain.Controls.Add(this.lblMin);
            this.grpMain.Controls.Add(this.lblHrs);
            this.grpMain.Controls.Add(this.lblDuration);
            this.grpMain.Controls.Add(this.lblStartDate);
            this.grpMain.Controls.Add(this.lblEvents);
            this.grpMain.Controls.Add(this.cboEvents);
            this.grpMain.Controls.Add(this.txtStartDate);
            this.grpMain.Location = new System.Drawing.Point(67, -1);
            this.grpMain.Name = "grpMain";
            this.grpMain.Size = new System.Drawing.Size(300, 212);
            this.grpMain.TabIndex = 0;
            this.grpMain.TabStop = false;
            // 
            // cbRecordFromStart
            // 
            this.cbRecordFromStart.AutoSize = true;
            this.cbRecordFromStart.BackColor = System.Drawing.Color.Transparent;
            this.cbRecordFromStart.ForeColor = System.Drawing.Color.White;
            this.cbRecordFromStart.Location = new System.Drawing.Point(186, 186);
            this.cbRecordFromStart.Name = "cbRecordFromStart";
            this.cbRecordFromStart.Size = new System.Drawing.Size(107, 17);
            this.cbRecordFromStart.TabIndex = 20;
            this.cbRecordFromStart.Text = "Record from start";
            this.cbRecordFromStart.UseVisualStyleBackColor = false;
            // 
            // cbEnableDvr
            // 
            this.cbEnableDvr.AutoSize = true;
            this.cbEnableDvr.BackColor = System.Drawing.Color.Transparent;
            this.cbEnableDvr.ForeColor = System.Drawing.Color.White;
            this.cbEnableDvr.Location = new System.Drawing.Point(96, 186);
            this.cbEnableDvr.Name = "cbEnableDvr";
            this.cbEnableDvr.Size = new System.Drawing.Size(85, 17);
            this.cbEnableDvr.TabIndex = 19;
            this.cbEnableDvr.Text = "Enable DVR";
            this.cbEnableDvr.UseVisualStyleBackColor = false;
            // 
            // cbAllowEmbed
            // 
            this.cbAllowEmbed.AutoSize = true;
            this.cbAllowEmbed.BackColor = System.Drawing.Color.Transparent;
            this.cbAllowEmbed.ForeColor = System.Drawing.Color.White;
            this.cbAllowEmbed.Location = new System.Drawing.Point(9, 186);
            this.cbAllowEmbed.Name = "cbAllowEmbed";
            this.cbAllowEmbed.Size = new System.Drawing.Size(86, 17);
            this.cbAllowEmbed.TabIndex = 18;
            this.cbAllowEmbed.Text = "Allow embed";
            this.cbAllowEmbed.UseVisualStyleBackColor = false;
            // 
            // cboPrivacy
            // 
            this.cboPrivacy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPrivacy.FormattingEnabled = true;
            this.cboPrivacy.Location = new System.Drawing.Point(80, 133);
            this.cboPrivacy.Name = "cboPrivacy";
            this.cboPrivacy.Size = new System.Drawing.Size(213, 21);
            this.cboPrivacy.TabIndex = 11;
            // 
            // cboCategory
            // 
            this.cboCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCategory.FormattingEnabled = true;
            this.cboCategory.Location = new System.Drawing.Point(80, 110);
            this.cboCategory.Name = "cboCategory";
            this.cboCategory.Size = new System.Drawing.Size(213, 21);
            this.cboCategory.TabIndex = 9;
            // 
            // lblPrivacy
            // 
            this.lblPrivacy.BackColor = System.Drawing.Color.Black;
            this.lblPrivacy.ForeColor = System.Drawing.Color.White;
            this.lblPrivacy.Location = new System.Drawing.Point(6, 132);
            this.lblPrivacy.Name = "lblPrivacy";
            this.lblPrivacy.Size = new System.Drawing.Size(71, 21);
            this.lblPrivacy.TabIndex = 10;
            this.lblPrivacy.Text = "Privacy:";
            this.lblPrivacy.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCategory
            // 
            this.lblCategory.BackColor = System.Drawing.Color.Black;
            this.lblCategory.ForeColor = System.Drawing.Color.White;
            this.lblCategory.Location = new System.Drawing.Point(6, 109);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new System.Drawing.Size(71, 21);
            this.lblCategory.TabIndex = 8;
            this.lblCategory.Text = "Category:";
            this.lblCategory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtTags
            // 
            this.txtTags.BackColor = System.Drawing.SystemColors.Window;
            this.txtTags.Location = new System.Drawing.Point(80, 86);
            this.txtTags.Name = "txtTags";
            this.txtTags.PasswordChar = '\0';
            this.txtTags.ReadOnly = false;
            this.txtTags.Size = new System.Drawing.Size(213, 20);
            this.txtTags.TabIndex = 7;
            // 
            // lblTags
            // 
            this.lblTags.BackColor = System.Drawing.Color.Black;
            this.lblTags.ForeColor = System.Drawing.Color.White;
            this.lblTags.Location = new System.Drawing.Point(6, 86);
            this.lblTags.Name = "lblTags";
            this.lblTags.Size = new System.Drawing.Size(71, 21);
            this.lblTags.TabIndex = 6;
            this.lblTags.Text = "Tags:";
            this.lblTags.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtDescription
            // 
            this.txtDescription.BackColor = System.Drawing.SystemColors.Window;
            this.txtDescription.Location = new System.Drawing.Point(80, 63);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.PasswordChar = '\0';
            this.txtDescription.ReadOnly = false;
            this.txtDescription.Size = new System.Drawing.Size(213, 20);
            this.txtDescription.TabIndex = 5;
            // 
            // lblDescription
            // 
            this.lblDescription.BackColor = System.Drawing.Color.Black;
            this.lblDescription.ForeColor = System.Drawing.Color.White;
            this.lblDescription.Location = new System.Drawing.Point(6, 63);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(71, 21);
            this.lblDescription.TabIndex = 4;
            this.lblDescription.Text = "Description:";
            this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtTitle
            // 
            this.txtTitle.BackColor = System.Drawing.SystemColors.Window;
            this.txtTitle.Location = new System.Drawing.Point(80, 40);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.PasswordChar = '\0';
            this.txtTitle.ReadOnly = false;
            this.txtTitle.Size = new System.Drawing.Size(213, 20);
            this.txtTitle.TabIndex = 3;
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.Black;
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(6, 40);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(71, 21);
            this.lblTitle.TabIndex = 2;
            this.lblTitle.Text = "Title:";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboDurationMin
            // 
            this.cboDurationMin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDurationMin.FormattingEnabled = true;
            this.cboDurationMin.Location = new System.Drawing.Point(144, 156);
            this.cboDurationMin.Name = "cboDurationMin";
            this.cboDurationMin.Size = new System.Drawing.Size(37, 21);
            this.cboDurationMin.TabIndex = 15;
            this.cboDurationMin.SelectedIndexChanged += new System.EventHandler(this.cboDurationHr_SelectedIndexChanged);
            this.cboDurationMin.Leave += new System.EventHandler(this.cboDurationMin_Leave);
            this.cboDurationMin.Enter += new System.EventHandler(this.cboDurationMin_Enter);
            this.cboDurationMin.SelectedValueChanged += new System.EventHandler(this.cboDurationHr_SelectedIndexChanged);
            // 
            // cboDurationHr
            // 
            this.cboDurationHr.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDurationHr.FormattingEnabled = true;
            this.cboDurationHr.Location = new System.Drawing.Point(80, 156);
            this.cboDurationHr.Name = "cboDurationHr";
            this.cboDurationHr.Size = new System.Drawing.Size(37, 21);
            this.cboDurationHr.TabIndex = 13;
            this.cboDurationHr.SelectedIndexChanged += new System.EventHandler(this.cboDurationHr_SelectedIndexChanged);
            this.cboDurationHr.Leave += new System.EventHandler(this.cboDurationHr_Leave);
            this.cboDurationHr.SelectedValueChanged += new System.EventHandler(this.cboDurationHr_SelectedIndexChanged);
            // 
            // lblMin
            // 
            this.lblMin.BackColor = System.Drawing.Color.Black;
            this.lblMin.ForeColor = System.Drawing.Color.White;
            this.lblMin.Location = new System.Drawing.Point(183, 156);
            this.lblMin.Name = "lblMin";
            this.lblMin.Size = new System.Drawing.Size(24, 21);
            this.lblMin.TabIndex = 16;
            this.lblMin.Text = "Min";
            this.lblMin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHrs
            // 
            this.lblHrs.BackColor = System.Drawing.Color.Black;
            this.lblHrs.ForeColor = System.Drawing.Color.White;
            this.lblHrs.Location = new System.Drawing.Point(118, 156);
            this.lblHrs.Name = "lblHrs";
            this.lblHrs.Size = new System.Drawing.Size(24, 21);
            this.lblHrs.TabIndex = 14;
            this.lblHrs.Text = "Hrs";
            this.lblHrs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDuration
            // 
            this.lblDuration.BackColor = System.Drawing.Color.Black;
            this.lblDuration.ForeColor = System.Drawing.Color.White;
            this.lblDuration.Location = new System.Drawing.Point(6, 156);
            this.lblDuration.Name = "lblDuration";
            this.lblDuration.Size = new System.Drawing.Size(71, 21);
            this.lblDuration.TabIndex = 12;
            this.lblDuration.Text = "Duration:";
            this.lblDuration.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblStartDate
            // 
            this.lblStartDate.BackColor = System.Drawing.Color.Black;
            this.lblStartDate.ForeColor = System.Drawing.Color.White;
            this.lblStartDate.Location = new System.Drawing.Point(6, 156);
            this.lblStartDate.Name = "lblStartDate";
            this.lblStartDate.Size = new System.Drawing.Size(71, 21);
            this.lblStartDate.TabIndex = 94;
            this.lblStartDate.Text = "Schedule:";
            this.lblStartDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblEvents
            // 
            this.lblEvents.BackColor = System.Drawing.Color.Black;
            this.lblEvents.ForeColor = System.Drawing.Color.White;
            this.lblEvents.Location = new System.Drawing.Point(6, 17);
            this.lblEvents.Name = "lblEvents";
            this.lblEvents.Size = new System.Drawing.Size(71, 21);
            this.lblEvents.TabIndex = 0;
            this.lblEvents.Text = "Select Event:";
            this.lblEvents.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboEvents
            // 
            this.cboEvents.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboEvents.FormattingEnabled = true;
            this.cboEvents.Location = new System.Drawing.Point(79, 17);
            this.cboEvents.Name = "cboEvents";
            this.cboEvents.Size = new System.Drawing.Size(214, 21);
            this.cboEvents.TabIndex = 1;
            this.cboEvents.SelectedIndexChanged += new System.EventHandler(this.cboEvents_SelectedIndexChanged);
            // 
            // txtStartDate
            // 
            this.txtStartDate.BackColor = System.Drawing.SystemColors.Window;
            this.txtStartDate.Location = new System.Drawing.Point(80, 157);
            this.txtStartDate.Name = "txtStartDate";
            this.txtStartDate.PasswordChar = '\0';
            this.txtStartDate.ReadOnly = true;
            this.txtStartDate.Size = new System.Drawing.Size(213, 20);
            this.txtStartDate.TabIndex = 17;
            this.txtStartDate.Enter += new System.EventHandler(this.txtStartDate_Enter);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = global::YouTubeLive.Properties.Resources.Vert_Youtube;
            this.pictureBox1.InitialImage = null;
            this.pictureBox1.Location = new System.Drawing.Point(12, -2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(55, 57);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.MouseLeave += new System.EventHandler(this.pictureBox1_MouseLeave);
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            this.pictureBox1.MouseEnter += new System.EventHandler(this.pictureBox1_MouseEnter);
            // 
            // StreamPopup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Lime;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(389, 273);
            this.Controls.Add(this.pbBottomBorder);
            this.Controls.Add(this.pbTopBorder);
            this.Controls.Add(this.pnlMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StreamPopup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "YouTube Live Event Selection";
            this.TransparencyKey = System.Drawing.Color.Lime;
            ((System.ComponentModel.ISupportInitialize)(this.pbBottomBorder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbTopBorder)).EndInit();
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.pnlCancel.ResumeLayout(false);
            this.pnlStartBroadcast.ResumeLayout(false);
            this.grpMain.ResumeLayout(false);
            this.grpMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The skin is removed first, while the buttons' handles are still valid. Then each handler
        /// from InitializeComponent is unhooked, so adding a handler there also requires removing
        /// it here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            RemoveButtonTheme();
            btnCancel.Click -= lblCancel_Click;
            btnStartBroadcast.Click -= lblStartBroadcast_Click;
            cboDurationMin.SelectedIndexChanged -= cboDurationHr_SelectedIndexChanged;
            cboDurationMin.Leave -= cboDurationMin_Leave;
            cboDurationMin.Enter -= cboDurationMin_Enter;
            cboDurationMin.SelectedValueChanged -= cboDurationHr_SelectedIndexChanged;
            cboDurationHr.SelectedIndexChanged -= cboDurationHr_SelectedIndexChanged;
            cboDurationHr.Leave -= cboDurationHr_Leave;
            cboDurationHr.SelectedValueChanged -= cboDurationHr_SelectedIndexChanged;
            cboEvents.SelectedIndexChanged -= cboEvents_SelectedIndexChanged;
            txtStartDate.Enter -= txtStartDate_Enter;
            pictureBox1.MouseLeave -= pictureBox1_MouseLeave;
            pictureBox1.Click -= pictureBox1_Click;
            pictureBox1.MouseEnter -= pictureBox1_MouseEnter;
            cbBackupServer.MouseEnter -= cbBackupServer_MouseEnter;
            cbBackupServer.MouseLeave -= cbBackupServer_MouseLeave;
            
            // Drops the reference to the localizer delegate.
            LocalizerFunction = null;

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Owns toolTip1, which was created with this container, so it is disposed with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
    }
}
