using CxHDAudioAPILib;
using SmartAudio.Core.Client;
using SmartAudio.HP;
using SmartAudio.Localization;

namespace SmartAudio.WELDETOR
{
	/// <summary>
	///  HPFeatureEnumerator enumerates IXVEVO HDAudio features
	/// </summary>
	public sealed class HPFeatureEnumerator : AudioFeatureEnumerator
	{
		/// <summary>
		///  HPFeatureEnumerator constructor
		/// </summary>
		public HPFeatureEnumerator(CxHDAudioFactory audioFactory)
			: base(audioFactory)
		{
			// The language selection is built from this enumerator, so the feature enumerator is
			// fully constructed before it is wrapped.
			LanguageSelection = new LanguageSelection(this);
		}

		public LanguageSelection LanguageSelection { get; set; }
	}
}
