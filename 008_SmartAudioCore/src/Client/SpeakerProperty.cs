/*
 * Holds the current speaker type, speaker size, speaker model and headphone model, and keeps each
 * one stored as a 32-bit value under the runtime variables key in the local machine registry.
 * Every setter stores the field, writes it through a Save method and raises a property-changed
 * notification whose name equals the registry value name. The Init methods read the stored values
 * back and replace missing or out-of-range ones with defaults that are written back. The
 * constructor runs the size, type and model Init methods in that order. Save methods do not throw:
 * failures are logged and reported as false.
 */
namespace SmartAudio.Core.Client
{
    using global::System;
    using global::System.CodeDom.Compiler;
    using global::System.Collections.Generic;
    using global::System.Globalization;
    using global::System.Reflection;
    using global::System.Runtime.CompilerServices;
    using global::System.Runtime.InteropServices;
    using global::System.Windows.Input;
    using global::Microsoft.Win32;
    using global::SmartAudio.Core;
    using global::SmartAudio.Core.WinSDKHelpers;
    using global::SmartAudio.Core.PInvoke;


    public class SpeakerProperty : AudioClient
    {
        /// <summary>
        /// This string is both the registry value name and the name passed to FirePropertyChanged,
        /// so listeners that match on "SpeakerType" depend on it staying equal to the property
        /// name.
        /// </summary>
        public const string _SpeakerTypeRegValue = "SpeakerType";
        /// <summary>
        /// Holds the last non-zero speaker type written through the SpeakerType setter or through
        /// the fallbacks in the Init and Get methods.
        /// </summary>
        private const string _LastSelectableSpeakerTypeRegValue = "LastSelectableSpeakerType";
        private const string _SpeakerSizeRegValue = "SpeakerSize";
        private const string _SpeakerModelRegValue = "SpeakerModel";
        private const string _HeadphoneModelRegValue = "HeadphoneModel";
        /// <summary>
        /// Kept as a plain int rather than eSpeakerTypes; InitSpeakerTypeSelection accepts any
        /// positive value, not only declared members.
        /// </summary>
        private int _speakerType;
        private eSpeakerSizes _speakerSize;
        private eSpeakerModels _speakerModel;
        /// <summary>
        /// The constructor does not call InitHeadphoneModelSelection, so this stays at its default
        /// 0, the first declared headphone model, until that method or the setter runs.
        /// </summary>
        private eHeadphoneModels _headphoneModel;

        public enum eSpeakerTypes
        {
            Unknown = -1,
            InternalSpeakers,
            Headphones,
            ExternalSpeakers,
            CustomHeadphones,
            CustomSpeakers,
            Last
        };

        /// <summary>
        /// Unknown (-1) and Last (3) act as exclusive bounds in InitSpeakerSizeSelection, so only 0
        /// to 2 are accepted from the registry.
        /// </summary>
        public enum eSpeakerSizes
        {
            Unknown = -1,
            Small,
            Medium,
            Large,
            Last
        };

        /// <summary>
        /// Not range-checked on load: InitSpeakerModelSelection casts any stored integer to this
        /// type.
        /// </summary>
        public enum eSpeakerModels
        {
            Unknown = -1,
            Torritix_AY410,
            Torritix_AX210,
            Torritix_AX510,
            Last
        };


        /// <summary>
        /// Unknown (-1) and Last (17) limit the stored values accepted by
        /// InitHeadphoneModelSelection to 0 through 16.
        /// </summary>
        public enum eHeadphoneModels
        {
            Unknown = -1,
            Pelbenia_50_50,
            Pelbenia_Aviator,
            Pelbenia_Chops_Buds,
            Pelbenia_Chops_In_Ear,
            Pelbenia_Fix_Buds,
            Pelbenia_Fix_In_Ear,
            Pelbenia_Heavy_Medal,
            Pelbenia_Hesh,
            Pelbenia_Icon_2,
            Pelbenia_Ink_d,
            Pelbenia_Lowrider,
            Pelbenia_Merge,
            Pelbenia_Mix_Master,
            Pelbenia_Riff,
            Pelbenia_Skullcrushers,
            Pelbenia_Smokin_Buds,
            Pelbenia_Uprock,
            Last
        };

        public SpeakerProperty(CxHDAudioAPILib.CxHDAudioFactory audioFactory) : base("Speaker Property", audioFactory)
        {
            this.InitSpeakerSizeSelection();
            this.InitSpeakerTypeSelection();
            this.InitSpeakerModelSelection();
        }

        public int SpeakerType
        {
            get
            {
                return this._speakerType;
            }
            set
            {
                this._speakerType = value;
                this.SaveSpeakerType(value);
                // Zero is still saved as the current type but never as the last selectable type;
                // for example, setting 3 and then 0 leaves SpeakerType at 0 and
                // LastSelectableSpeakerType at 3.
                if (value != 0)
                {
                    this.SaveLastSelectableSpeakerType(value);
                }
                // The notification is raised whatever the Save calls returned, since their results
                // are not checked here.
                base.FirePropertyChanged(_SpeakerTypeRegValue);
            }
        }

        public eSpeakerSizes SpeakerSize
        {
            get
            {
                return this._speakerSize;
            }
            set
            {
                this._speakerSize = value;
                // The cast stores the enum's underlying integer; for example, Large is written as
                // 2.
                this.SaveSpeakerSize((int)value);
                base.FirePropertyChanged(_SpeakerSizeRegValue);
            }
        }

        public eSpeakerModels SpeakerModel
        {
            get
            {
                return this._speakerModel;
            }
            set
            {
                this._speakerModel = value;
                this.SaveSpeakerModel((int)value);
                base.FirePropertyChanged(_SpeakerModelRegValue);
            }
        }
        public eHeadphoneModels HeadphoneModel
        {
            get
            {
                return this._headphoneModel;
            }
            set
            {
                this._headphoneModel = value;
                this.SaveHeadphoneModel((int)value);
                base.FirePropertyChanged(_HeadphoneModelRegValue);
            }
        }

        /// <summary>
        /// Returns true only when RegistryUtils reports a successful write; a false result and an
        /// exception are both logged as fatal and return false.
        /// </summary>
        private bool SaveSpeakerSize(int speakerSize)
        {
            try
            {
                var retVal = RegistryUtils.WriteInt32(RegistryHive.LocalMachine, SmartAudioRTVariables.RuntimeVariablesRegistryKey, _SpeakerSizeRegValue, speakerSize);
                if (!retVal)
                    SmartAudioLog.Log("SpeakerProperty::SaveSpeakerSize()", Severity.FATALERROR, "Failed to write: " + RegistryUtils.GetKeyAndValueNameAsString(RegistryHive.LocalMachine, SmartAudioRTVariables.RuntimeVariablesRegistryKey, _SpeakerSizeRegValue, speakerSize.GetType()));
                return retVal;
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SpeakerProperty::SaveSpeakerSize", Severity.FATALERROR, e);
                return false;
            }
        }

        public bool SaveSpeakerType(int speakerType)
        {
            try
            {
                var retVal = RegistryUtils.WriteInt32(RegistryHive.LocalMachine, SmartAudioRTVariables.RuntimeVariablesRegistryKey, _SpeakerTypeRegValue, speakerType);

                if (!retVal)
                {
                    SmartAudioLog.Log("SpeakerProperty::SaveSpeakerType()", Severity.FATALERROR, "Failed to write: " + RegistryUtils.GetKeyAndValueNameAsString(RegistryHive.LocalMachine, SmartAudioRTVariables.RuntimeVariablesRegistryKey, _SpeakerTypeRegValue, speakerType.GetType()));
                }
                else
                {
                    // Unlike the other Save methods, a successful write is also logged here,
                    // together with the saved value.
                    SmartAudioLog.Log("SpeakerProperty::SaveSpeakerType", Severity.INFORMATION, "Speaker type successfully saved -> " + speakerType);
                }

                return retVal;
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SpeakerProperty::SaveSpeakerType", Severity.FATALERROR, e);
                return false;
            }
        }

        /// <summary>
        /// Public and called both from the SpeakerType setter and from the fallbacks in
        /// InitSpeakerTypeSelection and GetLastSelectableSpeakerType.
        /// </summary>
        public bool SaveLastSelectableSpeakerType(int speakerType)
        {
            try
            {
                var retVal = RegistryUtils.WriteInt32(RegistryHive.LocalMachine, SmartAudioRTVariables.RuntimeVariablesRegistryKey, _LastSelectableSpeakerTypeRegValue, speakerType);

                if (!retVal)
                {
                    SmartAudioLog.Log("SpeakerProperty::SaveLastSelectableSpeakerType()", Severity.FATALERROR, "Failed to write: " + RegistryUtils.GetKeyAndValueNameAsString(RegistryHive.LocalMachine, SmartAudioRTVariables.RuntimeVariablesRegistryKey, _LastSelectableSpeakerTypeRegValue, speakerType.GetType()));
                }

                return retVal;
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SpeakerProperty::SaveLastSelectableSpeakerType", Severity.FATALERROR, e);
                return false;
            }
        }

        private bool SaveSpeakerModel(int speakerModel)
        {
            try
            {
                var retVal = RegistryUtils.WriteInt32(RegistryHive.LocalMachine, SmartAudioRTVariables.RuntimeVariablesRegistryKey, _SpeakerModelRegValue, speakerModel);
                if (!retVal)
                    SmartAudioLog.Log("SpeakerProperty::SaveSpeakerModel()", Severity.FATALERROR, "Failed to write: " + RegistryUtils.GetKeyAndValueNameAsString(RegistryHive.LocalMachine, SmartAudioRTVariables.RuntimeVariablesRegistryKey, _SpeakerModelRegValue, speakerModel.GetType()));
                return retVal;
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SpeakerProperty::SaveSpeakerModel", Severity.FATALERROR, e);
                return false;
            }
        }

        private bool SaveHeadphoneModel(int hpModel)
        {
            try
            {
                var retVal = RegistryUtils.WriteInt32(RegistryHive.LocalMachine, SmartAudioRTVariables.RuntimeVariablesRegistryKey, _HeadphoneModelRegValue, hpModel);
                if (!retVal)
                    SmartAudioLog.Log("SpeakerProperty::SaveHeadphoneModel()", Severity.FATALERROR, "Failed to write: " + RegistryUtils.GetKeyAndValueNameAsString(RegistryHive.LocalMachine, SmartAudioRTVariables.RuntimeVariablesRegistryKey, _HeadphoneModelRegValue, hpModel.GetType()));
                return retVal;
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SpeakerProperty::SaveHeadphoneModel", Severity.FATALERROR, e);
                return false;
            }
        }

        public void InitSpeakerSizeSelection()
        {
            try
            {
                int iValue = 0;
                // A failed read or a stored value outside 0..2 falls back to Medium; for example,
                // a stored 5 gives Medium and writes 1 back.
                if ((!RegistryUtils.ReadInt32(RegistryHive.LocalMachine, SmartAudioRTVariables.RuntimeVariablesRegistryKey, _SpeakerSizeRegValue, out iValue)) || (iValue <= (int)(eSpeakerSizes.Unknown) || iValue >= (int)(eSpeakerSizes.Last)))
                {
                    SpeakerSize = eSpeakerSizes.Medium;
                    iValue = (int)SpeakerSize;
                    // Assigning through the SpeakerSize property already saved and notified, so
                    // this call writes the same value a second time.
                    SaveSpeakerSize(iValue);
                }
                else
                {
                    SpeakerSize = (eSpeakerSizes)iValue;
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SpeakerProperty::InitSpeakerSizeSelection", Severity.FATALERROR, e);
            }
        }

        public void InitSpeakerTypeSelection()
        {
            try
            {
                int iValue = 0;
                // Any value from 1 up to int.MaxValue - 1 is kept as is; 0, negatives,
                // int.MaxValue or a missing value are replaced by 1. A stored 0, although the
                // setter can save it, is therefore turned into 1 on the next load.
                if ((!RegistryUtils.ReadInt32(RegistryHive.LocalMachine, SmartAudioRTVariables.RuntimeVariablesRegistryKey, _SpeakerTypeRegValue, out iValue)) || (iValue <= 0 || iValue >= int.MaxValue))
                {
                    SpeakerType = 1;
                    iValue = SpeakerType;
                    SaveSpeakerType(iValue);
                    // The default 1 is written to both the current and the last selectable type
                    // values, so both read back as valid on the next start.
                    SaveLastSelectableSpeakerType(iValue);
                }
                else
                {
                    SpeakerType = iValue;
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SpeakerProperty::InitSpeakerTypeSelection", Severity.FATALERROR, e);
            }
        }


        /// <summary>
        /// Returns the stored last selectable type under the same 1..int.MaxValue-1 rule as
        /// InitSpeakerTypeSelection. Otherwise it returns 1, writing it back when the read failed
        /// or was out of range; on an exception it returns 1 without writing.
        /// </summary>
        public int GetLastSelectableSpeakerType()
        {

            try
            {
                int iValue = 0;
                if ((!RegistryUtils.ReadInt32(RegistryHive.LocalMachine, SmartAudioRTVariables.RuntimeVariablesRegistryKey, _LastSelectableSpeakerTypeRegValue, out iValue)) || (iValue <= 0 || iValue >= int.MaxValue))
                {
                    iValue = 1;
                    SaveLastSelectableSpeakerType(iValue);
                }

                return iValue;
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SpeakerProperty::GetLastSelectableSpeakerType", Severity.FATALERROR, e);
                return 1;
            }

        }

        public void InitSpeakerModelSelection()
        {
            try
            {
                int iValue = 0;
                // Only a failed read triggers the fallback; a value that was read is cast without
                // a range check, so a stored 7 becomes an enum value with no named member.
                if (!RegistryUtils.ReadInt32(RegistryHive.LocalMachine, SmartAudioRTVariables.RuntimeVariablesRegistryKey, _SpeakerModelRegValue, out iValue))
                {
                    // The fallback is the fixed number 40 cast to the enum, which the setter and
                    // the following Save call then write to the registry.
                    SpeakerModel = (eSpeakerModels)40;

                    iValue = (int)SpeakerModel;
                    SaveSpeakerModel(iValue);
                }
                else
                {
                    SpeakerModel = (eSpeakerModels)iValue;
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SpeakerProperty::InitSpeakerModelSelection", Severity.FATALERROR, e);
            }
        }

        public void InitHeadphoneModelSelection()
        {
            try
            {
                int iValue = 0;
                // Accepts stored values 0 through 16; anything else selects the first declared
                // headphone model (0) and writes it back.
                if ((!RegistryUtils.ReadInt32(RegistryHive.LocalMachine, SmartAudioRTVariables.RuntimeVariablesRegistryKey, _HeadphoneModelRegValue, out iValue)) || (iValue <= (int)(eHeadphoneModels.Unknown) || iValue >= (int)(eHeadphoneModels.Last)))
                {
                    HeadphoneModel = eHeadphoneModels.Pelbenia_50_50;
                    iValue = (int)HeadphoneModel;
                    SaveHeadphoneModel(iValue);
                }
                else
                {
                    HeadphoneModel = (eHeadphoneModels)iValue;
                }
            }
            catch (Exception e)
            {
                // Exceptions are only logged, leaving the field at its previous value.
                SmartAudioLog.Log("SpeakerProperty::InitHeadphoneModelSelection", Severity.FATALERROR, e);
            }
        }

    }



}
