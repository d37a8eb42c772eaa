/*
 * Represents one audio jack of a given CxIOJackType as a root item in the client tree and turns
 * that type into a localized display name. The name is looked up from the resource strings on each
 * read. A language change therefore only needs a property-change notification, which
 * OnLanguageChanged raises before passing the call to the base class. The virtual style and
 * visibility properties let subclasses change how the jack type is shown.
 */
using System;
using System.Windows;
using SmartAudio.Core;
using SmartAudio.Localization.Properties;

using CxHDAudioAPILib;

namespace SmartAudio.Core.Client
{
    public class AudioJackTypeClient : AudioClient
    {

        #region private members

        /// <summary>
        /// Backing value for JackType; the constructor sets it from its argument.
        /// </summary>
        CxIOJackType _jackType;

        // The labels an application may give the jack types; set by the jack popup of the Briveria
        // pages.
        public static string HeadPhoneJackString = string.Empty;
        public static string HeadsetJackString = string.Empty;
        public static string MicophoneJackString = string.Empty;
        public static string FrontSpeakersString = string.Empty;
        public static string CenterSpeakersString = string.Empty;
        public static string RearSpeakersString = string.Empty;
        public static string LineINString = string.Empty;
        public static string LineOutString = string.Empty;
        public static string PoweredSpeakersString = string.Empty;
        public static string EmptyString = string.Empty;

        #endregion

        public AudioJackTypeClient(CxHDAudioFactory audioFactory, CxIOJackType ioJackType)
       : base("Audio Jack Type Client", audioFactory)
        {
            // Marks the jack as a top-level entry, not a child of another client.
            IsRootItem = true;
            JackType = ioJackType;
        }

        public virtual CxIOJackType JackType
        {
            get { return _jackType; }
            set { _jackType = value; }
        }

        /// <summary>
        /// Computed from _jackType on every read. Types without a case, including any value outside
        /// the listed members, show the resource text for an unknown jack.
        /// </summary>
        public virtual string JackTypeName
        {
            get
            {
                switch (_jackType)
                {
                    case CxIOJackType.Headphone:
                        return Resources.SA_CHeadPhones;

                    case CxIOJackType.Microphone:
                        return Resources.SA_Microphone;

                    case CxIOJackType.FrontSpeaker:
                        return Resources.SA_FrontSpeakers;

                    case CxIOJackType.CenterSubWoofer:
                        // Trims each resource string before joining them with a slash, so padding
                        // in the resources does not surround the slash. For example, " Center "
                        // and "Subwoofer " give "Center/Subwoofer".
                        return Resources.SA_Center.Trim() + "/" + Resources.SA_Subwoofer.Trim();

                    case CxIOJackType.SurroundSpeaker:
                        return Resources.SA_Surround;

                    case CxIOJackType.LineIn:
                        return Resources.SA_LineIn;

                    case CxIOJackType.LineOut:
                        return Resources.SA_LineOut;

                    case CxIOJackType.Headset:
                        return Resources.SA_MISC_Headset;

                    default:
                        return Resources.SA_LBL_Unknown;
                }
            }
            set
            {
            }
        }

        /// <summary>
        /// Lets list and combo boxes that display the object directly show the localized jack name.
        /// </summary>
        public override string ToString()
        {
            return JackTypeName;
        }

        // Informational Label - Options Area..
        public virtual bool IsShowTypeInformationLabel
        {
            get { return true; }
        }
        /// <summary>
        /// Null means no style is supplied and the default look applies; subclasses override these
        /// to supply one.
        /// </summary>
        public virtual Style JackTypeImageStyle
        {
            get { return null; }
        }
        public virtual bool IsShowJackTypeImage
        {
            get { return true; }
        }
        public virtual Style JackTypeHeaderStyle
        {
            get { return null; }
        }

        /// <summary>
        /// The notification makes bindings read JackTypeName again, so they pick up the resource
        /// strings of the new language.
        /// </summary>
        public override bool OnLanguageChanged(object reserved)
        {
            FirePropertyChanged("JackTypeName");

            return base.OnLanguageChanged(reserved);
        }
    }
}
