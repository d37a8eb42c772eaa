/*
 * A mixer endpoint enumerator that reports its own endpoint list, which starts empty, in place of
 * the base enumerator's list; the mixer feature counts as available only while that list holds at
 * least one endpoint.
 */
using System.Collections.Generic;
using CxHDAudioAPILib;

namespace SmartAudio.Core.Client
{
    #region AudioMixerEndpointsClient

    public class AudioMixerEndpointsClient : AudioEndPointClientEnumerator
    {
        #region Protected Variables
        /// <summary>
        /// The list AvailableEndPoints returns; it starts empty.
        /// </summary>
        private List<AudioEndPointClient> _mixerEndpoints;
        private CxHDAudioEndPointEnumerator _audioEndPointEnumerator;
        #endregion

        #region Constructors
        public AudioMixerEndpointsClient(CxHDAudioFactory audioFactory, CxHDAudioEndPointEnumerator audioEndPointEnumerator)
            : base(audioFactory)
        {
            IsRootItem = false;
            _mixerEndpoints = new List<AudioEndPointClient>();
            this.UniqueID = @"Audio Mixer Endpoint Client";
            this.FriendlyName = @"Mixer Devices";
            _audioEndPointEnumerator = audioEndPointEnumerator;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Overriding this means code reading AvailableEndPoints through the base class sees only
        /// the mixer list.
        /// </summary>
        public override List<AudioEndPointClient> AvailableEndPoints
        {
            get
            {
                return _mixerEndpoints;
            }
        }
        public override bool IsFeatureAvailable
        {
            get
            {
                // With an empty list, as right after construction, this returns false.
                if (AvailableEndPoints.Count > 0)
                    return true;
                return false;
            }
        }
        #endregion
    }

    #endregion
}
