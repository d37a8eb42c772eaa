/*
 * Defines the headphone client category, which passes a fixed display name and the given factory
 * to its base and marks itself as a root item.
 */
using SmartAudio.Devices;
using SmartAudio.Core.Client;
using SmartAudio.Core.Attributes;
using CxHDAudioAPILib;

namespace SmartAudio.Core.Client
{
    public sealed class HeaphoneCategory : AudioClientCategory
    {
        public HeaphoneCategory(CxHDAudioFactory hdAudioFactory)
            : base("Headphone Category",hdAudioFactory)
        {
            this.IsRootItem = true;
        }
    }
}
