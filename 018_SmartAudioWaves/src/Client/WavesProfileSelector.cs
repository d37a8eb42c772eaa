/*
 * Presents the wrapper's presets as a list of names, where each list position is used as the
 * wrapper's preset index. RefreshProfiles builds the list from localized factory labels, followed
 * by user preset names read from WavesAPI. It runs again on a language change and after a preset
 * is deleted. SelectedItem converts between a name and WavesAPI.Preset in both directions, and its
 * setter works only while the global effects switch is on. OnSaveSettings and OnDeletePreset run
 * dialogs that create, overwrite or remove user presets, and they refuse to change factory
 * presets.
 */
using System;
using System.Collections.Generic;
using SmartAudio.Core;
using System.Windows;
using System.ComponentModel;
using SmartAudio.Core.Client;
using SmartAudio.Core.Client.GalmerexRender;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.Shared;
using MaxxAudioWrapperLib;

namespace SmartAudio.Waves.Client
{
    public class WavesProfileSelector : ItemSelector<string, uint>
    {
        private WavesClient _WavesClient;
        private IClientManager _ClientManager;

        /// <summary>
        /// Subscribes first and then builds the list once. After this, the list is rebuilt only on
        /// a language change or a delete.
        /// </summary>
        public WavesProfileSelector(IClientManager clientManager, WavesClient wavesClient) : base("WavesProfileSelector", clientManager.AudioFactory)
        {
            _WavesClient = wavesClient;
            _ClientManager = clientManager;
            _WavesClient.EffectsEnable.SubscribeToPropertyChanges(WavesClientPropertyChanged);
            RefreshProfiles();
        }

        ~WavesProfileSelector()
        {
            // Removes the handler added in the constructor when the object is finalized.
            _WavesClient.EffectsEnable.UnsubscribeFromPropertyChanges(WavesClientPropertyChanged);
        }

        /// <summary>
        /// Restore only announces SelectedItem so that bound views re-read WavesAPI.Preset; it
        /// changes no state here.
        /// </summary>
        public override bool OnRestoreToDefaults(SmartAudioSettings smartAudioSettings)
        {
            FirePropertyChanged("SelectedItem");
            return true;
        }

        void WavesClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the global effects switch is watched, since IsFeatureEnabled depends on it
            // alone.
            if (sender == _WavesClient.EffectsEnable && e.PropertyName == "IsFeatureON")
            {
                // Fire because it affects every other client
                FirePropertyChanged("IsFeatureEnabled");
                FirePropertyChanged("SelectedItem");
            }
            return;
        }

        /// <summary>
        /// The labels are localized strings, so the list is rebuilt, and ItemsCollection and
        /// SelectedItem are announced before the base handling runs.
        /// </summary>
        public override bool OnLanguageChanged(object reserved)
        {
            RefreshProfiles();
            FirePropertyChanged("ItemsCollection");
            FirePropertyChanged("SelectedItem");
            return base.OnLanguageChanged(reserved);
        }

        /// <summary>
        /// The value given to each item must equal the wrapper's preset index, because SelectedItem
        /// maps list positions to preset indices.
        /// </summary>
        private void RefreshProfiles()
        {
            Clear();
            // How many fixed labels are added depends on what is installed: 3 when
            // IsMaxxVoiceProInstalled is true, otherwise 4, or 5 when IsMaxxAudio4Installed is
            // also true.
            if (WavesClient.IsMaxxVoiceProInstalled())
            {
                AddItem(WavesLocalizableStrings.NamedStrings.VideoLabel, 0);
                AddItem(WavesLocalizableStrings.NamedStrings.MusicLabel, 1);
                AddItem(WavesLocalizableStrings.NamedStrings.VoiceLabel, 2);
            }
            else
            {
                AddItem(WavesLocalizableStrings.NamedStrings.MovieLabel, 0);
                AddItem(WavesLocalizableStrings.NamedStrings.MusicLabel, 1);
                AddItem(WavesLocalizableStrings.NamedStrings.VoiceLabel, 2);
                AddItem(WavesLocalizableStrings.NamedStrings.GameLabel, 3);
                if (WavesClient.IsMaxxAudio4Installed())
                {
                    AddItem(WavesLocalizableStrings.NamedStrings.MaxxSenseLabel, 4);
                }
            }

            // Add User defined presets after the standards

            uint index = (uint)ItemsCollection.Count;
            // User presets start right after the fixed labels. Example: with 4 fixed labels and a
            // PresetCount of 6, get_PresetName(4) and get_PresetName(5) are added with values 4
            // and 5. If PresetCount is not above the fixed count, nothing is added.
            uint lastIndex = _WavesClient.WavesAPI.PresetCount;
            while (index < lastIndex)
            {
                AddItem(_WavesClient.WavesAPI.get_PresetName(index), index);
                ++index;
            }
        }

        #region Additional Commands

        public void OnSaveSettings()
        {
            try
            {
                // We need to:
                // - prompt for the name
                // - If the name is already in use, prompt to overwrite
                // - If overwriting a Factory preset, then refuse (can not change factory presets)
                // - If a new setting, or not a factory setting then overwrite
                // - If new setting then Append
                // - Update the profile in use

                List<string> existingProfiles = new List<string>();
                // This snapshot of the current names is used both by the entry dialog and by the
                // duplicate search below.
                existingProfiles.AddRange(ItemsCollection);

                CustomProfileClient profileMonitor = new CustomProfileClient(_ClientManager, existingProfiles, true);
                // The dialog opens with the active preset's name filled in.
                profileMonitor.ProfileName = SelectedItem;
                SAProfileNameEntryWindow entryOwner = new SAProfileNameEntryWindow(profileMonitor);
                // Any result other than true, including null, ends the command with no change.
                if (entryOwner.ShowDialog() == true)
                {
                    if (profileMonitor.ProfileName.Trim() == "")
                    {
                        // Empty string so do nothing
                        return;
                    }

                    // Determine if this is an overwrite or new

                    bool isOverwrite = false;
                    string overwriteString = "";
                    foreach (string existingItem in existingProfiles)
                    {
                        // The match is trimmed and ignores case, so " music" matches "Music" and
                        // counts as an overwrite of that entry.
                        if (existingItem.Trim().ToUpper() == profileMonitor.ProfileName.Trim().ToUpper())
                        {
                            isOverwrite = true;
                            overwriteString = existingItem;
                            break;
                        }
                    }

                    if (isOverwrite)
                    {
                        // The list position of the matched name is used as the wrapper's preset
                        // index.
                        uint index = (uint)IndexOfItem(overwriteString);

                        // See if we are trying to overwrite a factory preset

                        if (_WavesClient.WavesAPI.get_IsFactoryPreset(index))
                        {
                            SAMessageBox.Show(Application.Current.MainWindow, WavesLocalizableStrings.NamedStrings.WavesCannotSaveFactoryPreset);
                            return;
                        }

                        // Ask the user to confirm the overwrite

                        MessageBoxResult messageResult = SAMessageBoxYesNo.Show(Application.Current.MainWindow,
                                                                               WavesLocalizableStrings.NamedStrings.WavesCustomPreset,
                                                                               WavesLocalizableStrings.NamedStrings.WavesYes,
                                                                               WavesLocalizableStrings.NamedStrings.WavesNo,
                                                                               WavesLocalizableStrings.NamedStrings.WavesOverwriteConfirmationMessage);
                        if (messageResult != MessageBoxResult.Yes)
                        {
                            return;
                        }

                        // SaveUserPreset is called with the existing index and that preset is made
                        // active. The list needs no new item, because the name is already present.
                        _WavesClient.WavesAPI.SaveUserPreset(index);
                        _WavesClient.WavesAPI.Preset = index;
                        SelectedItem = profileMonitor.ProfileName;
                        _WavesClient.WavesSaveSettings.WavesPropertyChanged(this);
                        FirePropertyChanged("SelectedItem");
                    }
                    else
                    {
                        // PresetCount is read before the append, so the new preset's index is the
                        // old count; for example, with 6 presets the new one is 6. AddItem gives
                        // it the same value, so the list and the wrapper stay aligned.
                        uint index = _WavesClient.WavesAPI.PresetCount;
                        _WavesClient.WavesAPI.AppendUserPreset(profileMonitor.ProfileName);
                        AddItem(profileMonitor.ProfileName, index);
                        _WavesClient.WavesAPI.Preset = index;
                        // The SelectedItem setter takes effect only while the effects switch is
                        // on, but the direct Preset write above and the notifications below happen
                        // either way.
                        SelectedItem = profileMonitor.ProfileName;
                        _WavesClient.WavesSaveSettings.WavesPropertyChanged(this);
                        FirePropertyChanged("SelectedItem");
                    }
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("WavesProfileSelector::OnSaveSettings", Severity.Error, e);
            }
        }

        public void OnDeletePreset()
        {
            try
            {
                // Acts on the currently active preset, not on any chosen name.
                uint index = _WavesClient.WavesAPI.Preset;
                if (_WavesClient.WavesAPI.get_IsFactoryPreset(index))
                {
                    // Can not delete a factory preset
                    return;
                }

                MessageBoxResult messageResult = SAMessageBoxYesNo.Show(Application.Current.MainWindow,
                                                                       WavesLocalizableStrings.NamedStrings.WavesDeletePresetTitle,
                                                                       WavesLocalizableStrings.NamedStrings.WavesYes,
                                                                       WavesLocalizableStrings.NamedStrings.WavesNo,
                                                                       WavesLocalizableStrings.NamedStrings.WavesDeletePresetPrompt);
                if (messageResult != MessageBoxResult.Yes)
                {
                    return;
                }

                _WavesClient.WavesAPI.DeleteUserPreset(index);

                // Now we removed it and we need to reselect one
                // Simplest thing to do is recreate the list of profiles

                RefreshProfiles();
                // Views then re-read SelectedItem, which resolves whatever WavesAPI.Preset reports
                // after the delete against the rebuilt list.
                FirePropertyChanged("SelectedItem");
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("WavesProfileSelector::OnDeletePreset", Severity.Error, e);
            }
        }

        #endregion

        #region ItemSelector Members

        public override string SelectedItem
        {
            get
            {
                try
                {
                    // Example: Preset 1 gives the second label. Any failure is logged and yields
                    // an empty string.
                    uint index = _WavesClient.WavesAPI.Preset;
                    string profile = ItemByIndex((int)index);
                    return profile;
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("WavesProfileSelector::SelectedItem:get", Severity.Error, e);
                    return "";
                }
            }
            set
            {
                try
                {
                    // A null name, or any write while effects are off, is ignored with no event.
                    if (IsFeatureEnabled && (value != null))
                    {
                        // If IndexOfItem returns a negative value, the uint cast turns it into a
                        // number far above PresetCount, so the bound check below rejects it.
                        uint index = (uint)IndexOfItem(value);
                        if (index < _WavesClient.WavesAPI.PresetCount)
                        {
                            _WavesClient.WavesAPI.Preset = index;
                            _WavesClient.WavesSaveSettings.WavesPropertyChanged(this);
                            FirePropertyChanged("SelectedItem");
                        }
                    }
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("WavesProfileSelector::SelectedItem:set", Severity.Error, e);
                }
            }
        }

        /// <summary>
        /// Depends only on the global effects switch, unlike the level sliders, which also need
        /// their own feature to be on.
        /// </summary>
        public override bool IsFeatureEnabled
        {
            get
            {
                return _WavesClient.EffectsEnable.IsFeatureON;
            }
        }

        #endregion
    }
}
