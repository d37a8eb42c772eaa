/*
 * Builds a settings panel with at most one playback control and one recording control, plus an
 * AudioSmart checkbox. Connect stores the MixerPageClient, subscribes to the endpoint enumerator's
 * refresh event, sets up the checkbox and then calls RefreshEndPoints. RefreshEndPoints rebuilds
 * both containers on every device change and reports to the mixer page and the mediator which
 * endpoints exist. RestoreDefaults resets the handlers that RefreshEndPoints created. Every method
 * depends on Connect having set _mixerPageClient first, and exceptions are logged rather than
 * thrown.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.ZALMETOR.Client.MixerPage;
using System.Windows.Media.Animation;
using CxHDAudioAPILib;
using System.Windows.Threading;
using Mediator = SmartAudio.Core.Mediator;

namespace SmartAudio.HP.Client.MixerPage
{
    /// <summary>
    /// Interaction logic for I2CSettingsHandler.xaml
    /// </summary>
    public partial class I2CSettingsHandler : Handler
    {
        /// <summary>
        /// Set each time a refresh adds a playback control; a later refresh that finds no enabled
        /// render endpoint leaves the previous value in place.
        /// </summary>
        private EndpointSettingsI2CHandler _renderHandler;
        private EndpointSettingsI2CHandler _captureHandler;
        /// <summary>
        /// Copied once from GlobalDefinitions in Connect; it decides whether the AudioSmart
        /// checkbox is used, both at connect time and in RestoreDefaults.
        /// </summary>
        private bool _isI2SCodecEnabled;
        
        /// <summary>
        /// Null until Connect runs, so a refresh or restore before then throws inside its try block
        /// and is only logged.
        /// </summary>
        private MixerPageClient _mixerPageClient;

        /// <summary>
        /// A failure in InitializeComponent is logged and not rethrown, so the object can exist
        /// without its XAML elements.
        /// </summary>
        public I2CSettingsHandler()
            : base("Playback Settings Handler")
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.I2CSettingsHandler.I2CSettingsHandler()", Severity.Error, e);
            }
            
        }

        public void _RefreshEndPoints()
        {
            this.RefreshEndPoints();
        }

        /// <summary>
        /// Rebuilds both containers from the enumerator's current endpoint lists, then tells the
        /// mixer page and the mediator whether playback and recording endpoints are available.
        /// </summary>
        public void RefreshEndPoints()
        {
            try
            {
                // Clearing first makes each call a full rebuild, so controls for endpoints that
                // have been removed disappear.
                _renderContainer.Children.Clear();
                foreach (var obj in (_mixerPageClient.MixerSettings.EndPointEnumeratorCore).AvailableRenderEndPoints)
                {
                    var item = (AudioEndPointClient)obj;
                    if (item.IsEndPointEnabled)
                    {
                        // Add Playback control element
                        _renderHandler = new EndpointSettingsI2CHandler(_mixerPageClient);
                        _renderHandler.Connect(item);
                        _renderContainer.Children.Add(_renderHandler);

                        // Only the first enabled render endpoint gets a control, so the render
                        // container ends up with either zero or one child.
                        break;
                    }
                }

                int renderSessions = _renderContainer.Children.Count;

                // Receives true only when no playback control was added.
                _mixerPageClient.ListeningExperienceEndpoints(renderSessions == 0);

                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.I2CSettingsHandler.RefreshEndPoints()",
                    Severity.Normal, "Playback endpoint count=" + renderSessions);

                // Colleagues are notified only after the render container has been rebuilt, so
                // they see the new playback state.
                _mixerPageClient.ClientManager.Mediator.NotifyColleagues(Mediator.Messages.EndpointsAvailable);

                bool recordingEndpointsAvailable = false;

                _captureContainer.Children.Clear();
                foreach (var obj in _mixerPageClient.MixerSettings.EndPointEnumeratorCore.AvailableCaptureEndPoints)
                {
                    var item = (AudioEndPointClient) obj;

                    // Each endpoint has its own try block, so a failure is logged and the loop
                    // moves on to the next endpoint.
                    try
                    {
                        if (!item.IsMixerEndPoint && item.IsEndPointEnabled && item.IsSspEndPoint)
                        {
                            // The flag is set before Connect runs, so it stays true even if
                            // Connect throws and no control is added. In that case the logged
                            // count can be 0 while recording is still reported as available.
                            recordingEndpointsAvailable = true;

                            // Add Capture control element
                            _captureHandler = new EndpointSettingsI2CHandler(_mixerPageClient);
                            _captureHandler.Connect(item);
                            _captureContainer.Children.Add(_captureHandler);

                            break;
                        }
                    }
                    catch (Exception e1)
                    {
                        SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.I2CSettingsHandler.RefreshEndPoints()",
                            Severity.Warning, "Failed to initialize handler", e1);
                    }
                }

                int captureSessions = _captureContainer.Children.Count;

                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.I2CSettingsHandler.RefreshEndPoints()",
                    Severity.Normal, "Capture endpoint count=" + captureSessions);

                // The availability flag, not the container count, is what the mixer page receives.
                _mixerPageClient.RecordingExperienceEndpoints(recordingEndpointsAvailable);

                _mixerPageClient.ClientManager.Mediator.NotifyColleagues(Mediator.Messages.RecordingEndpointsAvailable);
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.I2CSettingsHandler.RefreshEndPoints()",
                    Severity.Error, "Failed to initialize handler", e);
            }
        }

        /// <summary>
        /// A non-MixerPageClient argument becomes null through the as cast, so the next line throws
        /// and the exception is logged. The method returns true on every path.
        /// </summary>
        public override bool Connect(object objectToConnect)
        {
            try
            {
                _mixerPageClient = objectToConnect as MixerPageClient;

                // Setup for when new device is added/removed
                _mixerPageClient.MixerSettings.EndPointEnumeratorCore.OnRefreshEndpoints += EndPointEnumerator_OnRefreshEndpoints;

                // HDAudioConfig must be set before the checkbox reads AudioSmartClassD and before
                // handlers are built.
                _mixerPageClient.HDAudioConfig = _mixerPageClient._audioFactory.DeviceIOConfig;

                _isI2SCodecEnabled = GlobalDefinitions.IsI2SCodecEnabled;

                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.I2CSettingsHandler.AudioSmart_Checked()",
                        Severity.Normal, "AudioSmart has been initialized to status: " + 
                        (_isI2SCodecEnabled ? "Available" : "Unavailable" ));

                // The checkbox reflects the stored setting only when the I2S codec is enabled and
                // the configuration shows the feature.
                if (_isI2SCodecEnabled && _mixerPageClient.ClientManager.Configuration.ShowAudioSmartSpeakerFeature)
                {
                    _AudioSmart.IsChecked = _mixerPageClient.HDAudioConfig.AudioSmartClassD;
                }
                else
                {
                    // Hidden keeps the checkbox's layout space, whereas Collapsed would remove it.
                    _AudioSmart.Visibility = System.Windows.Visibility.Hidden;
                }

                // The refresh runs last, after the client and config are ready.
                RefreshEndPoints();
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.I2CSettingsHandler.Connect()",
                    Severity.Error, "Failed to initialize handler", e);
            }

            return true;
        }

        /// <summary>
        /// The device id and change kind are ignored; any add or remove triggers a full rebuild.
        /// </summary>
        void EndPointEnumerator_OnRefreshEndpoints(string pwstrDeviceId, NewEndPointChange newState)
        {
            try
            {
                RefreshEndPoints();
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.I2CSettingsHandler.CaptureEndPointsClient_OnRefreshEndpoints()",
                    Severity.Error, "Failed to initialize handler", e);
            }
        }

        /// <summary>
        /// Restores AudioSmart under the same condition Connect used to show the checkbox. Volumes
        /// are reset only for handlers that exist and only when the configuration allows it.
        /// </summary>
        public void RestoreDefaults(RestoreDefaultsClient defaults)
        {
            try
            {
                // Audiosmart 
                if (_isI2SCodecEnabled && _mixerPageClient.ClientManager.Configuration.ShowAudioSmartSpeakerFeature)
                {
                    // An exact comparison: 1.0 means on, while any other value, such as 0.0 or
                    // 0.5, means off.
                    bool targetValue = (defaults.DefAudioSmartSetting == 1.0);
                    _mixerPageClient.HDAudioConfig.AudioSmartClassD = targetValue;

                    // Refresh the UI of AudioSmart in case the value is not so.
                    _AudioSmart.IsChecked = _mixerPageClient.HDAudioConfig.AudioSmartClassD;
                    // Log if the value is unexpected
                    if (_AudioSmart.IsChecked != targetValue)
                        SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.I2CSettingsHandler.RestoreDefaults()",
                           Severity.Warning, "AudioSmart Speaker failed -> new setting=" + (targetValue).ToString());
                }

                // Playback
                if (this._renderHandler != null && _mixerPageClient.ClientManager.Configuration.RestoreDefaultVolumeOnEndpoints)
                {
                    // Playback uses the master playback position as its default, and capture uses
                    // the mic capture position.
                    RestoreEndpointDefaults(true, defaults.InitialMasterPlaybackPos);
                }

                //Capture
                if (this._captureHandler != null && _mixerPageClient.ClientManager.Configuration.RestoreDefaultVolumeOnEndpoints)
                {
                    RestoreEndpointDefaults(false, defaults.InitialMicCapturePos);
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.I2CSettingsHandler.RestoreDefaults()",
                    Severity.Error, e);
            }
        }

        /// <summary>
        /// Assumes the selected handler is non-null, which RestoreDefaults checks before calling.
        /// The steps run in order: unmute, reset boost, set dB volume, then refresh the percent
        /// volume.
        /// </summary>
        void RestoreEndpointDefaults(bool isRender, double defaultVal)
        {
            try
            {
                EndpointSettingsI2CHandler handler = (isRender) ? this._renderHandler : this._captureHandler;
                double defValue = defaultVal;

                handler.Mute = false;

                //Set the boost to 0dB which is default
                try
                {
                    // Boost is reset only on handlers that have a boost control; a failure here is
                    // logged and the volume is still restored.
                    if (handler._boost != null)
                    {
                        handler.MasteVolumeControl.Boost =
                            (float)RestoreDefaultsClient.DefGainSettings;
                        SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.I2CSettingsHandler.RestoreEndpointDefaults()",
                            Severity.Normal, "boost = " + handler.MasteVolumeControl.Boost + " Endpoint=" + handler.AudioEndPointItem.DisplayName);
                    }
                }
                catch (Exception e)
                {
                    // Log the full exception trace.
                    SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.I2CSettingsHandler.RestoreEndpointDefaults()",
                        Severity.Warning, "Exception error setting boost -> " + handler.AudioEndPointItem.DisplayName, e);
                }

                // Set Default volume. Sometimes code may loss precision, use another
                // trick to restore default
                try
                {
                    // First tries the exact default dB value.
                    handler.VolumeDb = defValue;
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.I2CSettingsHandler.RestoreEndpointDefaults()",
                        Severity.Warning, "Exception error setting default volume -> " + handler.AudioEndPointItem.DisplayName, e);
                    // The fallback rounds half away from zero: 7.4 gives Floor(7.9) = 7, and -12.5
                    // gives Ceiling(-13.0) = -13. If this also throws, the outer catch logs it and
                    // the percent refresh below is skipped.
                    handler.VolumeDb = (defValue > 0.0) ? Math.Floor(defValue + 0.5) : Math.Ceiling(defValue - 0.5);
                    SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.I2CSettingsHandler.RestoreEndpointDefaults()",
                        Severity.Warning, handler.AudioEndPointItem.DisplayName + " Volume reset from " + defValue + " dB to " + handler.VolumeDb + " dB");
                }

                // Reads back the percent volume that the dB assignment produced.
                double defaultVolume = handler.Volume;

                // Work around for refreshing the volume UI.
                handler.Volume = 0.0;
                // Setting 0 and then the real value forces a change notification even when the
                // value did not change, so the UI redraws.
                handler.Volume = defaultVolume;

                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.I2CSettingsHandler.RestoreEndpointDefaults()",
                    Severity.Normal, "Default Volume = " + defaultVolume + "% -> " + handler.AudioEndPointItem.DisplayName);
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.I2CSettingsHandler.RestoreEndpointDefaults()",
                    Severity.Error, e);
            }
        }

        /// <summary>
        /// IsChecked is a nullable bool, so only true counts as on. Both null and false turn
        /// AudioSmart off.
        /// </summary>
        private void AudioSmart_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                var targetSetting = (_AudioSmart.IsChecked == true);

                _mixerPageClient.HDAudioConfig.AudioSmartClassD = targetSetting;

                // Trigger an action when CXD persisted resolved.
                Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.ApplicationIdle,
                    new System.Action(() =>
                    {
                        // The read-back runs at ApplicationIdle, after pending dispatcher work, so
                        // it sees the value the config resolved to rather than the value just
                        // requested.
                        bool resolvedSetting = _mixerPageClient.HDAudioConfig.AudioSmartClassD;
                        
                        if (targetSetting == resolvedSetting)
                        {
                            SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.I2CSettingsHandler.AudioSmart_Checked()",
                                Severity.Normal, "AudioSmart success to set to " + (targetSetting ? "ON" : "OFF"));
                            return;
                        }
                        // On a mismatch, the checkbox is set back to the actual config value so
                        // the UI does not show a state that was not applied.
                        _AudioSmart.IsChecked = _mixerPageClient.HDAudioConfig.AudioSmartClassD;
                        SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.I2CSettingsHandler.AudioSmart_Checked()",
                            Severity.Error, "AudioSmart failed to set to " + (targetSetting ? "ON" : "OFF"));
                    })
                    );
            }
            catch (Exception ex)
            {
                // The log reports the state the checkbox was showing when the call failed.
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.I2CSettingsHandler.AudioSmart_Checked()",
                    Severity.Error, "Error turning AudioSmart " + ((_AudioSmart.IsChecked == true) ? "ON" : "OFF"), ex);
            }
        }
    }
}
