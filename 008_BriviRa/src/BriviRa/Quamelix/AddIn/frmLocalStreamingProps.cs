/*
 * A settings dialog for a channel whose only setting is its name. On OK the name is trimmed and
 * the channel is tagged with this service's name. The auth object is built once, on first use.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BriviRa.Quamelix.AddinFramework;
using QuameLix.ControlLibrary;

namespace BriviRa.Quamelix.AddIn
{
    /// <summary>
    /// Settings dialog of a local streaming channel. The address comes from the local server that
    /// OAuthLocalStreaming starts at broadcast time, so the channel has only its name.
    /// </summary>
    public class frmLocalStreamingProps : ChannelProps
    {
        public static Guid ServiceId = new Guid("8C1E5F0A-3B7D-4E62-9A41-5D2F6B8C7E13");
        public static string ServiceName = "LocalStreaming";
        public static string MenuName = "Local Streaming";
        public static Bitmap ServiceIcon = LocalStreaming.Properties.Resources._16x16_LocalStreaming;

        private IAuth oAuth;
        private PictureBox pictureBox1;
        private Label lblName;
        private BorderlessTextField txtName;
        private Button btnOK;
        private Button btnCancel;

        internal override IAuth OAuth
        {
            // Created on first read and reused after that.
            get { return oAuth ?? (oAuth = new OAuthLocalStreaming()); }
        }

        public frmLocalStreamingProps()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (Channel == null)
                Channel = ChannelDefaults2.Clone();
            // An unnamed channel shows the menu name.
            txtName.Text = string.IsNullOrEmpty(Channel.Name) ? MenuName : Channel.Name;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Channel.Name = txtName.Text.Trim();
            // Tags the channel with this service, whatever it held before.
            Channel.ServiceName = ServiceName;
            // Setting DialogResult closes the modal form with OK.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new QuameLix.ControlLibrary.BorderlessTextField();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::LocalStreaming.Properties.Resources.icon_localstream;
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(48, 48);
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(70, 15);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(60, 20);
            this.lblName.Text = "Name";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(130, 12);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(240, 20);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(214, 70);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(295, 70);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "Cancel";
            // 
            // frmLocalStreamingProps
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 105);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frmLocalStreamingProps";
            this.Text = "Local Streaming Properties";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
