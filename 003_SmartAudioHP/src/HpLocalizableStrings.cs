/*
 * Supplies the localized texts the HP screens use by name. Each property reads one resource from
 * SmartAudio.Localization, sometimes adding punctuation or joining two resources. The static
 * constructor creates a single instance and registers it with SmartAudioStringTable before any
 * static member is first used. AudioControls is the only text chosen by code: it picks English,
 * traditional Chinese, simplified Chinese or a resource based on the current UI culture, and
 * IsChineseTraditional decides which Chinese variant applies.
 */
using System;
using System.Windows;
using SmartAudio.Localization;
namespace SmartAudio.HP
{
    /// <summary>
    /// Every getter reads its resource at the moment it is called, so nothing is cached in this
    /// instance.
    /// </summary>
    public class HpLocalizableStrings : SmartAudioStringTable
    {
        /// <summary>
        /// Set by the static constructor to the instance that is registered below.
        /// </summary>
        public static HpLocalizableStrings NamedStrings { get; set; }

        static HpLocalizableStrings()
        {
            NamedStrings = new HpLocalizableStrings();
            // Registration happens once per application domain, since a static constructor runs
            // only once.
            SmartAudioStringTable.RegisterStringTable(NamedStrings);
        }
        /// <summary>
        /// Compares in lower case, so "zh-Hant-TW" becomes "zh-hant-tw" and matches. "zh-CN" or
        /// "zh-Hans" matches none of the four prefixes and is treated as simplified.
        /// </summary>
        private static bool IsChineseTraditional
        {
            get
            {
                string cultureName = System.Globalization.CultureInfo.CurrentUICulture.Name.ToLower();
                return
                    cultureName.StartsWith("zh-hant")
                    || cultureName.StartsWith("zh-mo")
                    || cultureName.StartsWith("zh-hk")
                    || cultureName.StartsWith("zh-tw");
            }
        }
        /// <summary>
        /// Plain pass-throughs: each of these getters returns its named resource unchanged.
        /// </summary>
        public string OK { get { return SmartAudio.Localization.Properties.Resources.SA_OK; } }
        public string Cancel { get { return SmartAudio.Localization.Properties.Resources.SA_CANCEL; } }
        public string Close { get { return SmartAudio.Localization.Properties.Resources.SA_XAML_Close; } }
        public string DefaultEqProfileName { get { return SmartAudio.Localization.Properties.Resources.SA_BTNEQUALIZER; } }
        public string Minimize { get { return SmartAudio.Localization.Properties.Resources.SA_XAML_Minimize; } }

        // Jack Handling
        public string JackPoupupMessage { get { return SmartAudio.Localization.Properties.Resources.SA_MSG_WhichDevicePlugged; } }
        /// <summary>
        /// The JackRetask texts below name what a jack can be set to. JackRetaskEmpty reuses the
        /// generic unknown label.
        /// </summary>
        public string DisableJackConfirmation { get { return SmartAudio.Localization.Properties.Resources.SA_DisableJackConfirmationPopup; } }
        public string JackRetaskHeadphone { get { return SmartAudio.Localization.Properties.Resources.SA_CHeadPhones; } }
        public string JackRetaskHeadset { get { return SmartAudio.Localization.Properties.Resources.SA_MISC_Headset; } }
        public string JackRetaskMicrophone { get { return SmartAudio.Localization.Properties.Resources.SA_Microphone; } }
        public string JackRetaskFrontSpeakers { get { return SmartAudio.Localization.Properties.Resources.SA_FrontSpeakers; } }
        /// <summary>
        /// Joins two trimmed resources with a slash, so "Center " and " Subwoofer" give
        /// "Center/Subwoofer".
        /// </summary>
        public string JackRetaskCenterSpeakers { get { return SmartAudio.Localization.Properties.Resources.SA_Center.Trim() + "/" + SmartAudio.Localization.Properties.Resources.SA_Subwoofer.Trim(); } }
        public string JackRetaskRearSpeakers { get { return SmartAudio.Localization.Properties.Resources.SA_Surround; } }
        public string JackRetaskLineIN { get { return SmartAudio.Localization.Properties.Resources.SA_LineIn; } }
        public string JackRetaskLineOut { get { return SmartAudio.Localization.Properties.Resources.SA_LineOut; } }
        public string JackRetaskEmpty { get { return SmartAudio.Localization.Properties.Resources.SA_LBL_Unknown; } }

        //Audio HP.
        public string Volume { get { return SmartAudio.Localization.Properties.Resources.SA_HDR_Volume; } }
        public string MicrophoneBoost { get { return SmartAudio.Localization.Properties.Resources.SA_MicrophoneBoost; } }
        public string BoostInput { get { return SmartAudio.Localization.Properties.Resources.SA_BoostInput; } }
        public string DefaultDevice { get { return SmartAudio.Localization.Properties.Resources.SA_SetAsDefault; } }
        public string DefaultComDevice { get { return SmartAudio.Localization.Properties.Resources.SA_SetAsDefaultCommunicationDevice; } }
        public string NotPluggedIn { get { return SmartAudio.Localization.Properties.Resources.SA_XAML_TT_Device_Unplugged; } }
        public string MainVolume { get { return SmartAudio.Localization.Properties.Resources.SA_MainVolume; } }
        public string RecordingVolume { get { return SmartAudio.Localization.Properties.Resources.SA_LBL_RecordingVolume; } }
        public string AudioSmartSpeakers { get { return SmartAudio.Localization.Properties.Resources.SA_AudioSmartSpeakers; } }
        public string SA3_PlaybackDevices { get { return SmartAudio.Localization.Properties.Resources.SA_PlaybackDevices; } }
        public string SA3_RecordingDevices { get { return SmartAudio.Localization.Properties.Resources.SA_RecordingDevices; } }

        //Listening Experience localized strings.
        public string Master { get { return SmartAudio.Localization.Properties.Resources.SA_Master; } }
        public string ListeningExperience { get { return SmartAudio.Localization.Properties.Resources.SA_ListeningExperience; } }
        public string GraphicEqualizer { get { return SmartAudio.Localization.Properties.Resources.SA_GrpahicEqualizer; } }
        public string AudioEnhancements { get { return SmartAudio.Localization.Properties.Resources.SA_AudioEnhancements; } }
        public string Mute { get { return SmartAudio.Localization.Properties.Resources.SA_Mute; } }
        public string Detail { get { return SmartAudio.Localization.Properties.Resources.SA_Detail; } }
        public string Save { get { return SmartAudio.Localization.Properties.Resources.SA_Save; } }
        public string Bass { get { return SmartAudio.Localization.Properties.Resources.SA_Bass; } }
        public string Treble { get { return SmartAudio.Localization.Properties.Resources.SA_EFFECTS_ENV_TREBLE; } }
        public string DialogClarity { get { return SmartAudio.Localization.Properties.Resources.SA_DialogClarity; } }
        public string Music { get { return SmartAudio.Localization.Properties.Resources.SA_MUSIC; } }
        public string Voice { get { return SmartAudio.Localization.Properties.Resources.SA_VOICE; } }
        public string Movie { get { return SmartAudio.Localization.Properties.Resources.SA_Movie; } }
        public string SA3_InputThePresetName { get { return SmartAudio.Localization.Properties.Resources.SA_InputPresetNameOrSelectExistingPreset; } }
        /// <summary>
        /// Wraps the custom label in angle brackets, so "Custom" becomes "&lt;Custom&gt;".
        /// </summary>
        public string Custom { get { return '<' + SmartAudio.Localization.Properties.Resources.SA_XAML_Custom + '>'; } }

        //Recording Experience Client.
        public string RecordingExperience { get { return SmartAudio.Localization.Properties.Resources.SA_RecordingExperience; } }
        public string Device { get { return SmartAudio.Localization.Properties.Resources.SA_Device; } }
        /// <summary>
        /// NoiseCancellation returns the HP noise reduction resource. OptimizeForMicrophone and the
        /// next three read GALMEREX_SSP resources rather than SA_ ones.
        /// </summary>
        public string NoiseCancellation { get { return SmartAudio.Localization.Properties.Resources.SA_EnableHpNoiseReduction; } }
        public string OptimizeForMicrophone { get { return SmartAudio.Localization.Properties.Resources.GALMEREX_SSP_OPTIMIZE_MY_MICROPHONE_FOR; } }
        public string SA3_OnlyMyVoice { get { return SmartAudio.Localization.Properties.Resources.GALMEREX_SSP_ONLY_MY_VOICE; } }
        public string SA3_MultipleVoices { get { return SmartAudio.Localization.Properties.Resources.GALMEREX_SSP_MULTIPLE_VOICES; } }
        public string AutoSpeechRecognition { get { return SmartAudio.Localization.Properties.Resources.GALMEREX_SSP_ASR_MODE; } }


        //Advanced Settings Client.
        public string NoiseReduction { get { return SmartAudio.Localization.Properties.Resources.SA_NOISEREDUCTION; } }
        public string EchoCancellation { get { return SmartAudio.Localization.Properties.Resources.SA_XAML_AcousticEchoCancellation; } }
        public string AdvancedSettings { get { return SmartAudio.Localization.Properties.Resources.SA_AdvancedSettings; } }
        public string WindowsSoundProperties { get { return SmartAudio.Localization.Properties.Resources.SA_WindowsSoundProperties; } }
        public string LaunchMicrosoftSoundControl { get { return SmartAudio.Localization.Properties.Resources.SA_LaunchMicrosoftSoundControlPanel; } }
        public string DefaultSettings { get { return SmartAudio.Localization.Properties.Resources.SA_DefaultSettings; } }
        public string SA3_RestoreAllSettings { get { return SmartAudio.Localization.Properties.Resources.SA_Restore_All_Settings_to_Their_Default_Values; } }
        public string Launch { get { return SmartAudio.Localization.Properties.Resources.SA_Launch; } }
        public string Enable { get { return SmartAudio.Localization.Properties.Resources.SA_Enable; } }
        public string Disable { get { return SmartAudio.Localization.Properties.Resources.SA_Disable; } }
        public string Default { get { return SmartAudio.Localization.Properties.Resources.SA_XAML_Default; } }
        public string MultiStreaming { get { return SmartAudio.Localization.Properties.Resources.SA_EnableMultiStreaming; } }
        public string PlaybackMultiStreaming { get { return SmartAudio.Localization.Properties.Resources.SA_EnablePlaybackMultiStreaming; } }
        public string SA3_PlaybackMultiStreamingDesc { get { return SmartAudio.Localization.Properties.Resources.SA_PlaybackMultiStreamingDesc; } }
        public string RecordingMultiStreaming { get { return SmartAudio.Localization.Properties.Resources.SA_EnableRecordingMultiStreaming; } }
        public string RecordingMultiStreamingDesc { get { return SmartAudio.Localization.Properties.Resources.SA_RecordingMultiStreamingDesc; } }
        public string JackRetasking { get { return SmartAudio.Localization.Properties.Resources.SA_JackRetasking; } }
        public string JackRetaskingDesc { get { return SmartAudio.Localization.Properties.Resources.SA_JackRetaskingDesc; } }
        /// <summary>
        /// Both driver version labels read the same resource with a colon appended, so they always
        /// show identical text.
        /// </summary>
        public string AudioDriverVersion { get { return SmartAudio.Localization.Properties.Resources.SA_IFDRIVERVERSION + ":"; } }
        public string CodecDriverVersion { get { return SmartAudio.Localization.Properties.Resources.SA_IFDRIVERVERSION + ":"; } }
        public string Information { get { return SmartAudio.Localization.Properties.Resources.SA_HDR_Information; } }

        public string About
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_About;
            }
        }

        /// <summary>
        /// The first two letters of the UI culture name pick the branch, so "en-GB" and "en-US"
        /// both return "Audio Controls".
        /// </summary>
        public string AudioControls
        {
            get
            {
                string result = string.Empty;

                switch (System.Globalization.CultureInfo.CurrentUICulture.Name.Substring(0, 2))
                {
                    case "en":
                        result = "Audio Controls";
                        break;
                    // For any culture that starts with "zh", IsChineseTraditional picks between
                    // two hard-coded strings instead of using the resource.
                    case "zh":
                        {
                            if (IsChineseTraditional)
                                result = "音訊控制項";
                            else
                                result = "音频控件";
                        }
                        break;

                    // Every other language uses the localized resource.
                    default:
                        result = SmartAudio.Localization.Properties.Resources.SA_Title_AudioControls;
                        break;
                }

                // Falls back to the English text when the resource yields null or empty, so this
                // property never returns an empty string.
                if (string.IsNullOrEmpty(result))
                {
                    result = "Audio Controls";
                }

                return result;
            }
        }

    }
}
