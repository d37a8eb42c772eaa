using System;
using System.Linq;
using System.ComponentModel;
using SmartAudio.Core;
using SmartAudio.Core.Interfaces;
using CxHDAudioAPILib;
using SmartAudio.Localization.Properties;

namespace SmartAudio.Core.Client
{
    //!Speaker Type Selector gives  the active user facing features
    public class SpeakerTypeSelector : ItemSelector<string, SpeakerProperty.eSpeakerTypes>
    {
        SpeakerSetupClient _SpeakerSetupClient;
        SpeakerProperty _SpeakerProperty;
        bool _HeadPhonePluggedIn;
        

        //!On Constructing, Register with the following
        //! AudioJackEnumerator to get the Phone Jack Types
        //! SpeakerProperty to get the Speaker Type changes
        public SpeakerTypeSelector(IClientManager clientManager, SpeakerSetupClient speakerSetupClient)
            : base("SpeakerTypeSelector", clientManager.AudioFactory)
        {
            //Feature will always be interested in audio jack events
            _clientManager = clientManager;
            _SpeakerSetupClient = speakerSetupClient;
            // The as cast gives null if the global object is missing or of another type, and the
            // next line then throws NullReferenceException.
            _SpeakerProperty = clientManager.GlobalObjects["SpeakerProperty"] as SpeakerProperty;
            _SpeakerProperty.SubscribeToPropertyChanges(SpeakerTypeChanged);
            _clientManager.AudioJackEnumerator.OnHeadPhoneJackStatusChanged += OnHeadPhoneJackStatusChanged;
            // The list must be filled before SelectedValue is set so the value can be found in it.
            RefreshSelections();
            // The list shows the last chosen type, but the type in effect is that only while a
            // headphone jack is plugged in.
            SelectedValue = (SpeakerProperty.eSpeakerTypes)_SpeakerProperty.GetLastSelectableSpeakerType();
            //when headphone is plugged out, the setting to be default - internal speaker
            //when headphone is plugged in, the setting should be the last selection
            //when app launched, if headphone is plugin, use the last selected item            
            if (IsHeadPhoneJackPluggedIn)
                _SpeakerProperty.SpeakerType = SelectedValue;
            else
                _SpeakerProperty.SpeakerType = SpeakerProperty.eSpeakerTypes.InternalSpeakers;
        }

        //! Destructor before unloading
        ~SpeakerTypeSelector()
        {
            _SpeakerSetupClient.UnsubscribeFromPropertyChanges(SpeakerTypeChanged);
            _clientManager.AudioJackEnumerator.OnHeadPhoneJackStatusChanged -= OnHeadPhoneJackStatusChanged;
        }

        //!On any speaker type change, Refresh the active setting        
        private void SpeakerTypeChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only SpeakerType changes on this selector's own SpeakerProperty refresh the display.
            if (sender == _SpeakerProperty && e.PropertyName == "SpeakerType")
                FirePropertyChanged("SelectedItem");
        }

        //Get the default values based on languange        
        public override bool OnLanguageChanged(object reserved)
        {
            RefreshSelections();
            FirePropertyChanged("ItemsCollection");
            FirePropertyChanged("SelectedItem");    // so that when current selection doesn't change, it will not be refreshed.
            return base.OnLanguageChanged(reserved);
        }

        //!Callback received from Client Manager AudioJackEnumerator class        
        public void OnHeadPhoneJackStatusChanged(SmartAudio.Core.Interfaces.IAudioJackInformation audioJackInfo, CxHDAudioAPILib.CxJackPluginStatus newStatus)
        {
            // Events from other jack types are ignored.
            if (audioJackInfo.AudioJackConfig.JackType == CxIOJackType.CxJackTypeHeadPhones)
            {
                try
                {
                    SpeakerProperty.eSpeakerTypes newType;
                    // Any status other than unplugged counts as a plug.
                    if (newStatus == CxHDAudioAPILib.CxJackPluginStatus.CxStatusUnplugged)
                        newType = SpeakerProperty.eSpeakerTypes.InternalSpeakers;
                    else
                        newType = _SpeakerProperty.GetLastSelectableSpeakerType();
                    _SpeakerProperty.SpeakerType = newType;
                    //Always reset the selected value in case of Jack event to last selected value
                    SelectedValue = (SpeakerProperty.eSpeakerTypes)_SpeakerProperty.GetLastSelectableSpeakerType();
                    FirePropertyChanged("SpeakerType");
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("SpeakerTypeSelector::OnHeadPhoneJackStatusChanged", Severity.FATALERROR, ex);
                }
            }
        }

        //!Refresh the seelcted speaker list        
        public void RefreshSelections()
        {
            // Four entries. InternalSpeakers and None are never in the list.
            Clear();
            AddItem(Resources.SA_CHeadPhones, SpeakerProperty.eSpeakerTypes.Headphones);
            AddItem(Resources.SA_XAML_ExternalSpeakers, SpeakerProperty.eSpeakerTypes.ExternalSpeakers);
            AddItem(Resources.WAVES_MVP_Pelbenia_Headphones, SpeakerProperty.eSpeakerTypes.CustomHeadphones);
            AddItem(Resources.WAVES_MVP_Torritix_Speakers, SpeakerProperty.eSpeakerTypes.CustomSpeakers);
        }

        //!Selected Item gets and sets the seelcted item        
        public override string SelectedItem
        {
            get
            {
                try
                {
                    // The shown text follows SpeakerProperty, not the base selection. The base
                    // selection is used only when the type is None or the lookup throws.
                    return _SpeakerProperty.SpeakerType == SpeakerProperty.eSpeakerTypes.None ? base.SelectedItem : LookupKeyFromValue(_SpeakerProperty.SpeakerType);
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("SpeakerTypeSelector::SelectedItem:get", Severity.FATALERROR, ex);
                    return base.SelectedItem;
                }
            }
            set
            {
                // Null is ignored, so the current type is kept.
                if (value != null)
                {
                    try
                    {
                       
                        // SpeakerProperty is written first, so a key that fails to look up changes
                        // neither it nor the base selection.
                        _SpeakerProperty.SpeakerType = LookupValueFromKey(value);
                        base.SelectedItem = value;
                        FirePropertyChanged("SpeakerType");
                        FirePropertyChanged("SelectedValue");
                    }
                    catch (Exception ex)
                    {
                        SmartAudioLog.Log("SpeakerTypeSelector::SelectedItem:set", Severity.FATALERROR, ex);
                    }
                }
            }
        }

        //Checks for the Head Phone Jack Events        
        public bool IsHeadPhoneJackPluggedIn
        {
            get
            {
                try
                {
                    // Recomputed on every read from the current jacks. It stops at the first
                    // plugged headphone jack, and an error reads as unplugged.
                    _HeadPhonePluggedIn = false;
                    foreach (IAudioJackInformation audioJackInfo in _clientManager.AudioJackEnumerator.AvailableAudioJacks)
                    {
                        if (audioJackInfo.AudioJackConfig.JackType == CxIOJackType.CxJackTypeHeadPhones && audioJackInfo.IsJackPluggedIn == true)
                        {
                            _HeadPhonePluggedIn = true;
                            break;
                        }
                    }

                    return _HeadPhonePluggedIn;
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("SpeakerTypeSelector::IsHeadPhoneJackPluggedIn", Severity.FATALERROR, ex);
                    return false;
                }
            }
        }

        //! Enable or Disable the featuer based on below
        public override bool IsFeatureEnabled
        {
            get
            {
                // Without a plugged headphone jack, the type cannot be changed even when the
                // endpoint is enabled.
                return _SpeakerSetupClient.IsEndPointEnabled() && IsHeadPhoneJackPluggedIn;
            }
        }
    }
}
