// Stand-in for CxHDAudioAPILib, the HD audio driver's COM type library: the endpoints and their jacks, kept in memory.
using System;
using System.Collections;
using System.Collections.ObjectModel;

namespace CxHDAudioAPILib
{
    /// <summary>
    /// An audio endpoint (one render or capture device as the operating system sees it).
    /// </summary>
    public interface ICxHDAudioEndPoint
    {
        /// <summary>
        /// The endpoint ID string.
        /// </summary>
        string DeviceID { get; }

        /// <summary>
        /// The ID the driver uses in its endpoint notifications; the same string as DeviceID.
        /// </summary>
        string UniqueIdentifier { get; }

        /// <summary>
        /// The endpoint's master volume, mute and boost.
        /// </summary>
        CxHDMasterVolumeControl MasterVolume { get; }

        /// <summary>
        /// Whether the endpoint is a virtual (software) one rather than a physical one.
        /// </summary>
        bool VirtualEndPoint { get; }
    }

    /// <summary>
    /// The name the program uses for an endpoint.
    /// </summary>
    public interface CxHDAudioEndPoint : ICxHDAudioEndPoint
    {
        /// <summary>
        /// The long display name.
        /// </summary>
        string FriendlyName { get; }

        /// <summary>
        /// The short display name.
        /// </summary>
        string ShortName { get; }

        /// <summary>
        /// Whether this is the default endpoint of its direction; setting it to true clears it on the others.
        /// </summary>
        bool DefaultEndPoint { get; set; }

        /// <summary>
        /// Whether this is the default communications endpoint of its direction; setting it to true clears it on the others.
        /// </summary>
        bool DefaultCommEndPoint { get; set; }

        /// <summary>
        /// Whether the endpoint is enabled in the operating system.
        /// </summary>
        bool IsEnabled { get; }

        /// <summary>
        /// Whether the endpoint's jack is unplugged.
        /// </summary>
        bool IsUnplugged { get; }

        /// <summary>
        /// Whether the endpoint belongs to the Callario voice processor.
        /// </summary>
        bool IsCallario { get; }

        /// <summary>
        /// Whether the endpoint belongs to another audio stack than this codec's.
        /// </summary>
        bool IsIntel { get; }

        /// <summary>
        /// The channels of the endpoint (CxHDAudioChannel items).
        /// </summary>
        ICollection Channels { get; }

        /// <summary>
        /// The endpoint's equalizer (a CxHDAudioEqualizerClass).
        /// </summary>
        CxHDAudioEqualizer EqualizerSettings { get; }

        /// <summary>
        /// The PCM formats the endpoint supports (ICxHDAudioPCMFormat items).
        /// </summary>
        ICollection PCMFormatEnumerator { get; }

        /// <summary>
        /// The format the endpoint uses in shared mode.
        /// </summary>
        void GetDefaultPCMFormat(out CxBitsPerSample bitsPerSample, out CxSamplesPerSecond samplesPerSecond, out uint channels);

        /// <summary>
        /// Sets the format the endpoint uses in shared mode.
        /// </summary>
        void SetDefaultPCMFormat(CxBitsPerSample bitsPerSample, CxSamplesPerSecond samplesPerSecond);
    }

    /// <summary>
    /// A render (playback) endpoint.
    /// </summary>
    public interface CxHDAudioRenderDevice : CxHDAudioEndPoint
    {
        /// <summary>
        /// What kind of output it is.
        /// </summary>
        CxRenderDeviceType RenderDeviceType { get; }
    }

    /// <summary>
    /// A capture (recording) endpoint.
    /// </summary>
    public interface CxHDAudioCaptureDevice : CxHDAudioEndPoint
    {
        /// <summary>
        /// What kind of input it is.
        /// </summary>
        CxCaptureDeviceType CaptureDeviceType { get; }
    }

    /// <summary>
    /// One PCM format of an endpoint.
    /// </summary>
    public interface ICxHDAudioPCMFormat
    {
        /// <summary>
        /// Sample size.
        /// </summary>
        CxBitsPerSample bitsPerSample { get; }

        /// <summary>
        /// Sample rate.
        /// </summary>
        CxSamplesPerSecond samplesPerSecond { get; }
    }

    /// <summary>
    /// One channel of an endpoint, with its own volume.
    /// </summary>
    public interface CxHDAudioChannel
    {
        /// <summary>
        /// The channel name.
        /// </summary>
        string FriendlyName { get; }

        /// <summary>
        /// The channel volume.
        /// </summary>
        ICxHDVolumeControl VolumeControl { get; }
    }

    /// <summary>
    /// The jack (pin) an endpoint is connected to.
    /// </summary>
    public interface ICxHDAudioJackConfig
    {
        /// <summary>
        /// What the jack is tasked with; setting it retasks the jack.
        /// </summary>
        CxIOJackType JackType { get; set; }

        /// <summary>
        /// Colour of the jack.
        /// </summary>
        CxIOJackColors JackColor { get; }

        /// <summary>
        /// The codec port (pin) number.
        /// </summary>
        int PortID { get; }

        /// <summary>
        /// The speaker setup recommended for the jack.
        /// </summary>
        CxSpeakerConfigType RecommendedConfig { get; }
    }

    /// <summary>
    /// The name the program uses for a jack.
    /// </summary>
    public interface CxHDAudioJackConfig : ICxHDAudioJackConfig
    {
        /// <summary>
        /// Where the jack sits.
        /// </summary>
        CxIOJackLocation JackLocation { get; }

        /// <summary>
        /// Whether something is plugged into the jack.
        /// </summary>
        CxJackPluginStatus JackStatus { get; }

        /// <summary>
        /// Whether the jack can be tasked with the given type.
        /// </summary>
        bool get_IsDeviceTypeSupported(CxIOJackType jackType);

        /// <summary>
        /// Retasks the jack as a microphone input (true) or a headphone output (false).
        /// </summary>
        void SetJackRetask(bool isMicrophone);
    }

    /// <summary>
    /// A simulated endpoint together with its jack: the endpoint object is also its CxHDAudioJackConfig.
    /// </summary>
    internal abstract class CxHDAudioEndPointClass : CxHDAudioEndPoint, CxHDAudioJackConfig
    {
        private readonly CxHDAudioFactoryClass _factory;
        private readonly bool _isRender;
        private readonly string _deviceId;
        private readonly string _shortName;
        private readonly CxHDMasterVolumeControlClass _masterVolume;
        private readonly ReadOnlyCollection<CxHDAudioChannel> _channels;
        private readonly CxHDAudioEqualizerClass _equalizer = new CxHDAudioEqualizerClass();
        private readonly ReadOnlyCollection<ICxHDAudioPCMFormat> _pcmFormats;
        private readonly int _portId;
        private readonly CxIOJackLocation _jackLocation;
        private readonly CxIOJackColors _jackColor;
        private readonly CxIOJackType[] _supportedJackTypes;
        private CxJackPluginStatus _jackStatus = CxJackPluginStatus.CX_JACK_STATUS_PLUGGEDIN;
        private CxIOJackType _jackType;
        private bool _isDefault;
        private bool _isDefaultComm;
        private CxBitsPerSample _defaultBits = CxBitsPerSample.CxBitsPerSample_16;
        private CxSamplesPerSecond _defaultRate = CxSamplesPerSecond.CxSamplesPerSecond_48000;

        /// <summary>
        /// An endpoint on port portId, plugged in, enabled, with a stereo 16/24-bit 44.1/48 kHz format list.
        /// </summary>
        protected CxHDAudioEndPointClass(CxHDAudioFactoryClass factory, bool isRender, int portId, string shortName,
            CxIOJackType jackType, CxIOJackLocation jackLocation, CxIOJackColors jackColor, CxIOJackType[] supportedJackTypes,
            double volume, double boost, double maximumBoost, double boostStep)
        {
            _factory = factory;
            _isRender = isRender;
            _portId = portId;
            _shortName = shortName;
            _jackType = jackType;
            _jackLocation = jackLocation;
            _jackColor = jackColor;
            _supportedJackTypes = supportedJackTypes;
            // Endpoint ID in the operating system's form: flow 0 is render, 1 is capture.
            _deviceId = "{0.0." + (isRender ? "0" : "1") + ".00000000}.{00000000-0000-0000-0000-" + portId.ToString("x12") + "}";
            _masterVolume = new CxHDMasterVolumeControlClass(volume, boost, maximumBoost, boostStep);
            _channels = new ReadOnlyCollection<CxHDAudioChannel>(new CxHDAudioChannel[]
            {
                new CxHDAudioChannelClass("Left", new CxHDMasterVolumeControlClass(volume, 0.0, 0.0, 0.0)),
                new CxHDAudioChannelClass("Right", new CxHDMasterVolumeControlClass(volume, 0.0, 0.0, 0.0))
            });
            _pcmFormats = new ReadOnlyCollection<ICxHDAudioPCMFormat>(new ICxHDAudioPCMFormat[]
            {
                new CxHDAudioPCMFormatClass(CxBitsPerSample.CxBitsPerSample_16, CxSamplesPerSecond.CxSamplesPerSecond_44100),
                new CxHDAudioPCMFormatClass(CxBitsPerSample.CxBitsPerSample_16, CxSamplesPerSecond.CxSamplesPerSecond_48000),
                new CxHDAudioPCMFormatClass(CxBitsPerSample.CxBitsPerSample_24, CxSamplesPerSecond.CxSamplesPerSecond_44100),
                new CxHDAudioPCMFormatClass(CxBitsPerSample.CxBitsPerSample_24, CxSamplesPerSecond.CxSamplesPerSecond_48000)
            });
        }

        /// <summary>
        /// True for a render endpoint, false for a capture one.
        /// </summary>
        internal bool IsRender
        {
            get { return _isRender; }
        }

        /// <summary>
        /// The endpoint ID string.
        /// </summary>
        public string DeviceID
        {
            get { return _deviceId; }
        }

        /// <summary>
        /// The same string as DeviceID.
        /// </summary>
        public string UniqueIdentifier
        {
            get { return _deviceId; }
        }

        /// <summary>
        /// The endpoint's master volume control.
        /// </summary>
        public CxHDMasterVolumeControl MasterVolume
        {
            get { return _masterVolume; }
        }

        /// <summary>
        /// All simulated endpoints are physical.
        /// </summary>
        public bool VirtualEndPoint
        {
            get { return false; }
        }

        /// <summary>
        /// The short name followed by the device name.
        /// </summary>
        public string FriendlyName
        {
            get { return _shortName + " (HD Audio)"; }
        }

        /// <summary>
        /// The short display name.
        /// </summary>
        public string ShortName
        {
            get { return _shortName; }
        }

        /// <summary>
        /// Whether this is the default endpoint of its direction.
        /// </summary>
        public bool DefaultEndPoint
        {
            get { return _isDefault; }
            set
            {
                if (value)
                {
                    foreach (CxHDAudioEndPointClass other in _factory.EndPoints)
                    {
                        if (other.IsRender == _isRender)
                        {
                            other._isDefault = false;
                        }
                    }
                }
                _isDefault = value;
            }
        }

        /// <summary>
        /// Whether this is the default communications endpoint of its direction.
        /// </summary>
        public bool DefaultCommEndPoint
        {
            get { return _isDefaultComm; }
            set
            {
                if (value)
                {
                    foreach (CxHDAudioEndPointClass other in _factory.EndPoints)
                    {
                        if (other.IsRender == _isRender)
                        {
                            other._isDefaultComm = false;
                        }
                    }
                }
                _isDefaultComm = value;
            }
        }

        /// <summary>
        /// All simulated endpoints are enabled.
        /// </summary>
        public bool IsEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// True when the jack is not plugged in.
        /// </summary>
        public bool IsUnplugged
        {
            get { return _jackStatus != CxJackPluginStatus.CX_JACK_STATUS_PLUGGEDIN; }
        }

        /// <summary>
        /// No simulated endpoint belongs to the Callario voice processor.
        /// </summary>
        public bool IsCallario
        {
            get { return false; }
        }

        /// <summary>
        /// All simulated endpoints are this codec's own.
        /// </summary>
        public bool IsIntel
        {
            get { return false; }
        }

        /// <summary>
        /// Left and right channels.
        /// </summary>
        public ICollection Channels
        {
            get { return _channels; }
        }

        /// <summary>
        /// The endpoint's equalizer.
        /// </summary>
        public CxHDAudioEqualizer EqualizerSettings
        {
            get { return _equalizer; }
        }

        /// <summary>
        /// The supported PCM formats.
        /// </summary>
        public ICollection PCMFormatEnumerator
        {
            get { return _pcmFormats; }
        }

        /// <summary>
        /// The stored default format and the channel count.
        /// </summary>
        public void GetDefaultPCMFormat(out CxBitsPerSample bitsPerSample, out CxSamplesPerSecond samplesPerSecond, out uint channels)
        {
            bitsPerSample = _defaultBits;
            samplesPerSecond = _defaultRate;
            channels = (uint)_channels.Count;
        }

        /// <summary>
        /// Stores the default format.
        /// </summary>
        public void SetDefaultPCMFormat(CxBitsPerSample bitsPerSample, CxSamplesPerSecond samplesPerSecond)
        {
            _defaultBits = bitsPerSample;
            _defaultRate = samplesPerSecond;
        }

        /// <summary>
        /// What the jack is tasked with.
        /// </summary>
        public CxIOJackType JackType
        {
            get { return _jackType; }
            set { _jackType = value; }
        }

        /// <summary>
        /// Colour of the jack.
        /// </summary>
        public CxIOJackColors JackColor
        {
            get { return _jackColor; }
        }

        /// <summary>
        /// The codec port number.
        /// </summary>
        public int PortID
        {
            get { return _portId; }
        }

        /// <summary>
        /// Stereo for an output jack; no speaker setup for an input jack.
        /// </summary>
        public CxSpeakerConfigType RecommendedConfig
        {
            get { return _isRender ? CxSpeakerConfigType.Stereo : CxSpeakerConfigType.CX_SPEAKER_CFG_UNDEFINED; }
        }

        /// <summary>
        /// Where the jack sits.
        /// </summary>
        public CxIOJackLocation JackLocation
        {
            get { return _jackLocation; }
        }

        /// <summary>
        /// Whether the jack is plugged in; each jack starts plugged in.
        /// </summary>
        public CxJackPluginStatus JackStatus
        {
            get { return _jackStatus; }
            internal set { _jackStatus = value; }
        }

        /// <summary>
        /// Whether the type is in the jack's list of supported types.
        /// </summary>
        public bool get_IsDeviceTypeSupported(CxIOJackType jackType)
        {
            return Array.IndexOf(_supportedJackTypes, jackType) >= 0;
        }

        /// <summary>
        /// Tasks the jack as a microphone or as headphones.
        /// </summary>
        public void SetJackRetask(bool isMicrophone)
        {
            _jackType = isMicrophone ? CxIOJackType.CX_DEVICETYPE_MICROPHONE : CxIOJackType.CX_DEVICETYPE_HEADPHONES;
        }
    }

    /// <summary>
    /// A simulated render endpoint (no boost).
    /// </summary>
    internal sealed class CxHDAudioRenderDeviceClass : CxHDAudioEndPointClass, CxHDAudioRenderDevice
    {
        private readonly CxRenderDeviceType _renderDeviceType;

        internal CxHDAudioRenderDeviceClass(CxHDAudioFactoryClass factory, int portId, string shortName, CxRenderDeviceType renderDeviceType,
            CxIOJackType jackType, CxIOJackLocation jackLocation, CxIOJackColors jackColor, CxIOJackType[] supportedJackTypes, double volume)
            : base(factory, true, portId, shortName, jackType, jackLocation, jackColor, supportedJackTypes, volume, 0.0, 0.0, 0.0)
        {
            _renderDeviceType = renderDeviceType;
        }

        /// <summary>
        /// What kind of output it is.
        /// </summary>
        public CxRenderDeviceType RenderDeviceType
        {
            get { return _renderDeviceType; }
        }
    }

    /// <summary>
    /// A simulated capture endpoint (boost 0..30 dB in steps of 10).
    /// </summary>
    internal sealed class CxHDAudioCaptureDeviceClass : CxHDAudioEndPointClass, CxHDAudioCaptureDevice
    {
        private readonly CxCaptureDeviceType _captureDeviceType;

        internal CxHDAudioCaptureDeviceClass(CxHDAudioFactoryClass factory, int portId, string shortName, CxCaptureDeviceType captureDeviceType,
            CxIOJackType jackType, CxIOJackLocation jackLocation, CxIOJackColors jackColor, CxIOJackType[] supportedJackTypes, double volume,
            double boost)
            : base(factory, false, portId, shortName, jackType, jackLocation, jackColor, supportedJackTypes, volume, boost, 30.0, 10.0)
        {
            _captureDeviceType = captureDeviceType;
        }

        /// <summary>
        /// What kind of input it is.
        /// </summary>
        public CxCaptureDeviceType CaptureDeviceType
        {
            get { return _captureDeviceType; }
        }
    }

    /// <summary>
    /// One supported PCM format.
    /// </summary>
    internal sealed class CxHDAudioPCMFormatClass : ICxHDAudioPCMFormat
    {
        private readonly CxBitsPerSample _bitsPerSample;
        private readonly CxSamplesPerSecond _samplesPerSecond;

        internal CxHDAudioPCMFormatClass(CxBitsPerSample bitsPerSample, CxSamplesPerSecond samplesPerSecond)
        {
            _bitsPerSample = bitsPerSample;
            _samplesPerSecond = samplesPerSecond;
        }

        /// <summary>
        /// Sample size.
        /// </summary>
        public CxBitsPerSample bitsPerSample
        {
            get { return _bitsPerSample; }
        }

        /// <summary>
        /// Sample rate.
        /// </summary>
        public CxSamplesPerSecond samplesPerSecond
        {
            get { return _samplesPerSecond; }
        }
    }

    /// <summary>
    /// One channel with its own volume.
    /// </summary>
    internal sealed class CxHDAudioChannelClass : CxHDAudioChannel
    {
        private readonly string _friendlyName;
        private readonly ICxHDVolumeControl _volumeControl;

        internal CxHDAudioChannelClass(string friendlyName, ICxHDVolumeControl volumeControl)
        {
            _friendlyName = friendlyName;
            _volumeControl = volumeControl;
        }

        /// <summary>
        /// The channel name.
        /// </summary>
        public string FriendlyName
        {
            get { return _friendlyName; }
        }

        /// <summary>
        /// The channel volume.
        /// </summary>
        public ICxHDVolumeControl VolumeControl
        {
            get { return _volumeControl; }
        }
    }
}
