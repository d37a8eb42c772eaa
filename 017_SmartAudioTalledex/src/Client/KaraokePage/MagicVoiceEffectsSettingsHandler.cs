/*
 * Runs the magic voice panel. It binds a list box of voice types (default, monster, cartoon, male
 * and female, each with its own style) to the client's MagicVoiceType. Refresh raises
 * SelectedValue so the selection is re-read. Unlike its sibling panels, it takes its client from
 * Connect's argument rather than from AudioClient.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core;
using SmartAudio.Core.Client;

namespace SmartAudio.Talledex.Client.KaraokePage
{
    public partial class MagicVoiceEffectsSettingsHandler : Core.Handler
    {


        private KaraokePageClient _karaokeSettings;

		public MagicVoiceEffectsSettingsHandler(): base("Magic Voice Settings Handler")
		{
			try
			{
				this.InitializeComponent();
			}
			catch (Exception exception)
			{
				SmartAudioLog.Log("SmartAudio.Talledex.Client.KaraokePage.MagicVoiceEffectsSettingsHandler.MagicVoiceEffectsSettingsHandler ()", Severity.Error, "Failed to initialize handler", exception);
			}
		}

		public bool OnInitializeHandler(object sender, AudioClient audioClient)
		{
			try
			{
				_magicVoiceType.Style = this.FindResource("ImageListBox") as Style;
				// Reads the field set in Connect; if that cast gave null, this throws after the
				// list box style is already applied, and the remaining styles are skipped.
				_magicVoiceType.DataContext = _karaokeSettings.MagicVoiceSettings.MagicVoiceType;
				_default.Style = this.FindResource("MagicVoice_Default") as Style;
				_monster.Style = this.FindResource("MagicVoice_Monster") as Style;
				_cartoon.Style = this.FindResource("MagicVoice_Cartoon") as Style;
				_male.Style = this.FindResource("MagicVoice_Male") as Style;
				_female.Style = this.FindResource("MagicVoice_Female") as Style;
			}
			catch (Exception exception)
			{
				SmartAudioLog.Log("SmartAudio.Talledex.Client.KaraokePage.MagicVoiceEffectsSettingsHandler.OnInitializeHandler()", Severity.Error, "Failed to initialize handler", exception);

			}
			return true;
		}

		public override bool Connect(object objectToConnect)
        {
            // Must be stored before OnInitializeHandler runs, because initialization reads this
            // field.
            _karaokeSettings = objectToConnect as KaraokePageClient;
            base.Connect(objectToConnect);
            return OnInitializeHandler(this, AudioClient);
        }

        public override void Refresh()
        {
            // There is no null check, so Refresh needs an earlier Connect that received a
            // KaraokePageClient.
            this._karaokeSettings.MagicVoiceSettings.MagicVoiceType.FirePropertyChanged("SelectedValue");
        }
	}
}
