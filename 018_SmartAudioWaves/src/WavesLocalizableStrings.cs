/*
 * Supplies the display strings for the Waves pages through one shared, registered instance. Most
 * properties read a localized resource each time they are called. A few return fixed literals such
 * as technology names. The static constructor creates NamedStrings and registers it with the base
 * string table, so the strings can be read in code before any control exists.
 */
using System.Resources;
using SmartAudio.Localization;
using SmartAudio.Localization.Properties;

namespace SmartAudio.Waves
{
    /// <summary>
    /// This class contains all of the localized resources for controls associated with Waves.
    /// This is done to provide a programatic way to access localized strings before the
    /// control is created (i.e. AvailableClients.cs). In general, you can probably use this
    /// technique for all localized strings rather than resorting to dynamic resources.
    /// </summary>
    public class WavesLocalizableStrings : SmartAudioStringTable
    {
        /// <summary>
        /// The setter is public, but only the instance created in the static constructor is
        /// registered. Assigning a new instance later does not register it.
        /// </summary>
        public static WavesLocalizableStrings NamedStrings { get; set; }

        /// <summary>
        /// Runs once, before the first use of the class, including the first read of NamedStrings.
        /// </summary>
        static WavesLocalizableStrings()
        {
            // This must happen before registration so that a fully created instance is passed in.
            NamedStrings = new WavesLocalizableStrings();
            SmartAudioStringTable.RegisterStringTable(NamedStrings);
        }
        /// <summary>
        /// No value is cached. Each getter reads the resource accessor at call time, so the text
        /// follows whatever culture the resources use when it is read.
        /// </summary>
        public string PresetsLabel { get { return Localization.Properties.Resources.SA_LBL_Preset; } }
        /// <summary>
        /// The preset labels map to numbered main-preset keys. Match them by property name, not by
        /// number.
        /// </summary>
        public string MusicLabel { get { return Localization.Properties.Resources.WAVES_MAIN_PRESET_1; } }
        public string MovieLabel { get { return Localization.Properties.Resources.WAVES_MAIN_PRESET_2; } }
        public string GameLabel { get { return Localization.Properties.Resources.WAVES_MAIN_PRESET_3; } }
        public string VoiceLabel { get { return Localization.Properties.Resources.WAVES_MAIN_PRESET_4; } }
        /// <summary>
        /// The video label uses the MaxxVoice Pro key set, unlike the main presets above.
        /// </summary>
        public string VideoLabel { get { return Localization.Properties.Resources.WAVES_MVP_Video; } }
        /// <summary>
        /// This brand name is a literal and is the same in every language.
        /// </summary>
        public string MaxxSenseLabel { get { return "MaxxSense"; } }
        /// <summary>
        /// The speaker-size labels below come from the general resource keys, not the
        /// Waves-specific ones.
        /// </summary>
        public string Headphones { get { return Localization.Properties.Resources.SA_CHeadPhones; } }
        public string ExternalSpeakers { get { return Localization.Properties.Resources.SA_XAML_ExternalSpeakers; } }
        public string Small { get { return Localization.Properties.Resources.SA_EASMALL; } }
        public string Medium { get { return Localization.Properties.Resources.SA_EAMEDIUM; } }
        public string Large { get { return Localization.Properties.Resources.SA_EALARGE; } }

        /// <summary>
        /// The company and technology names below are literals and are never translated.
        /// </summary>
        public string WavesCompanyName { get { return "Waves"; } }
        public string WavesTechnologyNameMA3 { get { return "MaxxAudio"; } }
        /// <summary>
        /// The text differs from WavesTechnologyNameMA3 only in capitalization.
        /// </summary>
        public string WavesTechnologyNameMA4 { get { return "MAXXAudio"; } }
        public string WavesTechnologyNameMVP { get { return "MAXXVoice Pro"; } }
        /// <summary>
        /// Each technology variant has its own description key; the MVP one uses the MaxxVoice Pro
        /// key set.
        /// </summary>
        public string WavesDescriptionMA3 { get { return Localization.Properties.Resources.WAVES_WAVES_PROMPT; } }
        public string WavesDescriptionMA4 { get { return Localization.Properties.Resources.WAVES_WAVES_PROMPT_2; } }
        public string WavesDescriptionMVP { get { return Localization.Properties.Resources.WAVES_MVP_Waves_MaxxVoice_Pro_delivers_studio_quality_processing_for_enhanced_communication_capabilities_; } }

        /// <summary>
        /// Effect names that are trademarks are literals. Their descriptions and some labels, such
        /// as MaxxVolume, come from resources.
        /// </summary>
        public string WavesMaxxBassLabel { get { return "MaxxBass"; } }
        public string WavesMaxxBassDescription { get { return Localization.Properties.Resources.WAVES_MVP_Low_Frequency_Expansion; } }
        public string WavesBassBoostLabel { get { return Localization.Properties.Resources.WAVES_BASS_BOOST; } }
        public string WavesMaxxTrebleLabel { get { return "MaxxTreble"; } }
        public string WavesMaxxStereoLabel { get { return "MaxxStereo"; } }
        public string WavesMaxxDialogLabel { get { return "MaxxDialog"; } }
        public string WavesMaxxVolumeLabel { get { return Localization.Properties.Resources.WAVES_MVP_MaxxVolume; } }
        public string WavesMaxxVolumeDescription { get { return Localization.Properties.Resources.WAVES_MVP_All_in_One_Dynamics_Control; } }
        public string WavesMaxxSpaceLabel { get { return "MaxxSpace"; } }
        public string WavesMaxxLevelerLabel { get { return "MaxxLeveler"; } }
        public string WavesMaxxLevelerDescription { get { return Localization.Properties.Resources.WAVES_MVP_Intelligent_Volume_Stabilizer; } }
        /// <summary>
        /// The three leveler choices are labeled by off, normal and midnight keys.
        /// </summary>
        public string WavesMaxxLevelerOffLabel { get { return Localization.Properties.Resources.WAVES_GENERAL_OFF; } }
        public string WavesMaxxLevelerNormalLabel { get { return Localization.Properties.Resources.WAVES_NORMAL; } }
        public string WavesMaxxLevelerMidnightLabel { get { return Localization.Properties.Resources.WAVES_MIDNIGHT; } }

        /// <summary>
        /// The labels from here down cover dialogs and commands: meters, saving, deleting presets
        /// and yes/no answers.
        /// </summary>
        public string WavesShowMetersLabel { get { return Localization.Properties.Resources.WAVES_SHOW_METERS; } }
        public string WavesSaveSettingsLabel { get { return Localization.Properties.Resources.WAVES_SAVE_SETTINGS; } }
        /// <summary>
        /// The delete-preset title and prompt appear as a pair in the confirmation dialog.
        /// </summary>
        public string WavesDeletePresetTitle { get { return Localization.Properties.Resources.WAVES_DELETE_PRESET; } }
        public string WavesDeletePresetPrompt { get { return Localization.Properties.Resources.WAVES_DELETE_PROMPT; } }
        public string WavesYes { get { return Localization.Properties.Resources.WAVES_YES; } }
        public string WavesNo { get { return Localization.Properties.Resources.WAVES_NO; } }
        /// <summary>
        /// This message is shown when a chosen save name belongs to a factory preset, which cannot
        /// be overwritten.
        /// </summary>
        public string WavesCannotSaveFactoryPreset { get { return Localization.Properties.Resources.WAVES_MVP_The_name_you_have_selected_is_reserved_for_a_factory_preset_and_cannot_be_overwritten_Please_enter_a_different_name; } }
        /// <summary>
        /// This message asks for confirmation before replacing an existing user preset with the
        /// same name.
        /// </summary>
        public string WavesOverwriteConfirmationMessage { get { return Localization.Properties.Resources.WAVES_MVP_The_name_you_have_selected_already_exists_would_you_like_to_overwrite_it_; } }
        public string WavesEqualizer { get { return Localization.Properties.Resources.SA_BTNEQUALIZER; } }
        /// <summary>
        /// The EQ preset keys are not numbered in the order of the properties, so change them one
        /// by one by name.
        /// </summary>
        public string WavesEQPresetFlat { get { return Localization.Properties.Resources.WAVES_EQ_PRESET_2; } }
        public string WavesEQPresetBlues { get { return Localization.Properties.Resources.WAVES_EQ_PRESET_20; } }
        public string WavesEQPresetClassic { get { return Localization.Properties.Resources.WAVES_EQ_PRESET_3; } }
        public string WavesEQPresetDance { get { return Localization.Properties.Resources.WAVES_EQ_PRESET_12; } }
        public string WavesEQPresetDJ_Set { get { return Localization.Properties.Resources.WAVES_EQ_PRESET_13; } }
        public string WavesEQPresetElectronic { get { return Localization.Properties.Resources.WAVES_EQ_PRESET_5; } }
        public string WavesEQPresetFolk { get { return Localization.Properties.Resources.WAVES_EQ_PRESET_8; } }
        public string WavesEQPresetHip_Hop_Hard { get { return Localization.Properties.Resources.WAVES_EQ_PRESET_27; } }
        public string WavesEQPresetHip_Hop_Soft { get { return Localization.Properties.Resources.WAVES_EQ_PRESET_26; } }
        public string WavesEQPresetIndie { get { return Localization.Properties.Resources.WAVES_EQ_PRESET_17; } }
        public string WavesEQPresetJazz { get { return Localization.Properties.Resources.WAVES_EQ_PRESET_4; } }
        public string WavesEQPresetLoudness { get { return Localization.Properties.Resources.WAVES_EQ_PRESET_11; } }
        public string WavesEQPresetLounge { get { return Localization.Properties.Resources.WAVES_EQ_PRESET_14; } }
        public string WavesEQPresetMetal { get { return Localization.Properties.Resources.WAVES_EQ_PRESET_15; } }
        /// <summary>
        /// This reuses the main movie preset key, so it always shows the same text as MovieLabel.
        /// </summary>
        public string WavesEQPresetMovies { get { return Localization.Properties.Resources.WAVES_MAIN_PRESET_2; } }
        public string WavesEQPresetOldies { get { return Localization.Properties.Resources.WAVES_EQ_PRESET_7; } }
        public string WavesEQPresetPiano { get { return Localization.Properties.Resources.WAVES_EQ_PRESET_18; } }
        public string WavesEQPresetPop { get { return Localization.Properties.Resources.WAVES_EQ_PRESET_21; } }
        public string WavesEQPresetR_and_B { get { return Localization.Properties.Resources.WAVES_EQ_PRESET_6; } }
        public string WavesEQPresetRock_Hard { get { return Localization.Properties.Resources.WAVES_EQ_PRESET_10; } }
        public string WavesEQPresetRock_Soft { get { return Localization.Properties.Resources.WAVES_EQ_PRESET_9; } }
        /// <summary>
        /// This key carries a _2 suffix, unlike the other EQ preset keys.
        /// </summary>
        public string WavesEQPresetSpeech { get { return Localization.Properties.Resources.WAVES_EQ_PRESET_16_2; } }
        public string WavesEQPresetTrip_hop { get { return Localization.Properties.Resources.WAVES_EQ_PRESET_25; } }
        public string WavesEQPresetUnplugged { get { return Localization.Properties.Resources.WAVES_EQ_PRESET_19; } }
        public string WavesEQPresetYour_Tube_Lecture { get { return Localization.Properties.Resources.WAVES_EQ_PRESET_22; } }
        public string WavesEQPresetYour_Tube_Music { get { return Localization.Properties.Resources.WAVES_EQ_PRESET_23; } }
        public string WavesEQPresetYour_Tube_TV { get { return Localization.Properties.Resources.WAVES_EQ_PRESET_24; } }
        /// <summary>
        /// These are the generic dialog button labels for the Waves pages.
        /// </summary>
        public string WavesOK { get { return Localization.Properties.Resources.WAVES_OK; } }
        public string WavesCancel { get { return Localization.Properties.Resources.WAVES_CANCEL; } }
        public string WavesCustomPreset { get { return Localization.Properties.Resources.WAVES_CUSTOM_PRESET; } }
        public string WavesSaveCustomPresetAs { get { return Localization.Properties.Resources.WAVES_SAVE_PRESET_AS; } }
        /// <summary>
        /// These are the section titles on the MaxxVoice Pro main page for speaker and microphone
        /// enhancement.
        /// </summary>
        public string WavesSpeakerEnhancementTitle { get { return Localization.Properties.Resources.WAVES_MVP_Speaker_Enhancement; } }
        public string WavesMicrophoneEnhancementTitle { get { return Localization.Properties.Resources.WAVES_MVP_Microphone_enhancement; } }
        /// <summary>
        /// The microphone preset names follow.
        /// </summary>
        public string PrivateChatLabel { get { return Localization.Properties.Resources.WAVES_MVP_Private_Chat; } }
        /// <summary>
        /// This shares its key with WavesMaxxBeamConferenceLabel, so both always show the same
        /// text.
        /// </summary>
        public string ConferenceLabel { get { return Localization.Properties.Resources.WAVES_MVP_Conference; } }
        public string NoisyBackgroundLabel { get { return Localization.Properties.Resources.WAVES_MVP_Noisy_Background; } }
        /// <summary>
        /// Each microphone effect has a label and a description property, read from MaxxVoice Pro
        /// keys.
        /// </summary>
        public string WavesMaxxNRLabel { get { return Localization.Properties.Resources.WAVES_MVP_MaxxNR; } }
        public string WavesMaxxNRDescription { get { return Localization.Properties.Resources.WAVES_MVP_Adaptive_Background_Noise_Reduction; } }
        public string WavesMaxxBeamLabel { get { return Localization.Properties.Resources.WAVES_MVP_MaxxBeam; } }
        public string WavesMaxxBeamDescription { get { return Localization.Properties.Resources.WAVES_MVP_Directional_Noise_Reduction_for_Integrated_Microphones; } }
        /// <summary>
        /// The three MaxxBeam mode labels pair with the eMaxxBeamMode values used by the radio
        /// selectors.
        /// </summary>
        public string WavesMaxxBeamOffLabel { get { return Localization.Properties.Resources.WAVES_MVP_Off; } }
        public string WavesMaxxBeamSingleSpeakerLabel { get { return Localization.Properties.Resources.WAVES_MVP_Single_Speaker; } }
        public string WavesMaxxBeamConferenceLabel { get { return Localization.Properties.Resources.WAVES_MVP_Conference; } }
        public string WavesMaxxECLabel { get { return Localization.Properties.Resources.WAVES_MVP_MaxxEC; } }
        public string WavesMaxxECDescription { get { return Localization.Properties.Resources.WAVES_MVP_Advanced_Echo_Cancellation; } }
        public string WavesDeEsserLabel { get { return Localization.Properties.Resources.WAVES_MVP_DeEsser; } }
        public string WavesDeEsserDescription { get { return Localization.Properties.Resources.WAVES_MVP_Sibilant_Sound_Attenuation; } }
        /// <summary>
        /// The tooltips from here to the end explain why a control is disabled.
        /// </summary>
        public string WavesBassBoostDisabledToolTip { get { return Localization.Properties.Resources.WAVES_BASS_BOOST_MESSAGE; } }
        public string WavesMaxxSpaceDisabledToolTip { get { return Localization.Properties.Resources.WAVES_MAXX_SPACE_MESSAGE; } }
        public string WavesMaxxStereoDisabledToolTip { get { return Localization.Properties.Resources.WAVES_MAXX_STEREO_MESSAGE; } }
        /// <summary>
        /// WavesMicrophoneMaxxBeamOn.DisabledToolTip returns this text when the effects are on but
        /// the internal microphone is not selected.
        /// </summary>
        public string WavesMaxxBeamDisabledToolTip { get { return Localization.Properties.Resources.WAVES_MVP_MaxxBeam_supports_your_computer_s_integrated_recording_device_only; } }
        /// <summary>
        /// The de-esser tooltip is the reverse case of MaxxBeam: it applies to external microphones
        /// only.
        /// </summary>
        public string WavesMaxxDeEsserDisabledToolTip { get { return Localization.Properties.Resources.WAVES_MVP_MaxxDeEsser_supports_external_microphones_only; } }
        /// <summary>
        /// MaxxEC has three separate disabled reasons, each with its own tooltip: the input is not
        /// the internal microphone, the output is not the internal speakers, or output processing
        /// is off.
        /// </summary>
        public string WavesMaxxEcNotInternalMicrophoneDisabledToolTip { get { return Localization.Properties.Resources.WAVES_MVP_MaxxEC_supports_your_computer_s_integrated_recording_device_only; } }
        public string WavesMaxxEcNotInternalSpeakersDisabledToolTip { get { return Localization.Properties.Resources.WAVES_MVP_MaxxEC_is_available_for_your_computer_s_internal_speakers_only; } }
        public string WavesMaxxEcNoOutputProcessingDisabledToolTip { get { return Localization.Properties.Resources.WAVES_MVP_MaxxEC_cannot_work_if_MaxxVoice_Pro_output_processing_is_disabled; } }
    }
}
