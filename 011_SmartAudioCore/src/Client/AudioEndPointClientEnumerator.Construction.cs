using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using CxHDAudioAPILib;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// The construction of the endpoint enumerator, and the re-enumeration it runs on the UI
    /// thread after a device change.
    /// </summary>
    public partial class AudioEndPointClientEnumerator
    {
        public AudioEndPointClientEnumerator(CxHDAudioFactory audioFactory)
            : base(AvailableClientModules.AudioEndPointClientEnumerator, audioFactory)
        {
            _audioEndpoints = new List<AudioEndPointClient>();
            _audioEndpointsMap = new Dictionary<string, AudioEndPointClient>();
        }

        /// <summary>
        /// True when the codec has a USB playback endpoint.
        /// </summary>
        public static bool UsbPlaybackEndpointExists
        {
            get { return UsbEndpointExists(true); }
        }

        /// <summary>
        /// True when the codec has a USB recording endpoint.
        /// </summary>
        public static bool UsbCaptureEndpointExists
        {
            get { return UsbEndpointExists(false); }
        }

        private static bool UsbEndpointExists(bool render)
        {
            try
            {
                foreach (CxHDAudioEndPoint endpoint in (SmartAudio.Core.ClientManager.Instance.AudioFactory as ICxHDAudioFactory).get_FilteredEndpointEnumerator(true, CxEnumerationFilterFlags.FILTER_PRIMARY))
                {
                    CxHDAudioRenderDevice renderDevice = endpoint as CxHDAudioRenderDevice;
                    CxHDAudioCaptureDevice captureDevice = endpoint as CxHDAudioCaptureDevice;
                    if (render ? renderDevice != null && renderDevice.RenderDeviceType == CxRenderDeviceType.CxRenderDeviceType_USB
                        : captureDevice != null && captureDevice.CaptureDeviceType == CxCaptureDeviceType.CxCaptureDeviceType_USB)
                    {
                        return true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                SmartAudioLog.Log("AudioEndPointClientEnumerator::UsbEndpointExists", Severity.WARNING, ex);
            }
            return false;
        }

        /// <summary>
        /// The streaming mode of the audio director, which decides how the playback endpoints are
        /// split.
        /// </summary>
        public static CxHDAudioAudioDirectorMode _playbackMode
        {
            get { return SmartAudio.Core.ClientManager.Instance.AudioFactory.AudioDirector.AudioDirectorMode; }
        }

        /// <summary>
        /// The default playback endpoint of the enumerator registered as "AudioEndPoints"; null
        /// when there is none.
        /// </summary>
        public static AudioEndPointClient DefaultRenderEndpoint
        {
            get { return DefaultEndpoint(true); }
        }

        /// <summary>
        /// The default recording endpoint of the enumerator registered as "AudioEndPoints"; null
        /// when there is none.
        /// </summary>
        public static AudioEndPointClient DefaultCaptureEndpoint
        {
            get { return DefaultEndpoint(false); }
        }

        private static AudioEndPointClient DefaultEndpoint(bool render)
        {
            object registered;
            SmartAudio.Core.ClientManager.Instance.GlobalObjects.TryGetValue("AudioEndPoints", out registered);
            AudioEndPointClientEnumerator enumerator = registered as AudioEndPointClientEnumerator;
            if (enumerator != null)
            {
                foreach (AudioEndPointClient endpoint in render ? enumerator.AvailableRenderEndPoints : enumerator.AvailableCaptureEndPoints)
                {
                    if (endpoint.EndPoint != null && endpoint.EndPoint.DefaultEndPoint)
                    {
                        return endpoint;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the endpoint lists on the application's dispatcher, as RefreshEndPoints does,
        /// and returns once that is done; callers run it from a worker thread.
        /// </summary>
        public void RefreshEndPointsSynchronous()
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Render, new ForceRefreshEndPointsHandler(RefreshEndPointsInternal));
        }

        private void OnReEnumerate(string pwstrDeviceId, NewEndPointChange newState)
        {
            OnEndPointStateChangedInternal(pwstrDeviceId, newState);
        }
    }
}
