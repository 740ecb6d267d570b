namespace YouTubeLive
{
	partial class frmYouTubeLive
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Label lblTitle;
		private QuameLix.ControlLibrary.BorderlessTextField txtTitle;
		protected System.Windows.Forms.Panel pnlAuthorize;
		protected System.Windows.Forms.Label lblAuthorize;
		private System.Windows.Forms.Label lblDescription_1;
		private QuameLix.ControlLibrary.BorderlessTextField txtDescription_1;
		private System.Windows.Forms.Label lblTags;
		private QuameLix.ControlLibrary.BorderlessTextField txtTags;
		private System.Windows.Forms.Label lblCategory;
		private System.Windows.Forms.Label lblPrivacy;
		private System.Windows.Forms.ComboBox cboCategory;
		private System.Windows.Forms.CheckBox cbDetails;
		private System.Windows.Forms.ComboBox cboPrivacy;
		private System.Windows.Forms.CheckBox cbBackupServer;
		private System.Windows.Forms.Label lblNote;
		public System.Windows.Forms.PictureBox pbExtra;
		private QuameLix.ControlLibrary.NumericUpDownEx2 numMaxBitrate3;

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmYouTubeLive));
			this.txtTitle = new QuameLix.ControlLibrary.BorderlessTextField();
			this.lblTitle = new System.Windows.Forms.Label();
			this.pnlAuthorize = new System.Windows.Forms.Panel();
			this.lblAuthorize = new System.Windows.Forms.Label();
			this.lblDescription_1 = new System.Windows.Forms.Label();
			this.txtDescription_1 = new QuameLix.ControlLibrary.BorderlessTextField();
			this.lblTags = new System.Windows.Forms.Label();
			this.txtTags = new QuameLix.ControlLibrary.BorderlessTextField();
			this.lblCategory = new System.Windows.Forms.Label();
			this.cboCategory = new System.Windows.Forms.ComboBox();
			this.lblPrivacy = new System.Windows.Forms.Label();
			this.cbDetails = new System.Windows.Forms.CheckBox();
			this.cboPrivacy = new System.Windows.Forms.ComboBox();
			this.cbBackupServer = new System.Windows.Forms.CheckBox();
			this.lblNote = new System.Windows.Forms.Label();
			this.pbExtra = new System.Windows.Forms.PictureBox();
			this.numMaxBitrate3 = new QuameLix.ControlLibrary.NumericUpDownEx2();
			this.grpChannelCustom.SuspendLayout();
			this.grpChannel.SuspendLayout();
			this.grpVideoEncoding.SuspendLayout();
			this.grpAudioEncoding.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.pnlBwTest.SuspendLayout();
			this.pnlMainBorder.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numMaxBitrate)).BeginInit();
			this.pnlNConfigure.SuspendLayout();
			this.pnlNExtra.SuspendLayout();
			this.pnlNBuffer.SuspendLayout();
			this.pnlNResolution.SuspendLayout();
			this.pnlNPreset.SuspendLayout();
			this.pnlNMaxKeyint.SuspendLayout();
			this.pnlNQuality.SuspendLayout();
			this.pnlStrictCBR.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMaxBitrate2)).BeginInit();
			this.pnlAuthorize.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbExtra)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMaxBitrate3)).BeginInit();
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
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point(51, 43);
			this.lblDescription.Size = new System.Drawing.Size(167, 20);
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
			this.grpChannel.Controls.Add(this.cbBackupServer);
			this.grpChannel.Controls.Add(this.cboPrivacy);
			this.grpChannel.Controls.Add(this.cbDetails);
			this.grpChannel.Controls.Add(this.lblPrivacy);
			this.grpChannel.Controls.Add(this.lblCategory);
			this.grpChannel.Controls.Add(this.lblTags);
			this.grpChannel.Controls.Add(this.txtTags);
			this.grpChannel.Controls.Add(this.lblDescription_1);
			this.grpChannel.Controls.Add(this.txtDescription_1);
			this.grpChannel.Controls.Add(this.pnlAuthorize);
			this.grpChannel.Controls.Add(this.lblTitle);
			this.grpChannel.Controls.Add(this.txtTitle);
			this.grpChannel.Controls.Add(this.cboCategory);
			this.grpChannel.Location = new System.Drawing.Point(83, 16);
			this.grpChannel.Size = new System.Drawing.Size(462, 183);
			this.grpChannel.Controls.SetChildIndex(this.cboCategory, 0);
			this.grpChannel.Controls.SetChildIndex(this.txtTitle, 0);
			this.grpChannel.Controls.SetChildIndex(this.lblTitle, 0);
			this.grpChannel.Controls.SetChildIndex(this.pnlAuthorize, 0);
			this.grpChannel.Controls.SetChildIndex(this.txtDescription_1, 0);
			this.grpChannel.Controls.SetChildIndex(this.lblDescription_1, 0);
			this.grpChannel.Controls.SetChildIndex(this.txtTags, 0);
			this.grpChannel.Controls.SetChildIndex(this.lblTags, 0);
			this.grpChannel.Controls.SetChildIndex(this.lblCategory, 0);
			this.grpChannel.Controls.SetChildIndex(this.lblPrivacy, 0);
			this.grpChannel.Controls.SetChildIndex(this.cbDetails, 0);
			this.grpChannel.Controls.SetChildIndex(this.cboPrivacy, 0);
			this.grpChannel.Controls.SetChildIndex(this.cbBackupServer, 0);
			this.grpChannel.Controls.SetChildIndex(this.txtUsername, 0);
			this.grpChannel.Controls.SetChildIndex(this.cboStreamChannel, 0);
			this.grpChannel.Controls.SetChildIndex(this.lblIngest, 0);
			this.grpChannel.Controls.SetChildIndex(this.cboIngest, 0);
			this.grpChannel.Controls.SetChildIndex(this.txtPassword, 0);
			this.grpChannel.Controls.SetChildIndex(this.lblLiveUsername, 0);
			this.grpChannel.Controls.SetChildIndex(this.lblStreamChannel, 0);
			this.grpChannel.Controls.SetChildIndex(this.lblLivePassword, 0);
			this.grpChannel.Controls.SetChildIndex(this.pnlBwTest, 0);
			this.grpChannel.Controls.SetChildIndex(this.lblChannel, 0);
			// 
			// chkRecordStream
			// 
			this.chkRecordStream.Location = new System.Drawing.Point(80, 371);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(478, 405);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(397, 405);
			// 
			// lblStreamChannel
			// 
			this.lblStreamChannel.Location = new System.Drawing.Point(-1, 252);
			this.lblStreamChannel.TabIndex = 2;
			// 
			// txtUsername
			// 
			this.txtUsername.Size = new System.Drawing.Size(293, 20);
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
			this.cboStreamChannel.Location = new System.Drawing.Point(65, 252);
			this.cboStreamChannel.Size = new System.Drawing.Size(293, 21);
			this.cboStreamChannel.TabIndex = 3;
			// 
			// rtmp1ch
			// 
			this.rtmp1ch.Enabled = false;
			this.rtmp1ch.Location = new System.Drawing.Point(80, 389);
			this.rtmp1ch.Visible = false;
			// 
			// grpVideoEncoding
			// 
			this.grpVideoEncoding.Controls.Add(this.numMaxBitrate3);
			this.grpVideoEncoding.Location = new System.Drawing.Point(83, 203);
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
			this.grpVideoEncoding.Controls.SetChildIndex(this.numMaxBitrate2, 0);
			this.grpVideoEncoding.Controls.SetChildIndex(this.numMaxBitrate3, 0);
			// 
			// grpAudioEncoding
			// 
			this.grpAudioEncoding.Location = new System.Drawing.Point(83, 282);
			this.grpAudioEncoding.Size = new System.Drawing.Size(462, 46);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::YouTubeLive.Properties.Resources.Vert_Youtube;
			this.pictureBox1.Location = new System.Drawing.Point(1, 4);
			this.pictureBox1.Margin = new System.Windows.Forms.Padding(0);
			this.pictureBox1.Size = new System.Drawing.Size(74, 75);
			this.pictureBox1.MouseLeave += new System.EventHandler(this.pictureBox1_MouseLeave);
			this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
			this.pictureBox1.MouseEnter += new System.EventHandler(this.pictureBox1_MouseEnter);
			// 
			// lnkSignUpHere
			// 
			this.lnkSignUpHere.LinkArea = new System.Windows.Forms.LinkArea(0, 47);
			this.lnkSignUpHere.Location = new System.Drawing.Point(80, 410);
			this.lnkSignUpHere.Size = new System.Drawing.Size(233, 13);
			this.lnkSignUpHere.Tag = "https://support.google.com/youtube/answer/2474026?hl=en";
			this.lnkSignUpHere.Text = "Click here to find out more about YouTube Live.";
			// 
			// pnlBwTest
			// 
			this.pnlBwTest.Location = new System.Drawing.Point(368, 159);
			this.pnlBwTest.Size = new System.Drawing.Size(90, 21);
			this.pnlBwTest.TabIndex = 15;
			// 
			// lblTestBW
			// 
			this.lblTestBW.Size = new System.Drawing.Size(90, 21);
			// 
			// cboAudioCodec
			// 
			this.cboAudioCodec.Location = new System.Drawing.Point(51, 19);
			// 
			// lblNACodec
			// 
			this.lblNACodec.Location = new System.Drawing.Point(3, 19);
			// 
			// cboAudioBitrate
			// 
			this.cboAudioBitrate.Location = new System.Drawing.Point(218, 19);
			// 
			// cboAudioFormat
			// 
			this.cboAudioFormat.Location = new System.Drawing.Point(343, 19);
			// 
			// lblNAudioBitrate
			// 
			this.lblNAudioBitrate.Location = new System.Drawing.Point(143, 19);
			// 
			// lblNAudioFormat
			// 
			this.lblNAudioFormat.Location = new System.Drawing.Point(295, 19);
			// 
			// pnlMainBorder
			// 
			this.pnlMainBorder.Controls.Add(this.lblNote);
			this.pnlMainBorder.Location = new System.Drawing.Point(80, 12);
			this.pnlMainBorder.Size = new System.Drawing.Size(468, 349);
			// 
			// lblAudioEncoding
			// 
			this.lblAudioEncoding.Location = new System.Drawing.Point(6, 0);
			// 
			// lblVersion
			// 
			this.lblVersion.Location = new System.Drawing.Point(438, 372);
			// 
			// numMaxBitrate2
			// 
			this.numMaxBitrate2.LocationChanged += new System.EventHandler(this.numMaxBitrate2_LocationChanged);
			this.numMaxBitrate2.SizeChanged += new System.EventHandler(this.numMaxBitrate2_SizeChanged);
			// 
			// txtTitle
			// 
			this.txtTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtTitle.BackColor = System.Drawing.SystemColors.Window;
			this.txtTitle.Location = new System.Drawing.Point(71, 42);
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
			this.lblTitle.Location = new System.Drawing.Point(5, 42);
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
			this.pnlAuthorize.TabIndex = 2;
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
			// lblDescription_1
			// 
			this.lblDescription_1.BackColor = System.Drawing.Color.Black;
			this.lblDescription_1.ForeColor = System.Drawing.Color.White;
			this.lblDescription_1.Location = new System.Drawing.Point(5, 65);
			this.lblDescription_1.Name = "lblDescription_1";
			this.lblDescription_1.Size = new System.Drawing.Size(66, 21);
			this.lblDescription_1.TabIndex = 5;
			this.lblDescription_1.Text = "Description:";
			this.lblDescription_1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtDescription_1
			// 
			this.txtDescription_1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtDescription_1.BackColor = System.Drawing.SystemColors.Window;
			this.txtDescription_1.Location = new System.Drawing.Point(71, 65);
			this.txtDescription_1.Name = "txtDescription_1";
			this.txtDescription_1.PasswordChar = '\0';
			this.txtDescription_1.ReadOnly = false;
			this.txtDescription_1.Size = new System.Drawing.Size(387, 20);
			this.txtDescription_1.TabIndex = 6;
			// 
			// lblTags
			// 
			this.lblTags.BackColor = System.Drawing.Color.Black;
			this.lblTags.ForeColor = System.Drawing.Color.White;
			this.lblTags.Location = new System.Drawing.Point(5, 88);
			this.lblTags.Name = "lblTags";
			this.lblTags.Size = new System.Drawing.Size(66, 21);
			this.lblTags.TabIndex = 7;
			this.lblTags.Text = "Tags:";
			this.lblTags.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtTags
			// 
			this.txtTags.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtTags.BackColor = System.Drawing.SystemColors.Window;
			this.txtTags.Location = new System.Drawing.Point(71, 88);
			this.txtTags.Name = "txtTags";
			this.txtTags.PasswordChar = '\0';
			this.txtTags.ReadOnly = false;
			this.txtTags.Size = new System.Drawing.Size(387, 20);
			this.txtTags.TabIndex = 8;
			// 
			// lblCategory
			// 
			this.lblCategory.BackColor = System.Drawing.Color.Black;
			this.lblCategory.ForeColor = System.Drawing.Color.White;
			this.lblCategory.Location = new System.Drawing.Point(5, 111);
			this.lblCategory.Name = "lblCategory";
			this.lblCategory.Size = new System.Drawing.Size(66, 21);
			this.lblCategory.TabIndex = 9;
			this.lblCategory.Text = "Category:";
			this.lblCategory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cboCategory
			// 
			this.cboCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboCategory.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cboCategory.FormattingEnabled = true;
			this.cboCategory.ItemHeight = 13;
			this.cboCategory.Location = new System.Drawing.Point(71, 111);
			this.cboCategory.Name = "cboCategory";
			this.cboCategory.Size = new System.Drawing.Size(387, 21);
			this.cboCategory.TabIndex = 10;
			// 
			// lblPrivacy
			// 
			this.lblPrivacy.BackColor = System.Drawing.Color.Black;
			this.lblPrivacy.ForeColor = System.Drawing.Color.White;
			this.lblPrivacy.Location = new System.Drawing.Point(5, 135);
			this.lblPrivacy.Name = "lblPrivacy";
			this.lblPrivacy.Size = new System.Drawing.Size(66, 21);
			this.lblPrivacy.TabIndex = 11;
			this.lblPrivacy.Text = "Privacy:";
			this.lblPrivacy.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cbDetails
			// 
			this.cbDetails.AutoSize = true;
			this.cbDetails.Checked = true;
			this.cbDetails.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbDetails.ForeColor = System.Drawing.Color.White;
			this.cbDetails.Location = new System.Drawing.Point(8, 161);
			this.cbDetails.Name = "cbDetails";
			this.cbDetails.Size = new System.Drawing.Size(187, 17);
			this.cbDetails.TabIndex = 13;
			this.cbDetails.Text = "Set details before every broadcast";
			this.cbDetails.UseVisualStyleBackColor = true;
			// 
			// cboPrivacy
			// 
			this.cboPrivacy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboPrivacy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cboPrivacy.FormattingEnabled = true;
			this.cboPrivacy.ItemHeight = 13;
			this.cboPrivacy.Location = new System.Drawing.Point(71, 135);
			this.cboPrivacy.Name = "cboPrivacy";
			this.cboPrivacy.Size = new System.Drawing.Size(387, 21);
			this.cboPrivacy.TabIndex = 12;
			// 
			// cbBackupServer
			// 
			this.cbBackupServer.AutoSize = true;
			this.cbBackupServer.ForeColor = System.Drawing.Color.White;
			this.cbBackupServer.Location = new System.Drawing.Point(204, 161);
			this.cbBackupServer.Name = "cbBackupServer";
			this.cbBackupServer.Size = new System.Drawing.Size(116, 17);
			this.cbBackupServer.TabIndex = 14;
			this.cbBackupServer.Text = "Use backup server";
			this.cbBackupServer.UseVisualStyleBackColor = true;
			// 
			// lblNote
			// 
			this.lblNote.AutoSize = true;
			this.lblNote.Location = new System.Drawing.Point(5, 329);
			this.lblNote.Name = "lblNote";
			this.lblNote.Size = new System.Drawing.Size(398, 13);
			this.lblNote.TabIndex = 0;
			this.lblNote.Text = "Note: Some encoding settings may be disabled for compatibility with YouTube Live.";
			// 
			// pbExtra
			// 
			this.pbExtra.Image = global::YouTubeLive.Properties.Resources.icon_questionmark;
			this.pbExtra.Location = new System.Drawing.Point(171, 205);
			this.pbExtra.Name = "pbExtra";
			this.pbExtra.Size = new System.Drawing.Size(12, 12);
			this.pbExtra.TabIndex = 49;
			this.pbExtra.TabStop = false;
			this.pbExtra.MouseLeave += new System.EventHandler(this.pbExtra_MouseLeave);
			this.pbExtra.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbExtra_MouseMove);
			this.pbExtra.Click += new System.EventHandler(this.pbExtra_MouseEnter);
			this.pbExtra.MouseEnter += new System.EventHandler(this.pbExtra_MouseEnter);
			// 
			// numMaxBitrate3
			// 
			this.numMaxBitrate3.Location = new System.Drawing.Point(247, 19);
			this.numMaxBitrate3.Minimum2 = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.numMaxBitrate3.Name = "numMaxBitrate3";
			this.numMaxBitrate3.Size = new System.Drawing.Size(72, 20);
			this.numMaxBitrate3.TabIndex = 48;
			this.numMaxBitrate3.ValueChanged += new System.EventHandler(this.numMaxBitrate3_ValueChanged);
			// 
			// frmYouTubeLive
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(564, 438);
			this.Controls.Add(this.pbExtra);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "frmYouTubeLive";
			this.RequiresLogin = true;
			this.SelectFlashUserAgent = false;
			this.SignUpLinkText = "Click here to find out more about YouTube Live.";
			this.SignUpLinkUrl = "https://support.google.com/youtube/answer/2474026?hl=en";
			this.Text = "YouTube Live Properties";
			this.Controls.SetChildIndex(this.lblVersion, 0);
			this.Controls.SetChildIndex(this.pictureBox1, 0);
			this.Controls.SetChildIndex(this.pnlMainBorder, 0);
			this.Controls.SetChildIndex(this.chkRecordStream, 0);
			this.Controls.SetChildIndex(this.grpAudioEncoding, 0);
			this.Controls.SetChildIndex(this.btnCancel, 0);
			this.Controls.SetChildIndex(this.rtmp1ch, 0);
			this.Controls.SetChildIndex(this.btnOK, 0);
			this.Controls.SetChildIndex(this.grpVideoEncoding, 0);
			this.Controls.SetChildIndex(this.lnkSignUpHere, 0);
			this.Controls.SetChildIndex(this.grpChannelCustom, 0);
			this.Controls.SetChildIndex(this.grpChannel, 0);
			this.Controls.SetChildIndex(this.pbExtra, 0);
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
			this.pnlMainBorder.ResumeLayout(false);
			this.pnlMainBorder.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numMaxBitrate)).EndInit();
			this.pnlNConfigure.ResumeLayout(false);
			this.pnlNExtra.ResumeLayout(false);
			this.pnlNExtra.PerformLayout();
			this.pnlNBuffer.ResumeLayout(false);
			this.pnlNBuffer.PerformLayout();
			this.pnlNResolution.ResumeLayout(false);
			this.pnlNResolution.PerformLayout();
			this.pnlNPreset.ResumeLayout(false);
			this.pnlNPreset.PerformLayout();
			this.pnlNMaxKeyint.ResumeLayout(false);
			this.pnlNMaxKeyint.PerformLayout();
			this.pnlNQuality.ResumeLayout(false);
			this.pnlNQuality.PerformLayout();
			this.pnlStrictCBR.ResumeLayout(false);
			this.pnlStrictCBR.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMaxBitrate2)).EndInit();
			this.pnlAuthorize.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbExtra)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMaxBitrate3)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
