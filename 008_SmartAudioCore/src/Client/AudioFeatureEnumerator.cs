using System;
using CxHDAudioAPILib;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// This class is the main enumerator
    /// </summary>
    public class AudioFeatureEnumerator : AudioClient
    {
        /// <summary>
        /// Constructs the feature enumerator
        /// </summary>
        /// <param name="audioFactory"></param>
        public AudioFeatureEnumerator(CxHDAudioFactory audioFactory) : base("Audio Feature Enum", audioFactory)
        {

        }
    }
}
