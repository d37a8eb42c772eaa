/*
 * Shows a master mute control and volume slider for either the playback or the capture endpoints
 * of the mixer page, chosen once by the constructor's flag. Connect registers three mediator
 * handlers for that kind and sets up the child controls. Disconnect must later unregister the same
 * stored delegates. Volume messages may raise Volume and copy it into VelteTo, and every message
 * path ends in UpdateMasterMute. That method derives the checkbox state from the endpoints' own
 * mute flags, then UpdateLedStatus brings the mute LED and two registry values in line with it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using SmartAudio.Briveria.Core.Resources.Themes.Templates.Controls;
using Microsoft.Win32;
using SmartAudio.Core.WinSDKHelpers;
using SmartAudio.HP.Client.MixerPage;
using Mediator = SmartAudio.Core.Mediator;

namespace SmartAudio.ZALMETOR.Client.MixerPage
{
    // ReSharper disable once RedundantExtendsListEntry
    public partial class MasterEndpointSettingsNoSliderHandler : Handler
    {
        private MixerPageClient _mixerPageClient;
        /// <summary>
        /// Fixed at construction. It selects which endpoint list, which mediator messages, which
        /// LED and which registry values this instance uses.
        /// </summary>
        private bool _isPlaybackEndpoint;

        /// <summary>
        /// The lambdas are stored so Disconnect can pass the very same delegate instances to
        /// Unregister; a newly written lambda would be a different delegate. Only the three fields
        /// for this instance's kind are ever assigned.
        /// </summary>
        private Action<object> _mediatorMasterUpdatePlaybackVolume;
        private Action<object> _mediatorMasterUpdatePlaybackMute;
        private Action<object> _mediatorChangePlaybackMasterMute;
        private Action<object> _mediatorMasterUpdateCaptureVolume;
        private Action<object> _mediatorMasterUpdateCaptureMute;
        private Action<object> _mediatorChangeCaptureMasterMute;

        public int AlternateColor { get; set; }

        public bool IsMasterEnabled
        {
            [ExcludeFromCodeCoverage]
            get
            {
                // Enabled means the enumerator's count for this kind is non-zero. For example, 0
                // capture endpoints on a capture instance gives false.
                if (_isPlaybackEndpoint)
                {
                    return _mixerPageClient.MixerSettings.EndPointEnumeratorCore.RenderEndpointsEnabled != 0;
                }
                return _mixerPageClient.MixerSettings.EndPointEnumeratorCore.CaptureEndpointsEnabled != 0;
            }
        }

        public double Volume
        {
            get { return (double)GetValue(VolumeProperty); }
            set { SetValue(VolumeProperty, value); }
        }

        /// <summary>
        /// Starts at 0.0, so the first volume message with a positive value is always applied by
        /// the greater-than check in the update methods.
        /// </summary>
        public static readonly DependencyProperty VolumeProperty = DependencyProperty.Register("Volume", typeof(double), typeof(MasterEndpointSettingsNoSliderHandler), new PropertyMetadata(0.0));

        private double _minimum;
        public double Minimum
        {
            [ExcludeFromCodeCoverage]
            get { return _minimum; }
            [ExcludeFromCodeCoverage]
            set
            {
                // The new value is pushed into the slider and the field only when it differs, so
                // repeated equal assignments do not touch the slider.
                if (value != _minimum)
                {
                    _volumeSlider.Minimum = value;
                    _minimum = value;
                }
            }
        }

        private double _maximum;
        public double Maximum
        {
            [ExcludeFromCodeCoverage]
            get { return _maximum; }
            [ExcludeFromCodeCoverage]
            set
            {
                if (value != _maximum)
                {
                    _volumeSlider.Maximum = value;
                    _maximum = value;
                }
            }
        }

        // ReSharper disable once InconsistentNaming
        public System.Windows.Controls.CheckBox MuteControl
        {
            // Picks one of two checkboxes by endpoint kind; every mute read and write in this
            // class goes through this property.
            [ExcludeFromCodeCoverage]
            get { return _isPlaybackEndpoint ? _muteSpeaker : _muteMic; }
        }

        [ExcludeFromCodeCoverage]
        public void MoveWindow(object sender, MouseButtonEventArgs e)
        {
            // Releasing mouse capture and then sending a caption-area button-down to the main
            // window makes Windows start its own window drag, as if the title bar had been
            // pressed.
            GlobalDefinitions.ReleaseCapture();
            GlobalDefinitions.SendMessage(new WindowInteropHelper(Application.Current.MainWindow).Handle,
                                          GlobalDefinitions.WM_NCLBUTTONDOWN,
                                          GlobalDefinitions.HTCAPTION,
                                          0);
        }

        /// <summary>
        /// A failure in InitializeComponent is logged rather than thrown, so the object can exist
        /// with its child controls missing. The third parameter is not read here.
        /// </summary>
        public MasterEndpointSettingsNoSliderHandler(MixerPageClient client, bool isPlayback, bool noEndpointsEnabled)
        {
            try
            {
                _mixerPageClient = client;
                _isPlaybackEndpoint = isPlayback;

                InitializeComponent();
                IsEnabled = true;
                AlternateColor = 3;

            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.MixerPage.MasterEndpointSettingsNoSliderHandler.MasterEndpointSettingsNoSliderHandler()", Severity.Error, exception);
            }
        }

        /// <summary>
        /// True is returned even when setup throws and is only logged.
        /// </summary>
        public override bool Connect(object objectToConnect)
        {
            try
            {
                if (_isPlaybackEndpoint)
                {
                    // Register for messages so there is an update when volume is changed
                    ClientManager.Instance.Mediator.Register(Mediator.Messages.MasterPlaybackSettingsUpdate,
                                                             _mediatorMasterUpdatePlaybackVolume = param => UpdatePlaybackMasterVolume((GlobalDefinitions.MasterVolumeMute)param));
                    // Register for messages so there is an update when MUTED is changed
                    ClientManager.Instance.Mediator.Register(Mediator.Messages.MasterPlaybackMuteSettingsUpdate,
                                                             _mediatorMasterUpdatePlaybackMute = param => UpdateMasterMute(param != null && (bool)param));
                    // Register for messages sent from the OSD
                    ClientManager.Instance.Mediator.Register(Mediator.Messages.MixerPageMuteMasterPlayback,
                                                             _mediatorChangePlaybackMasterMute = param => ChangeMasterMute(true, (bool)param));
                }
                else
                {
                    // Register for messages so there is an update when volume is changed
                    ClientManager.Instance.Mediator.Register(Mediator.Messages.MasterCaptureSettingsUpdate,
                                                             _mediatorMasterUpdateCaptureVolume = param => UpdateCaptureMasterVolume((GlobalDefinitions.MasterVolumeMute)param));
                    // Register for messages so there is an update when MUTED is changed
                    ClientManager.Instance.Mediator.Register(Mediator.Messages.MasterCaptureMuteSettingsUpdate,
                                                             _mediatorMasterUpdateCaptureMute = param => UpdateMasterMute(param != null && (bool)param));
                    // Register for messages sent from the OSD
                    ClientManager.Instance.Mediator.Register(Mediator.Messages.MixerPageMuteMasterCapture,
                                                             _mediatorChangeCaptureMasterMute = param => ChangeMasterMute(false, (bool)param));
                }
                // Font size is 14 for Japanese, 15 for Chinese and 18 otherwise, with Japanese
                // checked first.
                _endPointLabel.FontSize = GlobalDefinitions.IsJapanese ? 14 : GlobalDefinitions.IsChinese ? 15 : 18;
                // These two lines set the slider range directly and do not update _minimum or
                // _maximum, so those still read 0 until a different value is assigned through the
                // properties.
                _volumeSlider.Minimum = 0;
                _volumeSlider.Maximum = 100;

                // The slider gets this handler as its data context, so its bindings resolve
                // against properties such as Volume.
                _volumeSlider.DataContext = this;
                // Several elements receive the plain playback flag as their data context, so
                // bindings on them see true for playback and false for capture.
                gridSlider.DataContext = _isPlaybackEndpoint;

                _volumeSlider.EndpointSlider = _isPlaybackEndpoint ? (int)Slider.SliderPlaybackMaster : (int)Slider.SliderCaptureMaster;
                // IsMasterEnabled is evaluated once here as a boxed bool; later changes in the
                // enumerator's counts are not reflected in the label.
                _endPointLabel.DataContext = IsMasterEnabled;
                _muteSpeaker.DataContext = _isPlaybackEndpoint;
                _muteMic.DataContext = _isPlaybackEndpoint;
                gridButtons.DataContext = _isPlaybackEndpoint;
                gridTitle.DataContext = _isPlaybackEndpoint;
                rowdefLeadingText.DataContext = _isPlaybackEndpoint;
                rowdefTrailingText.DataContext = _isPlaybackEndpoint;
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.MixerPage.MasterEndpointSettingsNoSliderHandler.OnInitializeHandler()", Severity.Error, "Failed to initialize handler", exception);
            }
            return true;
        }

        public override bool Disconnect()
        {
            // The slider is disconnected first, then this handler's three mediator registrations
            // are removed, then the base class finishes.
            _volumeSlider.Disconnect();
            if (_isPlaybackEndpoint)
            {
                ClientManager.Instance.Mediator.Unregister(Mediator.Messages.MasterPlaybackSettingsUpdate, _mediatorMasterUpdatePlaybackVolume);
                ClientManager.Instance.Mediator.Unregister(Mediator.Messages.MasterPlaybackMuteSettingsUpdate, _mediatorMasterUpdatePlaybackMute);
                ClientManager.Instance.Mediator.Unregister(Mediator.Messages.MixerPageMuteMasterPlayback, _mediatorChangePlaybackMasterMute);
            }
            else
            {
                ClientManager.Instance.Mediator.Unregister(Mediator.Messages.MasterCaptureSettingsUpdate, _mediatorMasterUpdateCaptureVolume);
                ClientManager.Instance.Mediator.Unregister(Mediator.Messages.MasterCaptureMuteSettingsUpdate, _mediatorMasterUpdateCaptureMute);
                ClientManager.Instance.Mediator.Unregister(Mediator.Messages.MixerPageMuteMasterCapture, _mediatorChangeCaptureMasterMute);
            }
            return base.Disconnect();
        }

        /// <summary>
        /// The volume from the message is applied only for a playback instance and only when it
        /// exceeds the current Volume. For example, a current value of 40 with 60 received becomes
        /// 60, while 30 received leaves 40. The mute state is recomputed in every case.
        /// </summary>
        public void UpdatePlaybackMasterVolume(GlobalDefinitions.MasterVolumeMute masterInit)
        {
            if (_isPlaybackEndpoint && masterInit.volume > Volume)
            {
                Volume = masterInit.volume;
                VelteTo._masterPlaybackVolume = Volume;
            }
            UpdateMasterMute();
        }

        /// <summary>
        /// Mirrors the playback version for capture instances, writing the capture field of
        /// VelteTo.
        /// </summary>
        public void UpdateCaptureMasterVolume(GlobalDefinitions.MasterVolumeMute masterInit)
        {
            if (!_isPlaybackEndpoint && masterInit.volume > Volume)
            {
                Volume = masterInit.volume;
                VelteTo._masterCaptureVolume = Volume;
            }
            UpdateMasterMute();
        }

        /// <summary>
        /// The mute-update messages pass their boolean payload in as forcedUpdate. A true payload
        /// therefore forces the LED to be rewritten, and a null payload counts as false.
        /// </summary>
        public void UpdateMasterMute(bool forcedUpdate = false)
        {
            try
            {
                var allEndpointsMuted = true;
                var enabledEndpointCount = 0;
                // The loop stops at the first unmuted endpoint. With three endpoints where the
                // second is unmuted, the count is 2 and the result is false.
                foreach (var audioEndpoint in _isPlaybackEndpoint ? _mixerPageClient.MixerSettings.EndPointEnumeratorCore.AvailableRenderEndPoints : _mixerPageClient.MixerSettings.EndPointEnumeratorCore.AvailableCaptureEndPoints)
                {
                    var endPointClient = (AudioEndPointClient)audioEndpoint;
                    // The count is only ever compared with zero below, so stopping the loop early
                    // does not matter.
                    enabledEndpointCount++;
                    if (endPointClient.Mute == false)
                    {
                        allEndpointsMuted = false;
                        break;
                    }
                }
                // With no endpoints the loop never runs and allEndpointsMuted would stay true, so
                // the empty list is treated as not muted.
                if (enabledEndpointCount == 0)  // *FIX* Can get to 0 endpoints when going from Uniphier to Virtual - mixer page disposes and then reinitializes 
                {
                    allEndpointsMuted = false;
                }
                MuteControl.IsChecked = allEndpointsMuted;

                UpdateLedStatus(allEndpointsMuted, forcedUpdate);
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("MasterEndpointSettingsNoSliderHandler.UpdateMasterMute", Severity.Error, exception);
            }
        }

        private void UpdateLedStatus(bool ledStatus, bool forced = false)
        {
            try
            {
                // Without forcing, the LED is set only when its reported status differs from the
                // computed mute state.
                if (forced ||   // Always turn on/off LED for virtual audio device being started.
                    ledStatus != ClientManager.Instance.LedUtil.GetLEDStatus(_isPlaybackEndpoint))  // Turn LED on/off only when the status is changed.
                {
                    ClientManager.Instance.LedUtil.SetLEDStatus(_isPlaybackEndpoint, ledStatus);
                }

                // Save values to registry
                RegistryUtils.WriteInt32(RegistryHive.LocalMachine, GlobalDefinitions.AppMixerKey, (_isPlaybackEndpoint ? GlobalDefinitions.GlobalMuteStatusPlaybackRegValue : GlobalDefinitions.GlobalMuteStatusCaptureRegValue), Convert.ToInt32(ledStatus));
                // Both registry values under the machine-wide mixer key get the same value: 1 when
                // all endpoints are muted, 0 otherwise. They are written on every call, even when
                // the LED was left alone.
                RegistryUtils.WriteInt32(RegistryHive.LocalMachine, GlobalDefinitions.AppMixerKey, (_isPlaybackEndpoint ? GlobalDefinitions.GlobalMutePlaybackRegValue : GlobalDefinitions.GlobalMuteCaptureRegValue), Convert.ToInt32(ledStatus));
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.MixerPage.MasterEndpointSettingsNoSliderHandler.UpdateLedStatus()", Severity.Error, exception);
            }
        }

        private void Click_OnMuted(object sender, RoutedEventArgs e)
        {
            // The checkbox state is broadcast first, then recomputed from the endpoint mute flags,
            // which can overwrite what the user just clicked.
            ClientManager.Instance.Mediator.NotifyColleagues(_isPlaybackEndpoint ? Mediator.Messages.MasterPlaybackMute : Mediator.Messages.MasterCaptureMute, MuteControl.IsChecked);
            UpdateMasterMute();
        }

        /// <summary>
        /// Handles the mute requests registered in Connect. Because each instance registers only
        /// for its own kind, the isPlayback check matches there.
        /// </summary>
        private void ChangeMasterMute(bool isPlayback, bool mutestate)
        {
            if (isPlayback == _isPlaybackEndpoint)
            {
                MuteControl.IsChecked = mutestate;
                // The click path is reused with null arguments; Click_OnMuted reads neither sender
                // nor event args.
                Click_OnMuted(null, null);
            }
        }
    }
}
