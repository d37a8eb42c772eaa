/*
 * Declares the P/Invoke bindings to the native audio effects library and caches whether a matching
 * device is present. Most members are thin Cdecl imports: integer flags, levels and indices go in,
 * and structures passed by ref are filled in or read by the native side. On top of two of these
 * imports, AreCallarioDevicesPresent and AreTargetCallarioDevicesPresent keep a three-state cache
 * in static fields. Authenticate clears that cache and fills it again when the reported device
 * status changes.
 */
using System;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;

namespace SmartAudio.Core.AudioDriverAPI
{
    public class DriverAPI
    {
        /// <summary>
        /// Every DllImport below binds to this one library name, so renaming it redirects every
        /// native call at once; the library is loaded on the first call into any of them.
        /// </summary>
        public const string AudioAPIDLLName = "GalmerexAudioEffectsSDK.dll";

        /// <summary>
        /// Values start at -1 for Unknown and count up from Initialize = 0, so Arrival is 1 and
        /// Removal is 2.
        /// </summary>
        public enum eDeviceStatus{
            /// <summary>
            /// lastStatus starts at Unknown, so the first Authenticate call with any real status
            /// never matches it and always runs its checks.
            /// </summary>
            Unknown = -1,
            Initialize = 0,
            Arrival,
            Removal,
            /// <summary>
            /// The headset's online states as the driver reports them (GetCurrentOnlineStatus).
            /// </summary>
            PLUG_IN = Arrival,
            /// <summary>
            /// PLUG_IN and UNPLUG_OUT reuse the values 1 and 2 of Arrival and Removal, so they
            /// compare equal to them and cannot both be case labels in one switch.
            /// </summary>
            UNPLUG_OUT = Removal
        }

        /// <summary>
        /// The imports below hand arguments and native return codes straight through; apart from
        /// the two presence checks used further down, nothing in this class looks at those codes.
        /// </summary>
        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int initLibrary();

        /// <summary>
        /// Structures passed by ref are marshalled both ways, so the native side can fill in the
        /// caller's copy.
        /// </summary>
        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int enumSupportedChannel(ref SmartAudio.Core.AudioDriverAPI.Types.audioChannelDesc channelDesc);

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int setChannelNumber(int number);

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int getChannelNumber();

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int setVirtualAudioChannelFlag(int flag);

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int getVirtualAudioChannelFlag();

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int setAudioEffectAngelDistance(ref SmartAudio.Core.AudioDriverAPI.Types.audioEffectParameter desc);

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int getMicEchoMagicVoiceSelectedIndex();

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int setMicEchoMagicVoiceSelectedIndex(int type);

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int resetKaraokeService();

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int getAudioEffectAngelDistance(ref SmartAudio.Core.AudioDriverAPI.Types.audioEffectParameter desc);

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int setAudioEffectAngelDistanceEx();

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int setAECEnableFlag(int flag);

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int getAECEnableFlag();

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int setNREnableFlag(int flag);

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int getNREnableFlag();

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int setEnvironmentEffect(int index, int size);

        /// <summary>
        /// Both values come back through the ref parameters; the int result is only the native
        /// return code.
        /// </summary>
        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int getEnvironmentEffect(ref int index, ref int size);

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int setEQType(int index);

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int getEQType();

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int getEQDesc(ref SmartAudio.Core.AudioDriverAPI.Types.eqSettingDesc desc, int index);

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int setCurrentUserDefinedEQDesc(ref SmartAudio.Core.AudioDriverAPI.Types.eqSettingDesc desc);

        /// <summary>
        /// No CharSet is given on this import, so the string is marshalled with the default ANSI
        /// conversion.
        /// </summary>
        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int removeEQDesc(String desc);

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int getCustomProfileCount();

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int addEQDesc(ref SmartAudio.Core.AudioDriverAPI.Types.eqSettingDesc desc);

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int setKaraokeFlag(int flag);

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int getKaraokeFlag();

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int setMagicVoiceFlag(int flag);

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int getMagicVoiceFlag();

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int getMagicVoiceType();

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int setMagicVoiceType(int type);

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int setMicEchoFlag(int flag);

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int getMicEchoFlag();

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int setMicEchoEffect(int level);

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int getMicEchoEffect();

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int setKeyShiftingFlag(int flag);


        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int getKeyShiftingFlag();

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int setKeyShiftingEffect(int level);

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int getKeyShiftingEffect();

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int setVocalCancellationFlag(int flag);

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int getVocalCancellationFlag();

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int setVocalCancellationEffect(int level);

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int getVocalCancellationEffect();

        /// <summary>
        /// Fills the AudioExtraInfo structure, whose text fields are fixed 64-character buffers.
        /// </summary>
        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int getAudioExtraInfo(ref SmartAudio.Core.AudioDriverAPI.Types.AudioExtraInfo desc);

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int getAudioHidInfo(ref SmartAudio.Core.AudioDriverAPI.Types.AudioHidInfo info);

        /// <summary>
        /// AreCallarioDevicesPresent treats only a result of 1 as a present device; any other value
        /// counts as absent.
        /// </summary>
        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int IsCallarioCX2076xAudio();

        /// <summary>
        /// Read only by AreTargetCallarioDevicesPresent, which, as with the call above, accepts
        /// only 1 as found.
        /// </summary>
        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int IsTargetCallarioDevice();

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int resetKaraokeMagicPage();

        /// <summary>
        /// Takes a distance description in and hands a dB description back, both through ref
        /// structures.
        /// </summary>
        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int getDBfromDistance(ref SmartAudio.Core.AudioDriverAPI.Types.audioEffectDistanceDesc distanceDesc, 
                          ref SmartAudio.Core.AudioDriverAPI.Types.audioEffectDBDesc dbDesc);

        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int releaseLibrary();

        /// <summary>
        /// The headset's link state: (int)eDeviceStatus.PLUG_IN while it is online.
        /// </summary>
        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetCurrentOnlineStatus();

        /// <summary>
        /// The product and vendor IDs come back through the two ref parameters.
        /// </summary>
        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetPidVid(ref int pid, ref int vid);

        /// <summary>
        /// Waits for the headset's next HID report and returns its subtype (1: the
        /// virtualization button was pressed), 0 when none came.
        /// </summary>
        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ReceiveVirtualizationReport();

        /// <summary>
        /// Sets the headset's equalizer LED: 0 Normal, 1 LOL, 2 CF.
        /// </summary>
        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int setLEDStatus(int status);

        /// <summary>
        /// True while a channel switch that the program started is pending; its device event is
        /// then not passed on.
        /// </summary>
        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetSwitchChannelAction();

        /// <summary>
        /// The bool argument uses the default 4-byte BOOL marshalling, like the result of
        /// GetSwitchChannelAction.
        /// </summary>
        [DllImport(DriverAPI.AudioAPIDLLName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetSwtichChannelStatus(bool status);

        /// <summary>
        /// Three-state cache: -1 not yet queried, 1 present, 0 absent.
        /// </summary>
        private static int _areCallarioDevicesPresent = -1;
        /// <summary>
        /// Same three-state meaning for the target check; because it is public, outside code can
        /// set it back to -1 to force a new query.
        /// </summary>
        public static int _areTargetCallarioDevicesPresent = -1;
        /// <summary>
        /// The status passed to the most recent Authenticate call that did its work; a repeat of
        /// the same status is ignored.
        /// </summary>
        private static eDeviceStatus lastStatus = eDeviceStatus.Unknown;

        /// <summary>
        /// Returns the cached answer unless the cache is unset or useCachedValues is false; in
        /// either of those cases it asks the native library and stores 1 or 0.
        /// </summary>
        private static bool AreCallarioDevicesPresent(bool useCachedValues)                
        {
            bool retVal = false;
            if ((-1 == _areCallarioDevicesPresent) || (false == useCachedValues))
            {
                try                
                {
                    int checkCallarioStatus = IsCallarioCX2076xAudio();
                    if (1 == checkCallarioStatus)                    
                    {
                        retVal = true;
                        _areCallarioDevicesPresent = 1;
                    }
                    else                    
                    {
                        _areCallarioDevicesPresent = 0;
                    }
                    SmartAudioLog.Log("AudioDriverAPI::AreCallarioDevicesPresent{get}",
                       Severity.INFORMATION, (true == retVal) ? "Yes" : "No");
                }
                catch (Exception e)                
                {
                    SmartAudioLog.Log("AudioDriverAPI::AreCallarioDevicesPresent{get}",
                       Severity.FATALERROR, e);
                }
            }
            else
            {
                // Cached path: no native call is made.
                retVal = ((1 == _areCallarioDevicesPresent) ? true : false);
            }
            return retVal;
        }

        /// <summary>
        /// Answers the target-device check once and then serves it from
        /// _areTargetCallarioDevicesPresent until something sets it back to -1.
        /// </summary>
        public static bool AreTargetCallarioDevicesPresent         
        {
            get
            {
                bool retVal = false;

                if (-1 == _areTargetCallarioDevicesPresent)
                {
                    // Uses the cached base check, so if the base cache already holds 0 the native
                    // library is not asked again here.
                    if (AreCallarioDevicesPresent(true))
                    {
                        try
                        {
                            // Every uncached lookup while a base device is present blocks the
                            // calling thread for 2000 ms before the target query.
                            System.Threading.Thread.Sleep(2000); 
                            int checkCallarioStatus = IsTargetCallarioDevice();
                            if (1 == checkCallarioStatus)
                            {
                                retVal = true;
                                _areTargetCallarioDevicesPresent = 1;
                                SmartAudioLog.Log("AudioDriverAPI::AreTargetCallarioDevicesPresent{get}",
                                  Severity.INFORMATION, "Target Callario device is found (CX20763)");
                            }
                            else
                            {
                                retVal = false;
                                _areTargetCallarioDevicesPresent = 0;
                                SmartAudioLog.Log("AudioDriverAPI::AreTargetCallarioDevicesPresent{get}",
                              Severity.FATALERROR, "No target Callario devices found");

                            }

                        }
                        catch (Exception ex)
                        {
                            // The cache stays -1 after an exception, so the next read retries,
                            // including the two-second sleep.
                            SmartAudioLog.Log("AudioDriverAPI::AreTargetCallarioDevicesPresent{get}",
                             Severity.FATALERROR, ex);

                        }
                    }
                    else
                    {
                      
                        // With no base device the target cache becomes 0 at once, without
                        // sleeping, and stays 0 until it is reset, as Authenticate does.
                        _areTargetCallarioDevicesPresent = 0;
                    }
                    
                }
                else
                {
                    retVal = ((1 == _areTargetCallarioDevicesPresent) ? true : false);
                }
                return (retVal);
            }
        }

        /// <summary>
        /// Refreshes both presence caches when the device status changes, and always returns true
        /// whatever was detected.
        /// </summary>
        public static bool Authenticate(bool wait, eDeviceStatus status)
        {
            // Only a change of status triggers the work; for example, two Arrival events in a row
            // run the checks only once.
            if (status != lastStatus)
            {
                if (wait)
                {
                    // difference starts near zero, so the loop below runs as long as no device is
                    // found and the timeout has not passed.
                    DateTime t1 = DateTime.Now;
                    TimeSpan difference = DateTime.Now - t1;
                    // Each pass asks the native library directly because useCachedValues is false.
                    // For example, if a device appears after about 300 ms, the loop ends with
                    // difference near 300 and the success message reports that time.
                    while ((difference.TotalMilliseconds < GlobalDefinitions.WaitTimeoutForDeviceArrival) &&
                        (false == AreCallarioDevicesPresent(false)))
                    {
                        // Leaves the cache unset while the device is still missing, so no stale 0
                        // is kept between passes.
                        _areCallarioDevicesPresent = -1;
                        difference = DateTime.Now - t1;
                    }

                    // This is reached only by timing out, because a successful exit keeps the last
                    // difference, which was below the limit.
                    if (difference.TotalMilliseconds >= GlobalDefinitions.WaitTimeoutForDeviceArrival)
                    {
                        SmartAudioLog.Log("AudioDriverAPI::Authenticate()", Severity.INFORMATION,
                          "Timed out to detect Callario device");
                    }
                    else
                    {
                        SmartAudioLog.Log("AudioDriverAPI::Authenticate()", Severity.INFORMATION,
                          " Took " + difference.TotalMilliseconds.ToString() + " msec  to detect Callario device");
                    }
                }

                // Both caches are cleared whether or not the wait ran, so the target read below
                // queries the native library again; when a base device is found, that costs
                // another two seconds.
                _areCallarioDevicesPresent = -1;
                _areTargetCallarioDevicesPresent = -1;
                // The property is read only for its side effect of filling both caches again.
                Boolean isTargetCallarioDevicesPresent = AreTargetCallarioDevicesPresent; //to query again the latest addition  of device.
                // Stored after the refresh, so an exception thrown above would leave lastStatus
                // unchanged and the same status would be processed again.
                lastStatus = status;
            }
            return (true);
        }
    }
}
