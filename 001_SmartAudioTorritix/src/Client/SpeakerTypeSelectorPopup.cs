/*
 * Drives the jack popup for headphone and line-out jacks. It decides whether the popup may appear,
 * subscribes only those jacks to jack events, and supplies the popup's localized texts. The
 * show-popup flag lives in the client manager's shared settings rather than in this object.
 * Assigning a manager hooks the settings' change event, so any settings change is re-announced to
 * bound UI as a ShowJackPopup change.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Torritix.Client
{
    /// <summary>
    /// Type selector popup keyed by string with speaker types as values; the name given to the base
    /// class matches the SpeakerTypeSelectorPopupClient constant.
    /// </summary>
    public class SpeakerTypeSelectorPopup : GenericTypeSelectorPopupClient<string, SpeakerProperty.eSpeakerTypes>
    {
        public SpeakerTypeSelectorPopup(CxHDAudioFactory audioFactory, AudioJackEnumerator audioJackEnumerator,
                                        ItemSelector<string, SpeakerProperty.eSpeakerTypes> itemSelector)
            : base("SpeakerTypeSelectorPopupClient", audioFactory, audioJackEnumerator, itemSelector) { }
        
        public override IClientManager ClientManager
        {
            get
            {
                return base.ClientManager;
            }
            set
            {
                base.ClientManager = value;
                // The manager must not be null: its Settings is read here without a check.
                INotifyPropertyChanged settings = base.ClientManager.Settings;
                if(settings != null)
                {
                    settings.PropertyChanged += new PropertyChangedEventHandler(propertyChanged_PropertyChanged);
                }
            }
        }

        private void propertyChanged_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Raised for every settings property, not only ShowJackPopup, so listeners re-read the
            // flag on any settings change.
            FirePropertyChanged("ShowJackPopup");
        }

        public override bool IsShowPopupEnabled(IAudioJackInformation audioJackInfo)
        {
            try
            {
                // A configuration switch turns the popup off for every jack before the jack itself
                // is examined.
                if(!((ClientModule)this).ClientManager.Configuration.EnableHeadphonesJackPopupWindow)
                {
                    return false;
                }
                // Example: a microphone jack, or a jack with no selected type, falls through to
                // false; only a selected type of headphone or line-out returns true.
                if (audioJackInfo != null && audioJackInfo.JackTypeSelector != null && audioJackInfo.JackTypeSelector.SelectedValue != null)
                {
                    if (audioJackInfo.JackTypeSelector.SelectedValue.JackType == CxIOJackType.eJackTypeHeadphone ||
                        audioJackInfo.JackTypeSelector.SelectedValue.JackType == CxIOJackType.eJackTypeLineOut)
                    {
                        return true;
                    }
                }                
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing manager or configuration, is logged as a warning
                // and treated as no popup.
                SmartAudioLog.Log("SpeakerTypeSelectorPopup::IsShowPopupEnabled()", Severity.Warning, ex);
            }
            return false;
        }

        public override bool ShowJackPopup
        {
            get
            {
                // Reads and writes go straight to the manager's settings, so this popup and
                // TorritixJackInformationClient share one flag when they share a manager.
                return ((ClientModule)this).ClientManager.Settings.ShowJackPopup;
            }
            set
            {
                ((ClientModule)this).ClientManager.Settings.ShowJackPopup = value;
            }
        }

        public override void SubscribeToJackEvents(AudioJackInformationClient jackClient)
        {
            try
            {
                // Same headphone and line-out filter as IsShowPopupEnabled, but without the
                // configuration switch; other jack types are never passed to DoSubscription.
                if (jackClient != null && jackClient.JackTypeSelector != null && jackClient.JackTypeSelector.SelectedValue != null)
                {
                    if (jackClient.JackTypeSelector.SelectedValue.JackType == CxIOJackType.eJackTypeHeadphone ||
                         jackClient.JackTypeSelector.SelectedValue.JackType == CxIOJackType.eJackTypeLineOut)
                    {
                        DoSubscription(jackClient);
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SpeakerTypeSelectorPopup::SubscribeToJackEvents()", Severity.Warning, ex);
            }
        }

        public override string PopupMessage
        {
            get
            {
                // Texts come from the Torritix localized string table;
                // TorritixJackInformationClient returns the same three strings.
                return TorritixLocalizableStrings.NamedStrings.JackPoupupMessage;
            }
        }

        public override string PopupSettingsMessage
        {
            get
            {
                return TorritixLocalizableStrings.NamedStrings.JackPopupSettingsMessage;
            }
        }

        public override string LinkTextToMainPage
        {
            get
            {
                return TorritixLocalizableStrings.NamedStrings.LinkTextToMainPage;
            }
        }

    }
}
