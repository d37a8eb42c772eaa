/*
 * Builds the equalizer preset list for the render device from the names and IDs the equalizer
 * reports, and keeps two maps on the render client: one maps every preset name to its ID, the
 * other holds user presets with IDs of 100 or more. Selecting a name looks up its ID, copies a
 * user preset's registry tree into the custom speaker slot (14) or headphone slot (15), sends the
 * ID to the equalizer and stores it in the settings for that endpoint. Saving and deleting open
 * the dialog in PresetDialog after PresetCallback has been handed a CustomProfileClient, then
 * change registry or equalizer data, make the equalizer reload and rebuild the list. IsHeadphones
 * is read from the default render device at the start of most of these paths, because it chooses
 * both the slot and the settings field that the current ID is loaded from.
 */
using System;
using System.Collections.Generic;
using SmartAudio.Core.Interfaces;
using CxHDAudioAPILib;
using System.Windows;
using SmartAudio.Core.Shared;
using SmartAudio.Core.WinSDKHelpers;
using Microsoft.Win32;
using SmartAudio.Localization;

namespace SmartAudio.Core.Client.GalmerexRender
{
    public class GalmerexRenderEQProfileSelector : ItemSelector<string, UInt32>
    {        
        public const string EQProfileNameKey = "ProfileName";
        public const string EQProfileIDKey = "ProfileID";
        /// <summary>
        /// Registry root for preset data, where each preset sits in a subkey named by its numeric
        /// ID, for example the speaker slot at the root plus \14\.
        /// </summary>
        public const string CallarioEQKey = @"Software\Callario\SAEQ\1";
        public const string CustomHeadphoneEQProfileName = "Custom - Headphones";
        public const string CustomSpeakerEQProfileName = "Custom - Speakers";

        public const int FactoryFlatEQProfileID = 0;
        /// <summary>
        /// The two custom slot IDs go into the name map but are never added as visible items.
        /// </summary>
        public const int CustomSpeakerEQProfileID = 14;
        public const int CustomHeadphonesEQProfileID = 15;
        /// <summary>
        /// IsFactoryEQProfile treats IDs below this as factory presets and IDs from 100 up as user
        /// presets; OnEQSaveSettingsEx also writes this value into the preset settings.
        /// </summary>
        public const int FactoryEQProfileIDLimit = 100;

        public System.Windows.Window PresetDialog;
        /// <summary>
        /// Receives the CustomProfileClient that the dialog binds to, before the dialog is shown.
        /// </summary>
        public ProfileSettingsDelegate PresetCallback;

        private GalmerexRenderClient _GalmerexRenderClient = null;
        private IClientManager _ClientManager = null;
        /// <summary>
        /// ID of the selected preset. Assigning IsHeadphones reloads it from settings, and the
        /// SelectedItem getter may overwrite it.
        /// </summary>
        private UInt16 _CurrentProfileID = 0;
        private CxHDAudioAPILib.CxHDAudioEqualizer _equalizer;
        private bool _isHeadphones = false;

        #region Constructor/Destructor
        /// <summary>
        /// Subscribes to EQEnable so that turning the feature on or off raises IsFeatureEnabled and
        /// SelectedItem. The equalizer is stored before RefreshProfiles runs because that method
        /// reads it; with a null equalizer the lists stay empty.
        /// </summary>
        public GalmerexRenderEQProfileSelector(IClientManager clientManager, GalmerexRenderClient GalmerexRenderClient, CxHDAudioAPILib.CxHDAudioEqualizer equalizer) : 
          base("GalmerexRenderEQProfileSelector", clientManager.AudioFactory)
        {
            _GalmerexRenderClient = GalmerexRenderClient;
            _ClientManager = clientManager;
            _GalmerexRenderClient.EQEnable.SubscribeToPropertyChanges(GalmerexRenderClientPropertyChanged);
            _equalizer = equalizer;
            RefreshProfiles();
        }

        /// <summary>
        /// The finalizer removes the subscription that the constructor added.
        /// </summary>
        ~GalmerexRenderEQProfileSelector()
        {
            if (_GalmerexRenderClient != null)
            {
                _GalmerexRenderClient.EQEnable.UnsubscribeFromPropertyChanges(GalmerexRenderClientPropertyChanged);
            }
        }
        #endregion

        private void GalmerexRenderClientPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender == _GalmerexRenderClient.EQEnable)
            {
                // Only the IsFeatureON change of EQEnable is passed on; other properties and
                // senders are ignored.
                if (e.PropertyName == "IsFeatureON")
                {
                    FirePropertyChanged("IsFeatureEnabled");
                    FirePropertyChanged("SelectedItem");
                }
            }
        }

        public override bool OnLanguageChanged(object reserved)
        {
            RefreshProfiles();

            // After the rebuild, the stored ID is mapped to its name in the new language and
            // assigned through the setter, which applies it to the equalizer and settings again.
            SelectedItem = FindEQPRofileNameBasedOnEQPRofileID(_CurrentProfileID);
            
            FirePropertyChanged("ItemsCollection");
            FirePropertyChanged("SelectedItem");
            return base.OnLanguageChanged(reserved);
        }

        public void RestoreToDefaults()
        {

        }

        public void RefreshProfiles()
        {
            // The visible list and both shared maps are emptied before re-enumeration, so names in
            // the old language do not remain.
            Clear();
            
            _GalmerexRenderClient._EQProfileMap.Clear();
            _GalmerexRenderClient._EQUserProfileMap.Clear();
            
            try
            {
                if (_equalizer != null)
                {
                    UInt32 OutProfileID = 0;
                    UInt32 numberOfProfiles = _equalizer.NumberOfEQs;
                    for (UInt16 indexProfile = 0; indexProfile < numberOfProfiles; indexProfile++)
                    {
                        string OutProfileName;
                        _equalizer.EQProfileNameAndID(indexProfile, out OutProfileName, out OutProfileID);
                        // Driver names are translated only for factory IDs, or for every ID when
                        // this GUI configuration flag is true; names not in the switch keep the
                        // driver's text.
                        if (SmartAudioConfiguration.IsHP2016Gui || IsFactoryEQProfile((int)OutProfileID))
                        {
                            switch (OutProfileName)
                            {
                                case "Normal":
                                case "Flat":
                                    OutProfileName = GalmerexRenderLocalizableStrings.NamedStrings.FlatLabel;
                                    break;
                                case "Music":
                                    OutProfileName = GalmerexRenderLocalizableStrings.NamedStrings.MusicLabel;
                                    break;
                                case "Movies":
                                    OutProfileName = GalmerexRenderLocalizableStrings.NamedStrings.MovieLabel;
                                    break;
                                case "Voice":
                                    OutProfileName = GalmerexRenderLocalizableStrings.NamedStrings.VoiceLabel;
                                    break;
                                case "Gaming":
                                    OutProfileName = GalmerexRenderLocalizableStrings.NamedStrings.GameLabel;
                                    break;
                                case "Pop":
                                    OutProfileName = GalmerexRenderLocalizableStrings.NamedStrings.PopLabel;
                                    break;
                                case "Live":
                                    OutProfileName = GalmerexRenderLocalizableStrings.NamedStrings.LiveLabel;
                                    break;
                                case "Club":
                                    OutProfileName = GalmerexRenderLocalizableStrings.NamedStrings.ClubLabel;
                                    break;
                                case "Rock":
                                    OutProfileName = GalmerexRenderLocalizableStrings.NamedStrings.RockLabel;
                                    break;
                                case "Bass":
                                    OutProfileName = GalmerexRenderLocalizableStrings.NamedStrings.BassLabel;
                                    break;
                                case "Treble":
                                    OutProfileName = GalmerexRenderLocalizableStrings.NamedStrings.TrebleLabel;
                                    break;
                                case "Vocal":
                                    OutProfileName = GalmerexRenderLocalizableStrings.NamedStrings.VocalLabel;
                                    break;
                                case "Classical":
                                    OutProfileName = GalmerexRenderLocalizableStrings.NamedStrings.ClassicalLabel;
                                    break;
                                case "Jazz":
                                    OutProfileName = GalmerexRenderLocalizableStrings.NamedStrings.JazzLabel;
                                    break;
                                case "Country":
                                    OutProfileName = GalmerexRenderLocalizableStrings.NamedStrings.CountryLabel;
                                    break;
                                case "None":
                                    OutProfileName = GalmerexRenderLocalizableStrings.NamedStrings.NoneLabel;
                                    break;
                                case "Custom":
                                    OutProfileName = GalmerexRenderLocalizableStrings.NamedStrings.CustomLabel;
                                    break;
                            }
                        }

                        // The name map is keyed by the translated name, so its first ID wins for a
                        // repeated name.
                        bool isNewProfileName = !_GalmerexRenderClient._EQProfileMap.ContainsKey(OutProfileName);
                        // Slots 14 and 15 hold copies of the active custom preset and are kept out
                        // of the visible list.
                        if (isNewProfileName && OutProfileID != CustomSpeakerEQProfileID && OutProfileID != CustomHeadphonesEQProfileID)
                        {
                            AddItem(OutProfileName);
                        }
                        // When two driver presets share the same translated name, only the first
                        // is kept, and the presets after them are still loaded.
                        if (isNewProfileName)
                        {
                            _GalmerexRenderClient._EQProfileMap.Add(OutProfileName, (UInt16)OutProfileID);
                        }
                        
                        // User presets also appear in the separate user list. For example, ID 103
                        // named "Mine" goes into both maps and both lists.
                        if (OutProfileID >= FactoryEQProfileIDLimit)
                        {
                            if (!_GalmerexRenderClient._EQUserProfileMap.ContainsKey(OutProfileName))
                            {
                                AddUserItem(OutProfileName);
                                _GalmerexRenderClient._EQUserProfileMap.Add(OutProfileName, (UInt16)OutProfileID);
                            }
                        }                        
                    }

                    if (_GalmerexRenderClient.DefaultRenderDevice != null)
                    {
                        // This is set last, so _CurrentProfileID is reloaded from the endpoint's
                        // stored preset after every refresh.
                        IsHeadphones = _GalmerexRenderClient.DefaultRenderDevice.IsHeadphone;
                    }
                }
            }
            catch (Exception e)
            {
                // On an exception the lists keep whatever was added before the failure.
                SmartAudioLog.Log("GalmerexRenderEQProfileSelector::RefreshProfiles()", Severity.FATALERROR, "Threw exception while trying to enumerate and refresh EQ preset", e);
            }
        }

        /// <summary>
        /// Returns true when a new preset was created, false when an existing name was overwritten,
        /// and null when the dialog is cancelled or an exception occurs.
        /// </summary>
        public bool? OnEQSaveSettings()
        {
            bool? res = null;
            try
            {
                if (_GalmerexRenderClient.DefaultRenderDevice != null)
                {
                    IsHeadphones = _GalmerexRenderClient.DefaultRenderDevice.IsHeadphone;
                }
                // Copies of the current names are given to the dialog so it can check the entered
                // name against them.
                List<string> all_names = new List<string>();
                all_names.AddRange(ItemsCollection);

                List<string> all_user_names = new List<string>();
                all_user_names.AddRange(ItemsUserCollection);

                CustomProfileClient customProfile = new CustomProfileClient(this._ClientManager, all_names, all_user_names, true);
                customProfile.ProfileName = SelectedItem; 

                // Starts one below FactoryEQProfileIDLimit, so the increment below gives 100 when
                // no user preset exists yet.
                UInt16 profileId = 99;

                PresetCallback(customProfile);

                if (PresetDialog.ShowDialog() == true)
                {
                    bool bIsExistingProfile = false;
                    string existingProfileName = "";

                    // Names are compared after trimming, so " Rock" matches "Rock", and that
                    // preset's ID is reused.
                    foreach (string tempProfileName in all_names)
                    {
                        if (tempProfileName.Trim() == customProfile.ProfileName.Trim())
                        {
                            bIsExistingProfile = true;
                            existingProfileName = tempProfileName;
                            break;
                        }
                    }

                    if (bIsExistingProfile)
                    {
                        profileId = FindEQPRofileIDBasedOnEQPRofileName(existingProfileName);
                    }
                    else
                    {
                        if (_GalmerexRenderClient._EQUserProfileMap.Count != 0)
                        {
                            // A new user preset takes the ID after the last entry of the user
                            // list; for example, if that entry has ID 103 the new one gets 104.
                            profileId = (UInt16)(_GalmerexRenderClient._EQUserProfileMap[all_user_names[(all_user_names.Count - 1)]] + 1);
                        }
                        else
                        {
                            // Walks the map in enumeration order and extends profileId while user
                            // IDs follow it one by one: entries 100 then 101 move it 99→100→101,
                            // and the increment gives 102; with no user IDs the result is 100.
                            foreach (KeyValuePair<string, UInt16> OnePair in _GalmerexRenderClient._EQProfileMap)
                            {
                                if (!IsFactoryEQProfile(OnePair.Value))
                                {
                                    if (profileId >= OnePair.Value || OnePair.Value - profileId != 1)
                                    {
                                        break;
                                    }

                                    profileId = OnePair.Value;
                                }
                            }

                            profileId++;
                        }
                    }

                    _CurrentProfileID = profileId;

                    if (!bIsExistingProfile)
                    {
                        // New names are added to the map before the registry write so the name
                        // resolves to its ID.
                        _GalmerexRenderClient._EQProfileMap.Add(customProfile.ProfileName, profileId);
                    }

                    string destinationKeyPath = "Software\\Callario\\SAEQ\\1\\" + CustomSpeakerEQProfileID.ToString()+ "\\";

                    if (IsHeadphones)
                    {
                        destinationKeyPath = "Software\\Callario\\SAEQ\\1\\" + CustomHeadphonesEQProfileID.ToString() + "\\";
                    }

                    // The source key is the preset's own ID subkey; the destination is the custom
                    // slot for the current endpoint, 15 for headphones and 14 for speakers.
                    string sourceKeyPath = "Software\\Callario\\SAEQ\\1\\" + profileId.ToString() + "\\";

                    RegistryUtils.AddCustomEQ(RegistryHive.LocalMachine, RegistryHive.CurrentUser, destinationKeyPath, sourceKeyPath, customProfile.ProfileName, profileId);
                    // The equalizer reloads its presets, the list is rebuilt, and the name is then
                    // selected through the setter, which applies the ID and stores it in settings.
                    _equalizer.UpdateEQProfiles();
                    RefreshProfiles();

                    SelectedItem = customProfile.ProfileName;
                    FirePropertyChanged("SelectedItem");
                    res = !bIsExistingProfile;
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("GalmerexRenderEQProfileSelector::OnEQSaveSettings", Severity.FATALERROR, e);
            }
            return res;
        }

        /// <summary>
        /// Saves a given name and ID without a dialog and does not rebuild the list; returns true
        /// on success and false on an exception, never null.
        /// </summary>
        public bool? OnEQSaveSettingsEx(string nameProfile, UInt32 idProfile, bool isEndpointChaned = false)
        {
            bool? res = null;
            try
            {
                if (_GalmerexRenderClient.DefaultRenderDevice != null)
                {
                    IsHeadphones = _GalmerexRenderClient.DefaultRenderDevice.IsHeadphone;
                }
                string destinationKeyPath = "Software\\Callario\\SAEQ\\1\\" + CustomSpeakerEQProfileID.ToString() + "\\";

                // With isEndpointChaned set, the opposite endpoint is written: if headphones are
                // not current, slot 15 and the headphone setting are used; if they are current,
                // slot 14 and the speaker setting are used.
                if (isEndpointChaned)
                {
                    if (!IsHeadphones)
                    {
                        destinationKeyPath = "Software\\Callario\\SAEQ\\1\\" + CustomHeadphonesEQProfileID.ToString() + "\\";
                        // The stored preset becomes 100, the first user ID.
                        _GalmerexRenderClient.ClientManager.Settings.CallarioRenderEqualizerHeadphonesPreset = FactoryEQProfileIDLimit;
                    }
                    else
                    {
                        _GalmerexRenderClient.ClientManager.Settings.CallarioRenderEqualizerPreset = FactoryEQProfileIDLimit;
                    }
                }
                else
                {
                    if (IsHeadphones)
                    {
                        destinationKeyPath = "Software\\Callario\\SAEQ\\1\\" + CustomHeadphonesEQProfileID.ToString() + "\\";
                        _GalmerexRenderClient.ClientManager.Settings.CallarioRenderEqualizerHeadphonesPreset = FactoryEQProfileIDLimit;
                    }
                    else
                    {
                        _GalmerexRenderClient.ClientManager.Settings.CallarioRenderEqualizerPreset = FactoryEQProfileIDLimit;
                    }
                }

                string sourceKeyPath = "Software\\Callario\\SAEQ\\1\\" + idProfile.ToString() + "\\";

                RegistryUtils.AddCustomEQ(RegistryHive.LocalMachine, RegistryHive.CurrentUser, destinationKeyPath, sourceKeyPath, nameProfile, idProfile);
                _equalizer.UpdateEQProfiles();

                res = true;
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("GalmerexRenderEQProfileSelector::OnEQSaveSettingsEx", Severity.FATALERROR, e);
                res = false;
            }
            return res;
        }


        /// <summary>
        /// Returns true only when a user preset was deleted. The last entry of the user list is
        /// preselected, and an empty user list throws at the index, which is caught and logged, so
        /// false is returned.
        /// </summary>
        public bool OnEQDeletePreset()
        {
            bool bIsConfirmed = false;
            UInt16 profileCustomIdDelete = 0;
            try
            {
                profileCustomIdDelete = 0;
                List<string> allNames = new List<string>();
                allNames.AddRange(ItemsCollection);
                List<string> allUserNames = new List<string>();
                allUserNames.AddRange(ItemsUserCollection);

                CustomProfileClient customProfile = new CustomProfileClient(this._ClientManager, allNames, allUserNames, true);

                customProfile.ProfileName = allUserNames[(allUserNames.Count - 1)];
                profileCustomIdDelete = FindEQPRofileIDBasedOnEQPRofileName(customProfile.ProfileName);

                PresetCallback(customProfile);
                 
                if (PresetDialog != null) 
                {
                    if (PresetDialog.ShowDialog() == true)
                    {
                        // The name is read back after the dialog closes because the dialog may
                        // have changed it.
                        profileCustomIdDelete = FindEQPRofileIDBasedOnEQPRofileName(customProfile.ProfileName);

                        // IDs below 100 are never deleted. A name that is not found maps to 0, a
                        // factory ID, so it is refused as well.
                        if (!IsFactoryEQProfile(profileCustomIdDelete))
                        {
                            bIsConfirmed = true;
                        }
                    }
                }
                else 
                {                
                    if (!IsFactoryEQProfile(profileCustomIdDelete))
                    {
                        // Without a dialog, a yes/no box asks for confirmation; any answer other
                        // than Yes returns false at once.
                        MessageBoxResult messageBoxResult = SAMessageBoxYesNo.Show(Application.Current.MainWindow, GalmerexRenderLocalizableStrings.NamedStrings.GalmerexRenderDeleteSettingsLabel, SmartAudioLocalizableStrings.NamedStrings.Yes, SmartAudioLocalizableStrings.NamedStrings.No, customProfile.ProfileName);

                        if (messageBoxResult != MessageBoxResult.Yes)
                            return false;

                        bIsConfirmed = true;
                    }
                }

                if (bIsConfirmed)
                {
                    // The entry is removed from the map before the equalizer deletes and reloads,
                    // and the list is then rebuilt from the equalizer.
                    _GalmerexRenderClient._EQProfileMap.Remove(customProfile.ProfileName);
                    _equalizer.DeleteCustomEQ(customProfile.ProfileName, profileCustomIdDelete);
                    _equalizer.UpdateEQProfiles();
                    RefreshProfiles();
                }
            }
            catch (Exception e)
            {
               SmartAudioLog.Log("GalmerexRenderEQProfileSelector::OnEQDeletePreset", Severity.FATALERROR, e);
            }
            return bIsConfirmed;
        }

        /// <summary>
        /// Setting this discards the in-memory ID and loads the stored preset for the chosen
        /// endpoint, cast to ushort.
        /// </summary>
        public bool IsHeadphones
        {
            get
            {
                return _isHeadphones;
            }
            set
            {
                _isHeadphones = value;

                if (value)
                {
                    _CurrentProfileID = (ushort)_GalmerexRenderClient._clientManager.Settings.CallarioRenderEqualizerHeadphonesPreset;
                }
                else
                {
                    _CurrentProfileID = (ushort)_GalmerexRenderClient._clientManager.Settings.CallarioRenderEqualizerPreset;
                }
            }
        }

        /// <summary>
        /// When the current ID is 0 (Flat) and the configuration is not ISST, the getter reads the
        /// equalizer's live ID. If that is slot 14 or 15, the real preset is taken from settings;
        /// for example, live ID 15 on headphones with 102 stored returns the name of 102. It
        /// returns "" on a null equalizer, an unmatched ID or an exception.
        /// </summary>
        public override string SelectedItem
        {
            get
            {
                try
                {
                    string returnEQName = "";
                    if (_equalizer != null)
                    {
                        if (_CurrentProfileID == FactoryFlatEQProfileID && !SmartAudio.Core.ClientManager.Instance.Configuration.IsISST)
                        {
                            UInt16 CurrentAPOEQ = _equalizer.EQProfileAsUshort;
                            if (CurrentAPOEQ == GalmerexRenderEQProfileSelector.CustomSpeakerEQProfileID || CurrentAPOEQ == GalmerexRenderEQProfileSelector.CustomHeadphonesEQProfileID)
                            {
                                if (_GalmerexRenderClient.DefaultRenderDevice != null)
                                {
                                    IsHeadphones = _GalmerexRenderClient.DefaultRenderDevice.IsHeadphone;
                                }
                                if (IsHeadphones)
                                {
                                    CurrentAPOEQ = (UInt16)_GalmerexRenderClient._clientManager.Settings.CallarioRenderEqualizerHeadphonesPreset;
                                }
                                else
                                {
                                    CurrentAPOEQ = (UInt16)_GalmerexRenderClient._clientManager.Settings.CallarioRenderEqualizerPreset;
                                }
                            }
                            _CurrentProfileID = CurrentAPOEQ;
                        }

                        returnEQName = FindEQPRofileNameBasedOnEQPRofileID(_CurrentProfileID);
                    }
                    return returnEQName;
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("GalmerexRenderEQProfileSelector::SelectedItem:get", Severity.FATALERROR, e);
                    return "";
                }
            }
            set
            {
               // A null value is ignored. A name not in the map resolves to 0 and selects Flat.
               if (value != null)
               {
                    try
                    {
                        UInt16 EQProfileID = 0;
                        EQProfileID = FindEQPRofileIDBasedOnEQPRofileName(value);
                        // If this item is not a factory default item, then unhand the registers
                        if (!IsFactoryEQProfile(EQProfileID) && RegistryUtils.IsAvailable())
                        {
                            string AsciiEQProfileID = EQProfileID.ToString();
                            UInt32 accessStatus = 0;

                            if (IsHeadphones)
                            {
                                RegistryUtils.CopyTree(RegistryHive.CurrentUser, RegistryHive.LocalMachine, CallarioEQKey, "Software\\Callario\\SAEQ\\1\\" + CustomHeadphonesEQProfileID.ToString()+"\\", AsciiEQProfileID, ref accessStatus);
                            }
                            else
                            {
                                RegistryUtils.CopyTree(RegistryHive.CurrentUser, RegistryHive.LocalMachine, CallarioEQKey, "Software\\Callario\\SAEQ\\1\\" + CustomSpeakerEQProfileID.ToString() + "\\", AsciiEQProfileID, ref accessStatus);
                            }
                        }

                        if (_equalizer != null)
                        {
                            if (IsHeadphones)
                            {
                                _equalizer.EndPointType = Convert.ToDouble(GlobalDefinitions.GalmerexApoID.CNXTAPO_IS_HP);
                            }
                            else
                            {
                                 _equalizer.EndPointType = Convert.ToDouble(GlobalDefinitions.GalmerexApoID.CNXTAPO_IS_SPEAKER);
                            }
                            // The endpoint type is written before the ID; the ID is what the
                            // equalizer switches to.
                            _equalizer.EQProfileAsUshort = EQProfileID;                           
                        }

                        _CurrentProfileID = EQProfileID;
                        FirePropertyChanged("SelectedItem");
                        FirePropertyChanged("NotifyDriver");

                        // The ID is stored in the setting for the current endpoint, which is the
                        // value the IsHeadphones setter later loads.
                        if (IsHeadphones)
                        {
                            _GalmerexRenderClient.ClientManager.Settings.CallarioRenderEqualizerHeadphonesPreset = EQProfileID;
                        }
                        else
                        { 
                            _GalmerexRenderClient.ClientManager.Settings.CallarioRenderEqualizerPreset = EQProfileID;
                        }
                    }
                    catch (Exception e)
                    {
                        SmartAudioLog.Log("GalmerexRenderEQProfileSelector::SelectedItem:set", Severity.FATALERROR, e);
                    }
                   
                }
            }
        }

        /// <summary>
        /// Raises only the NotifyDriver change; no value changes.
        /// </summary>
        public void RefreshBandValue()
        {
            FirePropertyChanged("NotifyDriver");
        }

        public override bool IsFeatureEnabled
        {
            get
            {
                return _GalmerexRenderClient.EQEnable.IsFeatureON;
            }            
        }

        public void CopySpeakerCustomProfileToHP()
        {
            UInt32 accessStatus = 0;
            if (RegistryUtils.IsAvailable())
            {
                // Copies the speaker slot (14) over the headphone slot (15) within the local
                // machine hive.
                RegistryUtils.CopyTree(RegistryHive.LocalMachine, RegistryHive.LocalMachine, CallarioEQKey, "Software\\Callario\\SAEQ\\1\\" + CustomHeadphonesEQProfileID.ToString(), CustomSpeakerEQProfileID.ToString(), ref accessStatus);
            }
        }

        /// <summary>
        /// For example, 99 is a factory ID and 100 is not; negative values also count as factory
        /// IDs.
        /// </summary>
        public bool IsFactoryEQProfile(int ProfileID)
        {
            if (ProfileID >= FactoryEQProfileIDLimit)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the first name with this ID in map enumeration order, or "" when none matches.
        /// </summary>
        public string FindEQPRofileNameBasedOnEQPRofileID(UInt16 EQProfileID)
        {
            string EQProfileName = "";
            foreach (KeyValuePair<string, UInt16> eqProfile in _GalmerexRenderClient._EQProfileMap)
            {
                if (eqProfile.Value == EQProfileID)
                {
                    EQProfileName = eqProfile.Key;
                    break;
                }
            }
            return EQProfileName;
        }


        /// <summary>
        /// Returns 0 when the name is not found, which is the same as FactoryFlatEQProfileID, so
        /// unknown names read as Flat.
        /// </summary>
        public UInt16 FindEQPRofileIDBasedOnEQPRofileName(string EQProfileName)
        {
            UInt16 EQProfileID = 0;
            foreach (KeyValuePair<string, UInt16> eqProfile in _GalmerexRenderClient._EQProfileMap)
            {
                if (eqProfile.Key == EQProfileName)
                {
                    EQProfileID = eqProfile.Value;
                    break;
                }
            }
            return EQProfileID;
        }

        public void UpdateFeatureToggle(bool bFeatureToggle)
        {
            UInt16 EQProfileID = 0;
            if (SelectedItem != null)
            {
                EQProfileID = FindEQPRofileIDBasedOnEQPRofileName(SelectedItem);
            }

            // Disabling sends 0 to the equalizer, while the stored selection stays as it is.
            if (!bFeatureToggle)
            {
                EQProfileID = 0;
            }

            try
            {
                AudioFactory.EQProfile.EQProfileAsUshort = EQProfileID;
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("GalmerexRenderEQProfileSelector::UpdateFeatureToggle", Severity.FATALERROR,
                  "Failed to " + (bFeatureToggle ? "enable" : "disable") + " GalmerexRender APO", e);
            }
            // Enabling selects the preset again through the setter, which repeats the registry
            // copy and the settings write.
            if (bFeatureToggle)
            {
                SelectedItem = FindEQPRofileNameBasedOnEQPRofileID(EQProfileID);
            }
        }

        /// <summary>
        /// Returns the cached ID without the live equalizer check that the SelectedItem getter
        /// performs.
        /// </summary>
        public int CurrentEQProfileID()
        {
            return _CurrentProfileID;
        }

        public delegate void ProfileSettingsDelegate(CustomProfileClient customProfile);
    }

}
