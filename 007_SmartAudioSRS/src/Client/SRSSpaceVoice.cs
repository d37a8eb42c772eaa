/*
 * Exposes a space level as a RangeObject whose value is read from and written to SpaceLevel on the
 * shared SRSClient's music interface. The constructor subscribes one handler to the effects switch
 * and to the voice mode selector. When either reports a change to the property it cares about, the
 * handler raises change notifications for both IsFeatureEnabled and CurrentValue, so bound
 * controls query both again. Reads return 0 when the feature is disabled or the client throws, and
 * failures are logged rather than passed on. The finalizer removes both subscriptions.
 */
using System;
using System.ComponentModel;

using SmartAudio.Core;
using SmartAudio.Core.Client;

using CxHDAudioAPILib;
namespace SmartAudio.SRS.Client
{
    /// <summary>
    /// Class which creates and manages a SRSClient module which contains feature
    ///  parameters for SRS Space Voice.
    /// </summary>
    public class SRSSpaceVoice : RangeObject
    {
        /// <summary>
        /// Shared client that supplies the effects switch, the voice mode selector and the music
        /// interface; only the constructor sets it.
        /// </summary>
        private SRSClient _SRSClient;

        /// <summary>
        /// SRSSpaceVoice object constructor.
        /// </summary>
        /// <param name="audioFactory">The CxHDAudioFactory for the SPA device from CxAudioMsgAPI.DLL</param>
        /// <param name="SRSClient">The SRSClient object</param>
        public SRSSpaceVoice(CxHDAudioFactory audioFactory, SRSClient SRSClient)
            : base("SRSSpaceVoice", audioFactory)
        {
            this._SRSClient = SRSClient;

            // Both subscriptions use the same handler, which tells the two sources apart by sender
            // and property name.
            this._SRSClient.SRSEffectsEnable.SubscribeToPropertyChanges(this.SRSClientPropertyChanged);
            this._SRSClient.VoiceModeSelector.SubscribeToPropertyChanges(this.SRSClientPropertyChanged);
        }

        /// <summary>
        /// The SRSSpaceVoice object destructor.
        /// </summary>
        ~SRSSpaceVoice()
        {
            // The finalizer still runs when the constructor throws, for example on a null client,
            // so the field may be null here.
            if (this._SRSClient != null)
            {
                this._SRSClient.SRSEffectsEnable.UnsubscribeFromPropertyChanges(this.SRSClientPropertyChanged);
                this._SRSClient.VoiceModeSelector.UnsubscribeFromPropertyChanges(this.SRSClientPropertyChanged);
            }
        }

        private void SRSClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The effects switch matters only through IsFeatureON; other property names it raises
            // are ignored.
            if (sender == this._SRSClient.SRSEffectsEnable && e.PropertyName == "IsFeatureON")
            {
                this.FirePropertyChanged("IsFeatureEnabled");
                this.FirePropertyChanged("CurrentValue");
            }

            // A newly selected voice mode can change IsFeatureEnabled, so both notifications are
            // raised again, just as for the effects switch.
            if (sender == this._SRSClient.VoiceModeSelector && e.PropertyName == "SelectedItem")
            {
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
                    // When the feature is disabled the getter reports 0 without reading the
                    // device; an exception is logged and also yields 0.
                    if (this.IsFeatureEnabled)
                    {
                        return this._SRSClient.SRSMusicInterface.SpaceLevel;
                    }
                    return 0;
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("SRSSpaceVoice::CurrentValue:get", Severity.CRITICAL_ERROR, ex);
                }
                return 0;
            }
            set
            {
                try
                {
                    // Casting to short drops the fraction, so 42.7 is written as 42; an exception
                    // is logged and not rethrown.
                    this._SRSClient.SRSMusicInterface.SpaceLevel = (short)value;
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("SRSSpaceVoice::CurrentValue:set", Severity.CRITICAL_ERROR, ex);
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
                bool isVoice = this._SRSClient.VoiceModeSelector.IsVoice();
                
                // True only while the effects switch is on and the selector does not report voice
                // mode; for example, effects on with IsVoice() true gives false.
                return (this._SRSClient.SRSEffectsEnable.IsFeatureON) && (!isVoice);
            }
        }
    }
}
