/*
 * Builds the mixer's lists of endpoint rows. Each enabled render endpoint except headphones gets
 * an EndpointSettingsI2CHandler in _renderContainer, and each enabled capture endpoint gets one in
 * _captureContainer. Connect stores the MixerPageClient, subscribes to the endpoint enumerator's
 * refresh event, records whether the I2S codec is running, and builds the rows. Every later
 * refresh event clears and rebuilds both lists from scratch. RestoreDefaults unmutes and resets
 * the volume, and the boost on capture rows, but only for the last render row and the last capture
 * row created, because only those are kept in fields.
 */
using System;
using System.Linq;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Audio;
using System.Windows;
using System.Windows.Controls;
using CxHDAudioAPILib;
using SmartAudio.Briveria.Client.MixerPage;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Briveria.Client.MixerPage
{
    public partial class I2CSettingsHandler : Handler
    {
        /// <summary>
        /// Each refresh overwrites these with the row being created, so after the loops they point
        /// at the last row added to each list. RestoreEndpointDefaults works only on these two.
        /// </summary>
        EndpointSettingsI2CHandler _renderHandler;
        EndpointSettingsI2CHandler _captureHandler;
        private Boolean _isI2SCodecEnabled;
        private MixerPageClient _mixerPageClient;

        #region Constructor
        public I2CSettingsHandler()
            : base(@"Playback Settings Handler")
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log(@"SmartAudio.Briveria.Client.MixerPage.I2CSettingsHandler.I2CSettingsHandler()", Severity.Error, ex);
            }
        }
        #endregion

        /// <summary>
        /// Public alias that only runs RefreshEndPoints.
        /// </summary>
        public void _RefreshEndPoints()
        {
            RefreshEndPoints();
        }

        /// <summary>
        /// Refreshes the EndPoints
        /// </summary>
        public void RefreshEndPoints()
        {
            try
            {
                // Clearing first means each refresh replaces every row instead of adding to the
                // old ones.
                _renderContainer.Children.Clear();
                foreach (AudioEndPointClient availRenderItem in _mixerPageClient.MixerSettings.EndPointEnumeratorCore.AvailableRenderEndPoints)
                {
                    AudioEndPointClient item = (AudioEndPointClient)availRenderItem;
                    // Headphone render endpoints are left out of this list.
                    if (item.IsEndPointEnabled && CxRenderDeviceType.SA_RENDER_HEADPHONE != item.RenderDeviceType)
                    {
                        _renderHandler = new EndpointSettingsI2CHandler(_mixerPageClient);
                        _renderHandler.Connect(item);
                        _renderContainer.Children.Add(_renderHandler);
                    }
                }

                _captureContainer.Children.Clear();
                foreach (AudioEndPointClient availCaptureItem in _mixerPageClient.MixerSettings.EndPointEnumeratorCore.AvailableCaptureEndPoints)
                {
                    AudioEndPointClient item = (AudioEndPointClient)availCaptureItem;
                    // Each capture endpoint has its own try, so one that fails to connect is
                    // logged as a warning and the others still get rows. A failure in the render
                    // loop instead skips the rest of the refresh and is logged by the outer catch.
                    try
                    {
                        if (item.IsEndPointEnabled)
                        {
                            _captureHandler = new EndpointSettingsI2CHandler(_mixerPageClient);
                            _captureHandler.Connect(item);
                            _captureContainer.Children.Add(_captureHandler);
                        }
                    }
                    catch (Exception e)
                    {
                        SmartAudioLog.Log(@"SmartAudio.Briveria.Client.MixerPage.I2CSettingsHandler.RefreshEndPoints()", Severity.Warning, @"Failed to initialize handler", e);
                    }
                }

                int cap_num = _captureContainer.Children.Count;
                SmartAudioLog.Log(@"SmartAudio.Briveria.Client.MixerPage.I2CSettingsHandler.RefreshEndPoints()", Severity.Informational, @"Capture endpoint count=" + cap_num);
            }
            catch (Exception cause)
            {
                SmartAudioLog.Log(@"SmartAudio.Briveria.Client.MixerPage.I2CSettingsHandler.RefreshEndPoints()", Severity.Error, @"Failed to initialize handler", cause);
            }
        }

        public override bool Connect(Object objectToConnect)
        {
            try
            {
                // Everything below needs a MixerPageClient. Any exception along the way is logged,
                // and Connect still returns true.
                _mixerPageClient = objectToConnect as MixerPageClient;

                //EndPoints...
                _mixerPageClient.MixerSettings.EndPointEnumeratorCore.OnRefreshEndpoints += this.EndPointEnumerator_OnRefreshEndpoints;

                // The config is stored on the client first because the I2S query on the next line
                // reads it from there.
                _mixerPageClient.HDAudioConfig = _mixerPageClient._audioFactory.DeviceIOConfig;
                _isI2SCodecEnabled = _mixerPageClient.HDAudioConfig.IsI2SCodecRunning();
                SmartAudioLog.Log(@"SmartAudio.Briveria.Client.MixerPage.I2CSettingsHandler.AudioSmart_Checked()", Severity.Informational, @"AudioSmart has been initialized to status: " + (_isI2SCodecEnabled ? "Available" : "Unavailable"));

                RefreshEndPoints();
            }
            catch (Exception cause)
            {
                SmartAudioLog.Log(@"SmartAudio.Briveria.Client.MixerPage.I2CSettingsHandler.Connect()", Severity.Error, @"Failed to initialize handler", cause);
            }

            return true;
        }

        /// <summary>
        /// The device ID and change kind are ignored, so any endpoint change rebuilds both lists.
        /// </summary>
        private void EndPointEnumerator_OnRefreshEndpoints(string pwstrDeviceId, NewEndPointChange newState)
        {
            try
            {
                RefreshEndPoints();
            }
            catch (Exception cause)
            {
                SmartAudioLog.Log(@"SmartAudio.Briveria.Client.MixerPage.I2CSettingsHandler.CaptureEndPointsClient_OnRefreshEndpoints()", Severity.Error, @"Failed to initialize handler", cause);
            }
        }

        public void RestoreDefaults(RestoreDefaultsClient defaults)
        {
            try
            {
                // One configuration switch gates both resets. The render row gets
                // InitialMasterPlaybackPos and the capture row gets InitialMicCapturePos, and both
                // are applied as dB values through VolumeDb.
                if ((_renderHandler != null) && _mixerPageClient.ClientManager.Configuration.RestoreDefaultVolumeOnEndpoints)
                {
                    RestoreEndpointDefaults(true, defaults.InitialMasterPlaybackPos);
                }
                if ((_captureHandler != null) && _mixerPageClient.ClientManager.Configuration.RestoreDefaultVolumeOnEndpoints)
                {
                    RestoreEndpointDefaults(false, defaults.InitialMicCapturePos);
                }                
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log(@"SmartAudio.Briveria.Client.MixerPage.I2CSettingsHandler.RestoreDefaults()", Severity.Error, ex);
            }
        }

        private void RestoreEndpointDefaults(Boolean isRender, Double defaultVal)
        {
            try
            {
                EndpointSettingsI2CHandler device = (isRender) ? _renderHandler : _captureHandler;

                Double initial = defaultVal;
                device.Mute = false;
                try
                {
                    // Only capture rows have a boost object, so only they get the default gain. A
                    // failure here is logged and does not stop the volume reset.
                    if (device._boost != null)
                    {
                        device.MasteVolumeControl.Boost = RestoreDefaultsClient.DefGainSettings;
                        SmartAudioLog.Log(@"SmartAudio.Briveria.Client.MixerPage.EndpointSettingsHandler.RestoreDefaults()", Severity.Informational, @"boost = " + device.MasteVolumeControl.Boost + "Endpoint=" + device.DisplayName);
                    }
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log(@"SmartAudio.Briveria.Client.MixerPage.EndpointSettingsHandler.RestoreDefaults()", Severity.Warning, @"Exception error setting boost -> " + device.DisplayName, e);
                }
                try
                {
                    device.VolumeDb = initial;
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log(@"SmartAudio.Briveria.Client.MixerPage.I2CSettingsHandler.RestoreDefaults()", Severity.Warning, @"Exception error setting default volume -> " + device.DisplayName, e);
                    // If the exact dB value is rejected, it is rounded to the nearest whole dB,
                    // with halves pushed away from zero, and written again. For example, 3.5
                    // becomes Floor(4.0) = 4, -10.3 becomes Ceiling(-10.8) = -10, and -10.5
                    // becomes Ceiling(-11.0) = -11. If this second write also throws, the outer
                    // catch logs it and the rest of the reset is skipped.
                    if (initial > 0)
                        device.VolumeDb = System.Math.Floor(initial + 0.5);
                    else
                        device.VolumeDb = System.Math.Ceiling(initial - 0.5);
                    SmartAudioLog.Log(@"SmartAudio.Briveria.Client.MixerPage.I2CSettingsHandler.RestoreDefaults()", Severity.Warning, device.DisplayName + @" Volume reset from " + initial + @" dB to " + device.VolumeDb + @" dB");
                }
                // Read after the dB write, so vol is the percent level that matches the restored
                // dB value.
                double vol = device.Volume;
                //The next two lines will resync the slider with the volume
                device.Volume = 0;
                device.Volume = vol;
                SmartAudioLog.Log(@"SmartAudio.Briveria.Client.MixerPage.I2CSettingsHandler.RestoreDefaults()", Severity.Informational, @"Default Volume = " + vol + "% -> " + device.DisplayName);
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log(@"SmartAudio.Briveria.Client.MixerPage.I2CSettingsHandler.RestoreDefaults()", Severity.Error, ex);
            }
        }
    }
}
