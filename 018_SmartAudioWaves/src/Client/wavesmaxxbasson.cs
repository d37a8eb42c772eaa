/*
 * Exposes the MaxxBass on/off switch as a toggle over WavesAPI.MaxxBassOn. A new value is written
 * only while the effects master switch is on. Each accepted write notifies WavesSaveSettings. The
 * class listens to EffectsEnable and ProfileSelector to raise its enabled state and value again.
 * Unlike the write itself, the IsFeatureON change event is raised after every set attempt, so a
 * bound check box re-reads the stored state even when the write was refused. API failures are
 * logged, and reading then falls back to off.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Permissions;
using CxHDAudioAPILib;
using MaxxAudioWrapperLib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using System.Windows.Controls;
using System.Windows;
using SmartAudio.Localization;

namespace SmartAudio.Waves.Client
{
    //This attaches MaxxBass button facility -a toggle check box
    public class WavesMaxxBassOn : ToggleObject
    {
        /// <summary>
        /// Shared client whose EffectsEnable and ProfileSelector must exist before construction.
        /// </summary>
        WavesClient _WavesClient;

        public WavesMaxxBassOn(IClientManager clientManager, WavesClient wavesClient)
            : base("WavesMaxxBassOn", clientManager.AudioFactory)
        {
            _WavesClient = wavesClient;
            _clientManager = clientManager;
            _WavesClient.EffectsEnable.SubscribeToPropertyChanges(ClientPropertyChanged);
            _WavesClient.ProfileSelector.SubscribeToPropertyChanges(ClientPropertyChanged);
        }

        ~WavesMaxxBassOn()
        {
            // Skips the unsubscribe when construction failed before the client was stored.
            if (_WavesClient != null)
            {
                _WavesClient.EffectsEnable.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
                _WavesClient.ProfileSelector.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
            }
        }

        private void ClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A profile change can load a different stored value, and the effects switch gates
            // IsFeatureEnabled, so both properties are raised.
            if ((sender == _WavesClient.EffectsEnable &&
                e.PropertyName == "IsFeatureON") ||
                (sender == _WavesClient.ProfileSelector &&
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
                    return _WavesClient.WavesAPI.MaxxBassOn;
                }
                catch (Exception ex)
                {
                    // A failure is logged and the toggle reads as off instead of throwing into the
                    // binding.
                    SmartAudioLog.Log("WavesMaxxBassOn::CurrentValue:get", Severity.Error, ex);
                    return false;
                }
            }

            set
            {
                try
                {
                    // Can only set the ON & OFF facility when the effects are enabled
                    if (IsFeatureEnabled)
                    {
                        _WavesClient.WavesAPI.MaxxBassOn = value;
                        // Passing this marks the settings as changed in SaveSettings.
                        _WavesClient.WavesSaveSettings.WavesPropertyChanged(this);
                    }
                    // Raised even when the write was skipped; for example, clicking the box while
                    // effects are off makes it re-read and show the unchanged API value.
                    FirePropertyChanged("IsFeatureON");
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("WavesMaxxBassOn::CurrentValue:set", Severity.Error, ex);
                }
            }
        }

        /// <summary>
        /// Depends only on the effects master switch.
        /// </summary>
        public override bool IsFeatureEnabled =>  _WavesClient.EffectsEnable.IsFeatureON; 
    }
}
