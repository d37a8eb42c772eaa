/*
 * Keeps the speaker-configuration UI in step with the current speaker endpoint. It builds setup,
 * size and model selectors and derives rear, center/subwoofer and spreading visibility from the
 * configuration type. It reads and writes the spreading setting through the device IO config,
 * keyed by the speaker's friendly name. Endpoint refresh, format change, enable/disable and
 * headphone jack events all end in property-change notifications, so bound controls re-read their
 * values. Device handlers are attached in the constructor, moved to whichever device
 * FindSpeakerDevice returns after each refresh, and detached in the finalizer.
 */
using System;
using System.Windows;

using CxHDAudioAPILib;

using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;

using SmartAudio.ZALMETOR;
using SmartAudio.ZALMETOR.Client;
using SmartAudio.ZALMETOR.Client.JackHandling;

namespace SmartAudio.ZALMETOR.Client.JackHandling
{
    public class HPSpeakerSetupClient : SmartAudio.Core.Client.SpeakerSetupClient
    {
        /// <summary>
        /// Binding source for the spreading controls, exposed through SpeakerSpreading; its
        /// visibility, enabled and set flags are written by this class and announced with
        /// FirePropertyChanged.
        /// </summary>
        private SpeakerSpreading _bindingDataForSpreading;

        /// <summary>
        /// Order matters: the selectors must exist before InitializeSpeakerSetupOptions clears the
        /// setup selector. The spreading binding data is built last, because
        /// InitializeBindingDataForSpreading reads SpeakerConfiguration, SpeakerDevice and
        /// SpreadingOption.
        /// </summary>
        public HPSpeakerSetupClient(AudioEndPointClientEnumerator endPointEnumertor, IClientManager clientManager)
            : base(endPointEnumertor, clientManager.AudioFactory, "Speaker Setup Client")
        {
            _clientManager = clientManager;
            _endPointEnumertor = endPointEnumertor;
            SpeakerSetupSelector = new SpeakerSetupSelector(clientManager, this);
            SpeakerSizeSelector = new SpeakerSizeSelector(clientManager, this);
            SpeakerModelSelector = new SpeakerModelSelector(clientManager, this);
            InitializeSpeakerSetupOptions();

            SpeakerSetupSelector.SubscribeToPropertyChanges(SpeakerSetupSelectorEventHandler);

            // Each refresh swaps SpeakerDevice and moves the per-device handlers below onto the
            // new device.
            _endPointEnumertor.OnRefreshEndpoints += new DeviceChangeHandler(endPointEnumertor_OnRefreshEndpoints);

            // The format, enabled and disabled handlers are attached here and again after each
            // endpoint refresh.
            if (null != base.SpeakerDevice)
            {
                base.SpeakerDevice.OnDeviceFormatChanged += new DeviceFormatChangedHandler(SpeakerDevice_OnDeviceFormatChanged);
                base.SpeakerDevice.OnEnabledChanged += new DeviceEnabledHandler(HPSpeakerSetupClient_AudioEndpointEnabled);
                base.SpeakerDevice.OnDisabledChanged += new DeviceDisabledHandler(HPSpeakerSetupClient_AudioEndpointDisabled);
            }

            // Headphone jack changes only re-raise enablement names; see
            // OnHeadPhoneJackStatusChanged.
            _clientManager.AudioJackEnumerator.OnHeadPhoneJackStatusChanged += new JackStatusChangedHandler(OnHeadPhoneJackStatusChanged);

            _bindingDataForSpreading = new SpeakerSpreading(clientManager.AudioFactory);
            InitializeBindingDataForSpreading();
        }

        /// <summary>
        /// Either selection property name triggers a refresh, so a change reported under either
        /// name recomputes all three visibilities.
        /// </summary>
        private void SpeakerSetupSelectorEventHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedItem" || e.PropertyName == "SelectedValue")
            {
                RefreshForSpeakerConfig();
            }
        }

        /// <summary>
        /// Detaching with new delegate instances works because delegate equality compares target
        /// and method, so these remove the handlers added in the constructor or the last refresh.
        /// </summary>
        ~HPSpeakerSetupClient()
        {
            _endPointEnumertor.OnRefreshEndpoints -= new DeviceChangeHandler(endPointEnumertor_OnRefreshEndpoints);
            if (null != base.SpeakerDevice)
            {
                base.SpeakerDevice.OnDeviceFormatChanged -= new DeviceFormatChangedHandler(SpeakerDevice_OnDeviceFormatChanged);
                base.SpeakerDevice.OnEnabledChanged -= new DeviceEnabledHandler(HPSpeakerSetupClient_AudioEndpointEnabled);
                base.SpeakerDevice.OnDisabledChanged -= new DeviceDisabledHandler(HPSpeakerSetupClient_AudioEndpointDisabled);
            }

            _clientManager.AudioJackEnumerator.OnHeadPhoneJackStatusChanged -= new JackStatusChangedHandler(OnHeadPhoneJackStatusChanged);
        }

        private void InitializeSpeakerSetupOptions()
        {
            SpeakerSetupSelector.Clear();
        }

        /// <summary>
        /// Example: an LSMP2_SSE configuration hides spreading, and any other type shows it.
        /// Spreading is enabled only when a speaker device exists and its endpoint is enabled.
        /// IsSpreadingSet takes the hardware value, which is false when there is no device or the
        /// read fails.
        /// </summary>
        private void InitializeBindingDataForSpreading()
        {
            if (CxSpeakerConfigType.LSMP2_SSE == base.SpeakerConfiguration)
            {
                _bindingDataForSpreading.SpreadingVisibility = Visibility.Hidden;
            }
            else
            {
                _bindingDataForSpreading.SpreadingVisibility = Visibility.Visible;
            }
            if (null != base.SpeakerDevice && base.SpeakerDevice.IsEndPointEnabled)
            {
                _bindingDataForSpreading.IsSpreadingEnabled = true;
            }
            else
            {
                _bindingDataForSpreading.IsSpreadingEnabled = false;
            }
            _bindingDataForSpreading.IsSpreadingSet = this.SpreadingOption;
        }

        public SpeakerSpreading SpeakerSpreading
        {
            get
            {
                return _bindingDataForSpreading;
            }
        }

        public bool IsSpreadingEnabled { get; set; }

        /// <summary>
        /// Pushes the base configuration into the selector; SpeakerDevice_OnDeviceFormatChanged
        /// calls this before raising SelectedItem.
        /// </summary>
        public void UpdateCurrentSelection()
        {
            SpeakerSetupSelector.SelectedValue = SpeakerConfiguration;
        }

        public virtual Visibility RearSpeakerVisibility { get; set; }
        public virtual Visibility CenterSubwooferVisibility { get; set; }
        /// <summary>
        /// Only assigns values; RefreshForSpeakerConfig raises the notifications. Example: LSMP2_QS
        /// keeps rear and spreading visible but hides center/subwoofer, LSMP2_SSE hides all three,
        /// and any other type shows all.
        /// </summary>
        public void UpdateSpeakerVisibility()
        {
            if (CxSpeakerConfigType.LSMP2_SSE == base.SpeakerConfiguration)
            {
                this.RearSpeakerVisibility = Visibility.Hidden;
                _bindingDataForSpreading.SpreadingVisibility = Visibility.Hidden;
            }
            else
            {
                this.RearSpeakerVisibility = Visibility.Visible;
                _bindingDataForSpreading.SpreadingVisibility = Visibility.Visible;
            }

            if (CxSpeakerConfigType.LSMP2_SSE == base.SpeakerConfiguration ||
                CxSpeakerConfigType.LSMP2_QS == base.SpeakerConfiguration)
            {
                this.CenterSubwooferVisibility = Visibility.Hidden;
            }
            else
            {
                this.CenterSubwooferVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The getter returns false when there is no device, no friendly name, or the config call
        /// throws; exceptions are logged at Debug and never propagate.
        /// </summary>
        public bool SpreadingOption
        {
            get
            {
                try
                {
                    if (null != base.SpeakerDevice && null != base.SpeakerDevice.FriendlyName)
                        return ((ICxHDAudioConfig)ClientManager.AudioFactory.DeviceIOConfig).GetSpreadingEnabled(base.SpeakerDevice.FriendlyName);
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log(@"SmartAudio.ZALMETOR.Client.JackHandling.SpeakerSpreading::SpreadingOption:get", Severity.Debug, e);
                }
                return false;
            }

            // Writes the hardware setting, then raises IsSpreadingSet on the binding object. If
            // the write throws, the exception is logged and no notification is raised.
            set
            {
                try
                {
                    ((ICxHDAudioConfig)ClientManager.AudioFactory.DeviceIOConfig).SetSpreadingEnabled(base.SpeakerDevice.FriendlyName, value);
                    _bindingDataForSpreading.FirePropertyChanged("IsSpreadingSet");
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log(@"SmartAudio.ZALMETOR.Client.JackHandling.SpeakerSpreading::SpreadingOption:set", Severity.Debug, e);
                }
            }
        }

        public void UpdateSpreadingOption(bool bToggle)
        {
            SpreadingOption = bToggle;
        }

        /// <summary>
        /// Rebuilds the setup options and re-raises the label, item and selection names so bound
        /// controls re-read localized text; always reports success.
        /// </summary>
        public override bool OnLanguageChanged(object reserved)
        {
            InitializeSpeakerSetupOptions();
            FirePropertyChanged("ConfigurationLabel");
            SpeakerSetupSelector.FirePropertyChanged("ItemsCollection");
            SpeakerSetupSelector.FirePropertyChanged("SelectedItem");
            return true;
        }

        /// <summary>
        /// Only the binding object is updated and announced here; SpreadingOption is not called, so
        /// this method itself writes nothing to the device config. It returns true even when the
        /// assignment throws.
        /// </summary>
        public override bool OnRestoreToDefaults(SmartAudioSettings smartAudioSettings)
        {
            try
            {
                _bindingDataForSpreading.IsSpreadingSet = smartAudioSettings.SpeakerSpreading;
                _bindingDataForSpreading.FirePropertyChanged("IsSpreadingSet");
            }
            catch (Exception e)
            {
                SmartAudioLog.Log(@"SmartAudio.ZALMETOR.Client.JackHandling.SpeakerSpreading::OnRestoreToDefaults()", Severity.Debug, "Threw exception while trying to restore defaults",e);
            }
            return true;
        }

        /// <summary>
        /// Acts when the event comes from the current speaker, or when no speaker device is set;
        /// events from other endpoints are ignored.
        /// </summary>
        private void HPSpeakerSetupClient_AudioEndpointEnabled(AudioEndPointClient endPoint)
        {
            if (null == base.SpeakerDevice || base.SpeakerDevice == endPoint)
            {
                _bindingDataForSpreading.IsSpreadingEnabled = true;
                _bindingDataForSpreading.FirePropertyChanged("IsSpreadingEnabled");
                SpeakerSetupSelector.FirePropertyChanged("IsEndPointEnabled");
                SpeakerSizeSelector.FirePropertyChanged("IsFeatureEnabled");
                SpeakerModelSelector.FirePropertyChanged("IsFeatureEnabled");
            }
        }

        private void HPSpeakerSetupClient_AudioEndpointDisabled(AudioEndPointClient endPoint)
        {
            if (null == base.SpeakerDevice || base.SpeakerDevice == endPoint)
            {
                _bindingDataForSpreading.IsSpreadingEnabled = false;
                _bindingDataForSpreading.FirePropertyChanged("IsSpreadingEnabled");
                // The property name matches the one raised by the enabled handler, so both notify
                // the same binding name.
                SpeakerSetupSelector.FirePropertyChanged("IsEndPointEnabled");
                SpeakerSizeSelector.FirePropertyChanged("IsFeatureEnabled");
                SpeakerModelSelector.FirePropertyChanged("IsFeatureEnabled");
            }
        }

        /// <summary>
        /// Detaching from the old device first stops its events from reaching this client once it
        /// is no longer the speaker.
        /// </summary>
        private void endPointEnumertor_OnRefreshEndpoints(string pwstrDeviceId, NewEndPointChange newState)
        {
            if (null != base.SpeakerDevice)
            {
                base.SpeakerDevice.OnDeviceFormatChanged -= new DeviceFormatChangedHandler(SpeakerDevice_OnDeviceFormatChanged);
                base.SpeakerDevice.OnEnabledChanged -= new DeviceEnabledHandler(HPSpeakerSetupClient_AudioEndpointEnabled);
                base.SpeakerDevice.OnDisabledChanged -= new DeviceDisabledHandler(HPSpeakerSetupClient_AudioEndpointDisabled);
            }
            base.SpeakerDevice = base.FindSpeakerDevice();
            if (null != base.SpeakerDevice)
            {
                base.SpeakerDevice.OnDeviceFormatChanged += new DeviceFormatChangedHandler(SpeakerDevice_OnDeviceFormatChanged);
                base.SpeakerDevice.OnEnabledChanged += new DeviceEnabledHandler(HPSpeakerSetupClient_AudioEndpointEnabled);
                base.SpeakerDevice.OnDisabledChanged += new DeviceDisabledHandler(HPSpeakerSetupClient_AudioEndpointDisabled);
            }
            else
            {
                // Passes null, which the handler's null test accepts, so losing the speaker marks
                // spreading disabled and makes the selectors re-evaluate enablement.
                HPSpeakerSetupClient_AudioEndpointDisabled(base.SpeakerDevice);
            }
        }

        /// <summary>
        /// Only format changes on the current speaker count. The selection is synced, SelectedItem
        /// is raised, and then visibilities are recomputed, because a new format can mean a
        /// different configuration type.
        /// </summary>
        private void SpeakerDevice_OnDeviceFormatChanged(AudioEndPointClient endPoint)
        {
            if (base.SpeakerDevice == endPoint)
            {
                UpdateCurrentSelection();
                SpeakerSetupSelector.FirePropertyChanged("SelectedItem");
                RefreshForSpeakerConfig();
            }
        }

        /// <summary>
        /// Recomputes first so that listeners reacting to the notifications read the new visibility
        /// values.
        /// </summary>
        private void RefreshForSpeakerConfig()
        {
            UpdateSpeakerVisibility();
            FirePropertyChanged("RearSpeakerVisibility");
            FirePropertyChanged("CenterSubwooferVisibility");
            _bindingDataForSpreading.FirePropertyChanged("SpreadingVisibility");
        }
        /// <summary>
        /// Only LinearOut jacks matter; no state changes here, the selectors are just told to
        /// re-read their enablement.
        /// </summary>
        public void OnHeadPhoneJackStatusChanged(IAudioJackInformation audioJackInfo, CxJackPluginStatus newStatus)
        {
            if (audioJackInfo.AudioJackConfig.JackType == CxIOJackType.LinearOut)
            {
                SpeakerSetupSelector.FirePropertyChanged("IsEndPointEnabled");
                SpeakerSizeSelector.FirePropertyChanged("IsFeatureEnabled");
                SpeakerModelSelector.FirePropertyChanged("IsFeatureEnabled");
            }
        }
    }
}
