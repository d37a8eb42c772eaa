/*
 * Static properties that keep run-time state as DWORD values under one HKEY_LOCAL_MACHINE key.
 * Each property reads or writes through RegistryUtils.ReadInt32 and WriteInt32, and so through the
 * utility service. None of them throws: exceptions are logged as fatal and swallowed, and a
 * missing value or a failed read yields 0 or false. The boolean properties store true as 1 and
 * false as 0, and read any nonzero value as true. DefaultOutputOpMode has only a getter; the
 * others can also be set.
 */
using Microsoft.Win32;
using SmartAudio.Core.WinSDKHelpers;

namespace SmartAudio.Core
{
    public static class SmartAudioRTVariables
    {
        /// <summary>
        /// Subkey of HKEY_LOCAL_MACHINE that holds every value below; RuntimeVariablesRegistryKey
        /// exposes the same path.
        /// </summary>
        private const string _smartAudioRTV = @"Software\Callario\SA3\RTV";

        /// <summary>
        /// Value names under _smartAudioRTV, one for each property.
        /// </summary>
        private const string _previousSBExclusive = "PreviousSBExclusiveFlag";

        private const string _defaultOutputOpMode = "DefaultOutputOpMode";

        private const string _previousNoiseCancelSetting = "PreviousNoiseCancelSetting";

        private const string _previousPlaybackEnhancementsValue = "PreviousPlaybackEnhancementsValue";

        /// <summary>
        /// The operation modes of the output; 0, the value when none is stored, is none of them.
        /// </summary>
        public enum OutputOperationModes
        {
            /// <summary>
            /// DefaultOutputOpMode returns int, so comparing it with this member takes a cast, e.g.
            /// (int)SoundMode, which is 1.
            /// </summary>
            SoundMode = 1
        }

        /// <summary>
        /// The output operation mode the program starts in, as stored under the run-time
        /// variables key; 0 when none is stored.
        /// </summary>
        public static int DefaultOutputOpMode
        {
            get
            {
                // RegistryUtils.ReadInt32 sets value to 0 when the read fails, so a missing value
                // and an unreachable service both give 0.
                int value = 0;
                try
                {
                    RegistryUtils.ReadInt32(RegistryHive.LocalMachine, _smartAudioRTV, _defaultOutputOpMode, ref value);
                }
                catch (System.Exception ex)
                {
                    SmartAudioLog.Log("SmartAudioRTVariables::DefaultOutputOpMode {get}", Severity.FATALERROR, "Failed to read the default output operation mode", ex);
                }
                return value;
            }
        }

        /// <summary>
        /// The microphone noise suppression mode (a CxAudioSmartSSPStatus value) the user had
        /// before turning suppression off, kept under the run-time variables key so the recording
        /// page can show it while suppression is off; 0 when none is stored.
        /// </summary>
        public static int PreviousNoiseCancelSetting
        {
            get
            {
                int value = 0;
                try
                {
                    RegistryUtils.ReadInt32(RegistryHive.LocalMachine, _smartAudioRTV, _previousNoiseCancelSetting, ref value);
                }
                catch (System.Exception ex)
                {
                    SmartAudioLog.Log("SmartAudioRTVariables::PreviousNoiseCancelSetting {get}", Severity.FATALERROR, "Failed to read the previous noise cancel setting", ex);
                }
                return value;
            }
            set
            {
                try
                {
                    // WriteInt32 reports a failed write by returning false rather than throwing,
                    // so this catch sees only exceptions.
                    RegistryUtils.WriteInt32(RegistryHive.LocalMachine, _smartAudioRTV, _previousNoiseCancelSetting, value);
                }
                catch (System.Exception ex)
                {
                    SmartAudioLog.Log("SmartAudioRTVariables::PreviousNoiseCancelSetting {set}", Severity.FATALERROR, "Failed to write the previous noise cancel setting", ex);
                }
            }
        }

        /// <summary>
        /// Whether the user had the playback enhancements on before headphones turned them off,
        /// kept under the run-time variables key; false when none is stored.
        /// </summary>
        public static bool PreviousPlaybackEnhancementsValue
        {
            get
            {
                int value = 0;
                try
                {
                    RegistryUtils.ReadInt32(RegistryHive.LocalMachine, _smartAudioRTV, _previousPlaybackEnhancementsValue, ref value);
                }
                catch (System.Exception ex)
                {
                    SmartAudioLog.Log("SmartAudioRTVariables::PreviousPlaybackEnhancementsValue {get}", Severity.FATALERROR, "Failed to read the previous playback enhancements value", ex);
                }
                // Any nonzero DWORD reads as true, e.g. a stored 2 gives true, and the setter
                // would write it back as 1.
                return value != 0;
            }
            set
            {
                try
                {
                    // Stored as 1 for true and 0 for false.
                    RegistryUtils.WriteInt32(RegistryHive.LocalMachine, _smartAudioRTV, _previousPlaybackEnhancementsValue, value ? 1 : 0);
                }
                catch (System.Exception ex)
                {
                    SmartAudioLog.Log("SmartAudioRTVariables::PreviousPlaybackEnhancementsValue {set}", Severity.FATALERROR, "Failed to write the previous playback enhancements value", ex);
                }
            }
        }

        /// <summary>
        /// The path is relative to HKEY_LOCAL_MACHINE, the hive that every property here uses.
        /// </summary>
        public static string RuntimeVariablesRegistryKey { get { return SmartAudioRTVariables._smartAudioRTV; } }

        /// <summary>
        /// To Save the previous state of Sound Blaster Exclusive
        /// </summary>
        public static bool PreviousSBExclusiveFlag 
        {
            get
            {
                int value = 0;
                try
                {
                    // error holds the read's success flag: it is true when the service returned a
                    // value, and only then is the value logged with its key.
                    bool error = RegistryUtils.ReadInt32(RegistryHive.LocalMachine, _smartAudioRTV, _previousSBExclusive, ref value);
                    if(error)
                    {
                        SmartAudioLog.Log("SmartAudioRTVariables::PreviousSBExclusiveFlag {get}", Severity.INFORMATION, "Succeeded to read previous SB Exclusive Value" +RegistryUtils.GetKeyAndValueAsString(RegistryHive.LocalMachine, _smartAudioRTV, _previousSBExclusive, value));
                    }
                }
                catch (System.Exception ex)
                {
                    SmartAudioLog.Log("SmartAudioRTVariables::PreviousSBExclusiveFlag {get} ", Severity.FATALERROR, "Failed to read previous SB Exclusive Value", ex);
                }
                // As with PreviousPlaybackEnhancementsValue, 0 or a failed read gives false and
                // any other value gives true.
                if (value == 0)
                {
                    return false;
                }
                else
                {
                    return true;

                }
            }
            set
            {
                try
                {
                    // Stored as 1 for true and 0 for false.
                    int iPreviousSBExclusiveFlag = value?1:0;
                    bool error = RegistryUtils.WriteInt32(RegistryHive.LocalMachine, _smartAudioRTV, _previousSBExclusive, iPreviousSBExclusiveFlag);
                    // error is true when the write succeeded; a failed write logs nothing at this
                    // point.
                    if (error)
                    {
                        SmartAudioLog.Log("SmartAudioRTVariables::PreviousSBExclusiveFlag {set}", Severity.INFORMATION, "Succeeded to write previous SB Exclusive Value" + RegistryUtils.GetKeyAndValueAsString(RegistryHive.LocalMachine, _smartAudioRTV, _previousSBExclusive, iPreviousSBExclusiveFlag));
                    }
                }
                catch (System.Exception ex)
                {
                    SmartAudioLog.Log("SmartAudioRTVariables::PreviousSBExclusiveFlag {set} ", Severity.FATALERROR, "Failed to write previous SB Exclusive Value", ex);
                }
            }
        }

    }
}
