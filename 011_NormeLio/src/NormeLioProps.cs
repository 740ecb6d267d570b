/*
 * Holds the settings dialog for one streaming service and extends SocialChannelProps1 with its API
 * calls. On load it fetches the provider's sign-up link and falls back to Api.REGISTER_URL. The
 * username and password boxes set fetchChannels when their trimmed values change.
 * CreateSocialConfigurationGUI builds one AnnounceUI on first use and fills its game list, and
 * UpdateChannel sends the chosen game with the stored credentials. IsShowingChannelIntro and
 * UpdateChannel both dereference _announceUI, so CreateSocialConfigurationGUI must run first.
 */
using BriviRa.StreamingSdk;
using BriviRa.Quamelix.AddinFramework;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Web;
using System.Windows.Forms;

namespace NormeLio
{
  public class NormeLioProps : SocialChannelProps1
  {
    public static string ServiceName = "NormeLio";
    public static string MenuName = ServiceName;
    public static Bitmap ServiceIcon = Properties.Resources._16x16_normelio;

    public static readonly string PROP_ANNOUNCE_SKIP = "dontShowAgain";

    /// <summary>
    /// Resource keys passed to GetLocalizedText to build the warning texts shown after failed API
    /// calls.
    /// </summary>
    public static readonly string RES_MSG_API_ERROR = "msgAPIError";
    public static readonly string RES_MSG_UPDATE_CHANNEL_INVALID_CREDENTIALS = "msgUpdateChannelInvalidCredentials";

    private AnnounceUI _announceUI;

    /// <summary>
    /// Fixed identity returned by ServiceId, which also prefixes ProfileId.
    /// </summary>
    private Guid _serviceId = new Guid("f339db49-5268-4333-8a7e-060b3b13928a");

    private System.ComponentModel.IContainer components = null;

    public override Guid ServiceId
    {
      get { return _serviceId; }
    }

    protected override bool UseKbitAudioRate
    {
      get { return true; }
    }

    public override Bitmap GetSocialButtonImage32x32()
    {
      return Properties.Resources._32x32_normelio;
    }

    public string ProfileId
    {
      // Joins the Guid's string form with UserName, so "user1" gives
      // "f339db49-5268-4333-8a7e-060b3b13928auser1" with no separator.
      get { return ServiceId + UserName; }
    }

    protected override bool IsShowingChannelIntro
    {
      get
      {
        // An IntPtr.Zero result means no top window was found, and that case yields false.
        var hWndTop = Utils.GetTopWindow(_announceUI.Handle);
        return hWndTop != IntPtr.Zero && hWndTop == _announceUI.pnlIntro.Handle;
      }
    }

    public string Password
    {
      get { return StreamAuth == null ? null : StreamAuth.Channel.Password; }
    }

    public NormeLioProps()
    {
      InitializeComponent();

      _serviceName = ServiceName;

      // No auth object is created in the designer, so Password returns null there.
      if (!DesignMode)
        StreamAuth = new NormeLioAuth(this);
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      GetSettings();
    }

    private void GetSettings()
    {
      try
      {
        RProviderSettings settings = Api.GetProviderSettings();
        // An unsuccessful response leaves SignUpLinkUrl as it was, and the finally block then
        // supplies the fallback.
        if (settings.success)
        {
          SignUpLinkUrl = settings.settings.register_url;
        }
      }
      catch (HttpParseException)
      {
      }
      catch (WebException)
      {
      }
      finally
      {
        // Runs even when an exception was swallowed above, so the link is set whenever this method
        // returns.
        if (string.IsNullOrEmpty(SignUpLinkUrl))
        {
          SignUpLinkUrl = Api.REGISTER_URL;
        }
      }
    }

    public override IStreamStat CreateStreamMonitor(string channelName)
    {
      // Uses the authenticated username rather than the current text box value.
      var monitor = new NormeLioMonitor(this, StreamAuth.Username, channelName);
      monitor.Interval = 15000;
      return monitor;
    }

    private void txtUsername_Validating(object sender, CancelEventArgs e)
    {
      txtUsername.Text = txtUsername.Text.Trim();
      // A case-only change counts as the same user. Any other change clears both the password and
      // its Tag, so the old password can't be sent for the new user.
      if (!txtUsername.Text.Equals(Channel.Username, StringComparison.OrdinalIgnoreCase))
      {
        txtPassword.Tag = txtPassword.Text = string.Empty;
        fetchChannels = true;
      }
    }

    private void txtPassword_Validating(object sender, CancelEventArgs e)
    {
      txtPassword.Text = txtPassword.Text.Trim();
      // Tag holds the last validated password. Convert.ToString of a null Tag gives an empty
      // string, so an empty first entry counts as unchanged.
      if (txtPassword.Text != Convert.ToString(txtPassword.Tag))
      {
        fetchChannels = true;
        txtPassword.Tag = txtPassword.Text;
        if (FetchChannelsOnUsernameInput)
          FetchChannels2();
      }
    }

    public override bool UpdateChannel()
    {
      if (IsShowingChannelIntro)
      {
        // Returns false without calling the API while the intro panel is in front.
        MessageBox.Show("Please click \"Continue\".", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        return false;
      }

      using (new WaitCursor())
      {
        var game = _announceUI.cmbGame.Text;

        if (game == null)
        {
          game = string.Empty;
        }

        var result = false;
        try
        {
          var response = Api.UpdateChannel(StreamAuth.Channel.Username, StreamAuth.Channel.Password, game);
          result = response.success;
          // Updated is set only when the call returns. After an exception it keeps its previous
          // value and the result stays false.
          _announceUI.Updated = result;

          if (!result)
          {
            MessageBox.Show(GetLocalizedText(RES_MSG_UPDATE_CHANNEL_INVALID_CREDENTIALS), Text,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
          }
        }
        catch (HttpParseException)
        {
          MessageBox.Show(GetLocalizedText(RES_MSG_API_ERROR), Text, MessageBoxButtons.OK,
              MessageBoxIcon.Warning);
        }
        catch (WebException)
        {
          MessageBox.Show(GetLocalizedText(RES_MSG_API_ERROR), Text, MessageBoxButtons.OK,
              MessageBoxIcon.Warning);
        }

        return result;
      }
    }

    public override Control CreateSocialConfigurationGUI(Channel channel, bool skipIntro, string userName)
    {
      if (_announceUI == null)
        _announceUI = new AnnounceUI(this);

      using (new WaitCursor())
      {
        try
        {
          // The old binding is dropped before reloading. EndUpdate in the finally block pairs with
          // BeginUpdate even when the request throws.
          _announceUI.cmbGame.DataSource = null;
          _announceUI.cmbGame.BeginUpdate();

          RGameList response = Api.GetGameList();
          if (response.success)
          {
            var list = response.games;
            // The list is sorted in place with its default comparer before it is bound.
            list.Sort();
            _announceUI.cmbGame.DataSource = new BindingSource { DataSource = list };
          }
          else
          {
            MessageBox.Show(response.msg, Parent.Text, MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
          }
        }
        catch (HttpParseException)
        {
          MessageBox.Show(GetLocalizedText(RES_MSG_API_ERROR), Text, MessageBoxButtons.OK,
              MessageBoxIcon.Warning);
        }
        catch (WebException)
        {
          MessageBox.Show(GetLocalizedText(RES_MSG_API_ERROR), Text, MessageBoxButtons.OK,
              MessageBoxIcon.Warning);
        }
        finally
        {
          _announceUI.cmbGame.EndUpdate();
        }
      }
      // Every call returns the same instance, refilled with a fresh game list.
      return _announceUI;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Moves and resizes inherited controls, wires both Validating handlers, and sets RequiresLogin
    /// for this service.
    /// </summary>
    private void InitializeComponent()
    {
      this.grpChannelCustom.SuspendLayout();
      this.grpChannel.SuspendLayout();
      this.grpVideoEncoding.SuspendLayout();
      this.grpAudioEncoding.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.pnlBwTest.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numMaxBitrate)).BeginInit();
      this.pnlNConfigure.SuspendLayout();
      this.pnlNExtra.SuspendLayout();
      this.pnlNBuffer.SuspendLayout();
      this.pnlNResolution.SuspendLayout();
      this.pnlNPreset.SuspendLayout();
      this.pnlNMaxKeyint.SuspendLayout();
      this.pnlNQuality.SuspendLayout();
      this.pnlStrictCBR.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numMaxBitrate2)).BeginInit();
      this.SuspendLayout();
      // 
      // grpChannelCustom
      // 
      this.grpChannelCustom.Location = new System.Drawing.Point(71, 11);
      // 
      // grpChannel
      // 
      this.grpChannel.Size = new System.Drawing.Size(462, 91);
      // 
      // chkRecordStream
      // 
      this.chkRecordStream.Location = new System.Drawing.Point(68, 245);
      // 
      // btnCancel
      // 
      this.btnCancel.Location = new System.Drawing.Point(458, 292);
      // 
      // btnOK
      // 
      this.btnOK.Location = new System.Drawing.Point(377, 292);
      // 
      // txtUsername
      // 
      this.txtUsername.Validating += new System.ComponentModel.CancelEventHandler(this.txtUsername_Validating);
      // 
      // txtPassword
      // 
      this.txtPassword.Validating += new System.ComponentModel.CancelEventHandler(this.txtPassword_Validating);
      // 
      // rtmp1ch
      // 
      this.rtmp1ch.Location = new System.Drawing.Point(68, 263);
      // 
      // grpVideoEncoding
      // 
      this.grpVideoEncoding.Location = new System.Drawing.Point(71, 108);
      // 
      // grpAudioEncoding
      // 
      this.grpAudioEncoding.Location = new System.Drawing.Point(71, 191);
      // 
      // pictureBox1
      // 
      this.pictureBox1.Image = global::NormeLio.Properties.Resources.vert_normelio;
      this.pictureBox1.Location = new System.Drawing.Point(2, 12);
      this.pictureBox1.Size = new System.Drawing.Size(63, 134);
      // 
      // lnkSignUpHere
      // 
      this.lnkSignUpHere.Location = new System.Drawing.Point(70, 297);
      // 
      // pnlMainBorder
      // 
      this.pnlMainBorder.Size = new System.Drawing.Size(468, 233);
      // 
      // lblVersion
      // 
      this.lblVersion.Location = new System.Drawing.Point(421, 245);
      // 
      // NormeLioProps
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.ClientSize = new System.Drawing.Size(545, 332);
      this.Location = new System.Drawing.Point(0, 0);
      this.Name = "NormeLioProps";
      this.RequiresLogin = true;
      this.SelectFlashUserAgent = false;
      this.Text = "normeLio";
      this.grpChannelCustom.ResumeLayout(false);
      this.grpChannel.ResumeLayout(false);
      this.grpChannel.PerformLayout();
      this.grpVideoEncoding.ResumeLayout(false);
      this.grpVideoEncoding.PerformLayout();
      this.grpAudioEncoding.ResumeLayout(false);
      this.grpAudioEncoding.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.pnlBwTest.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.numMaxBitrate)).EndInit();
      this.pnlNConfigure.ResumeLayout(false);
      this.pnlNExtra.ResumeLayout(false);
      this.pnlNExtra.PerformLayout();
      this.pnlNBuffer.ResumeLayout(false);
      this.pnlNBuffer.PerformLayout();
      this.pnlNResolution.ResumeLayout(false);
      this.pnlNResolution.PerformLayout();
      this.pnlNPreset.ResumeLayout(false);
      this.pnlNPreset.PerformLayout();
      this.pnlNMaxKeyint.ResumeLayout(false);
      this.pnlNMaxKeyint.PerformLayout();
      this.pnlNQuality.ResumeLayout(false);
      this.pnlNQuality.PerformLayout();
      this.pnlStrictCBR.ResumeLayout(false);
      this.pnlStrictCBR.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numMaxBitrate2)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
  }
}
