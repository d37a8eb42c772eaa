/*
 * Drives one endpoint row of the mixer page: it binds the row's mute checkbox, volume slider and
 * default/communication toggles to an AudioEndPointClient and keeps them in step with the device
 * and with the other rows. Connect registers mediator callbacks, calls base.Connect, then assigns
 * AudioEndPointItem, whose setter subscribes to the endpoint's volume, mute and master-control
 * events and sets MasterVolumeControl, which in turn sets the slider range. Volume and Mute read
 * and write straight through to AudioEndPointItem, so Connect must have run before they are used.
 * Hotkey events are marshalled to the UI thread, where bindings are refreshed and mediator
 * messages broadcast. Disconnect removes the same callbacks and handlers.
 */
namespace SmartAudio.ZALMETOR.Client.MixerPage
{
	using CxHDAudioAPILib;
    using SmartAudio.Core;
    using SmartAudio.Core.Audio.Endpoints;
    using SmartAudio.Core.Client;
    using SmartAudio.Core.Interfaces;
    using SmartAudio.Core.Utilities;
    using SmartAudio.Briveria.Core.Resources.Themes.Templates.Controls;
    using SmartAudio.HP.Client.MixerPage;
    using MicrophoneBoost = SmartAudio.Core.Audio.Endpoints.MicrophoneBoost;
    using Mediator = SmartAudio.Core.Mediator;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Interop;

    public partial class EndpointSettingsNoSliderHandler : Handler
    {
        #region DependencyProperties
        /// <summary>
        /// Backs the "set as default" toggle, which is bound to this handler; it starts false,
        /// Connect sets it true for the current default endpoint, and SetDefaultEndpoint resyncs it
        /// from the device.
        /// </summary>
        public static readonly DependencyProperty SetDefaultAsCheckedProperty =
            DependencyProperty.Register("SetDefaultAsChecked", typeof(bool), typeof(EndpointSettingsNoSliderHandler), new PropertyMetadata(false));

        /// <summary>
        /// Backs the communication toggle the same way, resynced by SetCommEndpoint from the
        /// endpoint's DefaultCommEndPoint.
        /// </summary>
        public static readonly DependencyProperty SetCommAsCheckedProperty =
            DependencyProperty.Register("SetCommAsChecked", typeof(bool), typeof(EndpointSettingsNoSliderHandler), new PropertyMetadata(false));
        #endregion

        #region Fields
        /// <summary>
        /// Set at the end of Connect from a CaptureEndpoint built around the endpoint.
        /// </summary>
        private MicrophoneBoost _boost;
        private MixerPageClient _mixerPageClient;
        private AudioEndPointClient _audioEndPointItem;
        /// <summary>
        /// Running volume percent kept as a double, so fractional steps from the master slider
        /// accumulate between updates instead of being lost when the device rounds; seeded in
        /// Connect and reset by the Volume setter.
        /// </summary>
        private double _precisionVolume;
        /// <summary>
        /// While true the Volume setter leaves _precisionVolume alone; it is raised only around the
        /// assignment in UpdateVolumeFromMaster.
        /// </summary>
        private bool _updatingVolumefromMaster;
        /// <summary>
        /// Backing field of MasterVolumeControl; the VolumeDb setter writes through it, so it must
        /// be non-null before VolumeDb is assigned.
        /// </summary>
        public CxHDMasterVolumeControl _masterVolumeControl;
        /// <summary>
        /// Last value assigned to VolumeDb; it is never read back from the device.
        /// </summary>
        private double _volumeDb;
        /// <summary>
        /// Set by the MasterVolumeControl setter; its GetRange result sizes the slider.
        /// </summary>
        private ICxHDVolumeControl _volumeControl;

        /// <summary>
        /// Constructor
        /// </summary>
        public EndpointSettingsNoSliderHandler(MixerPageClient client, bool isPlayback, bool thisIsTheOnlyEndpoint)
        {
            // Failures are logged and swallowed, so a half-built handler can still be returned to
            // the caller.
            try
            {
                _mixerPageClient = client;
                // Must be set before InitializeComponent and the slider tagging below; Connect
                // later overwrites it with the endpoint's IsRenderEndPoint.
                IsPlaybackEndpoint = isPlayback;
                // When true, SetDefaultEndpoint_Checked ignores the default toggle; the
                // communication toggle is not affected.
                HideCommunicationBox = thisIsTheOnlyEndpoint;
                InitializeComponent();
                this.AlternateColor = 3;

                // The slider is tagged with the playback or capture value of the enum, cast to
                // int, according to the direction passed in.
                _volumeSlider.EndpointSlider = (int)(IsPlaybackEndpoint ? GlobalDefinitions.MasterVolumeMute.endpointslider.Playback : GlobalDefinitions.MasterVolumeMute.endpointslider.Capture);
            }
            catch (Exception ex)
            {
				SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.MixerPage.EndpointSettingsNoSliderHandler.EndpointSettingsNoSliderHandler()", Severity.Error, ex);
            }
        }
        #endregion

        public bool HideCommunicationBox { get; set; }

        /// <summary>
        /// Mouse capture is released before the message is sent, with its raw numeric arguments, to
        /// the native handle of the application's main window obtained through WindowInteropHelper.
        /// </summary>
        public void MoveWindow(Object sender, MouseButtonEventArgs e)
        {
            GlobalDefinitions.ReleaseCapture();
            WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(System.Windows.Application.Current.MainWindow);
            GlobalDefinitions.SendMessage(helper.Handle, 0xA1, 2, 0);
        }

        /// <summary>
        /// Each lambda is stored in a field because Unregister in Disconnect needs the same
        /// delegate instance. Exceptions in the setup are logged, but the CaptureEndpoint step
        /// after the catch still runs and the method returns true in every case.
        /// </summary>
        public override bool Connect(Object objectToConnect)
        {
            try
            {
                // register to recieve messages
                ClientManager.Instance.Mediator.Register(Mediator.Messages.EndpointSetDefault, this._mediatorSetDefaultEndpoint = new Action<object>(param =>
                {
                    this.SetDefaultEndpoint();
                }));

                // Every row receives EndpointSetComm, including the one that raised it, and each
                // resyncs its own toggle.
                ClientManager.Instance.Mediator.Register(Mediator.Messages.EndpointSetComm, this._mediatorSetCommunicationEndpoint = new Action<object>(param =>
                {
                    this.SetCommEndpoint();
                }));

                ClientManager.Instance.Mediator.Register(Mediator.Messages.RefreshMixerEndpoint, this._mediatorRefreshMixerEndPoint = new Action<object>(param =>
                {
                    // check for any runtime changes  
                    this.RefreshMixerEndPoint();
                }));

                // Disconnect reads the same configuration flag to choose which set of messages to
                // unregister.
                if (ClientManager.Instance.Configuration.EnableMixerPageMasterSliders)
                {
                    ClientManager.Instance.Mediator.Register(Mediator.Messages.MasterPlaybackSliderChanged, this._mediatorMasterPlaybackSliderChanged = new Action<object>(param =>
                    {
                        // The payload is cast to MasterVolumeMute; UpdateVolumeFromMaster drops
                        // messages meant for the other direction.
                        this.UpdateVolumeFromMaster((GlobalDefinitions.MasterVolumeMute)param, true);
                    }));

                    ClientManager.Instance.Mediator.Register(Mediator.Messages.MasterCaptureSliderChanged, this._mediatorMasterCaptureSliderChanged = new Action<object>(param =>
                    {
                        this.UpdateVolumeFromMaster((GlobalDefinitions.MasterVolumeMute)param, false);
                    }));

                    ClientManager.Instance.Mediator.Register(Mediator.Messages.MasterPlaybackMuteChanged, this._mediatorMasterPlaybackMuteChanged = new Action<object>(param =>
                    {
                        UpdatePlaybackMuteFromMaster((bool)param);
                    }));

                    ClientManager.Instance.Mediator.Register(Mediator.Messages.MasterCaptureMuteChanged, this._mediatorMasterCaptureMuteChanged = new Action<object>(param =>
                    {
                        UpdateCaptureMuteFromMaster((bool)param);
                    }));
                }
                else
                {
                    // Without master sliders only the capture master mute is followed, and
                    // ChangedCaptureMasterMute applies it to this endpoint whatever its direction.
                    ClientManager.Instance.Mediator.Register(Mediator.Messages.ChangedCaptureMasterMute, this._mediatorChangeCaptureMasterMute = new Action<object>(param =>
                    {
                        ChangedCaptureMasterMute(false, (bool)param);
                    }));
                }

	            // Smaller label font for Japanese (14) and Chinese (15) than the default 18.
	            _endPointLabel.FontSize = GlobalDefinitions.IsJapanese ? 14 : (GlobalDefinitions.IsChinese ? 15 : 18);
                // base.Connect supplies AudioClient, so it must run before AudioClient is read
                // below.
                base.Connect(objectToConnect);

                // The setter subscribes the endpoint events and sets MasterVolumeControl; if
                // AudioClient is not an AudioEndPointClient the as-cast yields null, the setter
                // throws and the catch logs it.
                AudioEndPointItem = this.AudioClient as AudioEndPointClient;
                _volumeSlider.DataContext = this;
                gridSlider.DataContext = AudioEndPointItem;
                _muteSpeaker.DataContext = AudioEndPointItem;
                _muteMic.DataContext = AudioEndPointItem;
                // These elements receive the IsRenderDevice boolean itself as their data context,
                // not the endpoint.
                gridTitle.DataContext = AudioEndPointItem.IsRenderDevice;
                rowdefLeadingText.DataContext = AudioEndPointItem.IsRenderDevice;
                rowdefTrailingText.DataContext = AudioEndPointItem.IsRenderDevice;
                // Seeds the precise volume so the first master-slider step starts from the device
                // value.
                _precisionVolume = AudioEndPointItem.Volume;

                // Configure Label
                _endPointLabel.Text = AudioEndPointItem.EndPointName;
                _endPointLabel.ToolTip = AudioEndPointItem.DisplayName;

#region VoIP & ASR Configuration 
                // In VoIP/ASR demo mode, a USB endpoint whose display name contains the given text
                // is relabelled with a fixed caption.
                if (SmartAudioConfiguration.Instance.VoipAsrDemoMode)
                {
                    if (AudioEndPointItem.IsUsbEndPoint && AudioEndPointItem.DisplayName.Contains("IXVEVO Dock Audio"))
                    {
                        _endPointLabel.Text = "Dock Microphone";
                        _endPointLabel.ToolTip = "Dock Microphone";
                    }
                }
#endregion

                // Configure Comm and multi default
                toggleDefault.DataContext = this;
                toggleComm.DataContext = this;             
				// Replaces the direction passed to the constructor with the endpoint's own render
				// flag.
				IsPlaybackEndpoint = AudioEndPointItem.IsRenderEndPoint;

                // Poll Status
                _buttonContainer.DataContext = AudioEndPointItem;
                // Only ever sets the toggles to true here; a non-default endpoint keeps the false
                // default.
                if (AudioEndPointItem.EndPoint.DefaultEndPoint)
                    SetDefaultAsChecked = true;

                if (AudioEndPointItem.EndPoint.DefaultCommEndPoint)
                    SetCommAsChecked = true;            
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.MixerPage.EndpointSettingsNoSliderHandler.OnInitializeHandler()", Severity.Error, "Failed to initialize handler", ex);
            }

            // Runs even when the setup above failed.
            CaptureEndpoint captureEndpoint = new CaptureEndpoint(AudioEndPointItem);
            _boost = captureEndpoint.MicrophoneBoost;

            return true;
        }

        /// <summary>
        /// Slider cleanup comes first, then the mediator callbacks are removed with the delegate
        /// instances stored in Connect.
        /// </summary>
        public override bool Disconnect()
        {
            _volumeSlider.Disconnect();

            ClientManager.Instance.Mediator.Unregister(Mediator.Messages.EndpointSetDefault, this._mediatorSetDefaultEndpoint);
            ClientManager.Instance.Mediator.Unregister(Mediator.Messages.EndpointSetComm, this._mediatorSetCommunicationEndpoint);
            ClientManager.Instance.Mediator.Unregister(Mediator.Messages.RefreshMixerEndpoint, this._mediatorRefreshMixerEndPoint);
            if (ClientManager.Instance.Configuration.EnableMixerPageMasterSliders)
            {
                ClientManager.Instance.Mediator.Unregister(Mediator.Messages.MasterPlaybackSliderChanged, this._mediatorMasterPlaybackSliderChanged);
                ClientManager.Instance.Mediator.Unregister(Mediator.Messages.MasterCaptureSliderChanged, this._mediatorMasterCaptureSliderChanged);
                ClientManager.Instance.Mediator.Unregister(Mediator.Messages.MasterPlaybackMuteChanged, this._mediatorMasterPlaybackMuteChanged);
                ClientManager.Instance.Mediator.Unregister(Mediator.Messages.MasterCaptureMuteChanged, this._mediatorMasterCaptureMuteChanged);
            }
            else
            {
                ClientManager.Instance.Mediator.Unregister(Mediator.Messages.ChangedCaptureMasterMute, this._mediatorChangeCaptureMasterMute);
            }

            if (_audioEndPointItem != null)
            {
                // Removing a freshly created delegate works because delegate equality compares
                // target and method, so these match the handlers added in the AudioEndPointItem
                // setter.
                _audioEndPointItem.OnVolumeChanged -= new VolumeChangedHandler(_audioEndPointItem_OnVolumeChanged);
                _audioEndPointItem.OnMuted -= new MutedHandler(_audioEndPointItem_OnMuted);
                _audioEndPointItem.OnMasterVolumeControlChanged -= new MasterVolumeControlCahngedHandler(_audioEndPointItem_OnMasterVolumeControlChanged);
            }

            return base.Disconnect();
        }

        /// <summary>
        /// Delegate instances registered in Connect, kept so the same objects can be passed to
        /// Unregister.
        /// </summary>
        private Action<object> _mediatorSetDefaultEndpoint;
        private Action<object> _mediatorSetCommunicationEndpoint;
        private Action<object> _mediatorRefreshMixerEndPoint;
        private Action<object> _mediatorMasterPlaybackSliderChanged;
        private Action<object> _mediatorMasterCaptureSliderChanged;
        private Action<object> _mediatorMasterPlaybackMuteChanged;
        private Action<object> _mediatorMasterCaptureMuteChanged;
        private Action<object> _mediatorChangeCaptureMasterMute;

        #region Public Methods
        /// <summary>
        /// Update the volume, as well as the relative Master volume.
        /// </summary>
        /// <param name="slider"></param>
        /// <param name="isPlayback"></param>
        public void UpdateVolumeFromMaster(GlobalDefinitions.MasterVolumeMute slider, bool isPlayback)
        {
            // Example: _precisionVolume 40, change ratio 0.5, changeLength 3 gives 41.5; with
            // slider.volume 41 the result is capped to 41 and written to Volume. Exceptions are
            // logged with the endpoint's display name.
            try
            {
                // Ignores master messages for the other direction: playback messages on a capture
                // row and the reverse.
                if (isPlayback && !IsPlaybackEndpoint || !isPlayback && IsPlaybackEndpoint)
                    return;

                // When the VelteTo flag for this direction is set, accumulation restarts from the
                // device volume instead of the stored fractional value.
                if (isPlayback && VelteTo._updatePlaybackPosition || !isPlayback && VelteTo._updateCapturePosition)
                {
                    _precisionVolume = AudioEndPointItem.Volume;
                }

                // The per-direction change ratio taken from the slider scales the master step into
                // this endpoint's percent units.
                _precisionVolume = _precisionVolume + ((isPlayback ? _volumeSlider._changeRatioPlayback : _volumeSlider._changeRatioCapture) * slider.changeLength);

                // Clamped to the 0–100 percent range before the master cap is applied.
                if (_precisionVolume < 0)
                {
                    _precisionVolume = 0;
                }
                else if (_precisionVolume > 100)
                {
                    _precisionVolume = 100;
                }

                // An endpoint never ends above the master slider's position.
                if (_precisionVolume > slider.volume)
                    _precisionVolume = slider.volume;

                if (_precisionVolume >= 0 && _precisionVolume <= 100)
                {
                    // The flag brackets the write so the Volume setter does not reset
                    // _precisionVolume.
                    _updatingVolumefromMaster = true;
                    this.Volume = _precisionVolume;
                    _updatingVolumefromMaster = false;
                }

            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.MixerPage.EndpointSettingsNoSliderHandler.UpdatePlaybackVolumeFromMaster", Severity.Error, "Exception error setting volume from master for: " + AudioEndPointItem.DisplayName, ex);
            }
        }

        /// <summary>
        /// Applied only to playback rows; both the device mute and the visible checkbox are set.
        /// </summary>
        public void UpdatePlaybackMuteFromMaster(bool mute)
        {
            if (IsPlaybackEndpoint)
            {
                Mute = mute;
                MuteControl.IsChecked = mute;
            }
        }

        /// <summary>
        /// Applied only to capture rows; both the device mute and the visible checkbox are set.
        /// </summary>
        public void UpdateCaptureMuteFromMaster(bool mute)
        {
            if (!IsPlaybackEndpoint)
            {
                Mute = mute;
                MuteControl.IsChecked = mute;
            }
        }

        /// <summary>
        /// Applies mutestate to this endpoint regardless of its direction and mirrors it in the
        /// checkbox; the isPlayback argument does not affect the result.
        /// </summary>
        private void ChangedCaptureMasterMute(bool isPlayback, bool mutestate)
        {
            Mute = mutestate;
            MuteControl.IsChecked = mutestate;
        }
        
        /// <summary>
        /// Only mute is reconciled: when the checkbox differs from the device mute, the checkbox is
        /// corrected and the master mute update for this direction is broadcast.
        /// </summary>
        private void RefreshMixerEndPoint()
        {
            // DO NOT SET VOLUME slider from Volume
            try
            {
                if (MuteControl.IsChecked != Mute)
                {
                    MuteControl.IsChecked = Mute;
                    ClientManager.Instance.Mediator.NotifyColleagues(IsPlaybackEndpoint ? Mediator.Messages.UpdatePlaybackMasterMute : Mediator.Messages.UpdateCaptureMasterMute);
                }
            }
            catch (Exception ex)
            {
	            SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.MixerPage.EndpointSettingsNoSliderHandler.RefreshMixerEndPoint()", Severity.Error, "Exception error for: " + AudioEndPointItem.DisplayName, ex);
            }
        }

        /// <summary>
        /// Every path that unmutes ends with the endpoint unmuted; nothing here changes the volume.
        /// Errors are logged and swallowed.
        /// </summary>
        public void RestoreDefaults(RestoreDefaultsClient defaults)
        {
            try
            {
                // Callario - Force unmute on default 
                if (AudioEndPointItem.EndPoint.IsCallario || (GlobalDefinitions.IsI2SCodecEnabled && AudioEndPointItem.EndPoint.IsIntel))
                {
                    // A plugged-in endpoint is unmuted only if it is muted, after a 20 ms pause.
                    if (AudioEndPointItem.IsPluggedIN)
                    {
                        if (Mute)
                        {
                            System.Threading.Thread.Sleep(20);
                            Mute = false;
                        }
                    }
                    // audio flinger endpoints are always plugged in
                    // however for slider commands to work we need to unmute
                    else if (_mixerPageClient.ClientManager.Configuration.EnableMixerPageMasterSliders || SharedUiUtilities.IsFlowInstalled)
                    {
                        // An unplugged endpoint in this group is unmuted without the pause when
                        // master sliders are enabled or SharedUiUtilities.IsFlowInstalled is true.
                        Mute = false;
                    }

                    SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.MixerPage.EndpointSettingsNoSliderHandler.RestoreDefaults()", Severity.Information, $"Volume = {this.Volume}% -> {AudioEndPointItem.DisplayName}");
                }
                // All other endpoints - Force unmute on default
                else if (Mute)
                {
                    // The same 20 ms pause precedes the unmute for every other endpoint.
                    System.Threading.Thread.Sleep(20);
                    Mute = false;
                }  
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.MixerPage.EndpointSettingsNoSliderHandler.RestoreDefaults()", Severity.Error, ex);
            }
        }

        #endregion

        /// <summary>
        /// Both controls must have a binding on these properties, because GetBindingExpression
        /// returns null otherwise and the call would throw.
        /// </summary>
        public override void Refresh()
        {
            // Ensure the UI is in sync with the state
            this.MuteControl.GetBindingExpression(ToggleButton.IsCheckedProperty).UpdateTarget();
            _volumeSlider.GetBindingExpression(RangeBase.ValueProperty).UpdateTarget();
        }

        /// <summary>
        /// Runs on the UI thread through _audioEndPointItem_OnMuted. The checkbox is refreshed from
        /// the device, the master mute for this direction is told to update, and the value is
        /// written back.
        /// </summary>
        private void OnMuteChange()
        {
            // use to update view when hotkey is used
            MuteControl.GetBindingExpression(ToggleButton.IsCheckedProperty).UpdateTarget();

            // publish change so that all endpoints reflect this change
            ClientManager.Instance.Mediator.NotifyColleagues(IsPlaybackEndpoint ? Mediator.Messages.UpdatePlaybackMasterMute : Mediator.Messages.UpdateCaptureMasterMute);

            // Writes the value just read from the endpoint back through its setter.
            this.Mute = this.Mute;

            // Propogate when external hotkey is used - Master mute should only be adjusted with default endpoint
            if (ClientManager.Instance.Configuration.EnableMixerPageMasterSliders && this.IsPlaybackEndpoint && this.AudioEndPointItem.EndPoint.DefaultEndPoint)
                ClientManager.Instance.Mediator.NotifyColleagues(Mediator.Messages.SetChangeMasterMute);
        }

        /// <summary>
        /// Volume/DB was changed by hotkey.
        /// </summary>
        private void OnVolumeChange()
        {    
            //USED for volume control and not bound properly. This must be explicitly updated here.
            _volumeSlider.GetBindingExpression(RangeBase.ValueProperty).UpdateTarget();

            // additional controls
            if (_mixerPageClient._clientManager.Configuration.EnableHPLimiterMessage && IsPlaybackEndpoint)
            {
				CxHDAudioAPILib.CxHDAudioAudioDirectorMode mode = AudioEndPointItem.AudioFactory.AudioDirector.AudioDirectorMode; 

                if (CxRenderDeviceType.Headset == AudioEndPointItem.RenderDeviceType || CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_MovieEx != mode && 
                    CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_MusicEx != mode && 
                    AudioEndPointItem.AudioFactory.DeviceIOConfig.HeadphonePresent)
                {
                    if (!HeadPhoneLimiterMgr.Singleton.HeadPhoneLimitCheck(this.Volume))
                    {
                        this.MasterVolumeControl.Volume = HeadPhoneLimiterMgr.Singleton.HeadPhoneLimitThreshold;
                    }                      
                }
            }

            if (_mixerPageClient._clientManager.Configuration.EnableMixerPageMasterSliders)
            {
                UpdateVolumeRegistry(this.Volume);
            }
        }

        /// <summary>
        /// Event used to update MasterVolume and VolumeControl.  This is primarily music
        /// of current endpoint has been switched.
        /// </summary>
        private void _audioEndPointItem_OnMasterVolumeControlChanged(CxHDMasterVolumeControl masterVolumeControl)
        {
            // BeginInvoke queues the change asynchronously on the application dispatcher, because
            // the MasterVolumeControl setter touches UI controls.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                                       new System.Action(() => this.MasterVolumeControl = masterVolumeControl));
        }

        /// <summary>
        /// Muted change by hotkey.
        /// </summary>
        /// <param name="bValue"></param>
        /// <param name="context"></param>
        private void _audioEndPointItem_OnMuted(int bValue, string context)
        {
            // Invoke blocks the caller until OnMuteChange has finished on the UI thread.
            this.Dispatcher.Invoke(new CxHDAudioAPIHandlers.MuteChangeHandler(this.OnMuteChange),
                                System.Windows.Threading.DispatcherPriority.Normal);
        }

        /// <summary>
        /// Volume changed by hotkey.
        /// </summary>
        /// <param name="newValue"></param>
        /// <param name="context"></param>
        private void _audioEndPointItem_OnVolumeChanged(double newValue, string context)
        {
            // Invoke blocks the caller until OnVolumeChange has finished on the UI thread.
            this.Dispatcher.Invoke(new CxHDAudioAPIHandlers.VolumeChangeHandler(this.OnVolumeChange),
                                    System.Windows.Threading.DispatcherPriority.Normal);
        }

        #region Public Properties
        public AudioEndPointClient AudioEndPointItem
        {
            get { return _audioEndPointItem; }
            // Each assignment subscribes the three endpoint events; Disconnect removes them. A
            // null value throws at the first dereference.
            set
            {
                _audioEndPointItem = value;
                MasterVolumeControl = _audioEndPointItem.EndPoint.MasterVolume as CxHDMasterVolumeControl;
                _audioEndPointItem.OnVolumeChanged += new VolumeChangedHandler(_audioEndPointItem_OnVolumeChanged);
                _audioEndPointItem.OnMuted += new MutedHandler(_audioEndPointItem_OnMuted);
                _audioEndPointItem.OnMasterVolumeControlChanged += new MasterVolumeControlCahngedHandler(_audioEndPointItem_OnMasterVolumeControlChanged);
            }
        }

        public int AlternateColor { get; set; }

        /// <summary>
        /// Boolean value indiciating whether the current endpoint is a playback device.
        /// </summary>
        public Boolean IsPlaybackEndpoint { get; set; }

        public CxHDMasterVolumeControl MasterVolumeControl
        {
            get { return _masterVolumeControl; }
            set
            {
                // Resets the slider and mute data contexts to this handler and passes the same
                // object to VolumeControl, which resizes the slider; if the object is not an
                // ICxHDVolumeControl, VolumeControl becomes null and the range stays unchanged.
                _masterVolumeControl = value;
                _volumeSlider.DataContext = this;
                MuteControl.DataContext = this;
                VolumeControl = value as ICxHDVolumeControl;
            }
        }

        /// <summary>
        /// Volume Percent of endpoint.
        /// </summary>
        public Double Volume
        {
            get
            {
                return AudioEndPointItem.Volume;
            }
            // Writes the device volume and, outside a master-slider update, makes the new value
            // the starting point for later master steps.
            set
            {
                AudioEndPointItem.Volume = value;
                if (!_updatingVolumefromMaster)
                {
                    _precisionVolume = value;
                }
            }
        }


        /// <summary>
        /// Gets the mute checkbox controll for the current endpoint.
        /// </summary>
        public CheckBox MuteControl
        {
            get
            {
                // Chosen on every read from IsRenderDevice, so a render endpoint always uses the
                // speaker checkbox and any other endpoint uses the mic checkbox.
                return AudioEndPointItem.IsRenderDevice ? _muteSpeaker : _muteMic;
            }
        }

        /// <summary>
        /// Updates the volume registry if the user changes the volume.
        /// This prevents unwanted audio clicks when the endpoint is restored
        /// to last setting. Some older systems set the registry based
        /// event type.
        /// </summary>
        /// <param name="volume">endpoint volume db</param>
        private void UpdateVolumeRegistry(double volume)
        {
	        // OnVolumeChange passes the current Volume percent here.
	        AudioEndPointItem.UpdateVolumeRegistry(volume);
        }


        /// <summary>
        /// Volume bound in DB.
        /// </summary>
        public double VolumeDb
        {
            get { return _volumeDb; }
            // Caches the value and writes it to the master control; a null master control makes
            // this throw.
            set
            {
                _volumeDb = value;
                _masterVolumeControl.VolumeDb = _volumeDb;
            }
        }

        public Boolean Mute
        {
            get
            {
                return AudioEndPointItem.Mute;
            }
            set
            {
                // Not cached: every read and write goes to the endpoint.
                AudioEndPointItem.Mute = value;
            }
        }

        /// <summary>
        /// VolumeControl object.
        /// </summary>
        public ICxHDVolumeControl VolumeControl
        {
            get
            {
                return _volumeControl;
            }
            set
            {
                // A null control leaves the slider range as it was; a GetRange failure is logged
                // and the new control is kept.
                try
                {
                    _volumeControl = value;
                    if (_volumeControl != null)
                    {
                        double min = 0;
                        double max = 0;

                        _volumeControl.GetRange(out min, out max);
                        _volumeSlider.Minimum = min;
                        _volumeSlider.Maximum = max;
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.MixerPage.EndpointSettingsNoSliderHandler.VolumeControl:set", Severity.Error, ex);
                }
            }
        }

        /// <summary>
        /// Trigger the "Set as Default" event
        /// </summary>
        public bool SetDefaultAsChecked
        {
            get { return (bool)GetValue(SetDefaultAsCheckedProperty); }
            set { SetValue(SetDefaultAsCheckedProperty, value); }
        }

        /// <summary>
        /// Acts only when the communication box is not hidden, the endpoint is plugged in and not
        /// already default. It then sets the device default and broadcasts EndpointSetDefault, so
        /// every row, including this one, resyncs its toggle through SetDefaultEndpoint and the old
        /// default row unchecks.
        /// </summary>
        private void SetDefaultEndpoint_Checked(object sender, RoutedEventArgs e)
        {
            if (!HideCommunicationBox)
            {
                if (this.AudioEndPointItem.IsPluggedIN && !this.AudioEndPointItem.EndPoint.DefaultEndPoint)
                {
                    this.AudioEndPointItem.EndPoint.DefaultEndPoint = true;
                    _mixerPageClient._clientManager.Mediator.NotifyColleagues(Mediator.Messages.EndpointSetDefault, null);
                }
            }
        }

        public void SetDefaultEndpoint()
        {
            // Reads the device state, so the toggle always ends matching the endpoint even if the
            // set request did not take effect.
            this.SetDefaultAsChecked = this.AudioEndPointItem.EndPoint.DefaultEndPoint;
        }

        /// <summary>
        /// Trigger the "Set as comm" event
        /// </summary>
        public bool SetCommAsChecked
        {
            get { return (bool)GetValue(SetCommAsCheckedProperty); }
            set { SetValue(SetCommAsCheckedProperty, value); }
        }

        /// <summary>
        /// Same as the default toggle, but with no HideCommunicationBox check: acts only for a
        /// plugged-in endpoint that is not already the communication default.
        /// </summary>
        private void SetCommEndpoint_Checked(object sender, RoutedEventArgs e)
        {
            if (this.AudioEndPointItem.IsPluggedIN && !this.AudioEndPointItem.EndPoint.DefaultCommEndPoint)
            {
                this.AudioEndPointItem.EndPoint.DefaultCommEndPoint = true;
                _mixerPageClient._clientManager.Mediator.NotifyColleagues(Mediator.Messages.EndpointSetComm, null);
            }
        }

        public void SetCommEndpoint()
        {
            // Each row receiving EndpointSetComm copies its endpoint's current
            // communication-default state into its toggle.
            this.SetCommAsChecked = this.AudioEndPointItem.EndPoint.DefaultCommEndPoint;
        }

        #endregion
    }
}
