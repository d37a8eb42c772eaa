/*
 * Exposes the current endpoints as lists. All endpoints and the microphone ones are
 * AudioEndPointClient objects, while render, capture and mixer ones are IAudioEndPoint. It also
 * exposes the underlying enumerator, Refresh, and a refresh event.
 */
using System.Collections.Generic;
using CxHDAudioAPILib;

namespace SmartAudio.Core.Interfaces
{
    public interface IAudioEndpointsClientEnumerator
    {
        List<SmartAudio.Core.Client.AudioEndPointClient> AvailableEndPoints { get; }
        List<IAudioEndPoint> AvailableRenderEndPoints { get; }
        List<IAudioEndPoint> AvailableCaptureEndPoints { get; }
        List<IAudioEndPoint> AvailableMixerEndPoints { get; }
        CxHDAudioEndPointEnumerator AudioEndpointEnumerator { get; }
        List<SmartAudio.Core.Client.AudioEndPointClient> AvailableMicrophoneEndPoints { get; }
        void Refresh();
        event DeviceChangeHandler OnRefreshEndpoints;
    }
}
