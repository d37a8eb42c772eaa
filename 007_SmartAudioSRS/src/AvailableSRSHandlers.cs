namespace SmartAudio.SRS
{
	/// <summary>
	/// This class provides list of available Handlers.
	/// </summary>
	public class AvailableSRSHandlers : SmartAudio.Core.AvailableHandlers
	{
		/// <summary>
		/// Constant to represents the SRS Premium Sound HD handler.
		/// </summary>
		public const string SRSPremiumSoundHDHandler = "SRS Premium Sound HD";
		/// <summary>
		/// Constant to represents the SRS Premium Voice Pro handler.
		/// </summary>
		public const string SRSPremiumVoiceProHandler = "SRS Premium Voice Pro";
		/// <summary>
		/// Constant to represents the SRS Premium Sound HD Mini handler.
		/// </summary>
		public const string SRSPremiumSoundHDMiniHandler = "SRS Premium Sound HD Mini";
		/// <summary>
		/// Constant to represents the SRS Premium Voice Pro Mini handler.
		/// </summary>
		public const string SRSPremiumVoiceProMiniHandler = "SRS Premium Voice Pro Mini";
		/// <summary>
		/// Constant to represents the Dummy handler.
		/// </summary>
		public const string PleaseDefineNewConstantForThisHandler = "Dummy Handler";
	}
}
