using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using System;
using System.ComponentModel;

namespace SmartAudio.SRS.Client
{
	/// <summary>
	/// Class for client to handle the Ambient Noise Sensitivity controls
	/// </summary>
	public class SRSAmbientNoiseSensitivity : RangeObject
	{
		private SRSClient _srsClient;
		private SRSAmbientNoiseMonitoring _ambientNoiseMonitoring;

		/// <summary>
		/// Constructor for SRSAmbientNoiseSensitivity class.
		/// </summary>
		/// <param name="audioFactory">reference to the AudioFactory object</param>
		/// <param name="SRSClient">SRSClient object</param>
		/// <param name="ambientNoiseMonitoring">instance of the SRSAmbientNoiseMonitoring</param>
		public SRSAmbientNoiseSensitivity(CxHDAudioFactory audioFactory, SRSClient SRSClient, SRSAmbientNoiseMonitoring ambientNoiseMonitoring) :
			base("SRSAmbientNoiseSensitivity", audioFactory)
		{
			_srsClient = SRSClient;
			_ambientNoiseMonitoring = ambientNoiseMonitoring;
			_srsClient.SRSEffectsEnable.SubscribeToPropertyChanges(SRSClientPropertyChanged);
			// All three sources share one handler, which tells them apart by sender and property
			// name.
			_ambientNoiseMonitoring.SubscribeToPropertyChanges(SRSClientPropertyChanged);
			_srsClient.VoiceModeSelector.SubscribeToPropertyChanges(SRSClientPropertyChanged);
		}

		/// <summary>
		/// Deconstructor of the class.
		/// </summary>
		~SRSAmbientNoiseSensitivity()
		{
			// The finalizer can run on an object whose constructor threw before these fields were
			// set.
			if (_srsClient != null)
				_srsClient.SRSEffectsEnable.UnsubscribeFromPropertyChanges(SRSClientPropertyChanged);
			if (_ambientNoiseMonitoring != null)
				_ambientNoiseMonitoring.UnsubscribeFromPropertyChanges(SRSClientPropertyChanged);
			if (_srsClient != null)
				_srsClient.VoiceModeSelector.UnsubscribeFromPropertyChanges(SRSClientPropertyChanged);
		}

		/// <summary>
		/// This function will get called when a watched SRS client property changes.
		/// </summary>
		/// <param name="sender">source of the change notification</param>
		/// <param name="e">event arguments</param>
		private void SRSClientPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Each of the three conditions feeds IsFeatureEnabled, so every one of them raises
			// both properties.
			if (sender == _srsClient.SRSEffectsEnable && e.PropertyName == "IsFeatureON")
			{
				FirePropertyChanged("IsFeatureEnabled");
				FirePropertyChanged("CurrentValue");
			}
			if (sender == _ambientNoiseMonitoring && e.PropertyName == "IsFeatureON")
			{
				FirePropertyChanged("IsFeatureEnabled");
				FirePropertyChanged("CurrentValue");
			}
			if (sender == _srsClient.VoiceModeSelector && e.PropertyName == "SelectedItem")
			{
				// A voice mode change can switch the feature on or off even when effects and
				// monitoring stay unchanged.
				FirePropertyChanged("IsFeatureEnabled");
				FirePropertyChanged("CurrentValue");
			}
		}

		/// <summary>
		/// Common property for Ambient Noise Sensitivity
		/// </summary>
		public override double CurrentValue
		{
			get
			{
				try
				{
					if (IsFeatureEnabled == true)
					{
						// The level lives on the voice interface and not on the preset profile, so
						// preset changes are not watched here.
						return _srsClient.SRSVoiceInterface.AmbientNoiseSensitivity;
					}
					else
					{
						return 0;
					}
				}
				catch (Exception ex)
				{
					SmartAudioLog.Log("SRSAmbientNoiseSensitivity::CurrentValue:get", Severity.Error, "Failed to get value in SRS APO", ex);
				}
				// Reached only after a failed read, so errors also show as 0.
				return 0;
			}
			set
			{
				try
				{
					if (IsFeatureEnabled == true)
					{
						// The double is truncated toward zero when cast to short, so 12.6 is
						// written as 12.
						_srsClient.SRSVoiceInterface.AmbientNoiseSensitivity = (short)value;
					}
				}
				catch (Exception ex)
				{
					SmartAudioLog.Log("SRSAmbientNoiseSensitivity::CurrentValue:set", Severity.Error, "Failed to set value in SRS APO", ex);
				}
			}
		}

		/// <summary>
		/// Property to know if feature is enabled or not
		/// </summary>
		public override bool IsFeatureEnabled
		{
			get
			{
				// All three must hold: effects on, ambient noise monitoring on, and the voice mode
				// selector in voice. If any one is off, reads return 0 and writes are dropped.
				return _srsClient.SRSEffectsEnable.IsFeatureON &&
					_ambientNoiseMonitoring.IsFeatureON &&
					_srsClient.VoiceModeSelector.IsVoice();
			}
		}
	}
}
