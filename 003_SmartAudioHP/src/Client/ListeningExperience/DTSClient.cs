using System;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SRS_APO2011_ControllerLib_NET35;

namespace SmartAudio.DTS
{
    /// <summary>
    /// The DTS audio enhancement engine client: the DTS APO's controls, reached by name through
    /// the APO controller library, and the APO's copy on the Intel audio DSP where there is one.
    /// The switch and the operating mode are APO controls too.
    /// </summary>
    public class DTSClient : AudioEnhancement
    {
        /// <summary>
        /// The branding index IsDtsinstalled gives when the DTS APO is installed.
        /// </summary>
        private const int DtsBranding = 2;

        private const string EnableControl = "SS3D-Enable";
        private const string ModeControl = "SS3D-Mode";

        /// <summary>
        /// The one client the equalizer bindings use; the first one created.
        /// </summary>
        private static DTSClient _singleton;

        /// <summary>
        /// The DTS APO's controls, by name.
        /// </summary>
        public ISRSAPOControlEnum2 _cntlEnum2;

        /// <summary>
        /// The DTS APO on the Intel audio DSP, which gets every control change too; null when the
        /// APO runs on the codec only.
        /// </summary>
        public IIntelDspApo _intelDspApo;

        public DTSClient()
        {
            try
            {
                _cntlEnum2 = new SRSAPOControlEnum2Class();
                _intelDspApo = GlobalDefinitions.IsI2SCodecEnabled ? new IntelDspApoClass() : null;
                _sliderBass = new EnhancementSlider("SS3D-Bass Level");
                _sliderTreble = new EnhancementSlider("SS3D-Treble Level");
                _sliderClarity = new EnhancementSlider("SS3D-Clarity Level");
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.DTS.DTSClient::DTSClient()", Severity.Error, "Failed to open the DTS APO controls", ex);
            }

            if (_singleton == null)
            {
                _singleton = this;
            }
        }

        /// <summary>
        /// The client the equalizer bindings use, created on first use.
        /// </summary>
        public static DTSClient Singleton
        {
            get
            {
                if (_singleton == null)
                {
                    new DTSClient();
                }
                return _singleton;
            }
        }

        /// <summary>
        /// Which DTS APO is installed for the codec in use, as the number the main window's
        /// branding image shows; 0 when none is. With the I2S codec the APO runs on the Intel audio
        /// DSP, which the same controller library reaches.
        /// </summary>
        public static int IsDtsinstalled(bool isI2SCodecEnabled)
        {
            try
            {
                new SRSAPOControlEnum2Class();
                return DtsBranding;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.DTS.DTSClient::IsDtsinstalled()", Severity.Info, "The DTS APO is not installed", ex);
                return 0;
            }
        }

        protected override bool EngineEnabled
        {
            get { return _cntlEnum2.GetControlFromName(EnableControl).Value != 0; }
            set { SetControl(EnableControl, value ? 1 : 0); }
        }

        /// <summary>
        /// The mode control holds the mode's number; 0, the value before any is set, is music.
        /// </summary>
        protected override OpModes EngineMode
        {
            get
            {
                int mode = _cntlEnum2.GetControlFromName(ModeControl).Value;
                return mode == (int)OpModes.OFF ? OpModes.MUSIC : (OpModes)mode;
            }
            set { SetControl(ModeControl, (int)value); }
        }

        /// <summary>
        /// Sets an APO control, and its copy on the Intel audio DSP where there is one.
        /// </summary>
        private void SetControl(string name, int value)
        {
            _cntlEnum2.GetControlFromName(name).Value = value;
            if (_intelDspApo != null)
            {
                _intelDspApo.set_Property(name, 0, value);
            }
        }
    }
}
