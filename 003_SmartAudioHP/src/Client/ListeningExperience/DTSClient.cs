using System;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SRS_APO2011_ControllerLib_NET35;

namespace SmartAudio.DTS
{
    /// <summary>
    /// The DTS audio enhancement engine client: the DTS APO's controls, reached by name through
    /// the APO controller library, and the APO's copy on the Intel audio DSP where there is one.
    /// </summary>
    public class DTSClient : AudioEnhancement
    {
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
                _intelDspApo = null;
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
        /// Which DTS APO is installed for the codec in use (the I2S one when isI2SCodecEnabled),
        /// as the number the main window's branding image shows; 0 when none is. The DTS APO is
        /// not part of this program, so it is never found and the answer is 0.
        /// </summary>
        public static int IsDtsinstalled(bool isI2SCodecEnabled)
        {
            return 0;
        }
    }
}
