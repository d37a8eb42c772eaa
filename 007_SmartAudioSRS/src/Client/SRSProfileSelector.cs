/*
 * Offers the Music, Movie and Game profiles as localized labels mapped to GlobalAudioProfile
 * values, and keeps the selection in step with the SRS PremiumSound interface's Mode index. The
 * position of each label in the list is what links it to a Mode value in both directions. Reading
 * SelectedItem also pushes the matching profile into the shared SRSClient through SetProfile.
 * Language changes rebuild the labels and re-announce the list and the selection.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml.Schema;

using CxHDAudioAPILib;
using SmartAudio.SRS;
using SmartAudio.SRS.Client;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
// SRS PremiumSound HD
using SRSAPOInterface;

using SmartAudio.Localization;
namespace SmartAudio.SRS.Client
{
    public class SRSProfileSelector : ItemSelector<string, GlobalAudioProfile>
    {
        private SRSClient _srsClient = null;

        #region Class Contructor/Destructor
        public SRSProfileSelector(CxHDAudioFactory audioFactory, SRSClient srsClient)
            :base("SRSProfileSelector", audioFactory)
        {
            _srsClient = srsClient;

            _srsClient.SRSEffectsEnable.SubscribeToPropertyChanges(SRSClientPropertyChanged);

            // The list is filled in the constructor so that the first read of SelectedItem can map
            // the Mode index to a label.
            RefreshProfiles();
        }
        #endregion

        #region Event Handlers
        private void SRSClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == _srsClient.SRSEffectsEnable)
            {
                switch (e.PropertyName)
                {
                    // Re-announcing SelectedItem makes bindings re-read it, and that read also
                    // re-applies the profile through SetProfile.
                    case "IsFeatureON":
                        FirePropertyChanged("IsFeatureEnabled");
                        FirePropertyChanged("SelectedItem");
                        break;
                }
            }
        }
        #endregion
        #region Overrride implementation
        public override bool OnLanguageChanged(object reserved)
        {
            // Labels are rebuilt before the notifications so the re-read of SelectedItem maps Mode
            // to the label in the new language.
            RefreshProfiles();
            FirePropertyChanged("ItemsCollection");
            FirePropertyChanged("SelectedItem");
            return base.OnLanguageChanged(reserved);
        }
        #endregion

        public void RefreshProfiles()
        {
            // Clearing first keeps repeated calls, such as those made on language changes, from
            // adding duplicate entries.
            Clear();

            // Insertion order fixes the index each label gets through ItemByIndex and IndexOfItem,
            // which is the index stored in and read from the interface's Mode.
            AddItem(SRSLocalizableStrings.NamedStrings.MusicLabel, GlobalAudioProfile.Music);
            AddItem(SRSLocalizableStrings.NamedStrings.MovieLabel, GlobalAudioProfile.Movie);
            AddItem(SRSLocalizableStrings.NamedStrings.GameLabel, GlobalAudioProfile.Game);
        }
        public override string SelectedItem
        {
            get 
            {
                try
                {
                    // The getter has a side effect: every read applies the profile matching the
                    // device's current Mode to the client, which keeps SRSClient's profile in step
                    // with the hardware.
                    int modeInx = _srsClient.SRSPremiumSoundInterface.Mode;
                    string push = this.ItemByIndex(modeInx);
                    GlobalAudioProfile profile = this.LookupValueFromKey(push);
                    _srsClient.SetProfile(profile);

                    return push;
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SRSProfileSelector::SelectedItem:get", Severity.Error, e);
                    // On failure the empty string is returned, which matches none of the labels.
                    return "";
                }
            }
            set 
            {
                try
                {
                    // While effects are off, a selection change is dropped and Mode keeps its old
                    // value.
                    if (IsFeatureEnabled == true)
                    {
                        // Mode is written first, then the matching profile is applied, then
                        // SelectedItem is announced so subscribers re-read against the new
                        // profile.
                        _srsClient.SRSPremiumSoundInterface.Mode = (short)this.IndexOfItem(value);

                        GlobalAudioProfile homeGlobalProfile = this.LookupValueFromKey(value);

                        this._srsClient.SetProfile(homeGlobalProfile);
                        FirePropertyChanged("SelectedItem"); 
                    }
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SRSProfileSelector::SelectedItem:set", Severity.Error, e);
                }
            }
        }
       public override bool IsFeatureEnabled
        {
            get { return _srsClient.SRSEffectsEnable.IsFeatureON; }
        } 
    } 
}
