// Stand-in for CxUtilSvcLib, the utility service's COM type library: registry access through the service, kept in memory.
using System;
using System.Collections.Generic;

namespace CxUtilSvcLib
{
    /// <summary>
    /// Registry access through the utility service.
    /// </summary>
    public interface RegistryHelper
    {
        /// <summary>
        /// The service version; false when it cannot be read.
        /// </summary>
        bool GetVersion(out uint major, out uint minor, out uint revision, out uint build);

        /// <summary>
        /// Whether the key exists.
        /// </summary>
        bool KeyExists(RegistryHiveType_tag hive, string key);

        /// <summary>
        /// Reads a 32-bit value; false when there is none.
        /// </summary>
        bool ReadRegistryInt32(RegistryHiveType_tag hive, string key, string valueName, out uint value);

        /// <summary>
        /// Reads a string value; false when there is none.
        /// </summary>
        bool ReadRegistryString(RegistryHiveType_tag hive, string key, string valueName, out string value);

        /// <summary>
        /// Writes a 32-bit value, creating the key if needed.
        /// </summary>
        bool WriteRegistryInt32(RegistryHiveType_tag hive, string key, string valueName, uint value);

        /// <summary>
        /// Writes a string value, creating the key if needed.
        /// </summary>
        bool WriteRegistryString(RegistryHiveType_tag hive, string key, string valueName, string value);
    }

    /// <summary>
    /// The creatable class of the registry helper. Values live in one in-memory store shared by all instances (for the
    /// life of the process), keyed by hive and key, then by value name; names compare without case, as in the registry.
    /// </summary>
    public class RegistryHelperClass : RegistryHelper
    {
        private static readonly object _lock = new object();
        private static readonly Dictionary<string, Dictionary<string, object>> _keys =
            new Dictionary<string, Dictionary<string, object>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Version 1.0.0.0.
        /// </summary>
        public bool GetVersion(out uint major, out uint minor, out uint revision, out uint build)
        {
            major = 1;
            minor = 0;
            revision = 0;
            build = 0;
            return true;
        }

        /// <summary>
        /// True when a value was written under the key or under one of its subkeys.
        /// </summary>
        public bool KeyExists(RegistryHiveType_tag hive, string key)
        {
            string path = KeyPath(hive, key);
            lock (_lock)
            {
                foreach (string stored in _keys.Keys)
                {
                    if (string.Equals(stored, path, StringComparison.OrdinalIgnoreCase)
                        || stored.StartsWith(path + "\\", StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The stored 32-bit value; false when there is none or the value is a string.
        /// </summary>
        public bool ReadRegistryInt32(RegistryHiveType_tag hive, string key, string valueName, out uint value)
        {
            object stored = Read(hive, key, valueName);
            value = stored is uint ? (uint)stored : 0;
            return stored is uint;
        }

        /// <summary>
        /// The stored string value; false when there is none or the value is a number.
        /// </summary>
        public bool ReadRegistryString(RegistryHiveType_tag hive, string key, string valueName, out string value)
        {
            value = Read(hive, key, valueName) as string;
            return value != null;
        }

        /// <summary>
        /// Stores a 32-bit value.
        /// </summary>
        public bool WriteRegistryInt32(RegistryHiveType_tag hive, string key, string valueName, uint value)
        {
            Write(hive, key, valueName, value);
            return true;
        }

        /// <summary>
        /// Stores a string value; a null string is not stored.
        /// </summary>
        public bool WriteRegistryString(RegistryHiveType_tag hive, string key, string valueName, string value)
        {
            if (value == null)
            {
                return false;
            }
            Write(hive, key, valueName, value);
            return true;
        }

        /// <summary>
        /// The stored value, or null.
        /// </summary>
        private static object Read(RegistryHiveType_tag hive, string key, string valueName)
        {
            lock (_lock)
            {
                Dictionary<string, object> values;
                object value;
                if (_keys.TryGetValue(KeyPath(hive, key), out values) && values.TryGetValue(valueName ?? string.Empty, out value))
                {
                    return value;
                }
            }
            return null;
        }

        /// <summary>
        /// Stores a value, creating the key.
        /// </summary>
        private static void Write(RegistryHiveType_tag hive, string key, string valueName, object value)
        {
            string path = KeyPath(hive, key);
            lock (_lock)
            {
                Dictionary<string, object> values;
                if (!_keys.TryGetValue(path, out values))
                {
                    values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    _keys.Add(path, values);
                }
                values[valueName ?? string.Empty] = value;
            }
        }

        /// <summary>
        /// Hive and key as one path, without leading or trailing backslashes.
        /// </summary>
        private static string KeyPath(RegistryHiveType_tag hive, string key)
        {
            return hive.ToString() + "\\" + (key ?? string.Empty).Trim('\\');
        }
    }
}
