/*
 * Builds and holds the set of SRS Premium Voice Pro controls, and each of them is handed the same
 * SRSClient. The audio factory and that shared client go to every control. The speaker size
 * control gets the whole client manager instead of the factory. The ambient noise monitoring
 * control is built first and then passed to the sensitivity and dialog clarity controls, which
 * depend on it. The class also exposes the localized label strings for binding, and on a language
 * change it re-announces them so bound text updates.
 */
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using SmartAudio.Localization.Properties;

namespace SmartAudio.SRS.Client
{
    //---------------------------------------------------------------------
    //    A client that serves as the root object of the SRS Premium Voice 
    //    Pro feature.
    //---------------------------------------------------------------------
    public class SRSPremiumVoiceProClient : AudioClient
    {
        SRSClient _SRSClient = null;
        SRSSpaceVoice _SRSSpaceVoice = null;
        SRSDefinitionVoice _SRSDefinitionVoice = null;
        SRSTruBassVoice _SRSTruBassVoice = null;
        SRSTruBassSpeakerSizeVoice _SRSTruBassSpeakerSizeVoice = null;
        /// <summary>
        /// This one instance is shared: the sensitivity and dialog clarity controls receive it, so
        /// it must exist before they are built.
        /// </summary>
        SRSAmbientNoiseMonitoring _ambientNoiseMonitoring = null;
        SRSDialogClarityVoice _SRSDialogClarityVoice = null;
        SRSAmbientNoiseSensitivity _ambientNoiseSensitivity = null;

        //-----------------------------------------------------------------
        public SRSPremiumVoiceProClient(IClientManager clientManager, SRSClient SRSClient) : base("SRS Premium Voice Pro", clientManager.AudioFactory)
        {
            // Marks this client as a child item, not a root item of the client tree.
            IsRootItem = false;
            _SRSClient = SRSClient;

            _SRSSpaceVoice = new SRSSpaceVoice(clientManager.AudioFactory, _SRSClient);
            _SRSDefinitionVoice = new SRSDefinitionVoice(clientManager.AudioFactory, _SRSClient);
            _SRSTruBassVoice = new SRSTruBassVoice(clientManager.AudioFactory, _SRSClient);
            // Unlike its siblings, this control takes the client manager itself.
            _SRSTruBassSpeakerSizeVoice = new SRSTruBassSpeakerSizeVoice(clientManager, _SRSClient);
            _ambientNoiseMonitoring = new SRSAmbientNoiseMonitoring(clientManager.AudioFactory, _SRSClient);
            // Must come after the monitoring control is created, because a null would otherwise be
            // passed in.
            _ambientNoiseSensitivity = new SRSAmbientNoiseSensitivity(clientManager.AudioFactory, _SRSClient, _ambientNoiseMonitoring);
            _SRSDialogClarityVoice = new SRSDialogClarityVoice(clientManager.AudioFactory, _SRSClient, _ambientNoiseMonitoring);
        }

        //-----------------------------------------------------------------
        ~SRSPremiumVoiceProClient() 
        { 

        }

        #region Interface AudioClient Members
        //-----------------------------------------------------------------
        public override bool OnLanguageChanged(object reserved)
        {
            // Each name matches a label property below; raising them makes bindings re-read the
            // strings in the new language.
            FirePropertyChanged("ModeLabel");
            FirePropertyChanged("SpaceLabel");
            FirePropertyChanged("DefinitionLabel");
            FirePropertyChanged("TruBassLabel");
            FirePropertyChanged("SpeakerSizeLabel");
            FirePropertyChanged("AmbientNoiseMonitoringLabel");
            FirePropertyChanged("AmbientNoiseSensitivityLabel");
            FirePropertyChanged("DialogClarityLabel");
            // HeaderText comes from the shared Resources table, not from SRSLocalizableStrings,
            // but it is re-announced the same way.
            FirePropertyChanged("HeaderText");
            // Notifications go out first, then the base handling runs, and its result is returned.
            return base.OnLanguageChanged(reserved);
        }

        //-------------------------------------------------
        public string ModeLabel
        {
            // Every label getter reads the string anew on each call, so no cached value needs
            // updating when the language changes.
            get { return SRSLocalizableStrings.NamedStrings.ModeLabel; }
        }

        //-------------------------------------------------
        public string SpaceLabel
        {
            get { return SRSLocalizableStrings.NamedStrings.SpaceLabel; }
        }

        //-------------------------------------------------
        public string DefinitionLabel
        {
            get { return SRSLocalizableStrings.NamedStrings.DefinitionLabel; }
        }

        //-------------------------------------------------
        public string TruBassLabel
        {
            get { return SRSLocalizableStrings.NamedStrings.TruBassLabel; }
        }

        //-------------------------------------------------
        public string SpeakerSizeLabel
        {
            get { return SRSLocalizableStrings.NamedStrings.SpeakerSizeLabel; }
        }

        //-------------------------------------------------
        public string AmbientNoiseMonitoringLabel
        {
            get { return SRSLocalizableStrings.NamedStrings.AmbientNoiseMonitoringLabel; }
        }

        //-------------------------------------------------
        public string AmbientNoiseSensitivityLabel
        {
            get { return SRSLocalizableStrings.NamedStrings.AmbientNoiseSensitivityLabel; }
        }

        //-------------------------------------------------
        public string DialogClarityLabel
        {
            get { return SRSLocalizableStrings.NamedStrings.DialogClarityLabel; }
        }

        //-----------------------------------------------------------------
        public override string HeaderText
        {
            // Overrides the base header with the shared SRS button text.
            get { return Resources.SA_BTNSRS; }
        }
        #endregion

        #region Interface IAudioClient Members
        //-----------------------------------------------------------------
        public SRSClient SRSClient
        {
            // The same client instance that was passed to the constructor and shared with every
            // child control.
            get { return _SRSClient; }
        }

        //-----------------------------------------------------------------
        public SRSSpaceVoice SRSSpaceVoice
        {
            get { return _SRSSpaceVoice; }
        }

        //-----------------------------------------------------------------
        public SRSDefinitionVoice SRSDefinitionVoice
        {
            get { return _SRSDefinitionVoice; }
        }

        //-----------------------------------------------------------------
        public SRSTruBassVoice SRSTruBassVoice
        {
            get { return _SRSTruBassVoice; }
        }

        //-----------------------------------------------------------------
        public SRSTruBassSpeakerSizeVoice SRSTruBassSpeakerSizeVoice
        {
            get { return _SRSTruBassSpeakerSizeVoice; }
        }

        //-----------------------------------------------------------------
        public SRSDialogClarityVoice SRSDialogClarityVoice
        {
            get { return _SRSDialogClarityVoice; }
        }

        //-----------------------------------------------------------------
        public SRSAmbientNoiseMonitoring SRSAmbientNoiseMonitoring
        {
            // The same instance that was given to the sensitivity and dialog clarity controls.
            get { return _ambientNoiseMonitoring; }
        }

        //-----------------------------------------------------------------
        public SRSAmbientNoiseSensitivity SRSAmbientNoiseSensitivity
        {
            get { return _ambientNoiseSensitivity; }
        }
        #endregion
    }
}
