/*
 * Exposes the dialog clarity level of the active playback profile as a range value for the UI. The
 * value is enabled only when effects are switched on and the selected profile is Movie or Game.
 * The constructor subscribes to property changes on the effects switch and the profile selector,
 * and the finalizer unsubscribes from both. Each relevant change is re-raised as IsFeatureEnabled
 * and CurrentValue changes so bound controls refresh.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using System.ComponentModel;

namespace SmartAudio.SRS.Client
{
    public class SRSDialogClaritySound : RangeObject
    {
        private SRSClient _srsClient;
        private double _lastDialogClarityValue;

        public SRSDialogClaritySound(CxHDAudioFactory audioFactory, SRSClient srsPremiumsoundHDClient)
            : base("SRSDialogClaritySound", audioFactory)
        {
            _srsClient = srsPremiumsoundHDClient;
            _lastDialogClarityValue = 0;
            // Both helpers report through the same handler, which tells them apart by comparing
            // the sender reference.
            _srsClient.SRSEffectsEnable.SubscribeToPropertyChanges(SRSClientPropertyChanged);
            _srsClient.SRSProfileSelector.SubscribeToPropertyChanges(SRSClientPropertyChanged);

        }
        ~SRSDialogClaritySound()
        {
            if (_srsClient != null)
            {
                _srsClient.SRSEffectsEnable.UnsubscribeFromPropertyChanges(SRSClientPropertyChanged);
                _srsClient.SRSProfileSelector.UnsubscribeFromPropertyChanges(SRSClientPropertyChanged);
            }
        }

        /// <summary>
        /// The two checks are independent, and each one raises the same pair of notifications for
        /// its own property name.
        /// </summary>
        private void SRSClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ((sender == _srsClient.SRSEffectsEnable) && (e.PropertyName == "IsFeatureON"))
            {
                FirePropertyChanged("IsFeatureEnabled");
                FirePropertyChanged("CurrentValue");
            }
            if ((sender == _srsClient.SRSProfileSelector) && (e.PropertyName == "SelectedItem"))
            {
                FirePropertyChanged("IsFeatureEnabled");
                FirePropertyChanged("CurrentValue");
            }
        }

        /// <summary>
        /// Returns 0 when the feature is disabled or the read throws; otherwise it reads
        /// DialogClarityLevel through SRSClient.Profile and stores the result in
        /// _lastDialogClarityValue.
        /// </summary>
        public override double CurrentValue
        {
            get 
            {
                try
                {
                    if (IsFeatureEnabled)
                    {
                        double ret;
                        if (_srsClient.SRSProfileSelector.SelectedValue == GlobalAudioProfile.Movie || _srsClient.SRSProfileSelector.SelectedValue == GlobalAudioProfile.Game)
                            ret = _srsClient.Profile.DialogClarityLevel;
                        else
                            ret = _lastDialogClarityValue;
                        
                        _lastDialogClarityValue = ret;
                        return ret;
                    }
                    else
                    {
                        return 0;
                    }
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SRSDialogClaritySound::CurrentValue:get", Severity.Error, "Failed to get value in SRS APO", e);
                    return 0;
                }
            }

            // Does nothing while disabled. The cast to short truncates, so 7.9 is stored as 7,
            // while the cache keeps 7.9. Errors are logged and not rethrown.
            set 
            {
                try
                {
                    if (IsFeatureEnabled)
                    {
                        _srsClient.Profile.DialogClarityLevel = (short)value;
                        _lastDialogClarityValue = value;
                    }
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SRSDialogClaritySound::CurrentValue:set", Severity.Error, "Failed to set value in SRS APO", e);
                }
            }
        }

        /// <summary>
        /// Limiting this to Movie and Game keeps the music wrapper's throwing DialogClarityLevel
        /// from ever being reached through CurrentValue.
        /// </summary>
        public override bool IsFeatureEnabled
        {
            get 
            { 
                return _srsClient.SRSEffectsEnable.IsFeatureON && (
                    _srsClient.SRSProfileSelector.SelectedValue == GlobalAudioProfile.Movie ||
                    _srsClient.SRSProfileSelector.SelectedValue == GlobalAudioProfile.Game
                    );
            }
        }
    }
}
