/*
 * WPF handler for the playback settings panel. After Connect receives a MixerPageClient, it
 * subscribes to endpoint refreshes, sets up the AudioSmart checkbox and fills two containers with
 * at most one endpoint control each. These are the first enabled render endpoint and the first
 * enabled, non-mixer, SSP capture endpoint. Each rebuild tells the mixer page client whether such
 * endpoints were found and notifies mediator colleagues. RestoreDefaults resets AudioSmart Class D
 * and, when configured, the mute, boost and volume of the shown endpoints.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.ZALMETOR.Client;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using CxHDAudioAPILib;
namespace SmartAudio.ZALMETOR.Client.MixerPage
{
    /// <summary>
    /// Interaction logic for I2CSettingsHandler.xaml
    /// </summary>
    public partial class I2CSettingsHandler : SmartAudio.Core.Handler
    {
        /// <summary>
        /// Set by RefreshEndPoints when a render control is shown; RestoreDefaults skips the render
        /// side while this is null.
        /// </summary>
        private EndpointSettingsI2CHandler _renderHandler;

        /// <summary>
        /// Set when a capture control is shown; RestoreDefaults skips the capture side while this
        /// is null.
        /// </summary>
        private EndpointSettingsI2CHandler _captureHandler;

        /// <summary>
        /// Cached from GlobalDefinitions in Connect; together with the configuration flag it gates
        /// AudioSmart in Connect and RestoreDefaults.
        /// </summary>
        private bool _isI2SCodecEnabled;

        /// <summary>
        /// Null until Connect, so members used before it throw NullReferenceException, which their
        /// catch blocks log.
        /// </summary>
        private MixerPageClient _mixerPageClient;
        
        /// <summary>
        /// If InitializeComponent throws, the failure is logged and construction still completes.
        /// </summary>
        public I2CSettingsHandler() : base("Playback Settings Handler")
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                SmartAudioLog.Log(@"SmartAudio.ZALMETOR.Client.MixerPage.I2CSettingsHandler.I2CSettingsHandler()",Severity.Debug,e);
            }
        }
        
        public void _RefreshEndPoints()
        {
            RefreshEndPoints();
        }

        /// <summary>
        /// Both containers are cleared and refilled from the enumerator on each call. A failure
        /// outside the per-capture try aborts the rest of the rebuild and is logged at Debug.
        /// </summary>
        public void RefreshEndPoints()
        {
            try
            {
            // playback
            _renderContainer.Children.Clear();
                // The break limits playback to one control. Example: if three render endpoints
                // exist and only the second and third are enabled, only the second is shown.
                foreach (AudioEndPointClient endPointClient in _mixerPageClient.MixerSettings.EndPointEnumeratorCore.AvailableRenderEndPoints)
                {
                    if (endPointClient.IsEndPointEnabled)
                    {
                        _renderHandler = new EndpointSettingsI2CHandler(_mixerPageClient);
                        _renderHandler.Connect(endPointClient);
                        _renderContainer.Children.Add(_renderHandler);
                        break;
                    }
                }

                int renderCount = _renderContainer.Children.Count;
                // The argument is true exactly when no render control was added.
                _mixerPageClient.ListeningExperienceEndpoints(0 == renderCount);
                // Track number of endpoints
                SmartAudioLog.Log(@"SmartAudio.ZALMETOR.Client.MixerPage.I2CSettingsHandler.RefreshEndPoints()", Severity.Informational, @"Playback endpoint count=" + renderCount);
                _mixerPageClient.ClientManager.Mediator.NotifyColleagues(Mediator.Messages.DeviceListChanged);
                // capture
                bool hasRecordingExperience = false;
                _captureContainer.Children.Clear();
                foreach (AudioEndPointClient endPointClient in _mixerPageClient.MixerSettings.EndPointEnumeratorCore.AvailableCaptureEndPoints)
                {
                    try
                    {
                        // The per-endpoint try logs a failing capture endpoint at Warning and lets
                        // the loop move on to the next one.
                        if (!endPointClient.IsMixerEndPoint && endPointClient.IsEndPointEnabled && endPointClient.IsSspEndPoint)
                        {
                            // Set before the control is built, so it stays true once a matching
                            // endpoint is seen, even if building its control then throws.
                            hasRecordingExperience = true;
                            _captureHandler = new EndpointSettingsI2CHandler(_mixerPageClient);
                            _captureHandler.Connect(endPointClient);
                            _captureContainer.Children.Add(_captureHandler);
                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        SmartAudioLog.Log(@"SmartAudio.ZALMETOR.Client.MixerPage.I2CSettingsHandler.RefreshEndPoints()", Severity.Warning, "Failed to initialize handler", e);
                    }
                }

                int captureCount = _captureContainer.Children.Count;
                // Track number of endpoints
                SmartAudioLog.Log(@"SmartAudio.ZALMETOR.Client.MixerPage.I2CSettingsHandler.RefreshEndPoints()", Severity.Informational, @"Capture endpoint count=" + captureCount);

                // Reported after the capture loop, then colleagues are notified, mirroring the
                // render sequence above.
                _mixerPageClient.RecordingExperienceEndpoints(hasRecordingExperience);
                _mixerPageClient.ClientManager.Mediator.NotifyColleagues(Mediator.Messages.MyRecordingChanged);
            }
            catch (Exception e)
            {
                SmartAudioLog.Log(@"SmartAudio.ZALMETOR.Client.MixerPage.I2CSettingsHandler.RefreshEndPoints()", Severity.Debug, "Failed to initialize handler", e);
            }
        }

        /// <summary>
        /// The as-cast yields null for any other type, the next line then throws, and the exception
        /// is logged. Connect returns true in every case.
        /// </summary>
        public override bool Connect(object objectToConnect)
        {
            try
            {
                _mixerPageClient = objectToConnect as MixerPageClient;
                _mixerPageClient.MixerSettings.EndPointEnumeratorCore.OnRefreshEndpoints += EndPointEnumerator_OnRefreshEndpoints;
                // Must be assigned before the AudioSmartClassD read below and before
                // RestoreDefaults or AudioSmart_Checked use HDAudioConfig.
                _mixerPageClient.HDAudioConfig = _mixerPageClient._audioFactory.DeviceIOConfig;

                _isI2SCodecEnabled = GlobalDefinitions.IsI2SCodecEnabled;
                SmartAudioLog.Log(@"SmartAudio.ZALMETOR.Client.MixerPage.I2CSettingsHandler.AudioSmart_Checked()", Severity.Informational, @"AudioSmart has been initialized to status: " + (_isI2SCodecEnabled ? @"Available" : @"Unavailable"));

                // The checkbox shows only when the I2S codec is enabled and the configuration
                // shows the feature. Hidden still reserves its layout space in WPF.
                if (_isI2SCodecEnabled && _mixerPageClient.ClientManager.Configuration.ShowAudioSmartSpeakerFeature)
                {
                    _AudioSmart.IsChecked = _mixerPageClient.HDAudioConfig.AudioSmartClassD;
                }
                else
                {
                    _AudioSmart.Visibility = Visibility.Hidden;
                }

                // Builds the endpoint controls once now; later rebuilds come from the refresh
                // subscription above.
                RefreshEndPoints();
            }
            catch (Exception e)
            {
                SmartAudioLog.Log(@"SmartAudio.ZALMETOR.Client.MixerPage.I2CSettingsHandler.Connect()", Severity.Debug, @"Failed to initialize handler", e);
            }

            return true;
        }

        /// <summary>
        /// Runs on each enumerator refresh and rebuilds both containers.
        /// </summary>
        private void EndPointEnumerator_OnRefreshEndpoints(string pwstrDeviceId, NewEndPointChange newState)
        {
            try
            {
                RefreshEndPoints();
            }
            catch (Exception e)
            {
                SmartAudioLog.Log(@"SmartAudio.ZALMETOR.Client.MixerPage.I2CSettingsHandler.CaptureEndPointsClient_OnRefreshEndpoints()", Severity.Debug, @"Failed to initialize handler", e);
            }
        }
        /// <summary>
        /// Exceptions anywhere here are logged at Debug and not rethrown.
        /// </summary>
        public void RestoreDefaults(RestoreDefaultsClient defaults)
        {
            try
            {
                if (_isI2SCodecEnabled && _mixerPageClient.ClientManager.Configuration.ShowAudioSmartSpeakerFeature)
                {
                    // Only an exact 1.0 turns AudioSmart on; for example 0.0 or 0.5 turns it off.
                    bool isOn = defaults.DefAudioSmartSetting == 1.0 ? true : false;
                    _mixerPageClient.HDAudioConfig.AudioSmartClassD = isOn;
                    // Reading the value back means the checkbox shows what the hardware accepted;
                    // a mismatch is only logged, not retried.
                    _AudioSmart.IsChecked = _mixerPageClient.HDAudioConfig.AudioSmartClassD;
                    if (_AudioSmart.IsChecked != isOn)
                    {
                        SmartAudioLog.Log(@"SmartAudio.ZALMETOR.Client.MixerPage.I2CSettingsHandler.RestoreDefaults()", Severity.Warning, @"AudioSmart Speaker failed -> new setting=" + isOn);
                    }
                }

                // Render uses InitialMasterPlaybackPos and capture uses InitialMicCapturePos, both
                // only when RestoreDefaultVolumeOnEndpoints is set.
                if (null != _renderHandler && _mixerPageClient.ClientManager.Configuration.RestoreDefaultVolumeOnEndpoints)
                {
                    RestoreEndpointDefaults(true, defaults.InitialMasterPlaybackPos);
                }
                if (null != _captureHandler && _mixerPageClient.ClientManager.Configuration.RestoreDefaultVolumeOnEndpoints)
                {
                    RestoreEndpointDefaults(false, defaults.InitialMicCapturePos);
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log(@"SmartAudio.ZALMETOR.Client.MixerPage.I2CSettingsHandler.RestoreDefaults()", Severity.Debug, e);
            }
        }

        /// <summary>
        /// Unmutes, sets the default boost if the control has a boost element, sets the dB volume,
        /// and then writes the percentage volume again. The boost step has its own try, so a boost
        /// failure does not stop the volume restore.
        /// </summary>
        private void RestoreEndpointDefaults(bool isRender, double defaultVal)
        {
            try
            {
                // isRender true picks the render control and false picks capture; callers check
                // the chosen field for null first.
                EndpointSettingsI2CHandler endpointHandler = isRender ? _renderHandler : _captureHandler;
                double initialMasterPlaybackPos = defaultVal;
                endpointHandler.Mute = false;

                try
                {
                    if (null != endpointHandler._boost)
                    {
                        // Render and capture both get the same shared default,
                        // RestoreDefaultsClient.DefGainSettings.
                        endpointHandler.MasteVolumeControl.Boost = RestoreDefaultsClient.DefGainSettings;
                        SmartAudioLog.Log(@"SmartAudio.ZALMETOR.Client.MixerPage.I2CSettingsHandler.RestoreEndpointDefaults()", SmartAudio.Core.Severity.Informational, @"boost = " + endpointHandler.MasteVolumeControl.Boost + @" Endpoint=" + endpointHandler.AudioEndPointItem.DisplayName);
                    }
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log(@"SmartAudio.ZALMETOR.Client.MixerPage.I2CSettingsHandler.RestoreEndpointDefaults()", Severity.Warning, @"Exception error setting boost -> " + endpointHandler.AudioEndPointItem.DisplayName, e);
                }
                try
                {
                    endpointHandler.VolumeDb = initialMasterPlaybackPos;

                }
                catch (Exception e)
                {
                    SmartAudioLog.Log(@"SmartAudio.ZALMETOR.Client.MixerPage.I2CSettingsHandler.RestoreEndpointDefaults()", Severity.Warning, @"Exception error setting default volume -> " + endpointHandler.AudioEndPointItem.DisplayName, e);
                    // The retry rounds to the nearest whole dB, with halves moving away from zero.
                    // Example: 3.5 gives Floor(4.0) = 4, 3.4 gives 3, -2.5 gives Ceiling(-3.0) =
                    // -3, and 0.0 gives 0. If the retry also throws, the outer catch skips the
                    // percentage step below.
                    if (initialMasterPlaybackPos > 0.0)
                    {
                        endpointHandler.VolumeDb = Math.Floor(initialMasterPlaybackPos + 0.5);
                    }
                    else
                    {
                        endpointHandler.VolumeDb = Math.Ceiling(initialMasterPlaybackPos - 0.5);
                    }
                    SmartAudioLog.Log(@"SmartAudio.ZALMETOR.Client.MixerPage.I2CSettingsHandler.RestoreEndpointDefaults()", Severity.Warning, endpointHandler.AudioEndPointItem.DisplayName + @" Volume reset from " + initialMasterPlaybackPos + @" dB to " + endpointHandler.VolumeDb + " dB");
                }
                // Simulate a volume slider change to set master volume gain ratio (0-100%) to offset value
                double initialPlaybackMasterGain = endpointHandler.Volume;
                endpointHandler.Volume = 0;
                endpointHandler.Volume = initialPlaybackMasterGain;
                SmartAudioLog.Log(@"SmartAudio.ZALMETOR.Client.MixerPage.I2CSettingsHandler.RestoreEndpointDefaults()", SmartAudio.Core.Severity.Informational, @"Default Volume = " + initialPlaybackMasterGain+ @"% -> " + endpointHandler.AudioEndPointItem.DisplayName);
            }
            catch (Exception e)
            {
                SmartAudioLog.Log(@"SmartAudio.ZALMETOR.Client.MixerPage.I2CSettingsHandler.RestoreEndpointDefaults()", Severity.Debug, e);
            }
        }

        /// <summary>
        /// An unset IsChecked counts as off. The write happens at once, and the check is queued at
        /// ApplicationIdle so it runs after pending dispatcher work.
        /// </summary>
        private void AudioSmart_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                bool? requestedState = _AudioSmart.IsChecked;
                bool targetSetting = requestedState.HasValue && requestedState.Value ? true : false;
                _mixerPageClient.HDAudioConfig.AudioSmartClassD = targetSetting;
                
                // Check the setting once idle - and if it didn't work, revert back to starting point
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new Action(() => {
                    if (_mixerPageClient.HDAudioConfig.AudioSmartClassD == targetSetting)
                    {
                        SmartAudioLog.Log(@"SmartAudio.ZALMETOR.Client.MixerPage.I2CSettingsHandler.AudioSmart_Checked()", Severity.Informational, @"AudioSmart success to set to " + (targetSetting ? "ON" : "OFF"));
                    }
                    else
                    {
                        // The checkbox is reset to the value the hardware reports, so the UI does
                        // not show a state that did not take.
                        _AudioSmart.IsChecked = _mixerPageClient.HDAudioConfig.AudioSmartClassD;
                        SmartAudioLog.Log(@"SmartAudio.ZALMETOR.Client.MixerPage.I2CSettingsHandler.AudioSmart_Checked()", Severity.Debug, @"AudioSmart failed to set to " + (targetSetting ? "ON" : "OFF"));
                    }
                }));
            }
            catch (Exception error)
            {
                SmartAudioLog.Log(@"SmartAudio.ZALMETOR.Client.MixerPage.I2CSettingsHandler.AudioSmart_Checked()", Severity.Debug, @"Error turning AudioSmart " + (_AudioSmart.IsChecked == true ? "ON" : "OFF"), error);
            }
        }
    }
}
