/*
 * Exposes the MaxxSpace on/off switch as a toggle over WavesAPI.MaxxSpaceOn that can be changed
 * only when the effects are enabled and on, and headphones are the selected output mode. Accepted
 * writes notify WavesSaveSettings. The class listens to EffectsEnable, ProfileSelector and
 * OutputModeSelector. Each relevant change raises the enabled state, the value and the disabled
 * tooltip again. DisabledToolTip gives text only when the effects allow the feature but the output
 * is not headphones, so the tooltip explains that one blocked case and is empty otherwise.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Permissions;
using System.Windows;
using CxHDAudioAPILib;
using MaxxAudioWrapperLib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Localization;
using SmartAudio.Core.Interfaces;
using System.Windows.Controls;

namespace SmartAudio.Waves.Client
{
    //This attaches WavesMaxxSpaceON/OFF button facility -a toggle check box
    public class WavesMaxxSpaceOn : ToggleObject
    {
        /// <summary>
        /// Shared client whose EffectsEnable, ProfileSelector and OutputModeSelector must exist
        /// before construction.
        /// </summary>
        WavesClient _WavesClient;

        public WavesMaxxSpaceOn(IClientManager clientManager, WavesClient wavesClient)
            : base("WavesMaxxSpaceOn", clientManager.AudioFactory)
        {
            _WavesClient = wavesClient;
            _clientManager = clientManager;
            _WavesClient.EffectsEnable.SubscribeToPropertyChanges(ClientPropertyChanged);
            _WavesClient.ProfileSelector.SubscribeToPropertyChanges(ClientPropertyChanged);
            _WavesClient.OutputModeSelector.SubscribeToPropertyChanges(ClientPropertyChanged);
        }

        ~WavesMaxxSpaceOn()
        {
            // Skips the unsubscribe when construction failed before the client was stored.
            if (_WavesClient != null)
            {
                _WavesClient.EffectsEnable.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
                _WavesClient.ProfileSelector.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
                _WavesClient.OutputModeSelector.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
            }
        }

        private void ClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change of output mode can switch headphone support on or off, so it is handled in
            // the same way as a profile change.
            if ((sender == _WavesClient.EffectsEnable &&
                e.PropertyName == "IsFeatureON") ||
                (sender == _WavesClient.ProfileSelector &&
                    e.PropertyName == "SelectedItem") ||
                (sender == _WavesClient.OutputModeSelector &&
                    e.PropertyName == "SelectedItem"))
            {
                FirePropertyChanged("IsFeatureEnabled");
                FirePropertyChanged("IsFeatureON");
                // The tooltip depends on both the parent state and headphone support, so it is
                // raised whenever either can change.
                FirePropertyChanged("DisabledToolTip");
            }
            
        }

        public override bool IsFeatureON
        {
            get
            {
                try
                {
                    return _WavesClient.WavesAPI.MaxxSpaceOn;
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("WavesMaxxSpaceOn::CurrentValue:get", Severity.Error, ex);
                    // A failure is logged and the toggle reads as off.
                    return false;
                }
            }

            set
            {
                try
                {
                    // Can only set the ON & OFF facility when the Master Nic Effects are selected and the facility is enhancer enabled
                    if (IsFeatureEnabled)
                    {
                        // Reached only with the effects enabled and on, and headphones selected;
                        // otherwise the value is dropped with no event.
                        _WavesClient.WavesAPI.MaxxSpaceOn = value;
                        // Passing this marks the settings as changed in SaveSettings.
                        _WavesClient.WavesSaveSettings.WavesPropertyChanged(this);
                        FirePropertyChanged("IsFeatureON");
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("WavesMaxxSpaceOn::CurrentValue:set", Severity.Error, ex);
                }
            }
        }

        //Parent feature is enabled and headphones are selected
        public override bool IsFeatureEnabled => IsParentFeatureEnabled && IsFeatureSupported;

        /// <summary>
        /// Requires EffectsEnable to be both enabled and on; the sibling toggles check only its on
        /// state.
        /// </summary>
        public bool IsParentFeatureEnabled => (_WavesClient.EffectsEnable.IsFeatureEnabled && _WavesClient.EffectsEnable.IsFeatureON);
        /// <summary>
        /// Headphone selection is read from OutputModeSelector on each call, so the result follows
        /// the currently selected output.
        /// </summary>
        public bool IsFeatureSupported => _WavesClient.OutputModeSelector.AreHeadphonesSelected;

        public String DisabledToolTip
        {
            get
            {
                // Example: effects on with speakers selected gives the tooltip text; effects off
                // gives null whatever the output, and headphones selected gives null.
                if (!IsFeatureSupported && IsParentFeatureEnabled)
                {
                    return WavesLocalizableStrings.NamedStrings.WavesMaxxSpaceDisabledToolTip;
                }

                return null;
            }
        }
    }
}
