using System;
using CxHDAudioAPILib;
using SmartAudio.Core.Client;

namespace SmartAudio.Core.Audio.Endpoints
{
    /// <summary>
    /// The boost (input gain, in dB) of one capture endpoint, read from and written to the
    /// endpoint's master volume control.
    /// </summary>
    public class MicrophoneBoost : AudioEndPointClient
    {
        private AudioEndPointClient _parent;
        private bool _usbMicSupport;
        private bool _isBoostSupported;
        private double _minBoost;
        private double _maxBoost;
        private double _stepBoost;

        /// <summary>
        /// Boost stays unsupported, and reads 0, until Initialize has run.
        /// </summary>
        public MicrophoneBoost(AudioEndPointClient parent, CxHDAudioEndPoint endPoint, CxHDAudioFactory audioFactory, bool usbMicSupport)
            : base("Microphone Boost Client", endPoint, audioFactory)
        {
            IsRootItem = false;
            _parent = parent;
            _usbMicSupport = usbMicSupport;
        }

        /// <summary>
        /// Reads the boost range. Boost is supported when the range is not empty, and on a USB
        /// microphone only when USB boost is allowed. Returns false, after logging, when the
        /// endpoint has no master volume control or reading it fails.
        /// </summary>
        public override bool Initialize()
        {
            _isBoostSupported = false;

            try
            {
                if (MasterVolumeControl == null)
                {
                    SmartAudioLog.Log("MicrophoneBoost::Initialize()", Severity.WARNING, "No master volume control on " + DisplayName);
                    return false;
                }

                MasterVolumeControl.BoostRange(out _minBoost, out _maxBoost, out _stepBoost);

                bool isUsbMicrophone = (_parent != null)
                    && (_parent.CaptureDeviceType == CxCaptureDeviceType.CxCaptureDeviceType_USB);
                _isBoostSupported = (_maxBoost > _minBoost) && (!isUsbMicrophone || _usbMicSupport);
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("MicrophoneBoost::Initialize()", Severity.FATALERROR, "Failed to read the boost range", ex);
                return false;
            }

            return base.Initialize();
        }

        /// <summary>
        /// Whether the boost is on, that is above the bottom of its range. Switching it on sets the
        /// full boost, switching it off the bottom of the range.
        /// </summary>
        public bool IsFeatureON
        {
            get { return Boost > _minBoost; }
            set
            {
                Boost = value ? _maxBoost : _minBoost;
                FirePropertyChanged("IsFeatureON");
            }
        }

        /// <summary>
        /// The endpoint's boost in dB; 0 when boost is not supported. A set is sent to the device,
        /// which keeps it within its range, and is then announced.
        /// </summary>
        public double Boost
        {
            get
            {
                try
                {
                    if (_isBoostSupported)
                    {
                        return MasterVolumeControl.Boost;
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("MicrophoneBoost::Boost:get", Severity.FATALERROR, "Error while getting boost value", ex);
                }
                return 0.0;
            }
            set
            {
                try
                {
                    if (!_isBoostSupported)
                    {
                        SmartAudioLog.Log("MicrophoneBoost::Boost:set", Severity.WARNING, "No boost supported by " + DisplayName);
                        return;
                    }

                    MasterVolumeControl.Boost = value;
                    FirePropertyChanged("Boost");
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("MicrophoneBoost::Boost:set", Severity.FATALERROR, "Error while setting boost value", ex);
                }
            }
        }
    }
}
