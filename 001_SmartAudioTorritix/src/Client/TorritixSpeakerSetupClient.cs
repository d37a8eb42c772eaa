using System;
using System.ComponentModel;
using System.Windows;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.Client;
using SmartAudio.Torritix.Client;


namespace SmartAudio.Torritix.Client
{
    /// <summary>
    /// SpeakerSetup Client for Torritix Systems
    /// </summary>

    public class TorritixSpeakerSetupClient : SpeakerSetupClient
    {
        /// <summary>
        /// Binding object the view reads for spreading: whether the option is shown, whether it can
        /// be used, and whether it is on.
        /// </summary>
        SpeakerSpreading _bindingDataForSpreading;
        /// <summary>
        /// Constructor for TorritixSpeakerSetupClient
        /// </summary>
        /// <param name="endPointEnumertor"></param>
        /// <param name="clientManager"></param>
        public TorritixSpeakerSetupClient(AudioTorritixEndpointsEnumerator endPointEnumertor, IClientManager clientManager)
            : base(endPointEnumertor, clientManager.AudioFactory,"Torritix SpeakerSetup Client")
        {
            _clientManager = clientManager;
            _endPointEnumertor = endPointEnumertor;
            SpeakerSetupSelector = new SpeakerSetupSelector(clientManager, this);
            SpeakerTypeSelector = new SpeakerTypeSelector(clientManager, this);
            SpeakerSizeSelector = new SpeakerSizeSelector(clientManager, this);
            SpeakerModelSelector = new SpeakerModelSelector(clientManager, this);
            HeadphoneModelSelector = new HeadphoneModelSelector(clientManager, this);

            // The options are filled before the subscription below, so change events raised while
            // filling reach no handler of this class.
            InitializeSpeakerSetupOptions();

            SpeakerSetupSelector.SubscribeToPropertyChanges(SpeakerSetupSelectorEventHandler);
            
            _endPointEnumertor.OnRefreshEndpoints += endPointEnumertor_OnRefreshEndpoints;

            if (SpeakerDevice != null)
            {
                // The format, enabled and disabled handlers are attached here and again by
                // endPointEnumertor_OnRefreshEndpoints.
                SpeakerDevice.OnDeviceFormatChanged += SpeakerDevice_OnDeviceFormatChanged;
                SpeakerDevice.OnEnabledChanged += new DeviceEnabledHandler(TorritixSpeakerSetupClient_AudioEndpointEnabled);
                SpeakerDevice.OnDisabledChanged += new DeviceDisabledHandler(TorritixSpeakerSetupClient_AudioEndpointDisabled);
            }
            _clientManager.AudioJackEnumerator.OnHeadPhoneJackStatusChanged += new JackStatusChangedHandler(OnHeadPhoneJackStatusChanged);

            // This runs last because it reads SpeakerConfiguration, SpeakerDevice and
            // SpreadingOption, and it fills _bindingDataForSpreading, which is created just above.
            _bindingDataForSpreading = new SpeakerSpreading(clientManager.AudioFactory);
            InitializeBindingDataForSpreading();
        }
    
        /// <summary>
        /// This function is called when SpeakerSetupselector fires PropertyChanged event
        /// Calling RefreshForSpeakerConfig to update the visibility of different base clients
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SpeakerSetupSelectorEventHandler(object sender, PropertyChangedEventArgs e)
        {
            // A change of either the selected item or the selected value recomputes visibility.
            // Other property changes are ignored.
            if (e.PropertyName == "SelectedItem" || e.PropertyName == "SelectedValue")
            {
                RefreshForSpeakerConfig();
            }
        }

        /// <summary>
        /// TorritixSpeakerSetupClient Destructor
        /// </summary>
        ~TorritixSpeakerSetupClient()
        {
            // Each -= uses a new delegate, and it still removes the handler because delegates with
            // the same target and method compare equal.
            _endPointEnumertor.OnRefreshEndpoints -= endPointEnumertor_OnRefreshEndpoints;

            if (SpeakerDevice != null)
            {
                SpeakerDevice.OnDeviceFormatChanged -= SpeakerDevice_OnDeviceFormatChanged;
                SpeakerDevice.OnEnabledChanged -= new DeviceEnabledHandler(TorritixSpeakerSetupClient_AudioEndpointEnabled);
                SpeakerDevice.OnDisabledChanged -= new DeviceDisabledHandler(TorritixSpeakerSetupClient_AudioEndpointDisabled);
            }
            _clientManager.AudioJackEnumerator.OnHeadPhoneJackStatusChanged -= new JackStatusChangedHandler(OnHeadPhoneJackStatusChanged);
        }
        /// <summary>
        /// Initialize the SpeakerSetup Options
        /// </summary>
        private void InitializeSpeakerSetupOptions()
        {
            // Clearing first means a repeated call, as on a language change, rebuilds the list
            // instead of adding duplicates.
            SpeakerSetupSelector.Clear();

            // Layouts add up with the channel count. For example, 6 channels give Stereo, Quad and
            // 5.1, and 7 channels give the same three. A count of 1 or below (other than 0) leaves
            // the list empty, and 0 gives only Unknown.
            if (NumChannels != 0)
            {
                if (NumChannels >= 2)
                {
                    SpeakerSetupSelector.AddItem(TorritixLocalizableStrings.NamedStrings.SpeakerSetup_Stereo, CxSpeakerConfigType.CX_SPEAKER_CFG_STEREO);
                }
                if (NumChannels >= 4)
                {
                    SpeakerSetupSelector.AddItem(TorritixLocalizableStrings.NamedStrings.SpeakerSetup_Quad, CxSpeakerConfigType.CX_SPEAKER_CFG_QUATRO);
                }
                if (NumChannels >= 6)
                {
                    SpeakerSetupSelector.AddItem(TorritixLocalizableStrings.NamedStrings.SpeakerSetup_5Dot1_Surround, CxSpeakerConfigType.CX_SPEAKER_CFG_5DOT1);
                }
                if (NumChannels >= 8)
                {
                    SpeakerSetupSelector.AddItem(TorritixLocalizableStrings.NamedStrings.SpeakerSetup_7Dot1_Surround, CxSpeakerConfigType.CX_SPEAKER_CFG_7DOT1);
                }
            }
            else
            {
                SpeakerSetupSelector.AddItem(TorritixLocalizableStrings.NamedStrings.Unknown, CxSpeakerConfigType.CX_SPEAKER_CFG_UNDEFINED);
            }
        }
        /// <summary>
        /// Initialize binding data for Spreading
        /// </summary>
        private void InitializeBindingDataForSpreading()
        {
            // Spreading is hidden only for stereo. Every other configuration, including undefined,
            // shows it.
            if (SpeakerConfiguration == CxSpeakerConfigType.CX_SPEAKER_CFG_STEREO)
            {
                _bindingDataForSpreading.SpreadingVisibility = Visibility.Hidden;
            }
            else
            {
                _bindingDataForSpreading.SpreadingVisibility = Visibility.Visible;
            }
            // The toggle can be used only when a speaker device exists and its endpoint is
            // enabled.
            if (SpeakerDevice != null && SpeakerDevice.IsEndPointEnabled)
            {
                _bindingDataForSpreading.IsSpreadingEnabled = true;
            }
            else
            {
                _bindingDataForSpreading.IsSpreadingEnabled = false;
            }
            // This reads the device state. It is false when there is no speaker device or the read
            // throws.
            _bindingDataForSpreading.IsSpreadingSet = SpreadingOption;
        }
        /// <summary>
        /// Get SpreadingOption
        /// </summary>
        public SpeakerSpreading SpeakerSpreading
        {
            get { return _bindingDataForSpreading; }
        }
        /// <summary>
        /// This option can be used by the model to decide whether to implement Spreading or not
        /// </summary>
        public bool IsSpreadingEnabled { get; set; }
        /// <summary>
        /// Update SpeakerConfiguration
        /// </summary>
        public void UpdateCurrentSelection()
        {
            // Brings the selector in line with the configuration the device reports.
            SpeakerSetupSelector.SelectedValue = SpeakerConfiguration;
        }
        /// <summary>
        /// The is RearSpeaker visibility can used by the model to decide
        /// whether RearSpeaker to be enabled or not
        /// </summary>
        public virtual Visibility RearSpeakerVisibility { get; set; }
        /// <summary>
        /// The is CenterSubwoofer visibility can used by the model to decide
        /// whether CenterSubwoofer to be enabled or not
        /// This option can be overridden by Concept based client classes.
        /// For example if Sub woofer is handled like Center speaker in some concept then inherit this class
        /// and provide implemantation for CenterSubwooferVisibility property.
        /// </summary>
        public virtual Visibility CenterSubwooferVisibility { get; set; }
        /// <summary>
        /// Update SpeakerVisibility
        /// </summary>
        public void UpdateSpeakerVisibility()
        {
            // These assignments raise no notifications; RefreshForSpeakerConfig fires them
            // afterwards. Rear speakers and spreading are hidden only for stereo.
            if (SpeakerConfiguration == CxSpeakerConfigType.CX_SPEAKER_CFG_STEREO)
            {
                RearSpeakerVisibility = Visibility.Hidden;
                _bindingDataForSpreading.SpreadingVisibility = Visibility.Hidden;
            }
            else
            {
                RearSpeakerVisibility = Visibility.Visible;
                _bindingDataForSpreading.SpreadingVisibility = Visibility.Visible;
            }
            // Center and subwoofer are hidden for stereo and quad. 5.1, 7.1 and undefined show
            // them.
            if (SpeakerConfiguration == CxSpeakerConfigType.CX_SPEAKER_CFG_STEREO || SpeakerConfiguration == CxSpeakerConfigType.CX_SPEAKER_CFG_QUATRO)
            {
                CenterSubwooferVisibility = Visibility.Hidden;
            }
            else
            {
                CenterSubwooferVisibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Get/Set SpreadingOption
        /// </summary>
        public bool SpreadingOption
        {
            get
            {
                try
                {
                    // With no speaker device, the device configuration is not queried. An
                    // exception is logged and also reads as false.
                    return SpeakerDevice != null ? ClientManager.AudioFactory.DeviceIOConfig.GetSpreadingEnabled(SpeakerDevice.FriendlyName) : false;
                }
                catch (Exception ex) { SmartAudioLog.Log("TorritixSpeakerSetupClient::SpreadingOption:get", Severity.ERROR, ex); }
                return false;
            }
            set
            {
                try
                {
                    // The notification is raised only after the write succeeds. If the write
                    // throws, including when SpeakerDevice is null, bindings are not told to
                    // re-read.
                    ClientManager.AudioFactory.DeviceIOConfig.SetSpreadingEnabled(SpeakerDevice.FriendlyName, value);
                    _bindingDataForSpreading.FirePropertyChanged("IsSpreadingSet"); 
                }
                catch (Exception ex) { SmartAudioLog.Log("TorritixSpeakerSetupClient::SpreadingOption:set", Severity.ERROR, ex); }
            }

        }
        /// <summary>
        /// Update SpreadingOption
        /// </summary>
        /// <param name="bToggle"></param>
        public void UpdateSpreadingOption(bool bToggle)
        {
            SpreadingOption = bToggle;
        }
        /// <summary>
        /// Refreshes the Language of string based on current new Language
        /// Calls when Language is Changed in this way we will update the languages
        /// with out restarting of the SmartAudio.
        /// </summary>
        public override bool OnLanguageChanged(object reserved)
        {
            // Rebuilding the options picks up the localized names. The notifications make bound
            // views re-read the label, the list and the selection.
            InitializeSpeakerSetupOptions();
            FirePropertyChanged("ConfigurationLabel");
            SpeakerSetupSelector.FirePropertyChanged("ItemsCollection");
            SpeakerSetupSelector.FirePropertyChanged("SelectedItem");
            return true;
        }
        /// <summary>
        /// Function to Handle Restore to Default
        /// </summary>
        /// <param name="smartAudioSettings"></param>
        public override bool OnRestoreToDefaults(SmartAudioSettings smartAudioSettings)
        {
            try
            {
                // Only the binding object is reset, from the supplied defaults. This method makes
                // no device call itself.
                _bindingDataForSpreading.IsSpreadingSet = smartAudioSettings.SpeakerSpreading;
                _bindingDataForSpreading.FirePropertyChanged("IsSpreadingSet");
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("TorritixSpeakerSetupClient::OnRestoreToDefaults()", Severity.ERROR, "Threw exception while trying to restore defaults", ex);
            }
            // Returns true even when resetting spreading failed.
            return true;
        }
		
        /// <summary>
        /// SpeakerAudioEndpoint EnabledChanged
        /// </summary>
        /// <param name="endPoint"></param>
        private void TorritixSpeakerSetupClient_AudioEndpointEnabled(AudioEndPointClient endPoint)
        {
            // A null SpeakerDevice counts as a match, so the view is still updated. The
            // notifications make each selector re-evaluate whether it is enabled.
            if (SpeakerDevice == null || SpeakerDevice == endPoint)
            {
		//Spreading
		_bindingDataForSpreading.IsSpreadingEnabled = true;
                _bindingDataForSpreading.FirePropertyChanged("IsSpreadingEnabled");
                SpeakerSetupSelector.FirePropertyChanged("IsEndPointEnabled");
                SpeakerTypeSelector.FirePropertyChanged("IsFeatureEnabled");
                SpeakerSizeSelector.FirePropertyChanged("IsFeatureEnabled");
                SpeakerModelSelector.FirePropertyChanged("IsFeatureEnabled");
                HeadphoneModelSelector.FirePropertyChanged("IsFeatureEnabled");
            }
        }
        /// <summary>
        /// SpeakerAudioEndpoint DisabledChanged
        /// </summary>
        /// <param name="endPoint"></param>
        private void TorritixSpeakerSetupClient_AudioEndpointDisabled(AudioEndPointClient endPoint)
        {
            // Also called directly with null when a refresh finds no speaker device, which puts
            // the view into the disabled state.
            if (SpeakerDevice == null || SpeakerDevice == endPoint)
            {
		//Spreading
                _bindingDataForSpreading.IsSpreadingEnabled = false;
                _bindingDataForSpreading.FirePropertyChanged("IsSpreadingEnabled");
                SpeakerSetupSelector.FirePropertyChanged("IsEndPointEnabled");
                SpeakerTypeSelector.FirePropertyChanged("IsFeatureEnabled");
                SpeakerSizeSelector.FirePropertyChanged("IsFeatureEnabled");
                SpeakerModelSelector.FirePropertyChanged("IsFeatureEnabled");
                HeadphoneModelSelector.FirePropertyChanged("IsFeatureEnabled");
            }
        }
        /// <summary>
        /// EndpointEnumerator routine to call when endpoint refresh is done.
        /// </summary>
        /// <param name="pwstrDeviceId"></param>
        /// <param name="newState"></param>
        private void endPointEnumertor_OnRefreshEndpoints(string pwstrDeviceId, NewEndPointChange newState)
        {
            // Handlers are detached from the old device before it is replaced. Otherwise events
            // from a former device would still arrive here, and handlers would be attached twice
            // to a device that is found again.
            if (SpeakerDevice!=null)
            {
                SpeakerDevice.OnDeviceFormatChanged -= SpeakerDevice_OnDeviceFormatChanged;
                SpeakerDevice.OnEnabledChanged -= new DeviceEnabledHandler(TorritixSpeakerSetupClient_AudioEndpointEnabled);
                SpeakerDevice.OnDisabledChanged -= new DeviceDisabledHandler(TorritixSpeakerSetupClient_AudioEndpointDisabled);
            }

            // SpeakerDevice is replaced on every refresh, whatever pwstrDeviceId or newState
            // carry.
            SpeakerDevice = FindSpeakerDevice();

            if (SpeakerDevice != null)
            {
                SpeakerDevice.OnDeviceFormatChanged += SpeakerDevice_OnDeviceFormatChanged;
                SpeakerDevice.OnEnabledChanged += new DeviceEnabledHandler(TorritixSpeakerSetupClient_AudioEndpointEnabled);
                SpeakerDevice.OnDisabledChanged += new DeviceDisabledHandler(TorritixSpeakerSetupClient_AudioEndpointDisabled);
            }
            else
            {
                TorritixSpeakerSetupClient_AudioEndpointDisabled(SpeakerDevice);
            }
        }
        /// <summary>
        /// SpeakerDevice callback where control panel actually does the work for initial check
        /// </summary>
        /// <param name="endPoint"></param>
        private void SpeakerDevice_OnDeviceFormatChanged(AudioEndPointClient endPoint)
        {
            // Format changes from other endpoints are ignored. The selection is synced before
            // SelectedItem is announced and visibility is recomputed.
            if (SpeakerDevice == endPoint)
            {
                UpdateCurrentSelection();
                SpeakerSetupSelector.FirePropertyChanged("SelectedItem");
                RefreshForSpeakerConfig();
            }
        }
        /// <summary>
        /// Update UI components based on SpeakerConfig
        /// </summary>
        private void RefreshForSpeakerConfig()
        {
            // Values are computed before the notifications, so bindings read the new state.
            UpdateSpeakerVisibility();
            FirePropertyChanged("RearSpeakerVisibility");
            FirePropertyChanged("CenterSubwooferVisibility");
            _bindingDataForSpreading.FirePropertyChanged("SpreadingVisibility");
        }
        /// <summary>
        ///callback to Deal with system changes in Headphone jack status
        /// </summary>
        /// <param name="audioJackInfo"></param>
        public void OnHeadPhoneJackStatusChanged(IAudioJackInformation audioJackInfo, CxJackPluginStatus newStatus)
        {
            // Only headphone jack changes matter here. newStatus is not read.
            if (audioJackInfo.AudioJackConfig.JackType == CxIOJackType.CX_HEADPHONE_JACK)
            {
                SpeakerSetupSelector.FirePropertyChanged("IsEndPointEnabled");
                SpeakerTypeSelector.FirePropertyChanged("IsFeatureEnabled");
                SpeakerSizeSelector.FirePropertyChanged("IsFeatureEnabled");
                SpeakerModelSelector.FirePropertyChanged("IsFeatureEnabled");
                HeadphoneModelSelector.FirePropertyChanged("IsFeatureEnabled");
            }
        }
    }

}
