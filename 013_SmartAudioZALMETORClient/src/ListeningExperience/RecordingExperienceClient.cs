/*
 * Provides the input-page client module that mirrors the voice-effects engine's noise reduction,
 * echo cancellation and beam forming settings in local fields. Initialize loads the fields from
 * the engine. Each property setter writes through to the engine only when the new value differs
 * from the field, so Initialize must run before the setters for that comparison to reflect the
 * engine. Restore to defaults is handed to a delegate that page code assigns.
 */
using SmartAudio.Core.Audio;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.Client;
using SmartAudio.HP;
using HpLocalizableStrings = IXVEVO.LocalizableStrings;

namespace SmartAudio.ZALMETOR.Client.ListeningExperience
{
    public class RecordingExperienceClient : AudioFeatureClientModule
    {
        public delegate void RecordingExperienceDefaults();
        public RecordingExperienceDefaults RestoreDefaults;

        public CxHDAudioFactory _audioFactory;
        private CxHDAudioVoiceEffects _voiceEffects;
        private bool _noiseReduction;
        private bool _echoCancel;
        private bool _beamForming;
        private bool _recordingEndpointsDisabled;

        private CxHDAudioConfig _cxHDAudioConfig;
        public CxHDAudioConfig HDAudioConfig
        {
            get { return _cxHDAudioConfig; }
            set
            {
                _cxHDAudioConfig = value;
            }
        }

        private CxHDAudioEndPoint _MICAudioEndPoint;
        public CxHDAudioEndPoint MICAudioEndPoint
        {
            get { return _MICAudioEndPoint; }
            set { _MICAudioEndPoint = value; }
        }

        public void UpdateRecordingDevice(AudioEndPointClient endpoint)
        {
            // The cast throws InvalidCastException if the endpoint is not a CxHDAudioEndPoint.
            MICAudioEndPoint = (CxHDAudioEndPoint)endpoint;
        }       
        
        /// <summary>
        /// Class Constructor
        /// </summary>
        public RecordingExperienceClient(CxAudioFeatureFactory audioFactory)
            : base("Recording Experience Client", audioFactory)
        {
            IsRootItem = true;
            _audioFactory = audioFactory.AudioFactory;
            // Every setting below reads and writes this one voice-effects object taken from the
            // factory passed in.
            _voiceEffects = audioFactory.AudioFactory.VoiceEffects;

            HeaderText = HpLocalizableStrings.NamedStrings.InputPage;
        }

        /// <summary>
        /// Initialization of the module
        /// </summary>
        /// <returns></returns>
        public override bool Initialize()
        {
            try
            {
                // Microphone noise reduction is the reference: if speaker noise reduction differs,
                // it is set to match, so both start equal.
                _noiseReduction = _voiceEffects.MicrophoneNoiseReduction;
                if (_voiceEffects.SpeakerNoiseReduction != _noiseReduction)
                {
                    _voiceEffects.SpeakerNoiseReduction = _noiseReduction;
                }
                // Beam forming is read from the engine so its field matches what the engine holds.
                _beamForming = _voiceEffects.BeamForming;
                _echoCancel = _voiceEffects.AcousticEchoCanceller;
            }
            catch (System.Exception e)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.RecordingExperience.RecordingExperienceClient.Initialize()", Severity.Error, "Failed to set recording experience settings", e);
            }
            // If a read throws part way, the fields not yet read stay false, the error is logged
            // and base initialization still runs.
            return base.Initialize();
        }

        /// <summary>
        /// Custom restore to defaults for the Recording Experience Page.
        /// </summary>
        /// <param name="smartAudioSettings">Container used when defaulting from flash.</param>
        /// <returns>false if no restore to defaults handler is set.</returns>
        public override bool OnRestoreToDefaults(SmartAudioSettings smartAudioSettings)
        {
            if (RestoreDefaults != null)
            {
                RestoreDefaults();
            }
            else
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.RecordingExperience.RecordingExperienceClient.OnRestoreToDefaults()", Severity.Warning, "Failed to restore recording experience defaults");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Set whether the recording endpoints are disabled
        /// </summary>
        /// <param name="sspNotFound"></param>
        public void AreRecordingEndPointsDisabled(bool sspNotFound)
        {
            // The argument is inverted: true gives RecordingEndpointsDisabled false, and false
            // gives true.
            RecordingEndpointsDisabled = !sspNotFound;
        }
        /// <summary>
        /// Setting this raises no change notification.
        /// </summary>
        public bool RecordingEndpointsDisabled
        {
            get { return _recordingEndpointsDisabled; }
            set
            {
                if (value != _recordingEndpointsDisabled)
                {
                    _recordingEndpointsDisabled = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of NoiseReduction bool
        /// </summary>
        public bool NoiseReduction
        {
            set
            {
                // One value drives both speaker and microphone noise reduction, keeping them equal
                // as Initialize does; setting the current value makes no engine call.
                if (value != _noiseReduction)
                {
                    _noiseReduction = value;
                    _voiceEffects.SpeakerNoiseReduction = _noiseReduction;
                    _voiceEffects.MicrophoneNoiseReduction = _noiseReduction;
                }
            }
            get { return _noiseReduction; }
        }
        
        /// <summary>
        /// Gets or sets the value of EchoCancel bool
        /// </summary>
        public bool EchoCanceller
        {
            set
            {
                // The engine is written only on change, so an unchanged value is skipped based on
                // the field that Initialize loaded.
                if (value != _echoCancel)
                {
                    _echoCancel = value;
                    _voiceEffects.AcousticEchoCanceller = _echoCancel;
                }
            }
            get { return _echoCancel; }
        }
      
        /// <summary>
        /// Gets or sets the value of BeamForming bool
        /// </summary>
        public bool BeamForming
        {
            set
            {
                if (value != _beamForming)
                {
                    _beamForming = value;
                    _voiceEffects.BeamForming = _beamForming;
                }
            }
            get { return _beamForming; }
        }
    }  
}
