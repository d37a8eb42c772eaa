/*
 * Window for adjusting microphone boost on a capture endpoint. The constructor wraps the given
 * endpoint in a CaptureEndpoint, binds the volume slider to it and shows the current boost as
 * text. Each slider move rewrites that text. CaptureEndpoint creates its MicrophoneBoost settings
 * on first access and reuses them afterwards.
 */
using System.Windows;
using System.Windows.Controls;
using CxHDAudioAPILib;
using SmartAudio.Core.Client;

namespace SmartAudio.ZALMETOR.Client.MixerPage
{
    public partial class BoostInput : Window
    {
        #region Fields

        public CaptureEndpoint _audioEndPointItem;
        #endregion

        public BoostInput(AudioEndPointClient endpoint)
        {
            this.InitializeComponent();
            _audioEndPointItem = new CaptureEndpoint(endpoint) { AlternateColor = 2 };
            _volumeSlider.DataContext = _audioEndPointItem;

            // Formats with one decimal and a leading plus, so a boost of 6 becomes "+6.0 dB".
            // Reading MicrophoneBoost here triggers its first creation.
            _boostLevelText.Text = string.Format("+{0} dB", _audioEndPointItem.MicrophoneBoost.Boost.ToString("0.0"));
        }

        #region Properties

        public CxHDMasterVolumeControl MicrophoneVolumeControl
        {
            get
            {
                // The as cast yields null when the endpoint's master volume is not a
                // CxHDMasterVolumeControl.
                return _audioEndPointItem.EndPoint.MasterVolume as CxHDMasterVolumeControl;
            }
        }
        #endregion]

        #region Methods

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Shows the slider position rather than the stored boost, in the same one-decimal
            // format.
            _boostLevelText.Text = string.Format("+{0} dB", _volumeSlider.Value.ToString("0.0"));
        }

        #region Close Handlers
        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion
        #endregion
    }


    public class CaptureEndpoint : AudioEndPointClient
    {
        #region Fields

        public AudioEndPointClient _parent;

        SmartAudio.Core.Audio.Endpoints.MicrophoneBoost _microhoneLevelSettings;
        #endregion

        public CaptureEndpoint(AudioEndPointClient parent)
            : base(parent.EndPoint, parent.AudioFactory, false)
        {
            _parent = parent;
        }

        #region Properties

        public int AlternateColor { get; set; }

        public SmartAudio.Core.Audio.Endpoints.MicrophoneBoost MicrophoneBoost
        {
            get
            {
                // Created and initialized once with the parent's _usbMicSupport value, and later
                // reads return the cached instance.
                if (_microhoneLevelSettings == null)
                {
                    _microhoneLevelSettings = new SmartAudio.Core.Audio.Endpoints.MicrophoneBoost(_parent, EndPoint, AudioFactory, _parent._usbMicSupport);
                    _microhoneLevelSettings.Initialize();
                }

                return _microhoneLevelSettings;
            }
        } 
        #endregion
    }
}
