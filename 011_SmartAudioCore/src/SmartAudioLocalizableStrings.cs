using SmartAudio.Localization;

namespace SmartAudio.Core
{
    /// <summary>
    /// Class representing a string table having static localizable strings
    /// </summary>
    /// 
    /// Certain strings are required in SmartAudio.Core for localization
    /// The core string table will define the majority of localizable strings
    /// Any additional UI Application string dependencies can be added as needed
    /// 
    public class SmartAudioLocalizableStrings : SmartAudioStringTable
    {
        /// <summary>
        /// Static constructor ensures reference to the object instance NamedStrings
        /// It will be accessible for lookup whenever the class loader runs
        /// </summary>
        static SmartAudioLocalizableStrings()
        {
            // NamedStrings is assigned before RegisterStringTable, so the registered table is the
            // same instance the static property returns. A static constructor runs once, before
            // the first use of any static member.
            NamedStrings = new SmartAudioLocalizableStrings();
            RegisterStringTable(NamedStrings);
        }

        /// <summary>
        /// Named-String properties that can be looked up via Core libary methods
        /// </summary>
        /// 
        public static SmartAudioLocalizableStrings NamedStrings { get; set; }
        /// <summary>
        /// Each getter reads the resource on every call rather than caching it, so the text follows
        /// whatever resource culture is current at lookup time.
        /// </summary>
        public string DriverVersion { get { return SmartAudio.Localization.Properties.Resources.SA_IFDRIVERVERSION; } }
        public string APIVersion { get { return SmartAudio.Localization.Properties.Resources.SA_CxHDAudioAPIVersion; } }
        public string SAVersion { get { return SmartAudio.Localization.Properties.Resources.SA_IFSSVERSION; } }
        public string AboutHeader { get { return SmartAudio.Localization.Properties.Resources.SA_About; } }
        public string UnknownLabel { get { return SmartAudio.Localization.Properties.Resources.SA_LBL_Unknown; } }
        public string Yes { get { return SmartAudio.Localization.Properties.Resources.SA_BTN_Yes; } }
        public string No { get { return SmartAudio.Localization.Properties.Resources.SA_BTN_No; } }
        public string Ok { get { return SmartAudio.Localization.Properties.Resources.SA_OK; } }
        public string JackPopupSettingsMessage { get { return SmartAudio.Localization.Properties.Resources.SA_DEVLINEOUT; } }
        public string MuteLabel { get { return SmartAudio.Localization.Properties.Resources.SA_Mute; } }
        public string LevelsHeader { get { return SmartAudio.Localization.Properties.Resources.SA_MENU_Levels; } }
        public string MicBoostLabel { get { return SmartAudio.Localization.Properties.Resources.SA_MicrophoneBoost; } }        
    }
}
