// The example host's part of the broadcaster: finds the add-ins beside it, creates an add-in's entry
// form as the broadcaster does, shows it, and starts a broadcast through the add-in's auth class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BriviRa.Quamelix.AddinFramework;

namespace Host
{
    public static class Broadcaster
    {
        /// <summary>The entry forms of the add-ins beside the host, by their ServiceName.</summary>
        public static Dictionary<string, Type> FindAddIns()
        {
            var forms = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
            var sdk = typeof(ChannelProps).Assembly.GetName().Name;
            foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            {
                Assembly assembly;
                try { assembly = Assembly.LoadFrom(file); }
                catch (BadImageFormatException) { continue; }
                if (!assembly.GetReferencedAssemblies().Any(a => a.Name == sdk))
                    continue;
                foreach (var type in assembly.GetTypes().Where(t => typeof(ChannelProps).IsAssignableFrom(t) && !t.IsAbstract))
                {
                    var name = type.GetField("ServiceName", BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as string;
                    if (name != null)
                        forms[name] = type;
                }
            }
            return forms;
        }

        /// <summary>Creates the form through its ChannelPropsArgs or IAddinHost constructor, else the parameterless one with Host set.</summary>
        public static ChannelProps CreateForm(Type type, IAddinHost host, Channel channel)
        {
            ChannelProps form;
            if (type.GetConstructor(new[] { typeof(ChannelPropsArgs) }) != null)
                form = (ChannelProps)Activator.CreateInstance(type, new ChannelPropsArgs { AddinHost = host, Channel = channel });
            else if (type.GetConstructor(new[] { typeof(IAddinHost) }) != null)
                form = (ChannelProps)Activator.CreateInstance(type, host);
            else
                form = (ChannelProps)Activator.CreateInstance(type);
            form.Host = host;
            if (channel != null)
                form.Channel = channel;
            return form;
        }

        /// <summary>
        /// Shows the add-in's form, for a new channel or a saved one; on OK prints the saved channel,
        /// starts a broadcast with it and, for a social form, opens its Update Channel window.
        /// </summary>
        public static Channel Run(Type type, AddinHost host, TextWriter output, Action<ChannelProps> onShown = null, Channel saved = null)
        {
            ChannelProps form;
            try
            {
                form = CreateForm(type, host, saved);
            }
            catch (TargetInvocationException ex)
            {
                output.WriteLine("The add-in cancelled: " + ex.InnerException.Message);
                return null;
            }
            using (form)
            {
                host.MainForm = form;
                if (onShown != null)
                    form.Shown += (s, e) => onShown(form);
                // A form may come back without a channel when its Cancel ran after a closing prompt.
                if (form.ShowDialog() != DialogResult.OK || form.Channel == null)
                {
                    output.WriteLine("Cancelled.");
                    return null;
                }
                var channel = form.Channel;
                PrintChannel(channel, output);
                StartBroadcast(form, host, channel, output);
                if (form is SocialChannel1)
                    ShowUpdateChannel((SocialChannel1)form, channel, output);
                return channel;
            }
        }

        /// <summary>The broadcaster's Update Channel window: the add-in's panel, and a button that posts it.</summary>
        public static void ShowUpdateChannel(SocialChannel1 form, Channel channel, TextWriter output)
        {
            using (var window = new Form { Text = form.AnnounceText, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, StartPosition = FormStartPosition.CenterScreen })
            {
                var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true };
                var gui = form.CreateSocialConfigurationGUI(channel);
                if (gui != null)
                    panel.Controls.Add(gui);
                var update = new Button { Name = "btnUpdateChannel", Text = form.AnnounceText, AutoSize = true };
                update.Click += (s, e) => output.WriteLine("Update channel: " + form.UpdateChannel());
                panel.Controls.Add(update);
                window.Controls.Add(panel);
                window.ShowDialog();
            }
        }

        public static void PrintChannel(Channel channel, TextWriter output)
        {
            output.WriteLine("Saved channel:");
            output.WriteLine("  Name: " + channel.Name);
            output.WriteLine("  DisplayName: " + channel.DisplayName);
            output.WriteLine("  RtmpUrl: " + channel.RtmpUrl);
            output.WriteLine("  StreamName: " + channel.StreamName);
            output.WriteLine("  StreamChannel: " + channel.StreamChannel);
            output.WriteLine("  Link: " + channel.Link);
            output.WriteLine("  Username: " + channel.Username);
            foreach (var config in channel.RtmpConfigs)
                output.WriteLine("  rtmp config " + config.Key + ": " + config.Value);
        }

        /// <summary>The broadcast start: asks the add-in's auth class for the stream address, polls its monitor once, and stops.</summary>
        public static StartStreamArgs StartBroadcast(ChannelProps form, IAddinHost host, Channel channel, TextWriter output)
        {
            var args = new StartStreamArgs { AddinHost = host, Channel = channel, StreamName = channel.StreamName };
            var auth = form.OAuth as OAuth;
            var monitor = form.CreateStreamMonitor(channel.StreamChannel);
            bool started = false;
            try
            {
                started = auth != null && auth.GetRtmp(args);
            }
            catch (Exception ex)
            {
                args.Exception = ex;
            }
            if (started && !string.IsNullOrEmpty(channel.PreferredRtmpUrl))
                args.RtmpUrl = channel.PreferredRtmpUrl;
            if (started && auth.IsAutoSelectLocation(args))
                started = GetBestLocation(auth, ref args);
            if (started)
            {
                output.WriteLine("Broadcast start:");
                output.WriteLine("  RTMP URL: " + args.RtmpUrl);
                output.WriteLine("  Stream name: " + args.StreamName);
                output.WriteLine("  Share link: " + args.ShareLink);
            }
            else
            {
                output.WriteLine("Broadcast start failed: " + (args.Exception != null ? args.Exception.Message : "no stream address"));
                return args;
            }
            if (monitor != null)
            {
                monitor.FetchChannelMetrics();
                output.WriteLine("  Viewers: " + monitor.GetViewerCount());
            }
            auth.OnAfterStreamStop(args);
            return args;
        }

        /// <summary>How long the best-location test may take, and each ping, in milliseconds.</summary>
        public static int BestLocationTime = 4000, PingTimeout = 1000;

        /// <summary>
        /// The best-location test: pings each of the add-in's ingests (the time a TCP connection to
        /// its host takes) on a worker thread, reports the elapsed time, and takes the fastest.
        /// </summary>
        static bool GetBestLocation(OAuth auth, ref StartStreamArgs args)
        {
            args.Ingests = auth.GetRtmpTargets();
            args.AutoIngestTime = BestLocationTime;
            args.PingData = new DisplayStore();
            var result = args;
            var done = false;
            var worker = new System.Threading.Thread(() =>
            {
                try { TestIngests(auth, ref result); }
                catch (Exception ex) { result.Exception = ex; }
                done = true;
            });
            worker.Start();
            while (!done)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            // An add-in whose popup was cancelled hands back no arguments.
            if (result == null)
                args.Cancel = true;
            else
                args = result;
            if (args.Cancel && args.Exception == null)
                args.Exception = new OperationCanceledException("The add-in cancelled the start.");
            if (args.Exception != null)
                return false;
            if (!string.IsNullOrEmpty(args.AutoIngestUrl))
                args.RtmpUrl = args.AutoIngestUrl;
            return true;
        }

        static void TestIngests(OAuth auth, ref StartStreamArgs args)
        {
            auth.OnBeforeGetBestLocationAsync(args);
            auth.OnGetBestLocation(new PingThread.GetBestLocationArgs { StreamArgs = args, Callback = PingIngests(auth) });
            auth.OnAfterGetBestLocationAsync(ref args);
        }

        /// <summary>Pings each ingest in turn, reporting the elapsed time, and takes the fastest.</summary>
        static Action<PingThread.GetBestLocationArgs> PingIngests(OAuth auth)
        {
            return test =>
            {
                var args = test.StreamArgs;
                var ingests = (args.Ingests ?? new Dictionary<string, string>()).ToList();
                args.PingTable = ingests.Select(i => new[] { i.Key }).ToArray();
                long best = long.MaxValue;
                for (int row = 0; row < ingests.Count; row++)
                {
                    var ms = Ping(ingests[row].Value);
                    if (ms >= 0)
                    {
                        args.PingData.Add(row, ms);
                        args.PingTable[row] = new[] { ingests[row].Key, ms + "ms" };
                        if (ms < best)
                        {
                            best = ms;
                            args.AutoIngestName = ingests[row].Key;
                            args.AutoIngestUrl = ingests[row].Value;
                        }
                    }
                    args.AutoIngestElapsedTime = (row + 1) * BestLocationTime / ingests.Count;
                    auth.OnGetBestLocationElapsed(args);
                }
                args.AutoIngestElapsedTime = BestLocationTime + 1;
                auth.OnGetBestLocationElapsed(args);
            };
        }

        /// <summary>The milliseconds a TCP connection to an RTMP URL's host takes, or -1 where none is made.</summary>
        static long Ping(string rtmpUrl)
        {
            Uri uri;
            if (!Uri.TryCreate(rtmpUrl, UriKind.Absolute, out uri))
                return -1;
            var watch = System.Diagnostics.Stopwatch.StartNew();
            using (var client = new System.Net.Sockets.TcpClient())
            {
                try
                {
                    var connect = client.BeginConnect(uri.Host, uri.Port > 0 ? uri.Port : 1935, null, null);
                    if (!connect.AsyncWaitHandle.WaitOne(PingTimeout))
                        return -1;
                    client.EndConnect(connect);
                    return watch.ElapsedMilliseconds;
                }
                catch (Exception)
                {
                    return -1;
                }
            }
        }
    }
}
