using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using CxHDAudioAPILib;

namespace SmartAudio.Core
{
    /// <summary>
    /// Values shared across the parts: registry keys, message values and flags.
    /// </summary>
    public static class GlobalDefinitions
    {
        /// <summary>
        /// The speech processing modes of the microphone.
        /// </summary>
        public enum SspValues
        {
            SspOff,
            SspOnOnlyMyVoice,
            SspOnMultipleVoice,
            OnlyMyVoice,
            Conference
        }

        /// <summary>
        /// The noise reduction states as stored in the registry; they share their values with
        /// the first three SspValues, so one can be cast to the other.
        /// </summary>
        public enum IbnrValues
        {
            IbnrOff = 0,
            IbnrOnOnlyMyVoice = 1,
            IbnrOnMultipleVoice = 2
        }

        /// <summary>
        /// The notifications shown from the notification area when a jack is plugged or unplugged.
        /// </summary>
        public enum TrayMessage
        {
            Plugged,
            Unplugged
        }

        /// <summary>
        /// The master slider state sent through the mediator: the master volume, whether every
        /// endpoint of the kind is muted, and the step the master slider moved by.
        /// </summary>
        public struct MasterVolumeMute
        {
            /// <summary>
            /// The sliders an endpoint panel's volume slider can follow.
            /// </summary>
            public enum endpointslider
            {
                Playback,
                Capture
            }

            /// <summary>
            /// The master volume, in percent (0 to 100).
            /// </summary>
            public double volume;

            /// <summary>
            /// True when every listed endpoint of the kind is muted.
            /// </summary>
            public bool allEndpointsMuted;

            /// <summary>
            /// False when the state comes from rebuilding the endpoint list rather than from a
            /// user change.
            /// </summary>
            public bool isInitialized;

            /// <summary>
            /// How far the master slider moved, in percent; each endpoint scales it by its ratio.
            /// </summary>
            public double changeLength;
        }

        /// <summary>
        /// The endpoint kinds the render equalizer is applied to; passed to the driver as a number.
        /// </summary>
        public enum GalmerexApoID
        {
            CNXTAPO_IS_SPEAKER = 0,
            CNXTAPO_IS_HP = 1
        }

        /// <summary>
        /// The branding the feature byte selects; BYPRODUCT gives the window the launcher's title.
        /// </summary>
        public enum FeatureByteBrandingValues
        {
            NONE = 0,
            BYPRODUCT = 1
        }

        /// <summary>
        /// The window message for a mouse press on the non-client area.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;

        /// <summary>
        /// The hit-test value for the title bar; sent with WM_NCLBUTTONDOWN to drag a window.
        /// </summary>
        public const int HT_CAPTION = 0x2;

        /// <summary>
        /// The same as HT_CAPTION.
        /// </summary>
        public const int HTCAPTION = HT_CAPTION;

        /// <summary>
        /// The same as WM_NCLBUTTONDOWN, the message the message boxes send to be dragged.
        /// </summary>
        public const int MMessageWmnclbuttondown = WM_NCLBUTTONDOWN;

        /// <summary>
        /// The same as HT_CAPTION, sent with MMessageWmnclbuttondown.
        /// </summary>
        public const int MMessageTcaption = HT_CAPTION;

        /// <summary>
        /// The key under HKLM where the program and its service share settings.
        /// </summary>
        public const string CallarioRegistryKey = @"Software\Callario\SA3";

        /// <summary>
        /// The value under CallarioRegistryKey that holds the /callapps setting.
        /// </summary>
        public const string CallApps = "CallApps";

        /// <summary>
        /// The key under HKLM where the mixer page keeps the global mute state.
        /// </summary>
        public const string AppMixerKey = CallarioRegistryKey + @"\Mixer";

        /// <summary>
        /// The key under HKLM through which the program and other applications keep settings,
        /// such as SspStatus, in step.
        /// </summary>
        public const string AppSyncKey = CallarioRegistryKey + @"\Sync";

        /// <summary>
        /// The key under HKLM where the notification area's mute control keeps the mute state.
        /// </summary>
        public const string AppMicTrayKey = CallarioRegistryKey + @"\MicTray";

        /// <summary>
        /// The value under AppMixerKey that holds the global playback mute (odd means muted).
        /// </summary>
        public const string GlobalMutePlaybackRegValue = "GlobalMutePlayback";

        /// <summary>
        /// The value under AppMixerKey that holds the global capture mute (odd means muted).
        /// </summary>
        public const string GlobalMuteCaptureRegValue = "GlobalMuteCapture";

        /// <summary>
        /// The value under AppMixerKey that holds the playback mute state last applied (0 or 1).
        /// </summary>
        public const string GlobalMuteStatusPlaybackRegValue = "GlobalMuteStatusPlayback";

        /// <summary>
        /// The value under AppMixerKey that holds the capture mute state last applied (0 or 1).
        /// </summary>
        public const string GlobalMuteStatusCaptureRegValue = "GlobalMuteStatusCapture";

        /// <summary>
        /// The value under AppMicTrayKey that holds the playback mute.
        /// </summary>
        public const string MutePlaybackRegValue = "MutePlayback";

        /// <summary>
        /// The value under AppMicTrayKey that holds the capture mute.
        /// </summary>
        public const string MuteCaptureRegValue = "MuteCapture";

        /// <summary>
        /// Set while a global playback mute from stream mode waits to be applied to the playback
        /// endpoints; cleared once the endpoint list has been rebuilt.
        /// </summary>
        public static bool StreamModeGlobalMuteStatusPlayback { get; set; }

        /// <summary>
        /// Set while a global capture mute from stream mode waits to be applied to the capture
        /// endpoints; cleared once the endpoint list has been rebuilt.
        /// </summary>
        public static bool StreamModeGlobalMuteStatusCapture { get; set; }

        /// <summary>
        /// The branding the feature byte selects; no branding unless set.
        /// </summary>
        public static FeatureByteBrandingValues FeatureByteBranding { get; set; }

        /// <summary>
        /// The headphone volume, in percent, above which the user is asked before it is raised.
        /// </summary>
        public const uint HeadphoneLimitThreshold = 70;

        /// <summary>
        /// The longest name, in characters, a saved equalizer preset may have.
        /// </summary>
        public const int _presetNameLengthLimit = 32;

        /// <summary>
        /// The font family of the main window's text, used to measure the tab headers.
        /// </summary>
        public const string FontFamily = "Segoe UI";

        /// <summary>
        /// The program's name, as shown in the title bar.
        /// </summary>
        public const string AppTitle = "SmartAudio";

        /// <summary>
        /// The tooltip of the program's notification area icon.
        /// </summary>
        public const string AppTooltip = "SmartAudio";

        /// <summary>
        /// The nearest a speaker may be moved to the listener in the speaker preview.
        /// </summary>
        public const double ShifterMinDistanceFromCenter = 20;

        /// <summary>
        /// The farthest a speaker may be moved from the listener in the speaker preview.
        /// </summary>
        public const double ShifterMaxDistanceFromCenter = 100;

        /// <summary>
        /// How far one zoom step moves a speaker: the range between the nearest and farthest
        /// distance in ten steps.
        /// </summary>
        public const double ShifterStepSize = (ShifterMaxDistanceFromCenter - ShifterMinDistanceFromCenter) / 10;

        /// <summary>
        /// The interval of the speaker preview's rotation timer, in ticks (10 milliseconds).
        /// </summary>
        public const long ShifterTimer = 10 * TimeSpan.TicksPerMillisecond;

        /// <summary>
        /// The endpoints the user interface lists.
        /// </summary>
        public const CxEnumerationFilterFlags GUI_FilterFlags = CxEnumerationFilterFlags.FILTER_LAYERED | CxEnumerationFilterFlags.FILTER_PRIMARY | CxEnumerationFilterFlags.FILTER_SECONDARY;

        /// <summary>
        /// How long, in milliseconds, to wait for a device to arrive.
        /// </summary>
        public const int WaitTimeoutForDeviceArrival = 5000;

        /// <summary>
        /// True when the codec runs behind an I2S link, as the driver reports.
        /// </summary>
        public static bool IsI2SCodecEnabled
        {
            get
            {
                try
                {
                    return ClientManager.Instance != null && ClientManager.Instance.AudioFactory.DeviceIOConfig.IsI2SCodecRunning();
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("GlobalDefinitions::IsI2SCodecEnabled", Severity.WARNING, ex);
                    return false;
                }
            }
        }

        private static bool? _isUWPApp;

        /// <summary>
        /// True when the program runs as a packaged (Store) app, which reads its settings and
        /// configuration files by the codec's SSID.
        /// </summary>
        public static bool IsUWPApp
        {
            get
            {
                if (_isUWPApp == null)
                {
                    _isUWPApp = HasPackageIdentity();
                }
                return _isUWPApp.Value;
            }
            set { _isUWPApp = value; }
        }

        /// <summary>
        /// True when the user interface language is English (any region).
        /// </summary>
        public static bool IsEnglish
        {
            get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "en"; }
        }

        /// <summary>
        /// True when the user interface language is Chinese (simplified or traditional).
        /// </summary>
        public static bool IsChinese
        {
            get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh"; }
        }

        /// <summary>
        /// True when the user interface language is Japanese.
        /// </summary>
        public static bool IsJapanese
        {
            get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja"; }
        }

        /// <summary>
        /// True on a 64-bit Windows.
        /// </summary>
        public static bool Is64BitOs
        {
            get { return Environment.Is64BitOperatingSystem; }
        }

        /// <summary>
        /// Releases the mouse capture, so that a following WM_NCLBUTTONDOWN lets the system drag
        /// the window.
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// Sends a window message and waits until the window has handled it.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetCurrentPackageFullName(ref int packageFullNameLength, StringBuilder packageFullName);

        /// <summary>
        /// A process without package identity gets APPMODEL_ERROR_NO_PACKAGE (15700); a system
        /// without the call has no packaged apps.
        /// </summary>
        private static bool HasPackageIdentity()
        {
            try
            {
                int length = 0;
                return GetCurrentPackageFullName(ref length, null) != 15700;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
