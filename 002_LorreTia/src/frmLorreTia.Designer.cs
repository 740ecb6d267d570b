namespace LorreTia
{
    partial class frmLorreTia
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

       private System.Windows.Forms.Label categoryLabel;
       private System.Windows.Forms.ComboBox categoryDropdown;
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
           this.categoryLabel = new System.Windows.Forms.Label();
           this.categoryDropdown = new System.Windows.Forms.ComboBox();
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
           this.lblIngest.TabIndex = 7;
           // 
           // cboIngest
           // 
           this.cboIngest.Location = new System.Drawing.Point(71, 89);
           this.cboIngest.Size = new System.Drawing.Size(292, 21);
           this.cboIngest.TabIndex = 8;
           // 
           // grpChannel
           // 
           this.grpChannel.Controls.Add(this.categoryLabel);
           this.grpChannel.Controls.Add(this.categoryDropdown);
           this.grpChannel.Size = new System.Drawing.Size(462, 114);
           this.grpChannel.Controls.SetChildIndex(this.lblIngest, 0);
           this.grpChannel.Controls.SetChildIndex(this.cboIngest, 0);
           this.grpChannel.Controls.SetChildIndex(this.categoryDropdown, 0);
           this.grpChannel.Controls.SetChildIndex(this.categoryLabel, 0);
           this.grpChannel.Controls.SetChildIndex(this.txtPassword, 0);
           this.grpChannel.Controls.SetChildIndex(this.txtUsername, 0);
           this.grpChannel.Controls.SetChildIndex(this.lblLiveUsername, 0);
           this.grpChannel.Controls.SetChildIndex(this.lblLivePassword, 0);
           this.grpChannel.Controls.SetChildIndex(this.lblChannel, 0);
           this.grpChannel.Controls.SetChildIndex(this.lblStreamChannel, 0);
           this.grpChannel.Controls.SetChildIndex(this.cboStreamChannel, 0);
           this.grpChannel.Controls.SetChildIndex(this.pnlBwTest, 0);
           
           // 
           // chkRecordStream
           // 
           
           this.chkRecordStream.Location = new System.Drawing.Point(68, 264);
           // 
           // btnCancel
           // 
           this.btnCancel.Location = new System.Drawing.Point(458, 326);
           // 
           // btnOK
           // 
           this.btnOK.Location = new System.Drawing.Point(377, 326);
           // 
           // lblStreamChannel
           // 
           this.lblStreamChannel.TabIndex = 5;
           // 
           // txtUsername
           // 
           this.txtUsername.Validated += new System.EventHandler(this.txtUsername_Validated_1);
           this.txtUsername.Validating += new System.ComponentModel.CancelEventHandler(this.txtUsername_Validating);
           // 
           // txtPassword
           // 
           this.txtPassword.TabIndex = 4; 
           this.txtPassword.Validated += new System.EventHandler(this.txtUsername_Validated_1);
           // 
           // lblLivePassword
           // 
           this.lblLivePassword.TabIndex = 3;
           // 
           // cboStreamChannel
           // 
           this.cboStreamChannel.TabIndex = 6;
           // 
           // rtmp1ch
           // 
           this.rtmp1ch.Location = new System.Drawing.Point(68, 282);
           
           // 
           // grpVideoEncoding
           // 
           this.grpVideoEncoding.Location = new System.Drawing.Point(71, 132);
           // 
           // grpAudioEncoding
           // 
           this.grpAudioEncoding.Location = new System.Drawing.Point(71, 206);
           // 
           // pictureBox1
           //
           this.pictureBox1.Image = global::LorreTia.Properties.Resources.lorretia_vert;
           this.pictureBox1.Location = new System.Drawing.Point(3, 12);
           this.pictureBox1.Size = new System.Drawing.Size(62, 210);
           //
           // lnkSignUpHere
           //
           this.lnkSignUpHere.LinkArea = new System.Windows.Forms.LinkArea(0, 38);
           this.lnkSignUpHere.Location = new System.Drawing.Point(70, 331);
           this.lnkSignUpHere.Size = new System.Drawing.Size(205, 13);
           this.lnkSignUpHere.Tag = "http://lorretia.tv/cabinet_login.php?action=register";
           this.lnkSignUpHere.Text = "No LorreTia.tv account? Sign up here.";
           //
           // pnlBwTest
           //
           this.pnlBwTest.Location = new System.Drawing.Point(366, 89);
           this.pnlBwTest.Size = new System.Drawing.Size(92, 21);
           this.pnlBwTest.TabIndex = 8;
           // 
           // lblTestBW
           // 
           this.lblTestBW.Size = new System.Drawing.Size(92, 21);
           //
           // pnlMainBorder
           //
           this.pnlMainBorder.Size = new System.Drawing.Size(468, 248);
           //
           //lblVersion
           //
           this.lblVersion.Location = new System.Drawing.Point(421, 265);
           // 
           // categoryLabel
           // 
           this.categoryLabel.AutoSize = true;
           this.categoryLabel.Location = new System.Drawing.Point(7, 66);
           this.categoryLabel.Name = "categoryLabel";
           this.categoryLabel.Size = new System.Drawing.Size(52, 13);
           this.categoryLabel.TabIndex = 10;
           this.categoryLabel.Text = "Category:";
           // 
           // categoryDropdown
           // 
           this.categoryDropdown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
           this.categoryDropdown.FormattingEnabled = true;
           this.categoryDropdown.Items.AddRange(new object[] {
            "Sports",
            "Entertainment",
            "Others"});
           this.categoryDropdown.Location = new System.Drawing.Point(89, 63);
           this.categoryDropdown.Name = "categoryDropdown";
           this.categoryDropdown.Size = new System.Drawing.Size(367, 21);
           this.categoryDropdown.TabIndex = 11;
           // 
           // frmLorreTia
           // 
           this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
           this.ClientSize = new System.Drawing.Size(545, 366);
           this.Location = new System.Drawing.Point(0, 0);
           this.Name = "frmLorreTia";
           this.RequiresLogin = true;
           this.SelectFlashUserAgent = false;
           this.SignUpLinkText = "No LorreTia.tv account? Sign up here.";
           this.SignUpLinkUrl = "http://lorretia.tv/cabinet_login.php?action=register";
           this.Text = "LorreTia.tv Properties";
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
    }
}
