using SmartAudio.Localization;
using SmartAudio.Localization.Properties;
namespace SmartAudio.Core
{
    /// <summary>
    /// Defines static strings available for localization and registers them as a string table.
    /// </summary>
    public class AboutLocalizableStrings : SmartAudioStringTable
    {
        /// <summary>
        /// The static constructor runs once per AppDomain, so this table is created and registered
        /// a single time, before first use of the type.
        /// </summary>
        static AboutLocalizableStrings()
        {
            NamedStrings = new AboutLocalizableStrings();
            RegisterStringTable(NamedStrings);
        }
        /// <summary>
        /// Gets or sets property representing static localized strings within this assembly
        /// </summary>
        /// <value>Localized Strings</value>
        public static AboutLocalizableStrings NamedStrings
        { get; set; }
             
        /// <summary>
        /// Gets value for About Driver Version
        /// </summary>
        /// <value>localized driver version</value>
        public string DriverVersion
        {
            // Each getter reads the resource on every call, so the value follows the current UI
            // culture rather than being cached.
            get {
                return Resources.SA_IFDRIVERVERSION; 
            }
        }

        /// <summary>
        /// Gets value for About API Version
        /// </summary>
        /// <value>localized api version</value>
        public string APIVersion
        {
            get {
                return Resources.SA_CxHDAudioAPIVersion; 
            }
        }

        /// <summary>
        /// Gets value for About SA Version
        /// </summary>
        /// <value>localized SA version</value>
        public string SAVersion
        {
            get
            {
                return Resources.SA_IFSSVERSION; ;
            }
        }

        /// <summary>
        /// Gets value for About SmartAudio
        /// </summary>
        /// <value>localized about header</value>
        public string AboutHeader
        {
            get
            {
                return Resources.SA_About;
            }
        }
        /// <summary>
        /// Gets value for unknown
        /// </summary>
        /// <value>localized unknown label</value>
        public string UnknownLabel
        {
            get
            {
                return Resources.SA_LBL_Unknown;
            }
        }
    }
}
