/*
 * Lists a level settings client for each microphone endpoint and resets their boost to defaults.
 * Endpoints come either from a fixed list or from an endpoint enumerator. With an enumerator, the
 * list is re-read each time AvailableMicrophoneLevelSettings is read. Every read builds a fresh
 * MicrophoneLevelSettingsClient per endpoint. Restoring defaults walks that fresh list and writes
 * a boost value to each endpoint's master volume control.
 */
using System.Collections.Generic;
using SmartAudio.Localization.Properties;
using SmartAudio.Core.Interfaces;


namespace SmartAudio.Core.Client
{
    public class MicrophoneLevelSettingsClientEnumerator : AudioClient
    {
        private List<AudioEndPointClient> _endPoints;
        private AudioEndPointClientEnumerator _endPointEnumerator;
   
        public MicrophoneLevelSettingsClientEnumerator(List<AudioEndPointClient> endpoints, IClientManager clientManager)
            : base("Microhone Levels Client Enumerator", clientManager.AudioFactory)
        {
            IsRootItem = false;
            _endPoints = endpoints;

 
        }

        public MicrophoneLevelSettingsClientEnumerator(AudioEndPointClientEnumerator enumerator, IClientManager clientManager)
            : base("Microhone Levels Client Enumerator", clientManager.AudioFactory)
        {
            IsRootItem = false;
            _endPointEnumerator = enumerator;
        }

        /// <summary>
        /// Boost is set to the default gain setting times the endpoint's boost step; for example, a
        /// default of 2 with a step of 10 gives 20. A failure on one endpoint is logged as a
        /// warning and the loop moves on. The method returns true even when some endpoints failed.
        /// </summary>
        public override bool OnRestoreToDefaults(SmartAudioSettings smartAudioSettings)
        {

            foreach (MicrophoneLevelSettingsClient microphoneLevelSettingsClient in AvailableMicrophoneLevelSettings)
            {
               try
                {
                        ((CxHDAudioAPILib.ICxHDMasterVolumeControl) microphoneLevelSettingsClient.AudioEndPoint.MasterVolumeControl).Boost = RestoreDefaultsClient.DefGainSettings*
                                                                        microphoneLevelSettingsClient.MicrophoneBoost.BoostStep;
  
                }
                catch (System.Exception exc)
                {
                    SmartAudioLog.Log("MicrophoneLevelSettingsClientEnumerator::OnRestoreToDefaults()", Severity.WARNING, "Error setting boost for: " + microphoneLevelSettingsClient.FriendlyName, exc);
                }
            }
            
            return true;
        }

        public AudioEndPointClientEnumerator AudioEndPointClientEnumerator
        {
            get { return _endPointEnumerator; }
        }

        public List<MicrophoneLevelSettingsClient> AvailableMicrophoneLevelSettings
        {
            get
            {
                // Only the enumerator constructor leaves _endPoints unset, and it gets filled
                // here. With the list constructor, the given list is used as is, and a null list
                // makes the foreach below throw.
                if (_endPointEnumerator != null)
                {
                    _endPoints = _endPointEnumerator.AvailableMicrophoneEndPoints;
                }

                List<MicrophoneLevelSettingsClient> microphoneLevelSettingsItems = new List<MicrophoneLevelSettingsClient>();


                foreach (AudioEndPointClient endPoint in _endPoints)
                {
                    MicrophoneLevelSettingsClient microphoneLevelSettingsClient = new MicrophoneLevelSettingsClient(endPoint, ClientManager);
                    microphoneLevelSettingsItems.Add(microphoneLevelSettingsClient);

                }

                return microphoneLevelSettingsItems;
            }
        }


        public override bool IsFeatureAvailable
        {
            get
            {
                return true;

            }

        }

        public override string HeaderText
        {
            get
            {
                return Resources.SA_MENU_Levels;
            }
        }
    }
}
