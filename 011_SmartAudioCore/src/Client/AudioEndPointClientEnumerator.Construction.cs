using System.Collections.Generic;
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
            get
            {
                try
                {
                    foreach (CxHDAudioEndPoint endpoint in (SmartAudio.Core.ClientManager.Instance.AudioFactory as ICxHDAudioFactory).get_FilteredEndpointEnumerator(true, CxEnumerationFilterFlags.FILTER_PRIMARY))
                    {
                        CxHDAudioRenderDevice renderDevice = endpoint as CxHDAudioRenderDevice;
                        if (renderDevice != null && renderDevice.RenderDeviceType == CxRenderDeviceType.CxRenderDeviceType_USB)
                        {
                            return true;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    SmartAudioLog.Log("AudioEndPointClientEnumerator::UsbPlaybackEndpointExists", Severity.WARNING, ex);
                }
                return false;
            }
        }

        /// <summary>
        /// Rebuilds the endpoint lists at once, on the calling thread.
        /// </summary>
        public void RefreshEndPointsSynchronous()
        {
            RefreshEndPointsInternal();
        }

        private void OnReEnumerate(string pwstrDeviceId, NewEndPointChange newState)
        {
            OnEndPointStateChangedInternal(pwstrDeviceId, newState);
        }
    }
}
