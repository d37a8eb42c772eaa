/*
 * Groups the level controls for one endpoint. It builds a MicrophoneLevel around the endpoint and
 * a MicrophoneBoost around that level, both using the client manager's audio factory, and exposes
 * all three read-only. It always reports itself available and takes its header from the localized
 * levels menu text.
 */
using SmartAudio.Localization.Properties;
using SmartAudio.Core.Interfaces;


namespace SmartAudio.Core.Client
{
    public class MicrophoneLevelSettingsClient : AudioClient
    {
        MicrophoneLevel _microphoneLevel;
        MicrophoneBoost _microphoneBoost;
        public AudioEndPointClient _endPoint;
   
        public MicrophoneLevelSettingsClient(AudioEndPointClient endPoint,IClientManager clientManager)
            : base("Microhone Level Settings", clientManager.AudioFactory)
        {
            IsRootItem = false;
            _endPoint = endPoint;
            _microphoneLevel = new MicrophoneLevel(endPoint, clientManager.AudioFactory);
            // The boost client is built after the level client because it takes that level object
            // as its input.
            _microphoneBoost = new MicrophoneBoost(_microphoneLevel, clientManager);

            
        }

       public AudioEndPointClient AudioEndPoint
       {
           get { return _endPoint; }
       }

        public MicrophoneLevel MicrophoneLevel
        {
            get
            {
                return _microphoneLevel;
            }
        }

        public MicrophoneBoost MicrophoneBoost
        {
            get { return _microphoneBoost; }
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
