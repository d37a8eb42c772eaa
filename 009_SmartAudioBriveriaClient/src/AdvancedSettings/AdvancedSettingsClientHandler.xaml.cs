/*
 * Drives an advanced-settings tab for an audio driver. Once Connect receives a client object, the
 * handler reads the configured split-streaming mode and the driver's current audio director mode.
 * It then sets the button DataContexts so the view shows whether classic, multi-stream playback,
 * multi-stream capture or dual streaming is active. Button clicks pick a target mode and go
 * through ToggleButtonState, which calls SetStreamingMode to write and verify it, then re-enables
 * the buttons on a later dispatcher pass and announces DriverStreamingModeChanged. Restoring
 * defaults asks the driver what it supports, restores client settings and records pending
 * render/capture flags that the next ToggleButtonState pass consumes, while a testing command-line
 * option exposes a language picker.
 */
namespace SmartAudio.Briveria.Client.AdvancedSettings
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Threading;
    using System.IO;
    using Microsoft.Win32;
    using CxHDAudioAPILib;
    using SmartAudio.Core;
    using SmartAudio.Core.Client;
    using SmartAudio.Core.Interfaces;
    using SmartAudio.Core.Mediator;
    using SmartAudio.Core.WinSDKHelpers;
    using SmartAudio.Core.Audio.Controls;
    using SmartAudio.Localization;
    using SmartAudio.HP;
    using SmartAudio.ZALMETOR.Client.AdvancedSettings;
    using Action = System.Action;

    /// <summary>
    /// AdvancedSettingsClientHandler
    /// </summary>
    public partial class AdvancedSettingsClientHandler : TabHandler
    {
        /// <summary>
        /// Each member other than None has bit 0 set, and bits 1 and 2 mark playback and capture:
        /// Classic is 1, PlaybackOnly is 3, CaptureOnly is 5 and DualSplitStream is 7. The handler
        /// only compares for equality with None and Classic, so every other value, including
        /// undefined ones cast from configuration, takes the split-button path.
        /// </summary>
        [Flags]
        public enum SplitStreamMode
        {
            None = 0,
            Classic = 1,
            PlaybackOnly = 1 << 1 | 1,
            CaptureOnly = 1 << 2 | 1,
            DualSplitStream = 1 << 2 | 1 << 1 | 1,
        }

        /// <summary>
        /// Set in Connect from configuration and forced to None when the driver's director mode
        /// cannot be read; it decides which button set is driven and whether RestoreDefaults_Click
        /// touches streaming modes at all.
        /// </summary>
        public SplitStreamMode SplitStreamingMode { get; set; }

        /// <summary>
        /// Exact equality, so a value such as 3 (PlaybackOnly) is not classic even though it
        /// carries the Classic bit.
        /// </summary>
        public bool IsStreamingModeClassic
        {
            get
            {
                return (SplitStreamingMode == SplitStreamMode.Classic);
            }
        }

        public bool IsStreamingModeOff
        {
            get
            {
                // When this is true, Connect skips all mode buttons and RestoreDefaults_Click
                // stops after the settings restore.
                return (SplitStreamingMode == SplitStreamMode.None);
            }
        }

        /// <summary>
        /// Mirrors the driver mode last read in Connect or confirmed by SetStreamingMode; it is
        /// true only for the Classic director mode.
        /// </summary>
        private bool IsClassicMode
        {
            get;
            set;
        }

        /// <summary>
        /// True for the MultiStreamPlayback and Dual director modes; the capture-side click
        /// handlers read it so toggling capture keeps playback unchanged.
        /// </summary>
        private bool IsMultiStreamPlaybackMode
        {
            get;
            set;
        }

        /// <summary>
        /// True for MultiStreamCapture and Dual; the playback-side click handlers read it so
        /// toggling playback keeps capture as it was.
        /// </summary>
        private bool IsMultiStreamCaptureMode
        {
            get;
            set;
        }

        /// <summary>
        /// True when configuration allows the retasking button and at least one available jack
        /// reports itself retaskable; Connect binds it to stackRetasking.
        /// </summary>
        private bool IsJackRetaskingSupported
        {
            get;
            set;
        }

        /// <summary>
        /// Set by Connect; every other member dereferences it, so Connect must have succeeded
        /// before any click handler or SelectedItem runs.
        /// </summary>
        private AdvancedSettingsClient _advancedSettingsClient = null;
        /// <summary>
        /// Filled by BuildLanguageLists; _languages and _locales are copied from it in the same
        /// loop, so index i of one list pairs with index i of the other.
        /// </summary>
        private Dictionary<string, string> _languageList = new Dictionary<string, string>();
        private List<string> _languages = new List<string>();
        private List<string> _locales = new List<string>();

        /// <summary>
        /// Cache for FetchDefaults: once the driver call succeeds, later calls return
        /// _isDriverSupportReset without asking the driver again.
        /// </summary>
        private bool _defaultsFetched = false;
        private bool _isDriverSupportReset = false;
        /// <summary>
        /// These three driver answers are kept because RestoreDefaults_Click uses them to choose
        /// the default streaming mode; the other answers from the same call live only in locals.
        /// </summary>
        private bool _isEnableClassicMode = false;
        private bool _isDisableMultiStreamCaptureMode = false;
        private bool _isDisableMultiStreamPlaybackMode = false;

        /// <summary>
        /// Pending notices that a render or capture mode change still has to be announced;
        /// ToggleButtonState's queued callback clears the ones matching the mode it set and sends
        /// DriverStreamingModeChanged for them.
        /// </summary>
        private bool _restoreRenderClassicModeNeeded = false;
        private bool _restoreRenderMultiModeNeeded = false;
        private bool _restoreCaptureClassicModeNeeded = false;
        private bool _restoreCaptureMultiModeNeeded = false;

        /// <summary>
        /// Index into both _languages and _locales for the language picker.
        /// </summary>
        private int _selection = 0;
        /// <summary>
        /// Read in Connect and written by the SelectedItem setter under HKEY_LOCAL_MACHINE, as the
        /// value named by languageName.
        /// </summary>
        private const string languageRegistryKey = @"Software\Callario\SA3";
        private const string languageName = "Language";

        /// <summary>
        /// Constructs the AdvancedSettings instance
        /// </summary>
        public AdvancedSettingsClientHandler()
            : base("Advanced Settings Page")
        {
            // A failure in InitializeComponent or in fetching the localized title is logged
            // instead of escaping, so construction still completes.
            try
            {
                InitializeComponent();
                DisplayName = BriveriaLocalizableStrings.NamedStrings.AdvancedSettings;
            }
            catch (Exception e)
            {
                SmartAudioLog.Log(Severity.Error, e);
            }
        }

        #region Public Methods

        /// <summary>
        /// Moves the window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MoveWindow(object sender, MouseButtonEventArgs e)
        {
            // Left button down and wait for microsecond
            // send message
            GlobalDefinitions.ReleaseCapture();
            // ReleaseCapture drops the current mouse capture, and sending WM_NCLBUTTONDOWN with
            // HT_CAPTION to the main window makes Windows treat the press as a press on the title
            // bar, so the window moves with the mouse until release.
            System.Windows.Interop.WindowInteropHelper interopHandle = new WindowInteropHelper(Application.Current.MainWindow);
            GlobalDefinitions.SendMessage(interopHandle.Handle, GlobalDefinitions.WM_NCLBUTTONDOWN, GlobalDefinitions.HT_CAPTION, 0);
        }

        /// <summary>
        /// Connects handler
        /// </summary>
        /// <param name="objectToConnect"></param>
        /// <returns>if connected</returns>
        public override bool Connect(object objectToConnect)
        {
            try
            {
                // A null or wrongly typed argument returns false before anything is bound; an
                // exception while assigning DataContext is only logged and the method goes on.
                _advancedSettingsClient = objectToConnect as AdvancedSettingsClient;
                if (_advancedSettingsClient == null)
                {
                    return false;
                }

                DataContext = _advancedSettingsClient;
            }
            catch (Exception e)
            {
                SmartAudioLog.Log(Severity.Error, "Failed to initialize handler", e);
            }

            // Every step below shares one try, so a failure part way logs and leaves the remaining
            // controls as they were; Connect still returns true.
            try
            {
                IsJackRetaskingSupported = false;
                // Jacks are enumerated only when configuration asks for the button, and the loop
                // stops at the first retaskable jack.
                if (_advancedSettingsClient.ClientManager.Configuration.ShowJackRetaskingButton &&
                    _advancedSettingsClient.ClientManager.AudioJackEnumerator.AvailableAudioJacks != null)
                {
                    foreach (IAudioJackInformation audioJack in _advancedSettingsClient.ClientManager.AudioJackEnumerator.AvailableAudioJacks)
                    {
                        if (audioJack.IsJackRetaskable)
                        {
                            IsJackRetaskingSupported = true;
                            break;
                        }
                    }
                }
                stackRetasking.DataContext = IsJackRetaskingSupported;

                // The configuration integer is cast straight to the enum, e.g. 5 becomes
                // CaptureOnly.
                SplitStreamingMode = (SplitStreamMode)_advancedSettingsClient.ClientManager.Configuration.SplitStreamingMode;

                // Reading AudioDirectorMode serves as a probe: if the driver cannot report it,
                // streaming is treated as off so no mode button is driven from it.
                try
                {
                    CxHDAudioAudioDirectorMode mode = _advancedSettingsClient._audioFactory.AudioDirector.AudioDirectorMode;
                }
                catch (Exception)
                {
                    SplitStreamingMode = SplitStreamMode.None;
                }

                // Both grids bind to the handler itself so bindings inside them can read
                // IsStreamingModeClassic and IsStreamingModeOff.
                gridStreamingSplitMode.DataContext = this;
                gridStreamingNormalMode.DataContext = this;
                if (!IsStreamingModeOff)
                {
                    if (IsStreamingModeClassic)
                    {
                        // Classic configuration uses a two-button pair: the classic button is
                        // active when the driver reports Classic, otherwise the multi-stream
                        // button is.
                        IsClassicMode = (_advancedSettingsClient._audioFactory.AudioDirector.AudioDirectorMode == CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_Classic);

                        btnClassicMode.DataContext = IsClassicMode;
                        btnMultiStream.DataContext = !IsClassicMode;
                    }
                    else
                    {

                        CxHDAudioAudioDirectorMode mode = _advancedSettingsClient._audioFactory.AudioDirector.AudioDirectorMode;
                        // Split configuration shows independent on/off pairs, with Dual counting
                        // as multi-stream for both directions; e.g. MultiStreamCapture gives
                        // playback off and capture on.
                        IsMultiStreamPlaybackMode = ((mode == CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_Dual) || (mode == CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_MultiStreamPlayback));
                        IsMultiStreamCaptureMode = ((mode == CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_Dual) || (mode == CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_MultiStreamCapture));

                        btnMultiStreamPlaybackOn.DataContext = IsMultiStreamPlaybackMode;
                        btnMultiStreamPlaybackOff.DataContext = !IsMultiStreamPlaybackMode;
                        btnMultiStreamCaptureOn.DataContext = IsMultiStreamCaptureMode;
                        btnMultiStreamCaptureOff.DataContext = !IsMultiStreamCaptureMode;
                    }
                }

                // The language picker appears only when the TestingLanguage bit is set in the
                // command-line testing options; otherwise its panel is collapsed.
                if ((_advancedSettingsClient.ClientManager.CmdLine.TestingOptions & CommandLine.TestingLanguage) != 0)
                {
                    // BuildLanguageLists uses Dictionary.Add, which throws on a repeated key, so
                    // it must run only once per handler instance.
                    BuildLanguageLists();
                    for (int i = 0; i < _languages.Count; i++)
                    {
                        comboLangs.Items.Add(_languages[i]);
                    }
                    string locale = "";

                    RegistryUtils.ReadString(RegistryHive.LocalMachine, languageRegistryKey, languageName, ref locale);

                    // The locale stored under HKLM picks the initial entry: a stored "de-DE" is
                    // found at German's index, and a value not in _locales falls back to the index
                    // of "English".
                    var index = _locales.IndexOf(locale);
                    if (index > -1)
                    {
                        _selection = index;
                    }
                    else
                    {
                        _selection = _languages.IndexOf("English");
                    }

                    // This goes through the SelectedItem setter, so opening the page with the
                    // testing option writes the locale back to HKLM and broadcasts ChangeUiLanguage.
                    SelectedItem = _languages[_selection];

                    // Binding comboLangs to the handler lets its bindings reach SelectedItem.
                    comboLangs.DataContext = this;
                }
                else
                {
                    stackLangsTest.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log(Severity.Error, "Failed to access playback mode", e);
            }

            return true;
        }

        /// <summary>
        /// Maps 35 display names to culture names; the keys become the combo box items and the
        /// values are the locales written to the registry.
        /// </summary>
        private void BuildLanguageLists()
        {
            _languageList.Add("Arabic", "ar-AE");
            _languageList.Add("Bulgarian", "bg-BG");
            _languageList.Add("Chinese-Simplified", "zh-Hans");
            _languageList.Add("Chinese-Traditional", "zh-Hant");
            _languageList.Add("Croatian", "hr-HR");
            _languageList.Add("Czech", "cs-CZ");
            _languageList.Add("Danish", "da-DK");
            _languageList.Add("Dutch", "nl-NL");
            _languageList.Add("English", "en-US");
            _languageList.Add("Estonian", "et-EE");
            _languageList.Add("Finnish", "fi-FI");
            _languageList.Add("French", "fr-FR");
            _languageList.Add("German", "de-DE");
            _languageList.Add("Greek", "el-GR");
            _languageList.Add("Hebrew", "he-IL");
            _languageList.Add("Hungarian", "hu-HU");
            _languageList.Add("Italian", "it-IT");
            _languageList.Add("Japanese", "ja-JP");
            _languageList.Add("Korean", "ko-KR");
            _languageList.Add("Lithuanian", "lt-LT");
            _languageList.Add("Latvian", "lv-LV");
            _languageList.Add("Norwegian-Bokmal", "nb-NO");
            _languageList.Add("Polish", "pl-PL");
            _languageList.Add("Portuguese-Brazilian", "pt-BR");
            _languageList.Add("Portuguese-European", "pt-PT");
            _languageList.Add("Romanian", "ro-RO");
            _languageList.Add("Russian", "ru-RU");
            _languageList.Add("Serbian", "sr-Latn-RS");
            _languageList.Add("Slovak", "sk-SK");
            _languageList.Add("Slovenian", "sl-SI");
            _languageList.Add("Spanish", "es-ES");
            _languageList.Add("Swedish", "sv-SE");
            _languageList.Add("Thai", "th-TH");
            _languageList.Add("Turkish", "tr-TR");
            _languageList.Add("Ukrainian", "uk-UA");

            // Both lists are appended in the same iteration, so the name and locale at any index
            // always come from the same entry.
            foreach (KeyValuePair<string, string> entry in _languageList)
            {
                _languages.Add(entry.Key);
                _locales.Add(entry.Value);
            }
        }
        /// <summary>
        /// The getter returns the name at _selection. The setter looks up the name's index, then in
        /// order stores the matching locale in HKLM, broadcasts ChangeUiLanguage with it through
        /// the mediator, and records it in the client settings with OverrideCurrentLocale set.
        /// </summary>
        public string SelectedItem
        {
            get { return _languages[_selection]; }
            set
            {
                _selection = _languages.IndexOf(value);
                string locale = _locales[_selection];
                RegistryUtils.WriteString(RegistryHive.LocalMachine, languageRegistryKey, languageName, locale);
                _advancedSettingsClient._clientManager.Mediator.NotifyColleagues(Messages.ChangeUiLanguage, locale);
                _advancedSettingsClient._clientManager.Settings.SelectedLocale = locale;
                _advancedSettingsClient._clientManager.Settings.OverrideCurrentLocale = true;
            }
        }

        #endregion

        #region Private Methods

        private void SoundProperties_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Launches the Windows sound control panel applet from the system directory; a
                // failure to start it is logged and the click does nothing else.
                System.Diagnostics.Process.Start(Path.Combine(Environment.SystemDirectory, "mmsys.cpl"));
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log(Severity.Error, ex);
            }
        }

        /// <summary>
        /// Returns whether the driver supports resetting to defaults. On success _defaultsFetched
        /// is set and later calls return the cached answer. An exception returns false without
        /// setting the cache, so the next click asks the driver again.
        /// </summary>
        private bool FetchDefaults()
        {
            if (_defaultsFetched)
            {
                return _isDriverSupportReset;
            }

            bool isDisableMultiStreams = false;
            bool isDisablePlaybackVolumeShareSync = false;
            bool isDisablePlaybackFxSettingsShareSync = false;
            bool isDisablePlaybackPortConnector = false;
            bool isDisableCaptureVolumeShareSync = false;
            bool isDisableCaptureFxSettingsShareSync = false;
            bool isDisableCapturePortConnector = false;
            bool isDisableSyncSpecificEventAPI = false;
            bool isDisableSyncAllEventAPI = false;

            try
            {
                // The driver fills every ref argument; only reset support, classic enablement and
                // the two multi-stream disable answers outlive this call.
                _advancedSettingsClient._audioFactory.IsDriverSupportResetFeature(
                    ref _isDriverSupportReset,
                    ref _isEnableClassicMode,
                    ref isDisableMultiStreams,
                    ref isDisablePlaybackVolumeShareSync,
                    ref isDisablePlaybackFxSettingsShareSync,
                    ref isDisablePlaybackPortConnector,
                    ref isDisableCaptureVolumeShareSync,
                    ref isDisableCaptureFxSettingsShareSync,
                    ref isDisableCapturePortConnector,
                    ref isDisableSyncSpecificEventAPI,
                    ref isDisableSyncAllEventAPI,
                    ref _isDisableMultiStreamCaptureMode,
                    ref _isDisableMultiStreamPlaybackMode);
            }
            catch (Exception e)
            {
                SmartAudioLog.Log(Severity.Error, "IsDriverSupportResetFeature exception error", e);
                return false;
            }

            _defaultsFetched = true;

            if (!_isDriverSupportReset)
            {
                SmartAudioLog.Log(Severity.Info, "Driver returned non-support for reset");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Dual counts as multi-stream for render as well as MultiStreamPlayback; Classic and
        /// MultiStreamCapture do not.
        /// </summary>
        private bool IsRenderModeMulti(CxHDAudioAudioDirectorMode mode)
        {
            return ((mode == CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_MultiStreamPlayback) ||
                    (mode == CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_Dual));
        }

        /// <summary>
        /// Capture counterpart: true for MultiStreamCapture and Dual only.
        /// </summary>
        private bool IsCaptureModeMulti(CxHDAudioAudioDirectorMode mode)
        {
            return ((mode == CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_MultiStreamCapture) ||
                    (mode == CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_Dual));
        }

        /// <summary>
        /// Restores defaults and, when configuration asks for it, puts the driver into a default
        /// streaming mode. The synchronous part chooses the mode and restores settings. A
        /// dispatcher callback at ApplicationIdle switches the mode and sets the restore flags.
        /// When the mode changed, a worker thread refreshes endpoints and restores again, then
        /// hands back to the dispatcher for the last flags.
        /// </summary>
        private void RestoreDefaults_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing happens when the driver reports no reset support or the query fails.
                if (!FetchDefaults())
                {
                    // disabled completely
                    return;
                }

                // The finally block clears this cursor on every exit, including the early returns
                // below.
                Mouse.OverrideCursor = Cursors.Wait;

                // The jack popup setting is switched back on for every reset the driver supports,
                // whichever branch follows.
                ClientManager.Instance.Settings.ShowJackPopup = true;

                // ignore streaming modes if flag not set
                if (!_advancedSettingsClient._clientManager.Configuration.ResetStreamingModesOnDefaultSettings)
                {
                    // Without ResetStreamingModesOnDefaultSettings only the settings restore runs
                    // and the streaming mode is left alone.
                    _advancedSettingsClient.ClientManager.RestoreToDefaults();
                    return;
                }

                // capture current streaming mode
                CxHDAudioAudioDirectorMode oldMode = 0;
                try
                {
                    // If the read fails, oldMode keeps its zero initial value and is still
                    // compared below.
                    oldMode = _advancedSettingsClient._audioFactory.AudioDirector.AudioDirectorMode;
                }
                catch (Exception i)
                {
                    SmartAudioLog.Log(Severity.Error, "AudioDirectorMode exception in com", i);
                }

                // figure out mode to set to upon defaults
                CxHDAudioAudioDirectorMode newMode = 0;
                // In classic configuration the default is Classic when the driver enables classic
                // mode, else Dual. In split configurations classic enablement wins, then Dual when
                // neither direction is disabled, else the direction still allowed: playback
                // disabled gives MultiStreamCapture, capture disabled gives MultiStreamPlayback.
                if (IsStreamingModeClassic)
                {
                    newMode = _isEnableClassicMode ? CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_Classic : CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_Dual;
                }
                else if (!IsStreamingModeOff)
                {
                    if (_isEnableClassicMode)
                    {
                        newMode = CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_Classic;
                    }
                    else if (!_isDisableMultiStreamPlaybackMode && !_isDisableMultiStreamCaptureMode)
                    {
                        // enable both playback and capture multi modes
                        newMode = CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_Dual;
                    }
                    else
                    {
                        newMode = (!_isDisableMultiStreamCaptureMode) ? CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_MultiStreamCapture : CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_MultiStreamPlayback;
                    }
                }

                // instruct the driver to set default streaming modes
                _advancedSettingsClient.ClientManager.RestoreToDefaults();

                // With streaming off newMode is never chosen, so nothing is scheduled after the
                // settings restore.
                if (IsStreamingModeOff)
                {
                    return;
                }

                // if new streaming mode is different than old streaming mode we ignore most current render/capture messages
                // we will reset accordingly later once flow is switched from classic to multi vice versa

                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (Action)(() =>
                {
                    // This callback runs after the method has returned and its finally block has
                    // cleared the cursor, so the wait cursor is set again here. The two-second
                    // sleep runs on the UI thread and blocks it.
                    Mouse.OverrideCursor = Cursors.Wait;

                    // allows driver buffer to flush and settle
                    System.Threading.Thread.Sleep(2000);

                    // ToggleButtonState only queues its notify step at Background priority, so
                    // that step runs after this callback finishes and sees the restore flags
                    // assigned below.
                    if (newMode != oldMode)
                    {
                        ToggleButtonState(newMode);
                    }

                    bool _delayedRender = false;
                    bool _delayedCapture = false;

                    // When the mode is unchanged, both directions are flagged for the opposite
                    // kind. Dual to Dual flags render and capture classic restores, which a later
                    // toggle to Classic announces as message 0.
                    if (newMode == oldMode)
                    {
                        if (IsRenderModeMulti(newMode))
                        {
                            _restoreRenderClassicModeNeeded = true;
                            _restoreCaptureClassicModeNeeded = true;
                            _restoreRenderMultiModeNeeded = false;
                            _restoreCaptureMultiModeNeeded = false;
                        }
                        else
                        {
                            _restoreRenderMultiModeNeeded = true;
                            _restoreCaptureMultiModeNeeded = true;
                            _restoreRenderClassicModeNeeded = false;
                            _restoreCaptureClassicModeNeeded = false;
                        }
                    }
                    else if (!IsStreamingModeClassic)
                    {
                        // Split configurations compare each direction: one leaving multi-stream
                        // flags a classic restore, one entering it flags a multi restore, and an
                        // unchanged one is deferred. E.g. Dual to MultiStreamCapture flags a
                        // render classic restore and defers capture.
                        if (IsRenderModeMulti(oldMode) && !IsRenderModeMulti(newMode))
                        {
                            _restoreRenderClassicModeNeeded = true;
                            _restoreRenderMultiModeNeeded = false;
                        }
                        else if (!IsRenderModeMulti(oldMode) && IsRenderModeMulti(newMode))
                        {
                            _restoreRenderMultiModeNeeded = true;
                            _restoreRenderClassicModeNeeded = false;
                        }
                        else
                        {
                            _delayedRender = true;
                        }

                        if (IsCaptureModeMulti(oldMode) && !IsCaptureModeMulti(newMode))
                        {
                            _restoreCaptureClassicModeNeeded = true;
                            _restoreCaptureMultiModeNeeded = false;
                        }
                        else if (!IsCaptureModeMulti(oldMode) && IsCaptureModeMulti(newMode))
                        {
                            _restoreCaptureMultiModeNeeded = true;
                            _restoreCaptureClassicModeNeeded = false;
                        }
                        else
                        {
                            _delayedCapture = true;
                        }
                    }

                    // Only a changed mode starts the worker thread, which keeps the synchronous
                    // endpoint refresh and the second settings restore off the UI thread; in
                    // classic configuration no flag was set above, so this path is all that
                    // follows.
                    if (newMode != oldMode)
                    {
                        // new thread async
                        new System.Threading.Thread(() =>
                        {
                            // refreshes volume and state for old streaming mode
                            ((_advancedSettingsClient.ClientManager.GlobalObjects["AudioEndPoints"]) as AudioEndPointClientEnumerator).RefreshEndPointsSynchronous();

                            // Defaults are restored again once the endpoints reflect the new mode.
                            _advancedSettingsClient.ClientManager.RestoreToDefaults();

                            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (Action)(() =>
                            {
                                // Back on the dispatcher, a deferred direction is flagged for the
                                // kind opposite to newMode; e.g. deferred render with newMode Dual
                                // flags a render classic restore. Render is checked first, and
                                // capture only when render was not deferred.
                                Mouse.OverrideCursor = Cursors.Wait;

                                // restore any messages that we ignored
                                if (_delayedRender)
                                {
                                    if (IsRenderModeMulti(newMode))
                                    {
                                        _restoreRenderClassicModeNeeded = true;
                                    }
                                    else
                                    {
                                        _restoreRenderMultiModeNeeded = true;
                                    }
                                }
                                else if (_delayedCapture)
                                {
                                    if (IsCaptureModeMulti(newMode))
                                    {
                                        _restoreCaptureClassicModeNeeded = true;
                                    }
                                    else
                                    {
                                        _restoreCaptureMultiModeNeeded = true;
                                    }
                                }

                                Mouse.OverrideCursor = null;
                            }));
                        }
                        ).Start(); // new thread async
                    }
                    else
                    {
                        // An unchanged mode starts no thread, so the cursor is cleared here.
                        Mouse.OverrideCursor = null;
                    }
                }));
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log(Severity.Error, ex);
            }
            finally
            {
                // Runs when the synchronous part ends, before any queued callback.
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Handles clicks on streaming buttons, to make sure that the driver has properly updated the registry.
        /// </summary>
        /// <param name="mode"></param>
        private void ToggleButtonState(CxHDAudioAudioDirectorMode mode)
        {
            // Buttons are disabled before the synchronous driver write in SetStreamingMode, while
            // re-enabling and the mode-change notice wait for a Background dispatcher pass.
            Mouse.OverrideCursor = Cursors.Wait;

            // disable buttons until we are done
            if (IsStreamingModeClassic)
            {
                btnClassicMode.IsEnabled = false;
                btnMultiStream.IsEnabled = false;
            }
            else
            {
                btnMultiStreamPlaybackOn.IsEnabled = false;
                btnMultiStreamPlaybackOff.IsEnabled = false;
                btnMultiStreamCaptureOn.IsEnabled = false;
                btnMultiStreamCaptureOff.IsEnabled = false;
            }

            SetStreamingMode(mode);

            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() =>
            {
                if (IsStreamingModeClassic)
                {
                    btnClassicMode.IsEnabled = true;
                    btnMultiStream.IsEnabled = true;
                }
                else
                {
                    btnMultiStreamPlaybackOn.IsEnabled = true;
                    btnMultiStreamPlaybackOff.IsEnabled = true;
                    btnMultiStreamCaptureOn.IsEnabled = true;
                    btnMultiStreamCaptureOff.IsEnabled = true;
                }

                // A pending flag is honored only when the mode just set agrees with it. msg
                // becomes 1 for render alone, 2 for capture alone and 0 for both; e.g. pending
                // render classic plus capture multi with mode MultiStreamCapture gives 1, then 0.
                if (_restoreRenderClassicModeNeeded || _restoreRenderMultiModeNeeded || _restoreCaptureClassicModeNeeded || _restoreCaptureMultiModeNeeded)
                {
                    int msg = -1;

                    if ((_restoreRenderClassicModeNeeded && !IsRenderModeMulti(mode)) || (_restoreRenderMultiModeNeeded && IsRenderModeMulti(mode)))
                    {
                        msg = 1;
                        // Only the flags of the matching direction are cleared; a flag that did
                        // not match stays pending for a later toggle.
                        _restoreRenderClassicModeNeeded = false;
                        _restoreRenderMultiModeNeeded = false;
                    }

                    if ((_restoreCaptureClassicModeNeeded && !IsCaptureModeMulti(mode)) || (_restoreCaptureMultiModeNeeded && IsCaptureModeMulti(mode)))
                    {
                        msg = (msg == 1)? 0: 2;
                        _restoreCaptureClassicModeNeeded = false;
                        _restoreCaptureMultiModeNeeded = false;
                    }

                    // When no pending flag matched, no message is sent.
                    if (msg != -1)
                    {
                        _advancedSettingsClient.ClientManager.Mediator.NotifyColleagues(Messages.DriverStreamingModeChanged, msg);
                    }
                }

                Mouse.OverrideCursor = null;
            }));
        }
        /// <summary>
        /// Classic configuration pair: this button always asks for Classic, and the multi-stream
        /// button always asks for Dual.
        /// </summary>
        private void btnClassicMode_Click(object sender, RoutedEventArgs e)
        {
            ToggleButtonState(CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_Classic);
        }

        private void btnMultiStream_Click(object sender, RoutedEventArgs e)
        {
            ToggleButtonState(CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_Dual);
        }

        /// <summary>
        /// Split buttons keep the other direction as it is: turning playback on while capture is
        /// multi asks for Dual, otherwise MultiStreamPlayback.
        /// </summary>
        private void MultiStreamPlaybackOn_Click(object sender, RoutedEventArgs e)
        {
            if (IsMultiStreamCaptureMode)
            {
                ToggleButtonState(CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_Dual);
            }
            else
            {
                ToggleButtonState(CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_MultiStreamPlayback);
            }
        }

        /// <summary>
        /// Turning playback off keeps capture: MultiStreamCapture when capture is multi, else
        /// Classic.
        /// </summary>
        private void MultiStreamPlaybackOff_Click(object sender, RoutedEventArgs e)
        {
            if (IsMultiStreamCaptureMode)
            {
                ToggleButtonState(CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_MultiStreamCapture);
            }
            else
            {
                ToggleButtonState(CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_Classic);
            }
        }

        /// <summary>
        /// Turning capture on asks for Dual when playback is multi, else MultiStreamCapture.
        /// </summary>
        private void MultiStreamCaptureOn_Click(object sender, RoutedEventArgs e)
        {
            if (IsMultiStreamPlaybackMode)
            {
                ToggleButtonState(CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_Dual);
            }
            else
            {
                ToggleButtonState(CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_MultiStreamCapture);
            }
        }

        /// <summary>
        /// Turning capture off keeps playback: MultiStreamPlayback when playback is multi, else
        /// Classic.
        /// </summary>
        private void MultiStreamCaptureOff_Click(object sender, RoutedEventArgs e)
        {
            if (IsMultiStreamPlaybackMode)
            {
                ToggleButtonState(CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_MultiStreamPlayback);
            }
            else
            {
                ToggleButtonState(CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_Classic);
            }
        }

        /// <summary>
        /// Writes the mode only when it differs, then reads it back. The mode flags and button
        /// DataContexts change only when the read-back equals the request, so a rejected write
        /// leaves the view as it was and logs a warning. Exceptions are logged by message only.
        /// </summary>
        private void SetStreamingMode(CxHDAudioAudioDirectorMode mode)
        {
            if (_advancedSettingsClient._audioFactory == null)
            {
                SmartAudioLog.Log(Severity.Error, "AudioFactory == null");
                return;
            }

            try
            {
                if (_advancedSettingsClient._audioFactory.AudioDirector.AudioDirectorMode != mode)
                {
                    _advancedSettingsClient._audioFactory.AudioDirector.AudioDirectorMode = mode;
                    if (_advancedSettingsClient._audioFactory.AudioDirector.AudioDirectorMode == mode)
                    {
                        // All three are cleared first so the switch sets exactly the ones implied
                        // by the mode; a mode not listed leaves all of them false.
                        IsClassicMode = false;
                        IsMultiStreamPlaybackMode = false;
                        IsMultiStreamCaptureMode = false;

                        switch (mode)
                        {
                            case CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_Classic:
                                {
                                    IsClassicMode = true;
                                    break;
                                }
                            case CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_MultiStreamPlayback:
                                {
                                    IsMultiStreamPlaybackMode = true;
                                    break;
                                }
                            case CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_MultiStreamCapture:
                                {
                                    IsMultiStreamCaptureMode = true;
                                    break;
                                }
                            case CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_Dual:
                                {
                                    IsMultiStreamPlaybackMode = true;
                                    IsMultiStreamCaptureMode = true;
                                    break;
                                }
                        }

                        // The button set refreshed follows the configured split mode, not the mode
                        // just applied.
                        if (IsStreamingModeClassic)
                        {
                            btnClassicMode.DataContext = IsClassicMode;
                            btnMultiStream.DataContext = !IsClassicMode;
                        }
                        else
                        {
                            btnMultiStreamPlaybackOn.DataContext = IsMultiStreamPlaybackMode;
                            btnMultiStreamPlaybackOff.DataContext = !IsMultiStreamPlaybackMode;
                            btnMultiStreamCaptureOn.DataContext = IsMultiStreamCaptureMode;
                            btnMultiStreamCaptureOff.DataContext = !IsMultiStreamCaptureMode;
                        }
                    }
                    else
                    {
                        SmartAudioLog.Log(Severity.Warning, "Streaming Mode Not Set: " + _advancedSettingsClient._audioFactory.AudioDirector.AudioDirectorMode.ToString() + " Failed to set: " + mode);
                    }
                }
                else
                {
                    SmartAudioLog.Log(Severity.Warning, "Streaming Mode Already Set: " + _advancedSettingsClient._audioFactory.AudioDirector.AudioDirectorMode.ToString());
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log(Severity.Error, e.Message);
            }
        }

        private void JackRetasking_Click(object sender, RoutedEventArgs e)
        {
            // The controller is cast to ApplicationController, and the popup is shown only when
            // that controller holds one.
            AudioJackPopupClient jackPopup = ((ApplicationController)_advancedSettingsClient._clientManager.ApplicationController)._audioJackPopupClient;
            if (jackPopup != null)
            {
                jackPopup.ShowPopupFromButton();
            }
        }

        #endregion
    }
}
