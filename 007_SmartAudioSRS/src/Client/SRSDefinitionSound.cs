using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using System;
using System.ComponentModel;

namespace SmartAudio.SRS.Client
{
	/// <summary>
	/// Class for client to handle the SRSDefinitionSound controls.
	/// </summary>
	public class SRSDefinitionSound : RangeObject
	{
		private SRSClient _srsClient;

		/// <summary>
		/// Constructor for SRSDefinitionSound class.
		/// </summary>
		/// <param name="audioFactory">reference to the AudioFactory object</param>
		/// <param name="srsClient">SRSClient object</param>
		public SRSDefinitionSound(CxHDAudioFactory audioFactory, SRSClient srsClient) :
			base("SRSDefinitionSound", audioFactory)
		{
			_srsClient = srsClient;
			_srsClient.SRSEffectsEnable.SubscribeToPropertyChanges(SRSClientPropertyChanged);
			_srsClient.SRSProfileSelector.SubscribeToPropertyChanges(SRSClientPropertyChanged);
		}

		/// <summary>
		/// Deconstructor of the class.
		/// </summary>
		~SRSDefinitionSound()
		{
			// The finalizer can run on an object whose constructor threw before this field was
			// set.
			if (_srsClient != null)
			{
				_srsClient.SRSEffectsEnable.UnsubscribeFromPropertyChanges(SRSClientPropertyChanged);
				_srsClient.SRSProfileSelector.UnsubscribeFromPropertyChanges(SRSClientPropertyChanged);
			}
		}

		/// <summary>
		/// This function will get called when a watched SRS client property changes.
		/// </summary>
		/// <param name="sender">source of the change notification</param>
		/// <param name="e">event arguments</param>
		private void SRSClientPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Turning effects on or off changes both whether the slider is enabled and the value
			// it shows, since the getter returns 0 while disabled.
			if (sender == _srsClient.SRSEffectsEnable && e.PropertyName == "IsFeatureON")
			{
				FirePropertyChanged("IsFeatureEnabled");
				FirePropertyChanged("CurrentValue");
			}
			// A preset change only alters the stored level, so the enabled state needs no new
			// notification.
			if (sender == _srsClient.SRSProfileSelector && e.PropertyName == "SelectedItem")
			{
				FirePropertyChanged("CurrentValue");
			}
		}

		/// <summary>
		/// Common property for Definition Sound
		/// </summary>
		public override double CurrentValue
		{
			get
			{
				try
				{
					// While effects are off the slider shows 0 rather than the profile's stored
					// level.
					if (IsFeatureEnabled == true)
					{
						return _srsClient.Profile.DefinitionLevel;
					}
					else
					{
						return 0;
					}
				}
				catch (Exception ex)
				{
					SmartAudioLog.Log("SRSDefinitionSound::CurrentValue:get", Severity.Error, ex);
				}
				// Reached only after a failed read, so errors also show as 0.
				return 0;
			}
			set
			{
				try
				{
					// Writes made while effects are off are dropped, which keeps the profile's
					// level from being overwritten by the 0 shown.
					if (IsFeatureEnabled == true)
					{
						// The slider's double is truncated toward zero, so 7.9 is stored as 7.
						_srsClient.Profile.DefinitionLevel = (short)value;
					}
				}
				catch (Exception ex)
				{
					SmartAudioLog.Log("SRSDefinitionSound::CurrentValue:set", Severity.Error, ex);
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
				return _srsClient.SRSEffectsEnable.IsFeatureON;
			}
		}
	}
}
