/*
 * A panel of three stacked pages: an intro with Continue, a text box for the channel description,
 * and a status page. Which page shows depends only on their z-order.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BriviRa.Quamelix.AddIn
{
    /// <summary>
    /// The "Update Channel" panel: an intro with "remember me" and a Continue button, the text to
    /// post to the channel's description, and the status shown after a post. The form's
    /// UpdateChannel does the post.
    /// </summary>
    public class AnnounceConfigUI : UserControl
    {
        readonly frmLivestreamProps _parent;

        public Panel pnlIntro;
        public Panel pnlUpdate;
        public Panel pnlStatus;
        public CheckBox chkRememberMe;
        public Label lblChannelName;
        public TextBox txtDescription;
        private Label lblIntro;
        private Button btnContinue;
        private Label lblChannel;
        private Label lblStatus;

        public AnnounceConfigUI(frmLivestreamProps parent)
        {
            _parent = parent;
            InitializeComponent();
            // All three panels share one spot, so BringToFront alone picks the visible page.
            pnlStatus.Location = pnlUpdate.Location = pnlIntro.Location;
            // The update panel lies under the intro; the status panel comes up only after a post.
            pnlUpdate.BringToFront();
            // The intro goes last, so it shows on top with the update page right beneath it.
            pnlIntro.BringToFront();
        }

        private void btnContinue_Click(object sender, EventArgs e)
        {
            // The choice is kept in the host's store for this account.
            if (chkRememberMe.Checked)
                _parent.SaveHostDataStore();
            pnlUpdate.BringToFront();
        }

        private void InitializeComponent()
        {
            this.pnlIntro = new System.Windows.Forms.Panel();
            this.lblIntro = new System.Windows.Forms.Label();
            this.chkRememberMe = new System.Windows.Forms.CheckBox();
            this.btnContinue = new System.Windows.Forms.Button();
            this.pnlUpdate = new System.Windows.Forms.Panel();
            this.lblChannel = new System.Windows.Forms.Label();
            this.lblChannelName = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.pnlStatus = new System.Windows.Forms.Panel();
            this.lblStatus = new System.Windows.Forms.Label();
            this.pnlIntro.SuspendLayout();
            this.pnlUpdate.SuspendLayout();
            this.pnlStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlIntro
            // 
            this.pnlIntro.Controls.Add(this.lblIntro);
            this.pnlIntro.Controls.Add(this.chkRememberMe);
            this.pnlIntro.Controls.Add(this.btnContinue);
            this.pnlIntro.Location = new System.Drawing.Point(0, 0);
            this.pnlIntro.Name = "pnlIntro";
            this.pnlIntro.Size = new System.Drawing.Size(400, 160);
            // 
            // lblIntro
            // 
            this.lblIntro.Location = new System.Drawing.Point(8, 8);
            this.lblIntro.Name = "lblIntro";
            this.lblIntro.Size = new System.Drawing.Size(384, 60);
            this.lblIntro.Text = "Post an update to your Livestream channel's description while you broadcast.";
            // 
            // chkRememberMe
            // 
            this.chkRememberMe.Location = new System.Drawing.Point(8, 80);
            this.chkRememberMe.Name = "chkRememberMe";
            this.chkRememberMe.Size = new System.Drawing.Size(250, 20);
            this.chkRememberMe.Text = "Don't show this again";
            // 
            // btnContinue
            // 
            this.btnContinue.Location = new System.Drawing.Point(300, 120);
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.Size = new System.Drawing.Size(90, 25);
            this.btnContinue.Text = "Continue";
            this.btnContinue.Click += new System.EventHandler(this.btnContinue_Click);
            // 
            // pnlUpdate
            // 
            this.pnlUpdate.Controls.Add(this.lblChannel);
            this.pnlUpdate.Controls.Add(this.lblChannelName);
            this.pnlUpdate.Controls.Add(this.txtDescription);
            this.pnlUpdate.Name = "pnlUpdate";
            this.pnlUpdate.Size = new System.Drawing.Size(400, 160);
            // 
            // lblChannel
            // 
            this.lblChannel.Location = new System.Drawing.Point(8, 8);
            this.lblChannel.Name = "lblChannel";
            this.lblChannel.Size = new System.Drawing.Size(60, 20);
            this.lblChannel.Text = "Channel:";
            // 
            // lblChannelName
            // 
            this.lblChannelName.Location = new System.Drawing.Point(70, 8);
            this.lblChannelName.Name = "lblChannelName";
            this.lblChannelName.Size = new System.Drawing.Size(320, 20);
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(8, 34);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(384, 118);
            // 
            // pnlStatus
            // 
            this.pnlStatus.Controls.Add(this.lblStatus);
            this.pnlStatus.Name = "pnlStatus";
            this.pnlStatus.Size = new System.Drawing.Size(400, 160);
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(8, 8);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(384, 40);
            this.lblStatus.Text = "Your channel has been updated.";
            // 
            // AnnounceConfigUI
            // 
            this.Controls.Add(this.pnlStatus);
            this.Controls.Add(this.pnlUpdate);
            this.Controls.Add(this.pnlIntro);
            this.Name = "AnnounceConfigUI";
            this.Size = new System.Drawing.Size(400, 160);
            this.pnlIntro.ResumeLayout(false);
            this.pnlUpdate.ResumeLayout(false);
            this.pnlUpdate.PerformLayout();
            this.pnlStatus.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
