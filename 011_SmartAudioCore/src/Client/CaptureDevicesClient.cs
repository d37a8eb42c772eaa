/*
 * Root client for the microphone tab. It registers under the
 * AvailableClientModules.AudioMicrophoneClient text, takes its header from the localized
 * SA_Microphone resource, and names "Tab Container" as its handler, which is the name TabContainer
 * gives its base.
 */
using CxHDAudioAPILib;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core.Client
{
    public class CaptureDevicesClient : AudioClient
    {
        public CaptureDevicesClient(CxHDAudioFactory audioFactory)
        : base("Audio Microphone Client", audioFactory)
        {
            IsRootItem = true;
        }

        public override string HeaderText
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_Microphone;
            }
        }

        public override string Handler
        {
            get
            {
                return ("Tab Container");
            }
        }
    }
}
