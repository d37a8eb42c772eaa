/*
 * Exposes the Waves engine's MaxxTreble on/off state as a toggle that can only be changed while
 * the main effects switch is on. It listens to EffectsEnable and ProfileSelector. When either
 * changes, it re-raises IsFeatureEnabled and IsFeatureON, so views read both again from the
 * engine.
 */
using SmartAudio.Core.Client;
using SmartAudio.Core;
using SmartAudio.Core.Interfaces;
using System;
using System.ComponentModel;

namespace SmartAudio.Waves.Client
{
    public class WavesMaxxTrebleOn : ToggleObject
    {
        private SmartAudio.Waves.Client.WavesClient _WavesClient;

        public WavesMaxxTrebleOn(SmartAudio.Core.Interfaces.IClientManager clientManager, SmartAudio.Waves.Client.WavesClient wavesClient)
            : base("WavesMaxxTrebleOn",
            clientManager.AudioFactory
            )
        {
            this._WavesClient = wavesClient;
            _clientManager = clientManager;
            
            _WavesClient.EffectsEnable.SubscribeToPropertyChanges(ClientPropertyChanged);
            _WavesClient.ProfileSelector.SubscribeToPropertyChanges(ClientPropertyChanged);
        }

        /// <summary>
        /// Removes both subscriptions made in the constructor.
        /// </summary>
        ~WavesMaxxTrebleOn()
        {
            if (this._WavesClient != null)
            {
                this._WavesClient.EffectsEnable.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
                this._WavesClient.ProfileSelector.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
            }
        }

        private void ClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ((sender == this._WavesClient.EffectsEnable && e.PropertyName == "IsFeatureON") ||
                (sender == this._WavesClient.ProfileSelector && e.PropertyName == "SelectedItem"))
            {
                FirePropertyChanged("IsFeatureEnabled");
                FirePropertyChanged("IsFeatureON");
            }
        }

        public override bool IsFeatureON
        {
            get
            {
                // Reads straight from the engine on each access; any failure is logged and
                // reported as off.
                try
                {
                    return this._WavesClient.WavesAPI.MaxxTrebleOn;
                }
                catch (Exception exc)
                {
                    SmartAudioLog.Log("WavesMaxxTrebleOn::CurrentValue:get", Severity.Error, exc);
                }
                return false;
            }
            set
            {
                try
                {
                    // A set while effects are off is dropped with no error and no notice.
                    // Otherwise the value goes to the engine first, then WavesSaveSettings is told
                    // of the change, and then IsFeatureON is raised.
                    if (this.IsFeatureEnabled)
                    {
                        this._WavesClient.WavesAPI.MaxxTrebleOn = value;
                        this._WavesClient.WavesSaveSettings.WavesPropertyChanged(this);
                        FirePropertyChanged("IsFeatureON");
                    }
                }
                catch (Exception exc)
                {
                    SmartAudioLog.Log("WavesMaxxTrebleOn::CurrentValue:set", Severity.Error, exc);
                }
            }
        }

        /// <summary>
        /// Follows only the on state of EffectsEnable, not whether that switch is itself enabled.
        /// </summary>
        public override bool IsFeatureEnabled
        {
            get
            {
                return _WavesClient.EffectsEnable.IsFeatureON;
            }
        }
    }
}
