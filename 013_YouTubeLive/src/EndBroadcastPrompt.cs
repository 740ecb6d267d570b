/*
 * Yes and No carry their DialogResult, so ShowDialog returns the choice directly; Enter picks Yes
 * and Escape picks No.
 */
using System.Windows.Forms;

namespace YouTubeLive
{
    /// <summary>Asked after a broadcast stops: Yes completes the YouTube event, No leaves it open.</summary>
    public class EndBroadcastPrompt : Form
    {
        private Label lblMessage;
        private Button btnYes;
        private Button btnNo;

        public EndBroadcastPrompt()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblMessage = new System.Windows.Forms.Label();
            this.btnYes = new System.Windows.Forms.Button();
            this.btnNo = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(12, 12);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(300, 40);
            this.lblMessage.Text = "The broadcast has stopped. End the YouTube event now?";
            // 
            // btnYes
            // 
            this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnYes.Location = new System.Drawing.Point(156, 60);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(75, 23);
            this.btnYes.Text = "Yes";
            // 
            // btnNo
            // 
            this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnNo.Location = new System.Drawing.Point(237, 60);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(75, 23);
            this.btnNo.Text = "No";
            // 
            // EndBroadcastPrompt
            // 
            this.AcceptButton = this.btnYes;
            this.CancelButton = this.btnNo;
            this.ClientSize = new System.Drawing.Size(324, 95);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.btnNo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "EndBroadcastPrompt";
            this.Text = "YouTube Live";
            this.ResumeLayout(false);
        }
    }
}
