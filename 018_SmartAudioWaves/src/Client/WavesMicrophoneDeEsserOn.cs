/*
 * Exposes the Waves engine's de-esser on/off state as a microphone toggle. It is usable only when
 * microphone effects are both enabled and on, and the input mode selector reports an external
 * microphone. It watches the Waves client, MicrophoneEffectsEnable and MicrophoneProfileSelector.
 * On a relevant change it re-raises IsFeatureEnabled, IsFeatureON and DisabledToolTip, so views
 * re-evaluate all three. Changes are reported to MicrophoneSaveSettings rather than to the
 * speaker-side save object.
 */
using SmartAudio.Core.Client;
using SmartAudio.Core;
using SmartAudio.Core.Interfaces;
using SmartAudio.Waves.Client;
using System;
using System.ComponentModel;

namespace SmartAudio.Waves.Client
{
    public class WavesMicrophoneDeEsserOn : ToggleObject
    {
        private SmartAudio.Waves.Client.WavesClient _WavesClient;

        public WavesMicrophoneDeEsserOn(SmartAudio.Core.Interfaces.IClientManager clientManager, SmartAudio.Waves.Client.WavesClient wavesClient)
            : base("WavesMicrophoneDeEsserOn",
            clientManager.AudioFactory
            )
        {
            this._WavesClient = wavesClient;
            _clientManager = clientManager;

            _WavesClient.SubscribeToPropertyChanges(ClientPropertyChanged);
            _WavesClient.MicrophoneEffectsEnable.SubscribeToPropertyChanges(ClientPropertyChanged);
            _WavesClient.MicrophoneProfileSelector.SubscribeToPropertyChanges(ClientPropertyChanged);
        }

        ~WavesMicrophoneDeEsserOn()
        {
            if (this._WavesClient != null)
            {
                this._WavesClient.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
                this._WavesClient.MicrophoneEffectsEnable.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
                this._WavesClient.MicrophoneProfileSelector.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
            }
        }

        private void ClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these three sender and property pairs trigger notices; other properties from
            // the same sources are ignored.
            if ((sender == this._WavesClient && e.PropertyName == "IsExternalMicrophone") ||
                (sender == this._WavesClient.MicrophoneEffectsEnable && e.PropertyName == "IsFeatureON") ||
                (sender == this._WavesClient.MicrophoneProfileSelector && e.PropertyName == "SelectedItem"))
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
                try
                {
                    return this._WavesClient.WavesAPI.DeEsserOn;
                }
                catch (Exception exc)
                {
                    SmartAudioLog.Log("WavesMicrophoneDeEsserOn::CurrentValue:get", Severity.Error, exc);
                }
                return false;
            }
            set
            {
                try
                {
                    // While the feature is not enabled, a set is silently dropped, and the engine,
                    // the save object and listeners are left untouched.
                    if (this.IsFeatureEnabled)
                    {
                        this._WavesClient.WavesAPI.DeEsserOn = value;
                        this._WavesClient.MicrophoneSaveSettings.WavesPropertyChanged(this);
                        FirePropertyChanged("IsFeatureON");
                    }
                }
                catch (Exception exc)
                {
                    SmartAudioLog.Log("WavesMicrophoneDeEsserOn::CurrentValue:set", Severity.Error, exc);
                }
            }
        }

        public override bool IsFeatureEnabled
        {
            get
            {
                // Both halves must hold: with microphone effects on but the internal microphone
                // selected, IsFeatureSupported is false and the toggle is disabled.
                return (IsParentFeatureEnabled && IsFeatureSupported);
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
                // Reads InputModeSelector on the Waves client, so support follows the capture
                // source rather than any state held in this class.
                return _WavesClient.InputModeSelector.IsExternalMicrophoneSelected;
            }
        }

        public string DisabledToolTip
        {
            get
            {
                // Text is returned only when the parent switch is on yet the input is unsupported.
                // With the parent off the result is null, even when the input is also unsupported.
                if (this.IsFeatureSupported == false && this.IsParentFeatureEnabled)
                {
                    return WavesLocalizableStrings.NamedStrings.WavesMaxxDeEsserDisabledToolTip;
                }
                return null;
            }
        }
    }
}
