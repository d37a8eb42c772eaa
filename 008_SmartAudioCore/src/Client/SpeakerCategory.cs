using CxHDAudioAPILib;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// Top level category for speaker clients
    /// </summary>
    public sealed class SpeakerCategory : AudioClientCategory
    {
        public SpeakerCategory(CxHDAudioFactory hdAudioFactory)
            : base("Speaker Category", hdAudioFactory)
        {
            // "Speaker Category" is the registry key. A second SpeakerCategory instance cannot be
            // registered.
            IsRootItem = true;
        }
    }
}
