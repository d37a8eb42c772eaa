/*
 * Groups the main page's voice-processing and virtualization option clients and passes hardware
 * EQ-button notifications on to subscribers. The constructor builds the echo-cancel and
 * noise-cancel clients from the factory's voice-processing settings. It builds the virtualization
 * and speaker-configuration clients from the factory's virtualization settings. It keeps the mixer
 * page client so that main-page handlers can reach its output slider.
 */
using CxHDAudioAPILib;

using SmartAudio.Core;
using SmartAudio.Core.Audio;
using SmartAudio.HP;
using SmartAudio.Core.Client;
using SmartAudio.Talledex.Client.MixerPage;
using System.Runtime.CompilerServices;

namespace SmartAudio.Talledex.Client.MainPage
{
    /// <summary>
    /// Signature of the notification raised when the hardware EQ button is reported; it carries no
    /// arguments.
    /// </summary>
    public delegate void EQHardwareButtonSwitch();	

    public class MainPageClient : AudioFeatureClientModule
    {        
        public event EQHardwareButtonSwitch OnSwitchHardwareButtonEQ;
        
        public MainPageClient(CxAudioFeatureFactory audioFactory, MixerPageClient mixerPage) :
            base("Main Page Client", audioFactory)
        {
            IsRootItem = true;
            MixerPage = mixerPage;
            EchoCanceller = new EchoCancellerOptionClient(audioFactory.VoiceProcessingSettings);
            NoiseCanceller = new NoiseCancellingOptionClient(audioFactory.VoiceProcessingSettings);
            VirtualizationSetting = new VirtualizationOptionClient(audioFactory.VirtualizationSettings);
            SpeakerConfiguration = new SpeakerConfiguration(audioFactory.VirtualizationSettings);
        }

        public override string Handler
        {
            get
            {
                return "Main Page";
            }
        }

        public EchoCancellerOptionClient EchoCanceller
        {
            get;
            set;
        }

        public NoiseCancellingOptionClient NoiseCanceller
        {
            get;
            set;
        }

        public VirtualizationOptionClient VirtualizationSetting
        {
            get;
            set;
        }

        public SpeakerConfiguration SpeakerConfiguration
        {
            get;
            set;
        }

        public MixerPageClient MixerPage
        {
            get;
            set;
        }

        /// <summary>
        /// Raises OnSwitchHardwareButtonEQ only when at least one handler is attached;
        /// MainPageHandler calls this on the UI thread after a virtualization status report.
        /// </summary>
        public void CommitEQHardwareSwitch()
        {
            if (OnSwitchHardwareButtonEQ != null)
            {
                OnSwitchHardwareButtonEQ();
            }
        }

        /// <summary>
        /// Any nonzero status turns the feature on, so 2 gives true and 0 gives false; the explicit
        /// property-changed notification lets bound controls pick up the new value.
        /// </summary>
        public void SetVirtualizationStatus(int status)
        {
            VirtualizationSetting.IsFeatureON = status == 0 ? false : true;
            VirtualizationSetting.FirePropertyChanged("IsFeatureON");
        }
    }
}
