/*
 * Defines a non-root navigation item of type "Header" with empty header text and a settable WPF
 * Style.
 */
using System.Windows;
using SmartAudio.Core.Client;
using SmartAudio.Localization.Properties;

namespace SmartAudio.Torritix.Client
{
	public class HeaderClient : AudioClient
	{
		public HeaderClient(CxHDAudioAPILib.CxHDAudioFactory audioFactory )
        : base("Header", audioFactory)
		{
			IsRootItem = false;
			HeaderText = "";
		}

		public Style Style { get; set; }
	}
}
