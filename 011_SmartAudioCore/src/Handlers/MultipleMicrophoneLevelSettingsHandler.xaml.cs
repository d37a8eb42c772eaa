/*
 * Shows one microphone level control for each entry in a MicrophoneLevelSettingsClientEnumerator
 * and keeps that list current. Connect accepts the enumerator, subscribes to its endpoint refresh
 * event and builds the controls. Refresh then rebuilds them each time endpoints are refreshed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core.Client;
using CxHDAudioAPILib;
using System.Windows.Forms;
using Microsoft.Win32;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.Handlers;

namespace SmartAudio.Core.Handlers
{
    /// <summary>
    /// Interaction logic for MultipleMicrophoneLevelSettingsHandler.xaml
    /// </summary>
    public partial class MultipleMicrophoneLevelSettingsHandler : Handler
    {
        private MicrophoneLevelSettingsClientEnumerator _microphoneLevelSettings;

        public MultipleMicrophoneLevelSettingsHandler() : base("Multiple Microphone Level Settings Handler")
        {
            InitializeComponent();
        }

        public override bool Connect(object objectToConnect)
        {
            // The base connection runs before the type check, so it happens even when the object
            // turns out not to be an enumerator.
            base.Connect(objectToConnect);

            try
            {
                // Make sure we are actually dealing with a reference to a proper class before we continue
                _microphoneLevelSettings = objectToConnect as MicrophoneLevelSettingsClientEnumerator;

                // Any other object type returns false here, before the subscription and before any
                // controls are built.
                if (null == _microphoneLevelSettings)
                {
                    return false;
                }

                // Without an endpoint enumerator, the list is built once and is not rebuilt when
                // endpoints change.
                if (_microphoneLevelSettings.AudioEndPointClientEnumerator != null)
                {
                   _microphoneLevelSettings.AudioEndPointClientEnumerator.OnRefreshEndpoints += new DeviceChangeHandler(AudioEndPointClientEnumerator_OnRefreshEndpoints); 
                }

                Refresh();
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("MultipleMicrophoneLevelSettingsHandler::Connect()", Severity.FATALERROR, ex);
            }
            // This returns true even when an exception was logged above, as long as the type check
            // passed.
            return true;
        }

        private void AudioEndPointClientEnumerator_OnRefreshEndpoints(string pwstrDeviceId, NewEndPointChange newState)
        {
            Refresh();
        }

        private void Refresh()
        {
            // The container is emptied first so that repeated refreshes replace the level controls
            // instead of adding duplicates.
            _levelsContainer.Children.Clear();

            foreach (MicrophoneLevelSettingsClient MLS in _microphoneLevelSettings.AvailableMicrophoneLevelSettings)
            {
                SimpleMicrophoneLevelSettingsHandler simpleMicrophoneLevelSettingsHandler = new SimpleMicrophoneLevelSettingsHandler();
                simpleMicrophoneLevelSettingsHandler.Margin = new Thickness(0,10,0,0);
                simpleMicrophoneLevelSettingsHandler.Connect(MLS);

                _levelsContainer.Children.Add(simpleMicrophoneLevelSettingsHandler);
            }
        }
    }
}
