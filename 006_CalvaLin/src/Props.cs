/*
 * Edits the settings of one channel for this streaming service, building on ChannelPropsForm1's
 * form. A hidden Flash movie is loaded beside the assembly and driven through an
 * external-interface proxy: GetRtmpFromFlash asks it to authenticate and pumps the message loop
 * until the movie calls back with an RTMP URL or 15 seconds pass. The push URL lives in the
 * channel's extra-properties XML under extra/params; GetExtraProps reads it on load and again
 * before authenticating, SetExtraProps writes it back during validation, and _pushFmsUrl carries
 * the value between them. OnBeforeValidate copies the visible credential fields into the inherited
 * controls and the auth object before checking input, and OnAfterSave builds the channel names
 * from user and stream.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Resources;
using System.Windows.Forms;
using BriviRa.StreamingSdk;
using BriviRa.Quamelix.AddinFramework;
using System.Xml;
using System.Diagnostics;
using System.Reflection;

namespace CalvaLin
{
    public partial class Props : ChannelPropsForm1
    {
        /// <summary>
        /// Push URL shared by the extra-properties reader and writer, validation and the Flash
        /// authentication call; it is filled from the XML, or from the text box when the XML has
        /// none.
        /// </summary>
        private string _pushFmsUrl;

        private Flash.External.ExternalInterfaceProxy _flashProxy;
        /// <summary>
        /// Set only by the Flash callback; reset to null before each authentication so a value from
        /// an earlier attempt is never returned.
        /// </summary>
        private string _rtmpUrl;
        /// <summary>
        /// Cleared by the Flash callback, by a failed call or by the 15 second limit;
        /// GetRtmpFromFlash polls it.
        /// </summary>
        private bool waiting;
        private bool _useNewPresetUI;
        private bool _topAdjustedForNewPresetUI = false;

        public Props()
        {
            InitializeComponent();

            // The designer also constructs the form, so Flash loading, the auth object and the
            // event hook are skipped there; the designer-built controls still exist.
            if (DesignMode) return;

            _serviceName = ServiceName;

            InitFlashAuth();

            // Use new auth handling
            StreamAuth = new Auth(this);

            grpVideoEncoding.VisibleChanged += new EventHandler(grpVideoEncoding_VisibleChanged);
        }

        private void grpVideoEncoding_VisibleChanged(object sender, EventArgs e)
        {
            if (grpVideoEncoding.Visible)
                PositionVESTable();
        }

        #region Flash Authentication
        /// <summary>
        /// On any failure DestroyFlash clears both the proxy and the control, so later
        /// authentication requests return false at once instead of using a half-built proxy.
        /// </summary>
        private void InitFlashAuth()
        {
            try
            {
                _flashProxy = new Flash.External.ExternalInterfaceProxy(swfAuth);
                _flashProxy.ExternalInterfaceCall += new Flash.External.ExternalInterfaceCallEventHandler(_flashProxy_ExternalInterfaceCall);
                // The movie file sits beside this assembly with its extension changed, e.g.
                // CalvaLin.dll becomes CalvaLin.Auth.swf.
                swfAuth.LoadMovie(0, System.IO.Path.ChangeExtension(System.Reflection.Assembly.GetExecutingAssembly().Location, ".Auth.swf"));
                swfAuth.Play();
            }
            catch (Exception x)
            {
                Trace.WriteLine(string.Format("Failed initializing SWF file: {0}", x));
                DestroyFlash();
            }
        }

        /// <summary>
        /// Unhooks the callback, drops the proxy and disposes the Flash control, leaving both
        /// fields null; the null checks mean a second call only writes the "not present" debug
        /// lines.
        /// </summary>
        internal void DestroyFlash()
        {
            if (_flashProxy != null)
            {
                _flashProxy.ExternalInterfaceCall -= new Flash.External.ExternalInterfaceCallEventHandler(_flashProxy_ExternalInterfaceCall);
                _flashProxy = null;
                Debug.WriteLine("MIREVIA FP Present and destroyed");
            }
            else
                Debug.WriteLine("MIREVIA FP not present");

            if (swfAuth != null)
            {
                swfAuth.Dispose();
                swfAuth = null;
                Debug.WriteLine("MIREVIA SA Present and destroyed");
            }
            else
                Debug.WriteLine("MIREVIA SA not present");
        }
        #endregion

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (DesignMode) return;

            // Must run before the text box is filled, because it is what sets _pushFmsUrl from the
            // stored XML.
            GetExtraProps();

            username.Text = Channel.Username;
            password.Text = Channel.Password;
            txtStreamName.Text = Channel.StreamName;
            txtRtmpUrl.Text = _pushFmsUrl;
            Channel.ServiceName = ServiceName;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Refresh paints the form before focus moves to the URL box.
            Refresh();
            txtRtmpUrl.Focus();
        }

        #region Extra Properties

        private bool GetExtraProps()
        {
            // Get RTMP params
            int defaultRtmpParams;
            // The default comes from the auth configuration with "1" as its fallback; a failed
            // cast or parse falls back to 1 as well.
            try
            {
                defaultRtmpParams = int.Parse(((OAuth)StreamAuth).GetConfig("config/rtmpParams", "rtmp_2ch", "1"));
            }
            catch
            {
                defaultRtmpParams = 1;
            }

            // Get extra properties
            if (!string.IsNullOrEmpty(Channel.ExtraPropsXml))
            {
                XmlDocument xmldoc = new XmlDocument();
                try
                {
                    xmldoc.LoadXml(Channel.ExtraPropsXml);
                    XmlNode xe = xmldoc.SelectSingleNode("extra/params");
                    // Older data may hold a bare params element; wrapping it gives the
                    // extra/params path, e.g. "<params pushFmsUrl='...'/>" becomes "<extra><params
                    // pushFmsUrl='...'/></extra>".
                    if (xe == null)
                    {
                        xmldoc.LoadXml(string.Format("<extra>{0}</extra>", Channel.ExtraPropsXml));
                    }
                    xe = xmldoc.SelectSingleNode("extra/params");
                    if (xe != null)
                        _pushFmsUrl = Utils.GetXmlValueDef(xe, "pushFmsUrl", "").Trim();

                    // When the XML holds no URL, whatever is in the text box is used instead.
                    if (string.IsNullOrEmpty(_pushFmsUrl))
                        _pushFmsUrl = txtRtmpUrl.Text.Trim();

                    Channel.RtmpUrl = _pushFmsUrl;

                    // Migrate old config values
                    int rtmpParams;
                    try
                    {
                        // Tries the XML value first, then the channel's own rtmp_2ch setting, then
                        // the default; any parse or lookup exception moves on to the next source.
                        rtmpParams = int.Parse(Utils.GetXmlValueDef(xe, "rtmp_2ch", Channel.GetRtmpConfig("rtmp_2ch")));
                    }
                    catch
                    {
                        try
                        {
                            rtmpParams = int.Parse(Channel.GetRtmpConfig("rtmp_2ch"));
                        }
                        catch
                        {
                            rtmpParams = defaultRtmpParams;
                        }
                    }
                    // The chosen value is kept in the channel's RTMP config, which is why
                    // SetExtraProps drops rtmp_2ch from the XML.
                    Channel.SetRtmpConfig("rtmp_2ch", rtmpParams.ToString());
                }
                catch (Exception x)
                {
                    Trace.WriteLine(string.Format("Failed reading extra properties: {0}", x));
                    return false;
                }
            }

            return true;
        }

        private bool SetExtraProps()
        {
            XmlDocument xmldoc = new XmlDocument();
            try
            {
                XmlNode xe;
                // Three cases get a writable params node: empty data starts from a fresh skeleton,
                // a root other than extra is wrapped, and an extra root without params gets an
                // empty params element appended.
                if (string.IsNullOrEmpty(Channel.ExtraPropsXml))
                {
                    Channel.ExtraPropsXml = "<extra><params/></extra>";
                    xmldoc.LoadXml(Channel.ExtraPropsXml);
                    xe = xmldoc.SelectSingleNode("extra/params");
                }
                else
                {
                    xmldoc.LoadXml(Channel.ExtraPropsXml);
                    xe = xmldoc.SelectSingleNode("extra/params");
                    // A root already named extra is not wrapped again; it falls through to the
                    // append below.
                    if (xe == null && xmldoc.DocumentElement.Name != "extra")
                    {
                        xmldoc.LoadXml(string.Format("<extra>{0}</extra>", Channel.ExtraPropsXml));
                        xe = xmldoc.SelectSingleNode("extra/params");
                    }
                    if (xe == null)
                    {
                        xe = xmldoc.CreateNode(XmlNodeType.Element, "params", null);
                        xmldoc.DocumentElement.AppendChild(xe);
                    }
                }

                if (xe != null)
                {
                    Utils.SetAttribute(xmldoc, xe, "pushFmsUrl", _pushFmsUrl);
                    Utils.SetAttribute(xmldoc, xe, "rtmp_2ch", null); // Remove node
                }

                // The element saved is the document's first node, which in the cases built above
                // is the extra element.
                Channel.ExtraPropsXml = xmldoc.FirstChild.OuterXml;
            }
            catch (Exception x)
            {
                Trace.WriteLine(string.Format("Failed reading extra properties: {0}", x));
                return false;
            }
            return true;
        }

        internal bool GetRtmpFromFlash(out string rtmpUrl, out string streamName)
        {
            rtmpUrl = null;
            streamName = null;

            // Null after DestroyFlash, meaning the movie could not be loaded.
            if (swfAuth == null)
                return false;

            // Reloads the push URL from the stored XML so the movie gets the saved value.
            GetExtraProps();
            DateTime time = DateTime.UtcNow;
            try
            {
                _rtmpUrl = null;
                // If this throws, waiting is cleared, the loop is skipped and the method returns
                // false because _rtmpUrl is still null.
                _flashProxy.Call("StartAuthentication2", _pushFmsUrl, Channel.Username, Channel.Password, 3);
                waiting = true;
                Cursor.Current = Cursors.WaitCursor;
            }
            catch (Exception x)
            {
                Trace.WriteLine(string.Format("Failed authenticating: {0}", x));
                waiting = false;
            }
            // The callback arrives on the UI thread, so the loop sleeps 10 ms and pumps messages
            // on each pass; with no answer it ends after about 15 seconds, e.g. some 1,500 passes.
            while (waiting)
            {
                System.Threading.Thread.Sleep(10);
                Application.DoEvents();
                if (DateTime.UtcNow.Subtract(time).TotalSeconds >= 15) // assume login time timed out
                {
                    waiting = false;
                }
            }
            Cursor.Current = Cursors.Default;
            rtmpUrl = _rtmpUrl;
            streamName = Channel.StreamName;
            // True only when the movie supplied a URL and the channel has a stream name; the
            // stream name always comes from the channel, not from Flash.
            return !string.IsNullOrEmpty(rtmpUrl) && !string.IsNullOrEmpty(streamName);
        }

        object _flashProxy_ExternalInterfaceCall(object sender, Flash.External.ExternalInterfaceCallEventArgs e)
        {
            Flash.External.ExternalInterfaceCall functionCall = e.FunctionCall;
            // Lower-casing makes the name match case-insensitive; unknown names are ignored and
            // every call returns null to the movie.
            string functionName = functionCall.FunctionName.ToLower();
            object[] args = functionCall.Arguments;

            Trace.Write(functionName);
            string report;
            switch (functionName)
            {
                case "setrtmp":
                    if (args != null && args.Length > 0)
                    {
                        report = (string)args[0];
                        Trace.WriteLine(":" + report);

                        // "retrying" is tested first, so a report containing both "retrying" and
                        // "error" keeps the loop waiting.
                        if (report.Contains("retrying")){
						   // RTMP all reset try reauth, ignore
						}
						else if (report.Contains("error"))
						{
							waiting = false;
						}
                        else
						{

							// A literal "null" from the movie, in any case, counts as no URL, e.g.
							// "NULL" gives _rtmpUrl = null and the caller returns false.
							_rtmpUrl = !string.IsNullOrEmpty(report) && !report.Equals("null", StringComparison.OrdinalIgnoreCase) ? report : null;

							waiting = false;
						}
                    }
                    break;

                case "debug":
                    if (args != null && args.Length > 0)
                    {
                        Trace.WriteLine("auth: " + DateTime.UtcNow);
                        Trace.WriteLine(args[0].ToString());
                    }
                    break;
            }
            return null;
        }
        #endregion

        #region Resource Managers
        protected override void LoadResourceManagers()
        {
            base.LoadResourceManagers();

            string name = Assembly.GetExecutingAssembly().GetName().Name;
            // Looks for resource files named after this assembly in the host's localization folder
            // and adds the manager to ResMgrs beside the ones the base class loaded.
            _resourceManager = ResourceManager.CreateFileBasedResourceManager(name, Host.LocalizationPath, null);
            ResMgrs.Add(_resourceManager);
        }
        #endregion

        protected override void OnAfterSave()
        {
            base.OnAfterSave();

            Channel.StreamChannel = Channel.StreamName = txtStreamName.Text.Trim();

            // The user name is left out when it equals the stream name. For example user "u1" and
            // stream "live" give "CalvaLin - u1 - live", while "live" and "live" give "CalvaLin -
            // live".
            Channel.Name = string.Format("{0} - {1}",
                ServiceName,
                (string.Equals(Channel.Username, Channel.StreamChannel) ? Channel.StreamChannel : string.Format("{0} - {1}", Channel.Username, Channel.StreamChannel)));

            Channel.DisplayName = string.Format("{0} - {1}",
                MenuName,
                (string.Equals(Channel.Username, Channel.StreamChannel) ? Channel.StreamChannel : string.Format("{0} - {1}", Channel.Username, Channel.StreamChannel)));
        }

        protected override bool OnBeforeValidate()
        {
            // Trims and copies every field first, so the values reach the channel and auth object
            // even when a check below fails.
            _pushFmsUrl = txtRtmpUrl.Text.Trim();
            txtStreamName.Text = txtStreamName.Text.Trim();

            username.Text = username.Text.Trim();
            password.Text = password.Text.Trim();

            // The visible borderless fields are mirrored into the inherited txtUsername and
            // txtPassword controls and into _oAuth.
            txtUsername.Text = username.Text;
            _oAuth.Username = username.Text;

            txtPassword.Text = password.Text;
            _oAuth.Password = password.Text;

            Channel.StreamName = txtStreamName.Text;
            Channel.StreamChannel = txtStreamName.Text;
            _oAuth.StreamChannel = txtStreamName.Text;

            // Rebinds the hidden channel list to the auth object's channels, showing Key and
            // storing Value, then selects the entry matching the typed stream name.
            BindingSource channels = new BindingSource();
            channels.DataSource = _oAuth.GetChannels();

            cboStreamChannel.DataSource = null;
            cboStreamChannel.BeginUpdate();
            cboStreamChannel.DisplayMember = "Key";
            cboStreamChannel.ValueMember = "Value";
            cboStreamChannel.DataSource = channels;
            cboStreamChannel.EndUpdate();
            cboStreamChannel.SelectedValue = cboStreamChannel.Text = txtStreamName.Text;


            // Runs before the base checks; a failure here skips base.OnBeforeValidate through the
            // short-circuit and fails validation.
            bool extraPropsAreOk = SetExtraProps();
            bool ret = extraPropsAreOk && base.OnBeforeValidate();

            // Checks stop at the first failure, which shows one message and focuses that field.
            if (ret)
            {
                if (string.IsNullOrEmpty(_pushFmsUrl))
                {
                    MessageBox.Show(this, GetLocalizedText("RtmpUrlIsEmpty"), Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    txtRtmpUrl.Focus();
                    ret = false;
                }
                else
                if (!Regex.IsMatch(_pushFmsUrl, @"^(rtmp[ts]?)://[-A-Z0-9+&@#/%?=~_|$!:,.;]*[A-Z0-9+&@#/%=~_|$]", RegexOptions.IgnoreCase))
                {
                    MessageBox.Show(this, GetLocalizedText("RtmpUrlIsInvalid"), Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    txtRtmpUrl.Focus();
                    ret = false;
                }
                else
                if (username.Text.Length == 0)
                {
                    MessageBox.Show(this, GetLocalizedText("UsernameIsEmpty"), Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    username.Focus();
                    ret = false;
                }
                else
                if (password.Text.Length == 0)
                {
                    MessageBox.Show(this, GetLocalizedText("PasswordIsEmpty"), Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    password.Focus();
                    ret = false;
                }
                else
                if (txtStreamName.Text.Length == 0)
                {
                    MessageBox.Show(this, GetLocalizedText("StreamNameIsEmpty"), Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    txtStreamName.Focus();
                    ret = false;
                }
            }

            return ret;
        }

        protected override bool UseKbitAudioRate
        {
            get
            {
                return true;
            }
        }

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // Releases the picture box image before the components are disposed.
            pictureBox1.Image = null;

            StreamAuth = null;

            if (disposing && components != null)
            {
                components.Dispose();
            }

            // The Flash control is only detached from its parent here; DestroyFlash is the method
            // that disposes it.
            if (swfAuth != null)
                swfAuth.Parent = null;

            base.Dispose(disposing);
        }
        #endregion
    }
    
    
    
}
