using System;
using CxHDAudioAPILib;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core.Audio.Endpoints
{
    /// <summary>
    /// The core endpoint enumerator of the audio layer: Initialize builds the endpoint lists, and
    /// a change of an endpoint's default format is reported through OnDeviceFormatChanged rather
    /// than as a refresh.
    /// </summary>
    public class AudioEndpointEnumerator : AudioEndPointClientEnumerator
    {
        /// <summary>
        /// Raised with the endpoint whose default format changed.
        /// </summary>
        public event DeviceFormatChangedHandler OnDeviceFormatChanged;

        /// <summary>
        /// The refresh notification as the mixer page's handlers name it: the core's
        /// OnRefreshEndpoints, which reaches them on the UI thread.
        /// </summary>
        public event DeviceChangeHandler OnRefreshEndpointsRouted
        {
            add { OnRefreshEndpoints += value; }
            remove { OnRefreshEndpoints -= value; }
        }

        private MicrophoneBoost _microphoneBoost;

        public AudioEndpointEnumerator(CxHDAudioFactory audioFactory)
            : base(audioFactory)
        {
        }

        /// <summary>
        /// Refreshes the driver's list and reads it, so the endpoint lists and the map exist
        /// before any handler connects. Returns false, after logging, when that fails.
        /// </summary>
        public override bool Initialize()
        {
            try
            {
                Refresh();
                SmartAudioLog.Log("AudioEndpointEnumerator::Initialize()", Severity.INFORMATION,
                    AvailableEndPoints.Count + " endpoints found");
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("AudioEndpointEnumerator::Initialize()", Severity.FATALERROR, "Failed to enumerate endpoints", ex);
                return false;
            }

            return base.Initialize();
        }

        /// <summary>
        /// The number of recording endpoints.
        /// </summary>
        public int CaptureDeviceCount
        {
            get { return AvailableCaptureEndPoints.Count; }
        }

        /// <summary>
        /// The boost of the default recording endpoint, made again when another endpoint becomes
        /// the default; null when there is none.
        /// </summary>
        public MicrophoneBoost MicrophoneBoost
        {
            get
            {
                foreach (AudioEndPointClient microphone in AvailableCaptureEndPoints)
                {
                    if (microphone.EndPoint.DefaultEndPoint)
                    {
                        if (_microphoneBoost == null || _microphoneBoost.EndPoint.DeviceID != microphone.EndPoint.DeviceID)
                        {
                            _microphoneBoost = new MicrophoneBoost(microphone, microphone.EndPoint, AudioFactory, microphone._usbMicSupport);
                            _microphoneBoost.Initialize();
                        }
                        return _microphoneBoost;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// A default-format change goes to OnDeviceFormatChanged with the endpoint it names; an
        /// unknown device ID raises nothing. Every other change is handled by the core enumerator.
        /// </summary>
        public override void OnEndPointStateChangedInternal(string pwstrDeviceId, NewEndPointChange newState)
        {
            if (newState != NewEndPointChange.NewEndPointChange_OnDefaultDeviceFormatChange)
            {
                base.OnEndPointStateChangedInternal(pwstrDeviceId, newState);
                return;
            }

            try
            {
                foreach (AudioEndPointClient endPoint in AvailableEndPoints)
                {
                    if (endPoint.UniqueIdentifier == pwstrDeviceId)
                    {
                        if (OnDeviceFormatChanged != null)
                        {
                            OnDeviceFormatChanged(endPoint);
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("AudioEndpointEnumerator::OnEndPointStateChangedInternal()", Severity.FATALERROR, ex);
            }
        }
    }
}
