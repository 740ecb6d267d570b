using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BriviRa.Quamelix.AddinFramework;
using Services;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AddIns.Tests
{
    /// <summary>The services stand-in, started once in this process, with the add-ins' requests routed to it.</summary>
    public static class Stand
    {
        public static readonly ServiceServer Server = Start();

        static ServiceServer Start()
        {
            var server = ServiceServer.StartOnFreePort();
            ServiceRoute.Register(server.BaseUrl);
            return server;
        }

        /// <summary>Runs the action with the service hosts routed to a port where nothing listens.</summary>
        public static void Unreachable(Action action)
        {
            ServiceRoute.Register("http://127.0.0.1:1/");
            try { action(); }
            finally { ServiceRoute.Register(Server.BaseUrl); }
        }
    }

    /// <summary>Drives WinForms from a test: message boxes shown meanwhile are closed and their texts kept.</summary>
    public static class Ui
    {
        /// <summary>A control by its name, else by the name of the form's field that holds it.</summary>
        public static T Find<T>(Control form, string name) where T : Control
        {
            var found = form.Controls.Find(name, true);
            if (found.Length == 1)
                return (T)found[0];
            for (var type = form.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return (T)field.GetValue(form);
            }
            throw new ArgumentException("No control " + name);
        }

        /// <summary>
        /// The one UI thread of the test run, as a program has one: WinForms under Mono binds its
        /// synchronization context to the first UI thread.
        /// </summary>
        static readonly Control UiThread = StartUiThread();

        static Control StartUiThread()
        {
            Control control = null;
            var ready = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                control = new Control();
                control.CreateControl();
                ready.Set();
                Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            return control;
        }

        /// <summary>
        /// Runs the action on the UI thread and returns the texts of the message boxes it showed;
        /// each other modal dialog it opens is handed once to onDialog.
        /// </summary>
        public static List<string> Run(Action action, Action<Form> onDialog = null, DialogResult answer = DialogResult.OK)
        {
            var boxes = new List<string>();
            var seen = new HashSet<Form>();
            var shown = new HashSet<Form>();
            Exception error = null;
            var done = new ManualResetEvent(false);
            UiThread.BeginInvoke(new Action(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    var open = OpenForms();
                    foreach (var box in open.Where(f => f.GetType().Name == "MessageBoxForm"))
                    {
                        if (seen.Add(box))
                            boxes.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                        box.DialogResult = answer;
                    }
                    // A dialog is handed on at the tick after it shows: Mono's windows of a dialog just shown may not be ready.
                    foreach (var dialog in open.Where(f => f.Modal && f.Visible && !(f is ChannelProps) && f.GetType().Name != "MessageBoxForm" && !shown.Add(f) && seen.Add(f)).ToList())
                    {
                        try
                        {
                            if (onDialog != null) onDialog(dialog); else dialog.Close();
                        }
                        catch (Exception ex)
                        {
                            error = error ?? ex;
                            dialog.Close();
                        }
                    }
                };
                timer.Start();
                try { action(); }
                catch (Exception ex) { error = ex; }
                finally { timer.Dispose(); done.Set(); }
            }));
            if (!done.WaitOne(TimeSpan.FromSeconds(60)))
                throw new TimeoutException("The UI did not finish.");
            if (error != null)
                throw new Exception("UI action failed", error);
            return boxes;
        }

        /// <summary>The open forms. A dialog that another thread opens or closes meanwhile changes the list, which is then read again.</summary>
        public static List<Form> OpenForms()
        {
            while (true)
            {
                try { return Application.OpenForms.Cast<Form>().ToList(); }
                catch (InvalidOperationException) { }
            }
        }

        /// <summary>The example host's start path for one service; onShown fills the form and presses a button.</summary>
        public static string RunHost(string service, AddinHost host, Action<ChannelProps> onShown, out Channel channel, List<string> boxes = null, Action<Form> onDialog = null)
        {
            var output = new StringWriter();
            Channel saved = null;
            Exception error = null;
            var shown = Run(() => saved = Host.Broadcaster.Run(Host.Broadcaster.FindAddIns()[service], host, output, form =>
            {
                try { onShown(form); }
                catch (Exception ex) { error = ex; }
                if (form.DialogResult == DialogResult.None)
                    form.Close();
            }), onDialog);
            if (error != null)
                throw new Exception("The test's part on the form failed", error);
            if (boxes != null)
                boxes.AddRange(shown);
            channel = saved;
            return output.ToString();
        }

        /// <summary>Opens a form as the host does and returns it shown, for a test to work on.</summary>
        public static void WithForm(string service, AddinHost host, Channel channel, Action<ChannelProps> action, Action<Form> onDialog = null)
        {
            Run(() =>
            {
                using (var form = Host.Broadcaster.CreateForm(Host.Broadcaster.FindAddIns()[service], host, channel))
                {
                    form.Show();
                    Application.DoEvents();
                    action(form);
                }
            }, onDialog);
        }

        /// <summary>Calls a control's protected On... method, as the event it raises would.</summary>
        public static void Raise(Control control, string method, EventArgs args)
        {
            control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { args });
        }

        public static void Type(ChannelProps form, string name, string text)
        {
            Find<Control>(form, name).Text = text;
        }

        /// <summary>Leaves a text field, as tabbing out of it does.</summary>
        public static void Leave(ChannelProps form, string name)
        {
            Find<QuameLix.ControlLibrary.BorderlessTextField>(form, name).Validate();
        }
    }
}
