/*
 * Builds and maintains the list of recording endpoints on the mixer page. Connect stores the mixer
 * page client, builds the list and then subscribes to device changes, so every later connect or
 * disconnect rebuilds the whole list through RefreshEndPoints. Each rebuild disconnects the old
 * child handlers and adds one handler per enabled capture endpoint, plus an optional master
 * handler. It also reports the loudest volume and whether all endpoints are muted through the
 * mediator. When configured, two registry monitors turn hardware mute changes into mediator
 * messages on the UI thread. RefreshEndPoints depends on _mixerPageClient, so calls made before
 * Connect fail and are only logged.
 */
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.Mediator;
using SmartAudio.Core.WinSDKHelpers;
using SmartAudio.ZALMETOR.Client.MixerPage;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shell;
using System.Windows.Threading;

namespace SmartAudio.HP.Client.MixerPage
{
    /// <summary>Displays the settings of the recording endpoints on the mixer page</summary>
    public partial class RecorderSettingsHandler : Handler
    {
        #region Variables

        /// <summary>
        /// Watches the hardware capture mute registry value; it is only created when the
        /// configuration enables hardware mute button monitoring.
        /// </summary>
        private RegistryMonitor<int> _captureMonitor;
        /// <summary>
        /// Watches the global capture mute registry value; it is created under the same
        /// configuration condition as _captureMonitor.
        /// </summary>
        private RegistryMonitor<int> _globalMuteMonitor;
        /// <summary>
        /// Set by Connect; the refresh and registry callbacks all reach the mediator and endpoint
        /// enumerator through it.
        /// </summary>
        private MixerPageClient _mixerPageClient;

        #endregion Variables

        #region Methods

        /// <summary>Initializes a new instance of the <see cref="MixerPage.RecorderSettingsHandler"/> class</summary>
        public RecorderSettingsHandler()
            : base("Recorder Settings Handler")
        {
            try
            {
                InitializeComponent();

                if (ClientManager.Instance.Configuration.MonitorHardwareCaptureMuteButton)
                {
                    // Passed to both monitors as their starting value.
                    int currentStatus = 0;

                    _captureMonitor = new RegistryMonitor<int>(Microsoft.Win32.RegistryHive.LocalMachine, GlobalDefinitions.AppMicTrayKey, GlobalDefinitions.MuteCaptureRegValue, currentStatus);

                    // The handler is attached before Start, so no change reported by the monitor
                    // is missed.
                    _captureMonitor.RegistryKeyChangedEvent += new EventHandler(OnCaptureMuteRegistryKeyChanged);

                    _captureMonitor.Start();

                    _globalMuteMonitor = new RegistryMonitor<int>(Microsoft.Win32.RegistryHive.LocalMachine, GlobalDefinitions.AppMixerKey, GlobalDefinitions.GlobalMuteCaptureRegValue, currentStatus);

                    _globalMuteMonitor.RegistryKeyChangedEvent += new EventHandler(OnGlobalMuteRegistryKeyChanged);

                    _globalMuteMonitor.Start();
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecorderSettingsHandler.OnInitializeHandler()", Severity.Error, "Failed to initialize handler", ex);
            }
        }

        /// <summary>Refreshes endpoint specific settings such as individual mute, volume, and gain of endpoints </summary>
        public override void Refresh()
        {
            RefreshEndPoints();
        }

        /// <summary>Refreshes the individual endpoint settings whenever an endpoint is connected or disconnected</summary>
        public void RefreshEndPoints()
        {
            try
            {
                // Each old child handler is disconnected before the container is cleared, so that
                // it stops working with its endpoint once it leaves the page.
                if (_endPointsContainer.Children.Count != 0)
                {
                    foreach (Handler handler in _endPointsContainer.Children)
                    {
                        handler.Disconnect();
                    }
                }

                _endPointsContainer.Children.Clear();

                // Set when any enabled endpoint is an SSP endpoint; it is passed to
                // RecordingExperienceEndpoints at the end of the refresh.
                bool sipinPanelEnable = false;

                if (ClientManager.Instance.Configuration.EnableMixerPageMasterSliders)
                {
                    try
                    {
                        // The third argument is true only when the enumerator reports zero enabled
                        // capture endpoints.
                        MasterEndpointSettingsNoSliderHandler masterEndpoint = new MasterEndpointSettingsNoSliderHandler(_mixerPageClient, false, _mixerPageClient.MixerSettings.EndPointEnumeratorCore.CaptureEndpointsEnabled == 0);

                        // The master handler is not bound to one endpoint, so it connects with
                        // null.
                        masterEndpoint.Connect(null);

                        _endPointsContainer.Children.Add(masterEndpoint);

                        SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecorderSettingsHandler.RefreshEndPoints()", Severity.Info, "Capture master slider was initialized");
                    }
                    catch (Exception ex)
                    {
                        SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecorderSettingsHandler.RefreshEndPoints()", Severity.Error, "Failed to initialize capture master slider", ex);
                    }
                }

                // Running maximum of endpoint volumes and a flag that stays true until an unmuted
                // enabled endpoint is found; both are sent to the master slider below.
                double masterVol = 0;
                bool allEndpointsMuted = true;

                foreach (IAudioEndPoint endpoint in _mixerPageClient.MixerSettings.EndPointEnumeratorCore.AvailableCaptureEndPoints)
                {
                    AudioEndPointClient audioEndpoint = (AudioEndPointClient)endpoint;

                    try
                    {
                        // The third argument is true when the enumerator reports fewer than two
                        // enabled capture endpoints.
                        EndpointSettingsNoSliderHandler endpointHandler = new EndpointSettingsNoSliderHandler(_mixerPageClient, false, _mixerPageClient.MixerSettings.EndPointEnumeratorCore.CaptureEndpointsEnabled < 2);

                        if (audioEndpoint.IsEndPointEnabled)
                        {
                            if (audioEndpoint.IsSspEndPoint)
                            {
                                sipinPanelEnable = true;
                                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecorderSettingsHandler.RefreshEndPoints()", Severity.Debug, "SSP capture endpoint added to endpoint enumeration -> " + audioEndpoint.DisplayName);
                            }
                            else
                            {
                                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecorderSettingsHandler.RefreshEndPoints()", Severity.Debug, "Non-SSP capture endpoint added to endpoint enumeration -> " + audioEndpoint.DisplayName);
                            }

                            endpointHandler.Connect(audioEndpoint);

                            _endPointsContainer.Children.Add(endpointHandler);

                            // When the stream mode global capture mute flag is set, each enabled
                            // endpoint is muted as it is added. The flag is cleared after the
                            // loop, and only when master sliders are enabled.
                            if (GlobalDefinitions.StreamModeGlobalMuteStatusCapture == true)
                            {
                                audioEndpoint.Mute = true;
                            }

                            // Endpoints that are enabled but not plugged in are still listed, but
                            // their handler is greyed out.
                            if (audioEndpoint.IsPluggedIN == false)
                            {
                                endpointHandler.IsEnabled = false;
                            }

                            // The master value is the highest endpoint volume, not an average. For
                            // example, volumes 30, 80 and 50 give 80.
                            masterVol = (audioEndpoint.Volume > masterVol) ? audioEndpoint.Volume : masterVol;

                            // This is checked after any forced mute above, so a forced mute counts
                            // as muted.
                            if (!audioEndpoint.Mute)
                            {
                                allEndpointsMuted = false;
                            }
                        }
                        else
                        {
                            SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecorderSettingsHandler.RefreshEndPoints()", Severity.Debug, "Disabled playback endpoint rejected from endpoint enumeration -> " + audioEndpoint.DisplayName);
                        }
                    }
                    catch (Exception ex)
                    {
                        SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecorderSettingsHandler.RefreshEndPoints()", Severity.Error, "Failed to initialize endpoint", ex);
                    }
                }

                // Disabled endpoints add nothing to the maximum volume or the mute flag. With no
                // enabled endpoints, the master receives volume 0 and all-muted true.
                if (_mixerPageClient.ClientManager.Configuration.EnableMixerPageMasterSliders)
                {
                    GlobalDefinitions.StreamModeGlobalMuteStatusCapture = false;
                    
                    // Sent with isInitialized set to false.
                    GlobalDefinitions.MasterVolumeMute updateMasterVolume = new GlobalDefinitions.MasterVolumeMute
                    {
                        volume = masterVol,
                        allEndpointsMuted = allEndpointsMuted,
                        isInitialized = false
                    };

                    // Subscribers to CaptureMasterVolumeChanged receive the computed maximum
                    // volume and the all-muted flag.
                    _mixerPageClient.ClientManager.Mediator.NotifyColleagues(Messages.CaptureMasterVolumeChanged, updateMasterVolume);
                }

                _mixerPageClient.RecordingExperienceEndpoints(sipinPanelEnable);

                // Voice recognition UI is told to refresh after every rebuild of the endpoint
                // list.
                _mixerPageClient.ClientManager.Mediator.NotifyColleagues(Messages.RefreshVoiceRecognitionUI);
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecorderSettingsHandler.RefreshEndPoints()", Severity.Error, "Failed to initialize handler", ex);
            }
        }

        /// <summary>Connects the client to the handler when it is initialized</summary>
        /// <param name="objectToConnect">The client to connect to the handler</param>
        public override bool Connect(object objectToConnect)
        {
            try
            {
                // The as cast yields null for any other type, in which case the refresh that
                // follows throws, the catch logs it, and Connect still returns true.
                _mixerPageClient = objectToConnect as MixerPageClient;

                RefreshEndPoints();

                // The subscription is made after the first build, so from then on each device
                // change triggers a full rebuild.
                _mixerPageClient.MixerSettings.EndPointEnumeratorCore.OnRefreshEndpoints += new DeviceChangeHandler(EndPointEnumerator_OnRefreshEndpoints);

            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecorderSettingsHandler.OnInitializeHandler()", Severity.Error, "Failed to initialize handler", ex);
            }

            return true;
        }

        private void EndPointEnumerator_OnRefreshEndpoints(string pwstrDeviceId, NewEndPointChange newState)
        {
            try
            {
                RefreshEndPoints();
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecorderSettingsHandler.CaptureEndPointsClient_OnRefreshEndpoints()", Severity.Error, "Failed to initialize handler", ex);
            }
        }

        private void OnCaptureMuteRegistryKeyChanged(object sender, EventArgs args)
        {
            try
            {
                // The registry monitor may call back off the UI thread, so the work is queued to
                // the application dispatcher before the mediator is notified.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (System.Action)(() =>
                {
                    // An odd value means muted and an even value means unmuted. For example, 3
                    // gives mute true and 2 gives mute false.
                    bool mute = (((RegistryMonitor<int>.RegistryValueEventArgs)args).valueAfter % 2 == 1);

                    _mixerPageClient.ClientManager.Mediator.NotifyColleagues(Messages.HardwareCaptureMuteStatus, mute);

                    SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.EndpointSettingsHandler.OnCaptureMuteRegistryKeyChanged", Severity.Info, "Hardware capture mute button was pushed by user -> mute=" + mute);
                }));
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecorderSettingsHandler.OnCaptureMuteRegistryKeyChanged", Severity.Error, ex);
            }
        }

        private void OnGlobalMuteRegistryKeyChanged(object sender, EventArgs args)
        {
            try
            {
                int globalCaptureStatus = 0;
                // Reads the stored global capture mute status to compare with the monitored value.
                bool ret = RegistryUtils.ReadInt32(Microsoft.Win32.RegistryHive.LocalMachine, GlobalDefinitions.AppMixerKey, GlobalDefinitions.GlobalMuteStatusCaptureRegValue, ref globalCaptureStatus);
                bool globalMute = (((RegistryMonitor<int>.RegistryValueEventArgs)args).valueAfter % 2 == 1);

                // Notifies only when the read succeeded and the monitored mute state differs from
                // the stored status. For example, a monitored 1 with a stored 1 sends nothing,
                // while a monitored 1 with a stored 0 sends mute true.
                if ((ret == true) && (globalMute != System.Convert.ToBoolean(globalCaptureStatus)))
                {
                    _mixerPageClient.ClientManager.Mediator.NotifyColleagues(Messages.HardwareCaptureMuteStatus, globalMute);
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecorderSettingsHandler.OnGlobalMuteRegistryKeyChanged", Severity.Error, ex);
            }
        }

        #endregion Methods
    }
}
