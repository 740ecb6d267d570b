/*
 * Channel properties form for the streaming service, built on a shared auth object. The
 * constructor restores the saved username and channel ID. On load, the form tries a stored token,
 * then a password sign-in, then fetches app settings. When either credential box is validated, the
 * credentials are trimmed and copied to both the auth object and the channel, a new token is
 * requested if they changed, and the channel and ingest combo boxes are refilled. Saving splits
 * the selected channel value on '@' into stream name, channel ID and link, and a lazily created
 * monitor polls viewer counts.
 */
namespace LorreTia
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using BriviRa.StreamingSdk;
    using BriviRa.Quamelix.AddinFramework;

    public partial class frmLorreTia : ChannelPropsForm1
    {
        /// <summary>
        /// Shared by every flow below; the constructor also publishes it as the base StreamAuth.
        /// </summary>
        AuthLorreTia oauth;
        /// <summary>
        /// Created once in CreateStreamMonitor and reused for every later call.
        /// </summary>
        LiveStats monitor;
        /// <summary>
        /// Combined with the username, this forms the key under which token profiles are loaded and
        /// stored.
        /// </summary>
        public static Guid ServiceId = new Guid("B1ABBE9A-AA66-43A9-B04A-68AA857D36DE");
        public static string ServiceName = "LorreTia";

        public frmLorreTia()
        {
            InitializeComponent();
            _serviceName = ServiceName;

            // In the designer, only the layout is built; no auth object exists and no parameters
            // are loaded.
            if (DesignMode)
               return;

            StreamAuth = oauth = new AuthLorreTia(this);
            LoadParam();
        }

        public static string MenuName = "LorreTia.tv";
        public static Bitmap ServiceIcon = Properties.Resources.lorretia_16x16;

        protected override void OnLoad(EventArgs e)
        {
            // A stored token for this username is tried first; a password sign-in only happens
            // when no usable stored token exists, and a new channel has no credentials yet.
            if (!oauth.IsAuthorized)
               LoadTokenCredentials();

            if (!oauth.IsAuthorized && Channel != null)
            {
               oauth.Username = Channel.Username;
               oauth.Password = Channel.Password;

               using (new WaitCursor())
               {
                  // Failures are swallowed (message exceptions silently, others logged), so the
                  // form still opens without authorisation.
                  try
                  {
                     oauth.GetNewToken(new ErrorJson { error_code = "refresh-fail" });
                  }
                  catch (ShowMessageException) { }
                  catch (Exception ex)
                  {
                     Debug.Print(ex.ToString());
                     Utils.LogException(ex);
                  }
               }
            }

            // Runs whether or not sign-in succeeded.
            LoadAppSettings();
            base.OnLoad(e);
        }

        void LoadAppSettings()
        {
           using (new WaitCursor())
           {
              try
              {
                 var appSettings = oauth.GetAppSettings();
                 // A failed response leaves the sign-up link at its designer default.
                 if (!appSettings.success)
                    return;

                 if(!string.IsNullOrEmpty(appSettings.register_url))
                     SignUpLinkUrl = appSettings.register_url;
              }
              catch (Exception ex)
              {
                  Debug.Print(ex.ToString());
                  Utils.LogException(ex);
              }
           }
        }
                
        protected override void OnAfterSave()
        {
           base.OnAfterSave();

           // The value has the form "stream@channelid@link". For example, "abc@42@x" gives
           // StreamName "abc", channel_id "42" and Link "x". A null selection converts to an empty
           // string, which splits into one empty element, so StreamName is always assigned.
           var result = Convert.ToString(cboStreamChannel.SelectedValue).Split('@');
           if (result.Length >= 1)
               Channel.StreamName  = result[0];

           if(result.Length >= 2)
              Channel.SetRtmpConfig("channel_id", oauth.ChannelId = result[1]);
           
           if (result.Length >= 3)
               Channel.Link = result[2];
        }

        void LoadChannels()
        {
            // Only fetches when authorised and the channel list is still empty, so repeated calls
            // do not reload a filled list.
            fetchChannels = oauth.IsAuthorized && cboStreamChannel.Items.Count == 0;

            if (fetchChannels)
            {
               using (new WaitCursor())
               {
                  var channels = new Dictionary<string, string>();
                  Exception error = null;
                  bool show = false;
                  try
                  {
                      // One chained assignment writes the trimmed value back to the text box, the
                      // channel and the auth object.
                      oauth.Username = Channel.Username = txtUsername.Text = txtUsername.Text.Trim();
                      oauth.Password = Channel.Password = txtPassword.Text = txtPassword.Text.Trim();
                      channels = oauth.GetChannels();
                  }
                  catch (ShowMessageException exs)
                  {
                     error = exs;
                     show = true;
                  }
                  catch (Exception ex)
                  {
                     error = ex;
                     Debug.Print(error.ToString());
                     Utils.LogException(error);
                  }
                  finally
                  {
                     // The dictionary starts empty, so an exception also leads here. The message
                     // shows the ShowMessageException text when there is one, and otherwise the
                     // localized empty-channel text.
                     if (channels.Count == 0)
                     {
                        MessageBox.Show(show ? error.Message : GetLocalizedText("StreamChannelIsEmpty"), Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                     }
                  }

                  // Binding even an empty dictionary clears any stale channel entries.
                  BindChannels(channels);

                  var dict = new Dictionary<string, string>();
                  error = null;
                  show = false;
                  try
                  { 
                      // The ingest fetch is independent of the channel fetch and follows the same
                      // error pattern, with a general web API message as its fallback.
                      dict = oauth.GetRtmpTargets();
                    
                  }
                  catch (ShowMessageException exs)
                  {
                     error = exs;
                     show = true;
                  }
                  catch (Exception ex)
                  {
                     error = ex;
                     Debug.Print(error.ToString());
                     Utils.LogException(error);
                  }
                  finally
                  {
                     if (dict.Count == 0)
                     {
                        MessageBox.Show(show ? error.Message : GetLocalizedText("msgGeneralWebApiError"), Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                     }
                  }

                  BindIngests(dict);
               }
            }
        }

        void BindIngests(Dictionary<string, string> ingests)
        {
           var dataSource = new BindingSource { DataSource = ingests };

           // Detaching the old source first lets the display and value members change before the
           // new data is attached; the key is shown and the value is kept.
           cboIngest.DataSource = null;
           cboIngest.BeginUpdate();
           cboIngest.DisplayMember = "Key";
           cboIngest.ValueMember = "Value";
           cboIngest.DataSource = dataSource;
           cboIngest.EndUpdate();

           // Selection priority is the preferred RTMP URL, then the saved RTMP URL, then the first
           // entry if any exist.
           if (!string.IsNullOrEmpty(Channel.PreferredRtmpUrl))
               cboIngest.SelectedValue = Channel.PreferredRtmpUrl;
           else if (!string.IsNullOrEmpty(Channel.RtmpUrl))
               cboIngest.SelectedValue = Channel.RtmpUrl;
           else if (cboIngest.Items.Count > 0)
               cboIngest.SelectedIndex = 0;
        }

        void BindChannels(Dictionary<string, string> channels)
        {
            var dataSource = new BindingSource { DataSource = channels };

            cboStreamChannel.DataSource = null;
            cboStreamChannel.BeginUpdate();
            cboStreamChannel.DisplayMember = "Key";
            cboStreamChannel.ValueMember = "Value";
            cboStreamChannel.DataSource = dataSource;
            cboStreamChannel.EndUpdate();
            // Restores the selection by its displayed text, then derives StreamName from the
            // value's first '@' part, as OnAfterSave does.
            cboStreamChannel.Text = Channel.StreamChannel;

            var result = Convert.ToString(cboStreamChannel.SelectedValue).Split('@');
            if (result.Length >= 1)
               Channel.StreamName = result[0];
        }
        
        void LoadParam()
        {
            // A new channel with no username has nothing to restore.
            if (Channel == null || string.IsNullOrEmpty(Channel.Username))
                return;

            txtUsername.Text = Channel.Username;
            // Reads the same "channel_id" key that OnAfterSave writes.
            oauth.ChannelId  = Channel.GetRtmpConfig("channel_id");
        }

        internal void LoadTokenCredentials()
        {
           if (Channel == null || string.IsNullOrEmpty(Channel.Username))
                return;

           // Loads the first stored profile whose username matches exactly under string.Equals,
           // which is ordinal and case-sensitive; a missing match leaves the token unloaded.
           var spList = ServicePropertiesList.Deserialize(Host.LoadShareServiceData(ServiceId + Channel.Username));
           if (spList.Count > 0)
           {
                foreach (var sp in spList)
                {
                   if (!string.Equals(sp.GetStringProperty("username"), Channel.Username))
                      continue;

                   oauth.LoadToken(sp);
                   break;
                }
           }
        }

        public bool SaveTokenCredentials(AccessTokenJson json)
        {
            oauth.AccessTokenJson = json;
            // The new account replaces that user's profile in the list and the whole list is stored
            // under the current username.
            ServiceProfiles.RemoveAll(sp => string.Equals(sp.GetStringProperty("username"), oauth.Username));
            ServiceProfiles.Add(oauth.CreateNewAccount());
            Host.StoreShareServiceData(ServiceId + oauth.Username, ServiceProfiles.Serialize());

            // Reports the auth state after the new token is assigned and persisted.
            return oauth.IsAuthorized;
        }

        /// <summary>
        /// Both the username and password boxes raise this on Validated.
        /// </summary>
        private void txtUsername_Validated_1(object sender, EventArgs e)
        {
           // Re-enables the flag that the Validating handler cleared.
           FetchChannelsOnUsernameInput = true;

           txtUsername.Text = txtUsername.Text.Trim();
           txtPassword.Text = txtPassword.Text.Trim();
           // A change in either field counts only when both fields are non-empty. For example,
           // username "u" unchanged with password "a" changed to "b" gives true, but an empty
           // password gives false.
           bool getNewToken = (oauth.Username != txtUsername.Text
                                 || oauth.Password != txtPassword.Text)
                                 && txtUsername.Text.Length > 0
                                 && txtPassword.Text.Length > 0;

           oauth.Username = Channel.Username = txtUsername.Text;
           oauth.Password = Channel.Password = txtPassword.Text;

           // An already authorised auth object skips the token request even when the credentials
           // changed.
           if (getNewToken && !oauth.IsAuthorized)
           {
              try
              {
                 using (new WaitCursor())
                    oauth.GetNewToken(new ErrorJson { error_code = "token-fail" });
              }
              catch (ShowMessageException exs)
              {
                 MessageBox.Show(exs.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
              }
              catch (Exception ex)
              {
                 Debug.Print(ex.ToString());
                 Utils.LogException(ex);
                 MessageBox.Show(GetLocalizedText("msgGeneralWebApiError"), Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
              }
           }

           // Without authorisation, both combo boxes are cleared by binding empty dictionaries.
           if (oauth.IsAuthorized)
              LoadChannels();
           else
           {
              BindChannels(new Dictionary<string, string>());
              BindIngests(new Dictionary<string, string>());
           }

           // Recomputed after binding, so a filled channel list turns fetching off.
           fetchChannels = oauth.IsAuthorized && cboStreamChannel.Items.Count == 0;
        }

        public override IStreamStat CreateStreamMonitor(string channelName)
        {
           if (monitor == null)
           {
              // The interval is 15000, and the callback pushes viewer counts; the same instance is
              // returned regardless of channelName.
              monitor = new LiveStats() { Interval = 15000 };
              monitor.SetFetchChannelMetricsHandler(OnFetchChannelMetrics);
           }

           return monitor;
        }

        void OnFetchChannelMetrics()
        {
            // Rebuilds a missing auth object, taking the username from the channel when the new
            // object has none.
            if (oauth == null)
            {
               oauth = new AuthLorreTia(this);
               if (string.IsNullOrEmpty(oauth.Username) && Channel != null)
                  oauth.Username = Channel.Username;
            }
            var info = oauth.GetLiveStats();
            // Null stats leave the monitor's viewer count unchanged.
            if (info == null)
                return;

            monitor.SetViewerCount(info.channel.viewers);
        }

        protected override bool UseKbitAudioRate { get { return true; }}

        //Dont want tell us username error to pop up when we tab to password box
        private void txtUsername_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Validated sets the flag back to true after this handler runs.
            FetchChannelsOnUsernameInput = false;
        }

        protected override void OnBeforeFixChannelSettings(bool isEditing)
        {
            base.OnBeforeFixChannelSettings(isEditing);

            // Preinstalled channels are reset to their defaults before the base logic fixes
            // settings.
            if ((Channel != null) && Channel.IsPreInstalled)
            {
                Channel.CopyFrom2(ChannelDefaults2);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the image, unhooks both handlers and detaches StreamAuth before the
            // components are disposed.
            pictureBox1.Image = null;

            txtUsername.Validated -= txtUsername_Validated_1;
            txtUsername.Validating -= txtUsername_Validating;
            StreamAuth = null;

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
