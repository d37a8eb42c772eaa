/*
 * Holds the names the Waves pages are registered under as handlers. The MaxxVoice Pro main page
 * passes the same text as WavesMainPageMaxxVoiceProHandler to its Handler base as a literal, not
 * through this constant.
 */
using SmartAudio.Core;

namespace SmartAudio.Waves
{
    public class AvailableWavesHandlers : AvailableHandlers
    {
        public const string WavesMainPageHandler = "Waves Main Page MaxxAudio Handler";
        public const string WavesMainPageMaxxVoiceProHandler = "Waves Main Page MaxxVoice Pro Handler";
        public const string WavesSpeakersHeadphonesPageHandler = "Waves Speakers/Headphones Page MaxxAudio Handler";
        public const string WavesSpeakersHeadphonesPageMaxxVoiceProHandler = "Waves Speakers/Headphones Page MaxxVoice Pro Handler";
        public const string WavesEQPageHandler = "Waves EQ Page Handler";
        public const string WavesMicrophonePageHandler = "Waves Microphone MaxxVoice Pro Handler";
    }
}
