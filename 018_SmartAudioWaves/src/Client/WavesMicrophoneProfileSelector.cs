/*
 * Keeps a list of microphone preset names matched to the Waves engine's capture presets, with each
 * item keyed by its position in the engine's list, and lets the UI pick, save and delete them. The
 * list is rebuilt from the engine on construction, on a language change and after a delete, while
 * a save adds its new entry directly. The selection is not held here: it is read from and written
 * to the engine's CapturePreset, and each change the user makes is reported to
 * MicrophoneSaveSettings. Flips of the microphone effects switch are passed on as IsFeatureEnabled
 * and SelectedItem notices, because the selection setter does nothing while the switch is off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Client.GalmerexRender;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.Shared;

namespace SmartAudio.Waves.Client
{
    /// <summary>
    /// The microphone presets, each keyed by the engine's capture preset index: the three factory
    /// presets, then the user presets in the engine's order. Saving and deleting follow the rules
    /// of the speaker presets (WavesProfileSelector) on the capture side.
    /// </summary>
    public class WavesMicrophoneProfileSelector : ItemSelector<string, uint>
    {
        private WavesClient _WavesClient;
        private IClientManager _ClientManager;

        public WavesMicrophoneProfileSelector(IClientManager clientManager, WavesClient wavesClient)
            : base("WavesMicrophoneProfileSelector", clientManager.AudioFactory)
        {
            _WavesClient = wavesClient;
            _ClientManager = clientManager;
            // Subscribed before the first refresh, so the enabled state and the selection are
            // announced again whenever the effects switch changes.
            _WavesClient.MicrophoneEffectsEnable.SubscribeToPropertyChanges(WavesClientPropertyChanged);
            RefreshProfiles();
        }

        private void WavesClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsFeatureON on the effects switch matters here. Both notices are raised because
            // SelectedItem's setter checks IsFeatureEnabled.
            if (sender == _WavesClient.MicrophoneEffectsEnable && e.PropertyName == "IsFeatureON")
            {
                FirePropertyChanged("IsFeatureEnabled");
                FirePropertyChanged("SelectedItem");
            }
        }

        public override bool OnLanguageChanged(object reserved)
        {
            // The factory labels are localized strings, so the list is rebuilt and bindings are
            // told that both the items and the selection changed.
            RefreshProfiles();
            FirePropertyChanged("ItemsCollection");
            FirePropertyChanged("SelectedItem");
            return base.OnLanguageChanged(reserved);
        }

        private void RefreshProfiles()
        {
            Clear();
            // Keys 0 to 2 are the factory presets. The loop starts at the number of items already
            // added, so user presets take keys from 3 on. For example, a CapturePresetCount of 5
            // adds the engine's names at 3 and 4, and a count of 3 or less adds nothing.
            AddItem(WavesLocalizableStrings.NamedStrings.PrivateChatLabel, 0);
            AddItem(WavesLocalizableStrings.NamedStrings.ConferenceLabel, 1);
            AddItem(WavesLocalizableStrings.NamedStrings.NoisyBackgroundLabel, 2);
            for (uint index = (uint)ItemsCollection.Count; index < _WavesClient.WavesAPI.CapturePresetCount; ++index)
            {
                AddItem(_WavesClient.WavesAPI.get_CapturePresetName(index), index);
            }
        }

        /// <summary>
        /// Asks for a name; saves over the user preset of that name (after a confirmation) or
        /// appends a new one, and makes it the chosen preset. A factory preset's name is refused.
        /// </summary>
        public void OnSaveSettings()
        {
            try
            {
                // A snapshot of the current names, handed to the name dialog and searched below
                // for a match.
                List<string> existingProfiles = new List<string>(ItemsCollection);
                CustomProfileClient profileMonitor = new CustomProfileClient(_ClientManager, existingProfiles, true);
                profileMonitor.ProfileName = SelectedItem;
                SAProfileNameEntryWindow entryOwner = new SAProfileNameEntryWindow(profileMonitor);
                // Cancelling, or entering a name made only of spaces, ends the save with nothing
                // changed.
                if (entryOwner.ShowDialog() != true || profileMonitor.ProfileName.Trim() == "")
                {
                    return;
                }

                // The match ignores case and surrounding spaces, so " Office " matches "OFFICE".
                string overwriteString = existingProfiles.Find(item => item.Trim().ToUpper() == profileMonitor.ProfileName.Trim().ToUpper());
                uint index;
                if (overwriteString != null)
                {
                    index = (uint)IndexOfItem(overwriteString);
                    if (_WavesClient.WavesAPI.get_IsFactoryCapturePreset(index))
                    {
                        SAMessageBox.Show(Application.Current.MainWindow, WavesLocalizableStrings.NamedStrings.WavesCannotSaveFactoryPreset);
                        return;
                    }
                    if (SAMessageBoxYesNo.Show(Application.Current.MainWindow, WavesLocalizableStrings.NamedStrings.WavesCustomPreset,
                                               WavesLocalizableStrings.NamedStrings.WavesYes, WavesLocalizableStrings.NamedStrings.WavesNo,
                                               WavesLocalizableStrings.NamedStrings.WavesOverwriteConfirmationMessage) != MessageBoxResult.Yes)
                    {
                        return;
                    }
                    _WavesClient.WavesAPI.SaveUserCapturePreset(index);
                }
                else
                {
                    // Read before the append, so the new preset's key is the old count. With 4
                    // presets, the new one is at 4, which is where the engine places it.
                    index = _WavesClient.WavesAPI.CapturePresetCount;
                    _WavesClient.WavesAPI.AppendUserCapturePreset(profileMonitor.ProfileName);
                    AddItem(profileMonitor.ProfileName, index);
                }
                // Both paths end by making the saved preset current and reporting the change, so
                // bindings show the saved name as selected.
                _WavesClient.WavesAPI.CapturePreset = index;
                _WavesClient.MicrophoneSaveSettings.WavesPropertyChanged(this);
                FirePropertyChanged("SelectedItem");
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("WavesMicrophoneProfileSelector::OnSaveSettings", Severity.Error, e);
            }
        }

        /// <summary>
        /// Deletes the chosen preset after a confirmation; a factory preset is left alone.
        /// </summary>
        public void OnDeletePreset()
        {
            try
            {
                // Acts on the engine's current preset, which is the one SelectedItem displays, not
                // on any separate UI state.
                uint index = _WavesClient.WavesAPI.CapturePreset;
                if (_WavesClient.WavesAPI.get_IsFactoryCapturePreset(index))
                {
                    return;
                }
                if (SAMessageBoxYesNo.Show(Application.Current.MainWindow, WavesLocalizableStrings.NamedStrings.WavesDeletePresetTitle,
                                           WavesLocalizableStrings.NamedStrings.WavesYes, WavesLocalizableStrings.NamedStrings.WavesNo,
                                           WavesLocalizableStrings.NamedStrings.WavesDeletePresetPrompt) != MessageBoxResult.Yes)
                {
                    return;
                }
                _WavesClient.WavesAPI.DeleteUserCapturePreset(index);
                // Rebuilt from the engine so that every item's key again matches the engine's
                // positions after the delete.
                RefreshProfiles();
                FirePropertyChanged("SelectedItem");
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("WavesMicrophoneProfileSelector::OnDeletePreset", Severity.Error, e);
            }
        }

        public override string SelectedItem
        {
            get
            {
                try
                {
                    // The index is fetched from the engine on every read. Any failure, such as an
                    // index with no item, is logged and gives "".
                    return ItemByIndex((int)_WavesClient.WavesAPI.CapturePreset);
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("WavesMicrophoneProfileSelector::SelectedItem:get", Severity.Error, e);
                    return "";
                }
            }
            set
            {
                try
                {
                    if (IsFeatureEnabled && value != null)
                    {
                        // An unknown name gives -1, which the bound check refuses.
                        uint index = (uint)IndexOfItem(value);
                        // Only indices inside the engine's list are applied. The preset is
                        // written, saved and announced only in that case, so a refused name
                        // changes nothing.
                        if (index < _WavesClient.WavesAPI.CapturePresetCount)
                        {
                            _WavesClient.WavesAPI.CapturePreset = index;
                            _WavesClient.MicrophoneSaveSettings.WavesPropertyChanged(this);
                            FirePropertyChanged("SelectedItem");
                        }
                    }
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("WavesMicrophoneProfileSelector::SelectedItem:set", Severity.Error, e);
                }
            }
        }

        public override bool IsFeatureEnabled
        {
            // Mirrors the microphone effects switch. WavesClientPropertyChanged relays its changes
            // under this property's name.
            get { return _WavesClient.MicrophoneEffectsEnable.IsFeatureON; }
        }
    }
}
