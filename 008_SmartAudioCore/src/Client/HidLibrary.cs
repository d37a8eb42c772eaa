/*
 * Wraps native calls exported by CxHidAccess.DLL: detecting the device, toggling SSP, switching
 * between ASR and voice modes, reading the firmware version and controlling speaker peak power.
 * Each capability is a lazily probed static bool? kept for the rest of the process, and the probes
 * chain: IsNebulaDevice needs SliceGuiEnabled and the DLL, IsSlice2 and IsNebulaDeviceWithVoice
 * run only when IsNebulaDevice is true, and IsNebulaDeviceWithVoice also sets RevisionNumber,
 * which SetNebulaModeToAsr passes back to the DLL. Most probes log exceptions and cache false so
 * later calls skip the device.
 */
using System;
using System.IO;

namespace SmartAudio.Core.Client
{
    public class HidLibrary
    {
        // CxHidAccess.DLL
        private const string HidAccessDll = "CxHidAccess.DLL";

        /// <summary>
        /// 0 until IsNebulaDeviceWithVoice parses the firmware version; then 1 or 2.
        /// </summary>
        public static int RevisionNumber = 0;

        #region ToggleNebulaSSP : 0-disable; 1-enable
        /// <summary>
        /// null means not yet probed; after that only the catch blocks below change it, and only to
        /// false.
        /// </summary>
        private static bool? _isNebulaDevice = null;

        [System.Runtime.InteropServices.DllImport(HidAccessDll, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern int ToggleNebulaSSP(int enable);

        public static bool IsNebulaDevice
        {
            get
            {
                // The probe runs once; later reads return the cached value.
                if (!_isNebulaDevice.HasValue)
                {
                    if (SmartAudioConfiguration.Instance.SliceGuiEnabled)
                    {
                        try
                        {
                            // File.Exists checks the application base directory, where the DLL
                            // is loaded from.
                            var exist = File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, HidAccessDll));
                            _isNebulaDevice = exist ? IsNebulaDeviceInstalled() : false;
                            SmartAudioLog.Log("HidLibrary.IsNebulaDevice", Severity.INFORMATION, exist ? "IsNebulaDevice = " + (_isNebulaDevice == true ? "True" : "False") : HidAccessDll + " NOT FOUND!");
                        }
                        catch (Exception ex)
                        {
                            SmartAudioLog.Log("HidLibrary.IsNebulaDevice", Severity.FATALERROR, ex);
                            _isNebulaDevice = false;
                        }
                    }
                    else
                    {
                        _isNebulaDevice = false;
                    }
                }

                return _isNebulaDevice.Value;
            }
        }

        [System.Runtime.InteropServices.DllImport(HidAccessDll, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern bool IsNebulaDeviceInstalled();

        public static bool EnableNubulaSSP(bool enable)
        {
            // -1 stands for "not attempted", so a non-Nebula device returns false; the native call
            // reports success as 0.
            int status = -1;
            if (IsNebulaDevice)
            {
                try
                {
                    status = ToggleNebulaSSP(enable ? 1 : 0);
                    SmartAudioLog.Log("HidLibrary.SetNebulaModeToAsr", Severity.INFORMATION, "status = " + (status == 0 ? "True" : "False"));
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("HidLibrary.SetNebulaModeToAsr", Severity.FATALERROR, ex);
                    // Caching false stops later SSP toggles and every dependent probe that has not
                    // run yet.
                    _isNebulaDevice = false;
                }
            }

            return status == 0;
        }
        #endregion ToggleNebulaSSP : 0-disable; 1-enable

        #region GetSpeakerPeakPower
        private static bool? _isSlice2 = null;
        /// <summary>
        /// Stays null until IsSlice2's probe completes without throwing or the setter succeeds.
        /// </summary>
        private static bool? _speakerPeakPower = null;

        [System.Runtime.InteropServices.DllImport(HidAccessDll, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern bool IsNebulaVoipMode(int revision);

        [System.Runtime.InteropServices.DllImport(HidAccessDll, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern int GetFwVersion();

        public static bool IsSlice2
        {
            get
            {
                if (!_isSlice2.HasValue)
                {
                    if (IsNebulaDevice)
                    {
                        try
                        {
                            var exist = File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, HidAccessDll));
                            // The result of switching peak power off is what identifies the
                            // device.
                            _isSlice2 = exist ? SetSpeakerPeakPower(false) : false;
                            SmartAudioLog.Log("HidLibrary.SpeakerPeakPower", Severity.INFORMATION, exist ? "SetSpeakerPeakPower = " + (_isSlice2 == true ? "True" : "False") : HidAccessDll + " NOT FOUND!");
                            // Both paths initialize _speakerPeakPower. On success peak power was
                            // just turned off by the check.
                            _speakerPeakPower = false;
                        }
                        catch (Exception ex)
                        {
                            SmartAudioLog.Log("HidLibrary.SpeakerPeakPower", Severity.FATALERROR, ex);
                            _isSlice2 = false;
                        }
                    }
                    else
                    {
                        _isSlice2 = false;
                    }
                }

                return _isSlice2.Value;
            }
        }

        public static bool Slice2SpeakerPeakPower
        {
            // Reading before _speakerPeakPower is set throws InvalidOperationException; IsSlice2
            // having returned true guarantees it is set.
            get { return _speakerPeakPower.Value; }
            set
            {
                // Does nothing on other devices; the cached value changes only when the native
                // call reports success.
                if (IsSlice2)
                {
                    try
                    {
                        if (SetSpeakerPeakPower(value))
                        {
                            _speakerPeakPower = value;
                            SmartAudioLog.Log("HidLibrary.SpeakerPeakPower", Severity.INFORMATION, "SetSpeakerPeakPower = " + value.ToString());
                        }
                        else
                        {
                            SmartAudioLog.Log("HidLibrary.SpeakerPeakPower", Severity.INFORMATION, "Error Occured");
                        }
                    }
                    catch (Exception ex)
                    {
                        SmartAudioLog.Log("HidLibrary.SpeakerPeakPower", Severity.FATALERROR, ex);
                    }
                }
            }
        }

        [System.Runtime.InteropServices.DllImport(HidAccessDll, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern bool SetSpeakerPeakPower(bool enable);

        public static string GetFirmwareVersion()
        {
            try
            {
                int fwVer = GetFwVersion();

                return
                    ((fwVer >> 28)).ToString() + "." +
                    ((fwVer & 0xfffffff) >> 20).ToString() + "." +
                    ((fwVer & 0xfffff) >> 12).ToString() + "." +
                    ((fwVer & 0xfff)).ToString();
            }
            catch (Exception)
            {

            }

            // Any failure, including a missing DLL or entry point, yields an empty string.
            return String.Empty;
        }
        #endregion GetSpeakerPeakPower

        #region SetNebulaAsrVoice : 0-ASR mode; 1-VOICE mode
        private static bool? _isNebulaDeviceWithVoice = null;

        public static bool IsNebulaDeviceWithVoice
        {
            get
            {
                if (!_isNebulaDeviceWithVoice.HasValue)
                {
                    if (IsNebulaDevice)
                    {
                        try
                        {
                            string fw = GetFirmwareVersion();

                            // Splits the dotted string into four numbers; an empty string makes
                            // Substring throw, landing in the catch with the flag false and
                            // RevisionNumber left as it was.
                            int first = Convert.ToInt32(fw.Substring(0, fw.IndexOf('.')));
                            fw = fw.Substring(fw.IndexOf('.') + 1);
                            int second = Convert.ToInt32(fw.Substring(0, fw.IndexOf('.')));
                            fw = fw.Substring(fw.IndexOf('.') + 1);
                            int third = Convert.ToInt32(fw.Substring(0, fw.IndexOf('.')));
                            fw = fw.Substring(fw.IndexOf('.') + 1);
                            int forth = Convert.ToInt32(fw);

                            RevisionNumber = (first == 6 && second == 3 && third == 0 && forth < 36) ? 1 : 2;

                            var exist = File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, HidAccessDll));
                            _isNebulaDeviceWithVoice = exist ? IsNebulaVoipMode(RevisionNumber) : false;
                            SmartAudioLog.Log("HidLibrary.IsNebulaDeviceWithVoice", Severity.INFORMATION, exist ? "IsNebulaDeviceWithVoice = " + (_isNebulaDeviceWithVoice == true ? "True" : "False") : HidAccessDll + " NOT FOUND!");
                        }
                        catch (Exception ex)
                        {
                            SmartAudioLog.Log("HidLibrary.IsNebulaDeviceWithVoice", Severity.FATALERROR, ex);
                            _isNebulaDeviceWithVoice = false;
                        }
                    }
                    else
                    {
                        _isNebulaDeviceWithVoice = false;
                    }
                }

                return _isNebulaDeviceWithVoice.Value;
            }
        }

        public static bool SetNebulaModeToAsr()
        {
            bool status = false;
            if (IsNebulaDeviceWithVoice)
            {
                try
                {
                    status = SetNebulaAsrMode(RevisionNumber);
                    SmartAudioLog.Log("HidLibrary.SetNebulaModeToAsr", Severity.INFORMATION, "status = " + (status == true ? "True" : "False"));
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("HidLibrary.SetNebulaModeToAsr", Severity.FATALERROR, ex);
                    // Clears only _isNebulaDevice; _isNebulaDeviceWithVoice keeps its cached
                    // value, so later mode switches still call into the DLL.
                    _isNebulaDevice = false;
                }
            }
            return status;
        }

        public static bool SetNebulaModeToVoice()
        {
            bool status = false;
            if (IsNebulaDeviceWithVoice)
            {
                try
                {
                    status = SetNebulaVoiceMode();
                    SmartAudioLog.Log("HidLibrary.SetNebulaModeToVoice", Severity.INFORMATION, "status = " + (status == true ? "True" : "False"));
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("HidLibrary.SetNebulaModeToVoice", Severity.FATALERROR, ex);
                    _isNebulaDevice = false;
                }
            }

            return status;
        }

        [System.Runtime.InteropServices.DllImport(HidAccessDll, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern bool SetNebulaAsrMode(int revision);

        [System.Runtime.InteropServices.DllImport(HidAccessDll, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern bool SetNebulaVoiceMode();
        #endregion SetNebulaAsrVoice : 0-ASR mode; 1-VOICE mode
    }
}
