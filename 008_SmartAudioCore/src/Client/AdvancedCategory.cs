/*
 * Declares a sealed audio client category that passes the fixed identifier
 * "SmartAudio_SpeakerCategory" and the factory to its base.
 */
using CxHDAudioAPILib;

namespace SmartAudio.Core.Client
{
    #region Advanced

    public sealed class AdvancedCategory : AudioClientCategory
    {
        //Constructor
        public AdvancedCategory(CxHDAudioFactory hdAudioFactory)
            : base("SmartAudio_SpeakerCategory", hdAudioFactory)
        {
        }
    }
    #endregion
}
