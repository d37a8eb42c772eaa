namespace SmartAudio.SoundResearch 
{
	using System;
	using Core;
	using Core.Client;
	using Mediator = SmartAudio.Core.Mediator;

	/// <summary>
	/// This is the concrete implementation of the SoundResearch slider. 
	/// </summary>
	public class SoundResearchSlider : EnhancementSlider
	{
		public SoundResearchClient.SRControl _apoControl = new SoundResearchClient.SRControl();
		public SoundResearchSlider(string type)
			:base(string.Empty)
		{
			try
			{
				// The slider stays registered with the mediator for its lifetime, so each
				// mode-change message re-sends the settings.
				ClientManager.Instance.Mediator.Register(Mediator.Messages.ChangeSoundResearchMode, new Action<object>((param) =>
				{
					ChangeSrMode();
				}));
			}
			catch (Exception ex)
			{
				SmartAudioLog.Log("SmartAudio.SoundResearch::SoundResearchSlider:SoundResearchSlider()", Severity.Error, "Initialize SoundResearch slider failed", ex);
			}
		}

		/// <summary>
		/// This method passes the SoundResearch control settings to the callback.
		/// </summary>
		private void ChangeSrMode()
		{
			try
			{
				if (_callback != null)
				{
					// The same SRControl instance is sent every time, so the receiver sees any
					// changes made to it since the last send.
					_callback(_apoControl);
				}
			}
			catch (Exception ex)
			{
				SmartAudioLog.Log("SmartAudio.SoundResearch::SoundResearchSlider:ChangeDtsMode()", Severity.Error, "Change SoundResearch mode exception", ex);
			}
		}
	}
}
