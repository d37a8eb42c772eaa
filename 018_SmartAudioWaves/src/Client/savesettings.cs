/*
 * Drives a save button that is enabled while Waves settings have changed since the last restore to
 * defaults. Sibling controls call WavesPropertyChanged after each successful write. A call from
 * any sender other than ProfileSelector sets the changed flag, and a call from ProfileSelector
 * clears it. The button is enabled only when a playback endpoint is available, effects are on and
 * the flag is set, and a click hands the save to ProfileSelector.OnSaveSettings.
 */
using System.ComponentModel;
using System.Windows;
using System.Security.Permissions;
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
using Microsoft.Win32;

namespace SmartAudio.Waves.Client
{
    //This button click event save button click event to write the current Maxx Settings
    public class SaveSettings : AudioClient
    {
        WavesClient _WavesClient;
        /// <summary>
        /// Starts false, so the button starts disabled; only WavesPropertyChanged and
        /// OnRestoreToDefaults change it.
        /// </summary>
        private bool _settingsChanged = false;

        public SaveSettings(IClientManager clientManager, WavesClient wavesClient)
            : base("SaveSettings", clientManager.AudioFactory)
        {
            _WavesClient = wavesClient;
            // Only EffectsEnable is watched, because its on state is one of the three conditions
            // in IsFeatureEnabled.
            _WavesClient.EffectsEnable.SubscribeToPropertyChanges(WavesClientPropertyChanged);
        }

        ~SaveSettings()
        {
            _WavesClient.EffectsEnable.UnsubscribeFromPropertyChanges(WavesClientPropertyChanged);
        }

        private void WavesClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == _WavesClient.EffectsEnable && e.PropertyName == "IsFeatureON")
            {
                FirePropertyChanged("IsFeatureEnabled");
            }
        }

        public override bool OnRestoreToDefaults(SmartAudioSettings smartAudioSettings)
        {
            // After a restore there are no unsaved edits, so the flag is cleared and the button is
            // disabled again.
            _settingsChanged = false;
            FirePropertyChanged("IsFeatureEnabled");
            return true;
        }

        /// <summary>
        /// Saves the current settings through the profile selector
        /// </summary>
        public void OnButtonClicked()
        {
            // The flag is not cleared here; it goes false only on restore or when
            // WavesPropertyChanged receives ProfileSelector as sender.
            _WavesClient.ProfileSelector.OnSaveSettings();
        }

        public void WavesPropertyChanged(object sender)
        {
            // Example: a bass toggle passing itself sets the flag to true; a call passing
            // ProfileSelector sets it to false.
            _settingsChanged = (sender != _WavesClient.ProfileSelector);
            FirePropertyChanged("IsFeatureEnabled");
        }

        /// <summary>
        /// All three conditions must hold; for example, with effects on but no playback endpoint,
        /// the button stays disabled even when there are changes.
        /// </summary>
        public override bool IsFeatureEnabled => _WavesClient.PlaybackEndpointAvailable && _WavesClient.EffectsEnable.IsFeatureON && _settingsChanged;
    }
}
