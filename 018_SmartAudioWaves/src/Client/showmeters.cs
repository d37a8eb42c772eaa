/*
 * Backs a button that opens the MaxxAudio meters application through
 * WavesClient.OpenMaxxAudioMetersApp. The button is enabled only while a playback endpoint is
 * available and the effects master switch is on. It raises IsFeatureEnabled again whenever
 * EffectsEnable reports an IsFeatureON change.
 */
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

namespace SmartAudio.Waves.Client
{
    //Show Meters - this starts the Maxx Audio Meters application
    public class ShowMeters : AudioClient
    {
        WavesClient _WavesClient;

        public ShowMeters(IClientManager clientManager, WavesClient wavesClient)
            : base("ShowMeters", clientManager.AudioFactory)
        {
            _WavesClient = wavesClient;
            _WavesClient.EffectsEnable.SubscribeToPropertyChanges(WavesClientPropertyChanged);
        }

        ~ShowMeters()
        {
            _WavesClient.EffectsEnable.UnsubscribeFromPropertyChanges(WavesClientPropertyChanged);
        }

        private void WavesClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the effects on/off change matters here, because it is one of the two conditions
            // in IsFeatureEnabled.
            if (sender == _WavesClient.EffectsEnable && e.PropertyName == "IsFeatureON")
            {
                FirePropertyChanged("IsFeatureEnabled");
            }
        }

        /// <summary>
        /// Opens the meters application
        /// </summary>
        public void OnButtonClicked()
        {
            // The click does not check IsFeatureEnabled itself; that is left to the bound button's
            // enabled state.
            _WavesClient.OpenMaxxAudioMetersApp();
        }

        public override bool IsFeatureEnabled => _WavesClient.PlaybackEndpointAvailable && _WavesClient.EffectsEnable.IsFeatureON;
    }
}
