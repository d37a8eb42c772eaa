/*
 * Loads one equalizer profile's name, id and per-band gains from numbered subkeys under a fixed
 * SAEQ registry path, and offers static helpers that read and write those values. All registry
 * access goes through ReadRegString, ReadRegInt and WriteRegInt, which use the static _hive: in
 * CurrentUser mode they open the key directly, otherwise they defer to RegistryUtils. UpdateEQ
 * sets _hive to CurrentUser and WriteSliderRegKey sets it to LocalMachine, so the hive a later
 * read or write uses depends on which of these ran last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SmartAudio.Core.WinSDKHelpers;
using Microsoft.Win32;

namespace SmartAudio.Core.Client
{
    public class EQEqualizerClient
    {
        public int ProfileId { get { return _profileId; } }
        public String ProfileName { get { return _profileName; } }

        /// <summary>
        /// Number of bands read, numbered from 1; replaced by 10 or 5 from the configuration each
        /// time the gains are loaded.
        /// </summary>
        private int _FrequencyCount = 5;

        private String _profileName = String.Empty;
        private int _profileId = -1;

        public List<int> _Eq = new List<int>();

        public EQEqualizerClient(int id)
        {
            // Reads through whatever _hive holds right now; ReadRegInt first sets the id to -1,
            // the value UpdateEQ checks before reloading.
            ReadRegInt(@"SOFTWARE\Callario\SAEQ\1\" + id, "ProfileID", ref _profileId);
            ReadRegString(@"SOFTWARE\Callario\SAEQ\1\" + id, "ProfileName", ref _profileName);
            _FrequencyCount = ClientManager.Instance.Configuration.EnableISST10Bands ? 10 : 5;
            _Eq.Clear();
            for (int i = 1; i <= _FrequencyCount; i++)
            {
                int x = 0;
                ReadRegInt(@"SOFTWARE\Callario\SAEQ\1\" + id + "\\Band" + i, "Gainx1001", ref x);
                // Ids of 100 and up keep the stored gain as is; below that it is divided by 10
                // with integer division, e.g. 35 becomes 3 and -35 becomes -3, except for profiles
                // 14 and 15.
                if (id >= 100)
                {
                    _Eq.Add(x);
                }
                else
                {
                    // ProfileId here is the value just read from the registry, not the id
                    // argument.
                    if (ProfileId == 14 || ProfileId == 15)
                    {
                        _Eq.Add(x); // not divided by 10
                    }
                    else
                    {
                        _Eq.Add(x / 10);
                    }
                }
            }
        }

        public void UpdateEQ()
        {
            // A profile whose id could not be read keeps its current gains.
            if (_profileId == -1) return;
            _FrequencyCount = ClientManager.Instance.Configuration.EnableISST10Bands ? 10 : 5;
            _hive = Microsoft.Win32.RegistryHive.CurrentUser;
            _Eq.Clear();
            for (int i = 1; i <= _FrequencyCount; i++)
            {
                int x = 0;
                // Unlike the constructor, every profile below 100, including 14 and 15, is divided
                // by 10 here.
                ReadRegInt(@"SOFTWARE\Callario\SAEQ\1\" + ProfileId + "\\Band" + i, "Gainx1001", ref x);
                if (ProfileId >= 100)
                {
                    _Eq.Add(x);
                }
                else
                {
                    _Eq.Add(x / 10);
                }
            }
        }

        public static bool IsPresetValid(int id)
        {
            string profileName = string.Empty;
            return ReadRegString(@"SOFTWARE\Callario\SAEQ\1\" + id.ToString(), "ProfileName", ref profileName);
        }

        /// <summary>
        /// Counts the subkeys numbered 100 and up that are valid presets in the current _hive.
        /// Returns 0 when the subkey listing comes back null.
        /// </summary>
        public static int UserPresetCount()
        {
            int count = 0;
            string[] test = null;
            // The listing always comes from CurrentUser, while IsPresetValid reads through _hive;
            // names that do not parse as integers are skipped.
            test = RegistryUtils.ListSubKey(Microsoft.Win32.RegistryHive.CurrentUser, @"SOFTWARE\Callario\SAEQ\1\");
            if (test != null)
            {
                int id;
                count = test.Count(name => int.TryParse(name, out id) && id >= 100 && IsPresetValid(id));
            }

            return count;
        }

        public static void WriteSliderRegKey(int vol, string band, bool isHeadphone)
        {
            // Writes the same value to both Gainx1001 and Gainx1002 of one band under profile 15
            // for headphones or 14 otherwise, and leaves _hive at LocalMachine afterwards.
            _hive = Microsoft.Win32.RegistryHive.LocalMachine;
            WriteRegInt(@"SOFTWARE\Callario\SAEQ\1\" + (isHeadphone ? "15" : "14") + @"\Band" + band, "Gainx1001", vol);
            WriteRegInt(@"SOFTWARE\Callario\SAEQ\1\" + (isHeadphone ? "15" : "14") + @"\Band" + band, "Gainx1002", vol);
        }

        public static bool ReadRegString(string key, string value, ref string ret)
        {
            ret = string.Empty;
            // The direct path reports success only for a non-empty string; a key that cannot be
            // opened, or any other hive, falls through to RegistryUtils.
            if (_hive == Microsoft.Win32.RegistryHive.CurrentUser)
            {
                RegistryKey regKey = Registry.CurrentUser.OpenSubKey(key);
                if (regKey != null)
                {
                    ret = (string)regKey.GetValue(value);
                    regKey.Close();
                    return ret != string.Empty;
                }
            }

            return RegistryUtils.ReadString(_hive, key, value, ref ret);
        }

        public static bool ReadRegInt(string key, string value, ref int ret)
        {
            // -1 is the not-found sentinel, so on the direct path a stored -1 is reported as
            // failure.
            ret = -1;
            if (_hive == Microsoft.Win32.RegistryHive.CurrentUser)
            {
                RegistryKey regKey = Registry.CurrentUser.OpenSubKey(key);
                if (regKey != null)
                {
                    ret = (int)regKey.GetValue(value);
                    regKey.Close();
                    return ret != -1;
                }
            }

            return RegistryUtils.ReadInt32(_hive, key, value, ref ret);
        }

        public static void WriteRegInt(string key, string setting, object value)
        {
            // On the CurrentUser path the key must already exist, otherwise nothing is written;
            // the other path casts value to int, so it must be a boxed int.
            if (_hive == Microsoft.Win32.RegistryHive.CurrentUser)
            {
                RegistryKey regKey = Registry.CurrentUser.OpenSubKey(key, true);
                if (regKey != null)
                {
                    regKey.SetValue(setting, value);
                    regKey.Close();
                }
            }
            else
            {
                RegistryUtils.WriteInt32(_hive, key, setting, (int)value);
            }
        }

        public static RegistryHive _hive = Microsoft.Win32.RegistryHive.LocalMachine;
    }
}
