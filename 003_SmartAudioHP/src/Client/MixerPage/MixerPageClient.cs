using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Audio;
using SmartAudio.Core.Audio.Endpoints;
using SmartAudio.Core.Client;
using SmartAudio.Localization.Properties;
using System;

namespace SmartAudio.HP.Client.MixerPage
{
    /// <summary>Provides the implementation of the mixer page client module</summary>
    public class MixerPageClient : AudioFeatureClientModule
    {
        #region Variables

        // Delegate for updates when experience change endpoints
        public delegate void UpdateRecordingEndPoints(bool isDisabled);
        public delegate void UpdateListeningEndPoints(bool isDisabled);
        public delegate void MixerPageDefaults();

        // Events
        public UpdateRecordingEndPoints RecordingExperienceEndpoints;
        public UpdateListeningEndPoints ListeningExperienceEndpoints;
        public MixerPageDefaults RestoreDefaults;
        
        // The audio factory of the feature factory
        public CxHDAudioFactory _audioFactory;

        private CxHDAudioConfig _cxHDAudioConfig;

        public CxHDAudioConfig HDAudioConfig
        {
            get
            {
                return _cxHDAudioConfig;
            }
            set
            {
                _cxHDAudioConfig = value;
            }
        }

        #endregion Variables

        #region Methods

        /// <summary>Initializes a new instance of the <see cref="SmartAudio.HP.Client.MixerPage.MixerPageClient"/> class.</summary>
        /// <param name="audioFactory">The factory for creating common audio objects</param>
        public MixerPageClient(CxAudioFeatureFactory audioFactory)
            : base("Mixer Page Client", audioFactory)
        {
            // Cached here so callers can reach the hardware audio factory without casting the
            // feature factory.
            _audioFactory = audioFactory.AudioFactory;
            IsRootItem = true;
            HeaderText = HpLocalizableStrings.NamedStrings.Volume;
        }

        #endregion Methods

        #region Properties

        /// <summary>Gets the handler for this client</summary>
        public override string Handler => "Mixer Page";

        /// <summary>Gets mixer settings for setting mixer controls</summary>
        public MixerSettings MixerSettings => ((CxAudioFeatureFactory)AudioFeatureFactory).MixerSettings;

        #endregion Properties

        #region Methods

        /// <summary>Initializes the endpoint enumerator and this client</summary>
        public override bool Initialize()
        {
            ((CxAudioFeatureFactory)AudioFeatureFactory).MixerSettings.EndPointEnumeratorCore.Initialize();
            // The enumerator is initialized before the base client so endpoint lists exist when
            // handlers connect and refresh.
            return base.Initialize();
        }
        
        /// <summary>Restores the mute, volume, and gain of all endpoints plugged in to their defaults</summary>
        public override bool OnRestoreToDefaults(SmartAudioSettings smartAudioSettings)
        {
            // RestoreDefaults is assigned by the page handler; with no subscriber the restore
            // reports failure instead of silently succeeding.
            if (RestoreDefaults != null)
            {
                RestoreDefaults();

                return true;
            }

            SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.MixerPageClient.OnRestoreToDefaults()", Severity.Debug, "Failed to restore mixer page defaults");

            return false;
        }

        #endregion Methods
    }
}
