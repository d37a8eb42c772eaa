/*
 * Exposes one audio jack to the UI: its plug status, the device types the jack can be set to, and
 * popup texts. All of these are read from the CxHDAudioJackConfig assigned through
 * AudioJackConfig, which must be set before IsJackPluggedIn or SupportedTypes is read. The client
 * owns an AudioJackTypeSelector built from the same factory, endpoint enumerator and speaker setup
 * client, and the SpeakerSetupClient and ClientManager setters pass their values on to it. Plug
 * changes arrive through the two Fire_ methods, which refresh bindings on IsJackPluggedIn.
 */
using CxHDAudioAPILib;
using SmartAudio.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Windows;

namespace SmartAudio.Core.Client
{
    public class AudioJackInformationClient : AudioClient, IAudioJackInformation
    {
        private SpeakerSetupClient _setupClient;
        private AudioEndPointClientEnumerator _audioEndPoint;
        private CxHDAudioJackConfig _audioJackConfig;
        private AudioJackTypeSelector _jackTypeSelector;
        private List<CxIOJackType> _supportedTypes;

        public AudioJackInformationOrientation _jackInformationOrientation = AudioJackInformationOrientation.Vertical;

        public event JackStatusChangedHandler OnJackStatusChanged;
        /// <summary>
        /// Registers under the same text as AvailableClientModules.AudioJackInformationClient and
        /// builds the type selector at once, handing it this client. The ClientManager is not known
        /// yet, so the ClientManager setter passes it on later.
        /// </summary>
        public AudioJackInformationClient(AudioEndPointClientEnumerator audioEndPoint, CxHDAudioFactory audioFactory, SpeakerSetupClient setupClient)
        : base("Audio Jack Information Client", audioFactory)
        {
            IsRootItem = true;
            _setupClient = setupClient;
            _audioEndPoint = audioEndPoint;
            _jackTypeSelector = new AudioJackTypeSelector(AudioFactory, _audioEndPoint, this, _setupClient);

        }

        public SpeakerSetupClient SpeakerSetupClient
        {
            get { return _setupClient; }
            // Goes through JackTypeSelector, which creates a selector if none exists, so the new
            // setup client reaches the selector in use.
            set
            {
                _setupClient = value;
                if (JackTypeSelector != null)
                {
                    JackTypeSelector.SpeakerSetupClient = value;
                }
            }
        }
        #region Event handlers
        /// <summary>
        /// Raises the IsJackPluggedIn change first, then OnJackStatusChanged with this client as
        /// sender. With no subscriber, only the property change happens.
        /// </summary>
        public void Fire_OnJackStatusChanged(CxJackPluginStatus newStatus)
        {
            FirePropertyChanged("IsJackPluggedIn");
            if (this.OnJackStatusChanged != null)
            {
                OnJackStatusChanged(this, newStatus);
            }
        }
        /// <summary>
        /// Unlike Fire_OnJackStatusChanged, this raises only the property change. newStatus is not
        /// used, because IsJackPluggedIn reads the status from the jack config.
        /// </summary>
        public void Fire_OnJackPluginStatusChanged(CxJackPluginStatus newStatus)
        {
            FirePropertyChanged("IsJackPluggedIn");
        }

        #endregion Event handlers

        public virtual AudioJackInformationOrientation AudioJackInformationOrientation
        {
           get { return _jackInformationOrientation; }
           set { _jackInformationOrientation = value; }
        }

        /// <summary>
        /// Holds the jack config that IsJackPluggedIn and SupportedTypes query. It starts null, and
        /// setting it raises no property change, so IsJackPluggedIn bindings refresh only through
        /// the Fire_ methods.
        /// </summary>
        public virtual CxHDAudioJackConfig AudioJackConfig
        {
            get { return _audioJackConfig; }
            set
            {
                try
                {
                    _audioJackConfig = value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("AudioJackInformationClient::AudioJackConfig{set})", Severity.FATALERROR, "Failed to subscribe to jack events", exception);
                }
            }
        }
        public virtual bool IsJackPluggedIn
        {
            get
            {
                // Only CX_JACK_STATUS_PLUGGEDIN counts as plugged; every other status gives false.
                // This throws if AudioJackConfig was never set.
                if (_audioJackConfig.JackStatus != CxJackPluginStatus.CX_JACK_STATUS_PLUGGEDIN)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// The null styles here and in JackImageStyle and JackTypeImageStyle leave presentation to
        /// the default style unless a subclass overrides them.
        /// </summary>
        public virtual System.Windows.Style JackPresentation
        {
            get
            {
                return null;
            }
        }

        public virtual bool IsShowJackInformationLabel
        {
            get
            {
                return true;
            }
        }

        public virtual bool IsShowJackTypeImage
        {
            get
            {
                return true;
            }
        }




        /// <summary>
        /// A jack is retaskable when it supports at least two device types. Headphones plus line
        /// out gives a count of 2 and true; microphone alone gives 1 and false. Each read rebuilds
        /// SupportedTypes, which queries the config eight times.
        /// </summary>
        public bool IsJackRetaskable
        {
            get
            {
                if (SupportedTypes.Count <= 1)
                    return false;
                return true;
            }
        }

        public virtual Style JackImageStyle
        {
            get
            {
                return null;
            }
        }

        public virtual Style JackTypeImageStyle
        {
            get
            {
                return null;
            }
        }

        public override IClientManager ClientManager
        {
            get
            {
                return base.ClientManager;
            }
            set
            {
                base.ClientManager = value;
                // Writes the field directly rather than through JackTypeSelector; the constructor
                // has already filled it.
                _jackTypeSelector.ClientManager = value;
            }
        }

        public AudioJackTypeSelector JackTypeSelector
        {
            get
            {
                if (_jackTypeSelector == null)
                {
                    _jackTypeSelector = new AudioJackTypeSelector(AudioFactory, _audioEndPoint, this, _setupClient);
                    // A recreated selector gets the current ClientManager straight away, as the
                    // ClientManager setter does for the original one.
                    _jackTypeSelector.ClientManager = this.ClientManager;
                }
                return _jackTypeSelector;
            }
        }

        public List<CxIOJackType> SupportedTypes
        {
            get
            {
                // A new list is built on every read and the field keeps only the latest, so
                // changing a returned list affects nothing later. Types are added in this fixed
                // order; for example, a config supporting microphone and headphones yields
                // MICROPHONE then HEADPHONES.
                _supportedTypes = new List<CxIOJackType>();
                if (this._audioJackConfig.get_IsDeviceTypeSupported(CxIOJackType.CX_DEVICETYPE_DESKTOPSPEAKERS))
                {
                    _supportedTypes.Add(CxIOJackType.CX_DEVICETYPE_DESKTOPSPEAKERS);
                }
                if (this._audioJackConfig.get_IsDeviceTypeSupported(CxIOJackType.CX_DEVICETYPE_LINEIN))
                {
                    _supportedTypes.Add(CxIOJackType.CX_DEVICETYPE_LINEIN);
                }
                if (this._audioJackConfig.get_IsDeviceTypeSupported(CxIOJackType.CX_DEVICETYPE_LINEOUT))
                {
                    _supportedTypes.Add(CxIOJackType.CX_DEVICETYPE_LINEOUT);
                }
                if (this._audioJackConfig.get_IsDeviceTypeSupported(CxIOJackType.CX_DEVICETYPE_MICROPHONE))
                {
                    _supportedTypes.Add(CxIOJackType.CX_DEVICETYPE_MICROPHONE);
                }
                if (this._audioJackConfig.get_IsDeviceTypeSupported(CxIOJackType.CX_DEVICETYPE_MOBILEHEADSET))
                {
                    _supportedTypes.Add(CxIOJackType.CX_DEVICETYPE_MOBILEHEADSET);
                }
                if (this._audioJackConfig.get_IsDeviceTypeSupported(CxIOJackType.CX_DEVICETYPE_HEADPHONES))
                {
                    _supportedTypes.Add(CxIOJackType.CX_DEVICETYPE_HEADPHONES);
                }
                if (this._audioJackConfig.get_IsDeviceTypeSupported(CxIOJackType.CX_DEVICETYPE_FRONTREARLINEOUT))
                {
                    _supportedTypes.Add(CxIOJackType.CX_DEVICETYPE_FRONTREARLINEOUT);
                }
                if (this._audioJackConfig.get_IsDeviceTypeSupported(CxIOJackType.CX_DEVICETYPE_GENERICUNKNOWN))
                {
                    _supportedTypes.Add(CxIOJackType.CX_DEVICETYPE_GENERICUNKNOWN);
                }
                return _supportedTypes;
            }
        }

        public virtual bool IsShowJackImage
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Fixed prompt text; assignments are discarded.
        /// </summary>
        public virtual string JackPoupupMessage
        {
            get
            {
                return "Which device did you plug in?";
            }
            set
            {
            }
        }

        /// <summary>
        /// Localized text; the setter ignores its value.
        /// </summary>
        public virtual string JackPopupSettingsMessage
        {
            get
            {
                return SmartAudioLocalizableStrings.NamedStrings.JackPopupSettingsMessage;
            }
            set
            {
            }
        }

        /// <summary>
        /// Whether the popup shows for a plugged jack: the user's ShowJackPopup setting.
        /// </summary>
        public virtual bool ShowJackPopup
        {
            // ClientManager must be assigned before this is read or written. The value lives in
            // its Settings object, not in this client.
            get
            {
                return ClientManager.Settings.ShowJackPopup;
            }
            set
            {
                ClientManager.Settings.ShowJackPopup = value;
            }
        }

        public virtual string LinkTextToMainPage
        {
            get
            {
                return "Speaker Setup ...";
            }
        }
    }
}
