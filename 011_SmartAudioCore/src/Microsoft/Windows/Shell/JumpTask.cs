/*
 * Plain data object describing one task entry of a jump list: its title and description, the
 * program to run with its arguments and working directory, and the icon to show.
 */
using System.Security.Principal;
using System.Windows;
using SmartAudio.Core;
using SmartAudio.Localization.Properties;
using System.Windows.Media.TextFormatting;
using System.Windows.Interop;
using SmartAudio.Core.WinSDKHelpers;
using Microsoft.Win32;
using System.Xml.Serialization;
using SmartAudio.Core.Client;


namespace Microsoft.Windows.Shell
{
    public class JumpTask : JumpItem
    {
        /// <summary>
        /// Every property starts unset: the strings are null and IconResourceIndex is 0.
        /// </summary>
        public JumpTask()
        {
        }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ApplicationPath { get; set; }
        public string Arguments { get; set; }
        public string WorkingDirectory { get; set; }
        public string IconResourcePath { get; set; }
        public int IconResourceIndex { get; set; }
    }
}
