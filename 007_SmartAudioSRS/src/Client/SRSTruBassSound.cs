/*
 * Exposes the TruBass level of the currently applied SRS profile as a numeric range value. It
 * reads and writes SRSClient.Profile, which can change when the profile selection changes. For
 * that reason it listens to both the effects toggle and the profile selector, and it re-announces
 * CurrentValue when either one changes. With effects off, reads give 0.0 and writes are ignored,
 * and exceptions are logged and swallowed.
 */
using System;
using System.ComponentModel;

using CxHDAudioAPILib;
using SmartAudio.SRS.Client;
using SmartAudio.Core;
using SmartAudio.Core.Client;

// SRS PremiumSound
using SRSAPOInterface;
using SmartAudio.Localization;

namespace SmartAudio.SRS.Client
{
    public class SRSTruBassSound : RangeObject
    {
        private SRSClient _srsClient = null;
        #region Class Contructor/Destructor
        public SRSTruBassSound(CxHDAudioFactory audioFactory, SRSClient srsClient)
            :base("SRSTruBassSound", audioFactory)
        {
            _srsClient = srsClient;

            _srsClient.SRSEffectsEnable.SubscribeToPropertyChanges(SRSClientPropertyChanged);
            // Listening to the selector matters because a new selection goes through SetProfile,
            // so the level shown can change without any write here.
            _srsClient.SRSProfileSelector.SubscribeToPropertyChanges(SRSClientPropertyChanged);
        }
        /// <summary>
        /// The finalizer removes both handlers from the client's objects when the client reference
        /// is present.
        /// </summary>
        ~SRSTruBassSound()
        {
            if (_srsClient != null)
            {
                _srsClient.SRSEffectsEnable.UnsubscribeFromPropertyChanges(SRSClientPropertyChanged);
                _srsClient.SRSProfileSelector.UnsubscribeFromPropertyChanges(SRSClientPropertyChanged);
            }
        }
        #endregion

        #region Event Handlers
        private void SRSClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == _srsClient.SRSEffectsEnable)
            {
                switch (e.PropertyName)
                {
                    // The enable flag gates both usability and the value (0.0 when off), so both
                    // names are announced.
                    case "IsFeatureON":
                        FirePropertyChanged("IsFeatureEnabled");
                        FirePropertyChanged("CurrentValue");
                        break;
                }
            }

            if (sender == _srsClient.SRSProfileSelector)
            {
                switch (e.PropertyName)
                {
                    // Only the selection affects this value; other selector property changes are
                    // ignored.
                    case "SelectedItem":
                        FirePropertyChanged("CurrentValue");
                        break;
                }
            }
        }
        #endregion

        #region Properties
        public override double CurrentValue
        {
            get
            {
                try
                {
                    if (IsFeatureEnabled == true)
                    {
                        // The level is read from whatever profile is current at call time, not
                        // from a cached copy.
                        return (double)(_srsClient.Profile.TruBassLevel);
                    }
                    return 0.0;
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SRSTruBassSound::CurrentValue:get", Severity.Error, e);
                    return 0.0;
                }
            }
            set
            {
                try
                {
                    if (IsFeatureEnabled == true)
                    {
                        // The cast to short truncates, so 3.6 is stored as 3 in the current
                        // profile.
                        _srsClient.Profile.TruBassLevel = (short)value;
                    }
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SRSTruBassSound::CurrentValue:set", Severity.Error, e);
                }
            }
        }
        /// <summary>
        /// Unlike TruVolume, only the effects toggle gates this control.
        /// </summary>
        public override bool IsFeatureEnabled
        {
            get { return _srsClient.SRSEffectsEnable.IsFeatureON ; }
        }
        #endregion
    }
}
