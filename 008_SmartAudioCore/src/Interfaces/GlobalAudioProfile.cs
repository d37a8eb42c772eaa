/*
 * Numbers the global audio profiles from 0 to 5, with Unknown last.
 */
namespace SmartAudio.Core.Interfaces
{
    public enum GlobalAudioProfile
    {
        Music = 0,
        Movie = 1,
        Game = 2,
        ThreeD = 3,
        Custom = 4,
        Unknown = 5
    }
}
