/*
 * Exposes the MaxxBeam on/off switch for the microphone. It reads and writes WavesAPI.MaxxBeamOn
 * and records each change through MicrophoneSaveSettings. The switch is enabled only when the
 * microphone effects switch is both enabled and on, and the internal microphone is the selected
 * input. Changes to the external-microphone flag, the effects switch or the preset selection
 * re-raise IsFeatureEnabled, IsFeatureON and DisabledToolTip. The MaxxBeam radio selectors listen
 * to this object in turn.
 */
using System;
using System.ComponentModel;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core;

namespace SmartAudio.Waves.Client
{
    public class WavesMicrophoneMaxxBeamOn : ToggleObject
    {
        private WavesClient _WavesClient;

        public WavesMicrophoneMaxxBeamOn(IClientManager clientManager, WavesClient wavesClient) :
            base("WavesMicrophoneMaxxBeamOn", clientManager.AudioFactory)
        {
            _WavesClient = wavesClient;
            _clientManager = clientManager;
            _WavesClient.SubscribeToPropertyChanges(ClientPropertyChanged);
            _WavesClient.MicrophoneEffectsEnable.SubscribeToPropertyChanges(ClientPropertyChanged);
            _WavesClient.MicrophoneProfileSelector.SubscribeToPropertyChanges(ClientPropertyChanged);
        }

        ~WavesMicrophoneMaxxBeamOn()
        {
            if (_WavesClient != null)
            {
                _WavesClient.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
                _WavesClient.MicrophoneEffectsEnable.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
                _WavesClient.MicrophoneProfileSelector.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
            }
        }

        private void ClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any of the three sender and property pairs triggers a refresh. A preset change is
            // included because it can change the MaxxBeam value stored in the API.
            if (sender == _WavesClient && e.PropertyName == "IsExternalMicrophone" ||
                (sender == _WavesClient.MicrophoneEffectsEnable  && e.PropertyName == "IsFeatureON") ||
                sender == _WavesClient.MicrophoneProfileSelector && e.PropertyName == "SelectedItem")
            {
                FirePropertyChanged("IsFeatureEnabled");
                FirePropertyChanged("IsFeatureON");
                FirePropertyChanged("DisabledToolTip");
            }
        }

        public override bool IsFeatureON
        {
            get
            {
                // A failure in the API is logged and reported as off, so bindings see false
                // instead of an exception.
                try
                {
                    return _WavesClient.WavesAPI.MaxxBeamOn;
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("WavesMicrophoneMaxxBeamOn::CurrentValue:get", Severity.Error, ex);
                    return false;
                }
            }
            set
            {
                try
                {
                    // When the feature is disabled the write is dropped silently and no change is
                    // raised, so a bound toggle re-reads the unchanged API value.
                    if (IsFeatureEnabled)
                    {
                        _WavesClient.WavesAPI.MaxxBeamOn = value;
                        // Passes itself so the save-settings object knows which control changed
                        // the setting.
                        _WavesClient.MicrophoneSaveSettings.WavesPropertyChanged(this);
                        FirePropertyChanged("IsFeatureON");
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("WavesMicrophoneMaxxBeamOn::CurrentValue:set", Severity.Error, ex);
                    return;
                }
            }
        }

        public override bool IsFeatureEnabled
        {
            get
            {
                // Both conditions must hold. For example, with effects on but an external
                // microphone selected, the result is false.
                return IsParentFeatureEnabled && IsFeatureSupported;
            }
        }

        public bool IsParentFeatureEnabled
        {
            get
            {
                return _WavesClient.MicrophoneEffectsEnable.IsFeatureEnabled && _WavesClient.MicrophoneEffectsEnable.IsFeatureON;
            }
        }

        public bool IsFeatureSupported
        {
            get
            {
                return _WavesClient.InputModeSelector.IsInternalMicrophoneSelected;
            }
        }

        public string DisabledToolTip
        {
            get
            {
                // The tooltip text is returned only when the parent effects are on but the input
                // is not the internal microphone. In every other case the result is null,
                // including when the effects are off.
                return (!IsFeatureSupported && IsParentFeatureEnabled) ? WavesLocalizableStrings.NamedStrings.WavesMaxxBeamDisabledToolTip : null;
            }
        }
    }
}
