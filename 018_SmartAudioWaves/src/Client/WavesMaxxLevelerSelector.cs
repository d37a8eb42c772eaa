/*
 * Offers the leveler mode as a list of three localized labels, each mapped to an eLevelerMode
 * value. Reads ask the Waves API for the live mode and map it back to its label. Writes go through
 * only while effects are on: they push the mode to the API, cache it in SelectedValue and notify
 * the save-settings object. Changes to the effects switch or the chosen profile re-raise
 * IsFeatureEnabled and SelectedItem, so bound views read the mode from the API again.
 */
using MaxxAudioWrapperLib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Waves.Client
{
	public class WavesMaxxLevelerSelector : ItemSelector<string, eLevelerMode>
	{
		private WavesClient _WavesClient;

		/// <summary>
		/// Creates a MaxxLeveler selector. Populates the selector with the 
		/// fixed set of MaxxLeveler values.
		/// </summary>
		/// <param name="clientManager">client manager</param>
		public WavesMaxxLevelerSelector(IClientManager clientManager, WavesClient wavesClient)
			: base("WavesMaxxLevelerSelector", clientManager.AudioFactory)
		{
			_WavesClient = wavesClient;
			// Both sources share one handler, which filters on sender and property name.
			_WavesClient.EffectsEnable.SubscribeToPropertyChanges(new System.ComponentModel.PropertyChangedEventHandler(ClientPropertyChanged));
			_WavesClient.ProfileSelector.SubscribeToPropertyChanges(new System.ComponentModel.PropertyChangedEventHandler(ClientPropertyChanged));
			RefreshProfiles();
		}

		/// <summary>
		/// Detaches the handlers added in the constructor. A new delegate for the same method and
		/// target compares equal to the registered one, so the removal matches.
		/// </summary>
		~WavesMaxxLevelerSelector()
		{
			if (_WavesClient != null)
			{
				_WavesClient.EffectsEnable.UnsubscribeFromPropertyChanges(new System.ComponentModel.PropertyChangedEventHandler(ClientPropertyChanged));
				_WavesClient.ProfileSelector.UnsubscribeFromPropertyChanges(new System.ComponentModel.PropertyChangedEventHandler(ClientPropertyChanged));
			}
		}

		private void ClientPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Only these two sender and property pairs matter. Every other notification from
			// either source is ignored.
			if ((sender == _WavesClient.EffectsEnable && e.PropertyName == "IsFeatureON") ||
				(sender == _WavesClient.ProfileSelector && e.PropertyName == "SelectedItem"))
			{
				FirePropertyChanged(nameof(IsFeatureEnabled));
				FirePropertyChanged(nameof(SelectedItem));
			}
		}

		public override bool OnLanguageChanged(object reserved)
		{
			// The labels are localized strings, so the map is rebuilt after a language switch. The
			// list and the selection are then announced again so views pick up the new text.
			RefreshProfiles();
			FirePropertyChanged("ItemsCollection");
			FirePropertyChanged(nameof(SelectedItem));
			return base.OnLanguageChanged(reserved);
		}

		/// <summary>
		/// Populates the selector with the fixed set of MaxxLeveler values.
		/// </summary>
		public void RefreshProfiles()
		{
			Clear();
			AddItem(WavesLocalizableStrings.NamedStrings.WavesMaxxLevelerOffLabel, eLevelerMode.MAXXLEVELER_MODE_OFF);
			AddItem(WavesLocalizableStrings.NamedStrings.WavesMaxxLevelerNormalLabel, eLevelerMode.MAXXLEVELER_MODE_NORMAL);
			AddItem(WavesLocalizableStrings.NamedStrings.WavesMaxxLevelerMidnightLabel, eLevelerMode.MAXXLEVELER_MODE_MIDNIGHT);
		}

		/// <summary>
		/// Selects the MaxxLeveler profile by name.
		/// </summary>
		public override string SelectedItem
		{
			get
			{
				try
				{
					// Starts at OFF and is then filled in by reference from the API.
					eLevelerMode mode = eLevelerMode.MAXXLEVELER_MODE_OFF;
					_WavesClient.WavesAPI.GetMaxxLeveler(ref mode);
					return LookupKeyFromValue(mode);
				}
				catch (System.Exception ex)
				{
					SmartAudioLog.Log("WavesMaxxLevelerSelector::SelectedItem:get", Severity.Error, ex);
				}
				// Reached only after a logged exception, so the view gets an empty label instead
				// of an error.
				return "";
			}
			set
			{
				try
				{
					// A write is dropped without any notification when effects are off or the
					// value is null.
					if (IsFeatureEnabled && value != null)
					{
						eLevelerMode mode = LookupValueInMap(value);
						_WavesClient.WavesAPI.SetMaxxLeveler(mode);
						// The API call comes first. If SetMaxxLeveler throws, neither the cache
						// nor the saved settings change.
						SelectedValue = mode;
						_WavesClient.WavesSaveSettings.WavesPropertyChanged(this);
						FirePropertyChanged(nameof(SelectedItem));
					}
				}
				catch (System.Exception ex)
				{
					SmartAudioLog.Log("WavesMaxxLevelerSelector::SelectedItem:set", Severity.Error, ex);
				}
			}
		}

		/// <summary>
		/// Gets the current MaxxLeveler mode.
		/// </summary>
		public eLevelerMode CurrentValue
		{
			get
			{
				// Returns the value cached by the setter, not a fresh API read, so it can lag
				// behind SelectedItem.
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
				return _WavesClient.EffectsEnable.IsFeatureON;
			}
		}
	}
}
