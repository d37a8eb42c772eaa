/*
 * Builds the list of physical capture endpoints for the capture-devices node. Each read walks the
 * enumerator given at construction, skips virtual and non-capture endpoints, and wraps each
 * remaining one in a client object. That object comes from CreateItem when it yields one, and is
 * built directly otherwise. IsFeatureAvailable reads the same list, so its answer reflects the
 * endpoints present at the moment of the call.
 */
using System.Collections.Generic;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using CxHDAudioAPILib;

namespace SmartAudio.Core.Client
{
    public class AudioCaptureEndPointsClient : AudioEndPointClientEnumerator
    {
        /// <summary>
        /// Shared result list: every read of AvailableEndPoints clears and refills this same
        /// instance, so a list obtained earlier changes its contents on the next read.
        /// </summary>
        private List<AudioEndPointClient> _captureEndpoints;
        private CxHDAudioEndPointEnumerator _audioEndPointEnumerator;

        #region Constructor

        public AudioCaptureEndPointsClient(CxHDAudioFactory audioFactory, CxHDAudioEndPointEnumerator audioEndPointEnumerator)
            : base(audioFactory)
        {
            IsRootItem = false;
            _captureEndpoints = new List<AudioEndPointClient>();

            //Just for AutomationPeer notifications
            this.UniqueID = "Audio Capture EndPoints";
            this.FriendlyName = "Capture Devices";

            _audioEndPointEnumerator = audioEndPointEnumerator;

            this.HeaderText = "Capture Devices";
        }
        #endregion

        #region Public Properties
        public override List<AudioEndPointClient> AvailableEndPoints
        {
            get
            {
                // Clearing first stops repeated reads from stacking entries; two capture devices
                // read twice still give a count of two.
                _captureEndpoints.Clear();
                foreach (CxHDAudioEndPoint endPoint in AudioEndpointEnumerator)
                {
                    if (endPoint != null && endPoint.VirtualEndPoint == false)
                    {
                        // Only CxHDAudioCaptureDevice instances pass; other endpoint types from
                        // the same enumerator are dropped.
                        if (endPoint as CxHDAudioCaptureDevice != null)
                        {
                            AudioEndPointClient audioEndPointUIData = CreateItem(new object[] { endPoint, AudioFactory }) as AudioEndPointClient;
                            // When CreateItem returns null or an object that is not an
                            // AudioEndPointClient, a plain AudioEndPointClient is built, so every
                            // capture endpoint still gets an entry.
                            if (audioEndPointUIData == null)
                            {
                                audioEndPointUIData = new AudioEndPointClient(endPoint, AudioFactory);
                            }
                            _captureEndpoints.Add(audioEndPointUIData);
                        }
                    }
                }

                return _captureEndpoints;
            }
        }

        /// <summary>

        /// Gets CxHDAudioEndPointEnumerator object for CaptureDevices

        /// </summary>
        public override CxHDAudioEndPointEnumerator AudioEndpointEnumerator
        {
            get
            {
                return _audioEndPointEnumerator;
            }
        }

        public override bool IsFeatureAvailable
        {
            get
            {
                // Rebuilds the endpoint list to count it; the answer is false when no non-virtual
                // capture endpoint is present.
                if (AvailableEndPoints.Count <= 0)
                {
                    return false;
                }

                return true;
            }
        }
        #endregion
    }
}
