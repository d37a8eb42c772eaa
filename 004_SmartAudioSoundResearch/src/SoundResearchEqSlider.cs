/*
 * Adapts an equalizer slider so that each value change is forwarded, together with this slider's
 * control name, to the callback held by the base class, while failures are logged instead of
 * thrown.
 */
namespace SmartAudio.SoundResearch 
{
	using System;
	using Core;
	using Core.Client;
	public class SoundResearchEqSlider: EqualizerSlider
	{
		private string _controlName = string.Empty;
		public SoundResearchEqSlider(string controlName)
			: base (controlName)
		{
			try
			{
				_controlName = controlName;
			}
			catch(Exception ex)
			{
				SmartAudioLog.Log("SoundResearchEqSlider:SoundResearchEqSlider()", Severity.Error, "Initialize SoundResearch slider failed", ex);
			}
		}

		public override void InitializeSliderValues()
		{
			try
			{
				if(_callback != null)
				{
					// Initialization sends int.MaxValue rather than a real level, under the same
					// control name.
					_callback(_controlName, int.MaxValue);
				}
				else
				{
					SmartAudioLog.Log("SoundResearchEqSlider:InitializeSliderValues()", Severity.Error, "Change SoundResearch EQ failed for slider:"+_controlName);
				}
			}
			catch (Exception ex)
			{
				SmartAudioLog.Log("SoundResearchEqSlider:InitializeSliderValues()", Severity.Error, "Change SoundResearch EQ exception for slider:" + _controlName, ex);
			}
		}
		public override void SetVolume(int volume)
		{
			try
			{
				// When no callback is set, the change is dropped and only logged.
				if (_callback != null)
				{
					_callback(_controlName, volume);
				}
				else
				{
					SmartAudioLog.Log("SoundResearchEqSlider:SetVolume()", Severity.Error, "Change SoundResearch EQ failed for slider:" + _controlName);
				}
			}
			catch (Exception ex)
			{
				SmartAudioLog.Log("SoundResearchEqSlider:SetVolume()", Severity.Error, "Change SoundResearch EQ exception for slider:"+_controlName, ex);
			}
		}
	}
}
