/*
 * Reads which MaxxAudio the machine has from the registry and builds the engine wrapper and every
 * per-control client of the Waves pages around it. The constructor stores ClientManager first,
 * hooks the jack events, and then builds the sub-clients in dependency order: each is built after
 * the switches and selectors its own constructor subscribes to, because those would still be null
 * otherwise. When the registry names neither MVP nor MA3, the MA4 description and technology name
 * are used, even when nothing is installed; the engine gets 3 presets for MVP, 5 for MA4, and 4
 * otherwise. Endpoint questions go through the program's shared enumerator when it is present, and
 * otherwise through one this client creates itself. The Is...Installed checks read the registry
 * again on every call.
 */
using System;
using System.Diagnostics;
using System.IO;
using MaxxAudioWrapperLib;
using Microsoft.Win32;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Waves.Client
{
    /// <summary>
    /// The MaxxAudio client the Waves pages share: the engine (WavesAPI), which MaxxAudio the
    /// machine has, the endpoints and jacks the engine works on, and one client per control of
    /// the pages. The sub-clients subscribe to each other as they are built, so the switches and
    /// selectors they listen to are built first.
    /// </summary>
    public class WavesClient : AudioClient
    {
        /// <summary>
        /// Where the installed MaxxAudio names its type: MA3, MA4 (MaxxAudio 3 or 4) or MVP (MaxxVoice Pro).
        /// </summary>
        private const string CallarioMaxxKey = @"Software\Callario\Maxx";
        /// <summary>
        /// Name of the registry value read under CallarioMaxxKey; its text decides every
        /// Is...Installed check.
        /// </summary>
        private const string MAType = "MAType";
        /// <summary>
        /// Key under which the program may share its endpoint enumerator in
        /// ClientManager.GlobalObjects.
        /// </summary>
        private const string AudioEndPointsGlobalObject = "AudioEndPoints";
        /// <summary>
        /// Executable name, looked for in the application's base directory rather than the working
        /// directory.
        /// </summary>
        private const string MetersApp = "MaxxAudioMeters.exe";

        /// <summary>
        /// Created lazily, and only while no shared enumerator is found. Once created it is kept,
        /// but it goes unused as soon as a shared one appears.
        /// </summary>
        private AudioEndPointClientEnumerator _ownEndPointEnumerator;

        public WavesClient(IClientManager clientManager)
            : base("Waves Client", clientManager.AudioFactory)
        {
            // Set before anything else, since EndPointEnumerator and every sub-client reach the
            // global objects and factory through it.
            ClientManager = clientManager;
            // The text the pages show about the installed MaxxAudio.
            Description = IsMaxxVoiceProInstalled() ? WavesLocalizableStrings.NamedStrings.WavesDescriptionMVP
                : IsMaxxAudio3Installed() ? WavesLocalizableStrings.NamedStrings.WavesDescriptionMA3
                : WavesLocalizableStrings.NamedStrings.WavesDescriptionMA4;
            // MaxxVoice Pro has three factory presets a side; MaxxAudio four, MaxxAudio 4 a fifth (MaxxSense).
            WavesAPI = new MaxxAudioWrapperClass(IsMaxxVoiceProInstalled() ? 3u : IsMaxxAudio4Installed() ? 5u : 4u, 3);
            // The as cast leaves SpeakerProperty null when the stored object has another type. The
            // value is passed on as it is to the output mode selector.
            SpeakerProperty = clientManager.GlobalObjects["SpeakerProperty"] as SpeakerProperty;
            // Without a jack enumerator, no change notification for IsExternalMicrophone or
            // IsLineIn is ever raised from here.
            if (clientManager.AudioJackEnumerator != null)
            {
                // The handlers ignore the jack and the status and only tell listeners to read the
                // named property again.
                clientManager.AudioJackEnumerator.OnMicrophoneJackStatusChanged += (jack, status) => FirePropertyChanged("IsExternalMicrophone");
                clientManager.AudioJackEnumerator.OnLineInJackStatusChanged += (jack, status) => FirePropertyChanged("IsLineIn");
            }

            // Both master switches come first, because WavesEngineSwitch, WavesEngineLevel and
            // WavesDeletePreset subscribe to them in their constructors.
            EffectsEnable = new WavesEffectsEnable(clientManager, this, false);
            MicrophoneEffectsEnable = new WavesEffectsEnable(clientManager, this, true);
            WavesSaveSettings = new SaveSettings(clientManager, this);
            // ProfileSelector and MicrophoneProfileSelector must exist before any engine switch or
            // level, which subscribe to the selector of their side.
            ProfileSelector = new WavesProfileSelector(clientManager, this);
            MicrophoneSaveSettings = new WavesMicrophoneSaveSettings(clientManager, this);
            MicrophoneProfileSelector = new WavesMicrophoneProfileSelector(clientManager, this);
            OutputModeSelector = new WavesOutputModeSelector(clientManager, this, SpeakerProperty);
            // Also backs IsMicrophoneJackPluggedIn, which reads it without a null check.
            InputModeSelector = new WavesCaptureModeSelector(clientManager, this);

            MaxxBassOn = new WavesMaxxBassOn(clientManager, this);
            MaxxBassLevel = new WavesMaxxBassLevel(clientManager, this);
            // The lambdas read WavesAPI only when called, not now. False selects the playback
            // side, so EffectsEnable is the parent switch and WavesSaveSettings records changes.
            BassBoostOn = new WavesEngineSwitch(clientManager, this, "WavesBassBoostOn", () => WavesAPI.BassBoostOn, value => WavesAPI.BassBoostOn = value, false);
            MaxxTrebleOn = new WavesMaxxTrebleOn(clientManager, this);
            // MaxxTrebleOn is built just before, because this level subscribes to it as its owning
            // switch. Values outside 0 to 100 are dropped by the level's setter.
            MaxxTrebleLevel = new WavesEngineLevel(clientManager, this, "WavesMaxxTrebleLevel", () => WavesAPI.MaxxTrebleLevel, value => WavesAPI.MaxxTrebleLevel = value, MaxxTrebleOn, 0, 100);
            MaxxDialogOn = new WavesMaxxDialogOn(clientManager, this);
            MaxxDialogLevel = new WavesMaxxDialogLevel(clientManager, this);
            MaxxStereoOn = new WavesMaxxStereoOn(clientManager, this);
            MaxxStereoLevel = new WavesMaxxStereoLevel(clientManager, this);
            MaxxSpaceOn = new WavesMaxxSpaceOn(clientManager, this);
            MaxxVolumeOn = new WavesEngineSwitch(clientManager, this, "WavesMaxxVolumeOn", () => WavesAPI.MaxxVolumeOn, value => WavesAPI.MaxxVolumeOn = value, false);
            MaxxLevelerOn = new WavesMaxxLevelerOn(clientManager, this);
            // MaxxLevelerOn is built earlier, since both radio selectors subscribe to it. Both
            // selectors share the same UniqueID string.
            MaxxLevelerNormal = new WavesMaxxLevelerRadioSelector(clientManager, this, eLevelerMode.MAXXLEVELER_MODE_NORMAL);
            MaxxLevelerMidnight = new WavesMaxxLevelerRadioSelector(clientManager, this, eLevelerMode.MAXXLEVELER_MODE_MIDNIGHT);
            WavesDeletePreset = new WavesDeletePreset(clientManager, this);
            WavesPlaySample = new PlaySample(clientManager, this);
            WavesShowMeters = new ShowMeters(clientManager, this);

            // EQEnable must precede the band levels, because CreateEQBandLevel passes it as their
            // owning switch and each level subscribes to it.
            EQEnable = new WavesEngineSwitch(clientManager, this, "WavesEQEnable", () => WavesAPI.EQOn, value => WavesAPI.EQOn = value, false);
            // Bands are zero-based for the engine, but their IDs count from one: band 0 becomes
            // "WavesEQBandLevel_1".
            EQBandLevel_1 = CreateEQBandLevel(clientManager, 0);
            EQBandLevel_2 = CreateEQBandLevel(clientManager, 1);
            EQBandLevel_3 = CreateEQBandLevel(clientManager, 2);
            EQBandLevel_4 = CreateEQBandLevel(clientManager, 3);
            EQBandLevel_5 = CreateEQBandLevel(clientManager, 4);
            EQBandLevel_6 = CreateEQBandLevel(clientManager, 5);
            EQBandLevel_7 = CreateEQBandLevel(clientManager, 6);
            EQBandLevel_8 = CreateEQBandLevel(clientManager, 7);
            EQBandLevel_9 = CreateEQBandLevel(clientManager, 8);
            EQBandLevel_10 = CreateEQBandLevel(clientManager, 9);

            MicrophoneDeletePreset = new WavesMicrophoneDeletePreset(clientManager, this);
            MicrophoneNoiseReductionOn = new WavesMicrophoneNoiseReductionOn(clientManager, this);
            MicrophoneMaxxBeamOn = new WavesMicrophoneMaxxBeamOn(clientManager, this);
            MicrophoneMaxxBeamSingleSpeaker = new WavesMicrophoneMaxxBeamRadioSelector(clientManager, this, eMaxxBeamMode.kMaxxBeamSingleSpeaker);
            MicrophoneMaxxBeamConference = new WavesMicrophoneMaxxBeamRadioSelector(clientManager, this, eMaxxBeamMode.kMaxxBeamConferenceMode);
            // True selects the capture side: its parent is MicrophoneEffectsEnable, it is
            // refreshed on MicrophoneProfileSelector, and it is saved through
            // MicrophoneSaveSettings, all of which are built above.
            MicrophoneEchoCancellationOn = new WavesEngineSwitch(clientManager, this, "WavesMicrophoneEchoCancellationOn", () => WavesAPI.EchoCancellationOn, value => WavesAPI.EchoCancellationOn = value, true);
            MicrophoneDeEsserOn = new WavesMicrophoneDeEsserOn(clientManager, this);
        }

        #region Installed MaxxAudio

        /// <summary>
        /// Which MaxxAudio the machine has, as its registry names it; empty when none (or the
        /// registry can't be read).
        /// </summary>
        private static string InstalledType
        {
            // Nothing is cached, so the constructor alone reads the registry up to four times.
            get
            {
                try
                {
                    // OpenSubKey opens the key read-only and returns null when the key is missing.
                    using (RegistryKey maxxKey = Registry.LocalMachine.OpenSubKey(CallarioMaxxKey))
                    {
                        // GetValue returns "" when the value is absent. A non-string value, such
                        // as a DWORD, turns into null through the as cast and then into "" through
                        // ??.
                        return maxxKey == null ? "" : maxxKey.GetValue(MAType, "") as string ?? "";
                    }
                }
                catch (Exception ex)
                {
                    // Any registry failure is logged and treated like no installation.
                    SmartAudioLog.Log("WavesClient::InstalledType:get", Severity.Error, ex);
                    return "";
                }
            }
        }

        public static bool IsWavesInstalled()
        {
            string type = InstalledType;
            // The match is exact and case-sensitive; any other text counts as not installed.
            return type == "MA3" || type == "MA4" || type == "MVP";
        }

        public static bool IsMaxxVoiceProInstalled()
        {
            return InstalledType == "MVP";
        }

        public static bool IsMaxxAudio3Installed()
        {
            return InstalledType == "MA3";
        }

        public static bool IsMaxxAudio4Installed()
        {
            return InstalledType == "MA4";
        }

        #endregion

        /// <summary>
        /// The MaxxAudio engine.
        /// </summary>
        public MaxxAudioWrapperClass WavesAPI { get; private set; }

        /// <summary>
        /// The speaker type, size and model the program keeps ("SpeakerProperty" of the global objects).
        /// </summary>
        public SpeakerProperty SpeakerProperty { get; private set; }

        public string WavesTechnologyName
        {
            get
            {
                // Uses the same order as the description: MVP, then MA3, then MA4 as the fallback.
                return IsMaxxVoiceProInstalled() ? WavesLocalizableStrings.NamedStrings.WavesTechnologyNameMVP
                    : IsMaxxAudio3Installed() ? WavesLocalizableStrings.NamedStrings.WavesTechnologyNameMA3
                    : WavesLocalizableStrings.NamedStrings.WavesTechnologyNameMA4;
            }
        }

        public string WavesMaxxLevelerLabel
        {
            get { return WavesLocalizableStrings.NamedStrings.WavesMaxxLevelerLabel; }
        }

        #region Endpoints and jacks

        /// <summary>
        /// The default playback endpoint, or null when there is none.
        /// </summary>
        public AudioEndPointClient PlaybackEndpoint
        {
            get
            {
                // The first render endpoint flagged as default wins. Entries that are not
                // AudioEndPointClient, or that have a null EndPoint, are skipped. Unlike
                // IsAnyEndPointAvailable, no exception is caught here.
                foreach (IAudioEndPoint renderEndPoint in EndPointEnumerator.AvailableRenderEndPoints)
                {
                    AudioEndPointClient endPointClient = renderEndPoint as AudioEndPointClient;
                    if (endPointClient != null && endPointClient.EndPoint != null && endPointClient.EndPoint.DefaultEndPoint)
                    {
                        return endPointClient;
                    }
                }
                return null;
            }
        }

        public bool PlaybackEndpointAvailable
        {
            // True when any render endpoint is enabled and plugged in, not only the default one.
            get { return IsAnyEndPointAvailable(true); }
        }

        public bool CaptureEndpointAvailable
        {
            get { return IsAnyEndPointAvailable(false); }
        }

        /// <summary>
        /// True when a microphone is plugged into a microphone jack.
        /// </summary>
        public bool IsMicrophoneJackPluggedIn
        {
            get { return InputModeSelector.IsExternalMicrophoneSelected; }
        }

        private bool IsAnyEndPointAvailable(bool render)
        {
            try
            {
                // Render or capture is chosen by the flag; one match is enough. For example, a
                // disabled speaker plus a plugged-in, enabled headset still gives true.
                foreach (IAudioEndPoint endPoint in render ? EndPointEnumerator.AvailableRenderEndPoints : EndPointEnumerator.AvailableCaptureEndPoints)
                {
                    AudioEndPointClient endPointClient = endPoint as AudioEndPointClient;
                    if (endPointClient != null && endPointClient.IsEndPointEnabled && endPointClient.IsPluggedIN)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // After a failure the answer is false, so the master switches and their dependants
                // report themselves unusable.
                SmartAudioLog.Log("WavesClient::IsAnyEndPointAvailable()", Severity.Error, "Failed to enumerate endpoints", ex);
            }
            return false;
        }

        /// <summary>
        /// The program's endpoint enumerator ("AudioEndPoints" in the global objects) once it is
        /// shared; until then one of this client's own over the same driver factory.
        /// </summary>
        private IAudioEndpointsClientEnumerator EndPointEnumerator
        {
            get
            {
                object sharedEnumerator;
                // Checked on every call, so a shared enumerator registered after construction
                // takes over from then on.
                if (ClientManager.GlobalObjects.TryGetValue(AudioEndPointsGlobalObject, out sharedEnumerator) && sharedEnumerator is IAudioEndpointsClientEnumerator)
                {
                    return (IAudioEndpointsClientEnumerator)sharedEnumerator;
                }
                if (_ownEndPointEnumerator == null)
                {
                    // Built over the same AudioFactory that the base client was given.
                    _ownEndPointEnumerator = new AudioEndPointClientEnumerator(AudioFactory);
                }
                return _ownEndPointEnumerator;
            }
        }

        #endregion

        #region Meters

        /// <summary>
        /// True when the MaxxAudio meters program lies beside this program.
        /// </summary>
        public bool IsMetersAppExist
        {
            get { return File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, MetersApp)); }
        }

        public void OpenMaxxAudioMetersApp()
        {
            try
            {
                // A missing or unstartable file makes Process.Start throw; here that is logged
                // instead of being passed to the page.
                Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, MetersApp));
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("WavesClient::OpenMaxxAudioMetersApp()", Severity.Error, ex);
            }
        }

        #endregion

        #region Sub-clients

        public WavesEffectsEnable EffectsEnable { get; private set; }
        public WavesProfileSelector ProfileSelector { get; private set; }
        public SaveSettings WavesSaveSettings { get; private set; }
        public WavesDeletePreset WavesDeletePreset { get; private set; }
        public PlaySample WavesPlaySample { get; private set; }
        public ShowMeters WavesShowMeters { get; private set; }
        public WavesOutputModeSelector OutputModeSelector { get; private set; }
        public WavesMaxxBassOn MaxxBassOn { get; private set; }
        public WavesMaxxBassLevel MaxxBassLevel { get; private set; }
        public WavesEngineSwitch BassBoostOn { get; private set; }
        public WavesMaxxTrebleOn MaxxTrebleOn { get; private set; }
        public WavesEngineLevel MaxxTrebleLevel { get; private set; }
        public WavesMaxxDialogOn MaxxDialogOn { get; private set; }
        public WavesMaxxDialogLevel MaxxDialogLevel { get; private set; }
        public WavesMaxxStereoOn MaxxStereoOn { get; private set; }
        public WavesMaxxStereoLevel MaxxStereoLevel { get; private set; }
        public WavesMaxxSpaceOn MaxxSpaceOn { get; private set; }
        public WavesEngineSwitch MaxxVolumeOn { get; private set; }
        public WavesMaxxLevelerOn MaxxLevelerOn { get; private set; }
        public WavesMaxxLevelerRadioSelector MaxxLevelerNormal { get; private set; }
        public WavesMaxxLevelerRadioSelector MaxxLevelerMidnight { get; private set; }

        /// <summary>
        /// The equalizer is part of the MaxxAudio preset: the EQ page's preset list, save and
        /// delete are those of the speakers page.
        /// </summary>
        public WavesEngineSwitch EQEnable { get; private set; }
        /// <summary>
        /// These return the very same instances, so a preset chosen, saved or deleted on the EQ
        /// page is the speakers page's preset as well.
        /// </summary>
        public WavesProfileSelector EQProfileSelector { get { return ProfileSelector; } }
        public SaveSettings EQSaveSettings { get { return WavesSaveSettings; } }
        public WavesDeletePreset EQDeletePreset { get { return WavesDeletePreset; } }
        public WavesEngineLevel EQBandLevel_1 { get; private set; }
        public WavesEngineLevel EQBandLevel_2 { get; private set; }
        public WavesEngineLevel EQBandLevel_3 { get; private set; }
        public WavesEngineLevel EQBandLevel_4 { get; private set; }
        public WavesEngineLevel EQBandLevel_5 { get; private set; }
        public WavesEngineLevel EQBandLevel_6 { get; private set; }
        public WavesEngineLevel EQBandLevel_7 { get; private set; }
        public WavesEngineLevel EQBandLevel_8 { get; private set; }
        public WavesEngineLevel EQBandLevel_9 { get; private set; }
        public WavesEngineLevel EQBandLevel_10 { get; private set; }

        public WavesCaptureModeSelector InputModeSelector { get; private set; }
        public WavesEffectsEnable MicrophoneEffectsEnable { get; private set; }
        public WavesMicrophoneProfileSelector MicrophoneProfileSelector { get; private set; }
        public WavesMicrophoneSaveSettings MicrophoneSaveSettings { get; private set; }
        public WavesMicrophoneDeletePreset MicrophoneDeletePreset { get; private set; }
        public WavesMicrophoneNoiseReductionOn MicrophoneNoiseReductionOn { get; private set; }
        public WavesMicrophoneMaxxBeamOn MicrophoneMaxxBeamOn { get; private set; }
        public WavesMicrophoneMaxxBeamRadioSelector MicrophoneMaxxBeamSingleSpeaker { get; private set; }
        public WavesMicrophoneMaxxBeamRadioSelector MicrophoneMaxxBeamConference { get; private set; }
        public WavesEngineSwitch MicrophoneEchoCancellationOn { get; private set; }
        public WavesMicrophoneDeEsserOn MicrophoneDeEsserOn { get; private set; }

        /// <summary>
        /// An equalizer band's gain, -12 to 12 dB, settable while the equalizer is on.
        /// </summary>
        private WavesEngineLevel CreateEQBandLevel(IClientManager clientManager, uint band)
        {
            // Each call captures its own band value, so every level's lambdas keep their band. The
            // range -12 to 12 makes the setter ignore a value such as 13, and the level is
            // settable only while EffectsEnable and EQEnable are on.
            return new WavesEngineLevel(clientManager, this, "WavesEQBandLevel_" + (band + 1), () => WavesAPI.get_EQBandGain(band), value => WavesAPI.set_EQBandGain(band, value), EQEnable, -12, 12);
        }

        #endregion
    }
}
