/*
 * Extends the shared encoding dialog with a "Flash Buffer (secs)" field. The public bufferTime
 * string is loaded into the control when fields initialise and is written back when the form
 * closes. After layout, the field is placed below numBuffer or numKeyInt depending on the codec.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using QuameLix.ControlLibrary;

namespace LivestreamAddin
{
    public class VideoEncodingConfig : QuameLix.ControlLibrary.VideoEncodingConfig
    {
        private IContainer components = null;
        public string bufferTime;

        public VideoEncodingConfig()
        {
            InitializeComponent();
        }

        protected override void OnBeforeInitFields(bool reset)
        {
            base.OnBeforeInitFields(reset);

            decimal val;
            // Reset forces 0. A null or unparsable bufferTime leaves the control's current value
            // unchanged.
            if (reset)
            {
                numBufferTime.Value = 0;
            }
            else if (decimal.TryParse(bufferTime, out val))
            {
                numBufferTime.Value = val;
            }
        }

        protected override void OnAfterPositionElements()
        {
            base.OnAfterPositionElements();
            // Codec "0" anchors the field below numBuffer; any other codec anchors it below
            // numKeyInt.
            int y = codec == "0" ? numBuffer.Bottom : numKeyInt.Bottom;
            // The offsets are DPI-scaled, and the label sits two unscaled pixels lower than the
            // box.
            lblBufferTime.Top = y + (int)(8 * Utils.DpiScaleY);
            numBufferTime.Top = y + (int)(6 * Utils.DpiScaleY);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // Saved as text so that OnBeforeInitFields can parse it back on the next open.
            bufferTime = numBufferTime.Value.ToString();
        }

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
            this.numBufferTime = new System.Windows.Forms.NumericUpDown();
            this.lblBufferTime = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numBuffer)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numKeyInt)).BeginInit();
            this.pnlDefault.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbExtra)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBufferTime)).BeginInit();
            this.SuspendLayout();
            // 
            // cboResolution
            // 
            this.cboResolution.Location = new System.Drawing.Point(4, 177);
            this.cboResolution.TabIndex = 12;
            // 
            // panel1
            // 
            this.panel1.Size = new System.Drawing.Size(250, 305);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.numBufferTime);
            this.panel2.Controls.Add(this.lblBufferTime);
            this.panel2.Size = new System.Drawing.Size(240, 280);
            this.panel2.Controls.SetChildIndex(this.cboResolution, 0);
            this.panel2.Controls.SetChildIndex(this.pbExtra, 0);
            this.panel2.Controls.SetChildIndex(this.txtExtra, 0);
            this.panel2.Controls.SetChildIndex(this.lblExtra, 0);
            this.panel2.Controls.SetChildIndex(this.lblResolution, 0);
            this.panel2.Controls.SetChildIndex(this.chkCBR, 0);
            this.panel2.Controls.SetChildIndex(this.lblQuality, 0);
            this.panel2.Controls.SetChildIndex(this.lblKeyInt, 0);
            this.panel2.Controls.SetChildIndex(this.lblPreset2, 0);
            this.panel2.Controls.SetChildIndex(this.lblBufferSize, 0);
            this.panel2.Controls.SetChildIndex(this.cboQuality, 0);
            this.panel2.Controls.SetChildIndex(this.cboPreset, 0);
            this.panel2.Controls.SetChildIndex(this.numKeyInt, 0);
            this.panel2.Controls.SetChildIndex(this.numBuffer, 0);
            this.panel2.Controls.SetChildIndex(this.lblBufferTime, 0);
            this.panel2.Controls.SetChildIndex(this.numBufferTime, 0);
            // 
            // lblExtra
            // 
            this.lblExtra.Location = new System.Drawing.Point(2, 210);
            this.lblExtra.TabIndex = 13;
            // 
            // txtExtra
            // 
            this.txtExtra.Location = new System.Drawing.Point(4, 226);
            this.txtExtra.TabIndex = 14;
            // 
            // pbExtra
            // 
            this.pbExtra.Location = new System.Drawing.Point(137, 210);
            // 
            // lblResolution
            // 
            this.lblResolution.Location = new System.Drawing.Point(3, 160);
            this.lblResolution.TabIndex = 11;
            // 
            // numBufferTime
            // 
            this.numBufferTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numBufferTime.DecimalPlaces = 1;
            this.numBufferTime.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numBufferTime.Location = new System.Drawing.Point(150, 132);
            this.numBufferTime.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.numBufferTime.Name = "numBufferTime";
            this.numBufferTime.Size = new System.Drawing.Size(82, 20);
            this.numBufferTime.TabIndex = 10;
            // 
            // lblBufferTime
            // 
            this.lblBufferTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBufferTime.AutoSize = true;
            this.lblBufferTime.ForeColor = System.Drawing.Color.White;
            this.lblBufferTime.Location = new System.Drawing.Point(2, 134);
            this.lblBufferTime.Name = "lblBufferTime";
            this.lblBufferTime.Size = new System.Drawing.Size(97, 13);
            this.lblBufferTime.TabIndex = 9;
            this.lblBufferTime.Text = "Flash Buffer (secs):";
            // 
            // VideoEncodingConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(256, 311);
            this.Name = "VideoEncodingConfig";
            this.Text = "VideoCodecConfig";
            ((System.ComponentModel.ISupportInitialize)(this.numBuffer)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numKeyInt)).EndInit();
            this.pnlDefault.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbExtra)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBufferTime)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.NumericUpDown numBufferTime;
        private System.Windows.Forms.Label lblBufferTime;
    }
}
