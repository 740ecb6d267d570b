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

        /// <summary>Shows the add-in's form; on OK prints the saved channel and starts a broadcast with it.</summary>
        public static Channel Run(Type type, AddinHost host, TextWriter output, Action<ChannelProps> onShown = null)
        {
            ChannelProps form;
            try
            {
                form = CreateForm(type, host, null);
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
                if (form.ShowDialog() != DialogResult.OK)
                {
                    output.WriteLine("Cancelled.");
                    return null;
                }
                var channel = form.Channel;
                PrintChannel(channel, output);
                StartBroadcast(form, host, channel, output);
                return channel;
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

        /// <summary>The broadcast start: asks the add-in's auth class for the stream address, then polls its monitor once.</summary>
        public static StartStreamArgs StartBroadcast(ChannelProps form, IAddinHost host, Channel channel, TextWriter output)
        {
            var args = new StartStreamArgs { AddinHost = host, Channel = channel };
            var auth = form.OAuth as OAuth;
            bool started = false;
            try
            {
                started = auth != null && auth.GetRtmp(args);
            }
            catch (Exception ex)
            {
                args.Exception = ex;
            }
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
            var monitor = (form as ChannelPropsForm1)?.CreateStreamMonitor(channel.StreamChannel);
            if (monitor != null)
            {
                monitor.FetchChannelMetrics();
                output.WriteLine("  Viewers: " + monitor.GetViewerCount());
            }
            return args;
        }
    }
}
