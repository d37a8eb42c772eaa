namespace SmartAudio.SRS
{
	/// <summary>
	/// This class provides the list of available SRS Client Modules
	/// </summary>
	public class AvailableSRSClientModules : SmartAudio.Core.AvailableClientModules
	{
		/// <summary>
		/// Constant to represents the SRS Premium Sound HD Client.
		/// </summary>
		public const string SRSPremiumSoundHDClient = "SRS Premium Sound HD";
		/// <summary>
		/// Constant to represents the SRS Premium Voice Pro Client.
		/// </summary>
		public const string SRSPremiumVoiceProClient = "SRS Premium Voice Pro";
		/// <summary>
		/// Constant to represents the SRS Client.
		/// </summary>
		public const string SRSClient = "SRS Client";
		/// <summary>
		/// Constant to represents the BlankClient.
		/// </summary>
		public const string PleaseDefineNewConstantForClient = "BlankClient";
	}
}
