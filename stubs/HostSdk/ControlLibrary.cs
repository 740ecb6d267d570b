// Stand-in for the broadcaster's control library (QuameLix.ControlLibrary): plain WinForms controls
// with the members the add-ins use. Not the broadcaster's code.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace QuameLix.ControlLibrary
{
    public static class Utils
    {
        static float Dpi(bool x)
        {
            using (var g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
                return (x ? g.DpiX : g.DpiY) / 96f;
        }

        /// <summary>The screen's horizontal scale against 96 dpi.</summary>
        public static float DpiScaleX { get { return Dpi(true); } }

        /// <summary>The screen's vertical scale against 96 dpi.</summary>
        public static float DpiScaleY { get { return Dpi(false); } }

        public static void OpenLinkInBrowser(string url)
        {
            System.Diagnostics.Process.Start(url);
        }

        /// <summary>Escapes text for a query string, in pieces short enough for Uri.EscapeDataString.</summary>
        public static string SafeEscapeDataString(string text)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < (text ?? "").Length; i += 30000)
                sb.Append(Uri.EscapeDataString(text.Substring(i, Math.Min(30000, text.Length - i))));
            return sb.ToString();
        }

        /// <summary>The name=value pairs of a query string, unescaped where asked.</summary>
        public static System.Collections.Generic.Dictionary<string, string> SplitQueryString(string query, bool unescape)
        {
            var pairs = new System.Collections.Generic.Dictionary<string, string>();
            foreach (var pair in (query ?? "").TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = pair.Split(new[] { '=' }, 2);
                pairs[parts[0]] = parts.Length < 2 ? "" : unescape ? Uri.UnescapeDataString(parts[1].Replace('+', ' ')) : parts[1];
            }
            return pairs;
        }
    }

    /// <summary>A text box without a border.</summary>
    public class BorderlessTextField : UserControl
    {
        readonly TextBox _box = new TextBox { BorderStyle = BorderStyle.None, Dock = DockStyle.Fill };

        public BorderlessTextField()
        {
            Controls.Add(_box);
            Height = 20;
            _box.TextChanged += (s, e) => OnTextChanged(e);
        }

        [Browsable(true)]
        public override string Text { get { return _box.Text; } set { _box.Text = value; } }

        public bool ReadOnly { get { return _box.ReadOnly; } set { _box.ReadOnly = value; } }

        public char PasswordChar { get { return _box.PasswordChar; } set { _box.PasswordChar = value; } }

        /// <summary>Raises this field's Validating and Validated events, as leaving it does.</summary>
        public new bool Validate()
        {
            var e = new CancelEventArgs();
            OnValidating(e);
            if (!e.Cancel)
                OnValidated(EventArgs.Empty);
            return !e.Cancel;
        }
    }

    /// <summary>A combo box that asks before it drops down.</summary>
    public class ComboBoxEx2 : ComboBox
    {
        public delegate void BeforeDropdownEventHandler(object sender, CancelEventArgs e);

        public event BeforeDropdownEventHandler BeforeDropdown;

        public bool IsDroppedDown { set { DroppedDown = value; } }

        protected override void OnDropDown(EventArgs e)
        {
            var args = new CancelEventArgs();
            BeforeDropdown?.Invoke(this, args);
            if (args.Cancel)
                DroppedDown = false;
            else
                base.OnDropDown(e);
        }
    }

    /// <summary>A numeric box whose shown text a handler may rewrite.</summary>
    public class NumericUpDownEx : NumericUpDown
    {
        public class BeforeUpdateEditTextEventArgs : EventArgs
        {
            public BeforeUpdateEditTextEventArgs(decimal value, string text) { Value = value; NewText = text; }
            public decimal Value { get; private set; }
            public string NewText { get; set; }
        }

        public delegate void BeforeUpdateEditTextHandler(object sender, BeforeUpdateEditTextEventArgs e);

        public event BeforeUpdateEditTextHandler BeforeUpdateEditText;

        bool _updating;

        protected override void UpdateEditText()
        {
            if (_updating)
                return;
            base.UpdateEditText();
            if (BeforeUpdateEditText == null)
                return;
            var e = new BeforeUpdateEditTextEventArgs(Value, Text);
            BeforeUpdateEditText(this, e);
            _updating = true;
            try
            {
                ChangingText = true;
                Text = e.NewText;
                UserEdit = false;
            }
            finally
            {
                _updating = false;
            }
        }
    }

    /// <summary>A numeric box with a second, soft minimum that typed values are raised to when AutoInput is on.</summary>
    public class NumericUpDownEx2 : NumericUpDownEx
    {
        public decimal Minimum2 { get; set; }

        public bool AutoInput { get; set; }

        protected override void ValidateEditText()
        {
            base.ValidateEditText();
            if (AutoInput && Value > Minimum && Value < Minimum2)
                Value = Minimum2;
        }
    }

    /// <summary>
    /// The advanced video encoding dialog: quality, preset, buffer, keyframe interval, output size,
    /// strict CBR and extra encoder parameters. The caller sets the string fields, shows it, and
    /// reads the fields back once it closes; the defaults button loads the d_ fields.
    /// </summary>
    public class VideoEncodingConfig : Form
    {
        public string codec = "0", quality = "", preset = "", buffer = "", keyint = "", param = "", mode = "VBR";
        public string d_buffer = "", d_preset = "", d_quality = "", d_keyint = "";
        public bool cbr;
        /// <summary>While false the dialog stays open.</summary>
        public bool allowClose = true;
        public Action AfterPositionElements;
        public Action<bool> AfterInitFields;

        public Panel panel1, panel2, pnlDefault;
        public ComboBox cboQuality, cboPreset;
        public ComboBoxEx2 cboResolution;
        public NumericUpDown numBuffer, numBuffer2, numKeyInt;
        public CheckBox chkCBR;
        public TextBox txtExtra;
        public Label lblQuality, lblPreset2, lblBufferSize, lblKeyInt, lblResolution, lblExtra;
        public PictureBox pbExtra;
        readonly Button btnDefault, btnClose;

        public VideoEncodingConfig()
        {
            T Add<T>(Control parent, string name, int y, string text = null) where T : Control, new()
            {
                var c = new T { Name = name, Location = new System.Drawing.Point(text == null ? 120 : 2, y), Size = new System.Drawing.Size(text == null ? 112 : 115, 20) };
                if (text != null) c.Text = text;
                parent.Controls.Add(c);
                return c;
            }
            SuspendLayout();
            ClientSize = new System.Drawing.Size(256, 311);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.Manual;
            Text = "Video encoding";
            // The broadcaster's dark dialog, on which the add-ins' own labels are white.
            BackColor = System.Drawing.Color.FromArgb(34, 34, 34);
            ForeColor = System.Drawing.Color.White;
            panel1 = Add<Panel>(this, "panel1", 0);
            panel1.Location = new System.Drawing.Point(3, 3);
            panel1.Size = new System.Drawing.Size(250, 305);
            panel2 = Add<Panel>(panel1, "panel2", 0);
            panel2.Location = new System.Drawing.Point(5, 5);
            panel2.Size = new System.Drawing.Size(240, 260);
            lblQuality = Add<Label>(panel2, "lblQuality", 4, "Quality:");
            cboQuality = Add<ComboBox>(panel2, "cboQuality", 2);
            cboQuality.Items.Add("Not set");
            for (int q = 1; q <= 30; q++) cboQuality.Items.Add(q.ToString());
            lblPreset2 = Add<Label>(panel2, "lblPreset2", 30, "Preset:");
            cboPreset = Add<ComboBox>(panel2, "cboPreset", 28);
            lblKeyInt = Add<Label>(panel2, "lblKeyInt", 56, "Keyframe interval:");
            numKeyInt = Add<NumericUpDown>(panel2, "numKeyInt", 54);
            numKeyInt.DecimalPlaces = 1;
            numKeyInt.Maximum = 60;
            lblBufferSize = Add<Label>(panel2, "lblBufferSize", 82, "Buffer (k):");
            numBuffer = Add<NumericUpDown>(panel2, "numBuffer", 80);
            numBuffer.Maximum = 100000;
            numBuffer2 = Add<NumericUpDown>(panel2, "numBuffer2", 80);
            numBuffer2.Maximum = 100000;
            numBuffer2.Visible = false;
            // The row under the last setting is left for an add-in's own setting.
            chkCBR = Add<CheckBox>(panel2, "chkCBR", 134, "Strict CBR");
            lblResolution = Add<Label>(panel2, "lblResolution", 160, "Output size:");
            cboResolution = Add<ComboBoxEx2>(panel2, "cboResolution", 177);
            cboResolution.Left = 4;
            cboResolution.Width = 228;
            cboResolution.DropDownStyle = ComboBoxStyle.DropDownList;
            lblExtra = Add<Label>(panel2, "lblExtra", 210, "Extra parameters:");
            pbExtra = Add<PictureBox>(panel2, "pbExtra", 210);
            pbExtra.Size = new System.Drawing.Size(16, 16);
            txtExtra = Add<TextBox>(panel2, "txtExtra", 226);
            txtExtra.Left = 4;
            txtExtra.Width = 228;
            // Sized to their captions, the labels stay clear of the boxes under them.
            lblResolution.AutoSize = lblExtra.AutoSize = true;
            pnlDefault = Add<Panel>(panel1, "pnlDefault", 270);
            pnlDefault.Location = new System.Drawing.Point(5, 270);
            pnlDefault.Size = new System.Drawing.Size(240, 30);
            btnDefault = Add<Button>(pnlDefault, "btnDefault", 3, "Defaults");
            btnDefault.Click += (s, e) => InitFields(true);
            btnClose = Add<Button>(pnlDefault, "btnClose", 3, "Close");
            btnClose.Left = 125;
            btnDefault.Height = btnClose.Height = 24;
            btnClose.Click += (s, e) => Close();
            AcceptButton = btnClose;
            ResumeLayout(false);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            InitFields(false);
            PositionElements();
        }

        static decimal Parse(string text)
        {
            decimal value;
            return decimal.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        void InitFields(bool reset)
        {
            OnBeforeInitFields(reset);
            cboQuality.Text = reset ? d_quality : quality;
            cboPreset.Text = reset ? d_preset : preset;
            numBuffer.Value = Math.Min(numBuffer.Maximum, Parse(reset ? d_buffer : buffer));
            numKeyInt.Value = Math.Min(numKeyInt.Maximum, Parse(reset ? d_keyint : keyint));
            chkCBR.Checked = !reset && cbr;
            if (!reset || !txtExtra.ReadOnly)
                txtExtra.Text = reset ? "" : param;
            if (AfterInitFields != null) AfterInitFields(reset);
        }

        protected virtual void OnBeforeInitFields(bool reset)
        {
        }

        /// <summary>
        /// A hardware codec ("1") has no quality or preset, and its buffer comes first; strict CBR
        /// applies in CBR mode only. The buttons go under the settings, and the dialog fits them.
        /// </summary>
        void PositionElements()
        {
            lblQuality.Visible = cboQuality.Visible = lblPreset2.Visible = cboPreset.Visible = codec == "0";
            if (codec != "0")
            {
                lblBufferSize.Top = 4;
                numBuffer.Top = numBuffer2.Top = 2;
                lblKeyInt.Top = 30;
                numKeyInt.Top = 28;
            }
            chkCBR.Visible = string.Equals(mode, "CBR", StringComparison.OrdinalIgnoreCase);
            OnAfterPositionElements();
            if (AfterPositionElements != null) AfterPositionElements();
            pnlDefault.Top = panel2.Bottom + 2;
            panel1.Height = pnlDefault.Bottom + 2;
            ClientSize = new System.Drawing.Size(ClientSize.Width, panel1.Bottom + 3);
        }

        protected virtual void OnAfterPositionElements()
        {
        }

        /// <summary>Closing hands the fields back, unless closing is held off.</summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!allowClose)
            {
                e.Cancel = true;
                return;
            }
            quality = cboQuality.Text;
            preset = cboPreset.Text;
            buffer = numBuffer.Value.ToString("0");
            keyint = numKeyInt.Value > 0 ? numKeyInt.Value.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) : "default";
            cbr = chkCBR.Checked;
            param = txtExtra.Text;
            base.OnFormClosing(e);
        }
    }
}

namespace QuameLix.ControlLibrary
{
    /// <summary>A page's overlay in the embedded browser.</summary>
    public class Overlay
    {
    }

    /// <summary>
    /// Stand-in for the broadcaster's embedded browser control. It has no engine: loading a page
    /// ends at once (OnLoadEnd), and the callbacks the control sends to the page are kept in
    /// Callbacks instead of running in it.
    /// </summary>
    public class CefControl : UserControl
    {
        public readonly System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> Callbacks = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>();

        /// <summary>Called for each call from the page, after ProcessJSCall.</summary>
        protected Action<string, string, string> OnProcessJSCall;

        public bool Transparent { get; set; }

        public string Url { get; private set; }

        public void LoadUrl(string url)
        {
            Url = url;
            OnLoadEnd(new Overlay(), url);
        }

        protected virtual void OnLoadEnd(Overlay overlay, string url)
        {
        }

        /// <summary>A call from the page into the control.</summary>
        public object ExecuteExternal(string function, params object[] args)
        {
            return OnExecuteExternal2(function, args);
        }

        protected virtual object OnExecuteExternal2(string function, object[] args)
        {
            return null;
        }

        protected virtual void ProcessJSCall(string methodName, string callback, string param)
        {
        }

        protected void ProcessJSCallback(string callback, string param)
        {
            Callbacks.Add(new System.Collections.Generic.KeyValuePair<string, string>(callback, param));
        }

        protected void CefResize(int width, int height)
        {
            Size = new System.Drawing.Size(width, height);
        }
    }
}
