/*
 * Holds a single ActiveItem integer shared within the session.
 */
namespace SmartAudio.Torritix
{
	public class GlobalSessionData
	{
		public int ActiveItem { get; set; }
	}
}
