/*
 * Backs the delete-preset button for the microphone. It watches the microphone effects switch and
 * the microphone preset selection, and re-raises IsFeatureEnabled whenever either changes so the
 * button's enabled state is re-read. Clicking hands the delete to the microphone profile selector.
 * The subscriptions made in the constructor are removed only in the finalizer.
 */
using System.ComponentModel;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core;

namespace SmartAudio.Waves.Client
{
    public class WavesMicrophoneDeletePreset : AudioClient
    {
        private WavesClient _WavesClient;

        public WavesMicrophoneDeletePreset(IClientManager clientManager, WavesClient wavesClient)
            : base("MicrophoneDeletePreset", clientManager.AudioFactory)
        {
            _WavesClient = wavesClient;
            _WavesClient.MicrophoneEffectsEnable.SubscribeToPropertyChanges(WavesClientPropertyChanged);
            _WavesClient.MicrophoneProfileSelector.SubscribeToPropertyChanges(WavesClientPropertyChanged);
        }

        ~WavesMicrophoneDeletePreset()
        {
            _WavesClient.MicrophoneEffectsEnable.UnsubscribeFromPropertyChanges(WavesClientPropertyChanged);
            _WavesClient.MicrophoneProfileSelector.UnsubscribeFromPropertyChanges(WavesClientPropertyChanged);
        }

        private void WavesClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // && binds tighter than ||, so each sender is paired with its own property name.
            // Changes to other properties of the same objects are ignored.
            if (sender == _WavesClient.MicrophoneEffectsEnable && e.PropertyName == "IsFeatureON" ||
                sender == _WavesClient.MicrophoneProfileSelector && e.PropertyName == "SelectedItem")
            {
                FirePropertyChanged("IsFeatureEnabled");
            }
        }

        public void OnButtonClicked()
        {
            // Delegates straight to the profile selector. IsFeatureEnabled is not checked here.
            _WavesClient.MicrophoneProfileSelector.OnDeletePreset();
        }

        public override bool IsFeatureEnabled
        {
            get
            {
                // Reads the active capture preset once and then asks whether it is a factory
                // preset. For example, with a capture endpoint present, effects on and a factory
                // preset selected, the result is false, because only user presets can be deleted.
                uint currentPreset = _WavesClient.WavesAPI.CapturePreset;
                return _WavesClient.CaptureEndpointAvailable && _WavesClient.MicrophoneEffectsEnable.IsFeatureON &&
                    !_WavesClient.WavesAPI.get_IsFactoryCapturePreset(currentPreset);
            }
        }
    }
}
