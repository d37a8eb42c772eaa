namespace SmartAudio.Core.Audio
{
    /// <summary>
    /// Base of the driver models (effects, karaoke, speaker output, virtualization, voice
    /// processing): each model is named and belongs to the feature factory that it was made for.
    /// </summary>
    public class ModelBase
    {
        public ModelBase(string name, CxAudioFeatureFactoryBase audioFeatureFactory)
        {
            Name = name;
            AudioFeatureFactory = audioFeatureFactory;
        }

        public string Name { get; private set; }

        public CxAudioFeatureFactoryBase AudioFeatureFactory { get; private set; }
    }
}
