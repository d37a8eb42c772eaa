/*
 * Shows the mixer page's playback endpoints, one settings control per render endpoint that the
 * enumerator reports, stacked in _endPointsContainer. The first speaker, default or participant
 * render device becomes the source for a peak meter. Connect hands over to OnInitializeHandler,
 * which subscribes to endpoint changes, builds the list and starts a 125 ms timer unless the host
 * OS is cxHostSysVista. Each timer tick is passed to the UI thread, which copies that endpoint's
 * PeakValue into _peakMeter. Change notifications and Refresh rebuild the whole list.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using System.Windows;
using System.Timers;
using System.Windows.Threading;

using SmartAudio.Core;
using SmartAudio.Core.Audio;
using AudioDriverAPI = SmartAudio.Core.AudioDriverAPI;

using CxHDAudioAPILib;

namespace SmartAudio.Talledex.Client.MixerPage
{

    public partial class PlaybackSettingsHandler : Core.Handler
    {

        /// <summary>
        /// Holds one handler per endpoint, in the same order as the controls in
        /// _endPointsContainer; Refresh walks it to refresh each child.
        /// </summary>
        private List<Core.Handler> _endPoints;
        private MixerPageClient _mixerPageClient;
        /// <summary>
        /// This endpoint's PeakValue drives _peakMeter. It is null when no speaker, default or
        /// participant render device was found, and the meter then keeps its last value.
        /// </summary>
        private Core.Client.AudioEndPointClient _speakerEndPointItem;
        private System.Timers.Timer _timer;


        public PlaybackSettingsHandler()
            : base("Playback Settings Handler")
        {
            try
            {

                InitializeComponent();

                _endPoints = new List<Core.Handler>();

                // The 125 ms interval gives about eight meter updates a second. The timer stays
                // off until OnInitializeHandler enables it. A failure in this constructor is only
                // logged, so these fields may be left unset.
                _timer = new System.Timers.Timer(125);
                _timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);

            }
            catch (Exception eX)
            {
                Core.SmartAudioLog.Log("SmartAudio.Talledex.Client.MixerPage.PlaybackSettingsHandler.PlaybackSettingsHandler()", Core.Severity.Error, eX);
            }
        }

        /// <summary>
        /// Creates the timer event for the spectrum analyzer.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the meter update is
            // posted to the WPF dispatcher at Render priority instead of touching controls here.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, new RefreshPeakValueHandler(OnRefreshPeakValue));
        }

        /// <summary>
        /// Refreshes the peak value on the spectrum.
        /// </summary>
        private void OnRefreshPeakValue()
        {
            try
            {
                // Elapsed has no handler between this line and the re-subscribe below, so a tick
                // that fires in that window posts no update.
                _timer.Elapsed -= _timer_Elapsed;

                if (null != _speakerEndPointItem)
                {
                    _peakMeter.Value = _speakerEndPointItem.PeakValue;
                }

                _timer.Elapsed += _timer_Elapsed;

            }
            catch (Exception eX)
            {
                Core.SmartAudioLog.Log("SmartAudio.Talledex.Client.MixerPage.PlaybackSettingsHandler.OnRefreshPeakValue()", Core.Severity.Error, eX);
            }
        }

        public bool OnInitializeHandler(object sender, Core.Client.AudioClient audioClient)
        {

            try
            {

                // This casts the inherited AudioClient property, not the audioClient argument. If
                // it is not a MixerPageClient, the next line throws and the error is logged.
                _mixerPageClient = AudioClient as MixerPageClient;
                _mixerPageClient.MixerSettings.EndPointEnumerator.OnRefreshEndpointsRouted += new Core.Interfaces.DeviceChangeHandler(AudioEndpointEnumerator_OnEndPointStateChanged);
                
                RefreshEndPoints();

                _mainContainer.Visibility = Visibility.Visible;

                // The timer starts only when the host OS is not reported as cxHostSysVista;
                // otherwise the meter is hidden and peaks are never polled.
                if (IsPeakMeterAvailable == true)
                {
                    _timer.Enabled = true;
                }
                else
                {
                    _peakMeter.Visibility = Visibility.Hidden;
                }

            }
            catch (Exception eX)
            {
                Core.SmartAudioLog.Log("SmartAudio.Talledex.Client.MixerPage.PlaybackSettingsHandler.OnInitializeHandler()", Core.Severity.Error, "Failed to initialize handler", eX);
            }

            // Returns true on every path, including after a logged failure.
            return true;
        }

        /// <summary>
        /// Gets a value that indicates whether the peak meter is available.
        /// </summary>
        public bool IsPeakMeterAvailable
        {
            get
            {
                // This dereferences _mixerPageClient, so reading it before OnInitializeHandler has
                // set that field throws.
                if (_mixerPageClient.AudioFeatureFactory.AudioFactory.HostOperatingSystem == CxHostOperatingSystemType.cxHostSysVista)
                {
                    return false;
                }

                return true;
            }
        }


        /// <summary>
        /// Both parameters are ignored; every notification re-reads the driver state instead.
        /// </summary>
        private void AudioEndpointEnumerator_OnEndPointStateChanged(string pwstrDeviceId, NewEndPointChange newState)
        {

            try
            {
                var targetCallarioDevicesPresent = AudioDriverAPI.DriverAPI.AreTargetCallarioDevicesPresent;

                // When the target devices are absent, the existing endpoint controls stay in place
                // and are only hidden by the visibility check below.
                if (targetCallarioDevicesPresent == true)
                {
                    RefreshEndPoints();
                }

                // The container is visible only if the devices are present and at least one render
                // endpoint exists; devices present with zero endpoints gives Hidden.
                _mainContainer.Visibility = ((targetCallarioDevicesPresent == true) && (_mixerPageClient.MixerSettings.EndPointEnumerator.AvailableRenderEndPoints.Count > 0)) ?
                    Visibility.Visible :
                    Visibility.Hidden;
            }
            catch (Exception eX)
            {
                Core.SmartAudioLog.Log("SmartAudio.Talledex.Client.MixerPage.PlaybackSettingsHandler.CaptureEndPointsClient_OnRefreshEndpoints()", Core.Severity.Error, "Failed to initialize handler", eX);
            }
        }

        // Implementation

        public void RefreshEndPoints()
        {
            try
            {
                // Clears the UI children and _endPoints together so they stay in step. A failure
                // part way through leaves only the endpoints built so far.
                _endPointsContainer.Children.Clear();
                _endPoints.Clear();

                _speakerEndPointItem = null;

                foreach (Core.Client.AudioEndPointClient audioEndPointClient  in _mixerPageClient.MixerSettings.EndPointEnumerator.AvailableRenderEndPoints)
                {
                    // This is the same OS test as IsPeakMeterAvailable: on cxHostSysVista each
                    // endpoint gets an EndpointSettingsXPHandler, otherwise an
                    // EndpointSettingsHandler.
                    if (_mixerPageClient.AudioFeatureFactory.AudioFactory.HostOperatingSystem == CxHostOperatingSystemType.cxHostSysVista)
                    {
                        EndpointSettingsXPHandler audioEndpointXPHandler = new EndpointSettingsXPHandler();

                        audioEndpointXPHandler.Connect(audioEndPointClient);
                        _endPoints.Add(audioEndpointXPHandler);

                        audioEndpointXPHandler.Margin = new Thickness(0, 0, 20, 0);
                        _endPointsContainer.Children.Add(audioEndpointXPHandler);
                        
                    }
                    else
                    {
                        EndpointSettingsHandler audioEndpointHandler = new EndpointSettingsHandler();

                        audioEndpointHandler.Connect(audioEndPointClient);
                        _endPoints.Add(audioEndpointHandler);

                        audioEndpointHandler.Margin = new Thickness(0, 0, 20, 0);
                        _endPointsContainer.Children.Add(audioEndpointHandler);
                    }

                    var audioRenderEndpoint = audioEndPointClient.EndPoint as CxHDAudioRenderDevice;

                    if (null != audioRenderEndpoint)
                    {
                        // Only these three render types qualify as the peak source. With matches
                        // at the second and fourth enumerated endpoints, the second wins.
                        if ((audioRenderEndpoint.RenderDeviceType == CxRenderDeviceType.cxSpeakerRenderDevice) ||
                            (audioRenderEndpoint.RenderDeviceType == CxRenderDeviceType.cxDefaultRenderDevice) ||
                            (audioRenderEndpoint.RenderDeviceType == CxRenderDeviceType.cxParticipantRenderDevice))
                        {
                            // We'll just take the first one.
                            if (_speakerEndPointItem == null)
                            {
                                _speakerEndPointItem = audioEndPointClient;
                            }
                        }

                    }

                }

            }
            catch (Exception eX)
            {
                Core.SmartAudioLog.Log("SmartAudio.Talledex.Client.MixerPage.PlaybackSettingsHandler.RefreshEndPoints()", Core.Severity.Error, "Failed to initialize handler", eX);
            }
        }


        public override void Refresh()
        {

            // Rebuilds the child handlers first, so the loop below refreshes the newly connected
            // ones.
            RefreshEndPoints();



            foreach (Core.Handler handler in _endPoints)
            {
                // Each entry is tested against both handler types; an entry of neither type is
                // skipped.
                EndpointSettingsXPHandler xpHandler = handler as EndpointSettingsXPHandler;
                EndpointSettingsHandler vistaHandler = handler as EndpointSettingsHandler;

                if (xpHandler != null)
                {
                    xpHandler.Refresh();
                }

                if (vistaHandler != null)
                {
                    vistaHandler.Refresh();
                }
            }

        }

        public override bool Connect(object objectToConnect)
        {
            // The result of base.Connect is discarded, and OnInitializeHandler runs only
            // afterwards, reading AudioClient.
            base.Connect(objectToConnect);
            return OnInitializeHandler(this, AudioClient);
        }
    }
}
