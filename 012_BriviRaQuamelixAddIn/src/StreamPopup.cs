/*
 * Shows the ingest servers of a broadcast start alongside the ping results of the best-location
 * test, then hands the user's choice back. Test callbacks store the new state in fields and queue
 * Fill on the form's thread. Fill rebuilds the whole list from those fields each time, and OnLoad
 * runs it once to pick up state that arrived before the window handle existed. Confirm writes the
 * selected server into the start arguments on OK and reports the result through OnConfirm.
 */
using System;
using System.Windows.Forms;
using BriviRa.Quamelix.AddinFramework;

namespace BriviRa.Quamelix.AddIn
{
    /// <summary>
    /// The ingest popup of a broadcast start: lists the ingest servers with their ping results as
    /// the best-location test runs, and lets the user confirm the chosen one or cancel the start.
    /// </summary>
    public class StreamPopup : Form
    {
        /// <summary>
        /// Called with the button's result and the start arguments, which carry the chosen ingest
        /// only after OK with a row selected.
        /// </summary>
        public Action<DialogResult, StartStreamArgs> OnConfirm;

        private StartStreamArgs _args;
        private string _autoIngest;
        private Label lblPage;
        private ListView lvIngests;
        private Button btnOK;
        private Button btnCancel;

        public StreamPopup(string url, ChannelProps parent)
        {
            InitializeComponent();
            if (parent != null)
                Text = parent.Text;
        }

        private string _current;
        private string[][] _pingTable;
        private bool _finished;

        // The best-location test calls the methods below from its own thread: they keep what they
        // are told, and the popup shows it on its own thread.

        public void Init(StartStreamArgs args)
        {
            _args = args;
            ShowState();
        }

        /// <summary>Marks the ingest being tested.</summary>
        public void SetCurrentIngest(StartStreamArgs args)
        {
            _current = args.AutoIngestName;
            ShowState();
        }

        /// <summary>Selects the ingest the test chose.</summary>
        public void SetAutoIngest(string name)
        {
            _autoIngest = name;
            ShowState();
        }

        /// <summary>Shows each ingest's ping results; once the test is finished the chosen one can be confirmed.</summary>
        public void SetIngests(string[][] pingTable, bool finished, string autoName)
        {
            _pingTable = pingTable;
            _finished = finished;
            if (finished)
                _autoIngest = autoName;
            ShowState();
        }

        void ShowState()
        {
            // Before the handle exists BeginInvoke cannot be used, so the update is skipped here
            // and the Fill run by OnLoad picks up the stored state instead.
            if (IsHandleCreated && !IsDisposed)
                BeginInvoke(new Action(Fill));
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Fill();
        }

        void Fill()
        {
            if (IsDisposed || _args == null)
                return;
            lvIngests.BeginUpdate();
            lvIngests.Items.Clear();
            foreach (var ingest in _args.Ingests ?? new System.Collections.Generic.Dictionary<string, string>())
            {
                // Each ingest is a name-to-URL pair: the name fills the first column and the URL
                // rides in Tag for Confirm. A ping row matches by its first cell and the rest is
                // joined with spaces, so a row of "Paris", "31", "29" shows as "31 29".
                var item = new ListViewItem(new[] { ingest.Key, "" }) { Tag = ingest.Value };
                if (_pingTable != null)
                    foreach (var row in _pingTable)
                        if (row[0] == ingest.Key)
                            item.SubItems[1].Text = string.Join(" ", row, 1, row.Length - 1);
                if (ingest.Key == _current)
                    item.Font = new System.Drawing.Font(lvIngests.Font, System.Drawing.FontStyle.Bold);
                // Items are rebuilt on every update, so a row the user picked by hand stays
                // selected only until the next update, after which the selection follows
                // _autoIngest again.
                item.Selected = ingest.Key == _autoIngest;
                lvIngests.Items.Add(item);
            }
            lvIngests.EndUpdate();
            // OK stays disabled until SetIngests reports that the test has finished.
            btnOK.Enabled = _finished;
        }

        private void Confirm(DialogResult result)
        {
            var chosen = lvIngests.SelectedItems.Count > 0 ? lvIngests.SelectedItems[0] : null;
            if (result == DialogResult.OK && chosen != null && _args != null)
            {
                _args.AutoIngestName = chosen.Text;
                _args.AutoIngestUrl = (string)chosen.Tag;
            }
            if (OnConfirm != null)
                OnConfirm(result, _args);
            // Setting DialogResult closes the popup when it is shown modally, after OnConfirm has
            // already run.
            DialogResult = result;
        }

        private void InitializeComponent()
        {
            this.lblPage = new System.Windows.Forms.Label();
            this.lvIngests = new System.Windows.Forms.ListView();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblPage
            // 
            this.lblPage.Location = new System.Drawing.Point(12, 9);
            this.lblPage.Name = "lblPage";
            this.lblPage.Size = new System.Drawing.Size(360, 18);
            // 
            // lvIngests
            // 
            this.lvIngests.Columns.Add("Server", 200);
            this.lvIngests.Columns.Add("Ping", 150);
            this.lvIngests.FullRowSelect = true;
            this.lvIngests.HideSelection = false;
            this.lvIngests.Location = new System.Drawing.Point(12, 30);
            this.lvIngests.MultiSelect = false;
            this.lvIngests.Name = "lvIngests";
            this.lvIngests.Size = new System.Drawing.Size(360, 180);
            this.lvIngests.View = System.Windows.Forms.View.Details;
            // 
            // btnOK
            // 
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(216, 220);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Click += (s, e) => Confirm(DialogResult.OK);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(297, 220);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += (s, e) => Confirm(DialogResult.Cancel);
            // 
            // StreamPopup
            // 
            this.AcceptButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(384, 255);
            this.Controls.Add(this.lblPage);
            this.Controls.Add(this.lvIngests);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "StreamPopup";
            this.Text = "Ingest server";
            this.ResumeLayout(false);
        }
    }
}
