/*
 * Shows the microphone echo level of a karaoke page client in one bound control. Connect must run
 * first: it stores the object as a KaraokePageClient, lets the base class connect, and then
 * OnInitializeHandler binds the control's data context and style. Refresh later re-raises the echo
 * level's change notification so the control reads its current value again.
 */
using System;
using SmartAudio.Core.Client;
using SmartAudio.Core.Audio;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using SmartAudio.Core;
using SmartAudio.Core.Audio.Endpoints;
using SmartAudio.Core.Audio.Karaoke;

namespace SmartAudio.Talledex.Client.KaraokePage
{
    /// <summary>
    /// Interaction logic for MicrophoneEchoEffectsSettingsHandler.xaml
    /// </summary>
    public partial class MicrophoneEchoEffectsSettingsHandler : Handler
    {
        private KaraokePageClient _karaokeSettings;

        public MicrophoneEchoEffectsSettingsHandler()
            : base("Magic Voice Settings Handler")
        {
            try
            {
                this.InitializeComponent();
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.KaraokePage.MicrophoneEchoEffectsSettingsHandler.MicrophoneEchoEffectsSettingsHandler ()", Severity.Error, "Failed to initialize handler", ex);
            }
        }
        /// <summary>
        /// Errors such as a null client or a missing resource are logged, and the method still
        /// returns true.
        /// </summary>
        public bool OnInitializeHandler(object sender, AudioClient audioClient)
        {
            try
            {
                _microphoneEchoLevel.DataContext = _karaokeSettings.MicrophoneEchoSettings.MicrophoneEchoLevel;
                _microphoneEchoLevel.Style = FindResource("Microhone_Echo") as System.Windows.Style;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.KaraokePage.MicrophoneEchoEffectsSettingsHandler.OnInitializeHandler()", Severity.Error, "Failed to initialize handler", ex);
            }
            return true;
        }

        public override bool Connect(object objectToConnect)
        {
            // The as cast gives null for any other type; the initialization that follows then
            // fails inside its try block and is logged.
            _karaokeSettings = objectToConnect as KaraokePageClient;
            base.Connect(objectToConnect);
            return OnInitializeHandler(this, base.AudioClient);
        }

        public override void Refresh()
        {
            // Relies on Connect having already stored a client.
            _karaokeSettings.MicrophoneEchoSettings.MicrophoneEchoLevel.FirePropertyChanged("CurrentValue");
        }
    }
}
