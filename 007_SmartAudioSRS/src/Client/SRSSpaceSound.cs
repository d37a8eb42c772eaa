using System;
using System.ComponentModel;

using SmartAudio.Core;
using SmartAudio.Core.Client;

using CxHDAudioAPILib;

namespace SmartAudio.SRS.Client
{
    /// <summary>
    /// Class which creates and manages a SRSClient module which contains feature
    ///  parameters for SRS Space Sound.
    /// </summary>
    public class SRSSpaceSound : RangeObject
    {
        private SRSClient _srsClient;

        /// <summary>
        /// SRSSpaceSound object constructor.
        /// </summary>
        /// <param name="audioFactory">The CxHDAudioFactory for the SPA device from CxAudioMsgAPI.DLL</param>
        /// <param name="srsClient">The SRSClient object</param>
        public SRSSpaceSound(CxHDAudioFactory audioFactory, SRSClient srsClient)
            : base("SRSSpaceSound", audioFactory)
        {
            // Construction subscribes to the shared client; the destructor unsubscribes, but only
            // while _srsClient is set.
            this._srsClient = srsClient;

            // Either a change of effects enable or a change of profile can alter IsFeatureEnabled,
            // so both are watched.
            this._srsClient.SRSEffectsEnable.SubscribeToPropertyChanges(this.SRSClientPropertyChanged);
            this._srsClient.SRSProfileSelector.SubscribeToPropertyChanges(this.SRSClientPropertyChanged);
        }

        /// <summary>
        /// Constructor for SRS Space overload which accepts a name.
        /// </summary>
        /// <param name="uniqudID">The name to use for this object</param>
        /// <param name="audioFactory">The CxHDAudioFactory for the SPA device from CxAudioMsgAPI.DLL</param>
        public SRSSpaceSound(string uniqudID, CxHDAudioFactory audioFactory)
            : base(uniqudID, audioFactory)
        {
        }

        /// <summary>
        /// The SRSSpaceSound object destructor.
        /// </summary>
        ~SRSSpaceSound()
        {
            // The name-only constructor leaves _srsClient null, so this check skips unsubscribing
            // for such instances.
            if (this._srsClient != null)
            {
                this._srsClient.SRSEffectsEnable.UnsubscribeFromPropertyChanges(this.SRSClientPropertyChanged);
                this._srsClient.SRSProfileSelector.UnsubscribeFromPropertyChanges(this.SRSClientPropertyChanged);
            }
        }

        private void SRSClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these two properties change the enabled state; other notifications are ignored.
            if ((sender == this._srsClient.SRSEffectsEnable && e.PropertyName == "IsFeatureON") ||
                (sender == this._srsClient.SRSProfileSelector && e.PropertyName == "SelectedItem"))
            {
                // CurrentValue is raised too, because while disabled the getter reports 0 instead
                // of the stored level.
                this.FirePropertyChanged("IsFeatureEnabled");
                this.FirePropertyChanged("CurrentValue");
            }
        }

        /// <summary>
        /// Gets/Sets the SRS Space level.
        /// </summary>
        public override double CurrentValue
        {
            get
            {
                try
                {
                    // A disabled feature reads as 0 even though the device level is unchanged.
                    if (this.IsFeatureEnabled)
                    {
                        return this._srsClient.SRSMusicInterface.SpaceLevel;
                    }
                    return 0;
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("SRSSpaceSound::CurrentValue:get", Severity.CRITICAL_ERROR, ex);
                }
                return 0;
            }
            set
            {
                try
                {
                    if (this.IsFeatureEnabled)
                    {
                        // The value is truncated to short, so 42.9 is stored as 42; writes while
                        // disabled are dropped.
                        this._srsClient.SRSMusicInterface.SpaceLevel = (short)value;
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("SRSSpaceSound::CurrentValue:set", Severity.CRITICAL_ERROR, ex);
                }
            }
        }

        /// <summary>
        /// Indicates if this feature and its parameters are enabled.
        /// </summary>
        public override bool IsFeatureEnabled
        {
            get
            {
                // Enabled only when effects are on and the selected profile is music.
                return (this._srsClient.SRSEffectsEnable.IsFeatureON &&
                    this._srsClient.SRSProfileSelector.SelectedValue == SmartAudio.Core.Interfaces.GlobalAudioProfile.Music);
            }
        }
    }
}
