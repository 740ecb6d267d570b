/*
 * Lets the user change their channel's game name through three panels of the same size stacked at
 * one spot: an intro with log-in fields, the update form, and a success message. Each screen
 * change is a BringToFront on one panel, so the panel raised last is the one shown. The
 * constructor that takes the parent fills in the channel name and raises the intro. A log-in with
 * a non-blank password raises the update form, setting Updated to true raises the success panel,
 * and Post Again goes back to the update form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NormeLio
{
    public class AnnounceUI : BriviRa.StreamingSdk.AnnounceUI
    {
        NormeLioProps _parent;

        /// <summary>
        /// Runs the designer setup before moving the panels, because they don't exist until then.
        /// The public constructor chains here, so the labels it fills are already created.
        /// </summary>
        private AnnounceUI()
        {
            InitializeComponent();

            //make both panel overlapping each other, xD
            pnlUpdateSuccess.Location = pnlUpdateText.Location = pnlIntro.Location;

            //don't forget to bring some ontop
            pnlUpdateSuccess.BringToFront();
            pnlUpdateText.BringToFront();
        }

        public AnnounceUI(NormeLioProps parent) : this()
        {
            _parent = parent;

            var channel = _parent.Channel;

            // With no channel, the label keeps its designer text.
            if (channel != null)
            {
                //friendly name on this extension
                lblChannelName.Text = channel.StreamChannel;
            }

            // The intro with its log-in comes first; logging in brings the update panel up.
            pnlIntro.BringToFront();
        }

        public bool Updated
        {
            set
            {
                // False is ignored, so this setter never lowers the success panel.
                if (value) pnlUpdateSuccess.BringToFront();
            }
        }

        #region Events
        private void btnLogIn_Click(object sender, EventArgs e)
        {
            // Trim makes a password of only spaces count as empty. The username box is not checked
            // here.
            string pass = txtPassword.Text.Trim();

            if (pass.Length == 0)
            {
                MessageBox.Show(this, _parent.GetLocalizedText("msgPasswordEmpty"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                txtPassword.Focus();
                return;
            }

            pnlUpdateText.BringToFront();
        }
        /// <summary>
        /// Shows the update form again for another change. Nothing here clears the game box.
        /// </summary>
        private void btnRepost_Click(object sender, EventArgs e)
        {
            pnlUpdateText.BringToFront();
        }

        #endregion

        #region Windows Forms Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pnlIntro = new System.Windows.Forms.Panel();
            this.btnLogIn = new System.Windows.Forms.Button();
            this.lblIntro1 = new System.Windows.Forms.Label();
            this.lblIntro2 = new System.Windows.Forms.Label();
            this.pnlUpdateSuccess = new System.Windows.Forms.Panel();
            this.btnRepost = new System.Windows.Forms.Button();
            this.lblSuccess = new System.Windows.Forms.Label();
            this.pnlUpdateText = new System.Windows.Forms.Panel();
            this.cmbGame = new System.Windows.Forms.ComboBox();
            this.lblGame = new System.Windows.Forms.Label();
            this.lblChannelNameLabel = new System.Windows.Forms.Label();
            this.lblChannelName = new System.Windows.Forms.Label();
            this.lblUpdate1 = new System.Windows.Forms.Label();
            this.lblUpdate2 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtUsername = new System.Windows.Forms.TextBox();
            this.lblUsername = new System.Windows.Forms.Label();
            this.pnlIntro.SuspendLayout();
            this.pnlUpdateSuccess.SuspendLayout();
            this.pnlUpdateText.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlIntro
            // 
            this.pnlIntro.Controls.Add(this.txtPassword);
            this.pnlIntro.Controls.Add(this.lblPassword);
            this.pnlIntro.Controls.Add(this.txtUsername);
            this.pnlIntro.Controls.Add(this.lblUsername);
            this.pnlIntro.Controls.Add(this.btnLogIn);
            this.pnlIntro.Controls.Add(this.lblIntro1);
            this.pnlIntro.Controls.Add(this.lblIntro2);
            this.pnlIntro.Location = new System.Drawing.Point(0, 57);
            this.pnlIntro.Name = "pnlIntro";
            this.pnlIntro.Size = new System.Drawing.Size(290, 253);
            this.pnlIntro.TabIndex = 1;
            // 
            // btnLogIn
            // 
            this.btnLogIn.BackColor = System.Drawing.Color.DimGray;
            this.btnLogIn.Location = new System.Drawing.Point(202, 198);
            this.btnLogIn.Name = "btnLogIn";
            this.btnLogIn.Size = new System.Drawing.Size(70, 23);
            this.btnLogIn.TabIndex = 3;
            this.btnLogIn.Text = "Log In";
            this.btnLogIn.UseVisualStyleBackColor = false;
            this.btnLogIn.Click += new System.EventHandler(this.btnLogIn_Click);
            // 
            // lblIntro1
            // 
            this.lblIntro1.Location = new System.Drawing.Point(18, 45);
            this.lblIntro1.Name = "lblIntro1";
            this.lblIntro1.Size = new System.Drawing.Size(254, 37);
            this.lblIntro1.TabIndex = 0;
            this.lblIntro1.Text = "Using this feature, you can edit your channel\'s game name even while in mid-broad" +
    "cast.";
            this.lblIntro1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblIntro2
            // 
            this.lblIntro2.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblIntro2.Location = new System.Drawing.Point(18, 87);
            this.lblIntro2.Name = "lblIntro2";
            this.lblIntro2.Size = new System.Drawing.Size(254, 47);
            this.lblIntro2.TabIndex = 1;
            this.lblIntro2.Text = "To edit your channel\'s game name, you must log-in to your normeLio account by click" +
    "ing the \"Log In\" button below.";
            this.lblIntro2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pnlUpdateSuccess
            // 
            this.pnlUpdateSuccess.Controls.Add(this.btnRepost);
            this.pnlUpdateSuccess.Controls.Add(this.lblSuccess);
            this.pnlUpdateSuccess.Location = new System.Drawing.Point(592, 57);
            this.pnlUpdateSuccess.Name = "pnlUpdateSuccess";
            this.pnlUpdateSuccess.Size = new System.Drawing.Size(290, 253);
            this.pnlUpdateSuccess.TabIndex = 3;
            // 
            // btnRepost
            // 
            this.btnRepost.BackColor = System.Drawing.Color.DimGray;
            this.btnRepost.Location = new System.Drawing.Point(109, 69);
            this.btnRepost.Name = "btnRepost";
            this.btnRepost.Size = new System.Drawing.Size(75, 23);
            this.btnRepost.TabIndex = 1;
            this.btnRepost.Text = "Post Again";
            this.btnRepost.UseVisualStyleBackColor = false;
            this.btnRepost.Click += new System.EventHandler(this.btnRepost_Click);
            // 
            // lblSuccess
            // 
            this.lblSuccess.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSuccess.Location = new System.Drawing.Point(80, 45);
            this.lblSuccess.Name = "lblSuccess";
            this.lblSuccess.Size = new System.Drawing.Size(145, 18);
            this.lblSuccess.TabIndex = 0;
            this.lblSuccess.Text = "Update Successful.";
            this.lblSuccess.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pnlUpdateText
            // 
            this.pnlUpdateText.Controls.Add(this.cmbGame);
            this.pnlUpdateText.Controls.Add(this.lblGame);
            this.pnlUpdateText.Controls.Add(this.lblChannelNameLabel);
            this.pnlUpdateText.Controls.Add(this.lblChannelName);
            this.pnlUpdateText.Controls.Add(this.lblUpdate1);
            this.pnlUpdateText.Controls.Add(this.lblUpdate2);
            this.pnlUpdateText.Location = new System.Drawing.Point(296, 57);
            this.pnlUpdateText.Name = "pnlUpdateText";
            this.pnlUpdateText.Size = new System.Drawing.Size(290, 253);
            this.pnlUpdateText.TabIndex = 2;
            // 
            // cmbGame
            // 
            this.cmbGame.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbGame.Location = new System.Drawing.Point(64, 176);
            this.cmbGame.Name = "cmbGame";
            this.cmbGame.Size = new System.Drawing.Size(198, 21);
            this.cmbGame.TabIndex = 7;
            // 
            // lblGame
            // 
            this.lblGame.AutoSize = true;
            this.lblGame.Location = new System.Drawing.Point(18, 179);
            this.lblGame.Name = "lblGame";
            this.lblGame.Size = new System.Drawing.Size(38, 13);
            this.lblGame.TabIndex = 6;
            this.lblGame.Text = "Game:";
            // 
            // lblChannelNameLabel
            // 
            this.lblChannelNameLabel.AutoSize = true;
            this.lblChannelNameLabel.Location = new System.Drawing.Point(6, 11);
            this.lblChannelNameLabel.Name = "lblChannelNameLabel";
            this.lblChannelNameLabel.Size = new System.Drawing.Size(78, 13);
            this.lblChannelNameLabel.TabIndex = 0;
            this.lblChannelNameLabel.Text = "Channel name:";
            this.lblChannelNameLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblChannelName
            // 
            this.lblChannelName.AutoSize = true;
            this.lblChannelName.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblChannelName.Location = new System.Drawing.Point(104, 11);
            this.lblChannelName.Name = "lblChannelName";
            this.lblChannelName.Size = new System.Drawing.Size(90, 13);
            this.lblChannelName.TabIndex = 1;
            this.lblChannelName.Text = "[lblChannelName]";
            this.lblChannelName.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblUpdate1
            // 
            this.lblUpdate1.Location = new System.Drawing.Point(18, 45);
            this.lblUpdate1.Name = "lblUpdate1";
            this.lblUpdate1.Size = new System.Drawing.Size(254, 37);
            this.lblUpdate1.TabIndex = 2;
            this.lblUpdate1.Text = "Here you can change your channel\'s game name without having to stop your broadcas" +
    "t.";
            this.lblUpdate1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblUpdate2
            // 
            this.lblUpdate2.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblUpdate2.Location = new System.Drawing.Point(18, 105);
            this.lblUpdate2.Name = "lblUpdate2";
            this.lblUpdate2.Size = new System.Drawing.Size(254, 47);
            this.lblUpdate2.TabIndex = 3;
            this.lblUpdate2.Text = "After typing or selecting the new game name, click \"Update Channel\" to apply the " +
    "changes to your channel.";
            this.lblUpdate2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::NormeLio.Properties.Resources.hor_normelio;
            this.pictureBox1.Location = new System.Drawing.Point(82, 1);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(128, 56);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(84, 171);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(188, 20);
            this.txtPassword.TabIndex = 10;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(20, 174);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(56, 13);
            this.lblPassword.TabIndex = 9;
            this.lblPassword.Text = "Password:";
            // 
            // txtUsername
            // 
            this.txtUsername.Location = new System.Drawing.Point(84, 148);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new System.Drawing.Size(188, 20);
            this.txtUsername.TabIndex = 8;
            // 
            // lblUsername
            // 
            this.lblUsername.AutoSize = true;
            this.lblUsername.Location = new System.Drawing.Point(20, 151);
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Size = new System.Drawing.Size(58, 13);
            this.lblUsername.TabIndex = 7;
            this.lblUsername.Text = "Username:";
            // 
            // AnnounceUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.pnlIntro);
            this.Controls.Add(this.pnlUpdateText);
            this.Controls.Add(this.pnlUpdateSuccess);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "AnnounceUI";
            this.Size = new System.Drawing.Size(880, 310);
            this.pnlIntro.ResumeLayout(false);
            this.pnlIntro.PerformLayout();
            this.pnlUpdateSuccess.ResumeLayout(false);
            this.pnlUpdateText.ResumeLayout(false);
            this.pnlUpdateText.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        public Panel pnlIntro;
        private Label lblIntro1;
        private Label lblIntro2;
        private Panel pnlUpdateText;
        private Label lblChannelNameLabel;
        private Label lblChannelName;
        private Label lblUpdate1;
        private Label lblUpdate2;
        private Panel pnlUpdateSuccess;
        private Button btnRepost;
        private Label lblSuccess;
        private Button btnLogIn;
        private PictureBox pictureBox1;
        private Label lblGame;
        public ComboBox cmbGame;
        protected internal TextBox txtPassword;
        private Label lblPassword;
        protected internal TextBox txtUsername;
        private Label lblUsername;
        private System.ComponentModel.IContainer components = null;
    }
}
