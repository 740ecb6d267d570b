/*
 * A notice that the Java runtime is missing: one button opens the download page and closes, and
 * the other just closes.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace LocalStreaming
{
    /// <summary>
    /// Shown when the Java runtime that runs the local server is missing: offers the Java download
    /// page, or closes.
    /// </summary>
    public class JavaInstallForm : Form
    {
        const string JavaDownloadUrl = "https://www.java.com/download/";

        private Label lblMessage;
        private Button btnDownload;
        private Button btnClose;

        public JavaInstallForm()
        {
            InitializeComponent();
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            // Opens the page with the system's default handler, then closes the form.
            Process.Start(JavaDownloadUrl);
            Close();
        }

        private void InitializeComponent()
        {
            this.lblMessage = new System.Windows.Forms.Label();
            this.btnDownload = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(12, 12);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(360, 40);
            this.lblMessage.Text = "Local Streaming needs the Java Runtime Environment (version 1.5 or later). Get the Java installer now?";
            // 
            // btnDownload
            // 
            this.btnDownload.BackgroundImage = global::LocalStreaming.Properties.Resources.button_bg;
            this.btnDownload.Image = global::LocalStreaming.Properties.Resources.download;
            this.btnDownload.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDownload.Location = new System.Drawing.Point(176, 60);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(115, 27);
            this.btnDownload.Text = "Get Java";
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // btnClose
            // 
            this.btnClose.BackgroundImage = global::LocalStreaming.Properties.Resources.button_bg;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(297, 60);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 27);
            this.btnClose.Text = "Close";
            this.btnClose.Click += (s, e) => Close();
            // 
            // JavaInstallForm
            // 
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(384, 99);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnDownload);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "JavaInstallForm";
            this.Text = "Java Runtime Environment";
            this.ResumeLayout(false);
        }
    }
}
