/*
 * Wraps the driver's voice-effect switches for noise reduction, echo cancellation and beam
 * forming. Initialize reads each switch from CxHDAudioVoiceEffects into a cached field, and each
 * property setter writes through to the driver only when it receives a value different from that
 * cache. Noise reduction is held as one flag that drives both the microphone and the speaker
 * setting. Restoring defaults is handed to whatever handler is assigned to RestoreDefaults. Until
 * Initialize runs, every getter returns false, the field default.
 */
using System;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Audio;
using SmartAudio.Core.Client;
using SmartAudio.Localization.Properties;
using Severity = SmartAudio.Core.Severity;

namespace SmartAudio.HP.Client.RecordingExperience
{
    public class RecordingExperienceClient : AudioFeatureClientModule
    {
        /// <summary>
        /// Handler called by OnRestoreToDefaults; if it is unassigned, the restore is logged as a
        /// fatal error and reported as failed.
        /// </summary>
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
            set { _cxHDAudioConfig = value; }
        }

        private CxHDAudioEndPoint _MICAudioEndPoint;
        public CxHDAudioEndPoint MICAudioEndPoint
        {
            get { return _MICAudioEndPoint; }
            set { _MICAudioEndPoint = value; }
        }

        public void UpdateRecordingDevice(AudioEndPointClient endpoint)
        {
            MICAudioEndPoint = (CxHDAudioAPILib.CxHDAudioEndPoint) endpoint;
        }

        public RecordingExperienceClient(CxAudioFeatureFactory audioFactory)
            : base("Recording Experience Client", audioFactory)
        {
            IsRootItem = true;
            _audioFactory = audioFactory.AudioFactory;
            // The voice-effects object is fetched once here, and every property setter and
            // Initialize reuse it.
            _voiceEffects = audioFactory.AudioFactory.VoiceEffects;

            HeaderText = Resources.SA_RecordingExperience;
        }

        public override bool Initialize()
        {
            // A failed driver read is only logged: fields not yet read keep their earlier values
            // (false on the first call), and base.Initialize still runs.
            try
            {
                // initialize our checkbox for the recording experience check
                _noiseReduction = _voiceEffects.MicrophoneNoiseReduction;

                // initialize our boolean for speaker noise reduction and mic so they are the same
                if (_voiceEffects.SpeakerNoiseReduction != _noiseReduction)
                {
                    // Speaker noise reduction is forced to match the microphone setting, so the
                    // single NoiseReduction flag describes both.
                    _voiceEffects.SpeakerNoiseReduction = _noiseReduction;
                }

                // initilize our bool to determain if we should show the echocancel box or not
                _echoCancel = _voiceEffects.AcousticEchoCanceller;

                _beamForming = _voiceEffects.BeamForming;
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.RecordingExperience.RecordingExperienceClient.Initialize()", Severity.Warning, "Failed to set recording experience settings", e);
            }

            return base.Initialize();
        }

        public override bool OnRestoreToDefaults(SmartAudioSettings smartAudioSettings)
        {
            // Restore the defaults of this selection
            if (RestoreDefaults != null)
            {
                RestoreDefaults();
                return true;
            }
            else
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.RecordingExperience.RecordingExperienceClient.OnRestoreToDefaults()", Severity.FatalError, "Failed to restore recording experience defaults");
                return false;
            }
        }

        public delegate void RecordingExperienceDefaults();

        public void AreRecordingEndPointsDisabled(bool sspNotFound)
        {
            // The result is the inverse of the argument: passing true sets
            // RecordingEndpointsDisabled to false, and passing false sets it to true.
            RecordingEndpointsDisabled = !sspNotFound;
        }

        public bool RecordingEndpointsDisabled
        {
            get { return _recordingEndpointsDisabled; }
            set
            {
                if (value != _recordingEndpointsDisabled)
                {
                    // Only the field is updated here; no driver call or change notification
                    // follows.
                    _recordingEndpointsDisabled = value;
                }
            }
        }

        public bool NoiseReduction
        {
            get { return _noiseReduction; }
            set
            {
                // Comparing with the cached value skips the driver writes when nothing changed. If
                // the driver is changed elsewhere, the cache can be stale, and setting the cached
                // value again writes nothing.
                if (value != _noiseReduction)
                {
                    _noiseReduction = value;
                    // Both driver settings get the same value, keeping the pairing that Initialize
                    // set up.
                    _voiceEffects.SpeakerNoiseReduction = _noiseReduction;
                    _voiceEffects.MicrophoneNoiseReduction = _noiseReduction;
                }
            }
        }

        

        public bool EchoCanceller
        {
            get { return _echoCancel; }
            set
            {
                if (value != _echoCancel)
                {
                    // The cache is updated before the driver write, so if that write throws, the
                    // getter already reports the new value.
                    _echoCancel = value;
                    _voiceEffects.AcousticEchoCanceller = _echoCancel;
                }
            }
        }

        /// <summary>
        /// BeamForming is read from the driver in Initialize and the cached value is kept
        /// until it is set.
        /// </summary>
        public bool BeamForming
        {
            get { return _beamForming; }
            set
            {
                if (value != _beamForming)
                {
                    _beamForming = value;
                    _voiceEffects.BeamForming = _beamForming;
                }
            }
        }
    }
}
