using System;
using System.Windows.Forms;

namespace BriviRa.LocalRecording
{
    /// <summary>
    /// The custom encoder settings of a recording: the encoder's parameter string, which can be
    /// edited for the Custom quality, and the keyframe interval, shown read-only since Props does
    /// not read it back. A recording has no bitrate, so the streaming fields of the dialog are hidden.
    /// </summary>
    public class CustomConfig : QuameLix.ControlLibrary.VideoEncodingConfig
    {
        protected override void OnAfterPositionElements()
        {
            base.OnAfterPositionElements();
            foreach (Control control in new Control[] { lblQuality, cboQuality, lblPreset2, cboPreset, lblBufferSize, numBuffer, chkCBR, lblResolution, cboResolution })
                control.Visible = false;
            numKeyInt.Enabled = false;
        }
    }
}
