/*
 * Exposes the voice-mode dialog clarity level as a range value backed by
 * SRSVoiceInterface.Clarity. It is enabled only when SRS effects are on, ambient noise monitoring
 * is off and the voice mode selector reports voice, so this control and the ambient noise
 * monitoring toggle are never enabled together. The constructor subscribes to all three sources,
 * and the handler turns each relevant change into IsFeatureEnabled and CurrentValue notifications.
 * While disabled, reads return 0 and writes are ignored, and device errors are logged instead of
 * thrown.
 */
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Localization.Properties;
using System;
using System.ComponentModel;

namespace SmartAudio.SRS.Client
{
    //RANGE OBJECT
    public class SRSDialogClarityVoice : RangeObject
    {
        private SRSClient _SRSClient;
            /// <summary>
            /// Its IsFeatureON gates this control; the handler matches senders by reference, so
            /// notifications count only when they come from this exact instance.
            /// </summary>
            private SRSAmbientNoiseMonitoring _SRSAmbientNoiseMonitoring;

        #region Constructor and Destructor
        public SRSDialogClarityVoice(CxHDAudioFactory audioFactory, SRSClient SRSClient,
            SRSAmbientNoiseMonitoring SRSAmbientNoiseMonitoring)
            : base("SRSDialogClarityVoice", (CxHDAudioFactory)audioFactory)
        {
            _SRSClient = SRSClient;

            _SRSAmbientNoiseMonitoring = SRSAmbientNoiseMonitoring;

            _SRSClient.SRSEffectsEnable.SubscribeToPropertyChanges(new PropertyChangedEventHandler(SRSClientPropertyChanged));
            // Subscribing to the toggle itself, not only to the client, lets this control react
            // when the user switches ambient noise monitoring on or off.
            _SRSAmbientNoiseMonitoring.SubscribeToPropertyChanges(new PropertyChangedEventHandler(SRSClientPropertyChanged));

            _SRSClient.VoiceModeSelector.SubscribeToPropertyChanges(new PropertyChangedEventHandler(SRSClientPropertyChanged));
        }

        /// <summary>
        /// Each unsubscribe is guarded on its own, so a missing effects switch or selector does not
        /// stop the other handlers from being removed.
        /// </summary>
        ~SRSDialogClarityVoice()
        {
            if (_SRSClient != null && _SRSClient.SRSEffectsEnable != null)
                _SRSClient.SRSEffectsEnable.UnsubscribeFromPropertyChanges(new PropertyChangedEventHandler(SRSClientPropertyChanged));
            
            if (_SRSAmbientNoiseMonitoring != null)
                _SRSAmbientNoiseMonitoring.UnsubscribeFromPropertyChanges(new PropertyChangedEventHandler(SRSClientPropertyChanged));

            if (_SRSClient != null && _SRSClient.VoiceModeSelector != null)
                _SRSClient.VoiceModeSelector.UnsubscribeFromPropertyChanges(new PropertyChangedEventHandler(SRSClientPropertyChanged));
        }

        /// <summary>
        /// The effects switch and the ambient toggle report through IsFeatureON, and the voice mode
        /// selector reports through SelectedItem. Any of them can change both whether the control
        /// is enabled and what CurrentValue returns.
        /// </summary>
        private void SRSClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == _SRSClient.SRSEffectsEnable)
            {
                if (e.PropertyName == "IsFeatureON")
                {
                    FirePropertyChanged("IsFeatureEnabled");
                    FirePropertyChanged("CurrentValue");
                }
            }
            if (sender == _SRSAmbientNoiseMonitoring)
            {
                if (e.PropertyName == "IsFeatureON")
                {
                    FirePropertyChanged("IsFeatureEnabled");
                    FirePropertyChanged("CurrentValue");
                }
            }
            if (sender == _SRSClient.VoiceModeSelector)
            {
                if (e.PropertyName == "SelectedItem")
                {
                    FirePropertyChanged("IsFeatureEnabled");
                    FirePropertyChanged("CurrentValue");
                }
            }
        }
        #endregion

        #region Public Properties and Methods

        #region Output Gain
        public override double CurrentValue
        {
            get
            {
                try
                {
                    // When disabled, the getter falls through to 0, the same value returned when
                    // the read throws.
                    if (IsFeatureEnabled) return _SRSClient.SRSVoiceInterface.Clarity;
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("SRSDialogClarityVoice::CurrentValue:get", Severity.Error, "Failed to get value in SRS APO", ex);
                }
                return 0;
            }
            set
            {
                try
                {
                    // The cast truncates toward zero, so 7.9 is stored as 7 and -2.5 as -2; writes
                    // made while disabled are dropped.
                    if (IsFeatureEnabled) _SRSClient.SRSVoiceInterface.Clarity = (short)value;
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("SRSDialogClarityVoice::CurrentValue:set", Severity.Error, "Failed to set value in SRS APO", ex);
                }
            }
        }
        #endregion

        #region IsFeatureEnabled
        public override bool IsFeatureEnabled
        {
            get
            {
                // Example: effects on and voice mode selected, but ambient noise monitoring on,
                // gives false.
                return ((_SRSClient.SRSEffectsEnable.IsFeatureON) && (!_SRSAmbientNoiseMonitoring.IsFeatureON) && (_SRSClient.VoiceModeSelector.IsVoice()));
            }
        }
        #endregion

        #endregion
    }
}
