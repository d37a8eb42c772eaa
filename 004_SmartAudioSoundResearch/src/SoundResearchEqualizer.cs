namespace SmartAudio.SoundResearch
{
	using System;
	using Core;
	using Core.Client;

	/// <summary>
	/// Whether the SoundResearch equalizer may run on this system.
	/// </summary>
	public enum SRWavesStatus
	{
		/// <summary>
		/// Not read from the engine.
		/// </summary>
		Unknown,
		NotLicensedForThisOS
	}

	/// <summary>
	/// The SoundResearch equalizer: five numbered bands, or ten when the configuration asks for
	/// them (EnableISST10Bands), each named by the engine control it moves ("Band1 Gain" ...).
	/// </summary>
	public class SoundResearchEqualizer : AudioEqualizer
	{
		/// <summary>
		/// The equalizer's license status; the equalizer pages disable the bands when it is
		/// NotLicensedForThisOS.
		/// </summary>
		public static SRWavesStatus _srEqStatus = SRWavesStatus.Unknown;

		public SoundResearchEqualizer()
		{
			_srEqStatus = SoundResearchClient.IsEqualizerLicensed ? SRWavesStatus.Unknown : SRWavesStatus.NotLicensedForThisOS;
			_sliderBand1 = new SoundResearchEqSlider("Band1 Gain");
			_sliderBand2 = new SoundResearchEqSlider("Band2 Gain");
			_sliderBand3 = new SoundResearchEqSlider("Band3 Gain");
			_sliderBand4 = new SoundResearchEqSlider("Band4 Gain");
			_sliderBand5 = new SoundResearchEqSlider("Band5 Gain");

			try
			{
				if (ClientManager.Instance.Configuration.EnableISST10Bands)
				{
					_sliderBand6 = new SoundResearchEqSlider("Band6 Gain");
					_sliderBand7 = new SoundResearchEqSlider("Band7 Gain");
					_sliderBand8 = new SoundResearchEqSlider("Band8 Gain");
					_sliderBand9 = new SoundResearchEqSlider("Band9 Gain");
					_sliderBand10 = new SoundResearchEqSlider("Band10 Gain");
				}
			}
			catch (Exception ex)
			{
				SmartAudioLog.Log("SmartAudio.SoundResearch::SoundResearchEqualizer:SoundResearchEqualizer()", Severity.Error, "Failed to create bands 6 to 10", ex);
			}
		}
	}
}
