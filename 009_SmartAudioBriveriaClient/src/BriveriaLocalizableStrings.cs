/*
 * Gives the Briveria pages their text. Each property reads the resource string again on every get.
 * So when a language switch refreshes every registered table with an empty property name, the
 * bindings read the strings again in the new culture.
 */
using SmartAudio.Localization;
using SmartAudio.Localization.Properties;

namespace SmartAudio.Briveria
{
    /// <summary>
    /// The strings of the Briveria pages: page headers and the jack retasking choices.
    /// </summary>
    public class BriveriaLocalizableStrings : SmartAudioStringTable
    {
        /// <summary>
        /// Runs before the first use of any static member, such as NamedStrings. It creates the
        /// shared instance and registers it, so that ChangeLanguage refreshes it.
        /// </summary>
        static BriveriaLocalizableStrings()
        {
            NamedStrings = new BriveriaLocalizableStrings();
            RegisterStringTable(NamedStrings);
        }

        public static BriveriaLocalizableStrings NamedStrings { get; set; }

        public string AdvancedSettings { get { return Resources.SA_AdvancedSettings; } }
        public string RecordingExp { get { return Resources.SA_RecordingExperience; } }
        public string Volume { get { return Resources.SA_HDR_Volume; } }
        public string JackRetaskHeadphone { get { return Resources.SA_CHeadPhones; } }
        public string JackRetaskHeadset { get { return Resources.SA_MISC_Headset; } }
        public string JackRetaskMicrophone { get { return Resources.SA_Microphone; } }
        public string JackRetaskFrontSpeakers { get { return Resources.SA_FrontSpeakers; } }
        public string JackRetaskCenterSpeakers { get { return Resources.SA_Center; } }
        public string JackRetaskRearSpeakers { get { return Resources.SA_Surround; } }
        public string JackRetaskLineIN { get { return Resources.SA_LineIn; } }
        public string JackRetaskLineOut { get { return Resources.SA_LineOut; } }
        /// <summary>
        /// The empty choice has no resource behind it, so it shows no text in every language.
        /// </summary>
        public string JackRetaskEmpty { get { return string.Empty; } }
    }
}
