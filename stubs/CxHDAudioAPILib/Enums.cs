// Stand-in for CxHDAudioAPILib, the HD audio driver's COM type library: its enumerations, with the values the program names.
namespace CxHDAudioAPILib
{
    /// <summary>
    /// Plug state of a jack.
    /// </summary>
    public enum CxJackPluginStatus
    {
        // The parts name the two states in several ways; the device reports one value for each.
        CX_JACK_STATUS_PLUGGEDIN = 0,
        CX_JACK_PLUGGED = 0,
        CxJackPluginStatus_Plugged = 0,
        CxStatusPlugged = 0,
        JackPluggedIn = 0,
        Plugged = 0,
        ePluggedIn = 0,
        eJackPluginStatusIn = 0,
        kConnected = 0,
        CxJackPluginStatus_Unplugged = 1,
        CxStatusUnplugged = 1,
        Unplugged = 1,
        ePluggedOut = 1,
        eJackPluginStatusOut = 1,
        kDisconnected = 1,
        CxJackPreSensed = 2,
        CxJackReady = 3
    }

    /// <summary>
    /// What happened to an endpoint, as the driver reports it.
    /// </summary>
    public enum NewEndPointChange
    {
        // Added: the plain and DEVICE_* names.
        Added = 0,
        DEVICE_ADDED = 0,
        // Removed: the plain, On* and DEVICE_* names.
        Removed = 1,
        NewEndPointChange_OnRemove = 1,
        DEVICE_REMOVED = 1,
        // Enabled: the plain and On* names.
        Enabled = 2,
        NewEndPointChange_OnEnable = 2,
        // Disabled: the plain, On* and DEVICE_STATE_* names.
        Disabled = 3,
        NewEndPointChange_OnDisable = 3,
        DEVICE_STATE_DISABLED = 3,
        // Plugged: the plain and On* names.
        Plugged = 4,
        NewEndPointChange_OnPlug = 4,
        // Unplugged: the plain, On* and DEVICE_STATE_* names.
        UnPlugged = 5,
        NewEndPointChange_OnUnplug = 5,
        DEVICE_STATE_UNPLUGGED = 5,
        // No clear synonym (Create/Delete sit in one switch with OnRemove; ACTIVE may mean enabled or plugged): distinct.
        ReEnumBegin = 6,
        ReEnumEnd = 7,
        GlobalSettings = 8,
        NewEndPointChange_Create = 9,
        NewEndPointChange_Delete = 10,
        NewEndPointChange_OnDefaultDeviceFormatChange = 11,
        DEVICE_STATE_ACTIVE = 12,
        DEVICE_STATE_NOT_PRESENT = 13
    }

    /// <summary>
    /// Why the user session switched.
    /// </summary>
    public enum CxSessionSwitchOption
    {
        CxSessionSwitchOption_ConsoleDisconnect,
        CxSessionSwitchOption_Lock,
        CxSessionSwitchOption_RemoteDisconnect,
        CxSessionSwitchOption_SessionLogoff
    }

    /// <summary>
    /// The recording-effect (SSP) setting of a capture endpoint. The program casts it to and from int, so the values are
    /// distinct; the "off" value is 0.
    /// </summary>
    public enum CxAudioSmartSSPStatus
    {
        CX_AUDIO_SMARTSSP_OFF,
        CX_AUDIO_SMARTSSP_ON,
        CX_AUDIO_SMARTSSP_ON_AWARNESS,
        CX_AUDIO_SMARTSSP_ON_EXTMIC,
        CX_AUDIO_SMARTSSP_ON_HPVOICE,
        CX_AUDIO_SMARTSSP_ON_MONO_AEC,
        CX_AUDIO_SMARTSSP_ON_MONO_NR,
        CX_AUDIO_SMARTSSP_ON_MONO_NR_AEC,
        CX_AUDIO_SMARTSSP_ON_MULTIVOICE,
        CX_AUDIO_SMARTSSP_ON_NOISE_CANCEL,
        CX_AUDIO_SMARTSSP_ON_ONLYMYVOICE,
        CX_AUDIO_SMARTSSP_ON_VOIP,
        CX_AUDIOSMART_SSP_DEF,
        CX_AUDIOSMART_SSP_NARROW,
        CX_AUDIOSMART_SSP_OFF,
        CX_AUDIOSMART_SSP_ON,
        CX_AUDIOSMART_SSP_WIDE,
        CxAudioSmartSSPStatus_None,
        CxAudioSmartSSPStatus_SSP1,
        CxAudioSmartSSPStatus_SSP2
    }

    /// <summary>
    /// Sample size of a PCM format; the value is the number of bits.
    /// </summary>
    public enum CxBitsPerSample
    {
        CxBitsPerSample_16 = 16,
        CxBitsPerSample_24 = 24,
        CxBitsPerSample_32 = 32
    }

    /// <summary>
    /// Sample rate of a PCM format; the value is the rate in Hz.
    /// </summary>
    public enum CxSamplesPerSecond
    {
        CxSamplesPerSecond_11025 = 11025,
        CxSamplesPerSecond_44100 = 44100,
        CxSamplesPerSecond_48000 = 48000
    }

    /// <summary>
    /// Kind of a capture endpoint.
    /// </summary>
    public enum CxCaptureDeviceType
    {
        // Unknown.
        CxCaptureDeviceType_Unknown = 0,
        // Microphone (the simulated microphone endpoint).
        CxCaptureDeviceType_Microphone = 1,
        CXCD_MICIN = 1,
        MICROPHONE = 1,
        kCaptureDeviceMicrophone = 1,
        // Line in (the simulated line-in endpoint); the parts spell it both LineIn and Linein.
        CxCaptureDeviceType_LineIn = 2,
        CxCaptureDeviceType_Linein = 2,
        CXCD_LINEIN = 2,
        CX_CAPTURE_LINEIN = 2,
        // Microphone array.
        CxCaptureDeviceType_CommonMixArrayMicrophone = 3,
        CXCD_MIC_ARRAY = 3,
        CX_CAPTURE_MICROPHONEARRAY = 3,
        // Headset microphone.
        CxCaptureDeviceType_Headset = 4,
        CXCD_HEADSET_MIC = 4,
        kCaptureDeviceHeadsetMicrophone = 4,
        // Docking-station microphone.
        CXCD_DOCK_MIC = 5,
        DOCKSTATIONMICROPHONE = 5,
        // Generic microphone.
        CxCaptureDeviceType_GenericMicrophone = 6,
        CXCD_GENERIC_MIC = 6,
        // S/PDIF in.
        CxCaptureDeviceType_SPDIF = 7,
        CXCD_SPDIFIN = 7,
        // Stereo mix.
        CxCaptureDeviceType_StereoMix = 8,
        CXCD_STEREOMIX = 8,
        // No clear synonym: distinct.
        CxCaptureDeviceType_AudioInput = 9,
        CxCaptureDeviceType_BluetoothA2DPRole = 10,
        CxCaptureDeviceType_BluetoothSCORole = 11,
        CxCaptureDeviceType_NREndpointC = 12,
        CxCaptureDeviceType_USB = 13,
        CxCaptureDeviceType_UltraSoundMic = 14,
        CXCD_BLUETOOTH_HANDSET = 15,
        CXCD_HANDSET = 16,
        CX_MITARIX_RESERVED_DEVICE = 17,
        CX_SPEAKER_MIC = 18,
        CX_TORRITIX_RESERVED_DEVICE = 19,
        INTERNALMICROPHONE = 20,
        kCaptureDeviceRear1Microphone = 21,
        kCaptureDeviceVoiceMicrophone = 22
    }

    /// <summary>
    /// Kind of a render endpoint.
    /// </summary>
    public enum CxRenderDeviceType
    {
        // Unknown.
        CxRenderDeviceType_Unknown = 0,
        // Speakers (the simulated speakers endpoint reports CxRenderDeviceType_All, which the 011 core labels Speakers).
        CxRenderDeviceType_All = 1,
        CxRenderDeviceTypeSpeakers = 1,
        CxSpeakerWithInternalAmplifier = 1,
        cxRDT_Speakers = 1,
        CXRD_SPEAKERS = 1,
        cxSpeakerRenderDevice = 1,
        // Headphones (the simulated headphones endpoint).
        CxRenderDeviceType_Headphone = 2,
        cxRDT_Headphone = 2,
        CXRD_HEADPHONE = 2,
        SA_RENDER_HEADPHONE = 2,
        // Combined speaker/headphone output.
        CxSpeakerHeadphone = 3,
        cxRDT_SpeakerHeadphone = 3,
        // External (desktop) speakers.
        CxRenderDeviceType_Desktop = 4,
        CXRD_EXTERNAL_SPEAKERS = 4,
        // HDMI.
        CxRenderDeviceType_HDMI = 5,
        CXRD_HDMI = 5,
        // S/PDIF out.
        CxRenderDeviceType_SPDIF = 6,
        CXRD_SPDIF = 6,
        // USB.
        CxRenderDeviceType_USB = 7,
        CXRD_USB = 7,
        // No clear synonym: distinct.
        CxRenderDeviceType_LineOut = 8,
        CxRenderDeviceType_BluetoothA2DPRole = 9,
        CXRD_BLUETOOTH_HANDSET = 10,
        CXRD_BLUETOOTH_HEADSET = 11,
        CX_MITARIX_RESERVED_DEVICE = 12,
        CX_SPDIF_EXT_REND_DEV = 13,
        CX_TORRITIX_RESERVED_DEVICE = 14,
        CX_TORRITIX_SPEAKER_DEVICE = 15,
        Headset = 16,
        cxDefaultRenderDevice = 17,
        cxParticipantRenderDevice = 18
    }

    /// <summary>
    /// Which endpoints an enumerator lists. The program combines the flags with |.
    /// </summary>
    [System.Flags]
    public enum CxEnumerationFilterFlags
    {
        CX_FT_DISABLED_DEVICES = 0x1,
        CX_FT_EXCLUDE_MITARIX_RESERVED_DEVICES = 0x2,
        CX_FT_SPDIF_RENDER_ENDPOINTS = 0x4,
        CX_FT_VENDOR_SPEAKER_EXT = 0x8,
        FILTER_LAYERED = 0x10,
        FILTER_PRIMARY = 0x20,
        FILTER_SECONDARY = 0x40,
        cxEFF_ActiveOnly = 0x80,
        cxEFF_Core = 0x100,
        cxEFF_MajorSettings = 0x200,
        cxEFF_MinorSettings = 0x400,
        cxEFF_NoAPOD = 0x800
    }

    /// <summary>
    /// How the audio director routes the streams.
    /// </summary>
    public enum CxHDAudioAudioDirectorMode
    {
        CxHDAudioAudioDirectorMode_Classic,
        CxHDAudioAudioDirectorMode_Dual,
        CxHDAudioAudioDirectorMode_MonoSplit,
        CxHDAudioAudioDirectorMode_MovieEx,
        CxHDAudioAudioDirectorMode_MultiStream,
        CxHDAudioAudioDirectorMode_MultiStreamCapture,
        CxHDAudioAudioDirectorMode_MultiStreamPlayback,
        CxHDAudioAudioDirectorMode_MusicEx,
        CxHDAudioAudioDirectorMode_Stereo,
        AudioDirectorMultiStream,
        AudioDirectorMultiStreamMux,
        ModeContextDispatch,
        ModeDualStream
    }

    /// <summary>
    /// The operating system the driver runs on.
    /// </summary>
    public enum CxHostOperatingSystemType
    {
        // Windows XP.
        Xp = 0,
        CxHostOperatingSystemWinXP = 0,
        H_OS_WINDOWS_XP = 0,
        // Windows Vista and later (what the simulated driver reports).
        cxHostSysVista = 1
    }

    /// <summary>
    /// Colour of a jack.
    /// </summary>
    public enum CxIOJackColors
    {
        eJackColorBlack,
        eJackColorBlue,
        eJackColorGreen,
        eJackColorGrey,
        eJackColorOrange,
        eJackColorPink,
        eJackColorWhite
    }

    /// <summary>
    /// Where a jack sits on the machine.
    /// </summary>
    public enum CxIOJackLocation
    {
        // Unknown.
        eUnknown = 0,
        AL_UNKNOWN = 0,
        IOJack_Unknown = 0,
        // Bottom.
        AL_BOTTOM = 1,
        IOJack_Bottom = 1,
        // Front (both are shown as the EAFRONT label).
        AL_EXTREMEFRONT = 2,
        IOJack_EAFront = 2,
        // Left.
        AL_LEFT = 3,
        IOJack_Left = 3,
        // Rear.
        AL_REAR = 4,
        IOJack_Rear = 4,
        // Right.
        AL_RIGHT = 5,
        IOJack_Right = 5,
        // Special.
        AL_SPECIAL = 6,
        IOJack_Special = 6,
        // Top.
        AL_TOP = 7,
        IOJack_Top = 7,
        // No clear synonym (IOJack_Bad_Value shares a switch with IOJack_Unknown): distinct.
        eOtherLocation = 8,
        IOJack_Bad_Value = 9
    }

    /// <summary>
    /// What a jack is used for (the device type it is tasked with).
    /// </summary>
    public enum CxIOJackType
    {
        // Unknown.
        eUnknown = 0,
        CX_DEVICETYPE_GENERICUNKNOWN = 0,
        // Headphones (eSpeakerOut is the type the 011 jack enumerator sends to its headphone listeners;
        // HP's speaker setup reads that jack as LinearOut).
        CX_DEVICETYPE_HEADPHONES = 1,
        eSpeakerOut = 1,
        LinearOut = 1,
        eJackTypeHeadphone = 1,
        CxIOJackTypeHeadphone = 1,
        CxJackTypeHeadPhones = 1,
        Headphone = 1,
        CX_HEADPHONE_JACK = 1,
        // Microphone in.
        CX_DEVICETYPE_MICROPHONE = 2,
        eMicIn = 2,
        eJackTypeMicrophone = 2,
        CxIOJackTypeMicIn = 2,
        Microphone = 2,
        CX_IOJACK_MONOMICIN = 2,
        CxHDAudioExternalMic = 2,
        // Front speakers.
        eOutFront = 3,
        eJackTypeFrontSpeakers = 3,
        CxIOJackTypeFrontSpeakers = 3,
        FrontSpeaker = 3,
        // Center (center/subwoofer) speaker.
        eOutCenter = 4,
        eJackTypeCenterSpeaker = 4,
        CenterSubWoofer = 4,
        // Rear (surround) speakers.
        eOutRear = 5,
        eJackTypeRearSpeakers = 5,
        SurroundSpeaker = 5,
        // Line in.
        CX_DEVICETYPE_LINEIN = 6,
        eInLine = 6,
        eJackTypeLineIn = 6,
        CxIOJackTypeLineIn = 6,
        LineIn = 6,
        CX_IOJACK_LINEIN = 6,
        CxHDAudioLineIn = 6,
        // Line out.
        CX_DEVICETYPE_LINEOUT = 7,
        eJackTypeLineOut = 7,
        LineOut = 7,
        // Headset.
        CX_DEVICETYPE_MOBILEHEADSET = 8,
        eHeadset = 8,
        eJackTypeHeadset = 8,
        CxIOJackTypeHeadset = 8,
        Headset = 8,
        // Speaker jack (the two spellings of one name).
        CxIOJackTypeSpeaker = 9,
        CxIOJackType_Speaker = 9,
        // No clear synonym (eOutSub shares a switch with eOutCenter): distinct.
        CX_DEVICETYPE_DESKTOPSPEAKERS = 10,
        CX_DEVICETYPE_FRONTREARLINEOUT = 11,
        eOutSub = 12,
        CxIOJackTypeJack = 13,
        CX_IOJACK_AUDIOIN = 14,
        CxHDAudioOnBoardMic = 15
    }

    /// <summary>
    /// Speaker arrangement of a render device.
    /// </summary>
    public enum CxSpeakerConfigType
    {
        // Undefined.
        CX_SPEAKER_CFG_UNDEFINED = 0,
        // Stereo.
        CX_SPEAKER_CFG_STEREO = 1,
        Stereo = 1,
        CxSpeakerConfigType_Stereo = 1,
        CxSpeakerStereoConfig = 1,
        // Quadraphonic.
        CX_SPEAKER_CFG_QUATRO = 2,
        QuadraphonicSpeaker = 2,
        // 5.1 surround.
        CX_SPEAKER_CFG_5DOT1 = 3,
        SurroundSpeaker_5Dot1 = 3,
        // 7.1 surround.
        CX_SPEAKER_CFG_7DOT1 = 4,
        SurroundSpeaker_7Dot1 = 4,
        // Meaning unclear: distinct.
        LSMP2_QS = 5,
        LSMP2_SSE = 6
    }

    /// <summary>
    /// A device arrival, change or removal as the operating system reports it.
    /// </summary>
    public enum CxWindowsDeviceChange
    {
        CX_WINDOWS_DEVICE_ARRIVAL_COMPLETE,
        CX_WINDOWS_DEVICE_CHANGE_COMPLETE,
        CX_WINDOWS_DEVICE_REMOVAL_COMPLETE
    }

    /// <summary>
    /// Power state of the machine. The program only names the type (in handler signatures), no value.
    /// </summary>
    public enum CxPowerManagementState
    {
    }
}
