/*
 * Exposes two slider controls over the MaxxAudio wrapper: one for the MaxxStereo level and one for
 * the MaxxDialog level. Each reads and writes its level directly through WavesClient.WavesAPI.
 * Both listen to the global effects switch, the profile selector and their own on/off feature.
 * When any of these changes, they re-announce IsFeatureEnabled and CurrentValue, because a profile
 * switch or a toggle can change both whether the slider is usable and the stored level. A write is
 * accepted only while the feature is usable and the value is in range. It is then passed to
 * WavesSaveSettings and announced.
 */
using System;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using System.ComponentModel;
using MaxxAudioWrapperLib;

namespace SmartAudio.Waves.Client
{
    /// <summary>
    /// Range control for the MaxxStereo level, using the wrapper's value unchanged on a 0 to 100
    /// scale.
    /// </summary>
    public class WavesMaxxStereoLevel : RangeObject
    {
        private WavesClient _WavesClient;

        public WavesMaxxStereoLevel(IClientManager clientManager, WavesClient wavesClient) : base("WavesMaxxStereoLevel", clientManager.AudioFactory)
        {
            _WavesClient = wavesClient;
            _clientManager = clientManager;
            // These three subscriptions are paired with the removals in the finalizer, so any new
            // source added here needs a matching removal there.
            _WavesClient.EffectsEnable.SubscribeToPropertyChanges(ClientPropertyChanged);
            _WavesClient.ProfileSelector.SubscribeToPropertyChanges(ClientPropertyChanged);
            _WavesClient.MaxxStereoOn.SubscribeToPropertyChanges(ClientPropertyChanged);
        }

        ~WavesMaxxStereoLevel()
        {
            if (_WavesClient != null)
            {
                _WavesClient.EffectsEnable.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
                _WavesClient.ProfileSelector.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
                _WavesClient.MaxxStereoOn.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
            }
        }

        /// <summary>
        /// Only three kinds of change get through: the effects switch, a profile change and this
        /// feature's own state. CurrentValue is re-fired too, because a different profile can carry
        /// a different level. Other properties from the same senders are ignored.
        /// </summary>
        void ClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ((sender == _WavesClient.EffectsEnable && e.PropertyName == "IsFeatureON") ||
                (sender == _WavesClient.ProfileSelector && e.PropertyName == "SelectedItem") ||
                (sender == _WavesClient.MaxxStereoOn && (e.PropertyName == "IsFeatureEnabled" || e.PropertyName == "IsFeatureON")))
            {
                FirePropertyChanged("IsFeatureEnabled");
                FirePropertyChanged("CurrentValue");
            }
            return;
        }

        #region RangeObject Members

        public override double CurrentValue
        {
            get
            {
                // A wrapper error is logged and reported as 0, the bottom of the range, so bound
                // views still get a number.
                try
                {
                    return _WavesClient.WavesAPI.MaxxStereoLevel;
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("WavesMaxxStereoLevel::CurrentValue:get", Severity.Error, e);
                    return 0;
                }
            }
            set
            {
                try
                {
                    // A value outside 0 to 100, or any write while the feature is unusable, is
                    // dropped with no event; for example, 120 leaves the level unchanged. The
                    // wrapper is written before the event is raised, so listeners that read
                    // CurrentValue see the new level.
                    if (IsFeatureEnabled && value >= 0 && value <= 100)
                    {
                        _WavesClient.WavesAPI.MaxxStereoLevel = value;
                        _WavesClient.WavesSaveSettings.WavesPropertyChanged(this);
                        FirePropertyChanged("CurrentValue");
                    }
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("WavesMaxxStereoLevel::CurrentValue:set", Severity.Error, e);
                }
            }
        }

        public override bool IsFeatureEnabled
        {
            get
            {
                // We report that the feature is enabled only if Waves is enabled
                // and MaxxStereo is both enabled and on
                return _WavesClient.EffectsEnable.IsFeatureON && _WavesClient.MaxxStereoOn.IsFeatureEnabled && _WavesClient.MaxxStereoOn.IsFeatureON;
            }
        }

        #endregion
    }

    /// <summary>
    /// Range control for the MaxxDialog level. The wrapper keeps 0 to 100, but this class exposes
    /// -50 to 50 by subtracting 50 on read and adding 50 on write.
    /// </summary>
    public class WavesMaxxDialogLevel : RangeObject
    {
        private WavesClient _WavesClient;

        public WavesMaxxDialogLevel(IClientManager clientManager, WavesClient wavesClient) : base("WavesMaxxDialogLevel", clientManager.AudioFactory)
        {
            _WavesClient = wavesClient;
            _clientManager = clientManager;
            _WavesClient.EffectsEnable.SubscribeToPropertyChanges(ClientPropertyChanged);
            _WavesClient.ProfileSelector.SubscribeToPropertyChanges(ClientPropertyChanged);
            _WavesClient.MaxxDialogOn.SubscribeToPropertyChanges(ClientPropertyChanged);
        }

        ~WavesMaxxDialogLevel()
        {
            if (_WavesClient != null)
            {
                _WavesClient.EffectsEnable.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
                _WavesClient.ProfileSelector.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
                _WavesClient.MaxxDialogOn.UnsubscribeFromPropertyChanges(ClientPropertyChanged);
            }
        }

        /// <summary>
        /// Same filtering as the stereo control, but watching MaxxDialogOn instead.
        /// </summary>
        void ClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ((sender == _WavesClient.EffectsEnable && e.PropertyName == "IsFeatureON") ||
                (sender == _WavesClient.ProfileSelector && e.PropertyName == "SelectedItem") ||
                (sender == _WavesClient.MaxxDialogOn && (e.PropertyName == "IsFeatureEnabled" || e.PropertyName == "IsFeatureON")))
            {
                FirePropertyChanged("IsFeatureEnabled");
                FirePropertyChanged("CurrentValue");
            }
            return;
        }

        #region RangeObject Members

        public override double CurrentValue
        {
            get
            {
                try
                {
                    // Example: a wrapper level of 75 reads as 25, and a stored 0 reads as -50.
                    return _WavesClient.WavesAPI.MaxxDialogLevel - 50.0; // Normalize the range
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("WavesMaxxDialogLevel::CurrentValue:get", Severity.Error, e);
                    // On failure this returns the midpoint (-50 + 50) / 2 = 0, which stands for
                    // wrapper level 50.
                    return (Minimum + Maximum) / 2.0;
                }
            }
            set
            {
                try
                {
                    // The check uses the normalized bounds, so -20 is accepted and written to the
                    // wrapper as 30, while 60 is dropped.
                    if (IsFeatureEnabled && value >= Minimum && value <= Maximum)
                    {
                        _WavesClient.WavesAPI.MaxxDialogLevel = value + 50.0; // Normalize the range
                        _WavesClient.WavesSaveSettings.WavesPropertyChanged(this);
                        FirePropertyChanged("CurrentValue");
                    }
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("WavesMaxxDialogLevel::CurrentValue:set", Severity.Error, e);
                }
            }
        }

        public override bool IsFeatureEnabled
        {
            get
            {
                // We report that the feature is enabled only if Waves is enabled
                // and MaxxDialog is both enabled and on
                return _WavesClient.EffectsEnable.IsFeatureON && _WavesClient.MaxxDialogOn.IsFeatureEnabled && _WavesClient.MaxxDialogOn.IsFeatureON;
            }
        }

        /// <summary>
        /// Minimum and Maximum must agree with the 50 offset in CurrentValue. Changing one without
        /// the other would make the slider range disagree with the stored level.
        /// </summary>
        public override double Minimum
        {
            get
            {
                return -50; // Normalize the range
            }
        }

        public override double Maximum
        {
            get
            {
                return 50; // Normalize the range
            }
        }

        #endregion
    }
}
