/*
 * Runs the music playback panel, which only forwards: Connect hands the same KaraokePageClient to
 * the key shifting and vocal cancellation panels, and Refresh refreshes both.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core;
using SmartAudio.Core.Client;

namespace SmartAudio.Talledex.Client.KaraokePage
{
	public partial class MusicPlaybackSettingsHandler : Core.Handler
	{
		private KaraokePageClient _karaokeSettings;


public MusicPlaybackSettingsHandler(): base("Music Playback Settings Handler")
{
	try
	{
		this.InitializeComponent();
	}
	catch (Exception exception)
	{
		SmartAudioLog.Log( "SmartAudio.Talledex.Client.KaraokePage.MusicPlaybackSettingsHandler.MusicPlaybackSettingsHandler()", Severity.Error, exception);
	}
}
		public override bool Connect( object objectToConnect )
		{
			_karaokeSettings = objectToConnect as KaraokePageClient;
			// The children are connected before this handler's own base.Connect; an argument that
			// is not a KaraokePageClient passes null to both.
			_keyShifting.Connect( _karaokeSettings );
			_vocalCancellation.Connect(_karaokeSettings);
			
			return base.Connect( objectToConnect );
		}
		public override void Refresh()
		{
			_keyShifting.Refresh();
			_vocalCancellation.Refresh();
		}
	}
}
