/*
 * Holds the user's speaker setup, which has four parts: a speaker type, a speaker size, a speaker
 * model and a headphone model. Each part is kept as an Int32 value under the runtime-variables key
 * of HKEY_LOCAL_MACHINE. The constructor loads the four values through the Init methods. Each Init
 * reads its registry value and accepts it only if it lies strictly between the enum's Unknown and
 * Last members; otherwise it falls back to a default, which it writes back. Every property setter
 * updates its field, writes the registry and raises a change notification. The class also stores,
 * in a separate value, the last type other than the internal speakers, which
 * GetLastSelectableSpeakerType reads.
 */
using System;
using System.Linq;
using System.Windows;
using CxHDAudioAPILib;
using Microsoft.Win32;
using SmartAudio.Core;
using SmartAudio.Core.WinSDKHelpers;
using SmartAudio.Localization.Properties;

namespace SmartAudio.Core.Client
{
    public class SpeakerProperty : AudioClient
    {
        #region speaker property registry val names

        /// <summary>
        /// Apart from the last-selectable value, each name equals the name of the property it
        /// backs, and the setters pass it to FirePropertyChanged. Renaming one without the other
        /// would notify a property that does not exist.
        /// </summary>
        private const string _SpeakerTypeRegValue = "SpeakerType";
        private const string _LastSelectableSpeakerTypeRegValue = "LastSelectableSpeakerType";
        private const string _SpeakerSizeRegValue = "SpeakerSize";
        private const string _SpeakerModelRegValue = "SpeakerModel";
        private const string _HeadphoneModelRegValue = "HeadphoneModel";

        #endregion

        #region speaker property enums

        /// <summary>
        /// Stored in the registry as its integer value. Unknown and Last bound the range the Init
        /// methods accept, so only 0 through 4 are read back as stored. A new type must sit before
        /// Last, or Last must be raised.
        /// </summary>
        public enum eSpeakerTypes
        {
            Unknown = -1,
            InternalSpeakers = 0,
            Headphones = 1,
            ExternalSpeakers = 2,
            CustomHeadphones = 3,
            CustomSpeakers = 4,
            Last = 5,
            // No type chosen.
            None = Unknown,
            // The same types under the names the Waves plug-in and the speaker model selector use:
            // the internal speakers, and the custom speakers the engine has models for.
            Speakers = InternalSpeakers,
            Waves = CustomSpeakers
        }

        /// <summary>
        /// Valid stored sizes are 0 to 2; on load, anything else is replaced by Medium.
        /// </summary>
        public enum eSpeakerSizes
        {
            Unknown = -1,
            Small = 0,
            Medium = 1,
            Large = 2,
            Last = 3
        }

        /// <summary>
        /// Valid stored models are 0 to 2; on load, anything else is replaced by the model with
        /// value 0.
        /// </summary>
        public enum eSpeakerModels
        {
            Unknown = -1,
            Torritix_AY410 = 0,
            Torritix_AX210 = 1,
            Torritix_AX510 = 2,
            Last = 3
        }

        /// <summary>
        /// Only the values 0 to 16 count as valid on load. Every one of them has two names, so
        /// turning a stored number back into a name may give either.
        /// </summary>
        public enum eHeadphoneModels
        {
            Unknown = -1,
            Skullcandy_50_50 = 0,
            Skullcandy_Aviator = 1,
            Skullcandy_Chops_Buds = 2,
            Skullcandy_Chops_In_Ear = 3,
            Skullcandy_Fix_Buds = 4,
            Skullcandy_Fix_In_Ear = 5,
            Skullcandy_Heavy_Medal = 6,
            Skullcandy_Hesh = 7,
            Skullcandy_Icon_2 = 8,
            Skullcandy_Ink_d = 9,
            Skullcandy_Lowrider = 10,
            Skullcandy_Merge = 11,
            Skullcandy_Mix_Master = 12,
            Skullcandy_Riff = 13,
            Skullcandy_Skullcrushers = 14,
            Skullcandy_Smokin_Buds = 15,
            Skullcandy_Uprock = 16,
            Last = 17,
            // The same models under the names the headphone model selector uses.
            Pelbenia_50_50 = 0,
            Pelbenia_Aviator = 1,
            Pelbenia_Chops_Buds = 2,
            Pelbenia_Chops_In_Ear = 3,
            Pelbenia_Fix_Buds = 4,
            Pelbenia_Fix_In_Ear = 5,
            Pelbenia_Heavy_Medal = 6,
            Pelbenia_Hesh = 7,
            Pelbenia_Icon_2 = 8,
            Pelbenia_Ink_d = 9,
            Pelbenia_Lowrider = 10,
            Pelbenia_Merge = 11,
            Pelbenia_Mix_Master = 12,
            Pelbenia_Riff = 13,
            Pelbenia_Skullcrushers = 14,
            Pelbenia_Smokin_Buds = 15,
            Pelbenia_Uprock = 16
        };

        #endregion

        #region speaker property private members

        /// <summary>
        /// Before the Init methods run, or if one of them throws, these hold each enum's zero
        /// value, for example InternalSpeakers for the type.
        /// </summary>
        private SpeakerProperty.eSpeakerTypes _speakerType;
        private SpeakerProperty.eSpeakerSizes _speakerSize;
        private SpeakerProperty.eSpeakerModels _speakerModel;
        private SpeakerProperty.eHeadphoneModels _headphoneModel;

        #endregion

        /// <summary>
        /// The Init methods assign through the property setters, so building an object writes all
        /// four registry values and raises four change notifications, even when the stored values
        /// were valid.
        /// </summary>
        public SpeakerProperty(CxHDAudioFactory audioFactory)
            : base("Speaker Property", audioFactory)
        {
            InitSpeakerSizeSelection();
            InitSpeakerTypeSelection();
            InitSpeakerModelSelection();
            InitHeadphoneModelSelection();
        }
        // SpeakerType -----------------------------------
        public eSpeakerTypes SpeakerType
        {
            get { return _speakerType; }
            set 
            {
                // The field is set before the writes, and the save results are ignored, so a
                // failed registry write still leaves the new type in memory.
                _speakerType = value;

                SaveSpeakerType((int)value);
                // Keeps the last non-internal choice. Choosing Headphones (1) writes 1 to both
                // values; choosing InternalSpeakers (0) afterwards writes only the current type,
                // so 1 remains the last selectable type. Unknown (-1) also passes this test and is
                // written, but GetLastSelectableSpeakerType later rejects it.
                if(value != eSpeakerTypes.InternalSpeakers)
                    SaveLastSelectableSpeakerType((int)value);
                FirePropertyChanged(_SpeakerTypeRegValue);
            }
        }
        // SpeakerSize -----------------------------------

        public eSpeakerSizes SpeakerSize
        {
            get { return _speakerSize; }
            set 
            { 
                _speakerSize = value;
                // As with the type, the field is updated even if the write fails.
                SaveSpeakerSize((int)value); //BUG-115077, now saving along with other speaker preferences
                FirePropertyChanged(_SpeakerSizeRegValue);
            }
        }
        // Speaker Model -----------------------------------

        public eSpeakerModels SpeakerModel
        {
            get { return _speakerModel; }
            set 
            { 
                _speakerModel = value;
                SaveSpeakerModel((int)value); //BUG-115077, now saving along with other speaker preferences
                FirePropertyChanged(_SpeakerModelRegValue);
            }
        }
        // Headphone Model -----------------------------------

        public eHeadphoneModels HeadphoneModel
        {
            get { return _headphoneModel; }
            set 
            { 
                _headphoneModel = value;
                SaveHeadphoneModel((int)value); //BUG-115077, now saving along with other speaker preferences
                FirePropertyChanged(_HeadphoneModelRegValue);
            }
        }
        // Private Helpers --------------------------------------

        //BUG-115077, now saving along with other speaker preferences
        private bool SaveSpeakerSize(int speakerSize)
        {
            try
            {
                // Writes the size as a 32-bit integer. A false result is logged with the full key
                // and value name, so the failed location can be found, and is returned to the
                // caller.
                var result = RegistryUtils.WriteInt32(RegistryHive.LocalMachine, SmartAudioRTVariables.RuntimeVariablesRegistryKey, _SpeakerSizeRegValue, speakerSize);
                if (!result)
                    SmartAudioLog.Log("SpeakerProperty::SaveSpeakerSize()", Severity.FATALERROR, "Failed to write: "
                        + RegistryUtils.GetKeyAndValueNameAsString(RegistryHive.LocalMachine, SmartAudioRTVariables.RuntimeVariablesRegistryKey, _SpeakerSizeRegValue, speakerSize.GetType()));

                return result;
            }
            catch (Exception ex)
            {
                // Exceptions from the registry helper are logged and turned into false, so none of
                // the Save methods throws to its caller.
                SmartAudioLog.Log("SpeakerProperty::SaveSpeakerSize", Severity.FATALERROR, ex);
                return false;
            }
        }

        //BUG-115077, now saving along with other speaker preferences
        private bool SaveSpeakerType(int speakerType)
        {
            try
            {
                // Same pattern as SaveSpeakerSize, applied to the current speaker type.
                var result = RegistryUtils.WriteInt32(RegistryHive.LocalMachine, SmartAudioRTVariables.RuntimeVariablesRegistryKey, _SpeakerTypeRegValue, speakerType);
                if (!result)
                    SmartAudioLog.Log("SpeakerProperty::SaveSpeakerType()", Severity.FATALERROR, "Failed to write: "
                        + RegistryUtils.GetKeyAndValueNameAsString(RegistryHive.LocalMachine, SmartAudioRTVariables.RuntimeVariablesRegistryKey, _SpeakerTypeRegValue, speakerType.GetType()));

                return result;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SpeakerProperty::SaveSpeakerType", Severity.FATALERROR, ex);
                return false;
            }
        }

        //BUG-115077, now saving along with other speaker preferences
        private bool SaveLastSelectableSpeakerType(int speakerType)
        {
            try
            {
                // Targets the separate last-selectable value, which the SpeakerType setter and the
                // type defaulting both write.
                var result = RegistryUtils.WriteInt32(RegistryHive.LocalMachine, SmartAudioRTVariables.RuntimeVariablesRegistryKey, _LastSelectableSpeakerTypeRegValue, speakerType);
                if (!result)
                    SmartAudioLog.Log("SpeakerProperty::SaveLastSelectableSpeakerType()", Severity.FATALERROR, "Failed to write: "
                        + RegistryUtils.GetKeyAndValueNameAsString(RegistryHive.LocalMachine, SmartAudioRTVariables.RuntimeVariablesRegistryKey, _LastSelectableSpeakerTypeRegValue, speakerType.GetType()));

                return result;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SpeakerProperty::SaveLastSelectableSpeakerType", Severity.FATALERROR, ex);
                return false;
            }
        }

        //BUG-115077, now saving along with other speaker preferences
        private bool SaveSpeakerModel(int speakerModel)
        {
            try
            {
                // Same write-log-return pattern, for the speaker model.
                var result = RegistryUtils.WriteInt32(RegistryHive.LocalMachine, SmartAudioRTVariables.RuntimeVariablesRegistryKey, _SpeakerModelRegValue, speakerModel);
                if (!result)
                    SmartAudioLog.Log("SpeakerProperty::SaveSpeakerModel()", Severity.FATALERROR, "Failed to write: "
                        + RegistryUtils.GetKeyAndValueNameAsString(RegistryHive.LocalMachine, SmartAudioRTVariables.RuntimeVariablesRegistryKey, _SpeakerModelRegValue, speakerModel.GetType()));

                return result;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SpeakerProperty::SaveSpeakerModel", Severity.FATALERROR, ex);
                return false;
            }
        }

        //BUG-115077, now saving along with other speaker preferences
        private bool SaveHeadphoneModel(int hpModel)
        {
            try
            {
                // Same write-log-return pattern, for the headphone model.
                var result = RegistryUtils.WriteInt32(RegistryHive.LocalMachine, SmartAudioRTVariables.RuntimeVariablesRegistryKey, _HeadphoneModelRegValue, hpModel);
                if (!result)
                    SmartAudioLog.Log("SpeakerProperty::SaveHeadphoneModel()", Severity.FATALERROR, "Failed to write: "
                        + RegistryUtils.GetKeyAndValueNameAsString(RegistryHive.LocalMachine, SmartAudioRTVariables.RuntimeVariablesRegistryKey, _HeadphoneModelRegValue, hpModel.GetType()));

                return result;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SpeakerProperty::SaveHeadphoneModel", Severity.FATALERROR, ex);
                return false;
            }
        }
        /// <summary>
        /// Collects the size of the speaker from the registry. 
        /// </summary>
        public void InitSpeakerSizeSelection()
        {
            try
            {
                int profileSpeakerSize = 0;

                // Falls back to the default if ReadInt32 reports failure or the number is outside
                // 0 to 2. For example, a stored 3 fails the check against Last (3) and becomes
                // Medium (1).
                if (!RegistryUtils.ReadInt32(RegistryHive.LocalMachine, 
                    SmartAudioRTVariables.RuntimeVariablesRegistryKey, _SpeakerSizeRegValue,
                    ref profileSpeakerSize) ||
                    profileSpeakerSize <= (int)eSpeakerSizes.Unknown ||
                    profileSpeakerSize >= (int)eSpeakerSizes.Last)
                {
                    //default required
                    SpeakerSize = eSpeakerSizes.Medium;
                    profileSpeakerSize = (int)SpeakerSize;
                    SaveSpeakerSize(profileSpeakerSize);
                }
                else
                {
                    // A valid stored value is assigned through the setter, which writes it back
                    // unchanged and notifies bindings.
                    SpeakerSize = (eSpeakerSizes)profileSpeakerSize;
                }
            }
            catch (System.Exception exp)
            {
                SmartAudioLog.Log("SpeakerProperty::InitSpeakerSizeSelection", Severity.FATALERROR, exp);
            }
        }

        /// <summary>
        /// Collects the type of the speaker from the registry and sets it
        /// in the processing. 
        /// </summary>
        public void InitSpeakerTypeSelection()
        {
            try
            {
                int profileSpeakerType = 0;

                // Accepts 0 to 4 as stored types; for example, a stored 5 (Last) or -1 (Unknown)
                // falls back to Headphones.
                if (!RegistryUtils.ReadInt32(RegistryHive.LocalMachine,
                    SmartAudioRTVariables.RuntimeVariablesRegistryKey, _SpeakerTypeRegValue,
                    ref profileSpeakerType) ||
                    profileSpeakerType <= (int)eSpeakerTypes.Unknown ||
                    profileSpeakerType >= (int)eSpeakerTypes.Last)
                {
                    //default required
                    SpeakerType = eSpeakerTypes.Headphones;
                    // Headphones is not InternalSpeakers, so the setter has already written it as
                    // both the current and the last selectable type. The calls below write the
                    // same values again.
                    profileSpeakerType = (int)SpeakerType;
                    SaveSpeakerType(profileSpeakerType);
                    //BUG-115077, enforcing 
                    SaveLastSelectableSpeakerType(profileSpeakerType);
                }
                else
                {
                    // Assigning a stored non-internal type also refreshes the last selectable type
                    // through the setter.
                    SpeakerType = (eSpeakerTypes)profileSpeakerType;
                }
            }
            catch (System.Exception exp)
            {
                SmartAudioLog.Log("SpeakerProperty::InitSpeakerTypeSelection", Severity.FATALERROR, exp);
            }

        }

        /// <summary>
        /// Collects the type of the last selectable speaker from the registry and 
        /// returns it.
        /// </summary>
        public eSpeakerTypes GetLastSelectableSpeakerType()
        {
            try
            {
                int speaker = 0;

                // Unlike the Init checks, this one also rejects 0, so InternalSpeakers is never
                // returned; accepted values are 1 to 4. A missing or out-of-range value is
                // replaced by Headphones and written back.
                if (!RegistryUtils.ReadInt32(RegistryHive.LocalMachine,
                    SmartAudioRTVariables.RuntimeVariablesRegistryKey, _LastSelectableSpeakerTypeRegValue,
                    ref speaker) || speaker <= (int)eSpeakerTypes.InternalSpeakers ||
                    speaker >= (int)eSpeakerTypes.Last)
                {
                    speaker = (int)eSpeakerTypes.Headphones;
                    SaveLastSelectableSpeakerType(speaker);
                }
                return (eSpeakerTypes)speaker;
            }
            catch (System.Exception exp)
            {
                SmartAudioLog.Log("SpeakerProperty::GetLastSelectableSpeakerType", Severity.FATALERROR, exp);
                // On an exception nothing is written, but the caller still gets Headphones.
                return eSpeakerTypes.Headphones;
            }
        }

        /// <summary>
        /// Collects the type of the speaker model from the registry and sets it
        /// in the processing. 
        /// </summary>
        public void InitSpeakerModelSelection()
        {
            try
            {
                int profileSpeakerModel = 0;

                // Stored models 0 to 2 are kept; anything else becomes the model with value 0,
                // which is then written back.
                if (!RegistryUtils.ReadInt32(RegistryHive.LocalMachine,
                    SmartAudioRTVariables.RuntimeVariablesRegistryKey, _SpeakerModelRegValue,
                    ref profileSpeakerModel) ||
                    profileSpeakerModel <= (int)eSpeakerModels.Unknown ||
                    profileSpeakerModel >= (int)eSpeakerModels.Last)
                {
                    SpeakerModel = eSpeakerModels.Torritix_AY410;
                    profileSpeakerModel = (int)SpeakerModel;
                    SaveSpeakerModel(profileSpeakerModel);
                }
                else
                {
                    SpeakerModel = (eSpeakerModels)profileSpeakerModel;
                }
            }
            catch (System.Exception exp)
            {
                SmartAudioLog.Log("SpeakerProperty::InitSpeakerModelSelection", Severity.FATALERROR, exp);
            }
        }

        /// <summary>
        /// Collects the type of the headphone model from the registry and sets it
        /// in the processing. 
        /// </summary>
        public void InitHeadphoneModelSelection()
        {
            try
            {
                int profileHPModel = 0;

                // Stored models 0 to 16 are kept. For example, a stored 17 (Last) or a failed read
                // becomes the model with value 0, which is written back.
                if (!RegistryUtils.ReadInt32(RegistryHive.LocalMachine,
                    SmartAudioRTVariables.RuntimeVariablesRegistryKey, _HeadphoneModelRegValue,
                    ref profileHPModel) ||
                    profileHPModel <= (int)eHeadphoneModels.Unknown ||
                    profileHPModel >= (int)eHeadphoneModels.Last)
                {
                    HeadphoneModel = eHeadphoneModels.Skullcandy_50_50;
                    profileHPModel = (int)HeadphoneModel;
                    SaveHeadphoneModel(profileHPModel);
                }
                else
                {
                    HeadphoneModel = (eHeadphoneModels)profileHPModel;
                }
            }
            catch (System.Exception exp)
            {
                // A failure is only logged, and the field keeps the value it held before, which is
                // 0 at first.
                SmartAudioLog.Log("SpeakerProperty::InitHeadphoneModelSelection", Severity.FATALERROR, exp);
            }
        }
    }
}
