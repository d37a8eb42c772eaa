using SmartAudio.Localization;

namespace IXVEVO
{
    /// <summary>
    /// String table of the IXVEVO pages. Each property reads its resource on every access, so text
    /// follows the current UI culture at the time of the read.
    /// </summary>
    public class LocalizableStrings : SmartAudioStringTable
    {
        public static LocalizableStrings NamedStrings { get; set; }

        /// <summary>
        /// Creates the one shared instance and registers it the first time the type is touched.
        /// </summary>
        static LocalizableStrings()
        {
            NamedStrings = new LocalizableStrings();
            SmartAudioStringTable.RegisterStringTable(NamedStrings);
        }

        public string OutputPage { get { return SmartAudio.Localization.Properties.Resources.SA_OutputPage; } }
        public string InputPage { get { return SmartAudio.Localization.Properties.Resources.SA_InputPage; } }
    }
}
