using SmartAudio.Core.Client;

namespace SmartAudio.Core.Audio
{
    /// <summary>
    /// Base of the page clients built on an audio feature factory. The driver factory of the
    /// feature factory becomes this client's AudioFactory; Handler, Initialize and
    /// OnRestoreToDefaults are the AudioClient ones, for the pages to override.
    /// </summary>
    public abstract class AudioFeatureClientModule : AudioClient
    {
        private CxAudioFeatureFactoryBase _audioFeatureFactory;

        /// <summary>
        /// A null feature factory leaves AudioFactory null as well.
        /// </summary>
        public AudioFeatureClientModule(string uniqueID, CxAudioFeatureFactoryBase audioFeatureFactory)
            : base(uniqueID, (audioFeatureFactory != null) ? audioFeatureFactory.AudioFactory : null)
        {
            _audioFeatureFactory = audioFeatureFactory;
        }

        /// <summary>
        /// The feature factory passed to the constructor. Pages cast it to the application's own
        /// factory to reach its mixer settings and render clients.
        /// </summary>
        public CxAudioFeatureFactoryBase AudioFeatureFactory
        {
            get
            {
                return _audioFeatureFactory;
            }
        }
    }
}
