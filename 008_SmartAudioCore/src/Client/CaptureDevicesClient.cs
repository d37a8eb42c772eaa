using CxHDAudioAPILib;
using SmartAudio.Localization.Properties;


namespace SmartAudio.Core.Client
{
    /// <summary>
    ///   Provides the user a complete body of controls/description designed to address all DSP 
    ///   options that enhance the reliability of their noise inhibiting products including external
    ///   microphones, integrated microphones and mobile device headsets Analog Array Microphone tab
    /// </summary>
    public class CaptureDevicesClient : AudioClient
    {
        /// <summary>
        /// Constructs the CaptureDevices Page
        /// </summary>
        /// <param name="audioFactory"></param>
        public CaptureDevicesClient(CxHDAudioFactory audioFactory)
            : base("Audio Microphone Client", audioFactory)
        {
            // Marks the microphone page as a root item in the client tree.
            IsRootItem = true;
        }

        public override string HeaderText
        {
            get
            {
                // The header is read from the localized resources on every access.
                return Resources.SA_Microphone;
            }
        }

        /// <summary>
        /// Abstracts the handler text from the Control creator
        /// </summary>
        public override string Handler
        {
            // Overridden as a fixed getter, so this client always reports "Tab Container" to the
            // control creator.
            get { return "Tab Container"; }
        }

    }
}
