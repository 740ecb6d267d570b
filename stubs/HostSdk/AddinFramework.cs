// Stand-in for the broadcaster's add-in SDK (BriviRa.Quamelix.AddinFramework): the plain types the
// add-ins use, with only the members they call. Not the broadcaster's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using System.Xml;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Host")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("AddIns.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("CustomRTMP")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("YouTubeLive")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Twitch")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("LivestreamAddin")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("LocalStreaming")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("BriviRa.LocalRecording")]

namespace BriviRa.Quamelix.AddinFramework
{
    /// <summary>A channel as the broadcaster saves it.</summary>
    public class Channel
    {
        Dictionary<string, string> _rtmpConfig = new Dictionary<string, string>();

        public string ABitRate { get; set; } = "";
        public string ACodec { get; set; } = "";
        public string AudioFormat { get; set; } = "";
        /// <summary>The audio format as "rate/channels", e.g. "44100/2".</summary>
        public string AudioFormat2 { get; set; } = "";
        public string Description { get; set; } = "";
        public string DisplayName { get; set; } = "";
        /// <summary>An add-in's own settings, as an XML text.</summary>
        public string ExtraPropsXml { get; set; } = "";
        public string Link { get; set; } = "";
        public string MaxBitrate { get; set; } = "";
        public string Name { get; set; } = "";
        public string Password { get; set; } = "";
        public string RtmpUrl { get; set; } = "";
        public string ServiceName { get; set; } = "";
        public string StreamChannel { get; set; } = "";
        public string StreamName { get; set; } = "";
        public string Username { get; set; } = "";
        public string VCodec { get; set; } = "";
        public string PreferredRtmpUrl { get; set; } = "";
        public string BufferSize { get; set; } = "";
        /// <summary>The player's buffer, in seconds.</summary>
        public string BufferTime { get; set; } = "";
        public string CBR { get; set; } = "";
        public string CodecCommands { get; set; } = "";
        public string FlashUserAgent { get; set; } = "";
        public string KeyInt { get; set; } = "";
        public string Preset { get; set; } = "";
        public string Quality { get; set; } = "";
        public string RecordingFileType { get; set; } = "";
        /// <summary>"0" forces a constant frame rate.</summary>
        public string FrametimeMode { get; set; } = "";
        /// <summary>The frame rate, and the time of a frame in 100-ns units.</summary>
        public string Framerate { get; set; } = "";
        public string Frametime { get; set; } = "";
        public string[] X264Presets { get; set; }
        public int VideoWidth { get; set; }
        public int VideoHeight { get; set; }
        public bool DontUseDefaultMixerResolution { get; set; }
        public bool RecordStream { get; set; }
        /// <summary>True for the channels the broadcaster ships with.</summary>
        public bool IsPreInstalled { get; set; }

        public IDictionary<string, string> RtmpConfigs { get { return _rtmpConfig; } }

        /// <summary>The extra (rtmp) settings, as older add-ins read them.</summary>
        IDictionary<string, string> ExtraConfig { get { return _rtmpConfig; } }

        public string GetRtmpConfig(string name)
        {
            string value;
            return _rtmpConfig.TryGetValue(name, out value) ? value : null;
        }

        public void SetRtmpConfig(string name, string value)
        {
            if (value == null) _rtmpConfig.Remove(name); else _rtmpConfig[name] = value;
        }

        /// <summary>Takes every setting the other channel has set (non-empty), and its rtmp configs.</summary>
        public void CopyFrom2(Channel other)
        {
            foreach (var property in typeof(Channel).GetProperties())
            {
                var value = property.CanWrite ? property.GetValue(other) : null;
                if (value is string && (string)value != "")
                    property.SetValue(this, value);
            }
            foreach (var config in other._rtmpConfig)
                _rtmpConfig[config.Key] = config.Value;
        }

        public Channel Clone()
        {
            var c = (Channel)MemberwiseClone();
            c._rtmpConfig = new Dictionary<string, string>(_rtmpConfig);
            return c;
        }
    }

    public class ChannelPropsArgs
    {
        public IAddinHost AddinHost { get; set; }
        public Channel Channel { get; set; }
    }

    public class StartStreamArgs : ChannelPropsArgs
    {
        public string RtmpUrl { get; set; }
        public string StreamName { get; set; }
        public string ShareLink { get; set; }
        public Exception Exception { get; set; }
        public string FlashUserAgent { get; set; }
        /// <summary>Set when the start is a bandwidth test rather than a broadcast.</summary>
        public bool bwtest { get; set; }
        /// <summary>Set when the broadcaster only copies the address to the clipboard instead of streaming.</summary>
        public bool CopyToClipboard { get; set; }
        /// <summary>Set by the add-in to call the start off.</summary>
        public bool Cancel { get; set; }

        /// <summary>The page of the add-in's ingest popup, or null for none.</summary>
        public string IngestPopupUrl { get; set; }
        /// <summary>The ingest chosen by the best-location test.</summary>
        public string AutoIngestName { get; set; }
        public string AutoIngestUrl { get; set; }
        /// <summary>How long the best-location test runs, and how much of it has run, in milliseconds.</summary>
        public int AutoIngestTime { get; set; }
        public int AutoIngestElapsedTime { get; set; }
        /// <summary>The ingests the best-location test tries: name to RTMP URL.</summary>
        public Dictionary<string, string> Ingests { get; set; }
        /// <summary>One row an ingest: its name, then the results of the pings so far.</summary>
        public string[][] PingTable { get; set; }
        public DisplayStore PingData { get; set; }

        public void IngestsAdd(string name, string url)
        {
            if (Ingests == null) Ingests = new Dictionary<string, string>();
            Ingests[name] = url;
        }

        public void IngestsRemove(string name)
        {
            if (Ingests != null) Ingests.Remove(name);
        }

        public void IngestsClear()
        {
            if (Ingests != null) Ingests.Clear();
        }

        public StartStreamArgs Clone()
        {
            var clone = (StartStreamArgs)MemberwiseClone();
            if (Ingests != null) clone.Ingests = new Dictionary<string, string>(Ingests);
            return clone;
        }
    }

    /// <summary>The broadcaster's best-location test.</summary>
    public static class PingThread
    {
        public class GetBestLocationArgs
        {
            public StartStreamArgs StreamArgs { get; set; }
            /// <summary>Called when the test is over.</summary>
            public Action<GetBestLocationArgs> Callback { get; set; }
        }
    }

    /// <summary>The ping results of the best-location test, by ingest row.</summary>
    public class DisplayStore
    {
        readonly Dictionary<int, List<long>> _results = new Dictionary<int, List<long>>();

        public void Add(int row, long milliseconds)
        {
            if (!_results.ContainsKey(row)) _results[row] = new List<long>();
            _results[row].Add(milliseconds);
        }

        /// <summary>A row's pings for the log, e.g. "12ms 15ms", or "-" where none answered.</summary>
        public string ResultsToLogString(int row)
        {
            List<long> results;
            return _results.TryGetValue(row, out results) && results.Count > 0 ? string.Join(" ", results.ConvertAll(r => r + "ms").ToArray()) : "-";
        }
    }

    /// <summary>The outcome of a bandwidth test the broadcaster ran for a channel.</summary>
    public class TestBandwidthEventArgs : EventArgs
    {
        public Channel Channel { get; set; }
        public double KbitPerSecond { get; set; }
        public string Error { get; set; }
    }

    /// <summary>What an add-in asks of the broadcaster that loads it.</summary>
    public interface IAddinHost
    {
        string LoadShareServiceData(string key);
        void StoreShareServiceData(string key, string data);
        string LocalizationPath { get; }
        bool HasLicense();
        bool IsHwEncoderAvailable(string name);
        /// <summary>The codec name of the integrated-GPU encoder.</summary>
        string LibH264QSMode { get; }
        /// <summary>The codec name of the second GPU encoder.</summary>
        string LibH264VCEMode { get; }
        /// <summary>The size in bytes at which recordings are split; 0 never splits.</summary>
        double GetMaxFileSize();
        void SetMaxFileSize(double bytes);
        /// <summary>The broadcaster's sign-in and purchase prompt for a licensed feature.</summary>
        DialogResult ShowPrompt(string buyUrl, string title, string feature);
        string GetProperty(string name);
        object CallFunction2(string name, params object[] args);
        WeiScore GetWeiScore();
    }

    public interface IAuth
    {
        string Username { get; }
        string GetConfig(string xpath, string attribute, string defaultValue);
    }

    /// <summary>A monitor the broadcaster polls while a channel is live.</summary>
    public interface IStreamStat
    {
        void FetchChannelMetrics();
        int GetViewerCount();
    }

    public class OAuthBase
    {
        public enum Method { GET, POST }

        /// <summary>Sends the request and returns the reply's body.</summary>
        public string WebRequest(Method method, string url, string data = null)
        {
            var request = System.Net.WebRequest.Create(url);
            request.Method = method.ToString();
            var auth = this as OAuth;
            if (auth != null) request.Timeout = auth.RequestTimeout;
            if (method == Method.POST)
            {
                var body = Encoding.UTF8.GetBytes(data ?? "");
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = body.Length;
                using (var s = request.GetRequestStream())
                    s.Write(body, 0, body.Length);
            }
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
                return reader.ReadToEnd();
        }
    }

    public class OAuth : OAuthBase, IAuth
    {
        protected string username;
        protected string password;
        string _shareLink;

        public string Username { get { return username; } set { username = value; } }
        public string Password { get { return password; } set { password = value; } }
        public string StreamChannel { get; set; }

        public virtual string ShareLink { get { return _shareLink; } set { _shareLink = value; } }

        public virtual bool CheckRtmp()
        {
            string url, name;
            return GetRtmp(out url, out name);
        }

        public virtual Dictionary<string, string> GetChannels()
        {
            return new Dictionary<string, string>();
        }

        /// <summary>The ingest servers a user may choose: name to RTMP URL.</summary>
        public virtual Dictionary<string, string> GetRtmpTargets()
        {
            return new Dictionary<string, string>();
        }

        public virtual bool GetRtmp(out string rtmpUrl, out string streamName)
        {
            rtmpUrl = streamName = null;
            return false;
        }

        /// <summary>The broadcast start: the address comes from GetRtmp(out, out), the share link from ShareLink else the channel; a failure is handed back in args.Exception.</summary>
        public virtual bool GetRtmp(StartStreamArgs args)
        {
            if (args.Channel != null && string.IsNullOrEmpty(username))
            {
                username = args.Channel.Username;
                password = args.Channel.Password;
                StreamChannel = args.Channel.StreamChannel;
            }
            try
            {
                string url, name;
                if (!GetRtmp(out url, out name))
                    return false;
                args.RtmpUrl = url;
                args.StreamName = name;
                // An add-in that sets no share link of its own gets its channel's link.
                args.ShareLink = string.IsNullOrEmpty(ShareLink) ? args.Channel?.Link : ShareLink;
                return true;
            }
            catch (Exception ex)
            {
                args.Exception = ex;
                return false;
            }
        }

        /// <summary>The broadcaster's UI thread, for add-ins that show windows from the streaming thread.</summary>
        protected System.Threading.SynchronizationContext Context = System.Threading.SynchronizationContext.Current ?? new WindowsFormsSynchronizationContext();

        /// <summary>How long a web request may take, in milliseconds.</summary>
        protected internal int RequestTimeout { get; set; } = 100000;

        protected string UrlEncode(string text)
        {
            return System.Web.HttpUtility.UrlEncode(text);
        }

        /// <summary>Whether the broadcaster should test the ingests for the best one before the start.</summary>
        public virtual bool IsAutoSelectLocation(StartStreamArgs args)
        {
            return false;
        }

        public virtual void OnBeforeGetBestLocationAsync(StartStreamArgs args)
        {
        }

        public virtual void OnGetBestLocationElapsed(StartStreamArgs args)
        {
        }

        public virtual void OnAfterGetBestLocationAsync(ref StartStreamArgs args)
        {
        }

        /// <summary>The best-location test itself; an add-in that picks its ingest another way answers through args.Callback.</summary>
        public virtual void OnGetBestLocation(PingThread.GetBestLocationArgs args)
        {
            args.Callback(args);
        }

        /// <summary>Called once a broadcast has stopped.</summary>
        public virtual void OnAfterStreamStop(StartStreamArgs args)
        {
        }

        /// <summary>Runs a commercial on the channel; the broadcaster's own channels have none.</summary>
        public virtual bool ShowAds(Channel channel, ushort length)
        {
            return false;
        }

        public virtual bool ShowAds(Channel channel, ushort length, IStreamStat streamStat)
        {
            return false;
        }

        public virtual bool ShowAds(Channel channel, string triggerName, out ushort length)
        {
            length = 0;
            return false;
        }

        /// <summary>The add-in's settings file; by default &lt;assembly&gt;.config.xml beside the auth class's assembly.</summary>
        public string ConfigFile { get; set; }

        string ConfigPath
        {
            get { return ConfigFile ?? Path.Combine(Path.GetDirectoryName(new Uri(GetType().Assembly.CodeBase).LocalPath), GetType().Assembly.GetName().Name + ".config.xml"); }
        }

        /// <summary>The add-in's settings file, loaded (empty where there is none).</summary>
        protected XmlDocument GetXmlConfig()
        {
            var doc = new XmlDocument();
            if (File.Exists(ConfigPath))
                doc.Load(ConfigPath);
            return doc;
        }

        /// <summary>Whether audio and video go in separate RTMP channels, from config/rtmpParams@rtmp_2ch.</summary>
        protected void SetRtmp2ChFromConfigFile(Channel channel)
        {
            channel.SetRtmpConfig("rtmp_2ch", GetConfig("config/rtmpParams", "rtmp_2ch", "1"));
        }

        /// <summary>Reads an attribute of the add-in's settings file.</summary>
        public string GetConfig(string xpath, string attribute, string defaultValue)
        {
            var doc = GetXmlConfig();
            var attr = doc.SelectSingleNode(xpath)?.Attributes?[attribute];
            return attr == null ? defaultValue : attr.Value;
        }
    }

    /// <summary>The auth object of a channel form: it signs in for the channel it is given (with the channel's credentials where it has none).</summary>
    public class StreamAuth : OAuth
    {
        Channel _channel;

        public Channel Channel
        {
            get { return _channel; }
            set
            {
                _channel = value;
                if (value != null && string.IsNullOrEmpty(username))
                {
                    username = value.Username;
                    password = value.Password;
                }
            }
        }

        public override string ShareLink
        {
            get { return Channel == null ? base.ShareLink : Channel.Link; }
            set { if (Channel != null) Channel.Link = value; base.ShareLink = value; }
        }

        public override bool GetRtmp(out string rtmpUrl, out string streamName)
        {
            rtmpUrl = Channel?.RtmpUrl;
            streamName = Channel?.StreamName;
            return !string.IsNullOrEmpty(rtmpUrl) && !string.IsNullOrEmpty(streamName);
        }

        public override bool GetRtmp(StartStreamArgs args)
        {
            if (args.Channel != null && args.Channel != Channel)
                Channel = args.Channel;
            return base.GetRtmp(args);
        }
    }

    /// <summary>A stored profile of a service account: named string and integer values.</summary>
    public class ServiceProperties
    {
        public Dictionary<string, string> StringProperties { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, int> IntegerProperties { get; set; } = new Dictionary<string, int>();

        public void SetStringProperty(string name, string value) { StringProperties[name] = value; }

        public string GetStringProperty(string name)
        {
            string value;
            return StringProperties.TryGetValue(name, out value) ? value : null;
        }

        public void SetIntegerProperty(string name, int value) { IntegerProperties[name] = value; }

        public int GetIntegerProperty(string name)
        {
            int value;
            return IntegerProperties.TryGetValue(name, out value) ? value : 0;
        }
    }

    public class ServicePropertiesList : List<ServiceProperties>
    {
        /// <summary>The list stored as text; null or empty text gives an empty list.</summary>
        public static ServicePropertiesList Deserialize(string data)
        {
            var list = new ServicePropertiesList();
            if (!string.IsNullOrEmpty(data))
                list.AddRange(new JavaScriptSerializer().Deserialize<List<ServiceProperties>>(data));
            return list;
        }

        public string Serialize()
        {
            return new JavaScriptSerializer().Serialize(new List<ServiceProperties>(this));
        }
    }

    /// <summary>Thrown from an add-in form's constructor to call the dialog off.</summary>
    public class ChannelPropsCanceledException : Exception
    {
        public ChannelPropsCanceledException(string message) : base(message) { }
    }

    /// <summary>The computer's performance score, as the broadcaster rates it.</summary>
    public class WeiScore
    {
        public double Score { get; set; }

        /// <summary>Whether the computer can encode the size at the frame rate: a score of 5 handles 720p30.</summary>
        public bool IsFpsCapable(decimal fps, int width, int height)
        {
            return (double)fps * width * height <= Score / 5 * 30 * 1280 * 720;
        }
    }

    /// <summary>An error whose message is shown to the user as it is.</summary>
    public class ShowMessageException : Exception
    {
        public ShowMessageException(string message) : base(message) { }
        public ShowMessageException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>Where the broadcaster's purchase prompt leads.</summary>
    public static class PurchasePoint
    {
        public static string Url = "https://shop.broadcaster.example/purchase";
    }

    /// <summary>An output size a codec supports; the first of a list stands for the stage's own size.</summary>
    public class Resolution
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public string LongDesc { get { return Width == 0 ? "Default (stage resolution)" : Width + " x " + Height; } }

        /// <summary>The smallest whole-number ratio of a width and height, e.g. 1280×720 gives 16:9.</summary>
        public static void ComputeAspectRatio(int width, int height, out int aspectWidth, out int aspectHeight)
        {
            int a = width, b = height;
            while (b != 0)
            {
                int t = a % b;
                a = b;
                b = t;
            }
            aspectWidth = a == 0 ? 0 : width / a;
            aspectHeight = a == 0 ? 0 : height / a;
        }
    }

    /// <summary>An error the add-in has already shown the user; the broadcaster shows nothing more.</summary>
    public class HandledException : Exception
    {
        public HandledException(string message) : base(message) { }
    }

    public static class Utils
    {
        public static bool IsWin7OrLater
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version >= new Version(6, 1); }
        }

        /// <summary>Whether the broadcaster's encoders take a keyframe interval in seconds (GOP).</summary>
        public static bool IsGopSupported { get { return false; } }

        /// <summary>The characters a channel name may not hold, escaped for a regex character class.</summary>
        public static string InvalidPathChars { get { return Regex.Escape("\\/:*?\"<>|"); } }

        /// <summary>The file version of the SDK.</summary>
        public static string AssemblyFileVersion { get { return typeof(Utils).Assembly.GetName().Version.ToString(); } }

        public static T GetClone<T>(T value) where T : class
        {
            var channel = value as Channel;
            return channel != null ? (T)(object)channel.Clone() : (T)typeof(object).GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(value, null);
        }

        public static string AddRequiredQueryStrings(string url, params string[] query)
        {
            return url + (url.Contains("?") ? "&" : "?") + string.Join("&", query);
        }

        public static void OpenLinkInBrowser(string url)
        {
            QuameLix.ControlLibrary.Utils.OpenLinkInBrowser(url);
        }

        public static float DpiScaleX { get { return QuameLix.ControlLibrary.Utils.DpiScaleX; } }

        public static string GetXmlValueDef(XmlNode node, string attribute, string defaultValue)
        {
            var attr = node == null || node.Attributes == null ? null : node.Attributes[attribute];
            return attr == null ? defaultValue : attr.Value;
        }

        /// <summary>Sets an attribute of the node; a null value removes it.</summary>
        public static void SetAttribute(XmlDocument doc, XmlNode node, string attribute, string value)
        {
            if (value == null)
            {
                if (node.Attributes[attribute] != null)
                    node.Attributes.Remove(node.Attributes[attribute]);
                return;
            }
            var attr = node.Attributes[attribute] ?? node.Attributes.Append(doc.CreateAttribute(attribute));
            attr.Value = value;
        }

        public static string GetNodeValueDef(XmlNode node, string defaultValue)
        {
            return node == null ? defaultValue : node.InnerText;
        }

        /// <summary>The topmost child of a window, as the Win32 call of that name answers.</summary>
        public static IntPtr GetTopWindow(IntPtr hWnd)
        {
            var control = Control.FromHandle(hWnd);
            return control == null || control.Controls.Count == 0 ? IntPtr.Zero : control.Controls[0].Handle;
        }

        /// <summary>Sends the request (data as a form body unless the method is GET) and returns the reply's body, an error reply's too.</summary>
        public static string GenerateHttpWebRequestResponse(string url, string data, string method)
        {
            return GenerateHttpWebRequestResponse(url, data, method, null, null, null);
        }

        public static string GenerateHttpWebRequestResponse(string url, string data, string method, string contentType, string accept, Dictionary<string, string> headers)
        {
            var request = (HttpWebRequest)WebRequest.Create(method == "GET" && !string.IsNullOrEmpty(data) ? url + (url.Contains("?") ? "&" : "?") + data : url);
            request.Method = method;
            if (accept != null)
                request.Accept = accept;
            if (headers != null)
                foreach (var header in headers)
                    request.Headers[header.Key] = header.Value;
            if (method != "GET")
            {
                var body = Encoding.UTF8.GetBytes(data ?? "");
                request.ContentType = contentType ?? "application/x-www-form-urlencoded";
                using (var s = request.GetRequestStream())
                    s.Write(body, 0, body.Length);
            }
            WebResponse response;
            try { response = request.GetResponse(); }
            catch (WebException ex) when (ex.Response != null) { response = ex.Response; }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
                return reader.ReadToEnd();
        }

        /// <summary>
        /// A copy of an add-in's resource file (beside the given assembly, else the calling one) in
        /// the temp folder, made anew where it changed; returns the copy's path.
        /// </summary>
        public static string DoResourceFileCheck(System.Reflection.Assembly assembly, string folder, string fileName)
        {
            var source = Path.Combine(Path.GetDirectoryName(new Uri((assembly ?? System.Reflection.Assembly.GetCallingAssembly()).CodeBase).LocalPath), folder ?? "", fileName);
            var copy = Path.Combine(Path.GetTempPath(), fileName);
            if (!File.Exists(copy) || File.ReadAllText(copy) != File.ReadAllText(source))
                File.Copy(source, copy, true);
            return copy;
        }

        /// <summary>The file version of the broadcaster's core assembly.</summary>
        public static string CoreAssemblyFileVersion
        {
            get { return typeof(Utils).Assembly.GetName().Version.ToString(); }
        }

        public static void LogException(Exception ex)
        {
            Console.Error.WriteLine(ex);
        }

        public static T FromJson<T>(string json)
        {
            return new JavaScriptSerializer().Deserialize<T>(json);
        }

        public static string ToJson<T>(T value)
        {
            return new JavaScriptSerializer().Serialize(value);
        }
    }

    /// <summary>Shows the wait cursor until disposed.</summary>
    public class WaitCursor : IDisposable
    {
        readonly Cursor _previous = Cursor.Current;

        public WaitCursor()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = _previous;
        }
    }
}
