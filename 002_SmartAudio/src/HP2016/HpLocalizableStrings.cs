/*
 * Supplies display text for the HP audio interface as read-only string properties, each built from
 * entries in the shared SmartAudio.Localization resources. A static constructor creates one
 * instance, stores it in NamedStrings and registers it with the SmartAudioStringTable base before
 * the class is first used, so the shared table is in place by the time any caller reads it. Most
 * getters pass a resource through unchanged. A few shape the text: one joins two entries with a
 * slash, one unescapes an ampersand, and two return a fixed English sentence when an
 * English-language check passes.
 */
namespace SmartAudio.HP2016
{
    using SmartAudio.Core;
    using SmartAudio.Localization;
    using System;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// The properties keep no state of their own. Every get reads its resource again instead of
    /// caching it, so each read returns whatever the resource lookup gives at that moment.
    /// </summary>
    public class HpLocalizableStrings : SmartAudioStringTable
    {
        #region Constructors
        /// <summary>
        /// Static constructors run once, before the first instance is created or any static member
        /// is referenced, so NamedStrings is already assigned when outside code first reads it.
        /// </summary>
        static HpLocalizableStrings()
        {
            // This instance is the one shared through NamedStrings. Creating it here does not
            // re-enter the static constructor, which is already running.
            NamedStrings = new HpLocalizableStrings();

            // Registration passes that same instance to the base class, so the registered table
            // and NamedStrings start out as one object.
            SmartAudio.Localization.SmartAudioStringTable.RegisterStringTable(NamedStrings);
        }
        #endregion
        #region Public Properties
        /// <summary>
        /// The setter is public, so any caller may swap in another instance. Only the instance made
        /// in the static constructor is passed to RegisterStringTable here, so a replacement
        /// assigned later is not registered by this class.
        /// </summary>
        public static HpLocalizableStrings NamedStrings { get; set; }

        /// <summary>
        /// Gets the OK
        /// </summary>
        public string OK
        {
            get
            {
                // Like most getters below, OK returns the resource exactly as stored, with no
                // trimming, unescaping or language check.
                return SmartAudio.Localization.Properties.Resources.SA_OK;
            }
        }

        /// <summary>
        /// Gets the Cancel
        /// </summary>
        public string Cancel
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_CANCEL;
            }
        }
        public string Close
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_XAML_Close;
            }
        }
        public string Minimize
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_XAML_Minimize;
            }
        }
        /// <summary>
        /// Gets the Mute.
        /// </summary>
        public string Mute
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_Mute;
            }
        }
     


        public string JackPoupupMessage
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_MSG_WhichDevicePlugged;
            }
        }

        public string DisableJackConfirmation
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_DisableJackConfirmationPopup;
            }
        }

        public string JackRetasking
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_JackRetasking;
            }
        }

        public string JackRetaskingDesc
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_JackRetaskingDesc;
            }
        }

        public string JackRetaskHeadphone
        {
            get
            {
                // The jack retask labels read general resources rather than jack-specific ones.
                // The headphone entry, for instance, reads SA_CHeadPhones, so editing that
                // resource also changes this label.
                return SmartAudio.Localization.Properties.Resources.SA_CHeadPhones;
            }
        }

        public string JackRetaskHeadset
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_MISC_Headset;
            }
        }
        public string JackRetaskMicrophone
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_Microphone;
            }
        }
        public string JackRetaskFrontSpeakers
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_FrontSpeakers;
            }
        }
        public string JackRetaskCenterSpeakers
        {
            get
            {
                // Both parts are trimmed before joining, so the slash sits directly against each
                // word. For example, entries stored as "Center " and " Subwoofer" give
                // "Center/Subwoofer". A new string is built on each read.
                return SmartAudio.Localization.Properties.Resources.SA_Center.Trim() + "/" + SmartAudio.Localization.Properties.Resources.SA_Subwoofer.Trim();
            }
        }
        public string JackRetaskRearSpeakers
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_Surround;
            }
        }
        public string JackRetaskLineIN
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_LineIn;
            }
        }
        public string JackRetaskLineOut
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_LineOut;
            }
        }
        
        public string JackRetaskEmpty
        {
            get
            {
                // An empty jack is labelled with the generic unknown-label resource,
                // SA_LBL_Unknown, rather than a string of its own.
                return SmartAudio.Localization.Properties.Resources.SA_LBL_Unknown;
            }
        }

        public string JackRetaskExternalSpeakers
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_XAML_ExternalSpeakers;
            }
        }

        /// <summary>
        /// Gets the SA_GeneralPage
        /// </summary>
        public string SA3_GeneralPage
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_GeneralPage;
            }
        }

        /// <summary>
        /// Gets the MultiStreaming
        /// </summary>
        public string MultiStreaming
        {
            get
            {
                // Only the title is read here. The matching description comes from
                // SA3_MultiStreamDescription, which is the one description getter that applies a
                // culture check.
                return SmartAudio.Localization.Properties.Resources.SA_MultiStreaming;
            }
        }

        /// <summary>
        /// Gets the MultiStreaming Description
        /// </summary>
        public string SA3_MultiStreamDescription
        {
            get
            {
                // Culture names such as "en-US" or "en-GB" start with "en-" and get the fixed
                // English sentence. The neutral name "en" has no hyphen, so it falls through to
                // the resource, as does "fr-FR" or any other language.
                if (System.Globalization.CultureInfo.CurrentUICulture.Name.StartsWith("en-"))
                    return "Listen to different audio sources on different speaker sets";
                return SmartAudio.Localization.Properties.Resources.SA_MultiStreamingDesc;
            }
        }

		  
        /// <summary>
        /// Gets the WindowsSoundProperties
        /// </summary>
        public string WindowsSoundProperties
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_WindowsSoundProperties;
            }
        }

       

        #endregion

        #region Tooltips_Strings

       

        /// <summary>
        /// Gets the DefaultSettings
        /// </summary>
        public string DefaultSettings
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_DefaultSettings;
            }
        }

        /// <summary>
        /// Audio Smart Speakers
        /// </summary>
        public string AudioSmartSpeakers
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_AudioSmartSpeakers;
            }
        }

        /// <summary>
        /// Gets the RebootForAffect
        /// </summary>
        public string RebootForAffect
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.RebootForAffectString;
            }
        }

		/// <summary>
        /// Gets the Output page
        /// </summary>
        public string SA3_OutputPageString
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_OutputPage;
            }
        }

        /// <summary>
        /// Gets the Enhancement Description
        /// </summary>
        public string EnhancementDesription
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_EnhancementDesription;
            }
        }

        /// <summary>
        /// Gets the Equalizer
        /// </summary>
        public string Equalizer
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_BTNEQUALIZER;
            }
        }

        public string Music
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_MUSIC;
            }
        }

        public string Voice
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_VOICE;
            }
        }

       

        /// <summary>
        /// Gets the Movie
        /// </summary>
        public string Movie
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_Movie;
            }
        }

       

      

       

        public string AudioEnhancements
        {
            get
            {
                // The resource may hold an XML-escaped ampersand; it is turned into a plain "&" so
                // the text shows one ampersand, for example "Audio &amp; Effects" becomes "Audio &
                // Effects".
                if (SmartAudio.Localization.Properties.Resources.SA_BOAudioEnhancements.Contains("&amp;"))
                {
                    // Replace changes every occurrence, so text with two escaped ampersands has
                    // both turned into plain ones, not just the first.
                    return SmartAudio.Localization.Properties.Resources.SA_BOAudioEnhancements.Replace("&amp;", "&");
                }
                else
                {
                    // Texts without "&amp;" are returned unchanged.
                    return SmartAudio.Localization.Properties.Resources.SA_BOAudioEnhancements;
                }
            }
        }

        public string Bass
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_Bass;
            }
        }

       

        public string Treble
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_EFFECTS_ENV_TREBLE;
            }
        }

        public string DialogClarity
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_DialogClarity;
            }
        }

        public string Custom
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_XAML_Custom;
            }
        }

        public string Save
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_Save;
            }
        }

        public string EnterPresetName
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.EnterPresetNameString;
            }
        }

        public string DeleteString
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_V71_Delete;
            }
        }

        public string SA_InputThePresetName
        {
            get
            {
                // This uses GlobalDefinitions.IsEnglish rather than the CurrentUICulture prefix
                // test used for the multi-streaming description, so each English override follows
                // its own check. When IsEnglish is false, the localized prompt is read instead.
                if (GlobalDefinitions.IsEnglish)
                {
                    return "Input a preset name or select an existing one";
                }

                return SmartAudio.Localization.Properties.Resources.SA_InputPresetNameOrSelectExistingPreset;
            }
        }

        public string SelectPresetToDelete
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SelectPresetToDeleteString;
            }
        }

        public string AreYouSure
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.AreYouSureString;
            }
        }

        /// <summary>
        /// Gets the Input page
        /// </summary>
        public string InputPage
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_InputPage;
            }
        }

        /// <summary>
        /// Gets the Noise Cancellation
        /// </summary>
        public string NoiseCancellation
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_NoiseCancellation;
            }
        }

        /// <summary>
        /// Gets the Noise Cancellation description
        /// </summary>
        public string NoiseCancelDescription
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_NoiseCancelDescription;
            }
        }

        /// <summary>
        /// Gets the SA3_OnlyMyVoice
        /// </summary>
        public string SA3_OnlyMyVoice
        {
            get
            {
                // The two voice-mode labels read GALMEREX_SSP_ resource entries rather than SA_
                // ones, but like the plain getters they return the text unchanged.
                return SmartAudio.Localization.Properties.Resources.GALMEREX_SSP_ONLY_MY_VOICE;
            }
        }

        /// <summary>
        /// Gets the SA3_MultipleVoices
        /// </summary>
        public string SA3_MultipleVoices
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.GALMEREX_SSP_MULTIPLE_VOICES;
            }
        }

        /// <summary>
        /// Gets the NoiseReduction
        /// </summary>
        public string NoiseReduction
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_NOISEREDUCTION;
            }
        }

        /// <summary>
        /// Gets the Echo Cancellation
        /// </summary>
        public string EchoCancellation
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_XAML_AcousticEchoCancellation;
            }
        }
        public string Information
        {
            get
            {
                // Information is the last getter. Like the plain ones above it, it hands back the
                // resource's text as stored, including any spacing, with no English override.
                return SmartAudio.Localization.Properties.Resources.SA_Information;
            }
        }

        #endregion
    }
}
