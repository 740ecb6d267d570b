// Stand-in for the broadcaster's side of the add-in SDK: the IAddinHost object that the broadcaster
// hands to an add-in. It holds no licence and never answers a purchase. Not the broadcaster's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace BriviRa.Quamelix.AddinFramework
{
    public class AddinHost : IAddinHost
    {
        readonly Dictionary<string, string> _shareData = new Dictionary<string, string>();

        public int Width = 1280, Height = 720, Framerate = 30;
        public bool IsStreaming;
        /// <summary>The form the host shows, answered to "getmainform".</summary>
        public Form MainForm;
        /// <summary>Every purchase prompt shown, as "title: feature".</summary>
        public readonly List<string> Prompts = new List<string>();

        public string LoadShareServiceData(string key)
        {
            string data;
            return _shareData.TryGetValue(key, out data) ? data : null;
        }

        public void StoreShareServiceData(string key, string data)
        {
            _shareData[key] = data;
        }

        public string LocalizationPath
        {
            get { return Path.GetDirectoryName(new Uri(typeof(AddinHost).Assembly.CodeBase).LocalPath); }
        }

        public bool HasLicense()
        {
            return false;
        }

        /// <summary>The hardware encoders this machine has, by name; none unless a test adds one.</summary>
        public readonly List<string> HwEncoders = new List<string>();

        public bool IsHwEncoderAvailable(string name)
        {
            return HwEncoders.Contains(name);
        }

        public string LibH264QSMode { get { return "libh264qs"; } }

        public string LibH264VCEMode { get { return "libh264vce"; } }

        double _maxFileSize;

        public double GetMaxFileSize()
        {
            return _maxFileSize;
        }

        public void SetMaxFileSize(double bytes)
        {
            _maxFileSize = bytes;
        }

        /// <summary>The channels handed to TestBandwidth; the stand-in measures nothing and reports a failure.</summary>
        public readonly List<Channel> BandwidthTests = new List<Channel>();

        public void TestBandwidth(Channel channel, Action<TestBandwidthEventArgs> success, Action<TestBandwidthEventArgs> failure)
        {
            BandwidthTests.Add(channel);
            failure(new TestBandwidthEventArgs { Channel = channel, Error = "The stand-in host runs no bandwidth test." });
        }

        /// <summary>Records the prompt; the stand-in sells nothing, so the answer is always Cancel.</summary>
        public DialogResult ShowPrompt(string buyUrl, string title, string feature)
        {
            Prompts.Add(title + ": " + feature);
            return DialogResult.Cancel;
        }

        public string GetProperty(string name)
        {
            switch (name)
            {
                case "resolution": return Width + "," + Height;
                case "framerate": return Framerate.ToString();
                case "isstreaming": return IsStreaming ? "true" : "false";
                default: return null;
            }
        }

        /// <summary>The performance score the stand-in reports.</summary>
        public double Score = 5;

        public WeiScore GetWeiScore()
        {
            return new WeiScore { Score = Score };
        }

        public object CallFunction2(string name, params object[] args)
        {
            return name == "getmainform" ? MainForm : null;
        }
    }
}
