/*
 * Provides the YouTube Live properties form: it adds title, description, tags, category, privacy
 * and backup-server fields to the inherited channel form and runs OAuth authorization through an
 * oAuthYouTubeLive object. On load, OnLoad restores saved tokens, fills the combo boxes and
 * reloads stored fields. Validation checks those fields and then asks oauth.GetRtmp to prepare the
 * stream, and OnAfterSave writes the fields into the channel's RTMP config. Token profiles are
 * stored by the host under the service GUID joined with the username, and LoadTokenCredentials
 * reads them back under the same key. numMaxBitrate3 sits over numMaxBitrate2 and follows its
 * location and size, and SetVideoBitrateLimits keeps its value within range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

using Google.Apis.Youtube.v3.Data;
using GoogleServicesAPI.YouTube;

using BriviRa.Quamelix.AddinFramework;
using BriviRa.StreamingSdk;

using QuameLix.ControlLibrary;

namespace YouTubeLive
{
	public partial class frmYouTubeLive : ChannelPropsForm1
	{
		// Client ID, Client Secret for YouTube Live
		internal const string mClientId = "YOUR_CLIENT_ID.apps.googleusercontent.com";
		internal const string mClientSecret = "YOUR_CLIENT_SECRET";
		/// <summary>
		/// Joined with the username to form the key under which the host stores and loads this
		/// service's serialized token profiles, so writing and reading must build the key the same
		/// way.
		/// </summary>
		private Guid _serviceId = new Guid("6CAFFE7A-3C74-4eab-960E-48E944BF5CA8");

		// The object manages the oAuth authentication
		private oAuthYouTubeLive oauth;

		/// <summary>
		/// Used as the first part of the display name built by SetChannelDisplayName and copied
		/// into _serviceName in the constructor.
		/// </summary>
		public static string ServiceName = "YouTubeLive";
		/// <summary>
		/// Used in the license prompt text, in the purchase query string and in the balloon tooltip
		/// title.
		/// </summary>
		public static string MenuName = "YouTube Live";
		public static System.Drawing.Bitmap ServiceIcon = Properties.Resources.youtube_icon3;


		// Used in bandwidth test
		private string bwTestId;
		/// <summary>
		/// Hold the channel's size and mixer-resolution flag from before a bandwidth test so
		/// OnAfterTestBandwidth can put them back.
		/// </summary>
		private int origWidth;
		private int origHeight;
		private bool origDontUseDefaultMixerResolution;
		/// <summary>
		/// Audio bitrate parsed from the audio bitrate text, in kbit when UseKbitAudioRate converts
		/// it. It sets the upper and lower limits for the video max bitrate.
		/// </summary>
		private float kbitAudioRate;
		/// <summary>
		/// Upper and lower limits for numMaxBitrate3, recomputed by SetVideoBitrateLimits. The
		/// lower limit is also checked in ChannelIsValid2.
		/// </summary>
		private int maximumMaxrate;
		private int minimumMaxrate;
		/// <summary>
		/// Keeps the encoding dialog passed to OnVideoEncodingConfigBeforeShowDialog so that the
		/// OnAfterInitFields_Vec callback can reach its controls.
		/// </summary>
		private VideoEncodingConfig custVec;

		/// <summary>
		/// Created lazily by CreateStreamMonitor and reused on later calls.
		/// </summary>
		public StreamMonitor YTMonitor;

		public frmYouTubeLive()
			: base()
		{
			// The designer controls must exist before the handler and image changes below touch
			// them.
			InitializeComponent();

			_serviceName = ServiceName;

			// The same oAuthYouTubeLive instance serves as the base form's StreamAuth and as this
			// form's oauth field, so both use one token state.
			if (!DesignMode) StreamAuth = oauth = new oAuthYouTubeLive(this);
			oauth.MaxBitrateToBufferSizeMultiplier = MaxBitrateToBufferSizeMultiplier;
			oauth.UseKbitAudioRate = UseKbitAudioRate;

			// Detaches the inherited username handlers, because in this form the username box
			// holds an e-mail before authorization and a read-only username after it.
			this.txtUsername.Validated -= this.txtUsername_Validated;
			this.txtUsername.TextChanged -= this.txtUsername_TextChanged;

			this.lblAuthorize.BackgroundImage = BriviRa.Quamelix.AddinFramework.Properties.Resources.button_bg;

			// Gives the Authorize label the inherited button-style mouse and paint behaviour. Its
			// click switches between authorizing and deauthorizing.
			this.lblAuthorize.MouseDown += new MouseEventHandler(this.lbl_MouseDown);
			this.lblAuthorize.Leave += new EventHandler(this.lbl_Leave);
			this.lblAuthorize.MouseHover += new EventHandler(this.lbl_MouseHover);
			this.lblAuthorize.MouseLeave += new EventHandler(this.lbl_MouseLeave);
			this.lblAuthorize.MouseUp += new MouseEventHandler(this.lbl_MouseUp);
			this.lblAuthorize.Paint += new PaintEventHandler(this.lbl_Paint);
			this.lblAuthorize.Click += new System.EventHandler(this.btnGetAuth2_Click);
		}


		// This is the constructor we use so the service won't be constructed if we don't 
		// have a license, since we want to be able to prompt the user to buy a license.
		public frmYouTubeLive(ChannelPropsArgs args) : this()
		{
			// Host is assigned inside the condition. When args or its host is null, the license
			// check is skipped.
			if (args != null && (Host = args.AddinHost) != null)
			{
				if (!Host.HasLicense())
				{
					string tmpMenuName = "nm=" + MenuName;

					// Adds the required query strings and the menu name to a purchase dialog URL
					// shown by the host prompt.
					String buyUrl = BriviRa.Quamelix.AddinFramework.Utils.AddRequiredQueryStrings("https://api.xsplit.com/broadcaster/dialog/purchase_point/index.php", "a_w=0", tmpMenuName);
					DialogResult userAction = Host.ShowPrompt(buyUrl, GetLocalizedText("lblLoginTitle"), "StartStream");
					// A Retry answer from the host prompt falls back to a local Yes/No license
					// offer. Only Yes opens the buy page.
					if (userAction == DialogResult.Retry)
						userAction = MessageBox.Show(String.Format(GetLocalizedText(String.Format("msgLicenseOffer_{0}", "StartStream")), MenuName), GetLocalizedText("lblLoginTitle"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (userAction == DialogResult.Yes)
						QuameLix.ControlLibrary.Utils.OpenLinkInBrowser(BriviRa.Quamelix.AddinFramework.Utils.AddRequiredQueryStrings(ChannelProps.BuyPageUrl, "pp=StartStream", tmpMenuName));
					// The form disposes itself and throws, so without a license the caller never
					// gets a usable form and must handle ChannelPropsCanceledException.
					Dispose();
					throw new ChannelPropsCanceledException("no license");
				}
			}
		}

		// when the form section is loaded this runs. OnLoad runs FIRST, THEN OnBeforeFixChannelSettings(), at this point existing values will be read
		// We enumerate the categories and populate the drop down for selection
		protected override void OnLoad(EventArgs e)
		{
			// Called again after base.OnLoad because the base load can change the order of the
			// children. The overlay must stay above numMaxBitrate2 to hide it.
			this.numMaxBitrate3.BringToFront();

			this.TooltipControl = this.toolTip1;

			base.OnLoad(e);

			// Needed to preserve Z-ordering.
			this.numMaxBitrate3.BringToFront();
			// Copies the step size so the overlay moves by the same increments as the control it
			// covers.
			this.numMaxBitrate3.Increment = this.numMaxBitrate2.Increment;

			// Runs before LoadParam so that LoadParam's Authorized check sees any token loaded
			// from the stored profile.
			LoadTokenCredentials();

			// add dropdown items for channel categories
			cboCategory.DataSource = new BindingSource(oauth.YTClient.Categories, null);
			// Key is the text shown and Value the stored category value. "Games" is the default
			// that LoadParam replaces for channels that already have a saved category.
			cboCategory.DisplayMember = "Key";
			cboCategory.ValueMember = "Value";
			cboCategory.SelectedValue = "Games";

			cboPrivacy.DataSource = Enum.GetValues(typeof(YouTubeClient.YouTubeVideoPrivacy));
			// The privacy index is saved and restored as a number, so it depends on the order of
			// the YouTubeVideoPrivacy enum values.
			cboPrivacy.SelectedIndex = 0;
			// initialize the text fields.
			LoadParam();

			// I'm two lazy to write an XML parser for this balloon thingy, it's more readable with JSON anyways :)
			string resolution = Host.GetProperty("resolution").Replace(",", " x ");
			// Maps known sizes to a short label. For example, a host resolution of "1280,720"
			// becomes "1280 x 720" and then "720p". Any other size keeps the "W x H" text as its
			// label.
			string resName = resolution.Equals("426 x 240") ? "240p" :
				resolution.Equals("640 x 360") ? "360p" :
				resolution.Equals("854 x 480") ? "480p" :
				resolution.Equals("1280 x 720") ? "720p" :
				resolution.Equals("1920 x 1080") ? "1080p" :
				resolution;

			// For 720p this builds {"key":"720p", "size":"1280 x 720"}. Both values are inserted
			// without escaping.
			string json = "{\"key\":\"" + resName + "\", \"size\":\"" + resolution + "\"}";

			
			var wei = Host.GetWeiScore();

			// Splits into at most two parts, so "1280 x 720" gives width 1280 and height 720. The
			// Convert calls throw if either part is not a number.
			string[] wh = resolution.Split(new string[] { " x " }, 2, StringSplitOptions.None);

			mixerWidth = Convert.ToInt32(wh[0]);
			mixerHeight = Convert.ToInt32(wh[1]);

			// Checks whether the host's score says this machine can reach 30 fps at the mixer
			// size. The result is shown in the balloon.
			bool capable = wei.IsFpsCapable(30M, mixerWidth, mixerHeight);

			// This is a special balloon tooltip for our logo of which it pops up when you hover it, shows how much upload is required
			balloonTip = new fBalloontip(MenuName, json, (int)kbitAudioRateRounded, capable);



			// isAdding is set in OnBeforeFixChannelSettings when there is no channel. Only new
			// channels get a max bitrate suggested for the mixer size and audio rate, and only
			// when it differs from the current value.
			if (isAdding)
			{
				decimal newMaxBitrate = oAuthYouTubeLive.GetNewMaxBitrate(mixerWidth, mixerHeight, numMaxBitrate3.Value, (decimal)kbitAudioRateRounded, true);
				if (newMaxBitrate != numMaxBitrate3.Value)
				{
					numMaxBitrate3.Value = newMaxBitrate;
				}
			}

		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Closes and disposes the balloon after the base close logic runs. The field is then
			// cleared so the mouse handlers no longer see the old instance.
			base.OnClosing(e);

			if (balloonTip != null && !balloonTip.IsDisposed)
			{
				balloonTip.Close();
				balloonTip.Dispose();
			}
			balloonTip = null;
		}

		// This is called after Saving
		protected override void OnAfterSave()
		{
			base.OnAfterSave();

			//Get and set category and description
			this.Channel.SetRtmpConfig("channel_category", cboCategory.SelectedValue.ToString());
			// Both the category value and its display text are stored. SetChannelDisplayName
			// prefers the text and falls back to the value when the text is empty.
			this.Channel.SetRtmpConfig("channel_category_name", cboCategory.Text);
			this.Channel.SetRtmpConfig("videoId", oauth.VideoId);
			this.Channel.SetRtmpConfig("description", txtDescription_1.Text);
			this.Channel.SetRtmpConfig("tags", txtTags.Text);
			// Privacy is saved as the combo index and isAdhoc as the inverse of cbDetails.
			// LoadParam reverses both conversions.
			this.Channel.SetRtmpConfig("privacy", cboPrivacy.SelectedIndex.ToString());
			this.Channel.SetRtmpConfig("isAdhoc", (!cbDetails.Checked).ToString());
			this.Channel.SetRtmpConfig("useBackupServer", cbBackupServer.Checked.ToString());
			// For example "YouTubeLive - user - My Stream". The title is also kept in
			// StreamChannel, which LoadParam reads back into txtTitle.
			this.Channel.Name = _serviceName + " - " + Channel.Username + " - " + txtTitle.Text;
			this.Channel.StreamChannel = txtTitle.Text;

			//The RTMP information will be updated on the next Video Stream start, will be updated in volatile memory and not be saved in the XML.
			this.Channel.RtmpUrl = "0";

			// Written as "0" here. The comment above explains that the actual values are filled in
			// when the next stream starts.
			this.Channel.PreferredRtmpUrl = "0";
			this.Channel.StreamName = "0";

			SetChannelDisplayName(MenuName, Channel, false);
		}

		protected override bool OnBeforeValidate()
		{
			// A read-only username means authorization completed. The inherited validation needs a
			// password, so a fixed placeholder is put in every password slot below.
			System.Diagnostics.Debug.WriteLine("OnBeforeValidate() called");
			// something in the library needs a password field, we don't need the redundant entry so we just set it to some filler.
			if (!oauth.YTClient.Authorized || txtUsername.ReadOnly == false)
			{
				MessageBox.Show(this, "Please authenticate a user first.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			// Fields are trimmed before the checks. An empty title defaults to "<username>'s
			// Stream".
			txtUsername.Text = txtUsername.Text.Trim();
			txtTitle.Text = txtTitle.Text.Trim();
			if (txtTitle.Text.Length == 0)
				txtTitle.Text = txtUsername.Text + "'s Stream";

			// Forces the first stream-channel entry, since this form uses txtTitle instead of a
			// channel choice.
			cboStreamChannel.SelectedIndex = 0;

			this.txtPassword.Text = this.Channel.Password = oauth.Password = "password";

			// The base result can be overridden below. Username and token failures set result to
			// false and fall through, while title, description and tag failures return at once.
			var result = base.OnBeforeValidate();

			if (txtUsername.Text.Length == 0)
			{
				MessageBox.Show(this, GetLocalizedText("UsernameIsEmpty"), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				txtUsername.Focus();
				result = false;
			}
			else if (string.IsNullOrEmpty(oauth.AccessToken))
			{
				MessageBox.Show(this, GetLocalizedText("NoAuthenticationExists"), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				txtUsername.Focus();
				result = false;
			}
			else if (txtTitle.Text.Length > 100)
			{
				// Limits of 100, 5000 and 500 characters apply to the title, description and the
				// whole tag string, and '<' and '>' are refused in each. txtTitle_Leave and the
				// other Leave helpers repeat these checks.
				MessageBox.Show(this, "The title cannot be more than 100 characters (currently at " + txtTitle.Text.Length + ").", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				txtTitle.Focus();
				return false;
			}
			else if (txtTitle.Text.Contains('<') || txtTitle.Text.Contains('>'))
			{
				MessageBox.Show(this, "The title cannot not contain the characters '<' and '>'.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				txtTitle.Focus();
				return false;
			}
			else if (txtDescription_1.Text.Length > 5000)
			{
				MessageBox.Show(this, "The description cannot be more than 5000 characters (currently at " + txtDescription_1.Text.Length + ").", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				txtDescription_1.Focus();
				return false;
			}
			else if (txtDescription_1.Text.Contains('<') || txtDescription_1.Text.Contains('>'))
			{
				MessageBox.Show(this, "The description cannot contain the characters '<' and '>'.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				txtDescription_1.Focus();
				return false;
			}
			else if (txtTags.Text.Length > 500)
			{
				MessageBox.Show(this, "The total of all tags may not be more than 500 characters (currently at " + txtTags.Text.Length + ").", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				txtTags.Focus();
				return false;
			}
			else if (txtTags.Text.Contains('<') || txtTags.Text.Contains('>'))
			{
				MessageBox.Show(this, "Tags may not contain the characters '<' and '>'.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				txtTags.Focus();
				return false;
			}
			else
			{
				// Each comma-separated tag is trimmed and checked against a 30-character limit,
				// and the trimmed list is written back even when one tag fails. For example, " a ,
				// b" becomes "a,b".
				string[] tags = txtTags.Text.Split(',');
				for (int i = 0; i < tags.Length; ++i)
				{
					tags[i] = tags[i].Trim();
					if (tags[i].Length > 30)
					{
						MessageBox.Show(this, "The tag '" + tags[i] + "' is over the limit of 30 characters required by YouTube.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						txtTags.Focus();
						result = false;
						break;
					}
				}
				txtTags.Text = String.Join(",", tags);
			}

			// Only after every check passes are title, username and category copied to oauth.
			// GetRtmp then decides the final result.
			if (result)
			{
				oauth.Title = txtTitle.Text;
				oauth.Username = txtUsername.Text;

				oauth.ChannelCategory = Convert.ToString(cboCategory.SelectedValue);

				StartStreamArgs args = new StartStreamArgs();
				args.Channel = Channel;
				result = oauth.GetRtmp(args);
			}
			return result;
		}

		// this is called when we press the authorize button, a window pops up asking for the Google login, after that the access tokens and streaming keys will be returned
		private void btnGetAuth2_Click(object sender, EventArgs e)
		{
			bool bGetAuth = false;

			// The username box being read-only is the only marker of the authorized state, so this
			// branch deauthorizes.
			if (txtUsername.ReadOnly)
			{
				//DO A DEAUTHORIZATION

				// remove previous entry. Should only have 1, but I wouldn't want the whole thing to break when
				// there are 2 entries. I'm not that confident in the code yet.
				foreach (var profile in ServiceProfiles)
				{
					if (profile.GetStringProperty("username").Equals(txtUsername.Text) && profile.GetStringProperty("refresh_token").Equals(oauth.RefreshToken))
					{
						// The loop stops at the first profile whose username and refresh token
						// both match. The break is required because removing an item while the
						// foreach continues would invalidate the enumeration.
						ServiceProfiles.Remove(profile);
						break;
					}
				}

				txtUsername.Text = "";
				txtPassword.Text = "";
				txtUsername.ReadOnly = false;
				lblAuthorize.Text = "Authorize";
				Channel.Username = "";
				Channel.Password = "";
				Channel.PreferredRtmpUrl = "";
				Channel.RtmpUrl = "";
				Channel.StreamName = "";
				Channel.StreamChannel = "";
				// Clears the UI and channel credentials first, then revokes the token held by
				// oauth.
				oauth.RevokeToken();
			}
			else
			{
				//OBTAIN AUTHORIZATION FIRST
				txtUsername.Text = txtUsername.Text.Replace(" ", "");

				// Spaces are removed first. An empty entry skips the check and goes straight to
				// the login dialog.
				if (txtUsername.Text.Length != 0)
				{
					if (!System.Text.RegularExpressions.Regex.IsMatch(txtUsername.Text, @"^(?("")(""[^""]+?""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9]{2,17}))$", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
					{
						// If the text is not a full address but is a valid local part, a fixed
						// mail domain is appended. Anything else is refused with a warning.
						if (System.Text.RegularExpressions.Regex.IsMatch(txtUsername.Text, @"^(?("")(""[^""]+?""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])))", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
							txtUsername.Text += "@gmail.com";
						else
						{
							MessageBox.Show(this, "Please enter a valid e-mail address.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return;
						}
					}
				}

				DialogResult result;
				// The dialog receives the authorization URI, client credentials, the typed address
				// and the shared YouTube client. It disposes when the using block ends.
				using (var form = new oAuth2(oauth.YTClient.GetAuthorizationUri(), mClientId, mClientSecret, txtUsername.Text, oauth.YTClient))
				{
					result = form.ShowDialog();

					if (result == DialogResult.OK)
					{
						// If the code got back is accepted, we'll get the tokens
						if (oauth.YTClient.Authorized)
						{
							oauth.AccessToken = oauth.YTClient.AccessToken;
							oauth.RefreshToken = oauth.YTClient.RefreshToken;
							oauth.TokenExpiry = oauth.YTClient.AccessTokenExpiry.ToString();
							oauth.TokenIssued = oauth.YTClient.AccessTokenIssued.ToString();
							// Authorization only counts as successful when access token, refresh
							// token and expiry are all non-empty after being copied from the
							// client.
							if (!String.IsNullOrEmpty(oauth.AccessToken) && !String.IsNullOrEmpty(oauth.RefreshToken) && !String.IsNullOrEmpty(oauth.TokenExpiry))
								bGetAuth = true;
						}
						else
						{
							oauth.ResetYouTubeClient();
							MessageBox.Show(this, form.Error, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}
					}
				}

				//Get Profile
				string userName = "";
				if (bGetAuth)
				{
					bGetAuth = false;
					using (new WaitCursor())
					{

						// Listing live streams confirms API access before anything is stored. On
						// success the real username replaces the typed e-mail and the box becomes
						// read-only.
						if (oauth.YTClient.ListLiveStreams(true) != null)
						{
							bGetAuth = true;
							txtUsername.Text = userName = oauth.GetUsername();
							txtUsername.ReadOnly = true;
							txtPassword.Text = "password";
							lblLiveUsername.Text = "Username:";
							if (txtTitle.Text.Length == 0)
								txtTitle.Text = userName + "'s Stream";

							// These channel values are placeholders until GetRtmp or stream start
							// supplies the real ones. The username set here is the one that
							// LoadTokenCredentials later uses to build the storage key.
							this.Channel.RtmpUrl = "0";
							this.Channel.StreamName = "0";
							this.Channel.Username = userName;
							this.Channel.Password = "0";
							this.Channel.StreamChannel = "Default";
						}
						else
						{
							// A null listing result means the API call failed. The token is
							// revoked and the client reset so no partial authorization remains.
							System.Diagnostics.Debug.Print("YouTube Live last exception: {0}", oauth.YTClient.LastException.ToString());
							// If we have gotten this exception, then the API returned something other than 200
							// this implies that user doesn't have a channel. For now we'll just complain.
							oauth.RevokeToken();
							oauth.ResetYouTubeClient();
							MessageBox.Show(this, "There was an error in accessing the YouTube Live API. You may not have access to YouTube Live.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}
					}
				}

				// now we've gotten the authorization, store the account profile
				if (bGetAuth)
				{
					// Saves the new profile in the host under the service GUID plus username, the
					// same key that LoadTokenCredentials reads.
					ServiceProfiles.Add(oauth.CreateNewAccount(userName));
					Host.StoreShareServiceData(_serviceId.ToString() + userName, ServiceProfiles.Serialize());
					lblAuthorize.Text = "Deauthorize";

				}
			}
		}

		protected override void OnVideoEncodingConfigBeforeShowDialog(QuameLix.ControlLibrary.VideoEncodingConfig vec)
		{
			base.OnVideoEncodingConfigBeforeShowDialog(vec);
			// Resolution, keyframe interval, buffer and CBR are locked, and CBR is forced on. The
			// dialog is kept in custVec so the reset callback can refill its fields.
			vec.cboResolution.Enabled = false;
			vec.numKeyInt.Enabled = false;
			vec.numBuffer.Enabled = false;
			vec.numBuffer2.Enabled = false;
			vec.chkCBR.Enabled = false;
			vec.d_keyint = ChannelDefaults2.KeyInt;
			vec.mode = cboMode.Text;
			vec.cbr = true;
			vec.AfterInitFields = OnAfterInitFields_Vec;
			custVec = vec;
		}

		private void OnAfterInitFields_Vec(bool reset)
		{
			if (reset)
			{
				custVec.txtExtra.Text = "&ex:profile:main";
				// new decimal(20, 0, 0, false, 1) is 20 with one decimal place, that is 2.0.
				custVec.numKeyInt.Value = new decimal(20, 0, 0, false, 1);
				custVec.chkCBR.Checked = true;
				// On reset both buffer boxes are set to the overlay's max bitrate times the
				// multiplier, the same formula that numMaxBitrate3_ValueChanged uses.
				custVec.numBuffer.Value = custVec.numBuffer2.Value = numMaxBitrate3.Value * MaxBitrateToBufferSizeMultiplier;
			}
		}

		// This is a function used to initialize all default field parameters for the add/edit dialog boxes.
		private void LoadParam()
		{
			// Starts in the unauthenticated state with codec, mode and audio controls disabled. A
			// new channel, or one without a username, stops at the early return below.
			txtUsername.Text = "";
			lblLiveUsername.Text = "Email:";
			txtUsername.ReadOnly = false;
			cboCodec.Enabled = false;
			cboMode.Enabled = false;
			lblVStrictCBR.ForeColor = lblStrictCBR.ForeColor;
			lblNVKeyint.ForeColor = lblNMaxKeyint2.ForeColor;
			lblNVBuffer.ForeColor = lblNBuffer2.ForeColor;

			cboAudioCodec.DrawMode = DrawMode.Normal;
			cboAudioCodec.DrawItem -= this.PresetComboBox_DrawItem;
			cboAudioCodec.DropDownClosed -= this.PresetComboBox_DropDownClosed;

			cboAudioCodec.Enabled = false;
			cboAudioBitrate.Enabled = false;
			cboAudioFormat.Enabled = false;


			if (Channel == null || string.IsNullOrEmpty(Channel.Username)) return;

			// When oauth already holds an authorized client, the form switches to the Deauthorize
			// state and shows the profile's username as read-only.
			if (oauth.YTClient.Authorized)
			{
				lblLiveUsername.Text = "Username:";
				lblAuthorize.Text = "Deauthorize";
				this.Channel.Username = this.txtUsername.Text = oauth.YTClient.UserProfile.UserName;
				this.txtUsername.ReadOnly = true;
			}

			try
			{
				// Restores the fields that OnAfterSave stored. Any exception while reading or
				// converting them is caught, and the fields not yet set keep their defaults.
				this.txtTitle.Text = Channel.StreamChannel;

				this.txtDescription_1.Text = Channel.GetRtmpConfig("description");
				this.txtTags.Text = Channel.GetRtmpConfig("tags");
				this.cboCategory.SelectedValue = oauth.ChannelCategory = this.Channel.GetRtmpConfig("channel_category");

				this.cboPrivacy.SelectedIndex = Convert.ToInt32(oauth.Privacy = Channel.GetRtmpConfig("privacy"));
				this.cbDetails.Checked = !Convert.ToBoolean(Channel.GetRtmpConfig("isAdhoc"));
				oauth.VideoId = Channel.GetRtmpConfig("videoId");
				// The channel is reset to the default mixer resolution with a zero width and
				// height each time the form loads.
				Channel.DontUseDefaultMixerResolution = false;
				Channel.VideoWidth = 0;
				Channel.VideoHeight = 0;
				this.cbBackupServer.Checked = Convert.ToBoolean(Channel.GetRtmpConfig("useBackupServer"));

			}
			catch (Exception)
			{
			}
		}

		//loads the tokens
		private void LoadTokenCredentials()
		{
			if (Channel == null || string.IsNullOrEmpty(Channel.Username)) return;

			// Loads the host data stored under the service GUID plus username. Every profile whose
			// username matches is passed to oauth.LoadToken in list order.
			var serviceList = ServicePropertiesList.Deserialize(Host.LoadShareServiceData(_serviceId.ToString() + Channel.Username));

			if (serviceList.Count > 0)
			{
				foreach (var profile in serviceList)
				{
					if (string.Equals(profile.GetStringProperty("username"), Channel.Username))
						oauth.LoadToken(profile);
				}
			}
		}

		/// <summary>
		/// Fixed at true. SetVideoBitrateLimits then treats audio rates above 1000 as bit/s and
		/// divides them by 1000, and the constructor also passes the flag to oauth.
		/// </summary>
		protected sealed override bool UseKbitAudioRate
		{
			get { return true; }
		}


		public static void SetChannelDisplayName(string menuName, Channel channel, bool escapeAmpersand)
		{
			string categoryName = channel.GetRtmpConfig("channel_category_name");
			// Uses the category name, or the stored category value if the name is empty. For
			// example "YouTubeLive - user - Gaming - My Stream".
			channel.DisplayName = ServiceName + " - " + channel.Username + " - " + (String.IsNullOrEmpty(categoryName) ? channel.GetRtmpConfig("channel_category") : categoryName) + " - " + channel.StreamChannel;
		}

		public override IStreamStat CreateStreamMonitor(string channelName)
		{
			// One monitor is created and kept. The fetch handler is registered again on every
			// call, and it calls ManageStatus on that same monitor.
			if (YTMonitor == null) YTMonitor = new StreamMonitor(5000);
			YTMonitor.SetFetchChannelMetricsHandler(OnFetchChannelMetrics);
			return YTMonitor;
		}

		private void OnFetchChannelMetrics()
		{
			YTMonitor.ManageStatus();
		}

		protected override void OnBeforeTestBandwidth()
		{
			// The bandwidth test uses a temporary 360p live stream, and the output is forced to
			// 640x360 to match it. The original size is saved so OnAfterTestBandwidth can restore
			// it, and the mixer-resolution flag, and delete the stream by bwTestId.
			var stream = oauth.YTClient.InsertLiveStream("XSplit Bandwidth Test", "Autogenerated stream for bandwidth testing.", YouTubeClient.LiveStreamCdnFormat._360p);
			// The test stream's id is kept so OnAfterTestBandwidth can delete it. The backup
			// checkbox chooses which ingestion address the channel uses.
			bwTestId = stream.Id;
			Channel.RtmpUrl = cbBackupServer.Checked ? stream.Cdn.IngestionInfo.BackupIngestionAddress : stream.Cdn.IngestionInfo.IngestionAddress;
			Channel.PreferredRtmpUrl = cbBackupServer.Checked ? stream.Cdn.IngestionInfo.BackupIngestionAddress : stream.Cdn.IngestionInfo.IngestionAddress;
			Channel.StreamName = stream.Cdn.IngestionInfo.StreamName;
			origWidth = Channel.VideoWidth;
			origHeight = Channel.VideoHeight;
			origDontUseDefaultMixerResolution = Channel.DontUseDefaultMixerResolution;
			Channel.VideoWidth = 640;
			Channel.VideoHeight = 360;
			Channel.DontUseDefaultMixerResolution = true;
		}

		protected override void OnAfterTestBandwidth()
		{
			// Restores the saved size and mixer flag and deletes the temporary stream. It depends
			// on OnBeforeTestBandwidth having set bwTestId first.
			Channel.VideoWidth = origWidth;
			Channel.VideoHeight = origHeight;
			Channel.DontUseDefaultMixerResolution = origDontUseDefaultMixerResolution;
			oauth.YTClient.DeleteLiveStream(bwTestId);
		}


		// Validate the length, etc
		private bool txtTitle_Leave()
		{
			// Called from ChannelIsValid2, not attached as an event handler. It repeats the title
			// checks of OnBeforeValidate.
			bool result = true;
			if (txtTitle.Text.Length > 100)
			{
				MessageBox.Show(this, "The title cannot be more than 100 characters (currently at " + txtTitle.Text.Length + ").", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				txtTitle.Focus();
				result = false;
			}
			else if (txtTitle.Text.Contains('<') || txtTitle.Text.Contains('>'))
			{
				MessageBox.Show(this, "The title cannot not contain the characters '<' and '>'.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				txtTitle.Focus();
				result = false;
			}
			return result;
		}
		private bool txtDescription_1_Leave()
		{
			bool result = true;
			if (txtDescription_1.Text.Length > 5000)
			{
				MessageBox.Show(this, "The description cannot be more than 5000 characters (currently at " + txtDescription_1.Text.Length + ").", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				txtDescription_1.Focus();
				result = false;
			}
			else if (txtDescription_1.Text.Contains('<') || txtDescription_1.Text.Contains('>'))
			{
				MessageBox.Show(this, "The description cannot contain the characters '<' and '>'.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				txtDescription_1.Focus();
				result = false;
			}
			return result;
		}
		/// <summary>
		/// Unlike OnBeforeValidate, tags are not trimmed here, so spaces around a tag count toward
		/// its 30-character limit.
		/// </summary>
		private bool txtTags_Leave()
		{
			bool result = true;
			if (txtTags.Text.Length > 500)
			{
				MessageBox.Show(this, "The total of all tags may not be more than 500 characters (currently at " + txtTags.Text.Length + ").", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				txtTags.Focus();
				result = false;
			}
			else if (txtTags.Text.Contains('<') || txtTags.Text.Contains('>'))
			{
				MessageBox.Show(this, "Tags may not contain the characters '<' and '>'.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				txtTags.Focus();
				result = false;
			}
			else
			{
				string[] tags = txtTags.Text.Split(',');
				foreach (var tag in tags)
				{
					if (tag.Length > 30)
					{
						MessageBox.Show(this, "The tag '" + tag + "' is over the limit of 30 characters required by YouTube.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						txtTags.Focus();
						result = false;
						break;
					}
				}
			}
			return result;
		}

		private void pictureBox1_MouseEnter(object sender, EventArgs e)
		{
			Cursor = Cursors.Hand;
		}

		private void pictureBox1_MouseLeave(object sender, EventArgs e)
		{
			Cursor = Cursors.Default;
		}

		private void pictureBox1_Click(Object sender, EventArgs e)
		{
			// Opens the site in the default browser when the logo is clicked.
			System.Diagnostics.Process.Start("http://www.youtube.com");
		}

		/// <summary>
		/// Gives internal code read access to the protected default channel settings.
		/// </summary>
		internal Channel ChannelDefaultsInt
		{
			get { return ChannelDefaults2; }
		}
		protected override void OnBeforeFixChannelSettings(bool isEditing)
		{
			base.OnBeforeFixChannelSettings(isEditing);

			// A null channel marks the dialog as adding a new channel, which OnLoad reads through
			// isAdding.
			if (Channel == null)
				isAdding = true;
			else if (isEditing)
			{
				// When editing, the codec, CBR and keyframe interval are reset to the defaults,
				// and the buffer size is derived from the saved max bitrate.
				Channel.VCodec = DefaultCodec;
				Channel.CBR = ChannelDefaults2.CBR;
				Channel.KeyInt = ChannelDefaults2.KeyInt;
				decimal maxBitrate;
				// If parsing fails, maxBitrate stays 0 and the buffer is stored as "0k". Otherwise, with
				// "2500k", the buffer is the multiplier times 2500, formatted with a "k" suffix.
				decimal.TryParse(Channel.MaxBitrate.Replace("k", ""), out maxBitrate);
				Channel.BufferSize = (MaxBitrateToBufferSizeMultiplier * maxBitrate).ToString("0k");
				// Audio codec, formats and bitrate are reset to defaults only on Windows 7 or
				// later.
				if (BriviRa.Quamelix.AddinFramework.Utils.IsWin7OrLater)
				{
					Channel.ACodec = ChannelDefaults2.ACodec;
					Channel.AudioFormat = ChannelDefaults2.AudioFormat;
					Channel.AudioFormat2 = ChannelDefaults2.AudioFormat2;
					Channel.ABitRate = ChannelDefaults2.ABitRate;
				}

			}
		}

		private void cboAudioCodec_BeforeDropdown(object sender, System.ComponentModel.CancelEventArgs e)
		{
			var codecs = AudioCodecs;
			// Removes "libspeexext" from the AudioCodecs list before the combo is filled, so that
			// codec is not offered.
			if (codecs != null) codecs.Remove("libspeexext");
			FillAudioCodecList(cboAudioCodec);
		}

		/// <summary>
		/// Created in OnLoad and used by the pbExtra handlers. OnClosing disposes it and sets it to
		/// null.
		/// </summary>
		private fBalloontip balloonTip;
		/// <summary>
		/// Audio rate rounded up to a multiple of 10. It is shown in the balloon and used in the
		/// bitrate limits.
		/// </summary>
		private float kbitAudioRateRounded;
		private int mixerWidth;
		private int mixerHeight;
		private bool isAdding;


		private void pbExtra_MouseLeave(object sender, EventArgs e)
		{
			// Leave events can arrive while the cursor is still over the icon. The balloon stays
			// open in that case.
			if (pbExtra.RectangleToScreen(pbExtra.DisplayRectangle).Contains(Cursor.Position))
				return;

			if (balloonTip != null && !balloonTip.IsDisposed)
				balloonTip.Hide();
		}

		private void pbExtra_MouseMove(object sender, MouseEventArgs e)
		{
			// Moving the cursor repositions the balloon through the enter logic, so it follows the
			// cursor across the icon.
			pbExtra_MouseEnter(sender, e);
		}

		private void pbExtra_MouseEnter(object sender, EventArgs e)
		{
			var p = Cursor.Position;
			// Places the balloon's bottom-left just above and left of the cursor. At scale 1, with
			// the cursor at (500,400) and a balloon 100 high, it goes to (495,295).
			p.Offset((int)(QuameLix.ControlLibrary.Utils.DpiScaleX * -5), -balloonTip.Height - (int)(QuameLix.ControlLibrary.Utils.DpiScaleY * 5));

			balloonTip.Location = p;

			if (!balloonTip.Visible)
				balloonTip.Show();
			balloonTip.BringToFront();
		}

		#region Custom Max Bitrate Replacement
		protected override bool ChannelIsValid2()
		{
			// Sets AutoInput on the hidden control before base validation. The extra checks then
			// run only while the result is still valid.
			numMaxBitrate2.AutoInput = true;

			bool valid = base.ChannelIsValid2();

			if (valid && !txtTitle_Leave()) valid = false;
			if (valid && !txtDescription_1_Leave()) valid = false;
			if (valid && !txtTags_Leave()) valid = false;
			if (valid && numMaxBitrate3.Value < minimumMaxrate)
			{
				// Below the lower limit, a localized message chosen by the current mode is shown
				// with the limit filled in.
				MessageBox.Show(this, string.Format(GetLocalizedText("msgMaxBitrateIsTooLow_" + cboMode.Text), minimumMaxrate), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				numMaxBitrate3.Focus();
				valid = false;
			}

			return valid;
		}

		protected override void SetChannelToUi()
		{
			base.SetChannelToUi();
			// Recomputes the limits from the saved audio rate, then clamps the saved value. With a
			// minimum of 170, "100k" is raised to 170, then capped at Maximum and at least the
			// larger of Minimum2 and Minimum.
			SetVideoBitrateLimits(Channel.ABitRate);
			decimal decimalMaxBitrate;
			decimal.TryParse(Channel.MaxBitrate.Replace("k", ""), System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.CurrentInfo, out decimalMaxBitrate);
			decimalMaxBitrate = Math.Max(decimalMaxBitrate, minimumMaxrate);
			if (decimalMaxBitrate > this.numMaxBitrate3.Maximum) decimalMaxBitrate = this.numMaxBitrate3.Maximum;
			decimal min = Math.Max(numMaxBitrate3.Minimum2, numMaxBitrate3.Minimum);
			if (decimalMaxBitrate < min) decimalMaxBitrate = min;
			this.numMaxBitrate3.Value = decimalMaxBitrate;
		}

		protected override void SetChannelFromUi()
		{
			base.SetChannelFromUi();
			// Max bitrate and buffer size are saved from the overlay and the buffer label, each
			// with a "k" suffix, after the base class has saved its own fields.
			Channel.MaxBitrate = numMaxBitrate3.Text + "k";
			Channel.BufferSize = lblNVBuffer.Text + "k";
		}


		private void numMaxBitrate2_LocationChanged(object sender, EventArgs e)
		{
			// Keeps the overlay exactly over numMaxBitrate2 when the base layout moves or resizes
			// it.
			numMaxBitrate3.Location = numMaxBitrate2.Location;
		}

		private void numMaxBitrate2_SizeChanged(object sender, EventArgs e)
		{
			numMaxBitrate3.Size = numMaxBitrate2.Size;
		}

		private void numMaxBitrate3_ValueChanged(object sender, EventArgs e)
		{
			// Shows the buffer size as max bitrate times the multiplier. SetChannelFromUi saves
			// this label text as the buffer size.
			lblNVBuffer.Text = ((numMaxBitrate3.Value)*MaxBitrateToBufferSizeMultiplier).ToString();
		}

		protected override void OnAudioBitrateChanged(object sender, System.ComponentModel.CancelEventArgs e)
		{
			base.OnAudioBitrateChanged(sender, e);
			// Any audio bitrate change recomputes the video limits and can clamp the overlay's
			// value.
			SetVideoBitrateLimits(cboAudioBitrate.Text);
		}

		private void SetVideoBitrateLimits(string audioRate)
		{
			// A failed parse leaves the rate at 0. For "128" the rounded rate is ceil(12.8)*10 =
			// 130, the maximum is 6000-130 = 5870 and the minimum is 300-130 = 170. "128000" first
			// becomes 128.
			float.TryParse(audioRate, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.CurrentInfo, out kbitAudioRate);
			if (kbitAudioRate > 1000f && UseKbitAudioRate) kbitAudioRate /= 1000f;
			kbitAudioRateRounded = (float)(Math.Ceiling(kbitAudioRate / 10d) * 10d);
			maximumMaxrate = 6000 - (int)kbitAudioRateRounded;
			minimumMaxrate = 300 - (int)kbitAudioRateRounded;

			// Maximum is first widened to include the current value, and Minimum is set to 0, so
			// the clamping below stays in range before the final limits are applied.
			numMaxBitrate3.Maximum = Math.Max(numMaxBitrate3.Value, maximumMaxrate);
			numMaxBitrate3.Minimum = 0M;
			if (numMaxBitrate3.Value > maximumMaxrate)
				numMaxBitrate3.Value = maximumMaxrate;
			else if (numMaxBitrate3.Value < minimumMaxrate)
				numMaxBitrate3.Value = minimumMaxrate;
			numMaxBitrate3.Maximum = maximumMaxrate;
			numMaxBitrate3.Minimum2 = minimumMaxrate;
		}
		#endregion


		protected override void Dispose(bool disposing)
		{
			// Detaches the handlers added in the designer and releases the logo image and
			// StreamAuth before the base dispose runs.
			if (this.pictureBox1 != null)
			{
				this.pictureBox1.MouseLeave -= this.pictureBox1_MouseLeave;
				this.pictureBox1.Click -= this.pictureBox1_Click;
				this.pictureBox1.MouseEnter -= this.pictureBox1_MouseEnter;
			}

			this.pbExtra.MouseLeave -= this.pbExtra_MouseLeave;
			this.pbExtra.MouseMove -= this.pbExtra_MouseMove;
			this.pbExtra.MouseEnter -= this.pbExtra_MouseEnter;
			this.pbExtra.Click -= this.pbExtra_MouseEnter;

			this.numMaxBitrate2.LocationChanged -= this.numMaxBitrate2_LocationChanged;
			this.numMaxBitrate2.SizeChanged -= this.numMaxBitrate2_SizeChanged;
			this.numMaxBitrate3.ValueChanged -= this.numMaxBitrate3_ValueChanged;

			pictureBox1.Image = null;
			StreamAuth = null;

			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
