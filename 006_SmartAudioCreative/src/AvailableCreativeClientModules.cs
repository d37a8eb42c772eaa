/*
 * Adds two module-name constants to the core list of available client modules.
 */
using SmartAudio.Core;

namespace SmartAudio.Creative
{	
	public class AvailableCreativeClientModules:AvailableClientModules
	{
		public const string CreativeSBMainPageClient	= "Main Page Speaker Enhancement";
		public const string CreativeSBTabPageClient	    = "Creative SB Tab Features";
	}
}
