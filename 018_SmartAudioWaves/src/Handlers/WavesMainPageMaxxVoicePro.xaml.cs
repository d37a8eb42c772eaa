using System;
using System.Windows.Controls;
using SmartAudio.Core;
using System.Windows.Controls.Primitives;
using SmartAudio.Waves.Client;
using System.Windows;

namespace SmartAudio.Waves.Handlers
{
    /// <summary>
    /// This provides the code behind the MaxxVoice Pro main page. This page is used to
    /// enable speaker and microphone enhancement, select their presets, and play a sample
    /// </summary>
    /// <example>
    /// \code
    /// WavesMainPageMaxxVoicePro wMaxxVoiceProContent = new WavesMainPageMaxxVoicePro();
    /// \endcode
    /// </example>
    public partial class WavesMainPageMaxxVoicePro : Handler
    {
        private WavesSharedClient _WavesSharedClient;

        /// <summary>
        /// Default Constructor
        /// Sets up the individual controls
        /// </summary>
        public WavesMainPageMaxxVoicePro() :
            base("Waves Main Page MaxxVoice Pro Handler")
        {
            InitializeComponent();
            // The play-sample click is wired here rather than bound, and goes to the shared client
            // set in Connect.
            _SpeakerPlaySampleButton.Click += PlaySampleButton_Click;
        }

        /// <summary>
        /// Associates an object with this page
        /// </summary>
        /// <param name="objectToConnect">The object to connect with this page. Must be
        /// of type WavesSharedClient</param>
        /// <returns>FALSE if the object is not a WavesSharedClient or MaxxVoice Pro is not installed</returns>
        public override bool Connect(object objectToConnect)
        {
            // Stays true when an exception is caught below, so a failure partway through Connect
            // is only logged and still returns TRUE.
            bool returnValue = true;

            try
            {
                base.Connect(objectToConnect);
                // When the object is not a WavesSharedClient, this returns FALSE after
                // base.Connect has already run.
                _WavesSharedClient = objectToConnect as WavesSharedClient;
                if (_WavesSharedClient == null)
                {
                    return false;
                }
                // Data contexts are set only when both Waves and MaxxVoice Pro are installed;
                // otherwise the controls are left unbound and FALSE is returned.
                if (WavesClient.IsWavesInstalled() && WavesClient.IsMaxxVoiceProInstalled())
                {
                    //Speaker DataContext
                    _DescriptionTextBlock.DataContext = _WavesSharedClient.WavesClient;
                    _SpeakerEnhancementTitle.DataContext = _WavesSharedClient.WavesClient;
                    _SpeakerEffectsEnable.DataContext = _WavesSharedClient.WavesClient.EffectsEnable;
                    _SpeakerPresetsLabel.DataContext = _WavesSharedClient.WavesClient;
                    _SpeakerPresetsDroplist.DataContext = _WavesSharedClient.WavesClient.ProfileSelector;
                    _SpeakerPlaySampleButton.DataContext = _WavesSharedClient.WavesClient.WavesPlaySample;

                    //Microphone DataContext
                    _MicrophoneEnhancementTitle.DataContext = _WavesSharedClient.WavesClient;
                    _MicrophoneEffectsEnable.DataContext = _WavesSharedClient.WavesClient.MicrophoneEffectsEnable;
                    _MicrophonePresetsLabel.DataContext = _WavesSharedClient.WavesClient;
                    _MicrophonePresetsDroplist.DataContext = _WavesSharedClient.WavesClient.MicrophoneProfileSelector;
                }
                else
                    returnValue = false;
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("WavesMainPageMaxxVoicePro::Connect()", Severity.Error, "Initialization failed", exception);
            }
            return returnValue;
        }
		
        /// <summary>
        /// Relies on Connect having set _WavesSharedClient; if Connect was never called or failed,
        /// this dereferences null.
        /// </summary>
        private void PlaySampleButton_Click(object sender, RoutedEventArgs e)
        {
            _WavesSharedClient.WavesClient.WavesPlaySample.OnButtonClicked();
        }
    }
}
