/*
 * Offers the microphone MaxxBeam mode as three localized labels. The off label maps to
 * kMaxxBeamUnknown, and off is expressed through the API's MaxxBeamOn flag rather than as a mode.
 * The getter checks that flag before asking for the mode. The setter either clears the flag or
 * sets the mode and then raises the flag. Writes are allowed only while microphone effects are on
 * and no microphone jack is plugged in. Changes on the client, the microphone effects switch or
 * the microphone profile re-raise IsFeatureEnabled and SelectedItem.
 */
using MaxxAudioWrapperLib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Waves.Client
{
	public class WavesMicrophoneMaxxBeamSelector : ItemSelector<string, eMaxxBeamMode>
	{
		private WavesClient _WavesClient;

		/// <summary>
		/// Creates a microphone MaxxBeam selector. Populates the selector with the fixed set of 
		/// MaxxBeam values.
		/// </summary>
		/// <param name="clientManager">client manager</param>
		public WavesMicrophoneMaxxBeamSelector(IClientManager clientManager, WavesClient wavesClient)
			: base("WavesMicrophoneMaxxBeamSelector", clientManager.AudioFactory)
		{
			_WavesClient = wavesClient;
			// The client itself is watched for IsExternalMicrophone notices, since jack state
			// feeds IsFeatureEnabled. The other two sources cover the effects switch and profile
			// changes.
			_WavesClient.SubscribeToPropertyChanges(new System.ComponentModel.PropertyChangedEventHandler(ClientPropertyChanged));
			_WavesClient.MicrophoneEffectsEnable.SubscribeToPropertyChanges(new System.ComponentModel.PropertyChangedEventHandler(ClientPropertyChanged));
			_WavesClient.MicrophoneProfileSelector.SubscribeToPropertyChanges(new System.ComponentModel.PropertyChangedEventHandler(ClientPropertyChanged));
			RefreshProfiles();
		}

		~WavesMicrophoneMaxxBeamSelector()
		{
			if (_WavesClient != null)
			{
				_WavesClient.UnsubscribeFromPropertyChanges(new System.ComponentModel.PropertyChangedEventHandler(ClientPropertyChanged));
				_WavesClient.MicrophoneEffectsEnable.UnsubscribeFromPropertyChanges(new System.ComponentModel.PropertyChangedEventHandler(ClientPropertyChanged));
				_WavesClient.MicrophoneProfileSelector.UnsubscribeFromPropertyChanges(new System.ComponentModel.PropertyChangedEventHandler(ClientPropertyChanged));
			}
		}

		private void ClientPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Any one of these three sender and property pairs triggers a refresh of both
			// properties.
			if ((sender == _WavesClient && e.PropertyName == "IsExternalMicrophone") ||
			    (sender == _WavesClient.MicrophoneEffectsEnable && e.PropertyName == "IsFeatureON") ||
			    (sender == _WavesClient.MicrophoneProfileSelector && e.PropertyName == "SelectedItem"))
			{
				FirePropertyChanged(nameof(IsFeatureEnabled));
				FirePropertyChanged(nameof(SelectedItem));
			}
		}

		public override bool OnLanguageChanged(object reserved)
		{
			// Rebuilds the localized labels, then re-announces the list and the selection.
			RefreshProfiles();
			FirePropertyChanged("ItemsCollection");
			FirePropertyChanged(nameof(SelectedItem));
			return base.OnLanguageChanged(reserved);
		}

		/// <summary>
		/// Populates the selector with the fixed set of MaxxBeam values.
		/// </summary>
		public void RefreshProfiles()
		{
			Clear();
			// kMaxxBeamUnknown stands for off in both directions: the getter reports it when the
			// beam is off, and the setter treats it as the request to turn the beam off.
			AddItem(WavesLocalizableStrings.NamedStrings.WavesMaxxBeamOffLabel, eMaxxBeamMode.kMaxxBeamUnknown);
			AddItem(WavesLocalizableStrings.NamedStrings.WavesMaxxBeamSingleSpeakerLabel, eMaxxBeamMode.kMaxxBeamSingleSpeaker);
			AddItem(WavesLocalizableStrings.NamedStrings.WavesMaxxBeamConferenceLabel, eMaxxBeamMode.kMaxxBeamConferenceMode);
		}

		/// <summary>
		/// Selects the microphone MaxxBeam profile by name.
		/// </summary>
		public override string SelectedItem
		{
			get
			{
				try
				{
					eMaxxBeamMode beamMode = eMaxxBeamMode.kMaxxBeamUnknown;
					// When the beam is off, the mode query is skipped and beamMode stays Unknown,
					// which maps to the Off label. For example, with MaxxBeamOn false the Off
					// label is returned whatever mode the API still holds.
					if (_WavesClient.WavesAPI.MaxxBeamOn)
					{
						_WavesClient.WavesAPI.GetMaxxBeamMode(ref beamMode);
					}
					return LookupKeyFromValue(beamMode);
				}
				catch (System.Exception ex)
				{
					SmartAudioLog.Log("WavesMicrophoneMaxxBeamSelector::SelectedItem:get", Severity.Error, ex);
				}
				// Only reached after a logged exception.
				return "";
			}
			set
			{
				try
				{
					if (IsFeatureEnabled && value != null)
					{
						eMaxxBeamMode val = LookupValueInMap(value);
						// Choosing Off only clears the flag, and the previous mode stays stored in
						// the API.
						if (val == eMaxxBeamMode.kMaxxBeamUnknown)
						{
							_WavesClient.WavesAPI.MaxxBeamOn = false;
						}
						else
						{
							// The mode is set before the flag is raised, so the beam turns on
							// already in the requested mode.
							_WavesClient.WavesAPI.SetMaxxBeamMode(val); 
							_WavesClient.WavesAPI.MaxxBeamOn = true;
						}
						SelectedValue = val;
						// Saves go to the microphone settings object, not the playback one.
						_WavesClient.MicrophoneSaveSettings.WavesPropertyChanged(this);
						FirePropertyChanged(nameof(SelectedItem));
					}
				}
				catch (System.Exception ex)
				{
					SmartAudioLog.Log("WavesMicrophoneMaxxBeamSelector::SelectedItem:set", Severity.Error, ex);
				}
			}
		}

		/// <summary>
		/// Gets the current MaxxBeam mode.
		/// </summary>
		public eMaxxBeamMode CurrentValue
		{
			get
			{
				return SelectedValue;
			}
		}

		/// <summary>
		/// Indicates whether the selector is enabled.
		/// </summary>
		public override bool IsFeatureEnabled
		{
			get
			{
				// For example, with effects on but a jack plugged in, the selector reports
				// disabled and the setter ignores writes.
				return _WavesClient.MicrophoneEffectsEnable.IsFeatureON && !_WavesClient.IsMicrophoneJackPluggedIn;
			}
		}
	}
}
