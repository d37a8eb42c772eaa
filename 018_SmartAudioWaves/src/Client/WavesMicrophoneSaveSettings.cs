using System.ComponentModel;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using SmartAudio.Waves.Resources;

namespace SmartAudio.Waves.Client
{
    /// <summary>
    /// This class implements the wave audio settings persistence
    /// </summary>
    public class WavesMicrophoneSaveSettings : AudioClient
    {
        #region Constructor

        /// <summary>
        /// Initializes the new instance of the MicrophoneSaveSettings class
        /// </summary>
        /// <param name="clientManager">Reference to the client manager the MicrophoneSaveSettings class belongs to</param>
        public WavesMicrophoneSaveSettings(IClientManager clientManager, WavesClient wavesClient)
            : base("MicrophoneSaveSettings", clientManager.AudioFactory)
        {
            _WavesClient = wavesClient;
            _WavesClient.MicrophoneEffectsEnable.SubscribeToPropertyChanges(WavesClientPropertyChanged);
        }

        /// <summary>
        /// Destructor that removes property subscription
        /// </summary>
        ~WavesMicrophoneSaveSettings()
        {
            _WavesClient.MicrophoneEffectsEnable.UnsubscribeFromPropertyChanges(WavesClientPropertyChanged);
        }

        #endregion

        #region Private methods and members

        /// <summary>
        /// Reference to the Waves client
        /// </summary>
        private WavesClient _WavesClient;

        /// <summary>
        /// Indicates whether the device settings have changed since the last save
        /// </summary>
        private bool _settingsChanged;

        private void WavesClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Effects on/off is part of the save button's enabled rule, so its changes must
            // refresh IsFeatureEnabled.
            if (sender == _WavesClient.MicrophoneEffectsEnable && e.PropertyName == "IsFeatureON")
            {
                FirePropertyChanged("IsFeatureEnabled");
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Method called when the system has been restored to its default settings
        /// </summary>
        /// <param name="smartAudioSettings">Current audio settings</param>
        /// <returns>True/False - success/failure</returns>
        public override bool OnRestoreToDefaults(SmartAudioSettings smartAudioSettings)
        {
            // After a restore nothing is unsaved, so the save button turns off until the next
            // change.
            _settingsChanged = false;
            FirePropertyChanged("IsFeatureEnabled");
            return true;
        }

        /// <summary>
        /// This method handles the Save button click
        /// </summary>
        public void OnButtonClicked()
        {
            // Saving goes through the microphone profile selector, which owns the persisted
            // profile.
            _WavesClient.MicrophoneProfileSelector.OnSaveSettings();
        }

        /// <summary>
        /// Determines whether the currently active profile of the currently active capture device has been modified
        /// </summary>
        /// <param name="sender">Contains a reference to the object that triggered the event</param>
        public void WavesPropertyChanged(object sender)
        {
            // A change coming from the profile selector is a load, not an edit, so it clears the
            // unsaved flag; a change from any other sender sets it.
            _settingsChanged = sender != _WavesClient.MicrophoneProfileSelector;
            FirePropertyChanged("IsFeatureEnabled");
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the result whether the fly-out command button is enabled
        /// </summary>
        public override bool IsFeatureEnabled
        {
            get
            {
                // The save button needs all three: a capture device present, microphone effects on
                // and unsaved changes. For example, editing with effects off leaves it disabled.
                return _WavesClient.CaptureEndpointAvailable && _WavesClient.MicrophoneEffectsEnable.IsFeatureON && _settingsChanged;
            }
        }

        #endregion
    }
}
