/*
 * Shows and changes the microphone's signal-processing (SSP) mode on a WPF recording page, reading
 * and writing it through the client's HDAudioConfig for the current microphone endpoint. Connect
 * takes a RecordingExperienceClient, subscribes to mediator messages, fills the device combo and
 * copies the driver's current SSP status into the checkboxes and radio buttons. When Flow is
 * installed, it also keeps an "SspStatus" registry value in step with the driver and watches it
 * for outside changes. The check handlers write a new status to the driver, mirror on/off and
 * voice mode to the registry, then re-read the driver through UpdateRecordSetting. The _updateOk
 * flag is cleared whenever code sets controls itself, so those IsChecked changes do not write back
 * to the driver.
 */
namespace SmartAudio.HP.Client.RecordingExperience
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

    using CxHDAudioAPILib;

    using SmartAudio.Core;
    using SmartAudio.Core.Audio.Controls;
    using SmartAudio.Core.Client;
    using static SmartAudio.Core.Client.AudioEnhancement;
    using SmartAudio.Core.Mediator;
    using SmartAudio.Core.Utilities;
    using SmartAudio.Core.WinSDKHelpers;
    using SmartAudio.HP.Client.ListeningExperience;
    using SmartAudio.Localization;

    using Action = System.Action;
    using AudioEnhancementHandler = SmartAudio.ZALMETOR.Client.ListeningExperience.AudioEnhancementHandler;
    using GlobalDefinitions = SmartAudio.Core.GlobalDefinitions;

    using Microsoft.Win32;

    public partial class RecordingExperienceClientHandler : TabHandler
    {
        #region Properties
        /////////////////////////////////////////////////////////////////////

        private bool ShowCallarioImages;

        /// <summary>
        /// Indicates whether to show Speech recognition Auto option or not.
        /// </summary>
        private bool ShowSpeechRecognition = true;

        /// <summary>
        /// Indicates whether to show Voice over IP option or not.
        /// </summary>
        private bool ShowVoiceOverIP = true;

        /// <summary>
        /// False only while code is setting control state itself, in UpdateRecordSetting and in
        /// OnRegistryKeyChanged. Every check handler returns at once while it is false, so
        /// programmatic IsChecked changes never reach SetAudioSmartSSP or the registry.
        /// </summary>
        private bool _updateOk = true;

        /// <summary>
        /// Created only in Connect, and only when Flow is installed; otherwise it stays null and
        /// UpdateSspRegistry skips its stop and start steps.
        /// </summary>
        private RegistryMonitor<int> _regMonitorSsp;

        /// <summary>
        /// Set by Connect and null until then, or when Connect was given an object of another type;
        /// most methods dereference it.
        /// </summary>
        private RecordingExperienceClient _recordingExperienceClient;

        /// <summary>
        /// Raised by RestoreDefaultsByStream, then consumed and cleared by the next
        /// UpdateRecordingDevice, so the restore runs only after the device list and mic flags are
        /// refreshed.
        /// </summary>
        private bool _isRestoreDefaultsByStream = false;

        /// <summary>
        /// Static, so it is shared by every instance: MultipleVoices_Checked sets it true and the
        /// other mode handlers set it false.
        /// </summary>
        public static bool _isSspMultipleVoice = false;

        /////////////////////////////////////////////////////////////////////

        #region ClientHandlerProperties

        /////////////////////////////////////////////////////////////////////
        public bool ExternalMicIsActive
        {
            // Backed by a dependency property so that bindings in _noiseCancelGroup and
            // _gridMonoMicGroup, whose DataContext is this handler, update when
            // UpdateRecordingDevice or the combo handler assigns it. Its value is passed with
            // every SetAudioSmartSSP and GetAudioSmartSSPEx call.
            get { return (bool)this.GetValue(ExternalMicIsActiveProperty); }
            set { this.SetValue(ExternalMicIsActiveProperty, value); }
        }

        /// <summary>
        /// Property used for binding for Mic type
        /// </summary>
        public static readonly DependencyProperty ExternalMicIsActiveProperty =
          DependencyProperty.Register("ExternalMicIsActive", typeof(bool), typeof(RecordingExperienceClientHandler), new PropertyMetadata(false));

        /// <summary>
        /// True when the audio factory reports a mono mic for the default endpoint; RestoreDefaults
        /// and NoiseCancel_Checked then choose the mono NR/AEC statuses instead of the voice modes.
        /// </summary>
        public bool MonoMicIsActive
        {
            get { return (bool)this.GetValue(MonoMicIsActiveProperty); }
            set { this.SetValue(MonoMicIsActiveProperty, value); }
        }

        /// <summary>
        /// Registered with a default of false, so both mic flags read false until the first device
        /// update.
        /// </summary>
        public static readonly DependencyProperty MonoMicIsActiveProperty =
            DependencyProperty.Register("MonoMicIsActive", typeof(bool), typeof(RecordingExperienceClientHandler), new PropertyMetadata(false));
        /////////////////////////////////////////////////////////////////////
        #endregion
        /////////////////////////////////////////////////////////////////////
        #endregion
        /////////////////////////////////////////////////////////////////////
        #region Interop
        /////////////////////////////////////////////////////////////////////

        [DllImport("CxHidAccess.DLL", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ToggleNebulaSSP(int enable);
        /////////////////////////////////////////////////////////////////////
        #endregion
        /////////////////////////////////////////////////////////////////////
        #region RecordingExperienceClientHandler
        /////////////////////////////////////////////////////////////////////

        public RecordingExperienceClientHandler()
            : base("Recording Experience Page")
        {
            // Exceptions from InitializeComponent are logged and not rethrown, so the handler can
            // still be constructed with an incomplete UI.
            try
            {
                InitializeComponent();

                this.DisplayName = HpLocalizableStrings.NamedStrings.RecordingExperience;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.RecordingExperience.RecordingExperienceClientHandler.RecordingExperienceClientHandler()", Severity.Error, ex);
            }
        }

        #endregion

        #region API Methods

        /////////////////////////////////////////////////////////////////////

        public override bool Connect(object objectToConnect)
        {
            // Returns false only when the object is not a RecordingExperienceClient; an exception
            // later in setup is logged and true is still returned, which leaves setup only partly
            // done.
            try
            {
                _recordingExperienceClient = objectToConnect as RecordingExperienceClient;
                if (_recordingExperienceClient == null)
                {
                    return false;
                }

                // These configuration flags hide the speech recognition and VoIP options.
                // SetSspUiControls reads the same flags and falls back to only-my-voice when the
                // driver reports a mode whose option is hidden.
                ShowSpeechRecognition = _recordingExperienceClient.ClientManager.Configuration.ShowSspAsrOption;
                ShowVoiceOverIP = _recordingExperienceClient.ClientManager.Configuration.ShowSspVoipOption;
                ShowCallarioImages = _recordingExperienceClient.ClientManager.Configuration.ShowCallarioBrandingImages;


                _autoSpeechRecognition.Visibility = ShowSpeechRecognition ? Visibility.Visible : Visibility.Collapsed;
                _voiceOverIP.Visibility = ShowVoiceOverIP ? Visibility.Visible : Visibility.Collapsed;
                _stackCallarioImages.Visibility = ShowCallarioImages ? Visibility.Visible : Visibility.Collapsed;
                // The client is given the device I/O config and this handler's RestoreDefaults as
                // a callback before Initialize is called.
                _recordingExperienceClient.HDAudioConfig = _recordingExperienceClient._audioFactory.DeviceIOConfig;
                _recordingExperienceClient.RestoreDefaults = RestoreDefaults;

                _recordingExperienceClient.Initialize();

                // Makes the bindings inside both groups resolve ExternalMicIsActive and
                // MonoMicIsActive against this handler.
                _noiseCancelGroup.DataContext = this;
                _gridMonoMicGroup.DataContext = this;

                // A device change rebuilds the list. A restore-by-stream message only raises a
                // flag for the next rebuild. A noise-cancel message sets the checkbox directly
                // from the boolean it carries.
                _recordingExperienceClient.ClientManager.Mediator.Register(Messages.DefaultAudioDeviceChanged, param => this.UpdateRecordingDevice());
                _recordingExperienceClient.ClientManager.Mediator.Register(Messages.RestoreDefaultsByStream, param => this.RestoreDefaultsByStream((int)param));
                _recordingExperienceClient.ClientManager.Mediator.Register(Messages.NoiseCancelSettingChange, param => _noiseCancelCheckbox.IsChecked = (bool)param);

                // When the capture dropdown is hidden, the user cannot pick a device, so
                // configuration changes also trigger a rebuild of the list.
                if (_recordingExperienceClient.ClientManager.Configuration.HideCaptureDropdown)
                {
                    _recordingExperienceClient.ClientManager.Mediator.Register(Messages.AudioDeviceConfigurationChanged, param => this.UpdateRecordingDevice());
                }

                // This subscription goes to the mediator of ClientManager.Instance rather than to
                // the client's own ClientManager.
                ClientManager.Instance.Mediator.Register(Messages.LocalizationUpdated, param => LanguageChanged());

                // The device update runs first because it sets ExternalMicIsActive and
                // MonoMicIsActive, which UpdateRecordSetting passes to the driver query and uses
                // to pick which controls to check.
                UpdateRecordingDevice();
                UpdateRecordSetting();

                // With an external mic active, the only-my-voice radio is forced on after the
                // driver status has been shown.
                if (this.ExternalMicIsActive)
                {
                    _onlyMyVoice.IsChecked = true;
                }

                // If "SspStatus" cannot be read, it is seeded from the driver. Only-my-voice,
                // multi-voice and off each map to their registry value, and any other status
                // leaves the value unwritten. _regMonitorSsp is still null at this point, so
                // UpdateSspRegistry writes directly.
                if (SharedUiUtilities.IsFlowInstalled)
                {
                    int iValue = 0;
                    if (RegistryUtils.ReadInt32(RegistryHive.LocalMachine, GlobalDefinitions.AppSyncKey, "SspStatus", ref iValue) == false)
                    {
                        if (_recordingExperienceClient.MICAudioEndPoint != null)
                        {
                            switch (_recordingExperienceClient.HDAudioConfig.GetAudioSmartSSPEx(_recordingExperienceClient.MICAudioEndPoint.DeviceID, ExternalMicIsActive))
                            {
                                case CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_ONLYMYVOICE:
                                    UpdateSspRegistry(GlobalDefinitions.SspValues.SspOnOnlyMyVoice);
                                    break;

                                case CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_MULTIVOICE:
                                    UpdateSspRegistry(GlobalDefinitions.SspValues.SspOnMultipleVoice);
                                    break;

                                case CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_OFF:
                                    UpdateSspRegistry(GlobalDefinitions.SspValues.SspOff);
                                    break;
                            }
                        }
                    }

                    // The monitor is created and started only after the seeding write, watching
                    // the same value with a default of 0.
                    _regMonitorSsp = new RegistryMonitor<int>(RegistryHive.LocalMachine, GlobalDefinitions.AppSyncKey, "SspStatus", 0);
                    _regMonitorSsp.RegistryKeyChangedEvent += this.OnRegistryKeyChanged;
                    _regMonitorSsp.Start();
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.RecordingExperience.RecordingExperienceClientHandler.Connect()", Severity.Error, "Failed to initialize handler", ex);
            }

            return true;
        }

        public void LanguageChanged()
        {
            try
            {
                SharedUiUtilities.FindChild<DependencyObject>(this);
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.RecordingExperience.RecordingExperienceClientHandler.LanguageChanged()", Severity.Error, ex);
            }
        }

        /// <summary>
        /// Walks the jack list and returns true at the first plugged-in jack that is a mono mic
        /// input, an audio input, or a line input while the capture device is a microphone array.
        /// For example, a plugged line-in jack counts for a microphone-array device but not for a
        /// line-in device. It returns false when there is no enumerator, no jack matches, or an
        /// exception is logged.
        /// </summary>
        public bool IsExtMicrophoneConnected(CxCaptureDeviceType CaptureDeviceType)
        {
            try
            {
                if (ClientManager.Instance.AudioJackEnumerator != null)
                {
                    foreach (var item in ClientManager.Instance.AudioJackEnumerator.AvailableAudioJacks)
                    {
                        if (item.IsJackPluggedIn)
                        {
                            if (item.AudioJackConfig.JackType == CxIOJackType.CX_IOJACK_MONOMICIN ||
                                item.AudioJackConfig.JackType == CxIOJackType.CX_IOJACK_AUDIOIN  ||
                                (item.AudioJackConfig.JackType == CxIOJackType.CX_IOJACK_LINEIN &&
                                 CaptureDeviceType == CxCaptureDeviceType.CX_CAPTURE_MICROPHONEARRAY))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("AudioEndPointClientEnumerator::IsExtMicrophoneConnected", Severity.Error, "Failed to get microphone jack type", ex);
            }

            return false;
        }

        /// <summary>
        /// Rebuilds the device combo from the enabled SSP microphone endpoints, finds the default
        /// endpoint, and from it sets the mono and external mic flags, then enables or hides the
        /// SSP grid and dropdown.
        /// </summary>
        public void UpdateRecordingDevice()
        {
            try
            {
                AudioEndPointClientEnumerator audioEndPoints = _recordingExperienceClient.ClientManager.GlobalObjects["AudioEndPoints"]
                                                               as AudioEndPointClientEnumerator;

                var audioDirectorMode = ClientManager.Instance.AudioFactory.AudioDirector.AudioDirectorMode;

                // In the multi-stream director modes, an endpoint counts as external only when its
                // capture type is line-in. Otherwise jack detection is used only when there are
                // fewer than two non-line-in mics: with MicCountNoLineIn 1 the jacks are checked,
                // and with 2 the line-in type rule applies.
                bool includeLineInMicType = true;
                switch (audioDirectorMode)
                {
                    case CxHDAudioAudioDirectorMode.AudioDirectorMultiStream:
                    case CxHDAudioAudioDirectorMode.AudioDirectorMultiStreamMux:
                        includeLineInMicType = false;
                        break;
                    default:
                        includeLineInMicType = audioEndPoints.MicCountNoLineIn < 2;
                        break;
                }

                // endpointIndex is advanced only for endpoints added to the combo, so defaultIndex
                // matches combo positions. For example, with A not SSP, B SSP and enabled, and C
                // SSP, enabled and default, B is item 0 and C is item 1, so defaultIndex becomes
                // 1; with no default among them it stays -1.
                int defaultIndex = -1;
                int endpointIndex = -1;
                bool MicConnected = false;
                comboDevice.Items.Clear();

                foreach (var item in audioEndPoints.AvailableMicrophoneEndPoints)
                {
                    if (item.IsSspEndPoint && item.IsEndPointEnabled)
                    {
                        comboDevice.Items.Add(item.EndPoint.ShortName);
                        if (includeLineInMicType)
                        {
                            // In jack mode, each listed endpoint overwrites MicConnected, so the
                            // last one decides. In line-in mode it only ever turns true, once any
                            // listed endpoint is line-in.
                            MicConnected = IsExtMicrophoneConnected(item.CaptureDeviceType);
                        }
                        else
                        {
                            if (item.CaptureDeviceType == CxCaptureDeviceType.CX_CAPTURE_LINEIN)
                            {
                                MicConnected = true;
                            }
                        }
                        endpointIndex++;

                        if (item.EndPoint.DefaultEndPoint)
                        {
                            defaultIndex = endpointIndex;
                            SmartAudioLog.Log("SmartAudio.HP.Client.RecordingExperience.RecordingExperienceClientHandler.UpdateRecordingDevice()", Severity.Information, "Default recording endpoint=" + item.DisplayName);
                            SmartAudioLog.Log("SmartAudio.HP.Client.RecordingExperience.RecordingExperienceClientHandler.UpdateRecordingDevice()", Severity.Information, "Microphone device type=" + item.CaptureDeviceType);

                            // The mono flag comes from the audio factory as a whole, not from the
                            // item, and is set only when a default endpoint is listed.
                            MonoMicIsActive = _recordingExperienceClient._audioFactory.IsMonoMic;
                            SmartAudioLog.Log("SmartAudio.HP.Client.RecordingExperience.RecordingExperienceClientHandler.UpdateRecordingDevice()", Severity.Information, "Is default recording endpoint mono mic=" + (MonoMicIsActive ? "YES" : "NO"));

                            ExternalMicIsActive = includeLineInMicType ? IsExtMicrophoneConnected(item.CaptureDeviceType) : (item.CaptureDeviceType == CxCaptureDeviceType.CX_CAPTURE_LINEIN);
                            SmartAudioLog.Log("SmartAudio.HP.Client.RecordingExperience.RecordingExperienceClientHandler.UpdateRecordingDevice()", Severity.Information, "Is default recording endpoint external mic=" + (ExternalMicIsActive ? "YES" : "NO"));
                        }
                    }
                }

                // The SSP grid is usable only when the default endpoint was among the listed
                // endpoints and the client does not report recording endpoints as disabled.
                _gridSSP.IsEnabled = (defaultIndex != -1) && (_recordingExperienceClient.RecordingEndpointsDisabled == false);

                if (comboDevice.Items.Count > 0)
                {
                    // With exactly one device there is nothing to choose, so the dropdown is
                    // disabled. Configuration may hide it, and the default endpoint is selected,
                    // or item 0 when none was marked default.
                    _stackDevice.IsEnabled = (comboDevice.Items.Count == 1) ? false : true;
                    _stackDevice.Visibility = _recordingExperienceClient.ClientManager.Configuration.HideCaptureDropdown ? Visibility.Hidden : Visibility.Visible;
                    comboDevice.SelectedIndex = (defaultIndex != -1) ? defaultIndex : 0;
                }
                else
                {
                    // Hidden rather than Collapsed, so the dropdown's layout space is kept when no
                    // SSP endpoint is listed.
                    _stackDevice.Visibility = Visibility.Hidden;
                }

                // Keeps the external flag from the default endpoint only if the loop also found a
                // connected external mic; otherwise it is cleared.
                this.ExternalMicIsActive = MicConnected ? ExternalMicIsActive : false;

                // A pending restore-by-stream runs here, after the list and mic flags are current,
                // and the flag is cleared so it runs once.
                if (_isRestoreDefaultsByStream)
                {
                    RestoreDefaults();
                    _isRestoreDefaultsByStream = false;
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.RecordingExperience.RecordingExperienceClientHandler.UpdateRecordingDevice()", Severity.Error, ex);
            }
        }

        /// <summary>
        /// Only modes 0 and 2 raise the flag and other values are ignored; the restore itself waits
        /// for the next UpdateRecordingDevice.
        /// </summary>
        public void RestoreDefaultsByStream(int mode)
        {
            if ((mode == 0) || (mode == 2))
            {
                _isRestoreDefaultsByStream = true;
            }
        }

        /// <summary>
        /// Reads the driver's default status and adjusts it for the mic type before writing.
        /// Example: a default of only-my-voice becomes MONO_NR_AEC with a mono mic, or EXTMIC with
        /// an external mic only; mono wins when both flags are set, and a default of OFF is always
        /// kept. The controls are then refreshed.
        /// </summary>
        public void RestoreDefaults()
        {
            try
            {
                if (_recordingExperienceClient.MICAudioEndPoint != null)
                {
                    var currentsetting = _recordingExperienceClient.HDAudioConfig.GetAudioSmartSSPDefault(_recordingExperienceClient.MICAudioEndPoint.DeviceID);

                    if (currentsetting != CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_OFF)
                    {
                        if (this.ExternalMicIsActive || this.MonoMicIsActive)
                        {
                            currentsetting = (this.MonoMicIsActive) ? CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_MONO_NR_AEC : CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_EXTMIC;
                        }
                    }

                    _recordingExperienceClient.HDAudioConfig.SetAudioSmartSSP(_recordingExperienceClient.MICAudioEndPoint.DeviceID, ExternalMicIsActive, currentsetting);
                    // Dispatcher.Invoke runs the refresh synchronously on the UI thread at
                    // Background priority, so the controls match the newly written status before
                    // this method returns.
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate
                    {
                        UpdateRecordSetting();
                    }));
                }
                else
                {
                    SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecordingExperienceClientHandler.Refresh()", Severity.Information, "Microphone endpoint is null");
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecordingExperienceClientHandler.Refresh()", Severity.Error, ex);
            }
        }

        /// <summary>
        /// Reads the driver status for the current endpoint and reflects it in the controls. It
        /// returns silently when there is no client or no endpoint.
        /// </summary>
        public void UpdateRecordSetting()
        {
            try
            {
                if ((_recordingExperienceClient == null) || (_recordingExperienceClient.MICAudioEndPoint == null))
                {
                    return;
                }

                var status = _recordingExperienceClient.HDAudioConfig.GetAudioSmartSSPEx(_recordingExperienceClient.MICAudioEndPoint.DeviceID, ExternalMicIsActive);
                SmartAudioLog.Log("SmartAudio.HP.Client.RecordingExperience.RecordingExperienceClientHandler.UpdateRecordSetting()", Severity.Debug, $"AudioSmartSSPStatus = {status}");

                // Cleared so that the IsChecked changes below, and any OnlyMyVoice_Checked call
                // made by SetSspUiControls, return at once instead of writing to the driver.
                _updateOk = false;
                // When SSP is off, the checkbox is cleared but the mode controls still show the
                // last on-mode saved in PreviousNoiseCancelSetting, so turning it back on shows
                // that choice. When SSP is on, the current status is saved as that value.
                if (status == CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_OFF)
                {
                    _noiseCancelCheckbox.IsChecked = false;
                    SetSspUiControls((CxAudioSmartSSPStatus)SmartAudioRTVariables.PreviousNoiseCancelSetting);
                }
                else
                {
                    _noiseCancelCheckbox.IsChecked = true;
                    SetSspUiControls(status);
                    SmartAudioRTVariables.PreviousNoiseCancelSetting = (int)status;
                }
                _updateOk = true;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecordingExperienceClientHandler.UpdateRecordSetting()", Severity.Error, ex);
            }
        }

        /// <summary>
        /// Maps a driver status to the controls. Speech recognition or VoIP while its option is
        /// hidden, and any status without a case such as OFF, EXTMIC or the plain on status, fall
        /// back to OnlyMyVoice_Checked. When called from UpdateRecordSetting, that call does
        /// nothing because _updateOk is false.
        /// </summary>
        private void SetSspUiControls(CxAudioSmartSSPStatus status)
        {
            switch (status)
            {
                case CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_ONLYMYVOICE:
                    _onlyMyVoice.IsChecked = true;
                    break;
                case CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_MULTIVOICE:
                    _multiVoice.IsChecked = true;
                    break;
                case CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_HPVOICE:
                    if(this.ShowSpeechRecognition)
                    {
                        _autoSpeechRecognition.IsChecked = true;
                    }
                    else
                    {
                        SmartAudioLog.Log("SmartAudio.HP.Client.RecordingExperience.RecordingExperienceClientHandler.SetSspUiControls()", Severity.Information, $"Unsupported SSP Status = {status}");
                        OnlyMyVoice_Checked(null, null);
                    }
                    break;
                case CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_VOIP:
                    if (this.ShowVoiceOverIP)
                    {
                        _voiceOverIP.IsChecked = true;
                    }
                    else
                    {
                        SmartAudioLog.Log("SmartAudio.HP.Client.RecordingExperience.RecordingExperienceClientHandler.SetSspUiControls()", Severity.Information, $"Unsupported SSP Status = {status}");
                        OnlyMyVoice_Checked(null, null);
                    }
                    break;
                // The mono statuses map onto the NR and AEC checkboxes: both checked, AEC only, NR
                // only, or neither for NOISE_CANCEL. MonoSettings_Checked and NoiseCancel_Checked
                // use the same table in reverse.
                case CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_MONO_NR_AEC:
                    _monoNrCheckbox.IsChecked = true;
                    _monoAecCheckbox.IsChecked = true;
                    break;
                case CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_MONO_AEC:
                    _monoNrCheckbox.IsChecked = false;
                    _monoAecCheckbox.IsChecked = true;
                    break;
                case CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_MONO_NR:
                    _monoNrCheckbox.IsChecked = true;
                    _monoAecCheckbox.IsChecked = false;
                    break;
                case CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_NOISE_CANCEL:
                    _monoNrCheckbox.IsChecked = false;
                    _monoAecCheckbox.IsChecked = false;
                    break;
                // The awareness status leaves every control as it was.
                case CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_AWARNESS:
                    break;
                default:
                    OnlyMyVoice_Checked(null, null);
                    break;
            }
        }

        #endregion
        #region Events
        /////////////////////////////////////////////////////////////////////

        private void NoiseCancel_Checked(object sender, RoutedEventArgs e)
        {

            try
            {
                // Skips everything while code is setting the controls itself, including the Nebula
                // toggle and the saved previous setting.
                if (this._updateOk == false)
                {
                    return;
                }

                if (_recordingExperienceClient.MICAudioEndPoint != null)
                {

                    // Turning off writes OFF and records off in the registry. Turning on writes
                    // the plain on status and records only-my-voice if that radio is checked,
                    // otherwise multiple voices, even when speech recognition or VoIP is selected.
                    if (_noiseCancelCheckbox.IsChecked == false)
                    {
                        _recordingExperienceClient.HDAudioConfig.SetAudioSmartSSP(_recordingExperienceClient.MICAudioEndPoint.DeviceID, ExternalMicIsActive, CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_OFF);
                        UpdateSspRegistry(GlobalDefinitions.SspValues.SspOff);
                    }
                    else
                    {
                        _recordingExperienceClient.HDAudioConfig.SetAudioSmartSSP(_recordingExperienceClient.MICAudioEndPoint.DeviceID, ExternalMicIsActive, CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON);
                        UpdateSspRegistry((_onlyMyVoice.IsChecked == true) ? GlobalDefinitions.SspValues.SspOnOnlyMyVoice : GlobalDefinitions.SspValues.SspOnMultipleVoice);
                    }
                }
                else
                {
                    SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecordingExperienceClientHandler.NoiseCancel_Checked()", Severity.Information, "Microphone endpoint is null");
                }

                // The native toggle is called even when the endpoint is null, with 1 for checked
                // and 0 otherwise. Only a return of 0 is logged; other results pass silently.
                if (ToggleNebulaSSP((_noiseCancelCheckbox.IsChecked == true) ? 1 : 0) == 0)
                {
                    SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecordingExperienceClientHandler.NoiseCancel_Checked()", Severity.Information, "Toggle Nebula SSP Successfully Turned " + ((_noiseCancelCheckbox.IsChecked == true) ? "ON" : "OFF"));
                }

                // On turning off, the on-mode the controls currently show is saved for
                // UpdateRecordSetting to show again. Mono mics use the NR/AEC table, an external
                // mic saves EXTMIC, and otherwise the checked radio is used, with only-my-voice
                // when none of the other three is checked.
                if (_noiseCancelCheckbox.IsChecked == false)
                {
                    int sspsetting = (int)CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_ONLYMYVOICE;
                    if (MonoMicIsActive)
                    {
                        if ((this._monoNrCheckbox.IsChecked == true) && (this._monoAecCheckbox.IsChecked == true))
                        {
                            sspsetting = (int)CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_MONO_NR_AEC;
                        }
                        else if ((this._monoNrCheckbox.IsChecked == true) && (this._monoAecCheckbox.IsChecked == false))
                        {
                            sspsetting = (int)CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_MONO_NR;
                        }
                        else if ((this._monoNrCheckbox.IsChecked == false) && (this._monoAecCheckbox.IsChecked == true))
                        {
                            sspsetting = (int)CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_MONO_AEC;
                        }
                        else
                        {
                            sspsetting = (int)CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_NOISE_CANCEL;
                        }
                    }
                    else
                    {
                        if (this.ExternalMicIsActive)
                        {
                            sspsetting = (int)CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_EXTMIC;
                        }
                        else
                        {
                            if (this._multiVoice.IsChecked == true)
                            {
                                sspsetting = (int)CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_MULTIVOICE;
                            }
                            else if (this._autoSpeechRecognition.IsChecked == true)
                            {
                                sspsetting = (int)CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_HPVOICE;
                            }
                            else if (this._voiceOverIP.IsChecked == true)
                            {
                                sspsetting = (int)CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_VOIP;
                            }
                        }
                    }
                    SmartAudioRTVariables.PreviousNoiseCancelSetting = sspsetting;
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecordingExperienceClientHandler.NoiseCancel_Checked()", Severity.Error, ex);
            }
        }

        /// <summary>
        /// Also called directly with null arguments by SetSspUiControls. It writes the
        /// only-my-voice status only while the radio is enabled, then re-reads the driver so the
        /// controls show what it actually applied.
        /// </summary>
        private void OnlyMyVoice_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this._updateOk == false)
                {
                    return;
                }

                _isSspMultipleVoice = false;

                if (_recordingExperienceClient != null && _recordingExperienceClient.MICAudioEndPoint != null)
                {
                    if (_onlyMyVoice.IsEnabled)
                    {
                        _recordingExperienceClient.HDAudioConfig.SetAudioSmartSSP(_recordingExperienceClient.MICAudioEndPoint.DeviceID, ExternalMicIsActive, CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_ONLYMYVOICE);

                        // When the listening page's output voice mode is active, the output is
                        // moved to the non-VoIP mode to match a single-voice capture mode.
                        if (AudioEnhancementHandler._isOutputVoice)
                        {
                            AudioEnhancementHandler.ChangeOutputMode(OpModes.NonVoip);
                            SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.AudioEnhancementHandler.OnlyMyVoice_Checked()", Severity.Debug, "Non-Voip Voice mode selected!");
                        }

                        UpdateSspRegistry(GlobalDefinitions.SspValues.SspOnOnlyMyVoice);
                    }

                    if (this._updateOk)
                    {
                        // Invoke is synchronous at Background priority, so UpdateRecordSetting
                        // runs before this handler returns.
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate
                        {
                            UpdateRecordSetting();
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecordingExperienceClientHandler.OnlyMyVoice_Checked()", Severity.Error, ex);
            }
        }

        /// <summary>
        /// Same flow as OnlyMyVoice_Checked, but it writes the multi-voice status, moves an active
        /// output voice mode to VoIP, records multiple voices in the registry and sets
        /// _isSspMultipleVoice to true.
        /// </summary>
        private void MultipleVoices_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this._updateOk == false)
                {
                    return;
                }

                _isSspMultipleVoice = true;
                if ((_recordingExperienceClient != null) && (_recordingExperienceClient.MICAudioEndPoint != null))
                {
                    if (this._multiVoice.IsEnabled)
                    {
                        _recordingExperienceClient.HDAudioConfig.SetAudioSmartSSP(_recordingExperienceClient.MICAudioEndPoint.DeviceID, ExternalMicIsActive, CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_MULTIVOICE);

                        if (AudioEnhancementHandler._isOutputVoice)
                        {
                            AudioEnhancementHandler.ChangeOutputMode(OpModes.Voip);
                            SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.AudioEnhancementHandler.MultipleVoices_Checked()", Severity.Debug, "Voip mode selected!");
                        }

                        UpdateSspRegistry(GlobalDefinitions.SspValues.SspOnMultipleVoice);
                    }

                    if (this._updateOk)
                    {
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate
                        {
                            UpdateRecordSetting();
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecordingExperienceClientHandler.MultipleVoices_Checked()", Severity.Error, ex);
            }
        }

        /// <summary>
        /// Writes the speech recognition status only while its radio is enabled, leaves the output
        /// mode unchanged, then re-reads the driver.
        /// </summary>
        private void SpeechRecognition_Checked(object sender, RoutedEventArgs e)
        {
            // Unlike the only-my-voice and multiple-voices handlers, this handler does not write the
            // shared registry value.
            try
            {
                if (this._updateOk == false)
                {
                    return;
                }

                _isSspMultipleVoice = false;
                if ((_recordingExperienceClient != null) && (_recordingExperienceClient.MICAudioEndPoint != null))
                {
                    if (_autoSpeechRecognition.IsEnabled)
                    {
                        _recordingExperienceClient.HDAudioConfig.SetAudioSmartSSP(_recordingExperienceClient.MICAudioEndPoint.DeviceID, ExternalMicIsActive, CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_HPVOICE);
                    }

                    if (this._updateOk)
                    {
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate
                        {
                            UpdateRecordSetting();
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecordingExperienceClientHandler.SpeechRecognition_Checked()", Severity.Error, ex);
            }
        }

        /// <summary>
        /// Writes the VoIP status only while its radio is enabled; it leaves the registry and the
        /// output mode unchanged and then re-reads the driver.
        /// </summary>
        private void Voip_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this._updateOk == false)
                {
                    return;
                }

                _isSspMultipleVoice = false;
                if ((_recordingExperienceClient != null) && (_recordingExperienceClient.MICAudioEndPoint != null))
                {
                    if (_voiceOverIP.IsEnabled)
                    {
                        _recordingExperienceClient.HDAudioConfig.SetAudioSmartSSP(_recordingExperienceClient.MICAudioEndPoint.DeviceID, ExternalMicIsActive, CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_VOIP);
                    }

                    if (this._updateOk)
                    {
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate
                        {
                            UpdateRecordSetting();
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecordingExperienceClientHandler.Voip_Checked()", Severity.Error, ex);
            }
        }

        /// <summary>
        /// Builds the status from the current state of both mono checkboxes, so one mapping applies
        /// whichever box changed. Example: NR unchecked and AEC checked gives MONO_AEC, and both
        /// unchecked gives NOISE_CANCEL. The registry is not updated.
        /// </summary>
        private void MonoSettings_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this._updateOk == false)
                {
                    return;
                }

                _isSspMultipleVoice = false;
                if ((_recordingExperienceClient != null) && (_recordingExperienceClient.MICAudioEndPoint != null))
                {

                    CxAudioSmartSSPStatus monoSetting = CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_MONO_NR_AEC;
                    if ((this._monoNrCheckbox.IsChecked == true) && (this._monoAecCheckbox.IsChecked == true))
                    {
                        monoSetting = CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_MONO_NR_AEC;
                    }
                    else if ((this._monoNrCheckbox.IsChecked == true) && (this._monoAecCheckbox.IsChecked == false))
                    {
                        monoSetting = CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_MONO_NR;
                    }
                    else if ((this._monoNrCheckbox.IsChecked == false) && (this._monoAecCheckbox.IsChecked == true))
                    {
                        monoSetting = CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_MONO_AEC;
                    }
                    else
                    {
                        monoSetting = CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_NOISE_CANCEL;
                    }

                    _recordingExperienceClient.HDAudioConfig.SetAudioSmartSSP(_recordingExperienceClient.MICAudioEndPoint.DeviceID, ExternalMicIsActive, monoSetting);

                    if (this._updateOk)
                    {
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate
                        {
                            UpdateRecordSetting();
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecordingExperienceClientHandler.Mono_NoiseReduction_Checked()", Severity.Error, ex);
            }
        }

        /// <summary>
        /// A null selection, as after Items.Clear, is ignored. Otherwise it switches the client's
        /// microphone endpoint to the selected device and re-reads its SSP status.
        /// </summary>
        private void comboDevice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (comboDevice.SelectedValue == null)
                {
                    return;
                }

                AudioEndPointClientEnumerator audioEndPoints = _recordingExperienceClient.ClientManager.GlobalObjects["AudioEndPoints"]
                                                               as AudioEndPointClientEnumerator;

                // Uses the same external-mic rule as UpdateRecordingDevice; if one changes, the
                // other must change too, or the two can disagree about ExternalMicIsActive.
                var audioDirectorMode = ClientManager.Instance.AudioFactory.AudioDirector.AudioDirectorMode;

                bool includeLineInMicType = true;
                switch (audioDirectorMode)
                {
                    case CxHDAudioAudioDirectorMode.AudioDirectorMultiStream:
                    case CxHDAudioAudioDirectorMode.AudioDirectorMultiStreamMux:
                        includeLineInMicType = false;
                        break;
                    default:
                        includeLineInMicType = audioEndPoints.MicCountNoLineIn < 2;
                        break;
                }

                bool foundsspapoendpoint = false;

                // Searches all capture endpoints, not only the SSP microphone list, and matches by
                // short name; the first match wins, so a repeated short name resolves to the
                // earliest endpoint.
                foreach (AudioEndPointClient item in audioEndPoints.AvailableCaptureEndPoints)
                {
                    if (item.EndPoint.ShortName.Equals(comboDevice.SelectedValue))
                    {
                        _recordingExperienceClient.MICAudioEndPoint = item.EndPoint;
                        ExternalMicIsActive = includeLineInMicType ? IsExtMicrophoneConnected(item.CaptureDeviceType) : (item.CaptureDeviceType == CxCaptureDeviceType.CX_CAPTURE_LINEIN);
                        foundsspapoendpoint = true;
                        break;
                    }
                }

                // If no endpoint matches, only the checkbox is cleared; MICAudioEndPoint keeps its
                // previous value.
                if (foundsspapoendpoint)
                {
                    UpdateRecordSetting();
                }
                else
                {
                    SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecordingExperienceClientHandler.comboDevice_SelectionChanged()", Severity.Error, "SSP Endpoint Not Found!");
                    _noiseCancelCheckbox.IsChecked = false;
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecordingExperienceClientHandler.comboDevice_SelectionChanged()", Severity.Error, ex);
            }
        }

        /// <summary>
        /// Applies a registry change from another process to the controls only. _updateOk is
        /// cleared around the updates, so nothing is written back to the driver or to the registry.
        /// </summary>
        private void OnRegistryKeyChanged(object sender, EventArgs e)
        {
            // The new value is taken from the event's valueAfter, read as an integer and then
            // compared with the SSP values below.
            GlobalDefinitions.IbnrValues newValue = (GlobalDefinitions.IbnrValues)((RegistryMonitor<int>.RegistryValueEventArgs)e).valueAfter;

            // BeginInvoke queues the update on the UI thread at Render priority and returns
            // without waiting.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(delegate
            {
                this._updateOk = false;
                // Both on values check the noise-cancel box and the matching radio, off clears the
                // box, and any other value changes nothing.
                switch ((GlobalDefinitions.SspValues)newValue)
                {
                    case GlobalDefinitions.SspValues.SspOnOnlyMyVoice:
                        _noiseCancelCheckbox.IsChecked = true;
                        _onlyMyVoice.IsChecked = true;
                        break;
                    case GlobalDefinitions.SspValues.SspOnMultipleVoice:
                        _noiseCancelCheckbox.IsChecked = true;
                        _multiVoice.IsChecked = true;
                        break;
                    case GlobalDefinitions.SspValues.SspOff:
                        _noiseCancelCheckbox.IsChecked = false;
                        break;
                }
                this._updateOk = true;
            }));
        }

        /// <summary>
        /// With a monitor running, it is stopped around the write so that this handler's own write
        /// is not reported back as an outside change.
        /// </summary>
        private void UpdateSspRegistry(GlobalDefinitions.SspValues newValue, bool init = true)
        {
            if (_regMonitorSsp != null)
            {
                _regMonitorSsp.Stop();
                RegistryUtils.WriteInt32(RegistryHive.LocalMachine, GlobalDefinitions.AppSyncKey, "SspStatus", (int)newValue);
                _regMonitorSsp.Start();
            }

            // When init is true, which is the default and what every call in this class uses, the
            // value is written again here. Without a monitor this is the only write.
            if (init)
            {
                RegistryUtils.WriteInt32(RegistryHive.LocalMachine, GlobalDefinitions.AppSyncKey, "SspStatus", (int)newValue);
            }
        }
    }
    /////////////////////////////////////////////////////////////////////
    #endregion
    /////////////////////////////////////////////////////////////////////
}
