/*
 * Builds the capture endpoint panel of the mixer tab: one settings control per available capture
 * endpoint, a microphone-boost check box and a peak meter. RefreshEndPoints rebuilds the controls
 * from the enumerator and remembers the first microphone-type endpoint. A 125 ms timer copies that
 * endpoint's PeakValue to the meter through the UI dispatcher. Endpoint change notifications
 * rebuild the list and hide the panel when no target Callario device or no capture device is
 * present. On Windows XP the meter is hidden and XP-specific endpoint controls are used.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Timers;

using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Talledex.Controls;

namespace SmartAudio.Talledex.Client.MixerPage
{
    /// <summary>
    /// Interaction logic for RecorderSettingsHandler.xaml
    /// </summary>
    public partial class RecorderSettingsHandler : SmartAudio.Core.Handler
    {
        /// <summary>
        /// Endpoint controls created by the last RefreshEndPoints, kept so Refresh can reach them.
        /// </summary>
        private List<Handler> _endPoints;       
        private MixerPageClient _mixerPageClient;
        /// <summary>
        /// First microphone-type capture endpoint found by RefreshEndPoints; when it is null the
        /// meter is not updated.
        /// </summary>
        private AudioEndPointClient _microphoneEndPointItem = null;
        /// <summary>
        /// This is a System.Timers.Timer, so Elapsed runs on a thread-pool thread, not the UI
        /// thread.
        /// </summary>
        private Timer _timer;

        public RecorderSettingsHandler() : base("Recorder Settings Handler")             
        {
            // Unlike the setup steps below, a failure here is not caught by the following try.
            InitializeComponent();
            try
            {
                _endPoints = new List<Handler>();
                
                // An interval of 125 ms gives eight meter updates per second; the timer is enabled
                // later only if a peak meter is available.
                _timer = new Timer(125);
                _timer.Elapsed += _timer_Elapsed;              
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("Failed to initialize handler", e);
            }
        }

        /// <summary>
        /// Queues the meter update asynchronously at Render priority rather than touching controls
        /// from the timer thread.
        /// </summary>
        void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, new RefreshPeakValueHandler(OnRefreshPeakValue));
            }

            catch (Exception ex)
            {
                SmartAudioLog.Log("Failed to initialize handler", ex);
            }
        }

        /// <summary>
        /// The Elapsed handler is detached while the meter is written and reattached afterwards, so
        /// ticks arriving in that window post no further update.
        /// </summary>
        void OnRefreshPeakValue()
        {
            try
            {
                _timer.Elapsed -= _timer_Elapsed;

                if (_microphoneEndPointItem != null)
                {
                    _peakMeter.Value = _microphoneEndPointItem.PeakValue;
                }

                _timer.Elapsed += _timer_Elapsed;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("Failed to initialize handler", ex);
            }
        }

        /// <summary>
        /// False only on Windows XP.
        /// </summary>
        public bool IsPeakMeterAvailable
        {
            get
            {
                if (_mixerPageClient.AudioFeatureFactory.AudioFactory.HostOperatingSystem == CxHostOperatingSystemType.H_OS_WINDOWS_XP)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Uses base.AudioClient, as set by Connect, rather than the audioClient argument.
        /// </summary>
        public bool OnInitializeHandler(object sender, AudioClient audioClient)
        {
            try
            {
                _mixerPageClient = base.AudioClient as MixerPageClient;

                RefreshEndPoints();
                // Subscribing after the first build means that later device changes rebuild the
                // list through CaptureEndPointsClient_OnRefreshEndpoints.
                _mixerPageClient.MixerSettings.EndPointEnumerator.OnRefreshEndpointsRouted += new SmartAudio.Core.Interfaces.DeviceChangeHandler(CaptureEndPointsClient_OnRefreshEndpoints);

                _mainContainer.Visibility = Visibility.Visible;

                _microphoneBoost.Style = FindResource("VoiceProcessingCheckBox") as Style;
                _microphoneBoost.DataContext = (this._mixerPageClient.MixerSettings.EndPointEnumerator.MicrophoneBoost);

                if (IsPeakMeterAvailable)
                {
                    _timer.Enabled = true;
                }
                else
                {
                    _peakMeter.Visibility = System.Windows.Visibility.Hidden;
                }

            }
            catch (Exception e)
            {
                SmartAudioLog.Log("Failed to initialize handler", e);
            }

            return true;
        }

        /// <summary>
        /// The list is rebuilt only when a target Callario device is present. The panel is visible
        /// only if such a device exists and the enumerator reports at least one capture device. The
        /// boost check box is rebound and its IsFeatureON notification re-raised so that it shows
        /// the current state.
        /// </summary>
        void CaptureEndPointsClient_OnRefreshEndpoints(string pwstrDeviceId, NewEndPointChange newState)
        {
            try
            {
                bool isCallarioDevicePresent = SmartAudio.Core.AudioDriverAPI.DriverAPI.AreTargetCallarioDevicesPresent;
                if (isCallarioDevicePresent)
                {
                    RefreshEndPoints();
                }
                _mainContainer.Visibility = isCallarioDevicePresent && this._mixerPageClient.MixerSettings.EndPointEnumerator.CaptureDeviceCount > 0 ? Visibility.Visible : Visibility.Hidden;
                
                if (isCallarioDevicePresent)
                {
                    _microphoneBoost.DataContext = (this._mixerPageClient.MixerSettings.EndPointEnumerator.MicrophoneBoost);
                    this._mixerPageClient.MixerSettings.EndPointEnumerator.MicrophoneBoost.FirePropertyChanged("IsFeatureON");
                }
            }

            catch (Exception e)
            {
                SmartAudioLog.Log("Failed to initialize handler", e);
            }
        }


        /// <summary>
        /// Clears the previous controls and microphone choice first, so a rebuild leaves no stale
        /// entries. Each endpoint gets an XP or non-XP settings control with a 20-unit right
        /// margin. Among endpoints of the four microphone capture types, the first in enumeration
        /// order is kept for the peak meter; with a line-in followed by a headset microphone, the
        /// headset microphone is chosen.
        /// </summary>
        public void RefreshEndPoints()
        {
            try
            {
                _microphoneEndPointItem = null;
                _endPointsContainer.Children.Clear();
                _endPoints.Clear();
                EndpointSettingsXPHandler endPointSettingXP;

                EndpointSettingsHandler endPointSetting;
             

                foreach (AudioEndPointClient endpoint in _mixerPageClient.MixerSettings.EndPointEnumerator.AvailableCaptureEndPoints)
                {
                    if (_mixerPageClient.AudioFeatureFactory.AudioFactory.HostOperatingSystem == CxHostOperatingSystemType.H_OS_WINDOWS_XP)
                    {
                        endPointSettingXP = new EndpointSettingsXPHandler();
                        endPointSettingXP.Connect(endpoint);
                        _endPoints.Add(endPointSettingXP);
                        endPointSettingXP.Margin = new Thickness(0, 0, 20, 0);
                        _endPointsContainer.Children.Add(endPointSettingXP);
                    }
                    else
                    {
                        endPointSetting = new EndpointSettingsHandler();
                        endPointSetting.Connect(endpoint);
                        _endPoints.Add(endPointSetting);
                        endPointSetting.Margin = new Thickness(0, 0, 20, 0);
                        _endPointsContainer.Children.Add(endPointSetting);
                    }

                    _microphoneBoost.DataContext = (this._mixerPageClient.MixerSettings.EndPointEnumerator.MicrophoneBoost);

                    // The as-check skips endpoints whose EndPoint is not a CxHDAudioCaptureDevice
                    // before the casts below.
                    if (endpoint.EndPoint as CxHDAudioCaptureDevice != null)
                    {
                        if (((CxHDAudioCaptureDevice)endpoint.EndPoint).CaptureDeviceType == CxCaptureDeviceType.kCaptureDeviceMicrophone ||
                                ((CxHDAudioCaptureDevice)endpoint.EndPoint).CaptureDeviceType == CxCaptureDeviceType.kCaptureDeviceHeadsetMicrophone ||
                                ((CxHDAudioCaptureDevice)endpoint.EndPoint).CaptureDeviceType == CxCaptureDeviceType.kCaptureDeviceRear1Microphone ||
                                ((CxHDAudioCaptureDevice)endpoint.EndPoint).CaptureDeviceType == CxCaptureDeviceType.kCaptureDeviceVoiceMicrophone)
                        {
                            if (_microphoneEndPointItem == null)
                            {
                                _microphoneEndPointItem = endpoint;
                            }
                        }

                    }
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("Failed to initialize handler", e);
            }
        }

        public override bool Connect(object objectToConnect)
        {
            base.Connect(objectToConnect);

            return OnInitializeHandler(this, AudioClient);
        }

        /// <summary>
        /// Rebuilds the controls, then refreshes each new one through whichever of the two handler
        /// types it is.
        /// </summary>
        public override void Refresh()
        {
            RefreshEndPoints();
            
            foreach (Handler item in _endPoints)
            {
                EndpointSettingsXPHandler endPointXp = item as EndpointSettingsXPHandler;
                EndpointSettingsHandler endPointSetting = item as EndpointSettingsHandler;

                if (endPointXp != null)
                {
                    endPointXp.Refresh();
                }

                if (endPointSetting != null)
                {
                    endPointSetting.Refresh();
                }
            }
        }
    }
}
