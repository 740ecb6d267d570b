/*
 * Runs the Google sign-in dialog. The constructor builds the authorization address, adding the
 * email as a URL-escaped login hint, and puts it in the read-only box. When the dialog is first
 * shown, it tries to open that address in the browser. OK hands the trimmed pasted code to the
 * shared YouTubeClient. An accepted code and a refused one both close the dialog with OK, so the
 * caller must check Error to tell them apart.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using GoogleServicesAPI.YouTube;

namespace YouTubeLive
{
    /// <summary>
    /// Google sign-in: shows the authorization address (opened in the browser), where Google gives
    /// a code once the user allows access; OK hands the pasted code to the client. A refused code's
    /// message is in Error.
    /// </summary>
    public class oAuth2 : Form
    {
        private readonly string _authUri;
        private readonly YouTubeClient _client;
        private Label lblIntro;
        private TextBox txtAddress;
        private Label lblCode;
        private TextBox txtCode;
        private Button btnOK;
        private Button btnCancel;

        public oAuth2(string authUri, string clientId, string clientSecret, string email, YouTubeClient client)
        {
            _authUri = authUri + (string.IsNullOrEmpty(email) ? "" : "&login_hint=" + Uri.EscapeDataString(email));
            _client = client;
            InitializeComponent();
            txtAddress.Text = _authUri;
        }

        public string Error { get; private set; }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // A failed browser launch is ignored; the user can still copy the address from the
            // box.
            try { Process.Start(_authUri); }
            catch (Exception) { }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (_client.Authorize(txtCode.Text.Trim()))
            {
                DialogResult = DialogResult.OK;
                return;
            }
            // The client's last exception message is preferred; the fixed text covers a refusal
            // that left no exception.
            Error = _client.LastException != null ? _client.LastException.Message : "The code was not accepted.";
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.lblIntro = new System.Windows.Forms.Label();
            this.txtAddress = new System.Windows.Forms.TextBox();
            this.lblCode = new System.Windows.Forms.Label();
            this.txtCode = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblIntro
            // 
            this.lblIntro.Location = new System.Drawing.Point(12, 12);
            this.lblIntro.Name = "lblIntro";
            this.lblIntro.Size = new System.Drawing.Size(420, 30);
            this.lblIntro.Text = "Sign in to Google at this address and allow access; then paste the code Google shows below.";
            // 
            // txtAddress
            // 
            this.txtAddress.Location = new System.Drawing.Point(12, 45);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.ReadOnly = true;
            this.txtAddress.Size = new System.Drawing.Size(420, 20);
            // 
            // lblCode
            // 
            this.lblCode.Location = new System.Drawing.Point(12, 78);
            this.lblCode.Name = "lblCode";
            this.lblCode.Size = new System.Drawing.Size(60, 20);
            this.lblCode.Text = "Code:";
            // 
            // txtCode
            // 
            this.txtCode.Location = new System.Drawing.Point(72, 75);
            this.txtCode.Name = "txtCode";
            this.txtCode.Size = new System.Drawing.Size(360, 20);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(276, 108);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(357, 108);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "Cancel";
            // 
            // oAuth2
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(444, 143);
            this.Controls.Add(this.lblIntro);
            this.Controls.Add(this.txtAddress);
            this.Controls.Add(this.lblCode);
            this.Controls.Add(this.txtCode);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "oAuth2";
            this.Text = "Google sign-in";
            this.ResumeLayout(false);
        }
    }
}
