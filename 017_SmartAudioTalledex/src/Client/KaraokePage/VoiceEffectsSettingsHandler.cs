/*
 * Groups the karaoke page's magic voice and microphone echo controls, and passes Connect and
 * Refresh on to both.
 */
using System;
using SmartAudio.Core;

namespace SmartAudio.Talledex.Client.KaraokePage
{
	/// <summary>
	/// The karaoke page's voice effects: the magic voice and the microphone echo.
	/// </summary>
	public partial class VoiceEffectsSettingsHandler : Core.Handler
	{
		public VoiceEffectsSettingsHandler(): base("Voice Effects Settings Handler")
		{
			try
			{
				this.InitializeComponent();
			}
			catch (Exception exception)
			{
				// A construction error is logged rather than thrown, so creating the handler does
				// not fail when InitializeComponent does.
				SmartAudioLog.Log("SmartAudio.Talledex.Client.KaraokePage.VoiceEffectsSettingsHandler.VoiceEffectsSettingsHandler()", Severity.Error, exception);
			}
		}

		public override bool Connect(object objectToConnect)
		{
			_magicVoice.Connect(objectToConnect);
			_microphoneEcho.Connect(objectToConnect);
			return base.Connect(objectToConnect);
		}

		public override void Refresh()
		{
			_magicVoice.Refresh();
			_microphoneEcho.Refresh();
		}
	}
}
