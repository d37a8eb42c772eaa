/*
 * Presents the three speaker sizes as localized labels for a selector and binds the selection to
 * the shared SpeakerProperty found in the client manager's global objects. Reads and writes of
 * SelectedItem go straight to SpeakerProperty.SpeakerSize, which stores the change.
 * SpeakerProperty's change notifications are passed on as SelectedItem or IsFeatureEnabled
 * notifications. A language change rebuilds the label list and then re-notifies.
 */
namespace SmartAudio.Core.Client
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Globalization;
    using global::System.Windows.Input;
    using global::System.ComponentModel;

    using global::SmartAudio.Core;
    using global::SmartAudio.Core.Interfaces;
    using global::SmartAudio.Localization.Properties;

    public class SpeakerSizeSelector : ItemSelector<string, SpeakerProperty.eSpeakerSizes>
    {
        private SpeakerSetupClient _SpeakerSetupClient;
        private SpeakerProperty _SpeakerProperty;
        private bool _isFeatureEnabled;

        public SpeakerSizeSelector(IClientManager clientManager, SpeakerSetupClient speakerSetupClient) : base("SpeakerSizeSelector", clientManager.AudioFactory)
        {
            try
            {
                _clientManager = clientManager;
                this._SpeakerSetupClient = speakerSetupClient;
                // The as-cast gives null when the entry is not a SpeakerProperty. In that case no
                // subscription is made, the SpeakerSize read below throws and the catch logs it,
                // leaving the selector with its items but no selected value.
                this._SpeakerProperty = clientManager.GlobalObjects["SpeakerProperty"] as SpeakerProperty;
                if (_SpeakerProperty != null)
                {
                    this._SpeakerProperty.SubscribeToPropertyChanges(SpeakerPropertyChanged);
                }
                RefreshSelections();
                SelectedValue = _SpeakerProperty.SpeakerSize;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SpeakerSizeSelector::constructor", Severity.FATALERROR, ex);
            }

        }

        ~SpeakerSizeSelector()
        {
            if (_SpeakerSetupClient != null)
            {
                _SpeakerSetupClient.UnsubscribeFromPropertyChanges(SpeakerPropertyChanged);
            }
        }

        private void SpeakerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only events from the bound SpeakerProperty are passed on. A type change re-notifies
            // IsFeatureEnabled because that getter is computed from SpeakerType.
            if (sender == _SpeakerProperty)
            {
                if (e.PropertyName == "SpeakerSize")
                {
                    FirePropertyChanged("SelectedItem");
                }
                else if (e.PropertyName == "SpeakerType")
                {
                    FirePropertyChanged("IsFeatureEnabled");
                }
            }
        }

        public override bool OnLanguageChanged(object reserved)
        {
            RefreshSelections();
            FirePropertyChanged("ItemsCollection");
            FirePropertyChanged("SelectedItem");
            return base.OnLanguageChanged(reserved);
        }

        /// <summary>
        /// Clears and re-adds the items so the labels come from resources in the current language;
        /// each label maps to one eSpeakerSizes member, in Small, Medium, Large order.
        /// </summary>
        public void RefreshSelections()
        {
            Clear();
            AddItem(Resources.SA_EASMALL, SpeakerProperty.eSpeakerSizes.Small);
            AddItem(Resources.SA_EAMEDIUM, SpeakerProperty.eSpeakerSizes.Medium);
            AddItem(Resources.SA_EALARGE, SpeakerProperty.eSpeakerSizes.Large);
        }

		public override String SelectedItem
        {
            get
            {
                try
                {
                    // The label is derived from SpeakerProperty on every read, so a size set
                    // elsewhere shows here; if the lookup fails, the base selection is returned.
                    return LookupKeyFromValue(_SpeakerProperty.SpeakerSize);
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("SpeakerSizeSelector::SelectedItem:get", Severity.FATALERROR, ex);
                    return base.SelectedItem;
                }
            }
            set
            {
                if (value != null)
                {
                    try
                    {
                        // Setting SpeakerSize writes to the registry and raises SpeakerProperty's
                        // own event, which reaches SpeakerPropertyChanged and fires SelectedItem
                        // again, so listeners may see that notification twice.
                        _SpeakerProperty.SpeakerSize = LookupValueFromKey(value);
                        FirePropertyChanged("SelectedItem");
                        FirePropertyChanged("SpeakerSize");
                    }
                    catch (Exception ex)
                    {
                        SmartAudioLog.Log("SpeakerSizeSelector::SelectedItem:set", Severity.FATALERROR, ex);
                    }
                }
            }
        }

        public override bool IsFeatureEnabled
        {
            get
            {
                // Recomputed on every get from SpeakerType: true only for types 1, 3, 4, 5, 7 and
                // 8, so type 2 gives false. A value passed to the setter is replaced on the next
                // read.
                _isFeatureEnabled = ( (int)_SpeakerProperty.SpeakerType == 1 || (int)_SpeakerProperty.SpeakerType == 8  || (int)_SpeakerProperty.SpeakerType == 3 
                         || (int)_SpeakerProperty.SpeakerType == 4  || (int)_SpeakerProperty.SpeakerType == 5 || (int)_SpeakerProperty.SpeakerType == 7);
                return _isFeatureEnabled;
            }
            set
            {
                _isFeatureEnabled = value;
            }
        }
    }
}
