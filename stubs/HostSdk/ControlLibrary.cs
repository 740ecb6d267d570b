// Stand-in for the broadcaster's control library (QuameLix.ControlLibrary): plain WinForms controls
// with the members the add-ins use. Not the broadcaster's code.
using System.ComponentModel;
using System.Windows.Forms;

namespace QuameLix.ControlLibrary
{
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
                OnValidated(System.EventArgs.Empty);
            return !e.Cancel;
        }
    }

    /// <summary>A combo box that asks before it drops down.</summary>
    public class ComboBoxEx2 : ComboBox
    {
        public delegate void BeforeDropdownEventHandler(object sender, CancelEventArgs e);

        public event BeforeDropdownEventHandler BeforeDropdown;

        public bool IsDroppedDown { set { DroppedDown = value; } }

        protected override void OnDropDown(System.EventArgs e)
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
        public class BeforeUpdateEditTextEventArgs : System.EventArgs
        {
            public BeforeUpdateEditTextEventArgs(decimal value, string text) { Value = value; NewText = text; }
            public decimal Value { get; private set; }
            public string NewText { get; set; }
        }

        public delegate void BeforeUpdateEditTextHandler(object sender, BeforeUpdateEditTextEventArgs e);

        public event BeforeUpdateEditTextHandler BeforeUpdateEditText;

        protected override void UpdateEditText()
        {
            base.UpdateEditText();
            if (BeforeUpdateEditText == null)
                return;
            var e = new BeforeUpdateEditTextEventArgs(Value, Text);
            BeforeUpdateEditText(this, e);
            Text = e.NewText;
        }
    }

    public class NumericUpDownEx2 : NumericUpDownEx
    {
    }
}
