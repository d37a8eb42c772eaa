using SmartAudio.Core.Interfaces;
using SmartAudio.Localization;
using System.Windows.Controls;
using System.Windows;
using CxHDAudioAPILib;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// Feeds the microphone panel: recording level, boost, and the header texts its XAML binds to.
    /// </summary>
    public class MicrophoneLevelSettingsClient : AudioClient
    {
        private MicrophoneLevel _microphoneLevel;
        private MicrophoneBoost _microphoneBoost;

        public AudioEndPointClient _endPoint;


        /// <summary>
        /// displays the recording level and microphone boost of an audio endpoint device
        /// </summary>
        /// <param name="endPoint"></param>
        /// <param name="clientManager"></param>
        public MicrophoneLevelSettingsClient( AudioEndPointClient endPoint, IClientManager clientManager)
            : base( "Microhone Level Settings", clientManager.AudioFactory )
        {
            IsRootItem = false;

            _endPoint = endPoint;
            // The level must exist first because the boost is built from it.
            _microphoneLevel = new MicrophoneLevel(endPoint, clientManager.AudioFactory);
            _microphoneBoost = new MicrophoneBoost( _microphoneLevel, clientManager );
        }

        /// <summary>
        /// get the Client's AudioEndPoint
        /// to be used by the Handler
        /// </summary>
        public AudioEndPointClient AudioEndPoint
        {
            get { return _endPoint; }
        }

        /// <summary>
        /// Bound by name from the handler's XAML; renaming the property breaks that binding, and
        /// WPF reports it only as a trace message.
        /// </summary>
        string _recordingLevelHeader = "Recording Volume";
        public string RecordingLevelHeader
        {
            get { return _recordingLevelHeader; }

        }

        /// <summary>
        /// Bound by name from the handler's XAML like RecordingLevelHeader.
        /// </summary>
        string _microphoneBoostHeader = "Microphone Boost";
        public string MicrophoneBoostHeader
        {
            get { return _microphoneBoostHeader; }

        }


        public MicrophoneLevel MicrophoneLevel
        {
            get { return _microphoneLevel; }
        }

        public MicrophoneBoost MicrophoneBoost
        {
            get { return _microphoneBoost; }
        }

        /// <summary>
        /// the feature is always available
        /// </summary>
        public override bool IsFeatureAvailable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// SmartAudio.Core.Client.IClient  
        /// Header for the Client's feature
        /// to be displayed by the Handler
        /// </summary>
        public override string HeaderText
        {
            get { return SmartAudio.Localization.Properties.Resources.SA_MENU_Levels; }
        }
    }
}
