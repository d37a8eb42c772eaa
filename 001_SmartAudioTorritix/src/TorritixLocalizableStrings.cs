/*
 * Provides the UI's localized strings. A static constructor creates the single shared instance in
 * NamedStrings and registers it with the base string-table registry. Each property returns its
 * resource string at the moment it is read, so the values follow the current resource culture.
 * Some properties share one resource; SpeakerSetupLabel and LinkTextToMainPage, for example,
 * return the same text.
 */
namespace SmartAudio.Torritix
{
    using SmartAudio.Localization;
    using SmartAudio.Localization.Properties;

    public class TorritixLocalizableStrings : SmartAudioStringTable
    {
        /// <summary>
        /// Runs once before the type is first used, so NamedStrings is already set when code such
        /// as TorritixVoiceEffectsClient's field initializer reads it.
        /// </summary>
        static TorritixLocalizableStrings()
        {
            NamedStrings = new TorritixLocalizableStrings();
            RegisterStringTable(NamedStrings);
        }
        /// <summary>
        /// The setter is public, so assigning a new instance changes what every reader of
        /// NamedStrings sees; this class does not register such a replacement.
        /// </summary>
        public static TorritixLocalizableStrings NamedStrings
        { get; set; }

        public string RestoreDefaultsHeader { get { return Resources.SA_MENU_RestoreDefaults; } }
        public string RestoreDefaultsDescription { get { return Resources.SA_DESC_RestoreDefaults; } }
        public string RestoreDefaultsTooltip { get { return Resources.SRS_Default_Settings_Button_Tip; } }
        public string RestoreDefaultsButton { get { return Resources.SA_XAML_Restore; } }
        public string JackConfigurationHeader { get { return Resources.SA_MENU_JackInformation; } }
        public string MicEnhancementHeader { get { return Resources.SA_HDR_GalmerexMicEnh; } }
        public string MicEnhancementDescription { get { return Resources.SA_DESC_MicEnh; } }
        /// <summary>
        /// These two strings also serve as the preset identifiers that TorritixVoiceEffectsClient
        /// compares against, so the selected preset must equal their current resource text.
        /// </summary>
        public string MicEnhancementEchoCancellation { get { return Resources.SA_XAML_AcousticEchoCancellation; } }
        public string MicEnhancementNoiseReduction { get { return Resources.SA_NOISEREDUCTION; } }
        public string OffLabel { get { return Resources.SA_XAML_Off; } }
        public string OnLabel { get { return Resources.SA_BTNSWITCHON; } }
        public string PresetLabel { get { return Resources.SA_LBL_Preset; } }
        public string MicRecordingVolume { get { return Resources.SA_LBL_RecordingVolume; } }
        public string MuteLabel { get { return Resources.SA_Mute; } }

        public string TorritixAudio { get { return Resources.SA_MISC_TorritixAudio; } }
        public string VolumeHeader { get { return Resources.SA_HDR_Volume; } }
        public string ConfigurationLabel { get { return Resources.SA_LBL_SpeakerConfig; } }
        public string SpeakerSetupLabel { get { return Resources.SA_SpeakerSetup; } }
        public string SpeakerSetup_Stereo { get { return Resources.SA_Stereo; } }
        public string SpeakerSetup_Quad { get { return Resources.SA_MENU_Quad; } }
        public string SpeakerSetup_5Dot1_Surround { get { return Resources.SA_MENU_Surround; } }
        public string SpeakerSetup_7Dot1_Surround { get { return Resources.SA_Surround; } }
        public string Unknown { get { return Resources.SA_LBL_Unknown; } }
        public string Spreading { get { return Resources.SA_TTEnableSpreading; } }

        /// <summary>
        /// The setter accepts and discards any value, so writes through a binding cause no error
        /// while the getter keeps returning the resource string.
        /// </summary>
        public string JackPoupupMessage
        {
            get { return Resources.SA_MSG_WhichDevicePlugged; }
            set 
            { //ignoring incoming value
            }
        }

        public string JackPopupSettingsMessage
        {
            get { return Resources.SA_LBL_PopUpEnable; }
            set
            { //ignoring incoming value
            }
        }

        public string LinkTextToMainPage { get { return Resources.SA_SpeakerSetup; } }
        public string SpeakerSizeLabel { get { return Resources.SA_EASPSIZE; } }
        public string SpeakerTypeLabel { get { return Resources.SRS_Speaker_Type_Short_Label; } }
        public string SpeakerModelLabel { get { return Resources.WAVES_MVP_Device_Model; } }
        public string HeadphoneModelLabel { get { return Resources.WAVES_MVP_Headphone_Model; } }
    }
}
