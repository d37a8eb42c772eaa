using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core.Client;
using CxHDAudioAPILib;
using SmartAudio.Core;
using System.Windows.Interop;
using System.Windows.Media.Animation;

namespace SmartAudio.HP.Client.MixerPage
{
    /// <summary>
    /// Interaction logic for BoostInput.xaml
    /// </summary>
    public partial class BoostInput : Window
    {

        // Item containing all the details about an endpoint.  This class is not 
        // guaranteed to have all attributes set.  Query appropriately.
        public CaptureEndpoint _audioEndPointItem;

        public CxHDMasterVolumeControl MicrophoneVolumeControl
        {
            // Null when the endpoint's master volume is not a CxHDMasterVolumeControl.
            get { return _audioEndPointItem.EndPoint.MasterVolume as CxHDMasterVolumeControl; }
        }

        public BoostInput(AudioEndPointClient endpoint)
        {
            InitializeComponent();

            //This change will make the color different than wave sessions
            _audioEndPointItem = new CaptureEndpoint(endpoint);
            // The value 2 selects an alternate color so this slider stands apart from the wave
            // session sliders.
            _audioEndPointItem.AlternateColor = 2;

            _volumeSlider.DataContext = _audioEndPointItem;

            // The initial text comes from the endpoint's boost value. After that, the text follows
            // the slider, which may differ in value. The "+" prefix assumes a value of zero or
            // more.
            _boostLevelText.Text = "+" + _audioEndPointItem.MicrophoneBoost.Boost.ToString("0.0") + " dB";
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            _boostLevelText.Text = "+" + _volumeSlider.Value.ToString("0.0") + " dB";
        }

        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
