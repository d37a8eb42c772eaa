/*
 * Exposes an on/off switch for ambient noise monitoring on the SRS voice interface, usable only
 * while SRS effects are on and the voice mode selector reports voice. The constructor subscribes
 * to the effects switch and the voice mode selector. The handler turns their changes into
 * IsFeatureEnabled and IsFeatureON notifications so bound views re-read both. Reads and writes
 * pass straight through to SRSVoiceInterface.AmbientNoiseMonitoring, and failures are logged
 * rather than thrown.
 */
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Localization.Properties;
using System;
using System.ComponentModel;
using CxHDAudioAPILib;

namespace SmartAudio.SRS.Client
{
    //TOGGLE OBJECT
    public class SRSAmbientNoiseMonitoring : ToggleObject
    {
        /// <summary>
        /// Shared SRS client that supplies the effects switch, the voice mode selector and the
        /// voice interface this toggle reads and writes.
        /// </summary>
        private SRSClient _srsClient;

        public SRSAmbientNoiseMonitoring(CxHDAudioFactory audioFactory, SRSClient SRSClient) : base("SRSAmbientNoiseMonitoring", (CxHDAudioFactory)audioFactory)
        {
            _srsClient = SRSClient;

            // Both subscriptions use one handler, which tells the two sources apart by comparing
            // the sender.
            _srsClient.SRSEffectsEnable.SubscribeToPropertyChanges(new PropertyChangedEventHandler(SRSClientPropertyChanged));

            _srsClient.VoiceModeSelector.SubscribeToPropertyChanges(new PropertyChangedEventHandler(SRSClientPropertyChanged));
        }

        /// <summary>
        /// Removes the two handlers added in the constructor; delegates built from the same method
        /// and instance compare equal, so the fresh instances match the originals.
        /// </summary>
        ~SRSAmbientNoiseMonitoring()
        {
            if (_srsClient != null)
            {
                _srsClient.SRSEffectsEnable.UnsubscribeFromPropertyChanges(new PropertyChangedEventHandler(SRSClientPropertyChanged));

                _srsClient.VoiceModeSelector.UnsubscribeFromPropertyChanges(new PropertyChangedEventHandler(SRSClientPropertyChanged));
            }
        }

        private void SRSClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change in either source can flip IsFeatureEnabled, and IsFeatureON reads false
            // whenever that is false, so both names are raised together.
            if (sender == _srsClient.SRSEffectsEnable)
            {
                if (e.PropertyName == "IsFeatureON")
                {
                    FirePropertyChanged("IsFeatureEnabled");
                    FirePropertyChanged("IsFeatureON");
                }
            }
            if (sender == _srsClient.VoiceModeSelector)
            {
                if (e.PropertyName == "SelectedItem")
                {
                    FirePropertyChanged("IsFeatureEnabled");
                    FirePropertyChanged("IsFeatureON");
                }
            }
        }

        #region  IsFeatureOn
        public override bool IsFeatureON
        {
            get
            {
                try
                {
                    // When disabled, the voice interface is not read and the getter falls through
                    // to false.
                    if (IsFeatureEnabled) return _srsClient.SRSVoiceInterface.AmbientNoiseMonitoring;
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("SRSAmbientNoiseMonitoring::IsFeatureON:get", Severity.Error,
                        "Failed to get value in SRS APO", ex);
                }
                return false;
            }
            set
            {
                try
                {
                    // Writes made while disabled are dropped silently, and the change notification
                    // fires only after the write succeeds.
                    if (IsFeatureEnabled)
                    {
                        _srsClient.SRSVoiceInterface.AmbientNoiseMonitoring = value;
                        FirePropertyChanged("IsFeatureON");
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("SRSAmbientNoiseMonitoring::IsFeatureON:set", Severity.Error,
                        "Failed to get value in SRS APO", ex);
                }
            }
        }
        #endregion

            /// <summary>
            /// Example: effects on but voice mode not selected gives false, which also forces
            /// IsFeatureON to read false.
            /// </summary>
            public override bool IsFeatureEnabled
            {
                get
                {
                    return ((_srsClient.SRSEffectsEnable.IsFeatureON) && (_srsClient.VoiceModeSelector.IsVoice()));
                }
            }
    }
}
