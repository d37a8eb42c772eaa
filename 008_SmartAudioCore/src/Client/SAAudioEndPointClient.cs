/*
 * Groups the capture, rendering and mixer endpoint clients under one root client, and all three
 * share a single filtered endpoint enumerator. The enumerator is created lazily from the factory
 * with the GUI filter flags; its first access happens in the constructor, where each child is
 * built with it. Refresh re-reads endpoints through the enumerator, and AvailableEndPoints copies
 * its current contents into a reused list. Setting ClientManager pushes the same manager to all
 * three children.
 */
using System;
using System.Collections.Generic;
using CxHDAudioAPILib;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core.Client
{
    public class SAAudioEndPointClient : AudioClient
    {
        #region Declarations
        public List<CxHDAudioEndPoint> _audioEndpoints;
        public AudioCaptureEndPointsClient _audioCaptureEndpointsFeature = null;
        public AudioRenderingEndPointsClient _audioRenderEndpointsFeature = null;
        public AudioMixerEndpointsClient _audioMixerEndpointsReature = null;
        private CxHDAudioEndPointEnumerator _audioEndpointEnum = null;
        #endregion

        public SAAudioEndPointClient(CxHDAudioFactory audioFactory)
            : base("SA Audio End Point Feature", audioFactory)
        {
            IsRootItem = true;

            _audioCaptureEndpointsFeature = new AudioCaptureEndPointsClient(audioFactory, AudioEndpointEnumerator);
            _audioRenderEndpointsFeature = new AudioRenderingEndPointsClient(audioFactory, AudioEndpointEnumerator);
            _audioMixerEndpointsReature = new AudioMixerEndpointsClient(audioFactory, AudioEndpointEnumerator);
        }

        #region properties

        public AudioCaptureEndPointsClient CaptureEndpointsFeature { get { return _audioCaptureEndpointsFeature; } }
        public AudioRenderingEndPointsClient RenderingEndpointsFeature { get { return _audioRenderEndpointsFeature; } }
        public AudioMixerEndpointsClient MixerEndpointsFeature { get { return _audioMixerEndpointsReature; } }

        public virtual void Refresh()
        {
            try
            {
                // Exceptions from the COM refresh are swallowed without logging, so callers get no
                // signal that it failed.
                AudioEndpointEnumerator.Refresh();    //COM Call
            }
            catch (Exception)
            {}
        }

        public virtual List<CxHDAudioEndPoint> AvailableEndPoints
        {
            get
            {
                // Each read clears and refills the same list instance, so a list a caller kept
                // from an earlier read changes as well.
                if (_audioEndpoints == null)
                    _audioEndpoints = new List<CxHDAudioEndPoint>();
                else
                    _audioEndpoints.Clear();

                foreach (CxHDAudioEndPoint endpoint in AudioEndpointEnumerator)
                {
                    _audioEndpoints.Add(endpoint);
                }
                return _audioEndpoints;
            }
        }

        public virtual CxHDAudioEndPointEnumerator AudioEndpointEnumerator
        {
            get
            {
                // Created on the first read and reused afterward; later reads never query the
                // factory again.
                if (_audioEndpointEnum == null)
                    _audioEndpointEnum = AudioFactory.get_FilteredEndpointEnumerator(true, (uint)GlobalDefinitions.GUI_FilterFlags);
                return _audioEndpointEnum;
            }
        }

        public override bool IsFeatureAvailable
        {
            get
            {
                // Reports available only when the enumerator holds at least one endpoint.
                if (AudioEndpointEnumerator.Count <= 0)
                    return false;
                return true;
            }
        }

        public override IClientManager ClientManager
        {
            get { return base.ClientManager; }
            // Passes the same manager to the three child clients so they share it with this root
            // client.
            set
            {
                base.ClientManager = value;
                _audioCaptureEndpointsFeature.ClientManager = value;
                _audioRenderEndpointsFeature.ClientManager = value;
                _audioMixerEndpointsReature.ClientManager = value;
            }
        } 
        #endregion
    }
}
