namespace SmartAudio.SoundResearch
{
	using System;
	using System.Collections.Generic;
	using Core;
	using Core.Client;

	/// <summary>
	/// The SoundResearch audio enhancement engine client: the engine's bass, center and focus
	/// sliders, and the gains of its equalizer bands.
	/// </summary>
	public class SoundResearchClient : AudioEnhancement
	{
		/// <summary>
		/// One control of the SoundResearch engine, as its sliders hand it to the page.
		/// </summary>
		public class SRControl
		{
			/// <summary>
			/// The control's value, on the page's 0 to 100 scale.
			/// </summary>
			public int Value { get; set; }
		}

		/// <summary>
		/// The one client the equalizer bindings use; the first one created.
		/// </summary>
		private static SoundResearchClient _singleton;

		/// <summary>
		/// The gain of each equalizer band the engine was given, by band control name.
		/// </summary>
		private readonly Dictionary<string, int> _eqBandGains = new Dictionary<string, int>();

		public SoundResearchClient()
		{
			try
			{
				_sliderBass = new SoundResearchSlider("Bass");
				_sliderCenter = new SoundResearchSlider("Center");
				_sliderFocus = new SoundResearchSlider("Focus");
			}
			catch (Exception ex)
			{
				SmartAudioLog.Log("SmartAudio.SoundResearch::SoundResearchClient:SoundResearchClient()", Severity.Error, "Failed to create the SoundResearch sliders", ex);
			}

			if (_singleton == null)
			{
				_singleton = this;
			}
		}

		/// <summary>
		/// The client the equalizer bindings use; null until one is created.
		/// </summary>
		public static SoundResearchClient Singleton
		{
			get { return _singleton; }
		}

		/// <summary>
		/// Whether the SoundResearch engine is installed. Its library is not part of this program,
		/// so it is never found.
		/// </summary>
		public static bool IsSoundResearchInstalled()
		{
			return false;
		}

		/// <summary>
		/// Gives the equalizer band named controlName the gain given.
		/// </summary>
		public void UpdateEqSliderValue(int value, string controlName)
		{
			try
			{
				_eqBandGains[controlName] = value;
			}
			catch (Exception ex)
			{
				SmartAudioLog.Log("SmartAudio.SoundResearch::SoundResearchClient:UpdateEqSliderValue()", Severity.Error, "Failed to set the SoundResearch EQ band " + controlName, ex);
			}
		}
	}
}
