/*
 * Wraps registry access in two ways. Value reads and writes go through a helper object of the
 * Windows service named in _ServiceName, while subkey listing, the EQ copies and change
 * notification use RegistryKey or advapi32 directly. IsAvailable must run first: it waits for the
 * service and creates the shared _RegistryHelper, and until then every service-backed call returns
 * false. The public ReadInt32, ReadString, WriteInt32 and WriteString map the RegistryHive to the
 * service's hive enum, call private overloads that swallow exceptions, and log the key and value.
 * Notification follows a fixed sequence: OpenKeyForNotification, RegisterForKeyNotification, then
 * CloseKey.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using Microsoft.Win32;
using System.ServiceProcess;


namespace SmartAudio.Core.WinSDKHelpers
{
    /// <summary>
    /// Provides static methods for common registry operations.
    /// </summary>
    public class RegistryUtils
    {
        /// <summary>
        /// Name of the Windows service whose Running status IsAvailable waits for before it creates
        /// _RegistryHelper.
        /// </summary>
        private const string _ServiceName = "CxUtilSvc";
        /// <summary>
        /// Shared helper behind every service-backed read, write and KeyExists. It stays null until
        /// IsAvailable creates it; calls made while it is null throw inside try blocks and come
        /// back as false.
        /// </summary>
        private static CxUtilSvcLib.RegistryHelper _RegistryHelper = null;

        #region Notifications

        /// <summary>
        /// Flags passed as dwNotifyFilter to RegNotifyChangeKeyValue; they are combined with |, as
        /// RegisterForKeyNotification does with Subkey | Value.
        /// </summary>
        [Flags]
        public enum NotifcationFlags : int
        {
            Subkey = 0x00000001,
            Attribute = 0x00000002,
            Value = 0x00000004,
            Security = 0x00000008,
        }

        /// <summary>
        /// Added to KEY_READ in OpenKeyForNotification so that a 32-bit process opens the 64-bit
        /// view of the key rather than the redirected one.
        /// </summary>
        private const int KEY_WOW64_64KEY = 0x00000100;
        private const int KEY_NOTIFY = 0x00000010;
        /// <summary>
        /// KEY_READ already contains the 0x10 KEY_NOTIFY bit (0x20019 = 0x20000 | 0x10 | 0x08 |
        /// 0x01), so a key opened with it can be passed to RegNotifyChangeKeyValue.
        /// </summary>
        private const int KEY_READ = 0x00020019;
        private const int Int32ByteSize = 4;
        /// <summary>
        /// The code the advapi32 calls return on success; OpenKeyForNotification stores the handle
        /// only when it gets this value.
        /// </summary>
        internal const int ERROR_SUCCESS = 0;

        /// <summary>
        /// Each import returns a Win32 error code directly, and the methods here use only that
        /// return value.
        /// </summary>
        [DllImport(@"advapi32.dll", SetLastError=true)]
        private static extern int RegOpenKeyEx(IntPtr hKey, string subKey, UInt32 options, Int32 samDesired, out IntPtr phkResult);

        [DllImport(@"advapi32.dll", SetLastError = true)]
        private static extern int RegNotifyChangeKeyValue(IntPtr hKey, bool bWatchSubtree, NotifcationFlags dwNotifyFilter, SafeHandle  hEvent, bool fAsynchronous);

        [DllImport(@"advapi32.dll", SetLastError = true)]
        private static extern int RegCloseKey(IntPtr hKey);

        #endregion



        /// <summary>
        /// Returns true only when the service is running, the helper exists and GetVersion
        /// succeeds; any other path returns false.
        /// </summary>
        public static bool IsAvailable()
        {
            try
            {
                // Can block the calling thread for about 60 seconds while the service is not yet
                // running; see IsCxUtilityServiceRunning.
                if ( true == IsCxUtilityServiceRunning() )
                {
                    // Created once and reused by later calls; when the service is not found
                    // running, _RegistryHelper is left as it was.
                    if ( null == _RegistryHelper ) _RegistryHelper = new CxUtilSvcLib.RegistryHelperClass();
                    if ( null != _RegistryHelper )
                    {
                        uint major = 0, minor = 0, revision = 0, build = 0;
                        // The GetVersion result becomes the result of IsAvailable; the version
                        // numbers are only logged, as major.minor.revision.build.
                        bool gotVers = _RegistryHelper.GetVersion(out major, out minor, out revision, out build);
                        SmartAudioLog.Log("RegistryUtils.GetVersion()", Severity.INFORMATION, "Utility service (CxUtilSvc) version " + major.ToString() + "." + minor.ToString() + "." + revision.ToString() + "." + build.ToString());
                        return gotVers;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a failure to create the helper or to query the service,
                // is logged and IsAvailable returns false.
                SmartAudioLog.Log("RegistryUtils.GetVersion()", Severity.FATALERROR, "Failed to get version string from utility service (CxUtilSvc)", ex);
            }
            return false;
        }

        /// <summary>
        /// Picks the typed read from the runtime type of the value passed in, so value must be
        /// non-null. A null value, or a type other than int or string, returns false without
        /// reading. Returns the flag of the typed read, which is true when the service reported
        /// success.
        /// </summary>
        public static bool Read<T>(RegistryHive hive, string key, string valueName, ref T value) 
        {
            try
            {
                if (null == value) return false;
                bool error;
                int int32value = 0;
                if (value.GetType() == int32value.GetType())
                {
                    error = RegistryUtils.ReadInt32(hive, key, valueName, ref int32value);
                    // The cast through object lets the int be assigned to T; it works because
                    // value's runtime type is int, so T is int or a base type of it such as
                    // object.
                    value = (T)(object)int32value;
                    return error;
                } 
                string stringValue = "";
                if (value.GetType() == stringValue.GetType())
                {
                   error = RegistryUtils.ReadString(hive, key, valueName, ref stringValue);
                   // A failed read leaves stringValue as the empty string it started as, so the
                   // caller's value is replaced by an empty string.
                   value = (T)(object)stringValue;
                   return error;   
                }
            }
            catch (Exception ) {}
            return false;
        }

        /// <summary>
        /// Reads a DWORD through the service and returns true when the service reports success.
        /// After the read, value holds the result, or 0 when the read failed. An unknown hive
        /// throws from GetHiveAsEnum; that is logged, false is returned and value is left alone.
        /// </summary>
        public static bool ReadInt32(RegistryHive hive, string key, string valueName, ref int value)
        {
            bool error = false;
            try
            {

                uint temp = 0;
                error = ReadInt32(RegistryUtils.GetHiveAsEnum(hive), key, valueName, ref temp);
				// In the default unchecked context, a DWORD above int.MaxValue turns negative
				// here, e.g. 0xFFFFFFFF becomes -1.
				value = (int)temp;
                // Logs every read, successful or not, at INFORMATION with the key path and the
                // value now held.
                SmartAudioLog.Log("RegistryUtils::ReadInt32()", Severity.INFORMATION, RegistryUtils.GetKeyAndValueAsString(hive, key, valueName, value));
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("RegistryUtils.ReadInt32()", Severity.FATALERROR, ex);
            }

            return error;
        }
        
        /// <summary>
        /// Unlike ReadInt32, a failed read leaves value unchanged, because the private overload
        /// assigns it only on success.
        /// </summary>
        public static bool ReadString(RegistryHive hive, string key, string valueName, ref string value)
        {
            bool error = false;
            try
            {
                error = ReadString(RegistryUtils.GetHiveAsEnum(hive), key, valueName, ref value);
                // If value is still null, this log line throws; the catch logs that, and the read
                // result already stored in error is still returned.
                SmartAudioLog.Log("RegistryUtils::ReadString()", Severity.INFORMATION, RegistryUtils.GetKeyAndValueAsString(hive, key, valueName, value));
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("RegistryUtils.ReadString()", Severity.FATALERROR, ex);
            }
            return error;
        }

        /// <summary>
        /// Writes a DWORD through the service and returns true when the service reports success.
        /// Failures come back as false, not as exceptions, because the private overload catches
        /// them.
        /// </summary>
        public static bool WriteInt32(RegistryHive hive, string key, string valueName, int value)
        {
            bool error = false;
            try
            {
                // The int is cast to uint for the DWORD write; in the default unchecked context -1
                // becomes 0xFFFFFFFF, the reverse of the cast in ReadInt32.
                error = WriteInt32(RegistryUtils.GetHiveAsEnum(hive), key, valueName, (uint)value);
                SmartAudioLog.Log("RegistryUtils::WriteInt32()", Severity.INFORMATION, RegistryUtils.GetKeyAndValueAsString(hive, key, valueName, value));
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("RegistryUtils.WriteInt32()", Severity.FATALERROR, ex);
            }
            return error;
        }

        /// <summary>
        /// Follows the same pattern as WriteInt32 for strings, and the log line includes the whole
        /// value written. A null value makes the log line throw; error already holds the write
        /// result, and that result is returned.
        /// </summary>
        public static bool WriteString(RegistryHive hive, string key, string valueName, string value)
        {
            bool error = false;
            try
            {
                error = WriteString(RegistryUtils.GetHiveAsEnum(hive), key, valueName, value);
                SmartAudioLog.Log("RegistryUtils::WriteString()", Severity.INFORMATION, RegistryUtils.GetKeyAndValueAsString(hive, key, valueName, value));
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("RegistryUtils.WriteString()", Severity.FATALERROR, ex);
            }
            return error;
        }

        public static bool KeyExists(RegistryHive hive, string key)
        {
            bool exists = false;
            try
            {
                // Calls _RegistryHelper directly rather than through a private overload, so before
                // IsAvailable has created it the call throws, is logged at INFORMATION, and
                // returns false.
                exists = _RegistryHelper.KeyExists(RegistryUtils.GetHiveAsEnum(hive), key);
                SmartAudioLog.Log("RegistryUtils::KeyExists()", Severity.INFORMATION, RegistryUtils.GetKeyAsString(hive, key));
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("RegistryUtils::KeyExists()", Severity.INFORMATION, ex);
            }
            return exists;
        }

        /// <summary>
        /// Stores the culture the driver names the endpoints in, under the program's key; the
        /// driver reads it when asked to refresh the localized endpoint names.
        /// </summary>
        public static bool SetLocalizedEP(string cultureName)
        {
            // Goes through WriteString, so it returns false when the service helper is not
            // available.
            return WriteString(RegistryHive.LocalMachine, GlobalDefinitions.CallarioRegistryKey, "LocalizedEP", cultureName);
        }

        /// <summary>
        /// The names of the subkeys of a key, or null when the key can't be opened.
        /// </summary>
        public static string[] ListSubKey(RegistryHive hive, string key)
        {
            try
            {
                // Reads directly through RegistryKey rather than the service, so it does not
                // depend on IsAvailable; RegistryView.Default follows the process's own view,
                // unlike OpenKeyForNotification, which asks for the 64-bit view.
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
                using (RegistryKey subKey = baseKey.OpenSubKey(key))
                {
                    // A missing key gives null, and an existing key with no subkeys gives an empty
                    // array; both using blocks dispose their keys on this return.
                    return subKey == null ? null : subKey.GetSubKeyNames();
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("RegistryUtils::ListSubKey()", Severity.INFORMATION, ex);
            }
            return null;
        }

        /// <summary>
        /// Accepts exactly the two runtime types that Read&lt;T&gt; can dispatch on, int and
        /// string; null and any other type give false.
        /// </summary>
        public static bool CheckType<T>(T value)
        {
            try
            {
                if (null == value) return false;
                int int32value = 0;
                if (value.GetType() == int32value.GetType())
                {
                    return true;
                }
                string stringValue = "";
                if (value.GetType() == stringValue.GetType())
                {                    
                    return true;
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("RegistryUtils.CheckType()", Severity.FATALERROR, ex);
            }
            return false;
        }
        public static string GetKeyAsString(RegistryHive hive, string key)
        {
            // Path.Combine joins with a backslash, e.g. LocalMachine and "Software\X" give
            // "[HKEY_LOCAL_MACHINE\Software\X]". A key starting with a backslash counts as rooted,
            // so the hive name is dropped. An unknown hive throws from GetHiveAsString.
            return string.Format("[{0}]", System.IO.Path.Combine(RegistryUtils.GetHiveAsString(hive), key));
        }

        /// <summary>
        /// Formats the key, a newline, then name=type, with an empty name shown as @, the
        /// registry's notation for a key's default value; e.g. name "Level" and typeof(int) give
        /// "Level=System.Int32". A null valueName or type throws.
        /// </summary>
        public static string GetKeyAndValueNameAsString(RegistryHive hive, string key, string valueName, Type type) 
        {
            string tmp = RegistryUtils.GetKeyAsString(hive, key);
            if (valueName.Length == 0)
            {
                valueName = "@";
            }
            valueName += "=";
            valueName += type.ToString();
            return tmp + "\n" + valueName;
        }

        /// <summary>
        /// Uses the same layout as GetKeyAndValueNameAsString with the value added after a colon,
        /// e.g. name "" and value 5 give "@=System.Int32:5". The type comes from the runtime value,
        /// so a null value throws NullReferenceException; every caller here calls it inside a try
        /// block.
        /// </summary>
        public static string GetKeyAndValueAsString<T>(RegistryHive hive, string key, string valueName, T value)
        {
            string tmp = RegistryUtils.GetKeyAsString(hive, key);
            if (valueName.Length == 0)
            {
                valueName = "@";
            }
            valueName += "=";
            valueName += value.GetType().ToString();
            valueName += ":";
            valueName += value.ToString();
            return tmp + "\n" + valueName;
        }

        /// <summary>
        /// Converts the hive to its predefined handle and opens the key for reading and
        /// notification. Returns the Win32 result code, and sets handle only on ERROR_SUCCESS. The
        /// caller owns the handle and releases it with CloseKey.
        /// </summary>
        public static int OpenKeyForNotification(RegistryHive hive, string key, ref IntPtr handle)
        {
            IntPtr hiveAsInt32 = RegistryUtils.GetHiveAsInt32(hive);
            return RegistryUtils.OpenKeyForNotification(hiveAsInt32, key, ref handle);
        }

        public static int RegisterForKeyNotification(IntPtr keyHandle, SafeHandle hEvent)
        {
            // bWatchSubtree true reports changes anywhere under the key, and the filter covers
            // added or deleted subkeys and value changes, not attribute or security changes. With
            // fAsynchronous true the call returns at once and signals hEvent on the next change.
            // Each call arms one notification, so a caller registers again after each signal.
            return RegistryUtils.RegNotifyChangeKeyValue(keyHandle, true, NotifcationFlags.Subkey | NotifcationFlags.Value, hEvent, true);
        }

        public static int CloseKey(IntPtr keyHandle)
        {
            // Releases a handle obtained from OpenKeyForNotification and returns the Win32 code,
            // which is ERROR_SUCCESS when the handle was closed.
            return RegistryUtils.RegCloseKey(keyHandle);
        }

    #region Private
        /// <summary>
        /// Copies the service result into value only when the service reports success. Any
        /// exception, including one from a null _RegistryHelper, gives false and leaves value
        /// untouched.
        /// </summary>
        private static bool ReadInt32(CxUtilSvcLib.RegistryHiveType_tag hive, string key, string valueName, ref uint value)
        {
            bool result = false;

            try
            {
                uint temp = 0;
                result = _RegistryHelper.ReadRegistryInt32(hive, key, valueName, out temp);
                if (result) value = temp;
            }
            catch (Exception ) { }
               return result;
        }

        /// <summary>
        /// Same rule as the private ReadInt32: value changes only on success, and exceptions give
        /// false.
        /// </summary>
        private static bool ReadString(CxUtilSvcLib.RegistryHiveType_tag hive, string key, string valueName, ref string value)
        {
            bool result = false;

            try
            {
                string temp = "";
                result = _RegistryHelper.ReadRegistryString(hive, key, valueName, out temp);
                if (result) value = temp;
            }
            catch (Exception ) { }
            return result;
        }

        /// <summary>
        /// Returns the service's own result; any exception, including one from a null helper, gives
        /// false.
        /// </summary>
        private static bool WriteInt32(CxUtilSvcLib.RegistryHiveType_tag hive, string key, string valueName, uint value)
        {
            bool result = false;
            try
            {
                result = _RegistryHelper.WriteRegistryInt32(hive, key, valueName, value);
            }
            catch (Exception ) { }
            return result;
        }

        private static bool WriteString(CxUtilSvcLib.RegistryHiveType_tag hive, string key, string valueName, string value)
        {
            bool result = false;
            try
            {
                result = _RegistryHelper.WriteRegistryString(hive, key, valueName, value);
            }
            catch (Exception ) { }
            return result;
        }

        /// <summary>
        /// Creates the target key, stamps ProfileID as a DWORD and ProfileName as a string, and
        /// copies fourteen named values from the source key. It then copies subkeys Band1 to Band10
        /// with eight values each. All keys are opened directly through RegistryKey, not the
        /// service. A sourceHive of CurrentUser copies CurrentUser into LocalMachine; any other
        /// value copies LocalMachine into CurrentUser. Band names are appended with no separator,
        /// so both key names need a trailing backslash, e.g. "P\" gives "P\Band3".
        /// </summary>
        public static bool AddCustomEQ(RegistryHive sourceHive, RegistryHive targetHive, string sourceKeyName, string targetKeyName, string profileName, uint profileID)
        {
            bool retVal     = false;
            int  int32Value = 0;
            string stringValue = String.Empty;
            RegistryKey sourceRegistryKey = null;
            RegistryKey targetRegistryKey = null;
    

            try
            {
                RegistryKey regSourceHive = Registry.LocalMachine;
                RegistryKey regTargetHive = Registry.CurrentUser;

                if(sourceHive == RegistryHive.CurrentUser)
                {
                    regSourceHive = Registry.CurrentUser;
                    regTargetHive = Registry.LocalMachine;
                }

                //Add the custom profile to the RegEdit list
                targetRegistryKey= regTargetHive.CreateSubKey(targetKeyName);
             
                if(null != targetRegistryKey)
                {
                    targetRegistryKey.SetValue("ProfileID",   (object)profileID,   RegistryValueKind.DWord);    
                    targetRegistryKey.SetValue("ProfileName",  profileName);
                
                    //Copy the other values across to our custom created registry entry
                    sourceRegistryKey = regSourceHive.OpenSubKey(sourceKeyName,false);

                    if(null != sourceRegistryKey)
                    {
                        // The (int) cast unboxes the stored value. A missing value (null), or one
                        // not stored as a DWORD, throws, and the catch below then ends the whole
                        // copy, bands included.
                        int32Value = (int)sourceRegistryKey.GetValue("AttackTime");
                        targetRegistryKey.SetValue("AttackTime", int32Value);

                        int32Value = (int)sourceRegistryKey.GetValue("Cancel");
                        targetRegistryKey.SetValue("Cancel",     int32Value);

                        int32Value = (int)sourceRegistryKey.GetValue("Channel");
                        targetRegistryKey.SetValue("Channel",    int32Value);

                        int32Value = (int)sourceRegistryKey.GetValue("ClippingCtrlVol");
                        targetRegistryKey.SetValue("ClippingCtrlVol",     int32Value);

                        int32Value = (int)sourceRegistryKey.GetValue("ClippingCtrlVolLeft");
                        targetRegistryKey.SetValue("ClippingCtrlVolLeft",     int32Value);

                        int32Value = (int)sourceRegistryKey.GetValue("ClippingCtrlVolRight");
                        targetRegistryKey.SetValue("ClippingCtrlVolRight",     int32Value);

                        int32Value = (int)sourceRegistryKey.GetValue("DRCEnable");
                        targetRegistryKey.SetValue("DRCEnable",  int32Value);

                        int32Value = (int)sourceRegistryKey.GetValue("LinearGain");
                        targetRegistryKey.SetValue("LinearGain", int32Value);

                        int32Value = (int)sourceRegistryKey.GetValue("MaxInputLevel");
                        targetRegistryKey.SetValue("MaxInputLevel", int32Value);

                        int32Value = (int)sourceRegistryKey.GetValue("MaxOutputLevel");
                        targetRegistryKey.SetValue("MaxOutputLevel", int32Value);

                        int32Value = (int)sourceRegistryKey.GetValue("NumBands");
                        targetRegistryKey.SetValue("NumBands", int32Value);

                        int32Value = (int)sourceRegistryKey.GetValue("ReleaseTime");
                        targetRegistryKey.SetValue("ReleaseTime", int32Value);

                        int32Value = (int)sourceRegistryKey.GetValue("Threshold");
                        targetRegistryKey.SetValue("Threshold", int32Value);

                        // A missing SpeakerApplication gives null, and SetValue rejects a null
                        // value by throwing, which ends the copy in the same way.
                        stringValue = (string)sourceRegistryKey.GetValue("SpeakerApplication");
                        targetRegistryKey.SetValue("SpeakerApplication", stringValue);

                        sourceRegistryKey.Close();
                    }  
                    regTargetHive.Close();
                }          
                // i runs from 1 to 10, giving Band1 through Band10; a band is skipped when either
                // its source or its target key comes back null.
                for(int i=1; i<11; i++)
                {
                    string subKeyName = "Band";
                    subKeyName += i.ToString();
                    
                    sourceRegistryKey = regSourceHive.OpenSubKey(sourceKeyName+ subKeyName);

                    targetRegistryKey = regTargetHive.CreateSubKey(targetKeyName + subKeyName);

                    if( (null != sourceRegistryKey) && ( null != targetRegistryKey))
                    {
                        int32Value = (int)sourceRegistryKey.GetValue("BWx1001");
                        targetRegistryKey.SetValue("BWx1001", int32Value);

                        int32Value = (int)sourceRegistryKey.GetValue("BWx1002");
                        targetRegistryKey.SetValue("BWx1002", int32Value);

                        int32Value = (int)sourceRegistryKey.GetValue("Flags1");
                        targetRegistryKey.SetValue("Flags1",  int32Value);

                        int32Value = (int)sourceRegistryKey.GetValue("Flags2");
                        targetRegistryKey.SetValue("Flags2",  int32Value);

                        int32Value = (int)sourceRegistryKey.GetValue("Freq1");
                        targetRegistryKey.SetValue("Freq1",   int32Value);

                        int32Value = (int)sourceRegistryKey.GetValue("Freq2");
                        targetRegistryKey.SetValue("Freq2",    int32Value);

                        int32Value = (int)sourceRegistryKey.GetValue("Gainx1001");
                        targetRegistryKey.SetValue("Gainx1001",    int32Value);

                        int32Value = (int)sourceRegistryKey.GetValue("Gainx1002");
                        targetRegistryKey.SetValue("Gainx1002",    int32Value);

                        sourceRegistryKey.Close();
                        targetRegistryKey.Close();
                    }  
                }
            }
            catch(Exception ex)
            {
                // Any exception is logged and stops the copy where it happened; values already
                // written stay written.
                SmartAudioLog.Log("RegistryUtils : CopyEQBands", Severity.FATALERROR, ex); 
            }
            return retVal;
        }

        /// <summary>
        /// Copies the eight values of subkeys Band1 to Band10 from sourceTreeName\key\ to
        /// targetTreeName\, e.g. tree "A", key "B" and target "C" copy "A\B\Band1" to "C\Band1".
        /// Reads go straight through RegistryKey. Writes go through the public WriteInt32 and so
        /// through the service, which means they need IsAvailable to have succeeded; a failed write
        /// is only logged and the copy moves on.
        /// </summary>
        public static bool CopyTree(RegistryHive sourceHive, RegistryHive targetHive, string sourceTreeName, string targetTreeName, string key, ref UInt32 value)
        {
            string sourceKeyName = sourceTreeName + "\\" + key + "\\";
            string targetKeyName = targetTreeName + "\\";
        
            bool retVal = false;
            RegistryKey sourceRegistryKey = null;
            RegistryKey targetRegistryKey = null;
            RegistryKey sourceRegistry = Registry.CurrentUser;
            RegistryKey targetRegistry = Registry.LocalMachine;
            int  int32Value = 0;
            string stringValue = "";

            try
            {
                // A hive other than CurrentUser or LocalMachine keeps the CurrentUser default for
                // reading.
                switch(sourceHive)
                {
                    case RegistryHive.CurrentUser:
                    {
                        sourceRegistry = Registry.CurrentUser;
                        break;
                    }
                    case RegistryHive.LocalMachine:
                    {
                        sourceRegistry = Registry.LocalMachine;
                        break;
                    }
                }
                switch(targetHive)
                {
                    case RegistryHive.CurrentUser:
                    {
                        targetRegistry = Registry.CurrentUser;
                        break;
                    }
                    case RegistryHive.LocalMachine:
                    {
                        targetRegistry = Registry.LocalMachine;                        
                        break;
                    }
                }

                for(int i=1; i<11; i++)
                {
                    string subKeyName = "Band";
                    subKeyName += i.ToString();
                    sourceRegistryKey = sourceRegistry.OpenSubKey(sourceKeyName + subKeyName);
                    
                    // A missing band key is skipped; a missing or non-DWORD value inside a band
                    // throws, and the catch ends the copy there.
                    if(null != sourceRegistryKey) 
                    {
                        int32Value = (int)sourceRegistryKey.GetValue("BWx1001");
                        WriteInt32(targetHive, targetKeyName + subKeyName, "BWx1001", int32Value);

                        int32Value = (int)sourceRegistryKey.GetValue("BWx1002");
                        WriteInt32(targetHive, targetKeyName + subKeyName, "BWx1002", int32Value);

                        int32Value = (int)sourceRegistryKey.GetValue("Flags1");
                        WriteInt32(targetHive, targetKeyName + subKeyName, "Flags1", int32Value);

                        int32Value = (int)sourceRegistryKey.GetValue("Flags2");
                        WriteInt32(targetHive, targetKeyName + subKeyName, "Flags2", int32Value);

                        int32Value = (int)sourceRegistryKey.GetValue("Freq1");
                        WriteInt32(targetHive, targetKeyName + subKeyName, "Freq1", int32Value);

                        int32Value = (int)sourceRegistryKey.GetValue("Freq2");
                        WriteInt32(targetHive, targetKeyName + subKeyName, "Freq2", int32Value);

                        int32Value = (int)sourceRegistryKey.GetValue("Gainx1001");
                        WriteInt32(targetHive, targetKeyName + subKeyName, "Gainx1001", int32Value);

                        int32Value = (int)sourceRegistryKey.GetValue("Gainx1002");
                        WriteInt32(targetHive, targetKeyName + subKeyName, "Gainx1002", int32Value);

                        sourceRegistryKey.Close();
                    }  
                }
            }
            catch(Exception ex)
            {
                SmartAudioLog.Log("RegistryUtils : CopyTree", Severity.FATALERROR, ex); 
            }
            return retVal;
        }

        /// <summary>
        /// Opens the key with KEY_READ | KEY_WOW64_64KEY. handle is written only when the open
        /// succeeds; otherwise it keeps the caller's value, and the returned Win32 code gives the
        /// reason.
        /// </summary>
        private static int OpenKeyForNotification(IntPtr hive, string key, ref IntPtr handle)
        {
            try
            {
                IntPtr hKey = IntPtr.Zero;

                int result = RegistryUtils.RegOpenKeyEx(hive, key, 0, RegistryUtils.KEY_READ | RegistryUtils.KEY_WOW64_64KEY, out hKey);

                if (result == ERROR_SUCCESS)
                {
                    handle = hKey;
                }

                return result;
            }
            catch (Exception ) { }
            return 0;
        }

    #endregion

    #region Utils
        /// <summary>
        /// Maps a full hive name to RegistryHive by exact, case-sensitive comparison. Short forms
        /// such as HKLM, names in different case, and any other text throw ArgumentException, and
        /// null throws NullReferenceException.
        /// </summary>
        public static RegistryHive LookupHive(string hive)
        {
            if (hive.CompareTo("HKEY_CLASSES_ROOT") == 0)
            {
                return RegistryHive.ClassesRoot;
            }
            else if (hive.CompareTo("HKEY_CURRENT_CONFIG") == 0)
            {
                return RegistryHive.CurrentConfig;
            }
            else if (hive.CompareTo("HKEY_CURRENT_USER") == 0)
            {
                return RegistryHive.CurrentUser;
            }
            else if (hive.CompareTo("HKEY_DYN_DATA") == 0)
            {
                return RegistryHive.DynData;
            }
            else if (hive.CompareTo("HKEY_LOCAL_MACHINE") == 0)
            {
                return RegistryHive.LocalMachine;
            }
            else if (hive.CompareTo("HKEY_PERFORMANCE_DATA") == 0)
            {
                return RegistryHive.PerformanceData;
            }
            else if (hive.CompareTo("HKEY_USERS") == 0)
            {
                return RegistryHive.Users;
            }
            else
            {
                throw new System.ArgumentException();
            }
        }

        /// <summary>
        /// Predefined Windows root-key handles for RegOpenKeyEx. unchecked lets these values above
        /// int.MaxValue become negative ints, which IntPtr sign-extends in a 64-bit process.
        /// </summary>
        private static readonly IntPtr HKEY_CLASSES_ROOT   = new IntPtr( unchecked( (int)0x80000000 ) );
        private static readonly IntPtr HKEY_CURRENT_USER   = new IntPtr( unchecked( (int)0x80000001 ) );
        private static readonly IntPtr HKEY_LOCAL_MACHINE  = new IntPtr( unchecked( (int)0x80000002 ) );
        private static readonly IntPtr HKEY_USERS          = new IntPtr( unchecked( (int)0x80000003 ) );
        private static readonly IntPtr HKEY_PERFORMANCE_DATA = new IntPtr( unchecked( (int)0x80000004 ) );
        private static readonly IntPtr HKEY_CURRENT_CONFIG = new IntPtr( unchecked( (int)0x80000005 ) );
        private static readonly IntPtr HKEY_DYN_DATA       = new IntPtr( unchecked( (int)0x80000006 ) );

        /// <summary>
        /// Despite its name, returns the predefined handle for a hive as an IntPtr; any value other
        /// than the seven listed throws ArgumentException.
        /// </summary>
        public static IntPtr GetHiveAsInt32(RegistryHive hive)
        {
            switch (hive)
            {
                case RegistryHive.ClassesRoot:
                    return RegistryUtils.HKEY_CLASSES_ROOT;
                case RegistryHive.CurrentConfig:
                    return RegistryUtils.HKEY_CURRENT_CONFIG;
                case RegistryHive.CurrentUser:
                    return RegistryUtils.HKEY_CURRENT_USER;
                case RegistryHive.DynData:
                    return RegistryUtils.HKEY_DYN_DATA;
                case RegistryHive.LocalMachine:
                    return RegistryUtils.HKEY_LOCAL_MACHINE;
                case RegistryHive.PerformanceData:
                    return RegistryUtils.HKEY_PERFORMANCE_DATA;
                case RegistryHive.Users:
                    return RegistryUtils.HKEY_USERS;
                default:
                    throw new System.ArgumentException();
            }
        }
 
       /// <summary>
       /// Full hive name used in log lines; for the seven hives it is the reverse of LookupHive.
       /// </summary>
       public static string GetHiveAsString(RegistryHive hive)
        {
            switch (hive)
            {
                case RegistryHive.ClassesRoot:
                    return "HKEY_CLASSES_ROOT";
                case RegistryHive.CurrentConfig:
                    return "HKEY_CURRENT_CONFIG";
                case RegistryHive.CurrentUser:
                    return "HKEY_CURRENT_USER";
                case RegistryHive.DynData:
                    return "HKEY_DYN_DATA";
                case RegistryHive.LocalMachine:
                    return "HKEY_LOCAL_MACHINE";
                case RegistryHive.PerformanceData:
                    return "HKEY_PERFORMANCE_DATA";
                case RegistryHive.Users:
                    return "HKEY_USERS";
                default:
                    throw new System.ArgumentException();
            }
        }
       /// <summary>
       /// Translates a hive to the service's hive enum for every service-backed call; any value
       /// outside the listed cases throws ArgumentException, which the public read and write
       /// methods catch and log.
       /// </summary>
       public static CxUtilSvcLib.RegistryHiveType_tag GetHiveAsEnum(RegistryHive hive)
        {
            switch (hive)
            {
                case RegistryHive.ClassesRoot:
                    return CxUtilSvcLib.RegistryHiveType_tag.CX_REGISTRY_HIVE_TYPE_LOCAL_MACHINE;
                case RegistryHive.CurrentConfig:
                    return CxUtilSvcLib.RegistryHiveType_tag.CX_REGISTRY_HIVE_TYPE_CURRENT_CONFIG;
                case RegistryHive.CurrentUser:
                    return CxUtilSvcLib.RegistryHiveType_tag.CX_REGISTRY_HIVE_TYPE_CURRENT_USER;
                case RegistryHive.DynData:
                    return CxUtilSvcLib.RegistryHiveType_tag.CX_REGISTRY_HIVE_TYPE_DYN_DATA;
                case RegistryHive.LocalMachine:
                    return CxUtilSvcLib.RegistryHiveType_tag.CX_REGISTRY_HIVE_TYPE_LOCAL_MACHINE;
                case RegistryHive.PerformanceData:
                    return CxUtilSvcLib.RegistryHiveType_tag.CX_REGISTRY_HIVE_TYPE_PERFORMANCE_DATA;
                case RegistryHive.Users:
                    return CxUtilSvcLib.RegistryHiveType_tag.CX_REGISTRY_HIVE_TYPE_USERS;
                default:
                    throw new System.ArgumentException();
            }
        }

        /// <summary>
        /// Checks once, then retries up to 60 times; each retry checks, sleeps one second and logs
        /// a warning. If the check in the third retry succeeds, that retry still sleeps and logs
        /// "number 2" before the loop ends. The worst case is 61 checks and about 60 seconds of
        /// blocking, after which a fatal entry is logged and false is returned.
        /// </summary>
        private static bool IsCxUtilityServiceRunning()
        {
            bool retVal = IsCxUtilityServiceRunningNow();
            for ( int i = 0; retVal == false && i < 60; i++ )
            {
                retVal = IsCxUtilityServiceRunningNow();
                System.Threading.Thread.Sleep(1000);
                SmartAudioLog.Log("RegistryUtils.IsCxUtilityServiceRunning()", Severity.WARNING, "Retrying connect to utility service (CxUtilSvc) number " + i.ToString());
            }
            if ( !retVal )
            {
                SmartAudioLog.Log("RegistryUtils.IsCxUtilityServiceRunning()", Severity.FATALERROR, "Timed out trying to connect to utility service (CxUtilSvc)");
            }
            return retVal;
        }
        private static bool IsCxUtilityServiceRunningNow()
        {
            // A ServiceController with no machine name queries the local machine. For a service
            // that is not installed, Status throws InvalidOperationException, which passes through
            // IsCxUtilityServiceRunning and is caught in IsAvailable.
            ServiceController serviceController = new ServiceController();
            {
                serviceController.ServiceName = _ServiceName;
                return ( serviceController.Status == ServiceControllerStatus.Running );
            }
        }
    #endregion

    }
}
