/*
 * Runs the key shifting panel. Each Connect binds an enable check box to the client's
 * KeyShiftingFlag and a slider to KeyShiftingEffect, then dims the panel's text and container when
 * the box is not checked. Refresh raises change notices so both controls re-read their values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core;
using SmartAudio.Core.Client;

namespace SmartAudio.Talledex.Client.KaraokePage
{
	public partial class KeyShiftingEffectsSettingsHandler : Core.Handler
	{ 

		private KaraokePageClient _karaokeSettings;

		public KeyShiftingEffectsSettingsHandler(): base("Magic Voice Settings Handler")
		{
			try
			{
				this.InitializeComponent();
			}
			catch (Exception exception)
			{
				SmartAudioLog.Log("SmartAudio.Talledex.Client.KaraokePage.KeyShiftingEffectsSettingsHandler.KeyShiftingEffectsSettingsHandler ()", Severity.Error, "Failed to initialize handler", exception);
			}
		}

		public bool OnInitializeHandler(object sender, AudioClient audioClient)
		{
			try
			{
				// Reads the handler's AudioClient property, not the audioClient parameter; a
				// failed cast leaves the field null, and the catch logs the resulting error.
				_karaokeSettings = this.AudioClient as KaraokePageClient;
				_enableKeyShifting.DataContext = _karaokeSettings.KeyShiftingSettings.KeyShiftingFlag;
				_enableKeyShifting.Style = this.FindResource("KeyShiftingFlag") as Style;
				_keyShiftingEffect.DataContext = _karaokeSettings.KeyShiftingSettings.KeyShiftingEffect;
				_keyShiftingEffect.Style = this.FindResource("KeyShiftingSlider") as Style;
				UpdateGUI();

			}
			catch (Exception exception)
			{
				SmartAudioLog.Log("SmartAudio.Talledex.Client.KaraokePage.KeyShiftingEffectsSettingsHandler.OnInitializeHandler()", Severity.Error, "Failed to initialize handler", exception);
			}
			return true;
		}

		public override bool Connect(object objectToConnect)
		{
			base.Connect(objectToConnect);
			// There is no guard, so the bindings and styles are set again on every Connect call.
			return OnInitializeHandler(this, AudioClient);
		}

		private void _enableKeyShifting_Checked(object sender, RoutedEventArgs e)
		{
			UpdateGUI();
		}

		private void UpdateGUI()
		{
			// IsChecked is a nullable bool, so an unchecked box and an indeterminate box both give
			// 0.5.
			_settingsText.Opacity = _settingsContainer.Opacity = (_enableKeyShifting.IsChecked == true) ? 1.0 : 0.5;
		}

		public override void Refresh()
		{
			if (this._karaokeSettings != null)
			{
				this._karaokeSettings.KeyShiftingSettings.KeyShiftingFlag.FirePropertyChanged("IsFeatureON");
				this._karaokeSettings.KeyShiftingSettings.KeyShiftingEffect.FirePropertyChanged("CurrentValue");
			}
		}
	}
}
