using System;
using SmartAudio.Localization;
using SmartAudio.Localization.Properties;

namespace SmartAudio.SRS
{
    /// <summary>
    /// This class contains localized string names that are specific to this plugin.  It
    ///  is instantiated in a static manner so that each plugin can have its own copy of
    ///  the localizable strings and that the contructors and destructors will programmatically
    ///  be called to create and destroy the object itself.  
    /// </summary>
    public class SRSLocalizableStrings : SmartAudioStringTable
    {
        /// <summary>
        /// The static constructor creates the single instance and registers it, so XAML bindings to
        /// NamedStrings find a registered table.
        /// </summary>
        static SRSLocalizableStrings()
        {
            NamedStrings = new SRSLocalizableStrings();
            SmartAudioStringTable.RegisterStringTable(NamedStrings);
        }

        // Constructor
        public SRSLocalizableStrings()
        {
        }

        /// <summary>
        /// The setter is public, so replacing the instance after the static constructor leaves the
        /// registered table unchanged.
        /// </summary>
        public static SRSLocalizableStrings NamedStrings { get; set; }
        
        /// <summary>
        /// Each property returns the current resource string on every read, so it follows the
        /// active UI culture.
        /// </summary>
        public String MultimediaLabel { get { return Resources.SA_Multimedia; } }
        public String VoiceLabel { get { return Resources.SA_VOICE; } }
        public String MusicLabel { get { return Resources.SA_MUSIC; } }
        public String MovieLabel { get { return Resources.SA_Movie; } }
        public String GameLabel { get { return Resources.SA_Game; } }
        public String ThreeD { get { return Resources.SA_3D; } }
        public String Small { get { return Resources.SA_EASMALL; } }
        public String Medium { get { return Resources.SA_EAMEDIUM; } }
        public String Large { get { return Resources.SA_EALARGE; } }
        public String ModeLabel { get { return Resources.SA_CFMODE; } }
        public String PresetsLabel { get { return Resources.SA_LBL_Preset; } }
        public String SpaceLabel { get { return Resources.SRS_WOWHD_SRS_Space_Level_Label; } }
        public String DefinitionLabel { get { return Resources.SRS_CSHP_Definition_Level_Label; } }
        public String DialogClarityLabel { get { return Resources.SRS_CSHP_Dialog_Clarity_Level_Label; } }
        public String TruBassLabel { get { return Resources.SRS_CSHP_TruBass_Level_Label; } }
        public String SpeakerSizeLabel { get { return Resources.SRS_CSHP_TruBass_Size_Label; } }
        public String TruVolumeLabel { get { return Resources.SRS_TruVolume_Label; } }
        public String PremiumSoundHDDescription { get { return Resources.SRS_PSHD_Description; } }
        public String PremiumSoundHDTitle { get { return Resources.SRS_PremiumSoundHDTitle; } }
        public String PremiumVoiceProDescription { get { return Resources.SRS_PVPro_Description; } }
        public String PremiumVoiceProTitle { get { return Resources.SRS_PremiumVoiceProTitle; } }
        public String AmbientNoiseMonitoringLabel { get { return Resources.SRS_Ambient_Noise_Mon; } }
        public String AmbientNoiseSensitivityLabel { get { return Resources.SRS_Ambient_Noise_Sens; } }
    }
}
