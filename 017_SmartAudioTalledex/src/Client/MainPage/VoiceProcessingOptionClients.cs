namespace SmartAudio.Talledex.Client.MainPage
{
    using SmartAudio.Core.Audio.Output;
    using SmartAudio.Core.Audio.VoiceProcessing;
    using SmartAudio.Core.Client;

    /// <summary>
    /// The main page's echo canceller switch, on the driver's voice processing.
    /// </summary>
    public class EchoCancellerOptionClient : ToggleObject
    {
        private VoiceProcessingSettings _voiceProcessingSettings;

        public EchoCancellerOptionClient(VoiceProcessingSettings voiceProcessingSettings)
            : base("Echo Canceller", null)
        {
            _voiceProcessingSettings = voiceProcessingSettings;
        }

        public override bool IsFeatureON
        {
            get { return _voiceProcessingSettings.IsEchoCancellerON; }
            set { _voiceProcessingSettings.IsEchoCancellerON = value; }
        }
    }

    /// <summary>
    /// The main page's noise reduction switch, on the driver's voice processing.
    /// </summary>
    public class NoiseCancellingOptionClient : ToggleObject
    {
        private VoiceProcessingSettings _voiceProcessingSettings;

        public NoiseCancellingOptionClient(VoiceProcessingSettings voiceProcessingSettings)
            : base("Noise Cancelling", null)
        {
            _voiceProcessingSettings = voiceProcessingSettings;
        }

        public override bool IsFeatureON
        {
            get { return _voiceProcessingSettings.IsNoiseReductionON; }
            set { _voiceProcessingSettings.IsNoiseReductionON = value; }
        }
    }

    /// <summary>
    /// The main page's virtual surround switch, on the driver's virtual audio channel flag.
    /// </summary>
    public class VirtualizationOptionClient : ToggleObject
    {
        private VirtualizationSettings _virtualizationSettings;

        public VirtualizationOptionClient(VirtualizationSettings virtualizationSettings)
            : base("Virtualization", null)
        {
            _virtualizationSettings = virtualizationSettings;
        }

        public override bool IsFeatureON
        {
            get { return _virtualizationSettings.IsVirtualizationON; }
            set { _virtualizationSettings.IsVirtualizationON = value; }
        }
    }
}
