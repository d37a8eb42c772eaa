/*
 * Supplies the user-interface text as instance properties: most read an entry of the Resources
 * string table, a few return fixed English text, and several reshape the entry when the current UI
 * culture is English. The static constructor builds one instance, stores it in NamedStrings and
 * hands it to RegisterStringTable, so registration happens once, before any static member or new
 * instance of this type is first used. The private culture checks read CurrentUICulture on every
 * call, and no getter caches its result, so text follows culture changes made after registration.
 */
#region

using System.Globalization;
using SmartAudio.Localization;
using SmartAudio.Localization.Properties;

#endregion

namespace SmartAudio.HPDyson
{
    /// <summary>
    /// Holds no instance state; every property computes its text from Resources or from a literal
    /// when read, so any instance returns the same values as NamedStrings.
    /// </summary>
    public class HpLocalizableStrings : SmartAudioStringTable
    {
        /// <summary>
        /// Runs once, before NamedStrings or any other static member is first touched or the first
        /// instance is created.
        /// </summary>
        static HpLocalizableStrings()
        {
            // Registration uses this instance only; assigning NamedStrings later through its
            // public setter swaps the stored reference but does not call RegisterStringTable
            // again.
            NamedStrings = new HpLocalizableStrings();            
            RegisterStringTable(NamedStrings);
        }
        public static HpLocalizableStrings NamedStrings { get; set; }

        private static bool IsEnglish
        {
            get
            {
                // Lower-cases the culture name and needs the hyphen: "en-US" gives "en-us" and
                // passes, while the neutral name "en" fails and counts as not English.
                return CultureInfo.CurrentUICulture.Name.ToLower().StartsWith("en-");
                
            }
        }

        private static bool IsChineseTraditional
        {
            get
            {
                // Compares the lower-cased name by prefix, so script-tagged names such as
                // "zh-Hant-TW" match through "zh-hant", and region names "zh-TW", "zh-HK" and
                // "zh-MO" match directly.
                string currentculture = CultureInfo.CurrentUICulture.Name.ToLower();
                return currentculture.StartsWith("zh-hant")
                || currentculture.StartsWith("zh-mo") || currentculture.StartsWith("zh-hk")
                || currentculture.StartsWith("zh-tw");
            }
        }

        private static bool IsChineseSimplfied
        {
            get
            {
                string currentculture = CultureInfo.CurrentUICulture.Name.ToLower();
                // Any other "zh-" name falls here: "zh-CN" and "zh-Hans-HK" count as Simplified,
                // while "zh-HK" is taken by the Traditional check first, and a bare "zh" matches
                // neither check.
                return currentculture.StartsWith("zh-") && !IsChineseTraditional;
            }
        }

        public string AudioControls
        {
            get
            {
                // Fixed English text, returned unchanged for every culture, unlike the
                // neighbouring properties that read Resources.
                return "Audio Control";
            }
        }
        /// <summary>
        /// From here on each getter reads its Resources entry on every call; nothing is cached, so
        /// a culture change shows up on the next read.
        /// </summary>
        public string OK
        {
            get
            {
                return Resources.SA_OK;
            }
        }
        public string Cancel
        {
            get
            {
                return Resources.SA_CANCEL;
            }
        }
        public string Close
        {
            get
            {
                return Resources.SA_XAML_Close;
            }
        }

        public string Minimize
        {
            get
            {
                return Resources.SA_XAML_Minimize;
            }
        }


        //Audio control jacks retasking
        public string JackPoupupMessage
        {
            get
            {
                // Property names and entry names differ throughout this class, as here, so trace a
                // label by the Resources entry its getter reads rather than by the property name.
                return Resources.SA_MSG_WhichDevicePlugged;
            }
        }

        public string DisableJackConfirmation
        {
            get
            {
                return Resources.SA_DisableJackConfirmationPopup;
            }
        }

        public string JackRetaskHeadphone
        {

            // Jack retasking labels reuse general device entries rather than retask-specific ones,
            // so editing an entry such as SA_CHeadPhones also changes any other text that reads
            // it.
            get { return Resources.SA_CHeadPhones; }

        }
        public string JackRetaskHeadset
        {
            get { return Resources.SA_MISC_Headset; }
        }

        public string JackRetaskMicrophone
        {
            get { return Resources.SA_Microphone; }
        }

        public string JackRetaskFrontSpeakers
        {
            get { return Resources.SA_FrontSpeakers; }
        }

        public string JackRetaskCenterSpeakers
        {
            // Trims each entry before joining them with a slash, so padding in either entry does
            // not end up around the slash: entries "Center " and " Subwoofer" would give
            // "Center/Subwoofer".
            get { return Resources.SA_Center.Trim() + "/" + Resources.SA_Subwoofer.Trim(); }
        }

        public string JackRetaskRearSpeakers
        {
            get { return Resources.SA_Surround; }
        }

        public string JackRetaskLineIN
        {
            get { return Resources.SA_LineIn; }
        }

        public string SA_JackMicIN
        {
            get { return Resources.JackMicIN; }
        }

        public string JackRetaskLineOut
        {
            get { return Resources.SA_LineOut; }
        }

        public string JackRetaskEmpty
        {
            // An empty jack is labelled with the generic unknown entry, shared with any other text
            // that reads it.
            get { return Resources.SA_LBL_Unknown; }
        }

        public string Volume
        {
            get { return Resources.SA_HDR_Volume; }
        }

        public string MicrophoneBoost
        {
            get { return Resources.SA_MicrophoneBoost; }
        }

        public string BoostInput
        {
            get { return Resources.SA_BoostInput; }
        }

        public string DefaultDevice
        {
            get { return Resources.SA_SetAsDefault; }
        }

        public string DefaultComDevice
        {
            get { return Resources.SA_SetAsDefaultCommunicationDevice; }
        }

        public string NotPluggedIn
        {
            get { return Resources.SA_XAML_TT_Device_Unplugged; }
        }
        //Audio control start

        //Master volume control 

        public string MainVolume
        {
            get { return Resources.SA_MainVolume; }
        }

        //Audio control End


        //Settings Tab 
        public string RecordingVolume
        {
            get { return Resources.SA_LBL_RecordingVolume; }
        }


        public string AudioSmartSpeakers
        {
            get { return Resources.SA_AudioSmartSpeakers; }
        }

        public string PlaybackDevice
        {

            get { return Resources.SA_PlaybackDevices; }

        }

        public string RecordingDevice
        {
            get { return Resources.SA_RecordingDevices; }
        }

        public string Master
        {
            get { return Resources.SA_Master; }
        }
        //Settings Tab End




        //Playback Experience 
        public string ListeningExperience
        {
            get { return Resources.SA_ListeningExperience; }
        }

        public string GraphicEqualizer
        {
            
            // The Resources entry is spelled SA_GrpahicEqualizer, and the getter must keep that
            // spelling to compile against the generated property.
            get { return Resources.SA_GrpahicEqualizer; }
        }

        public string AudioEnhancements
        {
            
            get { return Resources.SA_AudioEnhancements; }
        }

        public string Mute
        {
            get { return Resources.SA_Mute; }
        }

        public string Detail
        {
            get { return Resources.SA_Detail; }
        }

        public string Save
        {

            get { return Resources.SA_Save; }
        }

        public string Bass
        {

            get { return Resources.SA_Bass; }
        }

        public string Treble
        {

            get { return Resources.SA_EFFECTS_ENV_TREBLE; }
        }

        public string DialogClarity
        {

            // Lower-cases the entry with the current culture's casing rules, so every language
            // gets an all-lower-case label, e.g. "Dialog Clarity" would become "dialog clarity".
            get { return Resources.SA_DialogClarity.ToLower(); }
        }

        public string SA3_Surround
        {
            // Fixed English text; it does not read SA_Surround, which JackRetaskRearSpeakers uses,
            // so this label stays the same in every culture.
            get { return "Surround"; }
        }

        public string Music
        {

            get { return Resources.SA_MUSIC; }
        }

        public string Voice
        {

            get { return Resources.SA_VOICE; }
        }

        public string Movie
        {

            get { return Resources.SA_Movie; }
        }

        public string SA_InputThePresetName
        {
            get
            {
                return Resources.SA_InputPresetNameOrSelectExistingPreset;
            }
        }

        public string Custom
        {
            get { return Resources.SA_XAML_Custom; }
        }

        public string SA_Meter
        {
            get { return Resources.Meter; }
        }
        public string SA_Feet
        {
            get { return Resources.Feet; }
        }
        public string SA_RoomCorrection
        {
            get { return Resources.RoomCorrection; }
        }

        public string SA_EnableRoomCorrection
        {
            get { return Resources.EnableRoomCorrection; }
        }
        public string SA_RoomCorrectionWorks
        {
            get
            {
                return Resources.RoomCorrectionWorks;
            }
        }

        public string SA_RoomCorrectionDesc
        {
            get
            {
                return Resources.RoomCorrectionDesc;
            }
        }
        public string SA_SpeakerConfiguration
        {
            get
            {
                return Resources.SpeakerConfiguration;
            }
        }

        public string Stereo
        {
            get { return Resources.SA_Stereo; }
        }
        public string Quadraphonic
        {
            get
            {
                return Resources.SA_Quadraphonic;
            }
        }

        public string SA_FiveOneSpeaker
        {
            get
            {
                return Resources.FiveOneSpeaker;
            }
        }

        public string SA_OptionalSpeakers
        {
            get { return Resources.OptionalSpeakers; }
        }

        public string SA_Fullrangespeakers
        {
            get
            {
                return Resources.Fullrangespeakers;
            }
        }

        public string Center
        {
            // Returns the entry untrimmed, whereas JackRetaskCenterSpeakers trims it before
            // joining it with Subwoofer.
            get { return Resources.SA_Center; }
        }

        public string Subwoofer
        {
            get { return Resources.SA_Subwoofer; }
        }
        public string SA_Rearpair
        {
            get { return Resources.Rearpair; }
        }
        public string SA_Sidepair
        {
            get { return Resources.Sidepair; }
        }

        public string SA_Frontleftandright
        {
            get { return Resources.Frontleftandright; }
        }

        public string SA_Surroundspeakers
        {
            get { return Resources.Surroundspeakers; }
        }        

        public string SA_EnableBassManagement
        {
            get
            {
                return Resources.EnableBassManagement;
            }
        }
        public string SA_SwapCenterSubwooferOutput
        {
            get
            {
                return Resources.SwapCenterSubwooferOutput;
            }
        }
        public string SA_SpeakerFill
        {
            get
            {
                return Resources.SpeakerFill;
            }
        }
        public string SA_HeadphoneVirtualization
        {
            get { return Resources.HeadphoneVirtualization; }
        }

        public string SA_Virtualsurround
        {
            get { return Resources.Virtualsurround; }
        }

        public string SA_ANALOG
        {
            get
            {
                return Resources.ANALOG;
            }
        }

        public string SA_FrontPanel
        {
            get { return Resources.FrontPanel; }
        }

        public string SA_BackPanel
        {
            get { return Resources.BackPanel; }
        }

        public string Speakers
        {
            get { return Resources.SA_MISC_SPEAKERS; }
        }

        public string Headphone
        {
            get { return Resources.SA_MISC_Headphone; }
        }

        public string SA_SideSpeakerOut
        {
            get { return Resources.SideSpeakerOut; }
        }

        public string SA_FrontSpeakerOut
        {
            get { return Resources.FrontSpeakerOut; }
        }
        public string SA_CenterSubwooferSpeakerOut
        {
            get
            {
                return Resources.CenterSubwooferSpeakerOut;
            }
        }
        public string SA_RearSpeakerOut
        {
            get { return Resources.RearSpeakerOut; }
        }


        //Playback Experience End


        //Recording Experience
        public string RecordingExperience
        {
            get { return Resources.SA_RecordingExperience; }
        }

        public string Device
        {
            get { return Resources.SA_Device; }
        }

        public string NoiseCancellation
        {

            // Reads the noise-reduction entry SA_EnableHpNoiseReduction, while the NoiseReduction
            // property below reads HelpMic1; keep the two apart when editing either.
            get { return Resources.SA_EnableHpNoiseReduction; }
        }

        public string OptimizeForMicrophone
        {

            // The recording labels from here through AutoSpeechRecognition read GALMEREX_SSP_
            // entries instead of SA_ entries.
            get { return Resources.GALMEREX_SSP_OPTIMIZE_MY_MICROPHONE_FOR; }
        }

        public string SA_OnlyMyVoice
        {

            get { return Resources.GALMEREX_SSP_ONLY_MY_VOICE; }
        }

        public string SA_MultipleVoices
        {

            get { return Resources.GALMEREX_SSP_MULTIPLE_VOICES; }
        }

        public string AutoSpeechRecognition
        {

            get { return Resources.GALMEREX_SSP_ASR_MODE; }
        }

        public string NoiseReduction
        {
            get
            {
                // Non-English cultures get HelpMic1 as is; English ones get each exact,
                // case-sensitive "cancellation" replaced by "Suppression", so "noise cancellation"
                // would become "noise Suppression" and a capitalised "Cancellation" is left alone.
                return !IsEnglish? Resources.HelpMic1 : Resources.HelpMic1.Replace("cancellation","Suppression");
            }
        }

        public string EchoCancellation
        {
            get { return Resources.SA_XAML_AcousticEchoCancellation; }
        }

        public string AttachDevice
        {
            get
            {
                // For English cultures keeps the first character and lower-cases the rest with the
                // current culture, e.g. "ATTACH AUDIO DEVICE" would become "Attach audio device";
                // this needs the entry to hold at least one character, since Substring(0, 1)
                // throws on an empty string.
                return !IsEnglish ? Resources.SA_MISC_ATTACH_AUDIO_DEVICE : Resources.SA_MISC_ATTACH_AUDIO_DEVICE.Substring(0, 1) + Resources.SA_MISC_ATTACH_AUDIO_DEVICE.Substring(1).ToLower();
            }
        }

        public string SA_MonoNoiseReduction
        {
            get
            {
                return Resources.MonoNoiseReduction;
            }
        }
        public string SA_MonoEchoCancel
        {
            get
            {
                return Resources.MonoEchoCancel;
            }
        }

        //Recording Experience End
        //Settings
        public string AdvancedSettings
        {
            get { return Resources.SA_AdvancedSettings; }
        }

        public string WindowsSoundProperties
        {

            // Applies in every culture, not only English: each exact, case-sensitive "Properties"
            // becomes "Property", and text without that word passes through unchanged.
            get { return Resources.SA_WindowsSoundProperties.Replace("Properties","Property"); }
        }

        public string LaunchMicrosoftSoundControl
        {
            get { return Resources.SA_LaunchMicrosoftSoundControlPanel; }
        }

        public string DefaultSettings
        {

            get { return Resources.SA_DefaultSettings; }
        }

        public string SA_RestoreAllSettings
        {
            get
            {
                return Resources.RestoreAllSettings;
            }
        }        

        public string Launch
        {
            get { return Resources.SA_Launch; }
        }

        public string Enable
        {
            get { return Resources.SA_Enable; }
        }

        public string Disable
        {
            get { return Resources.SA_Disable; }
        }

        public string Default
        {
            get { return Resources.SA_XAML_Default; }
        }

        public string MultiStreaming
        {
            get { return Resources.SA_EnableMultiStreaming; }
        }

        public string SA3_MultiStreamingDesc
        {
            get { return Resources.MultiStreamingDesc; }
        }

        public string PlaybackMultiStreaming
        {
            // Non-English cultures read the resource entry; English cultures get fixed text, so an
            // edit to the English resource entry has no effect here.
            get { return !IsEnglish ? Resources.SA_EnablePlaybackMultiStreaming:"Enable playback multi-streaming"; }
        }

        public string RecordingMultiStreaming
        {
            // Unlike PlaybackMultiStreaming, this reads its entry for every culture, English
            // included.
            get { return Resources.SA_EnableRecordingMultiStreaming; }
        }
        public string RecordingMultiStreamingDesc
        {
            get { return Resources.SA_RecordingMultiStreamingDesc; }
        }

        public string JackRetasking
        {
            get { return Resources.SA_JackRetasking; }
        }

        public string JackRetaskingDesc
        {
            get { return Resources.SA_JackRetaskingDesc; }
        }
        //Settings End

        //Information
        public string AudioDriverVersion
        {
            // Appends a colon to the version label, e.g. an entry "Driver Version" would show as
            // "Driver Version:".
            get { return Resources.SA_IFDRIVERVERSION + ":"; }
        }

        public string CodecDriverVersion
        {
            // Reads the same entry and adds the same colon as AudioDriverVersion, so both labels
            // always show identical text.
            get { return Resources.SA_IFDRIVERVERSION + ":"; }
        }


        public string Information
        {
            get { return Resources.SA_HDR_Information; }
        }
        //Tray Icon Context Menu
        public string About
        {
            get { return Resources.SA_About; }
        }
    }
}
