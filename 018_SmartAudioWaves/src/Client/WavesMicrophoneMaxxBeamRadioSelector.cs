/*
 * Represents one MaxxBeam mode as a radio option; each instance is tied to a single eMaxxBeamMode.
 * An option reports on when the API's current mode equals its own mode. It is enabled only while
 * the MaxxBeam switch is enabled and on. It listens to the MaxxBeam switch and uses that switch's
 * change notification to refresh its sibling options.
 */
using System.ComponentModel;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core;

namespace SmartAudio.Waves.Client
{
    public class WavesMicrophoneMaxxBeamRadioSelector : ToggleObject
    {
        private WavesClient _WavesClient;
        /// <summary>
        /// This is the fixed mode this option stands for, set once in the constructor.
        /// </summary>
        private MaxxAudioWrapperLib.eMaxxBeamMode _MaxxBeamMode;

        public WavesMicrophoneMaxxBeamRadioSelector(IClientManager clientManager, WavesClient wavesClient, MaxxAudioWrapperLib.eMaxxBeamMode beamMode) :
            base("WavesMicrophoneMaxxBeamRadioSelector", clientManager.AudioFactory)
        {
            _WavesClient = wavesClient;
            _MaxxBeamMode = beamMode;
            _WavesClient.MicrophoneMaxxBeamOn.SubscribeToPropertyChanges(ClientPropertyChanged);
        }

        ~WavesMicrophoneMaxxBeamRadioSelector()
        {
            if (_WavesClient != null)
            {
                _WavesClient.MicrophoneMaxxBeamOn.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
            }
        }

        private void ClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == _WavesClient.MicrophoneMaxxBeamOn && e.PropertyName == "IsFeatureEnabled" ||
                    sender == _WavesClient.MicrophoneMaxxBeamOn && e.PropertyName == "IsFeatureON")
            {
                FirePropertyChanged("IsFeatureEnabled");
                FirePropertyChanged("IsFeatureON");
            }
        }

        public override bool IsFeatureEnabled
        {
            get
            {
                return _WavesClient.MicrophoneMaxxBeamOn.IsFeatureEnabled && _WavesClient.MicrophoneMaxxBeamOn.IsFeatureON;
            }
        }

        public override bool IsFeatureON
        {
            get
            {
                return _MaxxBeamMode == _WavesClient.WavesAPI.MaxxBeamMode;
            }
            set
            {
                // Only selection is acted on. Setting false, or setting true when this mode is
                // already active, does nothing; an option is turned off by selecting another.
                if (value && !IsFeatureON)
                {
                    _WavesClient.WavesAPI.MaxxBeamMode = _MaxxBeamMode;
                    _WavesClient.MicrophoneSaveSettings.WavesPropertyChanged(this);
                    // Raising IsFeatureON on the MaxxBeam switch reaches every radio selector
                    // subscribed to it, and each one re-raises its own IsFeatureON. The previously
                    // selected option then reads false.
                    _WavesClient.MicrophoneMaxxBeamOn.FirePropertyChanged("IsFeatureON");
                }
            }
        }

        public void OnButtonClicked(MaxxAudioWrapperLib.eMaxxBeamMode mode)
        {
            // The mode argument is not read. The option always selects its own stored mode.
            IsFeatureON = true;
        }
    }
}
