/*
 * A sealed AudioClientCategory whose ID is always "Speaker Category" and which marks itself as a
 * root item when it is constructed.
 */
using System.ComponentModel;
using System.Windows;

using CxHDAudioAPILib;

using SmartAudio.Core.Helpers;

namespace SmartAudio.Core.Client
{
    public sealed class SpeakerCategory : AudioClientCategory
    {
        public SpeakerCategory(CxHDAudioFactory hdAudioFactory)
            : base("Speaker Category", hdAudioFactory)
        {
            IsRootItem = true;
        }
    }
}
