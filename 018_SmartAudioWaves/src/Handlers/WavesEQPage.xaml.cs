/*
 * Binds the equalizer page's controls to the objects of a WavesSharedClient's WavesClient. Connect
 * sets each control's DataContext to its matching client object, including the ten band-gain
 * controls, and hooks a property-changing handler on EQEnable. The delete and save buttons are
 * wired in the constructor and forward clicks to the EQDeletePreset and EQSaveSettings objects.
 * Those handlers therefore depend on Connect having stored a shared client first.
 */
using System;
using System.Windows.Controls;

using SmartAudio.Core;

using SmartAudio.Core.Client;
using SmartAudio.Core.Handlers;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.Shared;

using SmartAudio.Waves;
using SmartAudio.Waves.Client;

namespace SmartAudio.Waves.Handlers
{
    /// <summary>
    /// Interaction logic for WavesEQPage.xaml
    /// </summary>
    public partial class WavesEQPage : Handler
    {
        private WavesSharedClient _WavesSharedClient = null;

        public WavesEQPage(): base("Waves EQ Page Handler")
        {
            InitializeComponent();
            // These handlers read _WavesSharedClient, which stays null until Connect receives a
            // WavesSharedClient.
            _EQDeletePresetButton.Click += EQDeletePresetButton_Click;
            _EQSaveSettingsButton.Click += EQSaveSettingsButton_Click;
        }

        ///////////////////////////////////////////////////////////////////////////////////////////////////
        public override bool Connect(object objectToConnect)
        {
            try
            {
                base.Connect(objectToConnect);
                // Anything that is not a WavesSharedClient makes Connect return false, after the
                // base Connect has already run.
                _WavesSharedClient = objectToConnect as WavesSharedClient;
                if (_WavesSharedClient == null)
                    return false;

                // When IsWavesInstalled is false, none of these controls gets a data context, yet
                // Connect still returns true.
                if (WavesClient.IsWavesInstalled())
                {
                    _DescriptionTextBlock.DataContext = _WavesSharedClient.WavesClient;

                    _EQEnable.DataContext = _WavesSharedClient.WavesClient.EQEnable;
                    // The handler is attached only when EQEnable implements
                    // INotifyPropertyChangingEx; otherwise the enable control never shows the
                    // message.
                    INotifyPropertyChangingEx notifier = _WavesSharedClient.WavesClient.EQEnable as INotifyPropertyChangingEx;
                    if (notifier != null)
                        notifier.OnPropertyChanging += EnableButton_OnPropertyChanging;

                    _PresetsDroplist.DataContext = _WavesSharedClient.WavesClient.EQProfileSelector;
                    _EQDeletePresetButton.DataContext = _WavesSharedClient.WavesClient.EQDeletePreset;
                    // _BandGain1 through _BandGain10 map one-to-one, in order, to EQBandLevel_1
                    // through EQBandLevel_10.
                    _BandGain1.DataContext = _WavesSharedClient.WavesClient.EQBandLevel_1;
                    _BandGain2.DataContext = _WavesSharedClient.WavesClient.EQBandLevel_2;
                    _BandGain3.DataContext = _WavesSharedClient.WavesClient.EQBandLevel_3;
                    _BandGain4.DataContext = _WavesSharedClient.WavesClient.EQBandLevel_4;
                    _BandGain5.DataContext = _WavesSharedClient.WavesClient.EQBandLevel_5;
                    _BandGain6.DataContext = _WavesSharedClient.WavesClient.EQBandLevel_6;
                    _BandGain7.DataContext = _WavesSharedClient.WavesClient.EQBandLevel_7;
                    _BandGain8.DataContext = _WavesSharedClient.WavesClient.EQBandLevel_8;
                    _BandGain9.DataContext = _WavesSharedClient.WavesClient.EQBandLevel_9;
                    _BandGain10.DataContext = _WavesSharedClient.WavesClient.EQBandLevel_10;
                    _EQSaveSettingsButton.DataContext = _WavesSharedClient.WavesClient.EQSaveSettings;
                }
            }
            catch (Exception ex)
            {
                // An exception part way through leaves the controls bound so far in place; the
                // error is logged and Connect still reports true.
                SmartAudioLog.Log("WavesEQPage::Connect()", Severity.Error, "Initialization failed ", ex);
            }

            return true;
        }

        private bool EnableButton_OnPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            // The message is shown and false is returned on every call, whatever sender or
            // property raised it.
            SAMessageBox.Show(_WavesSharedClient.ClientManager.MainWindow, "MaxxAudio supports stereo only and doesn't support 192KHz sample rate.");
            return false;
        }

        private void EQDeletePresetButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _WavesSharedClient.WavesClient.EQDeletePreset.OnButtonClicked();
        }


        private void EQSaveSettingsButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _WavesSharedClient.WavesClient.EQSaveSettings.OnButtonClicked();
        }
    }
}
