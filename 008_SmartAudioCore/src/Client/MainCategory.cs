using CxHDAudioAPILib;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// Top level category for main clients
    /// </summary>
    public sealed class MainCategory : AudioClientCategory
    {
        public MainCategory(CxHDAudioFactory hdAudioFactory)
            : base("Main Category", hdAudioFactory)
        {
            // "Main Category" is the registry key, so only one MainCategory can be registered.
            IsRootItem = true;
        }
    }
}
