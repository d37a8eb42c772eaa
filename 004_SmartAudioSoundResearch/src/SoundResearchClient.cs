namespace SmartAudio.SoundResearch
{
	using System;
	using Core;
	using Core.Client;
	using SoundResearchAPO;

	/// <summary>
	/// The SoundResearch audio enhancement engine client: the engine's switch and operating mode,
	/// its bass, center and focus sliders, and the gains of its equalizer bands, all handed to
	/// the engine.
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

		private readonly SoundResearchApoControl _engine = new SoundResearchApoControl();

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
		/// Whether the SoundResearch engine is installed on the machine.
		/// </summary>
		public static bool IsSoundResearchInstalled()
		{
			return SoundResearchApoControl.IsInstalled;
		}

		/// <summary>
		/// Whether the engine's equalizer is licensed for this system.
		/// </summary>
		public static bool IsEqualizerLicensed
		{
			get { return new SoundResearchApoControl().IsEqualizerLicensed; }
		}

		protected override bool EngineEnabled
		{
			get { return _engine.Enabled; }
			set { _engine.Enabled = value; }
		}

		/// <summary>
		/// The engine keeps the mode's number; 0, the value before any is set, is music.
		/// </summary>
		protected override OpModes EngineMode
		{
			get { return _engine.Mode == (int)OpModes.OFF ? OpModes.MUSIC : (OpModes)_engine.Mode; }
			set { _engine.Mode = (int)value; }
		}

		/// <summary>
		/// Gives the equalizer band named controlName the gain given; the engine refuses it while
		/// its equalizer is not licensed.
		/// </summary>
		public void UpdateEqSliderValue(int value, string controlName)
		{
			try
			{
				if (!_engine.SetEqualizerGain(controlName, value))
				{
					SmartAudioLog.Log("SmartAudio.SoundResearch::SoundResearchClient:UpdateEqSliderValue()", Severity.Warning, "The SoundResearch engine refused the EQ band " + controlName);
				}
			}
			catch (Exception ex)
			{
				SmartAudioLog.Log("SmartAudio.SoundResearch::SoundResearchClient:UpdateEqSliderValue()", Severity.Error, "Failed to set the SoundResearch EQ band " + controlName, ex);
			}
		}
	}
}
