/*
 * Binds the controls of a WPF handler page to a SRSPremiumVoiceProClient. Connect runs the base
 * connection first and then casts the given object; if it is not that client type, Connect returns
 * false without binding anything. Otherwise each label gets the client itself as DataContext,
 * while each value control gets the matching feature object, such as the effects switch, the voice
 * mode selector or a range object like SRSSpaceVoice. Errors raised while binding are logged, and
 * Connect then still returns true.
 */
using SmartAudio.Core;
using SmartAudio.SRS.Client;

namespace SmartAudio.SRS.Handlers
{
    /// <summary>
    /// Interaction logic for SRSPremiumVoicePro.xaml
    /// </summary>
    public partial class SRSPremiumVoicePro : Handler
    {
        /// <summary>
        /// Set by Connect; null before that, or when the object passed in was of another type.
        /// </summary>
        private SRSPremiumVoiceProClient _srsPremiumVoiceProClient;

        // Constructor
        public SRSPremiumVoicePro()
            : base("SRS Premium Voice Pro")
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hooks up the controls in the XAML file to our client objects.
        /// </summary>
        /// <param name="objectToConnect"></param>
        /// <returns></returns>
        public override bool Connect(object objectToConnect)
        {
            try
            {
                // base.Connect runs before the type check, so it also runs for objects this page
                // rejects.
                base.Connect(objectToConnect);

                this._srsPremiumVoiceProClient = objectToConnect as SRSPremiumVoiceProClient;
                if (this._srsPremiumVoiceProClient == null)
                {
                    return false;
                }

                // The effects switch and the mode selector come from the shared SRSClient rather
                // than from the voice client's own feature properties.
                this._SRSEffectsFlag.DataContext = this._srsPremiumVoiceProClient.SRSClient.SRSEffectsEnable;

                // Each label binds to the client object itself, while the control beside it binds
                // to the feature object it shows.
                this._modeLabel.DataContext = this._srsPremiumVoiceProClient;
                this._modeStatus.DataContext = this._srsPremiumVoiceProClient.SRSClient.VoiceModeSelector;

                this._spaceLabel.DataContext = this._srsPremiumVoiceProClient;
                this._srsSpace.DataContext = _srsPremiumVoiceProClient.SRSSpaceVoice;

                this._definitionLabel.DataContext = this._srsPremiumVoiceProClient;
                this._srsDefinition.DataContext = _srsPremiumVoiceProClient.SRSDefinitionVoice;

                this._truBassLabel.DataContext = this._srsPremiumVoiceProClient;
                this._srsTruBassVoice.DataContext = this._srsPremiumVoiceProClient.SRSTruBassVoice;

                this._speakerSizeLabel.DataContext = this._srsPremiumVoiceProClient;
                this._speakerSize.DataContext = this._srsPremiumVoiceProClient.SRSTruBassSpeakerSizeVoice;

                this._ambientNoiseMonitorLabel.DataContext = this._srsPremiumVoiceProClient;
                this._ambientNoiseMonitor.DataContext = this._srsPremiumVoiceProClient.SRSAmbientNoiseMonitoring;

                this._ambientNoiseSensitivityLabel.DataContext = this._srsPremiumVoiceProClient;
                this._ambientNoiseSensitivity.DataContext = this._srsPremiumVoiceProClient.SRSAmbientNoiseSensitivity;

                this._clarityLabel.DataContext = this._srsPremiumVoiceProClient;
                this._srsClarity.DataContext = this._srsPremiumVoiceProClient.SRSDialogClarityVoice;
            }
            catch (System.Exception ex)
            {
                SmartAudioLog.Log("SRSPremiumVoicePro::Connect()", Severity.CRITICAL_ERROR, "Initialization failed ", ex);
            }
            // Reached both on success and after a logged exception, so true does not mean every
            // control was bound.
            return true;
        }
    }
}
