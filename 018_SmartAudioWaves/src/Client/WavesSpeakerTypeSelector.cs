/*
 * Offers speaker type (Headphones, External Speakers) as localized labels. The type is read from
 * and written to the shared WavesOutputModeSelector. While that selector reports a Disabled type,
 * the getter returns the last label it saw and writes are refused. Changes to the effects switch,
 * or to SpeakerType or SpeakerSize on the output mode selector, re-raise IsFeatureEnabled and
 * SelectedItem. IsHeadphonesSelected and IsExternalSpeakersSelected map the current label back to
 * its value.
 */
using MaxxAudioWrapperLib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Waves.Client
{
	public class WavesSpeakerTypeSelector : ItemSelector<string, WavesOutputModeSelector.eSpeakerTypes>
	{
		private WavesClient _WavesClient;
		private WavesOutputModeSelector _WavesOutputModeSelector;
		/// <summary>
		/// Fallback label for a Disabled type. It is set only by the getter and keeps the text as
		/// stored.
		/// </summary>
		private string _LastSpeakerType = WavesLocalizableStrings.NamedStrings.Headphones;

		/// <summary>
		/// Creates a speaker type selector. Populates the selector with the 
		/// fixed set of speaker type values.
		/// </summary>
		/// <param name="clientManager">client manager</param>
		public WavesSpeakerTypeSelector(IClientManager clientManager, WavesClient wavesClient, WavesOutputModeSelector wavesOutputModeSelector)
			: base("WavesSpeakerTypeSelector", clientManager.AudioFactory)
		{
			_WavesClient = wavesClient;
			_WavesOutputModeSelector = wavesOutputModeSelector;
			_WavesClient.EffectsEnable.SubscribeToPropertyChanges(new System.ComponentModel.PropertyChangedEventHandler(WavesClientPropertyChanged));
			_WavesOutputModeSelector.SubscribeToPropertyChanges(new System.ComponentModel.PropertyChangedEventHandler(ExternalSpeakerPropertyChanged));
			RefreshProfiles();
		}

		/// <summary>
		/// Detaches both handlers added in the constructor.
		/// </summary>
		~WavesSpeakerTypeSelector()
		{
			_WavesClient.EffectsEnable.UnsubscribeFromPropertyChanges(new System.ComponentModel.PropertyChangedEventHandler(WavesClientPropertyChanged));
			_WavesOutputModeSelector.UnsubscribeFromPropertyChanges(new System.ComponentModel.PropertyChangedEventHandler(ExternalSpeakerPropertyChanged));
		}

		private void WavesClientPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (sender == _WavesClient.EffectsEnable)
			{
				if (e.PropertyName == "IsFeatureON")
				{
					FirePropertyChanged(nameof(IsFeatureEnabled));
					FirePropertyChanged(nameof(SelectedItem));
				}
			}
		}

		private void ExternalSpeakerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (sender == _WavesOutputModeSelector)
			{
				// Either property change refreshes availability and selection, since both come
				// from the output mode selector.
				if (e.PropertyName == nameof(WavesOutputModeSelector.SpeakerType) || e.PropertyName == nameof(WavesOutputModeSelector.SpeakerSize))
				{
					FirePropertyChanged(nameof(IsFeatureEnabled));
					FirePropertyChanged(nameof(SelectedItem));
				}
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
		/// Populates the selector with the fixed set of speaker type values.
		/// </summary>
		public void RefreshProfiles()
		{
			Clear();
			AddItem(WavesLocalizableStrings.NamedStrings.Headphones, WavesOutputModeSelector.eSpeakerTypes.Headphones);
			AddItem(WavesLocalizableStrings.NamedStrings.ExternalSpeakers, WavesOutputModeSelector.eSpeakerTypes.ExternalSpeakers);
		}

		/// <summary>
		/// Selects the speaker type by name.
		/// </summary>
		public override string SelectedItem
		{
			get
			{
				try
				{
					// Disabled has no label in the map, so the cached label is returned instead.
					if (_WavesOutputModeSelector.SpeakerType == WavesOutputModeSelector.eSpeakerTypes.Disabled)
					{
						return _LastSpeakerType;
					}
					// Every successful read refreshes the cache used while the type is Disabled.
					_LastSpeakerType = LookupKeyFromValue(_WavesOutputModeSelector.SpeakerType);
					return _LastSpeakerType;
				}
				catch (System.Exception ex)
				{
					SmartAudioLog.Log("WavesSpeakerTypeSelector::SelectedItem:get", Severity.Error, ex);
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
						// Unlike the size selector, the setter leaves _LastSpeakerType alone. The
						// cache catches up on the next getter read.
						_WavesOutputModeSelector.SpeakerType = LookupValueFromKey(value);
						FirePropertyChanged(nameof(SelectedItem));
					}
				}
				catch (System.Exception ex)
				{
					SmartAudioLog.Log("WavesSpeakerTypeSelector::SelectedItem:set", Severity.Error, ex);
				}
			}
		}

		/// <summary>
		/// Raw type from the output mode selector, which can be Disabled, unlike SelectedItem.
		/// </summary>
		public WavesOutputModeSelector.eSpeakerTypes SpeakerType
		{
			get
			{
				return _WavesOutputModeSelector.SpeakerType;
			}
		}

		/// <summary>
		/// Indicates whether the selector is enabled.
		/// </summary>
		public override bool IsFeatureEnabled
		{
			get
			{
				// Both conditions must hold: effects on, and a type other than Disabled.
				return _WavesClient.EffectsEnable.IsFeatureON && _WavesOutputModeSelector.SpeakerType != WavesOutputModeSelector.eSpeakerTypes.Disabled;
			}
		}

		public bool IsHeadphonesSelected
		{
			get
			{
				// Goes through SelectedItem, so while the type is Disabled the answer reflects the
				// cached label. For example, after Headphones was read and the type turns
				// Disabled, this still returns true.
				return LookupValueFromKey(SelectedItem) == WavesOutputModeSelector.eSpeakerTypes.Headphones;
			}
		}

		public bool IsExternalSpeakersSelected
		{
			get
			{
				// Same path as IsHeadphonesSelected. Both can be false only if SelectedItem yields
				// a label that maps to neither type.
				return LookupValueFromKey(SelectedItem) == WavesOutputModeSelector.eSpeakerTypes.ExternalSpeakers;
			}
		}
	}
}
