/*
 * Exposes the Waves MaxxLeveler on/off switch as a toggle that reads and writes
 * WavesAPI.MaxxLevelerOn through the shared WavesClient. A new value is written only while the
 * playback effects master switch (EffectsEnable) is on. Each accepted write also notifies
 * WavesSaveSettings, so its save button can become enabled. The class listens to EffectsEnable and
 * ProfileSelector, so turning effects on or off, or picking another profile, makes bindings
 * re-read both the enabled state and the value. API failures are logged, and reading then falls
 * back to off.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Windows;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.Utilities;
using MaxxAudioWrapperLib;
using SmartAudio.Core.WinSDKHelpers;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Runtime.InteropServices.ComTypes;
using CxHDAudioAPILib;
using SmartAudio.Core.Shared;
using SmartAudio.Localization;
using System.Runtime.Remoting.Messaging;
using System.Xml.Serialization;

namespace SmartAudio.Waves.Client
{
    public class WavesMaxxLevelerOn : ToggleObject
    {
        /// <summary>
        /// Shared client that holds the API wrapper and the sibling controls this toggle depends
        /// on; its EffectsEnable and ProfileSelector must already exist when the constructor
        /// subscribes to them.
        /// </summary>
        WavesClient _WavesClient;

        public WavesMaxxLevelerOn(IClientManager clientManager, WavesClient wavesClient)
            : base("WavesMaxxLevelerOn", clientManager.AudioFactory)
        {
            _WavesClient = wavesClient;
            _clientManager = clientManager;
            _WavesClient.EffectsEnable.SubscribeToPropertyChanges(ClientPropertyChanged);
            _WavesClient.ProfileSelector.SubscribeToPropertyChanges(ClientPropertyChanged);
        }

        ~WavesMaxxLevelerOn()
        {
            // Covers a constructor that threw before the subscriptions were made, for example when
            // a null client was passed in.
            if (_WavesClient != null)
            {
                _WavesClient.EffectsEnable.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
                _WavesClient.ProfileSelector.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
            }
        }

        private void ClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Selecting a profile can load a different stored value, and EffectsEnable gates
            // IsFeatureEnabled, so both properties are raised again; other property names from
            // these senders are ignored.
            if ((sender == _WavesClient.EffectsEnable &&
                       e.PropertyName == "IsFeatureON") ||
                    (sender == _WavesClient.ProfileSelector &&
                       e.PropertyName == "SelectedItem"))
            {
                FirePropertyChanged("IsFeatureEnabled");
                FirePropertyChanged("IsFeatureON");
            }
        }

        public override bool IsFeatureON
        {
            get
            {
                try
                {
                    return _WavesClient.WavesAPI.MaxxLevelerOn;
                }
                catch (Exception ex)
                {
                    // A failure is logged and the toggle reads as off, so the exception does not
                    // reach the binding.
                    SmartAudioLog.Log("WavesMaxxLevelerOn::CurrentValue:get", Severity.Error, ex);
                    return false;
                }
            }

            set
            {
                try
                {
                    // A write while effects are off is dropped without an API call, a save
                    // notification or a change event.
                    if (IsFeatureEnabled)
                    {
                        _WavesClient.WavesAPI.MaxxLevelerOn = value;
                        // Passing this rather than ProfileSelector sets the changed flag in
                        // SaveSettings, which enables the save button.
                        _WavesClient.WavesSaveSettings.WavesPropertyChanged(this);
                        FirePropertyChanged("IsFeatureON");
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("WavesMaxxLevelerOn::CurrentValue:set", Severity.Error, ex);
                }
            }
        }

        /// <summary>
        /// Depends only on the effects master switch; the selected profile does not affect it.
        /// </summary>
        public override bool IsFeatureEnabled => _WavesClient.EffectsEnable.IsFeatureON;

        public string WavesMaxxLevelerLabel
        {
            get { return _WavesClient.WavesMaxxLevelerLabel; }
        }
    }
}
