/*
 * Acts as a root feature item that owns three child clients, for capture, rendering and mixer
 * endpoints. Each child is built with the same factory and the same endpoint enumerator. The
 * enumerator is fetched once from the factory on first use, which happens in the constructor, and
 * is kept for the object's life. Setting ClientManager passes the value on to all three children,
 * so they stay bound to the same manager as this item.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using CxHDAudioAPILib;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core.Client
{
    public class SAAudioEndPointClient : AudioClient
    {
        public List<CxHDAudioEndPoint> _audioEndpoints;
        public AudioCaptureEndPointsClient _audioCaptureEndpointsFeature;
        public AudioRenderingEndPointsClient _audioRenderEndpointsFeature;
        public AudioMixerEndpointsClient _audioMixerEndpointsReature;
        CxHDAudioEndPointEnumerator _audioEndpointEnum;

        public SAAudioEndPointClient(CxHDAudioFactory audioFactory)
            : base("SA Audio End Point Feature", audioFactory)
        {
            IsRootItem = true;
            // Reading AudioEndpointEnumerator here creates and caches the enumerator, so all three
            // children receive the same instance.
            _audioCaptureEndpointsFeature = new AudioCaptureEndPointsClient(audioFactory, AudioEndpointEnumerator);
            _audioRenderEndpointsFeature = new AudioRenderingEndPointsClient(audioFactory, AudioEndpointEnumerator);
            _audioMixerEndpointsReature = new AudioMixerEndpointsClient(audioFactory, AudioEndpointEnumerator);
        }

        public AudioCaptureEndPointsClient CaptureEndpointsFeature
        {
            get
            {
                return _audioCaptureEndpointsFeature;
            }
        }
        public AudioRenderingEndPointsClient RenderingEndpointsFeature
        {
            get
            {
                return _audioRenderEndpointsFeature;
            }
        }
        public AudioMixerEndpointsClient MixerEndpointsFeature
        {
            get
            {
                return _audioMixerEndpointsReature;
            }
        }

        /// <summary>
        /// Refreshes the cached enumerator that the three children also hold. Any exception is
        /// swallowed without logging.
        /// </summary>
        public virtual void Refresh()
        {
            try
            {
                (AudioEndpointEnumerator as ICxHDAudioEndPointEnumerator).Refresh();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Rebuilds _audioEndpoints from the enumerator on every read, creating the list when needed.
        /// </summary>
        public virtual List<CxHDAudioEndPoint> AvailableEndPoints
        {
            get
            {
                if (_audioEndpoints == null)
                {
                    _audioEndpoints = new List<CxHDAudioEndPoint>();
                }
                _audioEndpoints.Clear();
                foreach (CxHDAudioEndPoint endpoint in (AudioEndpointEnumerator as ICxHDAudioEndPointEnumerator))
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
                // Created on first read and reused afterwards. The filter flags ask for layered,
                // primary and secondary endpoints.
                if (_audioEndpointEnum == null)
                {
                    _audioEndpointEnum = (AudioFactory as ICxHDAudioFactory).get_FilteredEndpointEnumerator(true, CxEnumerationFilterFlags.FILTER_LAYERED | CxEnumerationFilterFlags.FILTER_PRIMARY | CxEnumerationFilterFlags.FILTER_SECONDARY);
                }
                return _audioEndpointEnum;
            }
        }

        public override bool IsFeatureAvailable
        {
            get
            {
                if ((AudioEndpointEnumerator as ICxHDAudioEndPointEnumerator).Count <= 0)
                {
                    return false;
                }
                return true;
            }
        }

        public override IClientManager ClientManager
        {
            get 
            {
                return base.ClientManager;
            }
            set 
            {
                // The base is set first, then each child, so all four share one manager. A null
                // value is passed to all of them too.
                base.ClientManager = value;
                _audioCaptureEndpointsFeature.ClientManager = value;
                _audioRenderEndpointsFeature.ClientManager = value;
                _audioMixerEndpointsReature.ClientManager = value;
            }
        }

    }
}
