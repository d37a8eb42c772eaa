using CxHDAudioAPILib;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// Top level category for headphone clients
    /// </summary>
    public sealed class HeaphoneCategory : AudioClientCategory
    {
        public HeaphoneCategory(CxHDAudioFactory hdAudioFactory)
            : base("Headphone Category", hdAudioFactory)
        {
            // "Headphone Category" is the registry key. A second HeaphoneCategory instance cannot
            // be registered.
            IsRootItem = true;
        }
    }
}
