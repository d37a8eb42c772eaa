using System;
using System.ComponentModel;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Waves.Client
{
    /// <summary>
    /// This class creates the logic for the Waves MaxxDialog feature
    /// </summary>
    public class WavesMaxxDialogOn : ToggleObject
    {
        #region Constructor

        /// <summary>
        /// Initializes the new instance of the WavesMaxxDialogOn class
        /// </summary>
        public WavesMaxxDialogOn(IClientManager clientManager, WavesClient wavesClient)
            : base("WavesMaxxDialogOn", clientManager.AudioFactory)
        {
            _WavesClient = wavesClient;

            _clientManager = clientManager;

            // Both effects enable and preset selection can change whether this switch is usable
            // and what it reads, so both are watched.
            _WavesClient.EffectsEnable.SubscribeToPropertyChanges(ClientPropertyChanged);
            _WavesClient.ProfileSelector.SubscribeToPropertyChanges(ClientPropertyChanged);
        }

        /// <summary>
        /// Destructor that removes property subscription
        /// </summary>
        ~WavesMaxxDialogOn()
        {
            if(_WavesClient != null)
            {
                _WavesClient.EffectsEnable.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
                _WavesClient.ProfileSelector.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
            }
        }

        #endregion

        #region Private methods and members

        /// <summary>
        /// Reference to the Waves client
        /// </summary>
        private WavesClient _WavesClient;

        private void ClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the effects on/off state and the selected preset matter; other property changes
            // from these sources are ignored.
            if (sender == _WavesClient.EffectsEnable && e.PropertyName == "IsFeatureON" ||
               sender == _WavesClient.ProfileSelector && e.PropertyName == "SelectedItem")
            {
                // Enabled state is refreshed first, then the value, so bindings see the switch's
                // availability before its new state.
                FirePropertyChanged("IsFeatureEnabled");
                FirePropertyChanged("IsFeatureON");
            }
        }

        /// <summary>
        /// This method reports current state of MaxxAudio dialog on of the currently active profile of the currently active device
        /// </summary> 
        /// <returns>
        /// True if the dialog on is enabled and false if it is disabled
        /// </returns>
        private bool GetMaxxDialogOn()
        {
            try
            {
                // The value is read from the API on every get, so it reflects the active profile
                // of the active device rather than a cached copy.
                return _WavesClient.WavesAPI.MaxxDialogOn;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("WavesMaxxDialogOn::CurrentValue:get", Severity.Error, ex);
            }

            // A failed read is logged and shown as off.
            return false;
        }

        /// <summary>
        /// This method sets current state of MaxxAudio dialog on of the currently active profile of the currently active device
        /// </summary> 
        /// <param name="isMaxxDialogOnSelected">
        /// True if the Maxx dialog control will be enabled 
        /// False otherwise
        /// </param>
        private void SetMaxxDialogOn(bool isMaxxDialogOnSelected)
        {
            try
            {
                // Writes are dropped while effects are off, so the switch cannot change state when
                // it is disabled.
                if(IsFeatureEnabled)
                {
                    _WavesClient.WavesAPI.MaxxDialogOn = isMaxxDialogOnSelected;

                    // Marks settings as modified so the save button can enable; passing this
                    // object means it does not count as a profile switch.
                    _WavesClient.WavesSaveSettings.WavesPropertyChanged(this);

                    FirePropertyChanged("IsFeatureON");
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("WavesMaxxDialogOn::CurrentValue:set", Severity.Error, ex);
            }
        }


        #endregion

        #region Public properties

        /// <summary>
        /// Gets and sets the current state of Dialog On checkbox
        /// </summary>
        public override bool IsFeatureON
        {
            get
            {
                return GetMaxxDialogOn();
            }
            set
            {
                SetMaxxDialogOn(value);
            }
        }


        /// <summary>
        /// Gets the current state of Dialog On checkbox enabled flag
        /// </summary>
        public override bool IsFeatureEnabled
        {
            get
            {
                // Dialog On is usable only while the effects switch is on.
                return _WavesClient.EffectsEnable.IsFeatureON;
            }
        }

        #endregion
    }
}
