/*
 * Exposes microphone noise reduction as an on/off toggle over WavesAPI.MaxxNoiseReductionOn. It
 * uses the microphone counterparts of the playback controls: a write takes effect only while
 * MicrophoneEffectsEnable is on, and each accepted write notifies MicrophoneSaveSettings instead
 * of the playback save control. It listens to MicrophoneEffectsEnable and
 * MicrophoneProfileSelector so that bindings re-read both the enabled state and the value when
 * either changes. API failures are logged, and reading then falls back to off.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Permissions;
using System.Windows;
using CxHDAudioAPILib;
using MaxxAudioWrapperLib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using System.Windows.Controls;

namespace SmartAudio.Waves.Client
{
    //This attaches microphone noise reduction ON/OFF button facility -a toggle check box
    public class WavesMicrophoneNoiseReductionOn : ToggleObject
    {
        /// <summary>
        /// Shared client whose MicrophoneEffectsEnable and MicrophoneProfileSelector must exist
        /// before construction.
        /// </summary>
        WavesClient _WavesClient;

        public WavesMicrophoneNoiseReductionOn(IClientManager clientManager, WavesClient wavesClient)
            : base("WavesMicrophoneNoiseReductionOn", clientManager.AudioFactory)
        {
            _WavesClient = wavesClient;
            _clientManager = clientManager;
            _WavesClient.MicrophoneEffectsEnable.SubscribeToPropertyChanges(ClientPropertyChanged);
            _WavesClient.MicrophoneProfileSelector.SubscribeToPropertyChanges(ClientPropertyChanged);
        }

        ~WavesMicrophoneNoiseReductionOn()
        {
            if (_WavesClient != null)
            {
                // Skips the unsubscribe when construction failed before the client was stored.
                _WavesClient.MicrophoneEffectsEnable.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
                _WavesClient.MicrophoneProfileSelector.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
            }
        }

        private void ClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only microphone-side senders count; a change of playback effects or profile does not
            // reach this toggle.
            if ((sender == _WavesClient.MicrophoneEffectsEnable &&
                    e.PropertyName == "IsFeatureON") ||
                (sender == _WavesClient.MicrophoneProfileSelector &&
                    e.PropertyName == "SelectedItem"))
            {
                FirePropertyChanged("IsFeatureEnabled");
                FirePropertyChanged("IsFeatureON");
            }
        }

        public override bool IsFeatureON
        {
            get
            {
                try
                {
                    return _WavesClient.WavesAPI.MaxxNoiseReductionOn;
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("WavesMicrophoneNoiseReductionOn::CurrentValue:get", Severity.Error, ex);
                    // A failure is logged and the toggle reads as off.
                    return false;
                }
            }

            set
            {
                try
                {
                    // Can only set the ON & OFF facility when the microphone effects are enabled
                    if (IsFeatureEnabled)
                    {
                        // A write while microphone effects are off is dropped with no save
                        // notification and no event.
                        _WavesClient.WavesAPI.MaxxNoiseReductionOn = value;
                        // Marks the microphone settings as changed, not the playback ones.
                        _WavesClient.MicrophoneSaveSettings.WavesPropertyChanged(this);
                        FirePropertyChanged("IsFeatureON");
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("WavesMicrophoneNoiseReductionOn::CurrentValue:set", Severity.Error, ex);
                }
            }
        }

        /// <summary>
        /// Depends only on the microphone effects master switch.
        /// </summary>
        public override bool IsFeatureEnabled => _WavesClient.MicrophoneEffectsEnable.IsFeatureON;
    }
}
