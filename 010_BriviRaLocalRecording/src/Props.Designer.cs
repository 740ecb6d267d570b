namespace BriviRa.LocalRecording {
    partial class Props {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox grpAudioEncoding;
        private QuameLix.ControlLibrary.ComboBoxEx2 cboAudioCodec;
        private System.Windows.Forms.ComboBox cboAudioBitrate;
        private System.Windows.Forms.ComboBox cboAudioFormat;
        private System.Windows.Forms.GroupBox grpVideoEncoding;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ToolTip toolTip1;
        private QuameLix.ControlLibrary.ComboBoxEx2 cboFileType;
        private System.Windows.Forms.ComboBox cboCodec;
        private QuameLix.ControlLibrary.NumericUpDownEx numSplitFilesAtValue;
        private System.Windows.Forms.ComboBox cboSplitFilesAtUnit;
        private System.Windows.Forms.Label lblNSplitFilesAt;
        private System.Windows.Forms.ComboBox cboQuality;
        private System.Windows.Forms.Panel pnlInformation;
        private System.Windows.Forms.Label lblQuality;
        private System.Windows.Forms.Label lblNCodec;
        private System.Windows.Forms.Panel pnlNConfigure;
        private System.Windows.Forms.PictureBox pictureBoxSettings;
        private System.Windows.Forms.Label lblNACodec;
        private System.Windows.Forms.Label lblNAudioBitrate;
        private System.Windows.Forms.Label lblNAudioFormat;
        private System.Windows.Forms.Panel pnlMainBorder;
        private System.Windows.Forms.Label lblVideoEncoding;
        private System.Windows.Forms.Label lblAudioEncoding;
        private System.Windows.Forms.Label lblNFileType;
        private System.Windows.Forms.Label lblOutput;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label lblInformation;
        private System.Windows.Forms.CheckBox chkForceCfr;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpAudioEncoding = new System.Windows.Forms.GroupBox();
            this.lblAudioEncoding = new System.Windows.Forms.Label();
            this.lblNACodec = new System.Windows.Forms.Label();
            this.lblNAudioBitrate = new System.Windows.Forms.Label();
            this.lblNAudioFormat = new System.Windows.Forms.Label();
            this.cboAudioCodec = new QuameLix.ControlLibrary.ComboBoxEx2();
            this.cboAudioBitrate = new System.Windows.Forms.ComboBox();
            this.cboAudioFormat = new System.Windows.Forms.ComboBox();
            this.grpVideoEncoding = new System.Windows.Forms.GroupBox();
            this.lblVideoEncoding = new System.Windows.Forms.Label();
            this.pnlNConfigure = new System.Windows.Forms.Panel();
            this.pictureBoxSettings = new System.Windows.Forms.PictureBox();
            this.cboQuality = new System.Windows.Forms.ComboBox();
            this.pnlInformation = new System.Windows.Forms.Panel();
            this.lblInformation = new System.Windows.Forms.Label();
            this.lblQuality = new System.Windows.Forms.Label();
            this.lblNCodec = new System.Windows.Forms.Label();
            this.cboCodec = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.cboFileType = new QuameLix.ControlLibrary.ComboBoxEx2();
            this.numSplitFilesAtValue = new QuameLix.ControlLibrary.NumericUpDownEx();
            this.cboSplitFilesAtUnit = new System.Windows.Forms.ComboBox();
            this.lblNSplitFilesAt = new System.Windows.Forms.Label();
            this.pnlMainBorder = new System.Windows.Forms.Panel();
            this.lblOutput = new System.Windows.Forms.Label();
            this.lblNFileType = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.chkForceCfr = new System.Windows.Forms.CheckBox();
            this.grpAudioEncoding.SuspendLayout();
            this.grpVideoEncoding.SuspendLayout();
            this.pnlNConfigure.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettings)).BeginInit();
            this.pnlInformation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSplitFilesAtValue)).BeginInit();
            this.pnlMainBorder.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.ForeColor = System.Drawing.Color.White;
            this.btnCancel.Location = new System.Drawing.Point(400, 230);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // grpAudioEncoding
            // 
            this.grpAudioEncoding.Controls.Add(this.lblAudioEncoding);
            this.grpAudioEncoding.Controls.Add(this.lblNACodec);
            this.grpAudioEncoding.Controls.Add(this.lblNAudioBitrate);
            this.grpAudioEncoding.Controls.Add(this.lblNAudioFormat);
            this.grpAudioEncoding.Controls.Add(this.cboAudioCodec);
            this.grpAudioEncoding.Controls.Add(this.cboAudioBitrate);
            this.grpAudioEncoding.Controls.Add(this.cboAudioFormat);
            this.grpAudioEncoding.ForeColor = System.Drawing.Color.White;
            this.grpAudioEncoding.Location = new System.Drawing.Point(12, 93);
            this.grpAudioEncoding.Name = "grpAudioEncoding";
            this.grpAudioEncoding.Size = new System.Drawing.Size(464, 46);
            this.grpAudioEncoding.TabIndex = 1;
            this.grpAudioEncoding.TabStop = false;
            this.grpAudioEncoding.Text = "Audio Encoding";
            // 
            // lblAudioEncoding
            // 
            this.lblAudioEncoding.AutoSize = true;
            this.lblAudioEncoding.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(169)))), ((int)(((byte)(169)))));
            this.lblAudioEncoding.Location = new System.Drawing.Point(5, 1);
            this.lblAudioEncoding.Name = "lblAudioEncoding";
            this.lblAudioEncoding.Size = new System.Drawing.Size(82, 13);
            this.lblAudioEncoding.TabIndex = 4;
            this.lblAudioEncoding.Text = "Audio Encoding";
            // 
            // lblNACodec
            // 
            this.lblNACodec.BackColor = System.Drawing.Color.Black;
            this.lblNACodec.Location = new System.Drawing.Point(5, 19);
            this.lblNACodec.Name = "lblNACodec";
            this.lblNACodec.Size = new System.Drawing.Size(48, 21);
            this.lblNACodec.TabIndex = 0;
            this.lblNACodec.Text = "Codec";
            this.lblNACodec.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNAudioBitrate
            // 
            this.lblNAudioBitrate.BackColor = System.Drawing.Color.Black;
            this.lblNAudioBitrate.Location = new System.Drawing.Point(145, 19);
            this.lblNAudioBitrate.Name = "lblNAudioBitrate";
            this.lblNAudioBitrate.Size = new System.Drawing.Size(75, 21);
            this.lblNAudioBitrate.TabIndex = 2;
            this.lblNAudioBitrate.Text = "Bitrate (kbps)";
            this.lblNAudioBitrate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNAudioFormat
            // 
            this.lblNAudioFormat.BackColor = System.Drawing.Color.Black;
            this.lblNAudioFormat.Location = new System.Drawing.Point(297, 19);
            this.lblNAudioFormat.Name = "lblNAudioFormat";
            this.lblNAudioFormat.Size = new System.Drawing.Size(48, 21);
            this.lblNAudioFormat.TabIndex = 4;
            this.lblNAudioFormat.Text = "Format";
            this.lblNAudioFormat.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cboAudioCodec
            // 
            this.cboAudioCodec.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAudioCodec.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cboAudioCodec.FormattingEnabled = true;
            this.cboAudioCodec.IsDroppedDown = false;
            this.cboAudioCodec.Location = new System.Drawing.Point(53, 19);
            this.cboAudioCodec.Name = "cboAudioCodec";
            this.cboAudioCodec.Size = new System.Drawing.Size(89, 21);
            this.cboAudioCodec.TabIndex = 1;
            this.cboAudioCodec.Enter += new System.EventHandler(this.cboCodec_Leave);
            this.cboAudioCodec.BeforeDropdown += new QuameLix.ControlLibrary.ComboBoxEx2.BeforeDropdownEventHandler(this.cboAudioCodec_BeforeDropdown);
            // 
            // cboAudioBitrate
            // 
            this.cboAudioBitrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAudioBitrate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cboAudioBitrate.FormattingEnabled = true;
            this.cboAudioBitrate.Location = new System.Drawing.Point(220, 19);
            this.cboAudioBitrate.Name = "cboAudioBitrate";
            this.cboAudioBitrate.Size = new System.Drawing.Size(74, 21);
            this.cboAudioBitrate.TabIndex = 3;
            this.cboAudioBitrate.SelectedIndexChanged += new System.EventHandler(this.cboAudioBitrate_SelectedIndexChanged);
            // 
            // cboAudioFormat
            // 
            this.cboAudioFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAudioFormat.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cboAudioFormat.FormattingEnabled = true;
            this.cboAudioFormat.Location = new System.Drawing.Point(345, 19);
            this.cboAudioFormat.Name = "cboAudioFormat";
            this.cboAudioFormat.Size = new System.Drawing.Size(113, 21);
            this.cboAudioFormat.TabIndex = 5;
            this.cboAudioFormat.SelectedIndexChanged += new System.EventHandler(this.cboAudioFormat_SelectedIndexChanged);
            // 
            // grpVideoEncoding
            // 
            this.grpVideoEncoding.Controls.Add(this.lblVideoEncoding);
            this.grpVideoEncoding.Controls.Add(this.pnlNConfigure);
            this.grpVideoEncoding.Controls.Add(this.cboQuality);
            this.grpVideoEncoding.Controls.Add(this.pnlInformation);
            this.grpVideoEncoding.Controls.Add(this.lblQuality);
            this.grpVideoEncoding.Controls.Add(this.lblNCodec);
            this.grpVideoEncoding.Controls.Add(this.cboCodec);
            this.grpVideoEncoding.ForeColor = System.Drawing.Color.White;
            this.grpVideoEncoding.Location = new System.Drawing.Point(12, 12);
            this.grpVideoEncoding.Name = "grpVideoEncoding";
            this.grpVideoEncoding.Size = new System.Drawing.Size(464, 76);
            this.grpVideoEncoding.TabIndex = 0;
            this.grpVideoEncoding.TabStop = false;
            this.grpVideoEncoding.Text = "Video Encoding";
            // 
            // lblVideoEncoding
            // 
            this.lblVideoEncoding.AutoSize = true;
            this.lblVideoEncoding.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(169)))), ((int)(((byte)(169)))));
            this.lblVideoEncoding.Location = new System.Drawing.Point(5, 1);
            this.lblVideoEncoding.Name = "lblVideoEncoding";
            this.lblVideoEncoding.Size = new System.Drawing.Size(82, 13);
            this.lblVideoEncoding.TabIndex = 3;
            this.lblVideoEncoding.Text = "Video Encoding";
            // 
            // pnlNConfigure
            // 
            this.pnlNConfigure.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlNConfigure.Controls.Add(this.pictureBoxSettings);
            this.pnlNConfigure.Location = new System.Drawing.Point(436, 19);
            this.pnlNConfigure.Name = "pnlNConfigure";
            this.pnlNConfigure.Size = new System.Drawing.Size(23, 21);
            this.pnlNConfigure.TabIndex = 51;
            // 
            // pictureBoxSettings
            // 
            this.pictureBoxSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxSettings.Image = global::BriviRa.LocalRecording.Properties.Resources.icon_settings;
            this.pictureBoxSettings.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxSettings.Name = "pictureBoxSettings";
            this.pictureBoxSettings.Size = new System.Drawing.Size(21, 19);
            this.pictureBoxSettings.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBoxSettings.TabIndex = 0;
            this.pictureBoxSettings.TabStop = false;
            this.pictureBoxSettings.Click += new System.EventHandler(this.pictureBoxSettings_Click);
            // 
            // cboQuality
            // 
            this.cboQuality.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboQuality.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cboQuality.FormattingEnabled = true;
            this.cboQuality.Items.AddRange(new object[] {
            "Standard",
            "High",
            "Very High",
            "Ultra High",
            "Custom"});
            this.cboQuality.Location = new System.Drawing.Point(276, 19);
            this.cboQuality.Name = "cboQuality";
            this.cboQuality.Size = new System.Drawing.Size(159, 21);
            this.cboQuality.TabIndex = 3;
            this.cboQuality.SelectedIndexChanged += new System.EventHandler(this.cboQuality_SelectedIndexChanged);
            this.cboQuality.Enter += new System.EventHandler(this.cboCodec_Leave);
            // 
            // pnlInformation
            // 
            this.pnlInformation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlInformation.Controls.Add(this.lblInformation);
            this.pnlInformation.Location = new System.Drawing.Point(5, 42);
            this.pnlInformation.Name = "pnlInformation";
            this.pnlInformation.Size = new System.Drawing.Size(454, 29);
            this.pnlInformation.TabIndex = 44;
            // 
            // lblInformation
            // 
            this.lblInformation.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInformation.ForeColor = System.Drawing.Color.White;
            this.lblInformation.Location = new System.Drawing.Point(0, -1);
            this.lblInformation.Name = "lblInformation";
            this.lblInformation.Size = new System.Drawing.Size(452, 28);
            this.lblInformation.TabIndex = 31;
            this.lblInformation.Text = "Quick Sync records videos with the integrated GPU for virtually no performance hi" +
    "t. Please note that recording at higher qualities uses up more disk space.";
            this.lblInformation.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblQuality
            // 
            this.lblQuality.BackColor = System.Drawing.Color.Black;
            this.lblQuality.Location = new System.Drawing.Point(228, 19);
            this.lblQuality.Name = "lblQuality";
            this.lblQuality.Size = new System.Drawing.Size(48, 21);
            this.lblQuality.TabIndex = 2;
            this.lblQuality.Text = "Quality";
            this.lblQuality.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNCodec
            // 
            this.lblNCodec.BackColor = System.Drawing.Color.Black;
            this.lblNCodec.Location = new System.Drawing.Point(5, 19);
            this.lblNCodec.Name = "lblNCodec";
            this.lblNCodec.Size = new System.Drawing.Size(48, 21);
            this.lblNCodec.TabIndex = 0;
            this.lblNCodec.Text = "Codec";
            this.lblNCodec.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cboCodec
            // 
            this.cboCodec.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCodec.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cboCodec.FormattingEnabled = true;
            this.cboCodec.Location = new System.Drawing.Point(53, 19);
            this.cboCodec.Name = "cboCodec";
            this.cboCodec.Size = new System.Drawing.Size(172, 21);
            this.cboCodec.TabIndex = 1;
            this.cboCodec.SelectedIndexChanged += new System.EventHandler(this.cboCodec_SelectedIndexChanged);
            this.cboCodec.Leave += new System.EventHandler(this.cboCodec_Leave);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnOK.ForeColor = System.Drawing.Color.White;
            this.btnOK.Location = new System.Drawing.Point(319, 230);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // cboFileType
            // 
            this.cboFileType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFileType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cboFileType.FormattingEnabled = true;
            this.cboFileType.IsDroppedDown = false;
            this.cboFileType.Location = new System.Drawing.Point(83, 154);
            this.cboFileType.Name = "cboFileType";
            this.cboFileType.Size = new System.Drawing.Size(119, 21);
            this.cboFileType.TabIndex = 4;
            this.cboFileType.SelectedIndexChanged += new System.EventHandler(this.cboFileType_SelectedIndexChanged);
            this.cboFileType.BeforeDropdown += new QuameLix.ControlLibrary.ComboBoxEx2.BeforeDropdownEventHandler(this.cboFileType_BeforeDropdown);
            // 
            // numSplitFilesAtValue
            // 
            this.numSplitFilesAtValue.Location = new System.Drawing.Point(284, 154);
            this.numSplitFilesAtValue.Maximum = new decimal(new int[] {
            1073741824,
            0,
            0,
            0});
            this.numSplitFilesAtValue.Name = "numSplitFilesAtValue";
            this.numSplitFilesAtValue.Size = new System.Drawing.Size(100, 20);
            this.numSplitFilesAtValue.TabIndex = 6;
            this.numSplitFilesAtValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numSplitFilesAtValue.Value = new decimal(new int[] {
            4096,
            0,
            0,
            0});
            this.numSplitFilesAtValue.BeforeUpdateEditText += new QuameLix.ControlLibrary.NumericUpDownEx.BeforeUpdateEditTextHandler(this.numMaxFileSize_BeforeUpdateEditText);
            // 
            // cboSplitFilesAtUnit
            // 
            this.cboSplitFilesAtUnit.Enabled = false;
            this.cboSplitFilesAtUnit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cboSplitFilesAtUnit.FormattingEnabled = true;
            this.cboSplitFilesAtUnit.Items.AddRange(new object[] {
            "MB"});
            this.cboSplitFilesAtUnit.Location = new System.Drawing.Point(387, 153);
            this.cboSplitFilesAtUnit.Name = "cboSplitFilesAtUnit";
            this.cboSplitFilesAtUnit.Size = new System.Drawing.Size(76, 21);
            this.cboSplitFilesAtUnit.TabIndex = 7;
            this.cboSplitFilesAtUnit.Text = "MB";
            // 
            // lblNSplitFilesAt
            // 
            this.lblNSplitFilesAt.BackColor = System.Drawing.Color.Black;
            this.lblNSplitFilesAt.Location = new System.Drawing.Point(205, 154);
            this.lblNSplitFilesAt.Name = "lblNSplitFilesAt";
            this.lblNSplitFilesAt.Size = new System.Drawing.Size(76, 21);
            this.lblNSplitFilesAt.TabIndex = 5;
            this.lblNSplitFilesAt.Text = "Split files at";
            this.lblNSplitFilesAt.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlMainBorder
            // 
            this.pnlMainBorder.Controls.Add(this.cboSplitFilesAtUnit);
            this.pnlMainBorder.Controls.Add(this.lblNSplitFilesAt);
            this.pnlMainBorder.Controls.Add(this.numSplitFilesAtValue);
            this.pnlMainBorder.Controls.Add(this.lblOutput);
            this.pnlMainBorder.Controls.Add(this.lblNFileType);
            this.pnlMainBorder.Controls.Add(this.cboFileType);
            this.pnlMainBorder.Location = new System.Drawing.Point(8, 8);
            this.pnlMainBorder.Name = "pnlMainBorder";
            this.pnlMainBorder.Size = new System.Drawing.Size(472, 180);
            this.pnlMainBorder.TabIndex = 2;
            // 
            // lblOutput
            // 
            this.lblOutput.AutoSize = true;
            this.lblOutput.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(169)))), ((int)(((byte)(169)))));
            this.lblOutput.Location = new System.Drawing.Point(9, 137);
            this.lblOutput.Name = "lblOutput";
            this.lblOutput.Size = new System.Drawing.Size(39, 13);
            this.lblOutput.TabIndex = 5;
            this.lblOutput.Text = "Output";
            // 
            // lblNFileType
            // 
            this.lblNFileType.BackColor = System.Drawing.Color.Black;
            this.lblNFileType.Location = new System.Drawing.Point(5, 154);
            this.lblNFileType.Name = "lblNFileType";
            this.lblNFileType.Size = new System.Drawing.Size(76, 21);
            this.lblNFileType.TabIndex = 3;
            this.lblNFileType.Text = "File Type";
            this.lblNFileType.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblVersion
            // 
            this.lblVersion.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblVersion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(169)))), ((int)(((byte)(169)))));
            this.lblVersion.Location = new System.Drawing.Point(365, 194);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(115, 13);
            this.lblVersion.TabIndex = 30;
            this.lblVersion.Text = "v. 1.0.0.0";
            this.lblVersion.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // chkForceCfr
            // 
            this.chkForceCfr.AutoSize = true;
            this.chkForceCfr.Location = new System.Drawing.Point(12, 194);
            this.chkForceCfr.Name = "chkForceCfr";
            this.chkForceCfr.Size = new System.Drawing.Size(144, 17);
            this.chkForceCfr.TabIndex = 8;
            this.chkForceCfr.Text = "Force constant framerate";
            this.chkForceCfr.UseVisualStyleBackColor = true;
            // 
            // Props
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(488, 268);
            this.Controls.Add(this.chkForceCfr);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grpAudioEncoding);
            this.Controls.Add(this.grpVideoEncoding);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.pnlMainBorder);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Props";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Local Recording";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmChannelProps_FormClosing);
            this.grpAudioEncoding.ResumeLayout(false);
            this.grpAudioEncoding.PerformLayout();
            this.grpVideoEncoding.ResumeLayout(false);
            this.grpVideoEncoding.PerformLayout();
            this.pnlNConfigure.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettings)).EndInit();
            this.pnlInformation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numSplitFilesAtValue)).EndInit();
            this.pnlMainBorder.ResumeLayout(false);
            this.pnlMainBorder.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
