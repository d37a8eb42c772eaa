/*
 * Sets up the jack enumerator's collections empty and subscribes it to port changes, window state
 * changes and endpoint refreshes. AvailableAudioJacks then fills the jack lists lazily from the
 * endpoint enumerator's endpoints. Each endpoint whose object is a jack configuration yields one
 * AudioJackInformationClient. That client goes into the internal list, the public list and the
 * grouping by location, and its status changes are routed back to this enumerator.
 */
namespace SmartAudio.Core.Client
{
    using System;
    using System.Collections.Generic;
    using CxHDAudioAPILib;
    using SmartAudio.Core.Interfaces;

    /// <summary>
    /// The construction of the jack enumerator and the list of the codec's jacks, one per
    /// endpoint that has a jack.
    /// </summary>
    public partial class AudioJackEnumerator
    {
        public AudioJackEnumerator(AudioEndPointClientEnumerator endPointEnumerator, CxHDAudioFactory audioFactory, IClientManager clientManager)
            : base("Audio Jack Enumerator Client", audioFactory)
        {
            _availableJacks = new List<CxHDAudioJackConfig>();
            _availableJacksByLocation = new Dictionary<AudioJackLocationClient, List<IAudioJackInformation>>();
            _availableJackLocationInfo = new Dictionary<CxIOJackLocation, AudioJackLocationClient>();
            _audioJacks = new List<IAudioJackInformation>();
            _audioJacksInternal = new List<AudioJackInformationClient>();
            _audioEndPointEnumerator = endPointEnumerator;
            // Both fields hold the same enumerator; AvailableAudioJacks reads _endPointEnumerator.
            _endPointEnumerator = endPointEnumerator;
            _cxHDAudioconfig = audioFactory.DeviceIOConfig;
            base.ClientManager = clientManager;
            // audioFactory is used here without a check, for both DeviceIOConfig and
            // OnPortChanged. clientManager and endPointEnumerator may be null, and then they
            // simply get no subscription.
            audioFactory.OnPortChanged += AudioFactory_OnPortChanged;

            if (clientManager != null)
            {
                clientManager.OnWindowStateChanged += clientManager_OnWindowStateChanged;
            }
            if (endPointEnumerator != null)
            {
                endPointEnumerator.OnRefreshEndpoints += AudioEndpointEnumerator_OnEndPointStateChanged;
            }
        }

        /// <summary>
        /// The jacks of the endpoints, built on first use and sorted by location.
        /// </summary>
        public List<IAudioJackInformation> AvailableAudioJacks
        {
            get
            {
                // Endpoints are read only while the public list is empty. After the first jack is
                // added, later gets return the same cached list. If no endpoint has a jack, every
                // get walks the endpoints again.
                if (_audioJacks.Count == 0 && _endPointEnumerator != null)
                {
                    try
                    {
                        foreach (AudioEndPointClient endPoint in _endPointEnumerator.AvailableEndPoints)
                        {
                            CxHDAudioJackConfig jackConfig = endPoint.EndPoint as CxHDAudioJackConfig;
                            // A jack configuration that has already been added, for example one
                            // reached through several endpoints, is skipped, so each configuration
                            // yields one entry.
                            if (jackConfig == null || _availableJacks.Contains(jackConfig))
                            {
                                continue;
                            }

                            AudioJackInformationClient jackInfo = new AudioJackInformationClient(_endPointEnumerator, AudioFactory, _speakerSetupClient);
                            jackInfo.ClientManager = ClientManager;
                            jackInfo.AudioJackConfig = jackConfig;
                            jackInfo.AudioJackInformationOrientation = _audioJackInformationOrientation;
                            jackInfo.OnJackStatusChanged += new JackStatusChangedHandler(jackInfo_OnJackStatusChanged);

                            _availableJacks.Add(jackConfig);
                            _audioJacksInternal.Add(jackInfo);
                            // The same object goes into the internal list of concrete clients and
                            // into the public list of interfaces.
                            _audioJacks.Add(jackInfo);
                            AddToSortByLocation(jackInfo);
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception ends the walk partway. Jacks added before it stay in the
                        // lists, and because the list is then no longer empty, later gets do not
                        // try again.
                        SmartAudioLog.Log("AudioJackEnumerator::AvailableAudioJacks {get}", Severity.FATALERROR, ex);
                    }
                }
                return _audioJacks;
            }
        }
    }
}
