/*
 * Holds the string keys that name each Torritix handler, adding them to the shared
 * AvailableHandlers set; RestoreDefaultsHandler, for example, passes its key to the Handler base
 * constructor.
 */
using SmartAudio.Core;
namespace SmartAudio.Torritix
{
	/// <summary>
	/// AvailableHandlers for ALL Torritix Sytems.
	/// </summary>
    public class AvailableTorritixHandlers : AvailableHandlers
    {
        /// <summary>
        /// Key for Endpoint Enumerator
        /// </summary>
        public const string EndPointEnumerator = "Torritix EndPoint Enumerator";
        /// <summary>
        /// Key for the voice effects handler.
        /// </summary>
        public const string VoiceEffectsHandler = "Voice Effects Handler";
        /// <summary>
        /// Key for EndPoint Handler
        /// </summary>
        public const string EndPointHandler = "Endpoint Handler";
        /// <summary>
        /// Key for the Torritix main window; the keys below name the header, restore-defaults, jack
        /// and speaker-setup handlers.
        /// </summary>
        public const string TorritixMainWindow = "Torritix Main Window";
        public const string HeaderHandler = "Header Handler";
        public const string RestoreDefaultsHandler = "Restore Defaults Handler";
        public const string JackEnumerationHandler = "Jack Enumeration Handler";
        public const string JackInformationHandler = "Jack Information Handler";
        public const string TorritixSpeakerSetupHandler = "Torritix SpeakerSetup Handler";
        /// <summary>
        /// Key whose value reads "Dummy Handler".
        /// </summary>
        public const string PleaseDefineNewConstantForThisHandler = "Dummy Handler";



    }
}
