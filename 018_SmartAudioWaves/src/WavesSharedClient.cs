using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using SmartAudio.Waves.Client;

namespace SmartAudio.Waves
{
    /// <summary>
    /// This class represents the main MaxxAudio client.
    /// </summary>
    public class WavesSharedClient : AudioClient
    {
        /// <summary>
        /// Each value names the page that shares this client and selects the header text below.
        /// </summary>
        public enum ClientType
        {
            WavesMainPage,
            WavesSpeakersHeadphonesPage,
            WavesEqualizerPage,
            WavesMicrophonePage
        }

        /// <summary>
        /// Type of this client - describes the client this one is shared by
        /// </summary>
        private ClientType _sharedWavesClientType;

        /// <summary>
        /// The reference to the client that shares this one
        /// </summary>
        public WavesClient _sharedWavesClient;

        /// <summary>
        /// The reference to the client manager of client that shares this one
        /// </summary>
        private IClientManager _sharedWavesClientManager;

        /// <summary>
        /// Constructor for main page client
        /// </summary>
        public WavesSharedClient(IClientManager clientManager, WavesClient wavesClient, ClientType wavesClientType)
            : base("Waves Shared Client", clientManager.AudioFactory)
        {
            // The Waves client and manager are kept as given; the manager lets a page ask for
            // another page to be shown through this shared client.
            _sharedWavesClient = wavesClient;
            _sharedWavesClientType = wavesClientType;
            _sharedWavesClientManager = clientManager;
        }

        #region Public properties

        /// <summary>
        /// Gets the MaxxAudio client associated with this shared client
        /// </summary>
        public WavesClient WavesClient
        {
            // Returns the same instance passed to the constructor, so all pages sharing this
            // client bind to one Waves client.
            get { return _sharedWavesClient; }
        }

        /// <summary>
        /// Gets the client manager of the shared provider client
        /// We need that because we need to interact with it (i.e.: display another page)
        /// </summary>
        public IClientManager SharedWavesClientManager
        {
            get { return _sharedWavesClientManager; }
        }

        /// <summary>
        /// The client text description
        /// </summary>
        public override string HeaderText
        {
            get
            {
                string description = "";
                // Only the speakers/headphones, microphone and equalizer pages get a header; the
                // main page and any other type fall to the default and show an empty string.
                switch (_sharedWavesClientType)
                {
                    // Speakers/headphones and microphone pages share one header, the technology
                    // name reported by the Waves client, so both change together if that name
                    // changes.
                    case ClientType.WavesSpeakersHeadphonesPage:
                    case ClientType.WavesMicrophonePage:
                        description = _sharedWavesClient.WavesTechnologyName;
                        break;
                    case ClientType.WavesEqualizerPage:
                        description = WavesLocalizableStrings.NamedStrings.WavesEqualizer;
                        break;

                    default:
                        description = "";
                        break;
                }

                return description;
            }
        }

        #endregion
    }
}
