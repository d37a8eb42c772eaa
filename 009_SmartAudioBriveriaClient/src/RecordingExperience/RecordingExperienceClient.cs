/*
 * Holds the on/off state of three microphone processing options (noise reduction, AEC and beam
 * forming) for one capture endpoint. It writes them to the device through the CxHDAudioConfig
 * taken from the audio factory. The property setters keep a dependency between the options, push
 * the combined state with SetSspSetting, and raise property-change notifications. ReflashSSP reads
 * the device state back, and OnRestoreToDefaults applies the configured defaults. Nothing reaches
 * the device until MICAudioEndPoint has been set.
 */
using System;
using CxHDAudioAPILib;
using SmartAudio.Core.Audio;
using SmartAudio.Core.Client;
using SmartAudio.Core.Serializer;
using SmartAudio.Briveria.Core.Serializer;
using SmartAudio.Core;
using SmartAudio.Briveria.Core;
using SmartAudio.Briveria.Core.Serializer.Settings;
using SmartAudio.Briveria.Core.Serializer.Settings.Client;
using SmartAudio.Localization;
using SmartAudio.Briveria.Client.MixerSettingsDialog;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Briveria.Client.RecordingExperience
{
    public class RecordingExperienceClient : AudioFeatureClientModule
    {
        #region Constructor
        public delegate void RecordingExperienceDefaults();
        /// <summary>
        /// OnRestoreToDefaults calls this and reports failure when it is null.
        /// </summary>
        public RecordingExperienceDefaults RestoreDefaults;
        public CxHDAudioFactory _audioFactory;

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

        public CxHDAudioEndPoint MICAudioEndPoint
        {
            get
            {
                return _MICAudioEndPoint;
            }
            set
            {
                _MICAudioEndPoint = value;
            }
        }

        #region Member Variables
        /// <summary>
        /// Backing fields for NoiseReduction, AEC and BeamForming. Writing them directly bypasses
        /// the dependency rules and sends nothing to the device.
        /// </summary>
        private bool _NR, _AEC, _BF;
        #endregion

        #region private~

        private CxHDAudioConfig _cxHDAudioConfig = null;
        private CxHDAudioEndPoint _MICAudioEndPoint = null;
        #endregion

        public void UpdateRecordingDevice(AudioEndPointClient endpoint)
        {
            // Replaces the target endpoint only. The SSP flags are not re-read, so callers that
            // want the new endpoint's state must call ReflashSSP.
            MICAudioEndPoint = (CxHDAudioEndPoint)endpoint;
        }

        public RecordingExperienceClient(CxAudioFeatureFactory audioFactory)
            : base("Recording Experience Client", (audioFactory as CxAudioFeatureFactoryBase))
        {
            IsRootItem = true;
            _audioFactory = audioFactory.AudioFactory;
            _cxHDAudioConfig = audioFactory.AudioFactory.DeviceIOConfig;
            HeaderText = SmartAudio.Localization.Properties.Resources.SA_RecordingExperience;
        }

        public override bool Initialize()
        {
            try
            {
                // Runs before the base initialization and does nothing while no microphone
                // endpoint is set. An exception is logged so that base.Initialize still runs.
                ReflashSSP();
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log(@"SmartAudio.HP.Client.RecordingExperience.RecordingExperienceClient.Initialize()", Severity.Error, @"Failed to set recording experience settings", ex);
            }
            return base.Initialize();
        }

        public override bool OnRestoreToDefaults(SmartAudioSettings smartAudioSettings)
        {
            // The fields are written directly so the configured combination is applied as it is,
            // then sent with one SetSspSetting call. The device is updated even when the method
            // goes on to return false.
            _AEC = ClientManager.Configuration.Reset2DefaultAEC;
            _BF = ClientManager.Configuration.Reset2DefaultBF;
            _NR = ClientManager.Configuration.Reset2DefaultNR;
            SetSspSetting();
            FirePropertyChanged("AEC");
            FirePropertyChanged("NoiseReduction");
            FirePropertyChanged("BeamForming");
            if (RestoreDefaults != null)
            {
                RestoreDefaults();
                return true;
            }
            else
            {
                SmartAudioLog.Log(@"SmartAudio.HP.Client.RecordingExperience.RecordingExperienceClient.OnRestoreToDefaults()", Severity.Warning, @"Failed to restore recording experience defaults");
                return false;
            }
        }

        /// <summary>
        /// Gets or sets if the Noise Reduction should be disabled or enabled, if it turns off, AEC and beam forming turn off as well.
        /// </summary>
        public bool NoiseReduction
        {
            get
            {
                return _NR;
            }
            set
            {
                _NR = value;
                // Turning NR off forces AEC and beam forming off, while turning it on leaves them
                // as they were.
                if (!_NR)
                {
                    _AEC = value;
                    _BF = value;
                }
                SetSspSetting();
                FirePropertyChanged("NoiseReduction");
                FirePropertyChanged("AEC");
                FirePropertyChanged("BeamForming");
            }
        }

        /// <summary>
        /// Gets or sets if the AEC should be disabled or enabled. if it turns on, the SSP status turns to on as well.
        /// Otherwise, it remains the origin value.
        /// </summary>
        public bool AEC
        {
            get
            {
                return _AEC;
            }
            set
            {
                _AEC = value;
                // Turning AEC on forces NR on, and turning it off leaves NR unchanged. BeamForming
                // cannot change here, so no notification is raised for it.
                if (_AEC)
                {
                    _NR = value;
                }
                SetSspSetting();
                FirePropertyChanged("AEC");
                FirePropertyChanged("NoiseReduction");
            }
        }

        /// <summary>
        /// Gets or sets if the speech mode is set to Wide
        /// </summary>
        public bool BeamForming
        {
            get
            {
                return _BF;
            }
            set
            {
                _BF = value;
                if (_BF)
                {
                    _NR = value;
                }
                SetSspSetting();
                FirePropertyChanged("BeamForming");
                FirePropertyChanged("NoiseReduction");
            }
        }

        /// <summary>
        /// This function will set the SSP setting in HD Factory.
        /// </summary>
        private void SetSspSetting()
        {
            // Without an endpoint or a config, the state stays only in the fields.
            if (MICAudioEndPoint != null
                && HDAudioConfig != null)
            {
                // When all three are off, the default SSP status is sent instead of a struct.
                if (!BeamForming
                    && !NoiseReduction
                    && !AEC)
                {
                    HDAudioConfig.SetAudioSmartSSP(MICAudioEndPoint.DeviceID, false, CxAudioSmartSSPStatus.CX_AUDIOSMART_SSP_DEF);
                }
                else
                {
                    // ulCFgMode and ulFFPMode are always written with these fixed values. The
                    // other three fields follow BeamForming (wide or narrow), AEC and
                    // NoiseReduction.
                    SSPStruct ssp = new SSPStruct();
                    ssp.ulCFgMode = 3;
                    ssp.ulFFPMode = 0;
                    ssp.ulWideMode = (BeamForming ? (UInt32)CxAudioSmartSSPStatus.CX_AUDIOSMART_SSP_WIDE : (UInt32)CxAudioSmartSSPStatus.CX_AUDIOSMART_SSP_NARROW);
                    ssp.ulAECOn = (AEC ? (UInt32)CxAudioSmartSSPStatus.CX_AUDIOSMART_SSP_ON : (UInt32)CxAudioSmartSSPStatus.CX_AUDIOSMART_SSP_OFF);
                    ssp.ulSSPOn = (NoiseReduction ? (UInt32)CxAudioSmartSSPStatus.CX_AUDIOSMART_SSP_ON : (UInt32)CxAudioSmartSSPStatus.CX_AUDIOSMART_SSP_OFF);
                    HDAudioConfig.SetAudioSmartSSPStruct(MICAudioEndPoint.DeviceID, ref ssp);
                }
            }
        }

        public void ReflashSSP()
        {
            if (MICAudioEndPoint != null
                && HDAudioConfig != null)
            {
                CxAudioSmartSSPStatus sspStatus = HDAudioConfig.GetAudioSmartSSP(MICAudioEndPoint.DeviceID);
                // The default status means all three are off. The fields are set directly, so
                // nothing is written back and no change notifications are raised.
                if (sspStatus == CxAudioSmartSSPStatus.CX_AUDIOSMART_SSP_DEF)
                {
                    _NR = _AEC = _BF = false;
                }
                else
                {
                    SSPStruct sspStruct = HDAudioConfig.GetAudioSmartSSPStruct(MICAudioEndPoint.DeviceID);
                    // These go through the setters, so each one writes to the device and applies
                    // the dependency rules in this order. Example: a struct with SSP off, AEC on
                    // and narrow mode first gives NoiseReduction = false, which clears AEC and BF.
                    // AEC = true then forces NR back on, so the flags and the device end with NR
                    // and AEC on and BF off.
                    NoiseReduction = ((UInt32)CxAudioSmartSSPStatus.CX_AUDIOSMART_SSP_ON == sspStruct.ulSSPOn);
                    AEC = ((UInt32)CxAudioSmartSSPStatus.CX_AUDIOSMART_SSP_ON == sspStruct.ulAECOn);
                    BeamForming = ((UInt32)CxAudioSmartSSPStatus.CX_AUDIOSMART_SSP_WIDE == sspStruct.ulWideMode);
                }
            }
        }
        #endregion
    }
}
