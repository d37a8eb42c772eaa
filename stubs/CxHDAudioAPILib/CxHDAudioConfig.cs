// Stand-in for CxHDAudioAPILib, the HD audio driver's COM type library: device-wide settings, voice effects and the audio director, kept in memory.
using System.Collections.Generic;

namespace CxHDAudioAPILib
{
    /// <summary>
    /// Device-wide settings of the driver.
    /// </summary>
    public interface ICxHDAudioConfig
    {
        /// <summary>
        /// Whether speaker spreading is on for the named device.
        /// </summary>
        bool GetSpreadingEnabled(string deviceName);

        /// <summary>
        /// Turns speaker spreading on or off for the named device.
        /// </summary>
        void SetSpreadingEnabled(string deviceName, bool enabled);
    }

    /// <summary>
    /// The name the program uses for the device-wide settings.
    /// </summary>
    public interface CxHDAudioConfig : ICxHDAudioConfig
    {
        /// <summary>
        /// The driver version.
        /// </summary>
        string DriverVersion { get; }

        /// <summary>
        /// The version of this API.
        /// </summary>
        string APIVersion { get; }

        /// <summary>
        /// Whether the class-D amplifier mode is on.
        /// </summary>
        bool AudioSmartClassD { get; set; }

        /// <summary>
        /// Whether headphones are plugged in.
        /// </summary>
        bool HeadphonePresent { get; }

        /// <summary>
        /// The speaker setup of the named device.
        /// </summary>
        CxSpeakerConfigType GetSpeakerConfig(string deviceName);

        /// <summary>
        /// Sets the speaker setup of the named device.
        /// </summary>
        void SetSpeakerConfig(string deviceName, CxSpeakerConfigType speakerConfig);

        /// <summary>
        /// The recording-effect setting of a capture endpoint (the internal-microphone one).
        /// </summary>
        CxAudioSmartSSPStatus GetAudioSmartSSP(string deviceId);

        /// <summary>
        /// The recording-effect setting of a capture endpoint, for an external (true) or internal (false) microphone.
        /// </summary>
        CxAudioSmartSSPStatus GetAudioSmartSSPEx(string deviceId, bool externalMicrophone);

        /// <summary>
        /// The factory recording-effect setting of a capture endpoint.
        /// </summary>
        CxAudioSmartSSPStatus GetAudioSmartSSPDefault(string deviceId);

        /// <summary>
        /// Sets the recording-effect setting for an external (true) or internal (false) microphone.
        /// </summary>
        void SetAudioSmartSSP(string deviceId, bool externalMicrophone, CxAudioSmartSSPStatus status);

        /// <summary>
        /// Sets the recording-effect setting (the internal-microphone one).
        /// </summary>
        void SetAudioSmartSSP(string deviceId, CxAudioSmartSSPStatus status);

        /// <summary>
        /// The recording-effect switches of a capture endpoint as one structure.
        /// </summary>
        SSPStruct GetAudioSmartSSPStruct(string deviceId);

        /// <summary>
        /// Sets the recording-effect switches of a capture endpoint.
        /// </summary>
        void SetAudioSmartSSPStruct(string deviceId, ref SSPStruct sspStruct);

        /// <summary>
        /// Whether an I2S codec is running.
        /// </summary>
        bool IsI2SCodecRunning();

        /// <summary>
        /// Whether inbound noise reduction is on for the endpoint, for headphones (1) or speakers (0).
        /// </summary>
        bool GetInboundNR(string deviceId, int isHeadphone);

        /// <summary>
        /// Turns inbound noise reduction on (1) or off (0) for the endpoint, for headphones (1) or speakers (0).
        /// </summary>
        void EnableInboundNR(string deviceId, int isHeadphone, int enable);
    }

    /// <summary>
    /// The recording-effect switches of a capture endpoint.
    /// </summary>
    public struct SSPStruct
    {
        /// <summary>
        /// Recording effects on.
        /// </summary>
        public uint ulSSPOn;

        /// <summary>
        /// Echo cancellation on.
        /// </summary>
        public uint ulAECOn;

        /// <summary>
        /// Wide pickup mode.
        /// </summary>
        public uint ulWideMode;

        /// <summary>
        /// Far-field pickup mode.
        /// </summary>
        public uint ulFFPMode;

        /// <summary>
        /// Configuration mode.
        /// </summary>
        public uint ulCFgMode;
    }

    /// <summary>
    /// The voice effects interface; the program only names CxHDAudioVoiceEffects.
    /// </summary>
    public interface ICxHDAudioVoiceEffects
    {
    }

    /// <summary>
    /// The voice effect switches.
    /// </summary>
    public interface CxHDAudioVoiceEffects : ICxHDAudioVoiceEffects
    {
        /// <summary>
        /// Acoustic echo cancellation.
        /// </summary>
        bool AcousticEchoCanceller { get; set; }

        /// <summary>
        /// Noise reduction on the microphone.
        /// </summary>
        bool MicrophoneNoiseReduction { get; set; }

        /// <summary>
        /// Noise reduction on the speakers.
        /// </summary>
        bool SpeakerNoiseReduction { get; set; }

        /// <summary>
        /// Microphone beam forming.
        /// </summary>
        bool BeamForming { get; set; }
    }

    /// <summary>
    /// The audio director: how playback and recording streams are routed.
    /// </summary>
    public interface ICxHDAudioDirector
    {
        /// <summary>
        /// The routing mode.
        /// </summary>
        CxHDAudioAudioDirectorMode AudioDirectorMode { get; set; }
    }

    /// <summary>
    /// The simulated device-wide settings. Values are kept per device name or ID; an unset value reads as the default.
    /// </summary>
    internal sealed class CxHDAudioConfigClass : CxHDAudioConfig
    {
        private const CxSpeakerConfigType DefaultSpeakerConfig = CxSpeakerConfigType.Stereo;
        private const CxAudioSmartSSPStatus DefaultSSPStatus = CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_OFF;

        private readonly CxHDAudioFactoryClass _factory;
        private readonly Dictionary<string, CxSpeakerConfigType> _speakerConfigs = new Dictionary<string, CxSpeakerConfigType>();
        private readonly Dictionary<string, bool> _spreading = new Dictionary<string, bool>();
        private readonly Dictionary<string, CxAudioSmartSSPStatus> _sspStatus = new Dictionary<string, CxAudioSmartSSPStatus>();
        private readonly Dictionary<string, SSPStruct> _sspStructs = new Dictionary<string, SSPStruct>();
        private readonly Dictionary<string, bool> _inboundNR = new Dictionary<string, bool>();

        internal CxHDAudioConfigClass(CxHDAudioFactoryClass factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// The simulated driver's version.
        /// </summary>
        public string DriverVersion
        {
            get { return "1.0.0.0"; }
        }

        /// <summary>
        /// The simulated API's version.
        /// </summary>
        public string APIVersion
        {
            get { return "1.0.0.0"; }
        }

        /// <summary>
        /// Whether the class-D amplifier mode is on (stored).
        /// </summary>
        public bool AudioSmartClassD { get; set; }

        /// <summary>
        /// True when a headphone endpoint's jack is plugged in.
        /// </summary>
        public bool HeadphonePresent
        {
            get
            {
                foreach (CxHDAudioEndPointClass endPoint in _factory.EndPoints)
                {
                    CxHDAudioRenderDevice render = endPoint as CxHDAudioRenderDevice;
                    if (render != null && render.RenderDeviceType == CxRenderDeviceType.CxRenderDeviceType_Headphone && !endPoint.IsUnplugged)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The stored speaker setup, Stereo if none was set.
        /// </summary>
        public CxSpeakerConfigType GetSpeakerConfig(string deviceName)
        {
            CxSpeakerConfigType speakerConfig;
            return _speakerConfigs.TryGetValue(deviceName, out speakerConfig) ? speakerConfig : DefaultSpeakerConfig;
        }

        /// <summary>
        /// Stores the speaker setup.
        /// </summary>
        public void SetSpeakerConfig(string deviceName, CxSpeakerConfigType speakerConfig)
        {
            _speakerConfigs[deviceName] = speakerConfig;
        }

        /// <summary>
        /// The stored spreading switch, off if none was set.
        /// </summary>
        public bool GetSpreadingEnabled(string deviceName)
        {
            bool enabled;
            return _spreading.TryGetValue(deviceName, out enabled) && enabled;
        }

        /// <summary>
        /// Stores the spreading switch.
        /// </summary>
        public void SetSpreadingEnabled(string deviceName, bool enabled)
        {
            _spreading[deviceName] = enabled;
        }

        /// <summary>
        /// Same as GetAudioSmartSSPEx(deviceId, false).
        /// </summary>
        public CxAudioSmartSSPStatus GetAudioSmartSSP(string deviceId)
        {
            return GetAudioSmartSSPEx(deviceId, false);
        }

        /// <summary>
        /// The stored setting, the default if none was set.
        /// </summary>
        public CxAudioSmartSSPStatus GetAudioSmartSSPEx(string deviceId, bool externalMicrophone)
        {
            CxAudioSmartSSPStatus status;
            return _sspStatus.TryGetValue(SSPKey(deviceId, externalMicrophone), out status) ? status : DefaultSSPStatus;
        }

        /// <summary>
        /// Off, for every endpoint.
        /// </summary>
        public CxAudioSmartSSPStatus GetAudioSmartSSPDefault(string deviceId)
        {
            return DefaultSSPStatus;
        }

        /// <summary>
        /// Stores the setting.
        /// </summary>
        public void SetAudioSmartSSP(string deviceId, bool externalMicrophone, CxAudioSmartSSPStatus status)
        {
            _sspStatus[SSPKey(deviceId, externalMicrophone)] = status;
        }

        /// <summary>
        /// Same as SetAudioSmartSSP(deviceId, false, status).
        /// </summary>
        public void SetAudioSmartSSP(string deviceId, CxAudioSmartSSPStatus status)
        {
            SetAudioSmartSSP(deviceId, false, status);
        }

        /// <summary>
        /// The stored structure, all zero if none was set.
        /// </summary>
        public SSPStruct GetAudioSmartSSPStruct(string deviceId)
        {
            SSPStruct sspStruct;
            return _sspStructs.TryGetValue(deviceId, out sspStruct) ? sspStruct : new SSPStruct();
        }

        /// <summary>
        /// Stores the structure.
        /// </summary>
        public void SetAudioSmartSSPStruct(string deviceId, ref SSPStruct sspStruct)
        {
            _sspStructs[deviceId] = sspStruct;
        }

        /// <summary>
        /// Whether the codec's I2S link runs; the simulated codec's does.
        /// </summary>
        public bool I2SCodecRunning { get; set; } = true;

        public bool IsI2SCodecRunning()
        {
            return I2SCodecRunning;
        }

        /// <summary>
        /// The stored switch, off if none was set.
        /// </summary>
        public bool GetInboundNR(string deviceId, int isHeadphone)
        {
            bool enabled;
            return _inboundNR.TryGetValue(deviceId + "|" + isHeadphone, out enabled) && enabled;
        }

        /// <summary>
        /// Stores the switch (any non-zero enable turns it on).
        /// </summary>
        public void EnableInboundNR(string deviceId, int isHeadphone, int enable)
        {
            _inboundNR[deviceId + "|" + isHeadphone] = enable != 0;
        }

        /// <summary>
        /// The dictionary key of a recording-effect setting.
        /// </summary>
        private static string SSPKey(string deviceId, bool externalMicrophone)
        {
            return deviceId + (externalMicrophone ? "|external" : "|internal");
        }
    }

    /// <summary>
    /// The simulated voice effect switches, all off at start.
    /// </summary>
    internal sealed class CxHDAudioVoiceEffectsClass : CxHDAudioVoiceEffects
    {
        /// <summary>
        /// Acoustic echo cancellation.
        /// </summary>
        public bool AcousticEchoCanceller { get; set; }

        /// <summary>
        /// Noise reduction on the microphone.
        /// </summary>
        public bool MicrophoneNoiseReduction { get; set; }

        /// <summary>
        /// Noise reduction on the speakers.
        /// </summary>
        public bool SpeakerNoiseReduction { get; set; }

        /// <summary>
        /// Microphone beam forming.
        /// </summary>
        public bool BeamForming { get; set; }
    }

    /// <summary>
    /// The simulated audio director, in classic mode at start.
    /// </summary>
    internal sealed class CxHDAudioDirectorClass : ICxHDAudioDirector
    {
        private CxHDAudioAudioDirectorMode _mode = CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_Classic;

        /// <summary>
        /// The routing mode.
        /// </summary>
        public CxHDAudioAudioDirectorMode AudioDirectorMode
        {
            get { return _mode; }
            set { _mode = value; }
        }
    }
}
