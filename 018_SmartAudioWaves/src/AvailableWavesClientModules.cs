/*
 * Declares seven string constants naming the Waves pages and clients, on a subclass of
 * AvailableClientModules whose constructor adds nothing.
 */
using SmartAudio.Core;

namespace SmartAudio.Waves
{
    public class AvailableWavesClientModules : AvailableClientModules
    {
        /// <summary>
        /// These are compile-time constants, so any other assembly that references them keeps the
        /// old text until it is rebuilt.
        /// </summary>
        public const string WavesMainPage = "Waves Main Page MaxxAudio";
        public const string WavesMainPageMaxxVoicePro = "Waves Main Page MaxxVoice Pro";
        public const string WavesSpeakersHeadphonesPage = "Waves Speakers/Headphones Page";
        public const string WavesSpeakersHeadphonesPageMaxxVoicePro = "Waves Speakers/Headphones Page MaxxVoice Pro";
        public const string WavesSharedClient = "Waves Shared Client";
        public const string WavesEQPage = "Waves EQ Client";
        public const string WavesMicrophonePage = "Waves Microphone Page MaxxVoice Pro";

        public AvailableWavesClientModules()
        {
        }
    }
}
