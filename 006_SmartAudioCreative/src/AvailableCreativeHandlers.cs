/*
 * Adds the tab-page and main-page handler names; the main-page handler passes that same text to
 * its base constructor.
 */
using SmartAudio.Core;

namespace SmartAudio.Creative
{
	public class AvailableCreativeHandlers:AvailableHandlers
	{
		public const string CreativeTabPageHandler   = "Creative Tab Page Handler";
		public const string CreativeMainPageHandler  = "Creative Main Page Handler";
	}
}
