using System;

namespace CalvaLin
{
    partial class Props
    {
        private AxShockwaveFlashObjects.AxShockwaveFlash swfAuth;
        private QuameLix.ControlLibrary.BorderlessTextField password;
        private System.Windows.Forms.Label passwordLabel;
        private QuameLix.ControlLibrary.BorderlessTextField username;
        private System.Windows.Forms.Label usernameLabel;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Props));
            this.swfAuth = new AxShockwaveFlashObjects.AxShockwaveFlash();
            this.usernameLabel = new System.Windows.Forms.Label();
            this.username = new QuameLix.ControlLibrary.BorderlessTextField();
            this.password = new QuameLix.ControlLibrary.BorderlessTextField();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.grpChannelCustom.SuspendLayout();
            this.grpChannel.SuspendLayout();
            this.grpVideoEncoding.SuspendLayout();
            this.grpAudioEncoding.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.pnlBwTest.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxBitrate)).BeginInit();
            this.pnlNConfigure.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.swfAuth)).BeginInit();
            this.SuspendLayout();
            // 
            // lblIngest
            // 
            this.lblIngest.Location = new System.Drawing.Point(420, 166);
            this.lblIngest.Visible = false;
            // 
            // cboIngest
            // 
            this.cboIngest.Location = new System.Drawing.Point(502, 163);
            this.cboIngest.Size = new System.Drawing.Size(529, 21);
            this.cboIngest.Visible = false;
            // 
            // grpChannelCustom
            // 
            this.grpChannelCustom.Controls.Add(this.pnlBwTest);
            this.grpChannelCustom.Controls.Add(this.lblLivePassword);
            this.grpChannelCustom.Controls.Add(this.username);
            this.grpChannelCustom.Controls.Add(this.password);
            this.grpChannelCustom.Controls.Add(this.lblLiveUsername);
            this.grpChannelCustom.Location = new System.Drawing.Point(71, 12);
            this.grpChannelCustom.Size = new System.Drawing.Size(462, 115);
            this.grpChannelCustom.Controls.SetChildIndex(this.lblName, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.lblLiveUsername, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.password, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.username, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.txtName, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.txtRtmpUrl, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.txtStreamName, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.lblRtmpUrl, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.lblLink, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.txtDescription, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.txtLink, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.lblDescription, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.lblStreamName, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.lblFlashUserAgent2, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.cboFlashUserAgent2, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.lblLivePassword, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.pnlBwTest, 0);
            // 
            // txtName
            // 
            this.txtName.Visible = false;
            // 
            // lblStreamName
            // 
            this.lblStreamName.Size = new System.Drawing.Size(84, 20);
            // 
            // lblName
            // 
            this.lblName.Visible = false;
            // 
            // lblDescription
            // 
            this.lblDescription.Location = new System.Drawing.Point(436, 188);
            this.lblDescription.TabIndex = 10;
            // 
            // txtLink
            // 
            this.txtLink.Location = new System.Drawing.Point(518, 263);
            this.txtLink.Size = new System.Drawing.Size(529, 20);
            this.txtLink.TabIndex = 13;
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(518, 185);
            this.txtDescription.Size = new System.Drawing.Size(529, 20);
            this.txtDescription.TabIndex = 11;
            // 
            // lblLink
            // 
            this.lblLink.Location = new System.Drawing.Point(436, 266);
            this.lblLink.TabIndex = 12;
            // 
            // lblRtmpUrl
            // 
            this.lblRtmpUrl.Location = new System.Drawing.Point(5, 20);
            this.lblRtmpUrl.Size = new System.Drawing.Size(84, 20);
            this.lblRtmpUrl.TabIndex = 0;
            this.lblRtmpUrl.Text = "Push FMS URL:";
            // 
            // txtStreamName
            // 
            this.txtStreamName.Location = new System.Drawing.Point(89, 89);
            this.txtStreamName.Size = new System.Drawing.Size(275, 20);
            // 
            // txtRtmpUrl
            // 
            this.txtRtmpUrl.Location = new System.Drawing.Point(89, 20);
            this.txtRtmpUrl.Size = new System.Drawing.Size(368, 20);
            this.txtRtmpUrl.TabIndex = 1;
            // 
            // chkRecordStream
            // 
            this.chkRecordStream.Location = new System.Drawing.Point(71, 269);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(455, 315);
            this.btnCancel.TabIndex = 6;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(374, 315);
            this.btnOK.TabIndex = 5;
            // 
            // lblStreamChannel
            // 
            this.lblStreamChannel.Location = new System.Drawing.Point(420, 139);
            this.lblStreamChannel.Visible = false;
            // 
            // txtUsername
            // 
            this.txtUsername.Location = new System.Drawing.Point(98, 45);
            this.txtUsername.Size = new System.Drawing.Size(532, 20);
            this.txtUsername.TabIndex = 3;
            // 
            // lblLiveUsername
            // 
            this.lblLiveUsername.Location = new System.Drawing.Point(5, 43);
            this.lblLiveUsername.Size = new System.Drawing.Size(84, 20);
            this.lblLiveUsername.TabIndex = 2;
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(97, 71);
            this.txtPassword.Size = new System.Drawing.Size(521, 20);
            this.txtPassword.TabIndex = 5;
            // 
            // lblLivePassword
            // 
            this.lblLivePassword.Location = new System.Drawing.Point(5, 66);
            this.lblLivePassword.Size = new System.Drawing.Size(84, 20);
            this.lblLivePassword.TabIndex = 4;
            // 
            // cboStreamChannel
            // 
            this.cboStreamChannel.Location = new System.Drawing.Point(502, 136);
            this.cboStreamChannel.Size = new System.Drawing.Size(529, 21);
            this.cboStreamChannel.Visible = false;
            // 
            // rtmp1ch
            // 
            this.rtmp1ch.Location = new System.Drawing.Point(71, 287);
            // 
            // grpVideoEncoding
            // 
            this.grpVideoEncoding.Location = new System.Drawing.Point(71, 132);
            // 
            // grpAudioEncoding
            // 
            this.grpAudioEncoding.Location = new System.Drawing.Point(71, 213);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::CalvaLin.Properties.Resources.calvalin_logo2_vertical_transparent_white;
            this.pictureBox1.Location = new System.Drawing.Point(6, 12);
            this.pictureBox1.Size = new System.Drawing.Size(60, 258);
            // 
            // lnkSignUpHere
            // 
            this.lnkSignUpHere.Location = new System.Drawing.Point(71, 320);
            this.lnkSignUpHere.Visible = false;
            // 
            // pnlBwTest
            // 
            this.pnlBwTest.Location = new System.Drawing.Point(366, 88);
            // 
            // pnlMainBorder
            // 
            this.pnlMainBorder.Size = new System.Drawing.Size(468, 253);
            // 
            // lblVersion
            // 
            this.lblVersion.Location = new System.Drawing.Point(253, 260);
            // 
            // swfAuth
            // 
            this.swfAuth.Enabled = true;
            this.swfAuth.Location = new System.Drawing.Point(12, 78);
            this.swfAuth.Name = "swfAuth";
            this.swfAuth.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("swfAuth.OcxState")));
            this.swfAuth.Size = new System.Drawing.Size(75, 23);
            this.swfAuth.TabIndex = 51;
            this.swfAuth.Visible = false;
            // 
            // usernameLabel
            // 
            this.usernameLabel.AutoSize = true;
            this.usernameLabel.Location = new System.Drawing.Point(7, 47);
            this.usernameLabel.Name = "usernameLabel";
            this.usernameLabel.Size = new System.Drawing.Size(58, 13);
            this.usernameLabel.TabIndex = 2;
            this.usernameLabel.Text = "Username:";
            // 
            // username
            // 
            this.username.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.username.BackColor = System.Drawing.SystemColors.Window;
            this.username.Location = new System.Drawing.Point(89, 43);
            this.username.Name = "username";
            this.username.PasswordChar = '\0';
            this.username.ReadOnly = false;
            this.username.Size = new System.Drawing.Size(368, 20);
            this.username.TabIndex = 3;
            // 
            // password
            // 
            this.password.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.password.BackColor = System.Drawing.SystemColors.Window;
            this.password.Location = new System.Drawing.Point(89, 66);
            this.password.Name = "password";
            this.password.PasswordChar = '*';
            this.password.ReadOnly = false;
            this.password.Size = new System.Drawing.Size(368, 20);
            this.password.TabIndex = 5;
            // 
            // passwordLabel
            // 
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Location = new System.Drawing.Point(7, 73);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(56, 13);
            this.passwordLabel.TabIndex = 4;
            this.passwordLabel.Text = "Password:";
            // 
            // Props
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(542, 345);
            this.Controls.Add(this.swfAuth);
            this.DoubleBuffered = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "Props";
            this.SelectFlashUserAgent = false;
            this.Text = "CalvaLin Properties";
            this.Controls.SetChildIndex(this.lblVersion, 0);
            this.Controls.SetChildIndex(this.pnlMainBorder, 0);
            this.Controls.SetChildIndex(this.grpChannelCustom, 0);
            this.Controls.SetChildIndex(this.swfAuth, 0);
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.chkRecordStream, 0);
            this.Controls.SetChildIndex(this.grpAudioEncoding, 0);
            this.Controls.SetChildIndex(this.pictureBox1, 0);
            this.Controls.SetChildIndex(this.grpChannel, 0);
            this.Controls.SetChildIndex(this.lnkSignUpHere, 0);
            this.Controls.SetChildIndex(this.grpVideoEncoding, 0);
            this.Controls.SetChildIndex(this.rtmp1ch, 0);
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
            ((System.ComponentModel.ISupportInitialize)(this.swfAuth)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public static Guid ServiceId = new Guid("54811d3b-c8ab-4e10-9b02-9539d6da4467");
        public static string ServiceName = "CalvaLin";
        public static string MenuName = "CalvaLin";
        public static System.Drawing.Bitmap ServiceIcon = Properties.Resources._16x16_Welvorio;
    }
}
