/*
 * Hosts an embedded web page as a transparent balloon tip and exchanges messages with it. Init
 * stores the service description, the current resolution, the audio bitrate and the 720p-plus
 * flag. Init must run before the page finishes loading, because OnLoadEnd pushes these values to
 * the page along with a JSON table of resolutions. Calls from the page arrive in
 * OnExecuteExternal2, which splits them into method, callback and parameters. They are then passed
 * to ProcessJSCall and to any OnProcessJSCall subscriber; a dialog-resized call resizes the
 * control to the size the page asks for.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using QuameLix.ControlLibrary;

namespace YouTubeLive
{
    public class cBalloonTip : CefControl
    {
        private string _serviceDesc;
        private string _curResJson;
        private int _curAudioRate;
        private bool _is720plusCapable;

        public cBalloonTip()
        {
            InitializeComponent();
            Transparent = true;
        }

        protected override void OnLoadEnd(Overlay o, string url)
        {
            base.OnLoadEnd(o, url);

            // Each row holds the label height, the frame width and height, then the bitrate, the
            // maximum bitrate and the minimum bitrate, in the order the format string uses them.
            var allRes = new[] {new[] { 240, 426, 240, 400, 700, 300 }, 
                                new[] { 360, 640, 360, 750, 1000, 400 }, 
                                new[] { 480, 854, 480, 1000, 2000, 500 }, 
                                new[] { 720, 1280, 720, 2500, 4000, 1500 }, 
                                new[] { 1080, 1920, 1080, 4500, 6000, 3000 }};

            var sb = new StringBuilder();
            foreach (int[] res in allRes)
            {
                // The audio rate is subtracted from all three bitrates. With an audio rate of 128,
                // the 720p row sends 2372, 3872 and 1372. The array is rebuilt on every load, so
                // the subtraction does not build up across reloads.
                res[3] -= _curAudioRate;
                res[4] -= _curAudioRate;
                res[5] -= _curAudioRate;
                // Every entry starts with a comma, and only the 1080p entry gets "skull" set to
                // true.
                sb.AppendFormat(",\"{0}p\" : {{ \"size\" : \"{1} x {2}\", \"bitrate\" : \"{3}\", \"maxbitrate\" : \"{4}\", \"minbitrate\" : \"{5}\", \"skull\" : {6} }}",
                    res[0], res[1], res[2], res[3], res[4], res[5], res[0] == 1080 ? "true" : "false");
            }


            // This overwrites the leading comma of the first entry with the opening brace, so
            // ",\"240p\"…" becomes "{\"240p\"…". It depends on the table having at least one row.
            sb[0] = '{';
            sb.Append('}');

            var resJson = sb.ToString();                                    
            this.ProcessJSCallback("set-resolutions", "resolutions=" + Utils.SafeEscapeDataString(resJson));
            this.ProcessJSCallback("set-resolution", "resolution=" + Utils.SafeEscapeDataString(_curResJson) + "&is720pluscapable=" + (_is720plusCapable ? "true" : "false"));
            this.ProcessJSCallback("set-service", "service=" + Utils.SafeEscapeDataString(_serviceDesc));
        }

        /// <summary>
        /// The stored values are read only in OnLoadEnd.
        /// </summary>
        public void Init(string serviceDesc, string curResJson, int curAudioRate, bool is720plusCapable)
        {
            _serviceDesc = serviceDesc;
            _curResJson = curResJson;
            _curAudioRate = curAudioRate;
            _is720plusCapable = is720plusCapable;
        }

        protected override object OnExecuteExternal2(string functionName, object[] args)
        {
            StringBuilder sb = new StringBuilder();
            if (args != null && args.Length > 0)
            {
                foreach (var arg in args) { sb.AppendFormat(",{0}", arg); }
            }

            // The arguments are joined with commas and the first comma is dropped. Null or empty
            // args give an empty string.
            var argstr = sb.Length > 0 ? sb.ToString().Substring(1) : "";

            string methodName, callback, param;
            methodName = callback = param = null;
            if (functionName == "js_to_c")
            {
                // The split makes at most three parts, so any commas stay inside the parameter.
                // For example, "dialog-resized,cb,height=300,width=400" gives the method
                // "dialog-resized", the callback "cb" and the parameter "height=300,width=400".
                var parts = argstr.Split(new[] { ',' }, 3);
                if (parts.Length > 0)
                {
                    methodName = parts[0];
                    callback = parts.Length > 1 ? parts[1] : "";
                    param = parts.Length > 2 ? parts[2] : "";
                }
            }
            else
            {
                //registered or unknown function, assume it's a call from the page
                methodName = functionName;
                callback = "";
                param = argstr;
            }

            // Calls with no method name are ignored. Otherwise the built-in handling runs before
            // the event is raised.
            if (!string.IsNullOrEmpty(methodName))
            {
                ProcessJSCall(methodName, callback, param);
                if (OnProcessJSCall != null) OnProcessJSCall(methodName, callback, param);
            }

            // The page always gets null back.
            return null;
        }

        protected override void ProcessJSCall(string methodName, string callback, string param)
        {
            base.ProcessJSCall(methodName, callback, param);

            if (Regex.IsMatch(methodName, "^dialog\\-resized$"))
            {
                var args = Utils.SplitQueryString(param, true);
                if (args.ContainsKey("height") || args.ContainsKey("width"))
                {
                    int height;
                    // A height that is missing, unparsable or equal to the current one keeps the
                    // current Height. The width is handled the same way below.
                    if (!int.TryParse(args.ContainsKey("height") ? args["height"] : null, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out height) || Height == height) { height = Height; }
                    int width;
                    if (!int.TryParse(args.ContainsKey("width") ? args["width"] : null, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out width) || Width == width) { width = Width; }

                    var newSize = new Size(width, height);
                    // The control is resized only when the size changes. The browser is then told
                    // the same width and height, so the two stay in step.
                    if (Size != newSize)
                    {
                        this.ClientSize = newSize;
                        CefResize(width, height);
                    }
                }
            }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // cBalloonTip
            // 
            this.BackColor = System.Drawing.Color.FromArgb(61, 61, 61);
            this.Name = "cBalloonTip";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
