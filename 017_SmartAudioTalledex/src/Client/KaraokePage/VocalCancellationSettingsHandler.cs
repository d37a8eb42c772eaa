/*
 * Runs the vocal cancellation panel, built like the key shifting one. Each Connect binds an enable
 * check box to VocalCancellationFlag and a level slider to VocalCancellationEffect. It dims the
 * text and container to 0.5 opacity when the box is not checked, and Refresh raises change notices
 * for both controls.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core;
using SmartAudio.Core.Client;

namespace SmartAudio.Talledex.Client.KaraokePage
{
	public partial class VocalCancellationSettingsHandler : Core.Handler
	{
		private KaraokePageClient _karaokeSettings;

		public VocalCancellationSettingsHandler() : base("Vocal Cancellation Settings Handler")
		{
			try
			{
				this.InitializeComponent();
			}
			catch (Exception exception)
			{
				SmartAudioLog.Log("SmartAudio.Talledex.Client.KaraokePage.VocalCancellationSettingsHandler.VocalCancellationSettingsHandler ()", Severity.Error, "Failed to initialize handler", exception);
			}
		}

		public bool OnInitializeHandler(object sender, AudioClient audioClient)
		{
			try
			{
				// The client comes from the AudioClient property after base.Connect; the
				// audioClient parameter is not used.
				_karaokeSettings = this.AudioClient as KaraokePageClient;
				_enableVocalCancellation.DataContext = _karaokeSettings.VocalCancellationSettings.VocalCancellationFlag;
				// Uses the same check box style resource as the key shifting panel.
				_enableVocalCancellation.Style = this.FindResource("KeyShiftingFlag") as Style;
				_vocalCancellationLevel.DataContext = _karaokeSettings.VocalCancellationSettings.VocalCancellationEffect;
				_vocalCancellationLevel.Style = this.FindResource("VocalCancellationSlider") as Style;
				UpdateGUI();
			
			}
			catch (Exception exception)
			{
				SmartAudioLog.Log("SmartAudio.Talledex.Client.KaraokePage.VocalCancellationSettingsHandler.OnInitializeHandler()", Severity.Error, "Failed to initialize handler", exception);

			}
			return true;
		}

		private void _enableVocalCancellation_Checked(object sender, RoutedEventArgs e)
		{
			UpdateGUI();
		}

		private void UpdateGUI()
		{
			// A null IsChecked counts as unchecked.
			_settingsText.Opacity = _settingsContainer.Opacity = (_enableVocalCancellation.IsChecked == true) ? 1.0 : 0.5;
		}

		public override bool Connect(object objectToConnect)
		{
			base.Connect(objectToConnect);
			// Setup repeats on every Connect, since there is no initialized flag.
			return OnInitializeHandler(this, AudioClient);
		}	

		public override void Refresh()
		{
			// Skips the notices until initialization has stored a client.
			if(this._karaokeSettings != null)
			{
				this._karaokeSettings.VocalCancellationSettings.VocalCancellationFlag.FirePropertyChanged("IsFeatureON");
				this._karaokeSettings.VocalCancellationSettings.VocalCancellationEffect.FirePropertyChanged("CurrentValue");
			}
		}
	}
}
