using Microsoft.Win32;
using SmartAudio.Core.WinSDKHelpers;

namespace SmartAudio.Core.Utilities
{
    /// <summary>
    /// Checks the pages share about the machine they run on.
    /// </summary>
    public static class SharedUiUtilities
    {
        /// <summary>
        /// The key under HKLM that the Flow application creates when it is installed. Flow keeps
        /// its settings in step with the program's through GlobalDefinitions.AppSyncKey, which the
        /// program may create itself, so that key does not tell whether Flow is there.
        /// </summary>
        public const string FlowRegistryKey = GlobalDefinitions.CallarioRegistryKey + @"\Flow";

        /// <summary>
        /// True when the Flow application is installed, read afresh on every call. A registry
        /// that cannot be read counts as not installed.
        /// </summary>
        public static bool IsFlowInstalled
        {
            get
            {
                return RegistryUtils.KeyExists(RegistryHive.LocalMachine, FlowRegistryKey);
            }
        }
    }
}
