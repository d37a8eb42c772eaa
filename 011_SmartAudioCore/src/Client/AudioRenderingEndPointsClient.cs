/*
 * Lists the playback endpoints. Each read of AvailableEndPoints walks the inherited
 * AudioEndpointEnumerator and keeps endpoints that are non-virtual CxHDAudioRenderDevice objects.
 * Each kept endpoint is wrapped in an AudioEndPointClient, preferring whatever CreateItem returns.
 * IsFeatureAvailable is true once at least one such endpoint exists.
 */
using CxHDAudioAPILib;
using System;
using System.Collections.Generic;
namespace SmartAudio.Core.Client
{
    public class AudioRenderingEndPointsClient : AudioEndPointClientEnumerator
    {
        /// <summary>
        /// One list is reused across reads: it is cleared and refilled each time, so a list
        /// obtained earlier changes on the next read.
        /// </summary>
        private List<AudioEndPointClient> _rederingEndpoints;
        private CxHDAudioEndPointEnumerator _audioEndPointEnumerator;

        public AudioRenderingEndPointsClient(CxHDAudioFactory audioFactory, CxHDAudioEndPointEnumerator audioEndPointEnumerator)
        : base(audioFactory)
        {
            IsRootItem = false;
            _rederingEndpoints = new List<AudioEndPointClient>();
            UniqueID = AvailableClientModules.AudioRenderingEndPoints;
            FriendlyName = "Rendering Devices";
            HeaderText = "Rendering Devices";
            HeaderText = "Render Devices";
            _audioEndPointEnumerator = audioEndPointEnumerator;
        }
        public override List<AudioEndPointClient> AvailableEndPoints
        {
            get
            {
                _rederingEndpoints.Clear();
                foreach (CxHDAudioEndPoint oEndPoint in AudioEndpointEnumerator)
                {
                    ICxHDAudioEndPoint o = oEndPoint as ICxHDAudioEndPoint;
                    // Endpoints that lack ICxHDAudioEndPoint or are marked virtual are skipped;
                    // capture devices then fail the render-device cast below.
                    if (o != null && !o.VirtualEndPoint)
                    {
                        CxHDAudioRenderDevice d = oEndPoint as CxHDAudioRenderDevice;
                        if (d != null)
                        {
                            AudioEndPointClient audioEndPointClient = CreateItem(oEndPoint, AudioFactory) as AudioEndPointClient;
                            // CreateItem may return another type or null; a plain
                            // AudioEndPointClient is used in that case.
                            if(audioEndPointClient == null)
                            {
                                audioEndPointClient = new AudioEndPointClient(oEndPoint, AudioFactory);
                            }

                            _rederingEndpoints.Add(audioEndPointClient);
                        }
                    }
                }

                return _rederingEndpoints;
            }
        }

        public override bool IsFeatureAvailable
        {
            get
            {
                // Rebuilds the list in order to count it: three render endpoints, one of them
                // virtual, gives 2 and true.
                if (AvailableEndPoints.Count <= 0)
                    return false;
                return true;
            }
        }
    }
}
