using System;
using System.ComponentModel;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Waves.Client
{
    /// <summary>
    /// The master switch of the engine's playback (or capture) processing, which every other
    /// control of that side depends on. Usable while an endpoint of that side is there. The engine
    /// processes stereo only and not at 192 kHz: turning the playback processing on while the
    /// default playback format is another one is first announced through OnPropertyChanging, and a
    /// listener that returns false (a page telling the user why) keeps it off.
    /// </summary>
    public class WavesEffectsEnable : ToggleObject, INotifyPropertyChangingEx
    {
        private WavesClient _WavesClient;
        private bool _isCapture;

        public WavesEffectsEnable(IClientManager clientManager, WavesClient wavesClient, bool isCapture)
            : base(isCapture ? "WavesMicrophoneEffectsEnable" : "WavesEffectsEnable", clientManager.AudioFactory)
        {
            _WavesClient = wavesClient;
            _clientManager = clientManager;
            _isCapture = isCapture;
        }

        public event PropertyChangingEventHandlerEx OnPropertyChanging;

        public override bool IsFeatureON
        {
            get
            {
                try
                {
                    return _isCapture ? _WavesClient.WavesAPI.CaptureEffectsOn : _WavesClient.WavesAPI.EffectsOn;
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("WavesEffectsEnable::IsFeatureON:get", Severity.Error, ex);
                    return false;
                }
            }
            set
            {
                try
                {
                    if (IsFeatureEnabled)
                    {
                        if (value && !_isCapture && !IsPlaybackFormatSupported && OnPropertyChanging != null &&
                            !OnPropertyChanging(this, new PropertyChangingEventArgs("IsFeatureON")))
                        {
                            FirePropertyChanged("IsFeatureON");
                            return;
                        }
                        if (_isCapture)
                        {
                            _WavesClient.WavesAPI.CaptureEffectsOn = value;
                        }
                        else
                        {
                            _WavesClient.WavesAPI.EffectsOn = value;
                        }
                        FirePropertyChanged("IsFeatureON");
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("WavesEffectsEnable::IsFeatureON:set", Severity.Error, ex);
                }
            }
        }

        public override bool IsFeatureEnabled
        {
            get { return _isCapture ? _WavesClient.CaptureEndpointAvailable : _WavesClient.PlaybackEndpointAvailable; }
        }

        /// <summary>
        /// True when the default playback endpoint's format is stereo below 192 kHz, or there is no
        /// default playback endpoint.
        /// </summary>
        private bool IsPlaybackFormatSupported
        {
            get
            {
                AudioEndPointClient endPoint = _WavesClient.PlaybackEndpoint;
                if (endPoint == null)
                {
                    return true;
                }
                CxBitsPerSample bitsPerSample;
                CxSamplesPerSecond samplesPerSecond;
                uint channels;
                endPoint.EndPoint.GetDefaultPCMFormat(out bitsPerSample, out samplesPerSecond, out channels);
                return channels == 2 && (int)samplesPerSecond < 192000;
            }
        }
    }
}
