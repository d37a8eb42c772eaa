using System;
using System.Windows;
using System.Windows.Media;
using Microsoft.Win32;
using SmartAudio.Core.WinSDKHelpers;

namespace SmartAudio.Core.Utilities
{
    /// <summary>
    /// Checks the pages share about the machine they run on, and a search of the visual tree.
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

        /// <summary>
        /// The first element of type T below parent in the visual tree, searched depth first;
        /// null when there is none or parent is null.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }

            try
            {
                int childCount = VisualTreeHelper.GetChildrenCount(parent);
                for (int i = 0; i < childCount; i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                    T found = child as T;
                    if (found == null)
                    {
                        found = FindChild<T>(child);
                    }
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SharedUiUtilities::FindChild()", Severity.Error, ex);
            }
            return null;
        }
    }
}
