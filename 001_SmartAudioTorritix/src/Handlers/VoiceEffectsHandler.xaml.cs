/*
 * Code-behind for the voice effects view. Connect takes a shared voice-effects client, applies its
 * optional margin, initialises the voice effects, and binds the effect list and the on/off control
 * to them. OnApplyTemplate later applies any style or template the client provides, which relies
 * on Connect having stored the client first.
 */
using System;
using System.Windows;
using SmartAudio.Core;
using SmartAudio.Core.Client;

namespace SmartAudio.Torritix.Handlers
{
    public partial class VoiceEffectsHandler : Handler
    {
        private VoiceEffectsSharedClient _voiceEffects = null;

        public VoiceEffectsHandler() : base("Voice Effects Handler")
        {
            InitializeComponent();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (_voiceEffects.AdditionalGUISettings.Style != null)
            {
                this.Style = _voiceEffects.AdditionalGUISettings.Style;
            }

            if (_voiceEffects.AdditionalGUISettings.Template != null)
            {
                this.Template = _voiceEffects.AdditionalGUISettings.Template;
            }
        }

        public override bool Connect(object objectToConnect)
        {
            try
            {
                base.Connect(objectToConnect);

                _voiceEffects = objectToConnect as VoiceEffectsSharedClient;
                // A wrong object type returns false, but errors after this point are only logged
                // and Connect still returns true.
                if (_voiceEffects == null)
                {
                    return false;
                }

                // The margin is copied only when the client says one is set; otherwise the view
                // keeps its own margin.
                if (_voiceEffects.AdditionalGUISettings.IsMarginAvailable)
                {
                    Margin = _voiceEffects.AdditionalGUISettings.Margin;
                }

                _voiceEffects.VoiceEffects.Initialize();

                _availableVoiceEffects.DataContext = _voiceEffects.VoiceEffects;
                _voiceEffectsFlag.DataContext = _voiceEffects.VoiceEffects;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("VoiceEffectsHandler::Connect()", Severity.Warning, "Failed to initialize handler", ex);
            }
            return true;
        }
    }
}
