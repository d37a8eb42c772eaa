/*
 * Presents the MaxxBass level as a slider value that reads and writes WavesAPI.MaxxBassLevel. A
 * write takes effect only when effects are on, the MaxxBass toggle is both enabled and on, and the
 * value lies from 0 to 100. An accepted write notifies WavesSaveSettings so the save button can
 * enable. The class listens to EffectsEnable, ProfileSelector and MaxxBassOn, so the slider's
 * enabled state and position are re-read whenever any of the gates changes or another profile is
 * selected.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Windows;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.Utilities;
using MaxxAudioWrapperLib;
using SmartAudio.Core.WinSDKHelpers;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Runtime.InteropServices.ComTypes;
using CxHDAudioAPILib;
using SmartAudio.Localization;

namespace SmartAudio.Waves.Client
{
    //MaxxBass level - a slider value
    public class WavesMaxxBassLevel : RangeObject
    {
        /// <summary>
        /// Shared client; its EffectsEnable, ProfileSelector and MaxxBassOn must exist before
        /// construction, because all three are subscribed to.
        /// </summary>
        WavesClient _WavesClient;

        public WavesMaxxBassLevel(IClientManager clientManager, WavesClient wavesClient)
            : base("WavesMaxxBassLevel", clientManager.AudioFactory)
        {
            _WavesClient = wavesClient;
            _clientManager = clientManager;
            _WavesClient.EffectsEnable.SubscribeToPropertyChanges(ClientPropertyChanged);
            _WavesClient.ProfileSelector.SubscribeToPropertyChanges(ClientPropertyChanged);
            _WavesClient.MaxxBassOn.SubscribeToPropertyChanges(ClientPropertyChanged);
        }

        ~WavesMaxxBassLevel()
        {
            // Skips the unsubscribe when construction failed before the client was stored.
            if (_WavesClient != null)
            {
                _WavesClient.EffectsEnable.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
                _WavesClient.ProfileSelector.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
                _WavesClient.MaxxBassOn.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
            }
        }

        private void ClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Example: unchecking MaxxBass raises IsFeatureON on MaxxBassOn, so this handler
            // raises IsFeatureEnabled and the slider is disabled; a profile change also raises
            // CurrentValue so the slider moves to the loaded level.
            if ((sender == _WavesClient.EffectsEnable &&
                        e.PropertyName == "IsFeatureON") ||
                    (sender == _WavesClient.ProfileSelector &&
                        e.PropertyName == "SelectedItem") ||
                    (sender == _WavesClient.MaxxBassOn &&
                        (e.PropertyName == "IsFeatureEnabled" ||
                         e.PropertyName == "IsFeatureON")))
            {
                FirePropertyChanged("IsFeatureEnabled");
                FirePropertyChanged("CurrentValue");
            }
        }
        public override double CurrentValue
        {
            get
            {
                try
                {
                    return _WavesClient.WavesAPI.MaxxBassLevel;
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("WavesMaxxBassLevel::CurrentValue:get", Severity.Error, ex);
                    // On failure the value is logged and 0 is returned, which is the bottom of the
                    // range the setter accepts.
                    return 0;
                }
            }

            set
            {
                try
                {
                    // Can only set the level when the effects and MaxxBass are enabled and the value is in range
                    if (IsFeatureEnabled  && (value >= 0 && value <= 100))
                    {
                        // Both ends are inclusive: 0 and 100 are written, while -1 or 100.5 are
                        // ignored with no log entry and no event.
                        _WavesClient.WavesAPI.MaxxBassLevel = value;
                        // Tells SaveSettings that a non-profile change happened, which sets its
                        // changed flag.
                        _WavesClient.WavesSaveSettings.WavesPropertyChanged(this);
                        FirePropertyChanged("CurrentValue");
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("WavesMaxxBassLevel::CurrentValue:set", Severity.Error, ex);
                }
            }
        }

        public override bool IsFeatureEnabled
        {
            // All three must be true, so the slider is disabled when effects are off, even if
            // MaxxBass itself is on.
            get { return (_WavesClient.EffectsEnable.IsFeatureON && _WavesClient.MaxxBassOn.IsFeatureEnabled && _WavesClient.MaxxBassOn.IsFeatureON); }
        }
    }
}
