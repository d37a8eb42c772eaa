using SmartAudio.Core;
using SmartAudio.Core.Client;

namespace SmartAudio.DTS
{
    /// <summary>
    /// The DTS five-band equalizer: one band per DTS APO gain control, each band named by the
    /// control it moves.
    /// </summary>
    public class DTSEqualizer : AudioEqualizer
    {
        /// <summary>
        /// The state of the DTS equalizer: -1 when the DTS APO is not installed, else 0.
        /// </summary>
        public static int _dtsEqStatus
        {
            get { return DTSClient.IsDtsinstalled(GlobalDefinitions.IsI2SCodecEnabled) != 0 ? 0 : -1; }
        }

        public DTSEqualizer()
        {
            _slider100Hz = new EqualizerSlider("SS3D-GEQ 100Hz Gain");
            _slider300Hz = new EqualizerSlider("SS3D-GEQ 300Hz Gain");
            _slider1KHz = new EqualizerSlider("SS3D-GEQ 1kHz Gain");
            _slider3KHz = new EqualizerSlider("SS3D-GEQ 3kHz Gain");
            _slider10KHz = new EqualizerSlider("SS3D-GEQ 10kHz Gain");
        }
    }
}
