/*
 * Wraps one audio endpoint as a client whose display name is always the endpoint's short name. It
 * raises a DisplayName change whenever that text may need re-reading: when the client manager
 * reports that the GUI has become available, and when the language changes. Assigning a client
 * manager stores it in the base class and then hooks the manager's window-state event.
 */
using System.Diagnostics.CodeAnalysis;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Torritix.Client
{
    public class AudioTorritixEndpoint : AudioEndPointClient
    {
        #region Constructors

        /// <summary>
        /// Names the client with the same text as the TorritixEndpointClient constant.
        /// </summary>
        public AudioTorritixEndpoint(CxHDAudioEndPoint audioEndPoint, CxHDAudioFactory audioFactory)
            : base("Torritix Endpoint Client", audioEndPoint, audioFactory) { }

        public AudioTorritixEndpoint(string uniqueID, CxHDAudioFactory audioFactory)
            : base(uniqueID, audioFactory) { }
        #endregion

        #region Overridden methods

        public override SmartAudio.Core.Interfaces.IClientManager ClientManager
        {
            get
            {
                return base.ClientManager;
            }
            set
            {
                // The base property is written first so that the subscription below targets the
                // newly stored manager; a null manager is stored without subscribing.
                base.ClientManager = value;
                if (base.ClientManager != null)
                {
                    base.ClientManager.OnWindowStateChanged += new WindowStateChangedHandler(ClientManager_OnWindowStateChanged);
                }
            }
        }

        private void ClientManager_OnWindowStateChanged(SmartAudioWindowState windowState)
        {
            if (windowState == SmartAudioWindowState.GUIAvailable)
            {
                FirePropertyChanged("DisplayName");
            }
        }

        public override bool OnLanguageChanged(object reserved)
        {
            FirePropertyChanged("DisplayName");
            return true;
        }

        public override string DisplayName
        {
            // The getter ignores whatever the setter stored in the base property and reads the
            // endpoint's ShortName on every call.
            get { return EndPoint.ShortName; }
            set
            {
                base.DisplayName = value;
            }
        }
        #endregion
    }
}
