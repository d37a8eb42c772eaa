/*
 * Tab page for the recording experience. Connect binds it to a RecordingExperienceClient and
 * points that client at the first enabled capture endpoint found in the client manager's
 * "AudioEndPoints" global object. It then reloads the client's SSP flags from the device and makes
 * the client the page's DataContext. MoveWindow releases mouse capture and then sends a fixed
 * message to the main window's handle.
 */
using System;
using SmartAudio.Core;
using SmartAudio.Core.Audio.Controls;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Windows.Input;
using SmartAudio.Core.Client;

namespace SmartAudio.Briveria.Client.RecordingExperience
{
    public partial class RecordingExpPageHandler : TabHandler
    {
        private RecordingExperienceClient _recExpClient;

        #region Constructor

        /// <summary>
        /// Initializes the class
        /// </summary>
        public RecordingExpPageHandler()
            : base(@"Recording Experience Page")
        {
            try
            {
                InitializeComponent();
                this.DisplayName = BriveriaLocalizableStrings.NamedStrings.RecordingExp;
            }
            catch (Exception e)
            {
                SmartAudioLog.Log(@"SmartAudio.Briveria.Client.MixerPage.MixerPageHandler.MixerPageHandler()", Severity.Error, e);
            }
        }

        #endregion

        #region FriendlyName

        /// <summary>
        /// Identifies the callback
        /// </summary>
        public override string FriendlyName
        {
            get
            {
                return @"RecordingExperiencePage";
            }
        }
        #endregion

        #region IDragMove Members

        /// <summary>
        /// Releases mouse capture, then sends a fixed message with fixed parameters to the main
        /// window's native handle, obtained through WindowInteropHelper.
        /// </summary>
        public void MoveWindow(object sender, MouseButtonEventArgs e)
        {
            GlobalDefinitions.ReleaseCapture();
            GlobalDefinitions.SendMessage(new WindowInteropHelper(Application.Current.MainWindow).Handle, 0x00A1, 0x2, 0);
        }

        #endregion

        #region IConnect Members

        public override bool Connect(Object objectToConnect)
        {
            try
            {
                _recExpClient = objectToConnect as RecordingExperienceClient;
                // Returns false only for a null or wrongly typed client. Every other failure is
                // logged, and Connect returns true.
                if (_recExpClient == null)
                {
                    return false;
                }

                AudioEndPointClientEnumerator aep = _recExpClient.ClientManager.GlobalObjects["AudioEndPoints"] as AudioEndPointClientEnumerator;
                // If the enumerator is missing or no capture endpoint is enabled, the client keeps
                // whatever microphone endpoint it already had.
                if (aep != null)
                {
                    foreach (var availFiles in aep.AvailableCaptureEndPoints)
                    {
                        AudioEndPointClient item = (AudioEndPointClient)availFiles;
                        if (item.IsEndPointEnabled)
                        {
                            _recExpClient.MICAudioEndPoint = item.EndPoint;
                            _recExpClient.ReflashSSP();
                            // Only the first enabled capture endpoint is used.
                            break;
                        }
                    }

                }

                // Set last, after the SSP flags are reloaded, so bindings on the page read the
                // refreshed values.
                DataContext = _recExpClient;
            }
            catch (Exception cause)
            {
                SmartAudioLog.Log(@"SmartAudio.Briveria.Client.RecordingExperience.RecordingExpPageHandler::Connect()", Severity.Error, "Failed to initialize handler", cause);
            }

            return true;
        }
        #endregion
    }

}
