// Stand-in for the Flash ActiveX control (AxShockwaveFlashObjects.AxShockwaveFlash), which can't
// be had here: a plain invisible control that remembers the movie it is given and plays nothing.
// Nothing runs in it, so no movie ever calls back. Not the control's code.
using System.ComponentModel;
using System.Windows.Forms;

namespace AxShockwaveFlashObjects
{
    public class AxShockwaveFlash : Control, ISupportInitialize
    {
        /// <summary>The saved state of the ActiveX control; the stand-in has none to restore.</summary>
        public AxHost.State OcxState { get; set; }

        /// <summary>The movie loaded into each layer.</summary>
        public string Movie { get; private set; }

        public bool Playing { get; private set; }

        public void LoadMovie(int layer, string url)
        {
            Movie = url;
        }

        public void Play()
        {
            Playing = true;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
