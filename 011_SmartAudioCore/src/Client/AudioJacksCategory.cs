using CxHDAudioAPILib;
using System.Windows;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// A client that represents all audio jacks
    /// </summary>
    public sealed class AudioJacksCategory : AudioClientCategory
    {
        /// <summary>
        /// Marked as a root item; the jacks themselves are handled by the base category.
        /// </summary>
        public AudioJacksCategory(CxHDAudioFactory hdAudioFactory) : base("Jack Category", hdAudioFactory) 
        { 
            IsRootItem = true; 
        }

    }
}
