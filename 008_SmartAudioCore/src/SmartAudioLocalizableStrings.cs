/*
 * Exposes localized strings as instance properties, each reading one entry of the Resources class
 * on every get, with no caching here. A static constructor creates the single instance, stores it
 * in NamedStrings and passes it to RegisterStringTable, so the table is registered only once some
 * code first touches this class.
 */
using SmartAudio.Localization;
using SmartAudio.Localization.Properties;

namespace SmartAudio.Core
{
    public class SmartAudioLocalizableStrings : SmartAudioStringTable
    {
        /// <summary>
        /// Runs once, before the first static member access or first instance creation; the
        /// instance it builds here does not run it again.
        /// </summary>
        static SmartAudioLocalizableStrings()
        {
            NamedStrings = new SmartAudioLocalizableStrings();
            RegisterStringTable(NamedStrings);
        }


        /// <summary>
        /// DriverVersion reads SA_IFDRIVERVERSION: property names and resource keys follow
        /// different naming, so find a string by its key when editing its text.
        /// </summary>
        public string DriverVersion
        {
            get
            {
                return Resources.SA_IFDRIVERVERSION;
            }
        }

        public string APIVersion
        {
            get
            {
                return Resources.SA_CxHDAudioAPIVersion;
            }
        }

        public string SAVersion
        {
            get
            {
                return Resources.SA_IFSSVERSION;
            }
        }
        public string AboutHeader
        {
            get
            {
                return Resources.SA_About;
            }
        }

        public string UnknownLabel
        {
            get
            {
                return Resources.SA_LBL_Unknown;
            }
        }

        public string Yes
        {
            get
            {
                return Resources.SA_BTN_Yes;
            }
        }

        public string No
        {
            get
            {
                return Resources.SA_BTN_No;
            }
        }
        public string Ok
        {
            get
            {
                return Resources.SA_OK;
            }
        }

        /// <summary>
        /// Reads SA_DEVLINEOUT, a key that shares nothing with the property name.
        /// </summary>
        public string JackPopupSettingsMessage
        {
            get
            {
                return Resources.SA_DEVLINEOUT;
            }
        }


        public string MuteLabel
        {
            get
            {
                return Resources.SA_Mute;
            }
        }

        public string LevelsHeader
        {
            get
            {
                return Resources.SA_MENU_Levels;
            }

        }

        public string MicBoostLabel
        {
            get
            {
                return Resources.SA_MicrophoneBoost;
            }
        }

        public string RecordingVolumeLabel
        {
            get
            {
                return Resources.SA_LBL_RecordingVolume;
            }
        }


        /// <summary>
        /// Reads an SRS_ key, unlike the SA_ keys used by the other properties.
        /// </summary>
        public string InternalSpeakers
        {
            get
            {
                return Resources.SRS_Internal_Speakers_Button_Label;
            }
        }
        public string Headphones
        {
            get
            {
                return Resources.SA_CHeadPhones;
            }
        }

        public string ExternalSpeakers
        {
            get
            {
                return Resources.SA_XAML_ExternalSpeakers;
            }
        }

        public string Speakers
        {
            get
            {
                return Resources.SA_MISC_SPEAKERS;
            }
        }

        public string HDAudio2ndOutput
        {
            get
            {
                return Resources.SA_EP_HD_AUDIO_2ND_OUTPUT;
            }
        }


        /// <summary>
        /// The new modifier hides the base class's NamedStrings, so code reading it through
        /// SmartAudioStringTable gets the base member, not this typed instance. The setter is
        /// public and does not call RegisterStringTable, so a replacement instance is not
        /// registered.
        /// </summary>
        public new static SmartAudioLocalizableStrings NamedStrings { get; set; }

        public string ExternalMicrophone
        {
            get
            {
                return Resources.SA_MISC_EXTERNAL_MICROPHONE;
            }
        }
        public string InternalMicrophone
        {
            get
            {
                return Resources.SA_MISC_INTERNAL_MICROPHONE;
            }
        }
    }
}
