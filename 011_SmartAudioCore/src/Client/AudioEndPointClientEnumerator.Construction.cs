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

        private void OnReEnumerate(string pwstrDeviceId, NewEndPointChange newState)
        {
            OnEndPointStateChangedInternal(pwstrDeviceId, newState);
        }
    }
}
