/*
 * Runs the karaoke tab. On its first Connect it wires the page's on button, its reset button and
 * two child settings panels to a shared KaraokePageClient. When the stored karaoke flag is 0, it
 * also stops any running KaraokeService processes. Toggling the on button re-dims the reset button
 * and panels, and Refresh re-pushes the feature flag to bindings before refreshing both panels.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core;
using SmartAudio.Core.Client;

namespace SmartAudio.Talledex.Client.KaraokePage
{
	public partial class KaraokePageHandler : SmartAudio.Core.Audio.Controls.TabHandler
	{
		private KaraokePageClient _karaokePageClient;
		/// <summary>
		/// Set after the first initialization attempt, even one that failed and was only logged, so
		/// later Connect calls skip setup.
		/// </summary>
		private bool _intialized;
		public KaraokePageHandler() : base("Karaoke Page", "KaraokeTab")
		{
			try
			{
				this.InitializeComponent();
				this.Loaded += new RoutedEventHandler(KaraokePageHandler_Loaded);
			
			}
			catch (Exception e)
			{
				SmartAudioLog.Log( "SmartAudio.Talledex.Client.KaraokePage.KaraokePageHandler.KaraokePageHandler()", Severity.Error, e);
			}
		}

		void KaraokePageHandler_Loaded(object sender, RoutedEventArgs e)
		{
		}

		public bool OnInitializeHandler(object sender, AudioClient audioClient)
		{
			try
			{
				
			    // If the client is not a KaraokePageClient, the cast gives null, the next line
			    // throws, and the catch below only logs it.
			    _karaokePageClient = audioClient as KaraokePageClient;
				_voiceEffectsSettings.Connect(_karaokePageClient);
				_musicPlaybackSettings.Connect(_karaokePageClient);

				_onButton.DataContext = _karaokePageClient.KaraokeFlagClient;
				_onButton.Style = this.FindResource("KarokeONButton") as Style;
				_onButton.Checked += new RoutedEventHandler(_onButton_Checked);
				// Checked and Unchecked both go to one handler, so the dimming follows the button
				// in either direction.
				_onButton.Unchecked += new RoutedEventHandler(_onButton_Checked);
				_resetButton.Click += new RoutedEventHandler(_resetButton_Click);

                //Kill Karaoke Service if Karaoke is OFF
                if ((_karaokePageClient.KaraokeSettings.GetKaraokeFlag() == 0))
                {
                    string serviceName = "KaraokeService";
                    int totalNoOfProcess = 0;
                    Process[] proc = Process.GetProcessesByName(serviceName);
                    totalNoOfProcess = proc.GetLength(0);
                    // Kills each process found by that name; with none running, the loop body
                    // never runs.
                    for (int Ix = 0; Ix <= totalNoOfProcess - 1; ++Ix)
                    {
                        proc[Ix].Kill();
                    }
                }
				UpdateGUI();
			}
			catch (Exception exception)
			{
				SmartAudioLog.Log("SmartAudio.Talledex.Client.KaraokePage.KaraokePageHandler.OnInitializeHandler()", Severity.Error, "Failed to initialize handler", exception);

			}
			// Returns true even when setup threw.
			return true;
		}

		private void _resetButton_Click(object sender, RoutedEventArgs e)
		{
			_karaokePageClient.Reset();
		}

		void _onButton_Checked(object sender, RoutedEventArgs e)
		{
			UpdateGUI();
		}

		public override bool Connect(object objectToConnect)
		{
			if (!_intialized)
			{
				OnInitializeHandler(this, AudioClient);
				_intialized = true;
			}
			return base.Connect(objectToConnect);
		}

		private void UpdateGUI()
		{
			// Opacity is 1.0 when the karaoke feature is on and 0.5 otherwise, applied to the
			// reset button and both panels in one chained assignment.
			_resetButton.Opacity = _voiceEffectsSettings.Opacity = _musicPlaybackSettings.Opacity = _karaokePageClient.KaraokeFlagClient.IsFeatureON ? 1.0 : 0.5;
		}

		public override void Refresh()
		{
			if (this._karaokePageClient != null)
			{
				// Raising the change for IsFeatureON makes bindings on the on button re-read the
				// flag; this is skipped until initialization has stored a client.
				this._karaokePageClient.KaraokeFlagClient.FirePropertyChanged("IsFeatureON");
			}
			_voiceEffectsSettings.Refresh();
			_musicPlaybackSettings.Refresh();
		}
	}
}
