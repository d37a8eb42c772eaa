namespace SmartAudio.Core.Client
{
    using System;
    using Interfaces;
    using SmartAudio.Localization.Properties;

    /// <summary>
    /// The class implements <see cref="ItemSelector"> for the particular implementation of the 
    /// combo box that displays the headphone models.
    /// </summary>
    public class HeadphoneModelSelector : ItemSelector<string, SpeakerProperty.eHeadphoneModels>
    {
        #region data and member decls / defs
        private SpeakerSetupClient _SpeakerSetupClient;
        private SpeakerProperty _SpeakerProperty;
 
        #endregion

        #region constructors
        /// <summary>
        /// The base arguments are evaluated before the try block, so a null clientManager throws
        /// out of the constructor without being logged.
        /// </summary>
        public HeadphoneModelSelector(IClientManager clientManager, SpeakerSetupClient speakerSetupClient)
            : base("HeadphoneModelSelector", clientManager.AudioFactory)
        {
            try
            {
                _clientManager = clientManager;
                _SpeakerSetupClient = speakerSetupClient;

                // The cast uses as, so a missing or differently typed "SpeakerProperty" gives
                // null. The next line then throws, and after logging the object is left with no
                // subscription and no items.
                _SpeakerProperty = clientManager.GlobalObjects["SpeakerProperty"] as SpeakerProperty;
                _SpeakerProperty.SubscribeToPropertyChanges(SpeakerPropertyChanged);
                // The map must be filled before SelectedValue is assigned, because that setter
                // searches the map for the matching label.
                RefreshSelections();

                // This goes through the base SelectedValue setter, which writes the field
                // directly, so HeadphoneModel is not written back to the speaker property.
                SelectedValue = _SpeakerProperty.HeadphoneModel;
            }
            catch (Exception exc)
            {
                SmartAudioLog.Log("HeadphoneModelSelector::constructor", Severity.FATALERROR, exc);
            }
        }

        ~HeadphoneModelSelector()
        {
            _SpeakerSetupClient.UnsubscribeFromPropertyChanges(SpeakerPropertyChanged);
        }

        #endregion

        #region event handler for the subscription

        private void SpeakerPropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender == _SpeakerProperty)
            {
                // Assigning SelectedItem here would set HeadphoneModel again and raise this same
                // event, so only a notification is sent.
                if(e.PropertyName == "HeadphoneModel")
                {
                    // recursion is bad, so just update the UI.
                    FirePropertyChanged("SelectedItem");
                }
                else if(e.PropertyName == "SpeakerType")
                {
                    // IsFeatureEnabled depends on SpeakerType.
                    FirePropertyChanged("IsFeatureEnabled");
                }
            }
        }
        #endregion

        #region overridden functions to set product specific values

        /// <summary>
        /// Overridden base class member to load in product specific settings. In this
        /// case it loads in the Pelbenia Headphone strings.
        /// </summary>
        /// <param name="reserved"></param>
        /// <returns></returns>
        /// <remarks>The 3-simple processing steps to follow for this are:
        /// 1. Ensure & Load in the SAString values for the product from the Language strings. 
        /// 2. Ensure the underlying values in the UI interpret it appropriately. 
        /// 3. Fire appropriate changedPropertyNotifications.
        ///
        /// These steps may not be as generic as "cleanup, add, ... change notifications" because 
        /// differnt UI behaviors might behave differently if they interpret certain bindings differently.
        /// </remarks>
        public override bool OnLanguageChanged(object reserved)
        {
            RefreshSelections();

            FirePropertyChanged("ItemsCollection");
            FirePropertyChanged("SelectedItem");
            return base.OnLanguageChanged(reserved);
        }

        public void RefreshSelections()
        {
            //First, we need to cleanup and reload the strins.
            Clear();
            // Clear runs first so repeated calls do not hit duplicate keys. The order of these
            // calls fixes the display order and the indexes used by ItemByIndex and ValueByIndex.
            // Each label must be unique because it is the map key.
            AddItem("50/50", SpeakerProperty.eHeadphoneModels.Pelbenia_50_50);
            AddItem("AVIATOR", SpeakerProperty.eHeadphoneModels.Pelbenia_Aviator);
            AddItem("CHOPS BUDS", SpeakerProperty.eHeadphoneModels.Pelbenia_Chops_Buds);
            AddItem("CHOPS IN-EAR", SpeakerProperty.eHeadphoneModels.Pelbenia_Chops_In_Ear);
            AddItem("FIX BUDS", SpeakerProperty.eHeadphoneModels.Pelbenia_Fix_Buds);
            AddItem("FIX IN-EAR", SpeakerProperty.eHeadphoneModels.Pelbenia_Fix_In_Ear);
            AddItem("HEAVY MEDAL", SpeakerProperty.eHeadphoneModels.Pelbenia_Heavy_Medal);
            AddItem("HESH", SpeakerProperty.eHeadphoneModels.Pelbenia_Hesh);
            AddItem("ICON 2", SpeakerProperty.eHeadphoneModels.Pelbenia_Icon_2);
            AddItem("INK'D", SpeakerProperty.eHeadphoneModels.Pelbenia_Ink_d);
            AddItem("LOWRIDER", SpeakerProperty.eHeadphoneModels.Pelbenia_Lowrider);
            AddItem("MERGE", SpeakerProperty.eHeadphoneModels.Pelbenia_Merge);
            AddItem("MIX MASTER", SpeakerProperty.eHeadphoneModels.Pelbenia_Mix_Master);
            AddItem("RIFF", SpeakerProperty.eHeadphoneModels.Pelbenia_Riff);
            AddItem("SKULLCRUSHERS", SpeakerProperty.eHeadphoneModels.Pelbenia_Skullcrushers);
            AddItem("SMOKIN BUDS",  SpeakerProperty.eHeadphoneModels.Pelbenia_Smokin_Buds);
            AddItem("UPROCK", SpeakerProperty.eHeadphoneModels.Pelbenia_Uprock);
        }
    #endregion

        #region base class property overrides to provide state awareness.
        public override string SelectedItem
        {
            get
            {
                return base.SelectedItem;
            }

            set
            {
                // Null is ignored, so HeadphoneModel is never set from an empty selection.
                if (value != null)
                {
                    try
                    {
                        // A label not in the map makes LookupValueFromKey throw. That is logged,
                        // and HeadphoneModel and the notifications are skipped.
                        _SpeakerProperty.HeadphoneModel = LookupValueFromKey(value);
                        FirePropertyChanged("SelectedItem");
                        FirePropertyChanged("HeadphoneModel");
                    }
                    catch (Exception exc)
                    {                         
                        SmartAudioLog.Log("HeadphoneModelSelector::SelectedItem:set", Severity.FATALERROR, exc);
                    }
                }
            }
        }

        #region "FEATURE ENABLING" - State Awareness
        public override bool IsFeatureEnabled
        {
            get
            {
                // Enabled only while the speaker type selector is itself enabled and the speaker
                // type is CustomHeadphones.
                return _SpeakerSetupClient.SpeakerTypeSelector.IsFeatureEnabled && 
                    _SpeakerProperty.SpeakerType == SpeakerProperty.eSpeakerTypes.CustomHeadphones;
            }
        }
        #endregion
        #endregion
    }
}
