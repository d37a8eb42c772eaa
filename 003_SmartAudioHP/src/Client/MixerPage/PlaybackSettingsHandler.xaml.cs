/*
 * Builds the playback part of the mixer page. It fills a container with one settings handler for
 * each enabled render endpoint, plus an optional master handler, and rebuilds that list whenever
 * the endpoint enumerator reports a device change. Connect must run first, because it stores the
 * MixerPageClient that every other method reads. When the configuration allows, two registry
 * monitors watch the hardware and global playback mute values and turn their changes into
 * SetPlaybackMute broadcasts over the mediator. The hardware mute path uses two auto-reset events
 * to wait for the mediator's default-endpoint mute notification, so mute states are read only
 * after that notification arrives or a timeout passes.
 */
using CxHDAudioAPILib;
using Microsoft.Win32;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.WinSDKHelpers;
using SmartAudio.ZALMETOR.Client.MixerPage;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Mediator = SmartAudio.Core.Mediator;

namespace SmartAudio.HP.Client.MixerPage
{
    /// <summary>
    /// Interaction logic for PlaybackSettingsHandler.xaml
    /// </summary>
    public partial class PlaybackSettingsHandler : Handler
    {
        /// <summary>
        /// Both monitors stay null unless the configuration asks to watch the hardware playback
        /// mute button.
        /// </summary>
        RegistryMonitor<int> _playbackMonitor;
        RegistryMonitor<int> _globalMuteMonitor;
        MixerPageClient _mixerPageClient;
        /// <summary>
        /// Signalled once the default endpoint's mute change has been reported after a registry
        /// change; the hardware mute thread waits up to two seconds for it.
        /// </summary>
        AutoResetEvent _defaltPlaybackMuteEvent = new AutoResetEvent(false);
        /// <summary>
        /// Set by the hardware mute thread to mark a pending registry change; as an auto-reset
        /// event it stays set until one waiter consumes it.
        /// </summary>
        AutoResetEvent _onPlaybackMuteKeyChanged = new AutoResetEvent(false);
        public PlaybackSettingsHandler()
            : base("Playback Settings Handler")
        {
            try
            {
                InitializeComponent();

                if (ClientManager.Instance.Configuration.MonitorHardwarePlaybackMuteButton)
                {
                    _playbackMonitor = new RegistryMonitor<int>(RegistryHive.LocalMachine, GlobalDefinitions.AppMicTrayKey, GlobalDefinitions.MutePlaybackRegValue, 0);
                    _playbackMonitor.RegistryKeyChangedEvent += OnPlaybackMuteRegistryKeyChanged;
                    _playbackMonitor.Start();
                    _globalMuteMonitor = new RegistryMonitor<int>(RegistryHive.LocalMachine, GlobalDefinitions.AppMixerKey, GlobalDefinitions.GlobalMutePlaybackRegValue, 0);
                    _globalMuteMonitor.RegistryKeyChangedEvent += OnGlobalMuteRegistryKeyChanged;
                    _globalMuteMonitor.Start();
                }

                // This is registered whatever the monitor setting is, so every default-mute
                // notification starts the handshake thread in OnDefaultPlaybakcMuteChange.
                ClientManager.Instance.Mediator.Register(Mediator.Messages.DefaultPlaybakcMuteChange, (param) =>
                {
                    OnDefaultPlaybakcMuteChange();
                });
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.PlaybackSettingsHandler.PlaybackSettingsHandler()", Severity.Error, ex);
            }
        }
        public override void Refresh()
        {
            RefreshEndPoints();
        }
        public void RefreshEndPoints()
        {
            try
            {
                // Each old child handler is disconnected before the container is cleared, so none
                // stays connected after it leaves the page.
                if (_endPointsContainer.Children.Count != 0)
                {
                    foreach (Handler endPointHandler in _endPointsContainer.Children)
                        endPointHandler.Disconnect();
                }

                _endPointsContainer.Children.Clear();

                if (ClientManager.Instance.Configuration.EnableMixerPageMasterSliders)
                {
                    try
                    {
                        // The last argument is true only when the enumerator reports zero enabled
                        // render endpoints.
                        var masterEndpointSettingsHandler = new MasterEndpointSettingsNoSliderHandler(_mixerPageClient, true, (_mixerPageClient.MixerSettings.EndPointEnumeratorCore.RenderEndpointsEnabled == 0));
                        masterEndpointSettingsHandler.Connect(null);
                        _endPointsContainer.Children.Add(masterEndpointSettingsHandler);
                        SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.PlaybackSettingsHandler.RefreshEndPoints()", Severity.Info, "Playback master slider was initialized");
                    }
                    catch (Exception ex)
                    {
                        SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.PlaybackSettingsHandler.RefreshEndPoints()", Severity.Error, "Failed to initialize playback master slider", ex);
                    }
                }

                // These hold a running maximum of enabled endpoint volumes and a flag that turns
                // false at the first unmuted endpoint. With volumes 40, 75 and 60 the maximum is
                // 75. With no enabled endpoints they stay 0 and true.
                double playbaclVolumeMax = 0;
                bool allPlaybackMuted = true;
                foreach (IAudioEndPoint endPoint in _mixerPageClient.MixerSettings.EndPointEnumeratorCore.AvailableRenderEndPoints)
                {
                    var endPointClient = ((AudioEndPointClient)endPoint);
                    try
                    {
                        // The flag passed here is true when fewer than two render endpoints are
                        // enabled. The handler is connected before the enabled check, but only
                        // enabled endpoints are added to the page.
                        EndpointSettingsNoSliderHandler endPointSettingHandler = new EndpointSettingsNoSliderHandler(_mixerPageClient, true, (_mixerPageClient.MixerSettings.EndPointEnumeratorCore.RenderEndpointsEnabled < 2));
                        endPointSettingHandler.Connect(endPointClient);
                        if (endPointClient.IsEndPointEnabled)
                        {
                            _endPointsContainer.Children.Add(endPointSettingHandler);
                            SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.PlaybackSettingsHandler.RefreshEndPoints()", Severity.Verbose, "Playback endpoint added to endpoint enumeration -> " + endPointSettingHandler.AudioEndPointItem.DisplayName);
                            // While the stream-mode global mute flag is set, every enabled
                            // endpoint is muted during the rebuild; the flag is cleared after the
                            // loop only when master sliders are enabled.
                            if (GlobalDefinitions.StreamModeGlobalMuteStatusPlayback == true)
                            {
                                endPointClient.Mute = true;
                            }
                            // An unplugged endpoint stays listed, but its handler is disabled.
                            if (!endPointClient.IsPluggedIN)
                                endPointSettingHandler.IsEnabled = false;
                            playbaclVolumeMax = endPointClient.Volume > playbaclVolumeMax ? endPointClient.Volume : playbaclVolumeMax;
                            // Mute is read after the forced mute above, so forced endpoints count
                            // as muted.
                            if (!endPointClient.Mute)
                                allPlaybackMuted = false;
                        }
                        else
                        {
                            SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.PlaybackSettingsHandler.RefreshEndPoints()", Severity.Verbose, "Disabled playback endpoint rejected from endpoint enumeration -> " + endPointSettingHandler.AudioEndPointItem.DisplayName);
                        }
                    }
                    catch (Exception ex)
                    {
                        SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.PlaybackSettingsHandler.RefreshEndPoints()", Severity.Error, "Failed to initialize endpoint", ex);
                    }
                }
                if (_mixerPageClient.ClientManager.Configuration.EnableMixerPageMasterSliders)
                {
                    GlobalDefinitions.StreamModeGlobalMuteStatusPlayback = false;
                    // The collected maximum volume and all-muted flag are sent to mediator
                    // listeners for the master slider, with isInitialized set to false.
                    GlobalDefinitions.MasterVolumeMute masterSliderVolumeMute = new GlobalDefinitions.MasterVolumeMute()
                    {
                        volume = playbaclVolumeMax,
                        allEndpointsMuted = allPlaybackMuted,
                        isInitialized = false
                    };
                    _mixerPageClient.ClientManager.Mediator.NotifyColleagues(Mediator.Messages.SendMasterSliderVolumeMute, masterSliderVolumeMute);
                }
                // The count includes the master handler, so this passes true only when neither the
                // master handler nor any enabled endpoint was added.
                _mixerPageClient.ListeningExperienceEndpoints(_endPointsContainer.Children.Count == 0);
                _mixerPageClient.ClientManager.Mediator.NotifyColleagues(Mediator.Messages.OnEndPointsDisplayUpdate);
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.PlaybackSettingsHandler.RefreshEndPoints()", Severity.Error, "Failed to initialize handler", ex);
            }
        }
        public override bool Connect(object objectToConnect)
        {
            try
            {
                // The cast result is used directly. Subscribing before the first refresh means
                // every later device change rebuilds the list.
                _mixerPageClient = objectToConnect as MixerPageClient;
                _mixerPageClient.MixerSettings.EndPointEnumeratorCore.OnRefreshEndpoints += new DeviceChangeHandler(EndPointEnumerator_OnRefreshEndpoints);
                RefreshEndPoints();
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.Connect()", Severity.Error, "Failed to initialize handler", ex);
            }

            // Returns true whether or not the setup above succeeded.
            return true;
        }
        /// <summary>
        /// The device id and change kind are ignored; any change rebuilds the whole list.
        /// </summary>
        private void EndPointEnumerator_OnRefreshEndpoints(string pwstrDeviceId, NewEndPointChange newState)
        {
            try
            {
                RefreshEndPoints();
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.PlaybackSettingsHandler.CaptureEndPointsClient_OnRefreshEndpoints()", Severity.Error, "Failed to initialize handler", ex);
            }
        }
        private void OnPlaybackMuteRegistryKeyChanged(object sender, EventArgs e)
        {
            try
            {
                // The work runs on a new background thread, so the waits below do not block the
                // monitor's caller, and the thread does not keep the process alive.
                new Thread(() =>
                {
                    Thread.CurrentThread.IsBackground = true;
                    // Without audio factory events no default-mute notification is expected, so
                    // the event is set in advance and the wait below returns at once.
                    if (!_mixerPageClient._audioFactory.EnableEvents)
                    {
                        _defaltPlaybackMuteEvent.Set();
                    }
                    // Marks a pending registry change for OnDefaultPlaybakcMuteChange, which then
                    // releases the wait below.
                    _onPlaybackMuteKeyChanged.Set();
                    // Waits up to 2000 ms for the default endpoint's mute change. The result is
                    // only logged; the mute states are read either way.
                    bool defaltPlaybackMuteEventSingal = _defaltPlaybackMuteEvent.WaitOne(2000);
                    // The endpoint states are read and the broadcast is sent on the UI dispatcher.
                    Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Action)(delegate ()
                    {
                        bool otherAllEndpointMuted = true;
                        bool defaultEndpointMute = false;
                        // An odd registry value means mute: a valueAfter of 3 gives true, and 4
                        // gives false.
                        bool mute = ((RegistryMonitor<int>.RegistryValueEventArgs)e).valueAfter % 2 == 1;
                        foreach (IAudioEndPoint endpoint in _mixerPageClient.MixerSettings.EndPointEnumeratorCore.AvailableRenderEndPoints)
                        {
                            AudioEndPointClient client = ((AudioEndPointClient)endpoint);
                            if (client.EndPoint.DefaultEndPoint)
                            {
                                defaultEndpointMute = client.Mute;
                            }
                            else if (!client.Mute)
                            {
                                otherAllEndpointMuted = false;
                            }
                        }
                        // If every non-default endpoint is muted, or there are none, the default
                        // endpoint's current mute overrides the registry parity. For example, with
                        // the other endpoints muted and the default one unmuted, an odd value
                        // still sends false.
                        if (otherAllEndpointMuted)
                        {
                            mute = defaultEndpointMute;
                        }
                        _mixerPageClient.ClientManager.Mediator.NotifyColleagues(Mediator.Messages.SetPlaybackMute, mute);
                        SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.PlaybackSettingsHandler.OnPlaybackMuteRegistryKeyChanged", Severity.Info, "Hardware playback mute button was pushed by user -> mute=" + mute.ToString() + ", defaultEndpointMute = " + defaultEndpointMute.ToString() + ", otherAllEndpointMuted = " + otherAllEndpointMuted.ToString() + ", defaltPlaybackMuteEventSingal = " + defaltPlaybackMuteEventSingal.ToString());
                    }));
                }).Start();
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.PlaybackSettingsHandler.OnPlaybackMuteRegistryKeyChanged", Severity.Error, ex);
            }
        }
        private void OnDefaultPlaybakcMuteChange()
        {
            new Thread(() =>
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.PlaybackSettingsHandler.OnDefaultPlaybakcMuteChange()", Severity.Info, "Get Default Endpoint Mute Changed");
                // Waits up to 500 ms for a pending hardware mute change; if none comes, this
                // notification signals nothing. An event already set by an earlier registry change
                // is consumed at once.
                if (_onPlaybackMuteKeyChanged.WaitOne(500))
                {
                    _defaltPlaybackMuteEvent.Set();
                }
            }).Start();
        }
        private void OnGlobalMuteRegistryKeyChanged(object sender, EventArgs e)
        {
            try
            {
                int globalMuteStatus = 0;
                // The return value tells whether the stored global mute status could be read; a
                // status that is not zero counts as muted.
                bool enabledGlobalMute = RegistryUtils.ReadInt32(RegistryHive.LocalMachine, GlobalDefinitions.AppMixerKey, GlobalDefinitions.GlobalMuteStatusPlaybackRegValue, ref globalMuteStatus);
                bool mute = ((RegistryMonitor<int>.RegistryValueEventArgs)e).valueAfter % 2 == 1;
                // Broadcasts only when the status was read and differs from the new parity. For
                // example, a valueAfter of 1 with status 0 sends mute true, while status 1 sends
                // nothing.
                if (enabledGlobalMute && mute != Convert.ToBoolean(globalMuteStatus))
                {
                    _mixerPageClient.ClientManager.Mediator.NotifyColleagues(Mediator.Messages.SetPlaybackMute, mute);
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.PlaybackSettingsHandler.OnGlobalMuteRegistryKeyChanged", Severity.Error, ex);

            }
        }
    }
}
