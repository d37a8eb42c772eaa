/*
 * Wraps audio endpoints as microphone level clients. The endpoints come either from a fixed list
 * or from an endpoint enumerator, and each read of AvailableMicrophoneLevelSettings builds a new
 * MicrophoneLevelSettingsClient per endpoint using the base class's ClientManager.
 */
using System.Collections.Generic;
using CxHDAudioAPILib;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.Exceptions;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// This client provides access to microphone levels for all endpoints
    /// </summary>
    /// 
    public class MicrophoneLevelSettingsClientEnumerator : AudioClient
    {
        private List<AudioEndPointClient> _endPoints;
        AudioEndPointClientEnumerator _endPointEnumerator;

        /// <summary>
        /// Fixed-list form: _endPointEnumerator stays null, so the property below always uses
        /// exactly this list.
        /// </summary>
        public MicrophoneLevelSettingsClientEnumerator(List<AudioEndPointClient> endpoints, IClientManager clientManager)
            : base("Microhone Levels Client Enumerator", clientManager.AudioFactory)
        {
            IsRootItem = false;
            _endPoints = endpoints;
        }

        /// <summary>
        /// Enumerator form: _endPoints stays null until the property first reads
        /// AvailableMicrophoneEndPoints from the enumerator.
        /// </summary>
        public MicrophoneLevelSettingsClientEnumerator(AudioEndPointClientEnumerator enumerator, IClientManager clientManager)
            : base("Microhone Levels Client Enumerator", clientManager.AudioFactory)
        {
            IsRootItem = false;
            _endPointEnumerator = enumerator;
        }

        public AudioEndPointClientEnumerator AudioEndPointClientEnumerator
        {
            get { return _endPointEnumerator; }
        }

        public List<MicrophoneLevelSettingsClient> AvailableMicrophoneLevelSettings
        {
            get
            {

                // With an enumerator, the list is re-read on every access, so the result follows
                // the enumerator's current microphones. The fetched list also replaces _endPoints.
                if (_endPointEnumerator != null)
                {
                    _endPoints = _endPointEnumerator.AvailableMicrophoneEndPoints;
                }

                List<MicrophoneLevelSettingsClient> list = new List<MicrophoneLevelSettingsClient>();
                MicrophoneLevelSettingsClient client;

                // An empty endpoint list gives an empty result. A null list, as from passing null
                // to the first constructor, throws here.
                foreach (AudioEndPointClient endpoint in _endPoints)
                {
                    client = new MicrophoneLevelSettingsClient(endpoint, ClientManager);
                    list.Add(client);
                }

                return list;

            }
        }

        /// <summary>
        /// Always reports the feature as available, regardless of the endpoints.
        /// </summary>
        public override bool IsFeatureAvailable
        {
            get { return true; }
        }

        public override string HeaderText
        {
            get
            {
                return Localization.Properties.Resources.SA_MENU_Levels;
            }
        }

    }
}
