/*
 * Adds string constants naming the Torritix client modules to the module names inherited from the
 * core module list.
 */
using SmartAudio.Core;
namespace SmartAudio.Torritix
{
    public class AvailableTorritixClientModules : AvailableClientModules
    {
        public const string TorritixAudioEndPointsEnumerator = "Torritix End Points Enumerator Feature";
        /// <summary>
        /// Same text that AudioTorritixEndpoint passes to its base constructor as its client name.
        /// </summary>
        public const string TorritixEndPointClient = "Torritix Endpoint Client";

        public const string HeaderClient = "Header";

        public const string TorritixSpeakerSetupClient = "Torritix SpeakerSetup Client";
        public const string SpeakerTypeSelectorPopupClient = "SpeakerTypeSelectorPopupClient";

        /// <summary>
        /// Same text that BlankClient passes to its base constructor.
        /// </summary>
        public const string PleaseDefineNewConstantForClient = "BlankClient";
    }
}
