/*
 * Exposes the WavesAPI's MaxxStereoOn setting as a toggle whose availability depends on other
 * controls. The EffectsEnable switch must be both enabled and on. When
 * WavesClient.IsMaxxAudio4Installed() is true, internal or external speakers must also be selected
 * in OutputModeSelector. The constructor subscribes to EffectsEnable, ProfileSelector and
 * OutputModeSelector, and each relevant change re-announces IsFeatureEnabled, IsFeatureON and
 * DisabledToolTip so bindings read all three derived values again. Writes go to the API and then
 * to WavesSaveSettings, and the finalizer drops the three subscriptions.
 */
using System;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using System.ComponentModel;

namespace SmartAudio.Waves.Client
{
    public class WavesMaxxStereoOn : ToggleObject
    {
        private WavesClient _WavesClient = null;

        ////////////////////////////////////////////////////////////////////////////////
        public WavesMaxxStereoOn(IClientManager clientManager, WavesClient wavesClient)
            : base("WavesMaxxStereoOn", clientManager.AudioFactory)
        {
            _WavesClient = wavesClient;
            _clientManager = clientManager;
            _WavesClient.EffectsEnable.SubscribeToPropertyChanges(ClientPropertyChanged);
            _WavesClient.ProfileSelector.SubscribeToPropertyChanges(ClientPropertyChanged);
            _WavesClient.OutputModeSelector.SubscribeToPropertyChanges(ClientPropertyChanged);
        }
        ////////////////////////////////////////////////////////////////////////////////
        ~WavesMaxxStereoOn()
        {
            if (_WavesClient != null)
            {
                _WavesClient.EffectsEnable.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
                _WavesClient.ProfileSelector.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
                _WavesClient.OutputModeSelector.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
            }
        }
        ////////////////////////////////////////////////////////////////////////////////
        private void ClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A profile or output-mode switch can change both the API value and the speaker
            // selection, so all three derived properties are raised together rather than only the
            // one matching the event.
            if (((sender == _WavesClient.EffectsEnable) && (e.PropertyName == "IsFeatureON")) ||
                ((sender == _WavesClient.ProfileSelector) && (e.PropertyName == "SelectedItem")) ||
                ((sender == _WavesClient.OutputModeSelector) && (e.PropertyName == "SelectedItem")))
            {
                FirePropertyChanged("IsFeatureEnabled");
                FirePropertyChanged("IsFeatureON");
                FirePropertyChanged("DisabledToolTip");
            }
        }
        #region Feature Member Variables

        public override bool IsFeatureON
        {
            get
            {
                try
                {
                    // Errors reading the API are logged and reported as off, so a failing API
                    // shows the toggle unchecked instead of throwing into the binding.
                    return _WavesClient.WavesAPI.MaxxStereoOn;
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("WavesMaxxStereoOn::CurrentValue:get", Severity.Error, ex);
                    return false;
                }
            }
            set
            {
                try
                {
                    // When the feature is disabled, the assignment is dropped silently and no
                    // change event is raised, so a bound view keeps showing its own value until it
                    // reads the property again.
                    if (IsFeatureEnabled)
                    {
                        // Order matters here: the API is written first, then WavesSaveSettings is
                        // told this object changed, and only then are listeners notified.
                        _WavesClient.WavesAPI.MaxxStereoOn = value;
                        _WavesClient.WavesSaveSettings.WavesPropertyChanged(this);
                        FirePropertyChanged("IsFeatureON");
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("WavesMaxxStereoOn::CurrentValue:set", Severity.Error, ex);
                }
            }
        }
        /// <summary>
        /// Feature is enabled depends on other features
        /// </summary>
        public override bool IsFeatureEnabled
        {
            get
            {
                bool isEnabled;

                // Example: EffectsEnable is enabled and on, IsMaxxAudio4Installed is true, and no
                // speakers are selected. IsParentFeatureEnabled is true, IsFeatureSupported is
                // false, so the result is false.
                isEnabled = IsParentFeatureEnabled && IsFeatureSupported;

                return isEnabled;
            }
        }

        public bool IsParentFeatureEnabled
        {
            get { return _WavesClient.EffectsEnable.IsFeatureEnabled && _WavesClient.EffectsEnable.IsFeatureON; }
        }

        public bool IsFeatureSupported
        {
            // When IsMaxxAudio4Installed is false, the speaker selection is not checked at all and
            // the feature counts as supported.
            get { return (!WavesClient.IsMaxxAudio4Installed() || _WavesClient.OutputModeSelector.AreInternalSpeakersSelected || _WavesClient.OutputModeSelector.AreExternalSpeakersSelected); }
        }

        public string DisabledToolTip
        {
            // Tooltip text is returned only when the parent switch is active but the output mode
            // rules the feature out; with the parent off, or the feature supported, the result is
            // null.
            get { return (!IsFeatureSupported && IsParentFeatureEnabled) ? WavesLocalizableStrings.NamedStrings.WavesMaxxStereoDisabledToolTip : null; }
        }
        #endregion
    }
}
