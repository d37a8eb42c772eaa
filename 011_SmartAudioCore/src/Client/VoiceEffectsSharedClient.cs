using CxHDAudioAPILib;
using SmartAudio.Core.Client;
using System.Windows;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// A client that shares the voice effects with another part of the GUI
    /// </summary>
    public class VoiceEffectsSharedClient : AudioClient
    {
        /// <summary>
        /// The voice effects object is the one given to the constructor, so other parts of the GUI
        /// holding it see the same settings.
        /// </summary>
        public VoiceEffectsClient _sharedVoiceEffects;
        public AdditionalGUISettings _additionalGUISettings;
        /// <summary>
        /// Each instance gets its own AdditionalGUISettings; they are not shared with the voice
        /// effects.
        /// </summary>
        public VoiceEffectsSharedClient(CxHDAudioFactory audioFactory, VoiceEffectsClient voiceEffects)
            : base("Voice Effects Shared Client", audioFactory)
        {
            _sharedVoiceEffects = voiceEffects;
            _additionalGUISettings = new AdditionalGUISettings();
        }

        /// <summary>
        /// Access to the shared voice effects
        /// </summary>
        public VoiceEffectsClient VoiceEffects
        {
            get
            {
                return _sharedVoiceEffects;
            }
        }

        /// <summary>
        ///  Access to additional GUI's Settings.
        /// </summary>
        public AdditionalGUISettings AdditionalGUISettings
        {
            get
            {
                return _additionalGUISettings;
            }
        }

        #region IClientModule

        /// <summary>
        /// Only the base reset runs; neither the shared voice effects nor the additional GUI
        /// settings are reset here.
        /// </summary>
        public override bool OnRestoreToDefaults(SmartAudioSettings smartAudioSettings)
        {
            return base.OnRestoreToDefaults(smartAudioSettings);
        }

        /// <summary>
        /// The tab header text comes from the localized resources.
        /// </summary>
        public override string HeaderText
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_MENU_Galmerex;
            }
        }

        #endregion
    }
}
