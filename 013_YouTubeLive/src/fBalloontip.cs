using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace YouTubeLive
{
    /// <summary>
    /// The resolution help balloon: a borderless window hosting cBalloonTip, whose page shows
    /// YouTube's resolution table for the service, the stage size and the audio rate.
    /// </summary>
    public class fBalloontip : Form
    {
        private readonly cBalloonTip balloon;

        public fBalloontip(string serviceName, string resJson, int audioKbps, bool is720plusCapable)
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            ClientSize = new Size(320, 240);
            balloon = new cBalloonTip { Dock = DockStyle.Fill };
            Controls.Add(balloon);
            balloon.Init(serviceName, resJson, audioKbps, is720plusCapable);
            balloon.LoadUrl(new Uri(Path.Combine(Path.GetDirectoryName(new Uri(GetType().Assembly.CodeBase).LocalPath), "balloon-resolutions.html")).AbsoluteUri);
        }

        /// <summary>The page's browser control.</summary>
        public cBalloonTip Balloon { get { return balloon; } }
    }
}
