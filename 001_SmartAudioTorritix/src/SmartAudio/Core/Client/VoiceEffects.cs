/*
 * Names the two voice processing effects: noise reduction and echo cancellation.
 */
using SmartAudio.Core.Client;

namespace SmartAudio.Core.Client
{
    public enum VoiceEffects
    {
        NoiseReduction,
        EchoCancellation
    }

}
