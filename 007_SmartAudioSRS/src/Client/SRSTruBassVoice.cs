/*
 * A TruBass level control that reads and writes the voice or the music SRS interface, depending on
 * the mode selector's current mode. The control works only while the effects toggle reports SRS
 * on. It listens to the toggle and to the mode selector so that bound UI re-reads the value
 * whenever either one changes.
 */
using System;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using System.ComponentModel;

namespace SmartAudio.SRS.Client
{
    //---------------------------------------------------------------------
    //    A SRS TruBass client.
    //---------------------------------------------------------------------
    public class SRSTruBassVoice : RangeObject
    {
        SRSClient _SRSClient = null;

        //-----------------------------------------------------------------
        public SRSTruBassVoice(CxHDAudioFactory audioFactory, SRSClient srsClient) : base("SRSTruBassVoice", audioFactory)
        {
            _SRSClient = srsClient;
            // Subscribing here requires that the client's effects toggle and voice mode selector
            // already exist when this control is built.
            _SRSClient.SRSEffectsEnable.SubscribeToPropertyChanges(SRSClientPropertyChanged);
            _SRSClient.VoiceModeSelector.SubscribeToPropertyChanges(SRSClientPropertyChanged);
        }

        //-----------------------------------------------------------------
        ~SRSTruBassVoice()
        {
            // Detaches both subscriptions made in the constructor.
            if (_SRSClient != null)
            {
                _SRSClient.SRSEffectsEnable.UnsubscribeFromPropertyChanges(SRSClientPropertyChanged);
                _SRSClient.VoiceModeSelector.UnsubscribeFromPropertyChanges(SRSClientPropertyChanged);
            }
        }

        //-----------------------------------------------------------------
        void SRSClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // IsFeatureEnabled is derived from IsFeatureON, so both it and the value it gates are
            // re-announced.
            if (sender == _SRSClient.SRSEffectsEnable && e.PropertyName == "IsFeatureON")
            {
                FirePropertyChanged("IsFeatureEnabled");
                FirePropertyChanged("CurrentValue");
            }

            // A mode switch changes which interface backs the value, so only the value is re-read.
            if (sender == _SRSClient.VoiceModeSelector && e.PropertyName == "SelectedItem")
            {
                FirePropertyChanged("CurrentValue");
            }

        }

        #region Interface RangeObject Members
        //-----------------------------------------------------------------
        public override double CurrentValue
        {
            get
            {
                try
                {
                    // The level is read from either interface only while SRS is on; otherwise the
                    // control shows 0.
                    if (IsFeatureEnabled)
                    {
                        if (_SRSClient.VoiceModeSelector.IsVoice() == true)
                            return _SRSClient.SRSVoiceInterface.TruBassLevel;
                        else
                            return _SRSClient.SRSMusicInterface.TruBassLevel;
                    }
                    return 0;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("SRSTruBassVoice::CurrentValue:get", Severity.ERROR, exception);
                    return 0;
                }
            }

            set
            {
                try
                {
                    // While SRS is off the write is dropped, and the setter raises no notification
                    // either way.
                    if (IsFeatureEnabled)
                    {
                        // The cast to short drops the fraction, e.g. 7.9 is stored as 7 and -3.7
                        // as -3.
                        if (_SRSClient.VoiceModeSelector.IsVoice() == true)
                            _SRSClient.SRSVoiceInterface.TruBassLevel = (short)value;
                        else
                            _SRSClient.SRSMusicInterface.TruBassLevel = (short)value;
                    }
                }
                catch (Exception exception)
                {
                    // A failure is logged and swallowed, so the caller sees no error and the
                    // stored level is left as it was.
                    SmartAudioLog.Log("SRSTruBassVoice::CurrentValue:set", Severity.ERROR, exception);
                }
            }
        }

        //-----------------------------------------------------------------
        public override bool IsFeatureEnabled
        {
            get
            {
                // Follows the live SRS on/off state, not endpoint availability alone.
                return _SRSClient.SRSEffectsEnable.IsFeatureON;
            }
        }
        #endregion
    }
}
