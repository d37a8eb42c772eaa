/*
 * Defines a sealed root category labelled "Microphone Category" over the given audio factory, with
 * no behavior beyond the base category.
 */
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using CxHDAudioAPILib;

namespace SmartAudio.Core.Client
{
    public sealed class MicrophoneCategory : AudioClientCategory
    {
        #region Public Methods
        public MicrophoneCategory(CxHDAudioFactory hdAudioFactory) : base("Microphone Category", hdAudioFactory)
        {
            IsRootItem = true;
        }
        #endregion
    }
}
