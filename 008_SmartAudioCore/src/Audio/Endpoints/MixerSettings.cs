using CxHDAudioAPILib;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core.Audio.Endpoints
{
    /// <summary>
    /// The endpoint list behind the mixer page. One enumerator serves both views: the core one
    /// that the jack and speaker clients take, and the audio-layer one with its format-change
    /// event.
    /// </summary>
    public class MixerSettings
    {
        private AudioEndpointEnumerator _endPointEnumerator;

        /// <summary>
        /// The enumerator reads the endpoints of the given driver factory and creates its items
        /// through the given client manager.
        /// </summary>
        public MixerSettings(CxHDAudioFactory hdAudioFactory, IClientManager clientManager)
        {
            _endPointEnumerator = new AudioEndpointEnumerator(hdAudioFactory);
            _endPointEnumerator.ClientManager = clientManager;
        }

        /// <summary>
        /// The enumerator as the core endpoint enumerator.
        /// </summary>
        public AudioEndPointClientEnumerator EndPointEnumeratorCore
        {
            get
            {
                return _endPointEnumerator;
            }
        }

        /// <summary>
        /// The same enumerator, with the members of the audio layer.
        /// </summary>
        public AudioEndpointEnumerator EndPointEnumerator
        {
            get
            {
                return _endPointEnumerator;
            }
        }
    }
}
