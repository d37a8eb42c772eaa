/*
 * Binds the microphone page's controls to the microphone objects of a WavesSharedClient's
 * WavesClient, and supplies the tab's image style and header through ITabSettings. Connect stores
 * the shared client and, only when both IsWavesInstalled and IsMaxxVoiceProInstalled are true,
 * assigns each control's DataContext and hooks a property-changing handler on
 * MicrophoneEffectsEnable. The click handlers forward to the matching client objects, with the two
 * beam radio buttons each passing a fixed eMaxxBeamMode value. All of these handlers need Connect
 * to have stored a shared client.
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
    /// Interaction logic for WavesMicrophonePage.xaml
    /// </summary>
    public partial class WavesMicrophonePage : Handler, ITabSettings
    {
        private WavesSharedClient _WavesSharedClient = null;

        public WavesMicrophonePage(): base("Waves Microphone MaxxVoice Pro Handler")
        {
            InitializeComponent();
        }

        ///////////////////////////////////////////////////////////////////////////////////////////////////
        public override bool Connect(object objectToConnect)
        {
            try
            {
                base.Connect(objectToConnect);
                // The shared client is kept even when the install checks below fail, so HeaderName
                // can still return its text.
                _WavesSharedClient = objectToConnect as WavesSharedClient;
                if (_WavesSharedClient == null)
                    return false;

                // If either install check is false, no control gets a data context, and Connect
                // still returns true.
                if (WavesClient.IsWavesInstalled() && WavesClient.IsMaxxVoiceProInstalled())
                {
                    _DescriptionTextBlock.DataContext = _WavesSharedClient.WavesClient;

                    _EffectsEnable.DataContext = _WavesSharedClient.WavesClient.MicrophoneEffectsEnable;
                    // The handler is attached only when MicrophoneEffectsEnable implements
                    // INotifyPropertyChangingEx; otherwise the enable control never shows the
                    // message.
                    INotifyPropertyChangingEx notifier = _WavesSharedClient.WavesClient.MicrophoneEffectsEnable as INotifyPropertyChangingEx;
                    if (notifier != null)
                        notifier.OnPropertyChanging += EnableButton_OnPropertyChanging;

                    _PresetsDroplist.DataContext = _WavesSharedClient.WavesClient.MicrophoneProfileSelector;
                    _MicrophoneDeletePresetButton.DataContext = _WavesSharedClient.WavesClient.MicrophoneDeletePreset;

                    _MaxxNROn.DataContext = _WavesSharedClient.WavesClient.MicrophoneNoiseReductionOn;

                    _MaxxBeamOn.DataContext = _WavesSharedClient.WavesClient.MicrophoneMaxxBeamOn;
                    // Each beam radio button is bound to its own client object, and the mode each
                    // one selects is fixed in its click handler below.
                    _MaxxBeamRadioSingleSpeaker.DataContext = _WavesSharedClient.WavesClient.MicrophoneMaxxBeamSingleSpeaker;
                    _MaxxBeamRadioConference.DataContext = _WavesSharedClient.WavesClient.MicrophoneMaxxBeamConference;

                    _MaxxECOn.DataContext = _WavesSharedClient.WavesClient.MicrophoneEchoCancellationOn;

                    _DeEsserOn.DataContext = _WavesSharedClient.WavesClient.MicrophoneDeEsserOn;

                    _MicrophoneSaveSettingsButton.DataContext = _WavesSharedClient.WavesClient.MicrophoneSaveSettings;
                }
            }
            catch (Exception ex)
            {
                // On an exception, the bindings made before it remain in place, the error is
                // logged, and true is returned.
                SmartAudioLog.Log("WavesMicrophonePage::Connect()", Severity.Error, "Initialization failed ", ex);
            }

            return true;
        }

        private bool EnableButton_OnPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            // The message is shown and false is returned on every call, regardless of sender or
            // property name.
            SAMessageBox.Show(_WavesSharedClient.ClientManager.MainWindow, "MaxxAudio Pro supports stereo only");
            return false;
        }

        private void MicrophoneMaxxBeamSingleSpeakerRadioButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // BF_SINGLE_SPEAKER goes to the single-speaker object and BF_CONFERENCE to the
            // conference object; the choice comes from which handler runs, not from the sender.
            _WavesSharedClient.WavesClient.MicrophoneMaxxBeamSingleSpeaker.OnButtonClicked(MaxxAudioWrapperLib.eMaxxBeamMode.BF_SINGLE_SPEAKER);
        }

        private void MicrophoneMaxxBeamConferenceRadioButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _WavesSharedClient.WavesClient.MicrophoneMaxxBeamConference.OnButtonClicked(MaxxAudioWrapperLib.eMaxxBeamMode.BF_CONFERENCE);
        }

        private void MicrophoneDeletePresetButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _WavesSharedClient.WavesClient.MicrophoneDeletePreset.OnButtonClicked();
        }

        private void MicrophoneSaveSettingsButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _WavesSharedClient.WavesClient.MicrophoneSaveSettings.OnButtonClicked();
        }

        #region ITabSettings Members

        public System.Windows.Style TabImageStyle
        {
            // FindResource looks the key up through this page's resources and its ancestors and
            // throws if the key is absent; the as cast yields null when the resource found is not
            // a Style.
            get { return this.FindResource("WavesMaxxVoiceProLogoType") as System.Windows.Style; }
        }

        /// <summary>
        /// The tab's header: the shared client's text for the microphone page.
        /// </summary>
        public string HeaderName
        {
            // Before Connect has stored a shared client, or after Connect received some other
            // object, the header is an empty string.
            get { return _WavesSharedClient == null ? "" : _WavesSharedClient.HeaderText; }
        }

        #endregion

    }
}
