// Stand-in for CxHDAudioAPILib, the HD audio driver's COM type library: its enumerations, with the values the program names.
namespace CxHDAudioAPILib
{
    /// <summary>
    /// Plug state of a jack.
    /// </summary>
    public enum CxJackPluginStatus
    {
        CX_JACK_STATUS_PLUGGEDIN,
        CX_JACK_PLUGGED,
        CxJackPluginStatus_Plugged,
        CxJackPluginStatus_Unplugged,
        CxJackPreSensed,
        CxJackReady,
        CxStatusPlugged,
        CxStatusUnplugged,
        JackPluggedIn,
        Plugged,
        Unplugged,
        ePluggedIn,
        ePluggedOut,
        eJackPluginStatusIn,
        eJackPluginStatusOut,
        kConnected,
        kDisconnected
    }

    /// <summary>
    /// What happened to an endpoint, as the driver reports it.
    /// </summary>
    public enum NewEndPointChange
    {
        Added,
        Removed,
        Enabled,
        Disabled,
        Plugged,
        UnPlugged,
        ReEnumBegin,
        ReEnumEnd,
        GlobalSettings,
        NewEndPointChange_Create,
        NewEndPointChange_Delete,
        NewEndPointChange_OnDefaultDeviceFormatChange,
        NewEndPointChange_OnDisable,
        NewEndPointChange_OnEnable,
        NewEndPointChange_OnPlug,
        NewEndPointChange_OnRemove,
        NewEndPointChange_OnUnplug,
        DEVICE_ADDED,
        DEVICE_REMOVED,
        DEVICE_STATE_ACTIVE,
        DEVICE_STATE_DISABLED,
        DEVICE_STATE_NOT_PRESENT,
        DEVICE_STATE_UNPLUGGED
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
        CxCaptureDeviceType_Unknown,
        CxCaptureDeviceType_AudioInput,
        CxCaptureDeviceType_BluetoothA2DPRole,
        CxCaptureDeviceType_BluetoothSCORole,
        CxCaptureDeviceType_CommonMixArrayMicrophone,
        CxCaptureDeviceType_GenericMicrophone,
        CxCaptureDeviceType_Headset,
        CxCaptureDeviceType_LineIn,
        CxCaptureDeviceType_Linein,
        CxCaptureDeviceType_Microphone,
        CxCaptureDeviceType_NREndpointC,
        CxCaptureDeviceType_SPDIF,
        CxCaptureDeviceType_StereoMix,
        CxCaptureDeviceType_USB,
        CxCaptureDeviceType_UltraSoundMic,
        CXCD_BLUETOOTH_HANDSET,
        CXCD_DOCK_MIC,
        CXCD_GENERIC_MIC,
        CXCD_HANDSET,
        CXCD_HEADSET_MIC,
        CXCD_LINEIN,
        CXCD_MICIN,
        CXCD_MIC_ARRAY,
        CXCD_SPDIFIN,
        CXCD_STEREOMIX,
        CX_CAPTURE_LINEIN,
        CX_CAPTURE_MICROPHONEARRAY,
        CX_MITARIX_RESERVED_DEVICE,
        CX_SPEAKER_MIC,
        CX_TORRITIX_RESERVED_DEVICE,
        DOCKSTATIONMICROPHONE,
        INTERNALMICROPHONE,
        MICROPHONE,
        kCaptureDeviceHeadsetMicrophone,
        kCaptureDeviceMicrophone,
        kCaptureDeviceRear1Microphone,
        kCaptureDeviceVoiceMicrophone
    }

    /// <summary>
    /// Kind of a render endpoint.
    /// </summary>
    public enum CxRenderDeviceType
    {
        CxRenderDeviceType_Unknown,
        CxRenderDeviceType_All,
        CxRenderDeviceType_BluetoothA2DPRole,
        CxRenderDeviceType_Desktop,
        CxRenderDeviceType_HDMI,
        CxRenderDeviceType_Headphone,
        CxRenderDeviceType_LineOut,
        CxRenderDeviceType_SPDIF,
        CxRenderDeviceType_USB,
        CxRenderDeviceTypeSpeakers,
        CxSpeakerHeadphone,
        CxSpeakerWithInternalAmplifier,
        cxRDT_Headphone,
        cxRDT_SpeakerHeadphone,
        cxRDT_Speakers,
        CXRD_BLUETOOTH_HANDSET,
        CXRD_BLUETOOTH_HEADSET,
        CXRD_EXTERNAL_SPEAKERS,
        CXRD_HDMI,
        CXRD_HEADPHONE,
        CXRD_SPDIF,
        CXRD_SPEAKERS,
        CXRD_USB,
        CX_MITARIX_RESERVED_DEVICE,
        CX_SPDIF_EXT_REND_DEV,
        CX_TORRITIX_RESERVED_DEVICE,
        CX_TORRITIX_SPEAKER_DEVICE,
        Headset,
        SA_RENDER_HEADPHONE,
        cxDefaultRenderDevice,
        cxParticipantRenderDevice,
        cxSpeakerRenderDevice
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
        Xp,
        CxHostOperatingSystemWinXP,
        H_OS_WINDOWS_XP,
        cxHostSysVista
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
        eUnknown,
        eOtherLocation,
        AL_BOTTOM,
        AL_EXTREMEFRONT,
        AL_LEFT,
        AL_REAR,
        AL_RIGHT,
        AL_SPECIAL,
        AL_TOP,
        AL_UNKNOWN,
        IOJack_Bad_Value,
        IOJack_Bottom,
        IOJack_EAFront,
        IOJack_Left,
        IOJack_Rear,
        IOJack_Right,
        IOJack_Special,
        IOJack_Top,
        IOJack_Unknown
    }

    /// <summary>
    /// What a jack is used for (the device type it is tasked with).
    /// </summary>
    public enum CxIOJackType
    {
        eUnknown,
        eHeadset,
        eInLine,
        eMicIn,
        eOutCenter,
        eOutFront,
        eOutRear,
        eOutSub,
        eSpeakerOut,
        CX_DEVICETYPE_DESKTOPSPEAKERS,
        CX_DEVICETYPE_FRONTREARLINEOUT,
        CX_DEVICETYPE_GENERICUNKNOWN,
        CX_DEVICETYPE_HEADPHONES,
        CX_DEVICETYPE_LINEIN,
        CX_DEVICETYPE_LINEOUT,
        CX_DEVICETYPE_MICROPHONE,
        CX_DEVICETYPE_MOBILEHEADSET,
        CX_HEADPHONE_JACK,
        CX_IOJACK_AUDIOIN,
        CX_IOJACK_LINEIN,
        CX_IOJACK_MONOMICIN,
        CenterSubWoofer,
        CxHDAudioExternalMic,
        CxHDAudioLineIn,
        CxHDAudioOnBoardMic,
        CxIOJackTypeFrontSpeakers,
        CxIOJackTypeHeadphone,
        CxIOJackTypeHeadset,
        CxIOJackTypeJack,
        CxIOJackTypeLineIn,
        CxIOJackTypeMicIn,
        CxIOJackTypeSpeaker,
        CxIOJackType_Speaker,
        CxJackTypeHeadPhones,
        FrontSpeaker,
        Headphone,
        Headset,
        LineIn,
        LineOut,
        LinearOut,
        Microphone,
        SurroundSpeaker,
        eJackTypeCenterSpeaker,
        eJackTypeFrontSpeakers,
        eJackTypeHeadphone,
        eJackTypeHeadset,
        eJackTypeLineIn,
        eJackTypeLineOut,
        eJackTypeMicrophone,
        eJackTypeRearSpeakers
    }

    /// <summary>
    /// Speaker arrangement of a render device.
    /// </summary>
    public enum CxSpeakerConfigType
    {
        CX_SPEAKER_CFG_UNDEFINED,
        CX_SPEAKER_CFG_STEREO,
        CX_SPEAKER_CFG_QUATRO,
        CX_SPEAKER_CFG_5DOT1,
        CX_SPEAKER_CFG_7DOT1,
        Stereo,
        QuadraphonicSpeaker,
        SurroundSpeaker_5Dot1,
        SurroundSpeaker_7Dot1,
        CxSpeakerConfigType_Stereo,
        CxSpeakerStereoConfig,
        SD,
        LSMP2_QS,
        LSMP2_SSE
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
