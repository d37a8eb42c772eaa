/*
 * Offers speaker size (Small, Medium, Large) as localized labels. The value is stored in the
 * shared WavesOutputModeSelector, not in the API. While that selector reports a Disabled size, the
 * getter returns the last label it saw and the setter refuses writes, because IsFeatureEnabled is
 * then false. Changes to the effects switch, or to SpeakerType or SpeakerSize on the output mode
 * selector, re-raise IsFeatureEnabled and SelectedItem so views re-read both.
 */
using MaxxAudioWrapperLib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Waves.Client
{
	public class WavesSpeakerSizeSelector : ItemSelector<string, WavesOutputModeSelector.eSpeakerSizes>
	{
		private WavesClient _WavesClient;
		private WavesOutputModeSelector _WavesOutputModeSelector;
		/// <summary>
		/// Fallback label returned while the size is Disabled, refreshed on each successful read or
		/// write. It keeps the text as it was stored and is not rebuilt by OnLanguageChanged.
		/// </summary>
		private string _LastSpeakerSize = WavesLocalizableStrings.NamedStrings.Medium;

		/// <summary>
		/// Creates a speaker size selector. Populates the selector with the 
		/// fixed set of speaker size values.
		/// </summary>
		/// <param name="clientManager">client manager</param>
		public WavesSpeakerSizeSelector(IClientManager clientManager, WavesClient wavesClient, WavesOutputModeSelector wavesOutputModeSelector)
			: base("WavesSpeakerSizeSelector", clientManager.AudioFactory)
		{
			_WavesClient = wavesClient;
			_WavesOutputModeSelector = wavesOutputModeSelector;
			_WavesClient.EffectsEnable.SubscribeToPropertyChanges(new System.ComponentModel.PropertyChangedEventHandler(WavesClientPropertyChanged));
			// The output mode selector is the source of the size, so its notices drive this
			// selector's refresh.
			_WavesOutputModeSelector.SubscribeToPropertyChanges(new System.ComponentModel.PropertyChangedEventHandler(ExternalSpeakerPropertyChanged));
			RefreshProfiles();
		}

		/// <summary>
		/// Detaches both handlers added in the constructor.
		/// </summary>
		~WavesSpeakerSizeSelector()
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
				// Changes to either property re-raise availability and selection, since both are
				// derived from the output mode selector's state.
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
		/// Populates the selector with the fixed set of speaker size values.
		/// </summary>
		public void RefreshProfiles()
		{
			Clear();
			AddItem(WavesLocalizableStrings.NamedStrings.Small, WavesOutputModeSelector.eSpeakerSizes.Small);
			AddItem(WavesLocalizableStrings.NamedStrings.Medium, WavesOutputModeSelector.eSpeakerSizes.Medium);
			AddItem(WavesLocalizableStrings.NamedStrings.Large, WavesOutputModeSelector.eSpeakerSizes.Large);
		}

		/// <summary>
		/// Selects the speaker size by name.
		/// </summary>
		public override string SelectedItem
		{
			get
			{
				try
				{
					// Disabled has no label in the map, so the cached label stands in. For
					// example, Medium was last read, the size becomes Disabled, and Medium is
					// still shown.
					if (_WavesOutputModeSelector.SpeakerSize == WavesOutputModeSelector.eSpeakerSizes.Disabled)
					{
						return _LastSpeakerSize;
					}
					// Each successful read refreshes the cache, so a later Disabled state shows
					// this size.
					_LastSpeakerSize = LookupKeyFromValue(_WavesOutputModeSelector.SpeakerSize);
					return _LastSpeakerSize;
				}
				catch (System.Exception ex)
				{
					SmartAudioLog.Log("WavesSpeakerSizeSelector::SelectedItem:get", Severity.Error, ex);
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
						// The cache is updated only after the assignment to the output mode
						// selector succeeds.
						_WavesOutputModeSelector.SpeakerSize = LookupValueFromKey(value);
						_LastSpeakerSize = value;
						FirePropertyChanged(nameof(SelectedItem));
					}
				}
				catch (System.Exception ex)
				{
					SmartAudioLog.Log("WavesSpeakerSizeSelector::SelectedItem:set", Severity.Error, ex);
				}
			}
		}

		/// <summary>
		/// Indicates whether the selector is enabled.
		/// </summary>
		public override bool IsFeatureEnabled
		{
			get
			{
				// Both conditions must hold: effects on, and a size other than Disabled.
				return _WavesClient.EffectsEnable.IsFeatureON && _WavesOutputModeSelector.SpeakerSize != WavesOutputModeSelector.eSpeakerSizes.Disabled;
			}
		}
	}
}
