/*
 * Shows the output channel slider bound to the mixer page's OutputSettings and swaps an
 * information panel style to match the selected channel count. OnInitializeHandler, reached
 * through Connect, binds the slider, disables it on Windows XP and sets the initial panel. Slider
 * changes and Refresh both go through RefreshInformation, which reads the client's CurrentValue
 * rather than the slider itself.
 */
using System;
using System.Windows;

using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;

namespace SmartAudio.Talledex.Client.MainPage
{
    /// <summary>
    /// Interaction logic for OutputModeSettingsHandler.xaml
    /// </summary>
    public partial class OutputModeSettingsHandler : SmartAudio.Core.Handler
    {
        private MainPageClient _mainPage;
        private double _currentConfig;

        public OutputModeSettingsHandler() : base("Input Settings Handler")
        {
            try
            {
                this.InitializeComponent();
            }
            catch (Exception e)
            {
                SmartAudioLog.Log(e);
            }
        }

        /// <summary>
        /// Returns false only when the client is not a MainPageClient; exceptions are logged and
        /// the method still returns true.
        /// </summary>
        public bool OnInitializeHandler(object sender, AudioClient audioClient)
        {
            try
            {
                _mainPage = audioClient as MainPageClient;

                if (_mainPage == null)
                {
                    return false;
                }

                _currentConfig = _mainPage.MixerPage.OutputSettings.CurrentValue;

                // On Windows XP the slider is shown dimmed and cannot be changed.
                if (_mainPage.AudioFeatureFactory.AudioFactory.HostOperatingSystem == CxHostOperatingSystemType.H_OS_WINDOWS_XP)
                {
                    _outputSettings.IsEnabled = false;
                    _outputSettings.Opacity = 0.5;
                }

                _outputSettings.ValueChanged += _outputSettings_ValueChanged;
                _outputSettings.DataContext = _mainPage.MixerPage.OutputSettings;
                _outputSettings.Style = FindResource("OutputSettings") as Style;

                RefreshInformation();
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("Failed to initialize handler", e);
            }

            return true;
        }

        /// <summary>
        /// Raising CurrentValue makes the bound slider re-read the client value before the panel is
        /// updated.
        /// </summary>
        private void OnRefreshSpeakerConfig()
        {
            _mainPage.MixerPage.OutputSettings.FirePropertyChanged("CurrentValue");
            RefreshInformation();
        }

        private void _outputSettings_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            RefreshInformation();
        }

        /// <summary>
        /// CurrentValue is truncated to int, so 5.9 becomes 5 and falls to the default. A value of
        /// 2, or any unlisted count, uses the two-channel panel; 4 and 6 share the six-channel
        /// panel, and 8 uses the eight-channel panel.
        /// </summary>
        private void RefreshInformation()
        {
            int channels = (int)_mainPage.MixerPage.OutputSettings.CurrentValue;

            switch (channels)
            {
                case 2:
                    _information.Style = FindResource("TwoChannelInfo") as Style;
                    break;
                case 4:
                case 6:
                    _information.Style = FindResource("SixChannelInfo") as Style;
                    break;
                case 8:
                    _information.Style = FindResource("EightChannelInfo") as Style;
                    break;
                default:
                    _information.Style = FindResource("TwoChannelInfo") as Style;
                    break;
            }
        }

        public override bool Connect(object objectToConnect)
        {
            base.Connect(objectToConnect);

            return OnInitializeHandler(this, AudioClient);
        }

        public override void Refresh()
        {
            OnRefreshSpeakerConfig();
        }
    }
}
