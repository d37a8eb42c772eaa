/*
 * Supplies the display data for one jack. It picks a WPF style resource for the jack's colour and
 * for its type from the application resources, returns the Torritix popup texts, and maps the
 * show-popup flag onto the client manager's shared settings. Initialize must run after a client
 * manager is attached, because it reads ClientManager.Settings and hooks that object's change
 * event. Only a ShowJackPopup change is passed on to listeners. A lookup that throws, or that
 * meets a colour or type with no case, is logged and yields null, and the bound image then gets no
 * style.
 */
using System;
using System.ComponentModel;
using System.Windows;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using CxHDAudioAPILib;

namespace SmartAudio.Torritix.Client
{
    public class TorritixJackInformationClient : AudioJackInformationClient
    {
        public TorritixJackInformationClient(AudioEndPointClientEnumerator audioEndPoint, CxHDAudioFactory audioFactory, SpeakerSetupClient setupClient) :
            base(audioEndPoint, audioFactory, setupClient) { }

        /// <summary>
        /// Returns true even when there are no settings to watch; a null ClientManager throws here
        /// instead.
        /// </summary>
        public override bool Initialize()
        {
            INotifyPropertyChanged settings = ClientManager.Settings;
            if(settings != null)
            {
                settings.PropertyChanged += new PropertyChangedEventHandler(propertyChanged_PropertyChanged);
            }
            return true;
        }

        private void propertyChanged_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Filters on the property name, whereas SpeakerTypeSelectorPopup passes on every
            // settings change.
            if(e.PropertyName == "ShowJackPopup")
            {
                FirePropertyChanged("ShowJackPopup");
            }
        }

        public override Style JackImageStyle
        {
            get
            {
                try
                {
                    // If the jack config does not implement the COM jack-config interface, the
                    // cast throws; the catch below logs it and null is returned.
                    CxIOJackColors jackColor = ((ICxHDAudioJackConfig)AudioJackConfig).JackColor;
                    // Each listed colour maps to the key "SA" + colour + "Jack", for example
                    // eJackColorBlue gives SABlueJack; FindResource throws when a key is missing,
                    // and that is caught as well.
                    switch(jackColor)
                    {
                        case CxIOJackColors.eJackColorBlack:
                            return (Style)Application.Current.FindResource("SABlackJack");
                        case CxIOJackColors.eJackColorBlue:
                            return (Style)Application.Current.FindResource("SABlueJack");
                        case CxIOJackColors.eJackColorGreen:
                            return (Style)Application.Current.FindResource("SAGreenJack");
                        case CxIOJackColors.eJackColorGrey:
                            return (Style)Application.Current.FindResource("SAGreyJack");
                        case CxIOJackColors.eJackColorOrange:
                            return (Style)Application.Current.FindResource("SAOrangeJack");
                        case CxIOJackColors.eJackColorPink:
                            return (Style)Application.Current.FindResource("SAPinkJack");
                        case CxIOJackColors.eJackColorWhite:
                            return (Style)Application.Current.FindResource("SAWhiteJack");
                        default:
                            // An unlisted colour is logged with its value and falls through to the
                            // null return.
                            SmartAudioLog.Log("SmartAudio.Torritix.Client.TorritixJackInformationClient.JackImageStyle {get} ", Severity.Warning,
                                "Unknown Jack Color " + ((ICxHDAudioJackConfig)AudioJackConfig).JackColor);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("SmartAudio.Torritix.Client.TorritixJackInformationClient.JackImageStyle {get} ", Severity.Warning, ex);
                }
                return null;
            }
        }

        public override Style JackTypeImageStyle
        {
            get
            {
                try
                {
                    CxIOJackType jackType = ((ICxHDAudioJackConfig)AudioJackConfig).JackType;

                    // Keys follow "SA" + type + "JackType", for example eJackTypeLineOut gives
                    // SALineOutJackType; any type without a case is logged and yields null.
                    switch(jackType)
                    {
                        //jack types and their related images
                        case CxIOJackType.eJackTypeMicrophone:
                            return (Style)Application.Current.FindResource("SAMicrophoneJackType");

                        case CxIOJackType.eJackTypeHeadphone:
                            return (Style)Application.Current.FindResource("SAHeadphoneJackType");

                        case CxIOJackType.eJackTypeHeadset:
                            return (Style)Application.Current.FindResource("SAHeadsetJackType");

                        case CxIOJackType.eJackTypeRearSpeakers:
                            return (Style)Application.Current.FindResource("SARearSpeakersJackType");

                        case CxIOJackType.eJackTypeCenterSpeaker:
                            return (Style)Application.Current.FindResource("SACenterSpeakerJackType");

                        case CxIOJackType.eJackTypeFrontSpeakers:
                            return (Style)Application.Current.FindResource("SAFrontSpeakersJackType");

                        case CxIOJackType.eJackTypeLineIn:
                            return (Style)Application.Current.FindResource("SALineInJackType");

                        case CxIOJackType.eJackTypeLineOut:
                            return (Style)Application.Current.FindResource("SALineOutJackType");

                        default:
                            SmartAudioLog.Log("SmartAudio.Torritix.Client.TorritixJackInformationClient.JackTypeImageStyle {get} ", Severity.Warning,
                                "Unknown Jack Type " + ((ICxHDAudioJackConfig)AudioJackConfig).JackType);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("SmartAudio.Torritix.Client.TorritixJackInformationClient.JackTypeImageStyle {get} ", Severity.Warning, ex);
                }
                return null;
            }
        }

        public override bool IsFeatureVisible
        {
            get
            {
                // Reports the feature as visible for every jack.
                bool isVisible = false;
                try
                {
                    isVisible = true;
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("TorritixJackInformationClient::IsFeatureVisible {get}", Severity.Warning, "Failed to determine jack type", ex);
                }
                return isVisible;
            }
        }

        public override string JackPoupupMessage
        {
            get
            {
                return TorritixLocalizableStrings.NamedStrings.JackPoupupMessage;
            }
            // Assigned values are discarded; the getter always returns the localized text.
            set { }
        }

        public override string JackPopupSettingsMessage
        {
            get
            {
                return TorritixLocalizableStrings.NamedStrings.JackPopupSettingsMessage;
            }
            set { }
        }

        public override string LinkTextToMainPage
        {
            get
            {
                return TorritixLocalizableStrings.NamedStrings.LinkTextToMainPage;
            }
        }

        public override bool ShowJackPopup
        {
            get
            {
                // Same settings flag as SpeakerTypeSelectorPopup.ShowJackPopup; when the settings
                // object reports the write, the handler hooked in Initialize turns it into this
                // object's ShowJackPopup notification.
                return ClientManager.Settings.ShowJackPopup;
            }
            set
            {
                ClientManager.Settings.ShowJackPopup = value;
            }
        }
    }
}
