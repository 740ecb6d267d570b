using QuameLix.ControlLibrary;

namespace DailyMotion
{
    partial class frmDailyMotion
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtTitle = new QuameLix.ControlLibrary.BorderlessTextField();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlAuthorize = new System.Windows.Forms.Panel();
            this.lblAuthorize = new System.Windows.Forms.Label();
            this.grpChannelCustom.SuspendLayout();
            this.grpChannel.SuspendLayout();
            this.grpVideoEncoding.SuspendLayout();
            this.grpAudioEncoding.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.pnlBwTest.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxBitrate)).BeginInit();
            this.pnlNConfigure.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.pnlAuthorize.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpChannelCustom
            // 
            this.grpChannelCustom.Location = new System.Drawing.Point(71, 12);
            this.grpChannelCustom.Size = new System.Drawing.Size(601, 151);
            // 
            // txtName
            // 
            
            this.txtName.Size = new System.Drawing.Size(523, 20);
            // 
            // txtLink
            // 
            
            this.txtLink.Size = new System.Drawing.Size(523, 20);
            // 
            // txtDescription
            // 
            
            this.txtDescription.Size = new System.Drawing.Size(523, 20);
            // 
            // txtStreamName
            // 
            
            this.txtStreamName.Size = new System.Drawing.Size(368, 20);
            // 
            // txtRtmpUrl
            // 
            
            this.txtRtmpUrl.Size = new System.Drawing.Size(523, 20);
            // 
            // lblIngest
            // 
            this.lblIngest.Location = new System.Drawing.Point(7, -18);
            this.lblIngest.Visible = false;
            // 
            // cboIngest
            // 
            
            this.cboIngest.Location = new System.Drawing.Point(89, -21);
            this.cboIngest.Size = new System.Drawing.Size(285, 21);
            this.cboIngest.Visible = false;
            // 
            // grpChannel
            // 
            this.grpChannel.Controls.Add(this.pnlAuthorize);
            this.grpChannel.Controls.Add(this.lblTitle);
            this.grpChannel.Controls.Add(this.txtTitle);
            this.grpChannel.Size = new System.Drawing.Size(462, 91);
            this.grpChannel.Controls.SetChildIndex(this.txtUsername, 0);
            this.grpChannel.Controls.SetChildIndex(this.cboStreamChannel, 0);
            this.grpChannel.Controls.SetChildIndex(this.lblIngest, 0);
            this.grpChannel.Controls.SetChildIndex(this.cboIngest, 0);
            this.grpChannel.Controls.SetChildIndex(this.txtTitle, 0);
            this.grpChannel.Controls.SetChildIndex(this.lblTitle, 0);
            this.grpChannel.Controls.SetChildIndex(this.txtPassword, 0);
            this.grpChannel.Controls.SetChildIndex(this.lblLiveUsername, 0);
            this.grpChannel.Controls.SetChildIndex(this.lblStreamChannel, 0);
            this.grpChannel.Controls.SetChildIndex(this.lblLivePassword, 0);
            this.grpChannel.Controls.SetChildIndex(this.pnlBwTest, 0);
            this.grpChannel.Controls.SetChildIndex(this.lblChannel, 0);
            this.grpChannel.Controls.SetChildIndex(this.pnlAuthorize, 0);
            // 
            // chkRecordStream
            // 
            this.chkRecordStream.Location = new System.Drawing.Point(71, 243);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(464, 293);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(383, 293);
            // 
            // lblStreamChannel
            // 
            this.lblStreamChannel.Location = new System.Drawing.Point(5, 42);
            this.lblStreamChannel.TabIndex = 2;
            // 
            // txtUsername
            // 
            
            this.txtUsername.Size = new System.Drawing.Size(293, 20);
            this.txtUsername.Validated += new System.EventHandler(this.txtUsername_Validated_1);
            // 
            // txtPassword
            // 
            
            this.txtPassword.Location = new System.Drawing.Point(89, 192);
            this.txtPassword.Size = new System.Drawing.Size(504, 20);
            this.txtPassword.Visible = false;
            // 
            // lblLivePassword
            // 
            this.lblLivePassword.Location = new System.Drawing.Point(7, 195);
            this.lblLivePassword.Visible = false;
            // 
            // cboStreamChannel
            // 
            this.cboStreamChannel.Location = new System.Drawing.Point(71, 42);
            this.cboStreamChannel.Size = new System.Drawing.Size(293, 21);
            this.cboStreamChannel.TabIndex = 3;
            // 
            // rtmp1ch
            // 
            this.rtmp1ch.Location = new System.Drawing.Point(71, 261);
            // 
            // grpVideoEncoding
            // 
            this.grpVideoEncoding.Location = new System.Drawing.Point(71, 109);
            // 
            // grpAudioEncoding
            // 
            this.grpAudioEncoding.Location = new System.Drawing.Point(71, 189);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::DailyMotion.Properties.Resources.daily_motion_vertical_2;
            this.pictureBox1.Location = new System.Drawing.Point(0, 12);
            this.pictureBox1.Size = new System.Drawing.Size(71, 164);
            // 
            // lnkSignUpHere
            // 
            this.lnkSignUpHere.LinkArea = new System.Windows.Forms.LinkArea(0, 37);
            this.lnkSignUpHere.Location = new System.Drawing.Point(71, 298);
            this.lnkSignUpHere.Size = new System.Drawing.Size(193, 13);
            this.lnkSignUpHere.Tag = "http://www.dailymotion.com/register#";
            this.lnkSignUpHere.Text = "No DailyMotion account? Sign up here.";
            // 
            // pnlBwTest
            // 
            this.pnlBwTest.Location = new System.Drawing.Point(367, 42);
            this.pnlBwTest.Size = new System.Drawing.Size(90, 21);
            this.pnlBwTest.TabIndex = 4;
            // 
            // lblTestBW
            // 
            this.lblTestBW.Size = new System.Drawing.Size(90, 21);
            // 
            // pnlMainBorder
            // 
            this.pnlMainBorder.Size = new System.Drawing.Size(468, 227);

            this.lblVersion.Location = new System.Drawing.Point(288, 260);
            // 
            // txtTitle
            // 
            this.txtTitle.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.txtTitle.BackColor = System.Drawing.SystemColors.Window;
            this.txtTitle.Location = new System.Drawing.Point(71, 66);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.PasswordChar = '\0';
            this.txtTitle.ReadOnly = false;
            this.txtTitle.Size = new System.Drawing.Size(387, 20);
            this.txtTitle.TabIndex = 4;
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.Black;
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(5, 66);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(66, 21);
            this.lblTitle.TabIndex = 3;
            this.lblTitle.Text = "Title:";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlAuthorize
            // 
            this.pnlAuthorize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlAuthorize.BackColor = System.Drawing.Color.Transparent;
            this.pnlAuthorize.Controls.Add(this.lblAuthorize);
            this.pnlAuthorize.Location = new System.Drawing.Point(367, 18);
            this.pnlAuthorize.Margin = new System.Windows.Forms.Padding(0);
            this.pnlAuthorize.Name = "pnlAuthorize";
            this.pnlAuthorize.Size = new System.Drawing.Size(91, 21);
            this.pnlAuthorize.TabIndex = 49;
            // 
            // lblAuthorize
            // 
            this.lblAuthorize.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblAuthorize.ForeColor = System.Drawing.Color.White;
            this.lblAuthorize.Location = new System.Drawing.Point(0, 0);
            this.lblAuthorize.Name = "lblAuthorize";
            this.lblAuthorize.Size = new System.Drawing.Size(91, 21);
            this.lblAuthorize.TabIndex = 0;
            this.lblAuthorize.Text = "Authorize";
            this.lblAuthorize.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // frmDailyMotion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 323);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "frmDailyMotion";
            this.RequiresLogin = true;
            this.SelectFlashUserAgent = false;
            this.SignUpLinkText = "No DailyMotion account? Sign up here.";
            this.SignUpLinkUrl = "http://www.dailymotion.com/register#";
            this.Text = "DailyMotion Properties";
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
            this.pnlAuthorize.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblTitle;
        private QuameLix.ControlLibrary.BorderlessTextField txtTitle;
        protected System.Windows.Forms.Panel pnlAuthorize;
        protected System.Windows.Forms.Label lblAuthorize;

    }
}
