namespace SmartAudio.SoundResearch
{
	/// <summary>
	/// Values the SoundResearch pages and the engine client share.
	/// </summary>
	public static class SoundResearchValues
	{
		/// <summary>
		/// The engine slider a page slider moves: the bass, center or focus one.
		/// </summary>
		public enum SliderType
		{
			Bass,
			Center,
			Focus
		}
	}
}
