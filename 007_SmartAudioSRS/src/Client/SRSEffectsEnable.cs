/*
 * Shows and sets the on/off state of the SRS effects, but only while the first playback endpoint
 * is enabled. The constructor takes the endpoint list from the client manager's global objects,
 * watches the first render endpoint, and keeps its enabled state in _EndpointAvailable. The
 * enabled and disabled events update that flag and raise change notifications. Both the getter and
 * the setter of IsFeatureON check the flag before they touch the SRS premium sound interface. Any
 * failure is logged, and the getter then returns false.
 */
using System;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using CxHDAudioAPILib;
using SmartAudio.Localization.Properties;
using Interop.SRSAPOInterface;

namespace SmartAudio.SRS.Client
{
    //---------------------------------------------------------------------
    //    A SRS on/off client.
    //---------------------------------------------------------------------
    public class SRSEffectsEnable : ToggleObject
    {
        SRSClient _SRSClient = null;
        IAudioEndpointsClientEnumerator _AudioEndPointEnumerator = null;
        IAudioEndPoint _PlaybackEndpoint = null;
        /// <summary>
        /// Gates every read and write of the SRS enable flag, and is reported as IsFeatureEnabled;
        /// it stays false when no render endpoint exists.
        /// </summary>
        bool _EndpointAvailable = false;

        //-----------------------------------------------------------------
        public SRSEffectsEnable(IClientManager clientManager, SRSClient SRSClient) : base("SRSEffectsEnable", clientManager.AudioFactory)
        {
            _SRSClient = SRSClient;
            _EndpointAvailable = false;
            // The "as" cast gives null when the entry holds another type, and then the feature
            // stays unavailable.
            _AudioEndPointEnumerator = clientManager.GlobalObjects["AudioEndPoints"] as IAudioEndpointsClientEnumerator;
            if (_AudioEndPointEnumerator != null && _AudioEndPointEnumerator.AvailableRenderEndPoints.Count > 0)
            {
                // Only the first render endpoint is watched; events from any other endpoint are
                // ignored by the handlers below.
                _PlaybackEndpoint = _AudioEndPointEnumerator.AvailableRenderEndPoints[0];
                _PlaybackEndpoint.OnEnabledChanged += new DeviceEnabledHandler(AudioEndpoint_OnEnabledChanged);
                _PlaybackEndpoint.OnDisabledChanged += new DeviceDisabledHandler(AudioEndpoint_OnDisabledChanged);
                // Starts from the endpoint's current state so the flag is right before any event
                // arrives.
                _EndpointAvailable = _PlaybackEndpoint.IsEndPointEnabled;
            }

        }

        //-----------------------------------------------------------------
        ~SRSEffectsEnable()
        {
            // Detaches both handlers, which are attached only when an endpoint was found.
            if (_PlaybackEndpoint != null)
            {
                _PlaybackEndpoint.OnEnabledChanged -= AudioEndpoint_OnEnabledChanged;
                _PlaybackEndpoint.OnDisabledChanged -= AudioEndpoint_OnDisabledChanged;
            }
        }

        //-----------------------------------------------------------------
        #region Interface ToggleObject Members

        //-----------------------------------------------------------------
        public override bool IsFeatureON
        {
            get
            {
                try
                {
                    // Needs all three conditions, so a missing interface or an unavailable feature
                    // reads as off, not as an error.
                    if (_EndpointAvailable && _SRSClient.SRSFeatureAvailable && _SRSClient.SRSPremiumSoundInterface != null)
                    {
                        return _SRSClient.SRSPremiumSoundInterface.Enable;
                    }
                    else
                        return false;
                }
                catch (Exception exception)
                {
                    //---- This error generally is returned because the settings in the APO are corrupted, so just return false
                    SmartAudioLog.Log("SRSEffectsEnable::IsFeatureON:get", Severity.ERROR, "Failed to get value in SRS APO", exception);
                    // A read failure is reported as off, so bound UI shows the effect disabled.
                    return false;
                }
            }

            //-----------------------------------------------------------------
            set
            {
                try
                {
                    // While the endpoint is unavailable the write is dropped silently and no
                    // notification is raised.
                    if (_EndpointAvailable)
                    {
                        //------------------------------------------
                        // Be sure to unisolate the volume control VC++ APO and the SRS DSC APO before turning SRS on
                        if (value == true && SRSClient.CoexistSRS == false)
                        {
                            // CoexistSRS is reached through the type name, so it is static state
                            // shared across SRSClient. On this call the method returns before
                            // Enable is written and before IsFeatureON is announced.
                            SRSClient.CoexistSRS = true;
                            return;
                        }

                        if (_SRSClient.SRSPremiumSoundInterface != null)
                        {
                            _SRSClient.SRSPremiumSoundInterface.Enable = value;
                            // Raised only after the write succeeds; if Enable throws, the catch
                            // skips the notification.
                            FirePropertyChanged("IsFeatureON");
                        }
                    }
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("SRSEffectsEnable::IsFeatureON:set", Severity.ERROR, "Failed to " + (value ? "enable" : "disable") + " SRS APO", exception);
                    return;
                }
            }
        }

        //-----------------------------------------------------------------
        public override bool IsFeatureEnabled
        {
            // Reflects the endpoint alone, so the control can show as enabled while IsFeatureON
            // still reads false because SRS itself is unavailable.
            get { return _EndpointAvailable; }
        }
        #endregion
        //-----------------------------------------------------------------
        private void AudioEndpoint_OnEnabledChanged(AudioEndPointClient endPoint)
        {
            // Compares against the watched endpoint, so state changes of other devices leave the
            // flag alone.
            if (endPoint == _PlaybackEndpoint)
            {
                _EndpointAvailable = true;
                // IsFeatureON is raised too because its getter depends on the flag that just
                // changed.
                FirePropertyChanged("IsFeatureON");
                FirePropertyChanged("IsFeatureEnabled");
            }
        }

        //-----------------------------------------------------------------
        private void AudioEndpoint_OnDisabledChanged(AudioEndPointClient endPoint)
        {
            if (endPoint == _PlaybackEndpoint)
            {
                // A disabled endpoint makes IsFeatureON read false from now on, so both properties
                // are announced.
                _EndpointAvailable = false;
                FirePropertyChanged("IsFeatureON");
                FirePropertyChanged("IsFeatureEnabled");
            }
        }
        //-----------------------------------------------------------------
    }
}
