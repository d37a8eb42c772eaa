// Stand-in for CxHDAudioAPILib, the HD audio driver's COM type library: a simulated codec kept in memory.
// Only the members the program calls are here; getters return what setters stored.
using System;
using System.Collections.Generic;

namespace CxHDAudioAPILib
{
    /// <summary>
    /// The root object of the driver API.
    /// </summary>
    public interface ICxHDAudioFactory
    {
        /// <summary>
        /// The audio director (stream routing mode).
        /// </summary>
        ICxHDAudioDirector AudioDirector { get; }

        /// <summary>
        /// The device-wide equalizer profile selection.
        /// </summary>
        CxHDAudioEqualizer EQProfile { get; }

        /// <summary>
        /// A new enumerator over the endpoints that match the filter.
        /// </summary>
        CxHDAudioEndPointEnumerator get_FilteredEndpointEnumerator(bool presentOnly, CxEnumerationFilterFlags filterFlags);
    }

    /// <summary>
    /// Raised when a jack on the codec's port is plugged in or pulled out.
    /// </summary>
    public delegate void _ICxHDAudioFactoryEvents_OnPortChangedEventHandler(int port, CxJackPluginStatus newStatus);

    /// <summary>
    /// The name the program uses for the root object.
    /// </summary>
    public interface CxHDAudioFactory : ICxHDAudioFactory
    {
        /// <summary>
        /// Raised when a jack is plugged in or pulled out.
        /// </summary>
        event _ICxHDAudioFactoryEvents_OnPortChangedEventHandler OnPortChanged;

        /// <summary>
        /// Device-wide settings (speaker setup, recording effects, versions).
        /// </summary>
        CxHDAudioConfig DeviceIOConfig { get; }

        /// <summary>
        /// The voice effect switches.
        /// </summary>
        CxHDAudioVoiceEffects VoiceEffects { get; }

        /// <summary>
        /// Indexed form of get_FilteredEndpointEnumerator: FilteredEndpointEnumerator[presentOnly, flags].
        /// </summary>
        FilteredEndpointEnumeratorIndexer FilteredEndpointEnumerator { get; }

        /// <summary>
        /// The operating system the driver runs on.
        /// </summary>
        CxHostOperatingSystemType HostOperatingSystem { get; }

        /// <summary>
        /// Whether the default recording endpoint is a mono microphone.
        /// </summary>
        bool IsMonoMic { get; }

        /// <summary>
        /// Whether the driver reports its changes through events.
        /// </summary>
        bool EnableEvents { get; }

        /// <summary>
        /// Whether the program runs in demo mode.
        /// </summary>
        bool IsDemoMode { get; set; }

        /// <summary>
        /// Whether the driver reports endpoint states rather than endpoint changes.
        /// </summary>
        bool IsEndpointStateMode { get; set; }

        /// <summary>
        /// The enumerator over the endpoints that match the filter, with the filter as a plain number.
        /// </summary>
        CxHDAudioEndPointEnumerator get_FilteredEndpointEnumerator(bool presentOnly, uint filterFlags);

        /// <summary>
        /// Makes the driver read the endpoint names again for the current language.
        /// </summary>
        void RefreshLocalizedEndpointNames();

        /// <summary>
        /// Makes the driver check the jacks for plug changes.
        /// </summary>
        void CheckJackStatusChanged();

        /// <summary>
        /// State of the playback (true) or recording (false) LED.
        /// </summary>
        bool GetLEDStatus(bool isPlaybackEndpoint);

        /// <summary>
        /// Turns the playback (true) or recording (false) LED on or off.
        /// </summary>
        void SetLEDStatus(bool isPlaybackEndpoint, bool ledStatus);

        /// <summary>
        /// The factory mixer levels: dB values as signed 16.16 fixed point, the default boost packed as
        /// (maximum &lt;&lt; 24) | (value &lt;&lt; 8) (by a running I2S codec: value &lt;&lt; 16), and the default recording-effect setting.
        /// </summary>
        void GetMixerDefaults(out uint masterPlayback, out uint headphone, out uint waveOutMixCapture, out uint lineInCapture,
            out uint micCapture, out uint defaultAudioSmart, out uint audioSmartSetting);

        /// <summary>
        /// What the driver supports: restore of its defaults, classic mode, and which sharing and multi-stream features
        /// are switched off.
        /// </summary>
        void IsDriverSupportResetFeature(ref bool isDriverSupportReset, ref bool isEnableClassicMode, ref bool isDisableMultiStreams,
            ref bool isDisablePlaybackVolumeShareSync, ref bool isDisablePlaybackFxSettingsShareSync, ref bool isDisablePlaybackPortConnector,
            ref bool isDisableCaptureVolumeShareSync, ref bool isDisableCaptureFxSettingsShareSync, ref bool isDisableCapturePortConnector,
            ref bool isDisableSyncSpecificEventAPI, ref bool isDisableSyncAllEventAPI, ref bool isDisableMultiStreamCaptureMode,
            ref bool isDisableMultiStreamPlaybackMode);
    }

    /// <summary>
    /// The creatable class of the root object: one simulated codec.
    /// It has two render endpoints (Speakers, Headphones) and two capture endpoints (Microphone, Line In), each on its
    /// own jack, plugged in until SetJackStatus pulls it out; a change raises OnPortChanged.
    /// </summary>
    public class CxHDAudioFactoryClass : CxHDAudioFactory
    {
        private readonly List<CxHDAudioEndPointClass> _endPoints = new List<CxHDAudioEndPointClass>();
        private readonly CxHDAudioConfigClass _deviceIOConfig;
        private readonly CxHDAudioVoiceEffectsClass _voiceEffects = new CxHDAudioVoiceEffectsClass();
        private readonly CxHDAudioDirectorClass _audioDirector = new CxHDAudioDirectorClass();
        private readonly CxHDAudioEqualizerClass _eqProfile = new CxHDAudioEqualizerClass();
        private readonly FilteredEndpointEnumeratorIndexer _filteredEndpointEnumerator;
        private readonly uint[] _mixerDefaults;
        private bool _playbackLed;
        private bool _captureLed;

        /// <summary>
        /// Builds the simulated codec with its four endpoints; Speakers and Microphone are the default endpoints.
        /// </summary>
        public CxHDAudioFactoryClass()
        {
            _deviceIOConfig = new CxHDAudioConfigClass(this);
            _filteredEndpointEnumerator = new FilteredEndpointEnumeratorIndexer(this);

            CxHDAudioRenderDeviceClass speakers = new CxHDAudioRenderDeviceClass(this, 1, "Speakers",
                CxRenderDeviceType.CxRenderDeviceType_All, CxIOJackType.CX_DEVICETYPE_DESKTOPSPEAKERS, CxIOJackLocation.AL_SPECIAL,
                CxIOJackColors.eJackColorBlack, new CxIOJackType[] { CxIOJackType.CX_DEVICETYPE_DESKTOPSPEAKERS }, 50.0);
            CxHDAudioRenderDeviceClass headphones = new CxHDAudioRenderDeviceClass(this, 2, "Headphones",
                CxRenderDeviceType.CxRenderDeviceType_Headphone, CxIOJackType.CX_DEVICETYPE_HEADPHONES, CxIOJackLocation.AL_LEFT,
                CxIOJackColors.eJackColorGreen,
                new CxIOJackType[] { CxIOJackType.CX_DEVICETYPE_HEADPHONES, CxIOJackType.CX_DEVICETYPE_MOBILEHEADSET, CxIOJackType.CX_DEVICETYPE_MICROPHONE, CxIOJackType.CX_DEVICETYPE_LINEOUT },
                30.0);
            CxHDAudioCaptureDeviceClass microphone = new CxHDAudioCaptureDeviceClass(this, 3, "Microphone",
                CxCaptureDeviceType.CxCaptureDeviceType_Microphone, CxIOJackType.CX_DEVICETYPE_MICROPHONE, CxIOJackLocation.AL_LEFT,
                CxIOJackColors.eJackColorPink, new CxIOJackType[] { CxIOJackType.CX_DEVICETYPE_MICROPHONE, CxIOJackType.CX_DEVICETYPE_LINEIN },
                70.0, 10.0);
            CxHDAudioCaptureDeviceClass lineIn = new CxHDAudioCaptureDeviceClass(this, 4, "Line In",
                CxCaptureDeviceType.CxCaptureDeviceType_LineIn, CxIOJackType.CX_DEVICETYPE_LINEIN, CxIOJackLocation.AL_REAR,
                CxIOJackColors.eJackColorBlue, new CxIOJackType[] { CxIOJackType.CX_DEVICETYPE_LINEIN, CxIOJackType.CX_DEVICETYPE_MICROPHONE },
                50.0, 0.0);
            _endPoints.Add(speakers);
            _endPoints.Add(headphones);
            _endPoints.Add(microphone);
            _endPoints.Add(lineIn);
            speakers.DefaultEndPoint = true;
            speakers.DefaultCommEndPoint = true;
            microphone.DefaultEndPoint = true;
            microphone.DefaultCommEndPoint = true;

            // The factory levels are the levels the device starts with. There is no stereo-mix endpoint, so its level is 0.
            double boostMin, boostMax, boostStep;
            microphone.MasterVolume.BoostRange(out boostMin, out boostMax, out boostStep);
            _mixerDefaults = new uint[]
            {
                ToFixedPointDb(speakers.MasterVolume.VolumeDb),
                ToFixedPointDb(headphones.MasterVolume.VolumeDb),
                0,
                ToFixedPointDb(lineIn.MasterVolume.VolumeDb),
                ToFixedPointDb(microphone.MasterVolume.VolumeDb),
                ((uint)boostMax << 24) | ((uint)microphone.MasterVolume.Boost << 8),
                (uint)_deviceIOConfig.GetAudioSmartSSPDefault(microphone.DeviceID)
            };
        }

        /// <summary>
        /// All endpoints of the codec, in a fixed order.
        /// </summary>
        internal IList<CxHDAudioEndPointClass> EndPoints
        {
            get { return _endPoints; }
        }

        /// <summary>
        /// The audio director (stream routing mode).
        /// </summary>
        public ICxHDAudioDirector AudioDirector
        {
            get { return _audioDirector; }
        }

        /// <summary>
        /// Device-wide settings.
        /// </summary>
        public CxHDAudioConfig DeviceIOConfig
        {
            get { return _deviceIOConfig; }
        }

        /// <summary>
        /// The voice effect switches.
        /// </summary>
        public CxHDAudioVoiceEffects VoiceEffects
        {
            get { return _voiceEffects; }
        }

        /// <summary>
        /// The device-wide equalizer profile selection (its own object, apart from the endpoints' equalizers).
        /// </summary>
        public CxHDAudioEqualizer EQProfile
        {
            get { return _eqProfile; }
        }

        /// <summary>
        /// Indexed form of get_FilteredEndpointEnumerator.
        /// </summary>
        public FilteredEndpointEnumeratorIndexer FilteredEndpointEnumerator
        {
            get { return _filteredEndpointEnumerator; }
        }

        /// <summary>
        /// cxHostSysVista: the simulated driver is not on the older system that the program treats apart.
        /// </summary>
        public CxHostOperatingSystemType HostOperatingSystem
        {
            get { return CxHostOperatingSystemType.cxHostSysVista; }
        }

        /// <summary>
        /// True when the default recording endpoint has a single channel.
        /// </summary>
        public bool IsMonoMic
        {
            get
            {
                foreach (CxHDAudioEndPointClass endPoint in _endPoints)
                {
                    if (!endPoint.IsRender && endPoint.DefaultEndPoint)
                    {
                        return endPoint.Channels.Count == 1;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// True: the simulated driver raises its port event (OnPortChanged) when SetJackStatus plugs or pulls a jack.
        /// </summary>
        public bool EnableEvents
        {
            get { return true; }
        }

        /// <summary>
        /// Whether the program runs in demo mode (stored only).
        /// </summary>
        public bool IsDemoMode { get; set; }

        /// <summary>
        /// Whether endpoint states are reported (stored only).
        /// </summary>
        public bool IsEndpointStateMode { get; set; }

        /// <summary>
        /// A new enumerator over the endpoints that match the filter.
        /// The program always passes true and then splits render from capture itself, so the flag cannot select a
        /// direction; it is read as "present endpoints only". Every simulated endpoint is present, so it removes nothing.
        /// Disabled endpoints are listed only with CX_FT_DISABLED_DEVICES; cxEFF_ActiveOnly leaves out unplugged ones.
        /// </summary>
        public CxHDAudioEndPointEnumerator get_FilteredEndpointEnumerator(bool presentOnly, CxEnumerationFilterFlags filterFlags)
        {
            return new CxHDAudioEndPointEnumeratorClass(this, filterFlags);
        }

        /// <summary>
        /// As the flags overload, with the flags given as a number.
        /// </summary>
        public CxHDAudioEndPointEnumerator get_FilteredEndpointEnumerator(bool presentOnly, uint filterFlags)
        {
            return get_FilteredEndpointEnumerator(presentOnly, (CxEnumerationFilterFlags)filterFlags);
        }

        /// <summary>
        /// The simulated endpoint names do not depend on the language, so there is nothing to refresh.
        /// </summary>
        public void RefreshLocalizedEndpointNames()
        {
        }

        /// <summary>
        /// SetJackStatus reports each change as it is made, so there is nothing left to report.
        /// </summary>
        public void CheckJackStatusChanged()
        {
        }

        public event _ICxHDAudioFactoryEvents_OnPortChangedEventHandler OnPortChanged;

        /// <summary>
        /// Plugs a device into the jacks on the port, or pulls it out, and raises OnPortChanged.
        /// </summary>
        public void SetJackStatus(int port, CxJackPluginStatus newStatus)
        {
            foreach (CxHDAudioEndPointClass endPoint in _endPoints)
            {
                if (endPoint.PortID == port)
                {
                    endPoint.JackStatus = newStatus;
                }
            }
            if (OnPortChanged != null)
            {
                OnPortChanged(port, newStatus);
            }
        }

        /// <summary>
        /// State of the playback (true) or recording (false) LED.
        /// </summary>
        public bool GetLEDStatus(bool isPlaybackEndpoint)
        {
            return isPlaybackEndpoint ? _playbackLed : _captureLed;
        }

        /// <summary>
        /// Turns the playback (true) or recording (false) LED on or off.
        /// </summary>
        public void SetLEDStatus(bool isPlaybackEndpoint, bool ledStatus)
        {
            if (isPlaybackEndpoint)
            {
                _playbackLed = ledStatus;
            }
            else
            {
                _captureLed = ledStatus;
            }
        }

        /// <summary>
        /// The levels the device was built with (see the interface for the encoding).
        /// </summary>
        public void GetMixerDefaults(out uint masterPlayback, out uint headphone, out uint waveOutMixCapture, out uint lineInCapture,
            out uint micCapture, out uint defaultAudioSmart, out uint audioSmartSetting)
        {
            masterPlayback = _mixerDefaults[0];
            headphone = _mixerDefaults[1];
            waveOutMixCapture = _mixerDefaults[2];
            lineInCapture = _mixerDefaults[3];
            micCapture = _mixerDefaults[4];
            // A running I2S codec reports the default gain in the upper 16 bits.
            defaultAudioSmart = _deviceIOConfig.IsI2SCodecRunning() ? ((_mixerDefaults[5] >> 8) & 0xFF) << 16 : _mixerDefaults[5];
            audioSmartSetting = _mixerDefaults[6];
        }

        /// <summary>
        /// The simulated driver can restore its defaults, is not in classic mode and switches no feature off.
        /// </summary>
        public void IsDriverSupportResetFeature(ref bool isDriverSupportReset, ref bool isEnableClassicMode, ref bool isDisableMultiStreams,
            ref bool isDisablePlaybackVolumeShareSync, ref bool isDisablePlaybackFxSettingsShareSync, ref bool isDisablePlaybackPortConnector,
            ref bool isDisableCaptureVolumeShareSync, ref bool isDisableCaptureFxSettingsShareSync, ref bool isDisableCapturePortConnector,
            ref bool isDisableSyncSpecificEventAPI, ref bool isDisableSyncAllEventAPI, ref bool isDisableMultiStreamCaptureMode,
            ref bool isDisableMultiStreamPlaybackMode)
        {
            isDriverSupportReset = true;
            isEnableClassicMode = false;
            isDisableMultiStreams = false;
            isDisablePlaybackVolumeShareSync = false;
            isDisablePlaybackFxSettingsShareSync = false;
            isDisablePlaybackPortConnector = false;
            isDisableCaptureVolumeShareSync = false;
            isDisableCaptureFxSettingsShareSync = false;
            isDisableCapturePortConnector = false;
            isDisableSyncSpecificEventAPI = false;
            isDisableSyncAllEventAPI = false;
            isDisableMultiStreamCaptureMode = false;
            isDisableMultiStreamPlaybackMode = false;
        }

        /// <summary>
        /// A dB value as signed 16.16 fixed point, read as uint.
        /// </summary>
        private static uint ToFixedPointDb(double db)
        {
            return unchecked((uint)(int)Math.Round(db * 65536.0));
        }
    }

    /// <summary>
    /// Gives the factory's FilteredEndpointEnumerator[presentOnly, flags] syntax (an indexed property in the type
    /// library) in plain C#.
    /// </summary>
    public sealed class FilteredEndpointEnumeratorIndexer
    {
        private readonly CxHDAudioFactoryClass _factory;

        internal FilteredEndpointEnumeratorIndexer(CxHDAudioFactoryClass factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// Same as the factory's get_FilteredEndpointEnumerator(presentOnly, filterFlags).
        /// </summary>
        public CxHDAudioEndPointEnumerator this[bool presentOnly, CxEnumerationFilterFlags filterFlags]
        {
            get { return _factory.get_FilteredEndpointEnumerator(presentOnly, filterFlags); }
        }
    }
}
