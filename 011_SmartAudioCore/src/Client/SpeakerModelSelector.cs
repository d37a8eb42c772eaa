/*
 * Presents the speaker models as a selector whose selection mirrors the SpeakerModel of the shared
 * SpeakerProperty object taken from the client manager's global objects. Choosing a label writes
 * the matching enum value back into that property. Change notifications from the property become
 * SelectedItem or IsFeatureEnabled updates for the UI. The selector is enabled only while the type
 * selector is enabled and the speaker type is CustomSpeakers.
 */
using System;
using System.Linq;
using System.ComponentModel;
using SmartAudio.Core;
using SmartAudio.Core.Interfaces;
using CxHDAudioAPILib;
using SmartAudio.Localization.Properties;


namespace SmartAudio.Core.Client
{
    //!The SpeakerModelSelector select the available speaker names
    public class SpeakerModelSelector : ItemSelector<string, SpeakerProperty.eSpeakerModels>
    {
        SpeakerSetupClient _SpeakerSetupClient;
        SpeakerProperty _SpeakerProperty;

        public SpeakerModelSelector(IClientManager clientManager, SpeakerSetupClient speakerSetupClient) : base("SpeakerModelSelector", clientManager.AudioFactory)
        {
            try
            {
                _clientManager = clientManager;
                _SpeakerSetupClient = speakerSetupClient;
                // The as cast gives null when the entry is not a SpeakerProperty; the next line
                // then throws into the catch, which logs it before RefreshSelections has added any
                // items.
                _SpeakerProperty = clientManager.GlobalObjects["SpeakerProperty"] as SpeakerProperty;
                _SpeakerProperty.SubscribeToPropertyChanges(SpeakerPropertyChanged);
                RefreshSelections();
                // The list is filled before selecting, so the current model has an item to match.
                SelectedValue = _SpeakerProperty.SpeakerModel;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SpeakerModelSelector::constructor", Severity.FATALERROR, ex);
            }
        }

        //!The Destructor        
        ~SpeakerModelSelector()
        {
            _SpeakerSetupClient.UnsubscribeFromPropertyChanges(SpeakerPropertyChanged);
        }

        //!SpeakerProperty Change Notifications are fired from this fucntion        
        private void SpeakerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == _SpeakerProperty)
            {
                // A model change redraws the selection, while a type change can switch the
                // selector on or off through IsFeatureEnabled.
                if (e.PropertyName == "SpeakerModel")
                    FirePropertyChanged("SelectedItem");                
                else if (e.PropertyName == "SpeakerType")
                    FirePropertyChanged("IsFeatureEnabled");
            }
        }

        //!Get the langauge specific speaker names after wards        
        public override bool OnLanguageChanged(object reserved)
        {
            RefreshSelections();
            FirePropertyChanged("ItemsCollection");
            FirePropertyChanged("SelectedItem");
            return base.OnLanguageChanged(reserved);
        }

        //! Refresh the selected speaker model items
        public void RefreshSelections()
        {
            // Clearing first makes a language change rebuild the list rather than append to it;
            // the labels are fixed model names.
            Clear();
            AddItem("AY410", SpeakerProperty.eSpeakerModels.Torritix_AY410);
            AddItem("AX210", SpeakerProperty.eSpeakerModels.Torritix_AX210);
            AddItem("AX510", SpeakerProperty.eSpeakerModels.Torritix_AX510);
        }

        //!The Selected Item        
        public override string SelectedItem
        {
            get
            {
                return base.SelectedItem;
            }
            set
            {
                // A null value leaves the model and the notifications untouched.
                if (value != null)
                {
                    try
                    {
                        // An error from the label lookup or from the property write is logged, and
                        // then no change notification fires.
                        _SpeakerProperty.SpeakerModel = LookupValueFromKey(value);
                        FirePropertyChanged("SelectedItem");
                        FirePropertyChanged("SpeakerModel");
                    }
                    catch (Exception ex)
                    {
                        SmartAudioLog.Log("SpeakerModelSelector::SelectedItem:set", Severity.FATALERROR, ex);
                    }
                }
            }
        }

        //!if speaker type is selected as "Custom Speakers" , enable this feature        
        public override bool IsFeatureEnabled
        {
            get
            {
                // Both conditions are evaluated on every read; nothing is cached.
                return _SpeakerSetupClient.SpeakerTypeSelector.IsFeatureEnabled && _SpeakerProperty.SpeakerType == SpeakerProperty.eSpeakerTypes.CustomSpeakers;
            }
        }
    }
}
