/*
 * Wraps a voice effects client passed in by the caller and exposes that same instance. It also
 * adds its own new AdditionalGUISettings object and a localized header text.
 */
using CxHDAudioAPILib;

namespace SmartAudio.Core.Client
{
    public class VoiceEffectsSharedClient : AudioClient
    {
        #region Declarations
        public VoiceEffectsClient _sharedVoiceEffects;
        public AdditionalGUISettings _additionalGUISettings = null;
        #endregion

        public VoiceEffectsSharedClient(CxHDAudioFactory audioFactory, VoiceEffectsClient voiceEffects)
            : base("Voice Effects Shared Client", audioFactory)
        {
            _sharedVoiceEffects = voiceEffects;
            _additionalGUISettings = new AdditionalGUISettings();
        }

        #region Properties
        public VoiceEffectsClient VoiceEffects { get { return _sharedVoiceEffects; } }
        public AdditionalGUISettings AdditionalGUISettings { get { return _additionalGUISettings; } }
        #endregion

        public override bool OnRestoreToDefaults(SmartAudioSettings smartAudioSettings)
        {
            // Only delegates to the base restore, so this override does not reset the shared voice
            // effects client.
            return base.OnRestoreToDefaults(smartAudioSettings);
        }

        public override string HeaderText
        {
            get { return SmartAudio.Localization.Properties.Resources.SA_MENU_Galmerex; }
        }
    }
}
