/*
 * Connects the microphone level settings view to a MicrophoneLevelSettingsClient. It binds the
 * level control to the selected microphone endpoint and the boost control to the boost client, and
 * turns the boost client's direction events into up and down button updates. Nothing is bound
 * until Connect succeeds, since the handler starts with no client.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core;
using SmartAudio.Torritix.Client;
using SmartAudio.Core.UI;
using CxHDAudioAPILib;
using System.ComponentModel;
using System.Windows.Threading;
using SmartAudio.Core.TraceListeners;
using SmartAudio.Core.Utilities;


namespace SmartAudio.Torritix.Handlers
{
    public partial class MicrophoneLevelSettingsHandler : Handler
    {
        private MicrophoneLevelSettingsClient _microphoneLevelSettings = null;

        public MicrophoneLevelSettingsHandler()
            : base("Dummy Handler")
        {
            InitializeComponent();
        }

        #region Handler Methods
        /// <summary>
        /// Returns false only when the object is not a MicrophoneLevelSettingsClient; any exception
        /// after that point is logged, and true is still returned.
        /// </summary>
        public override bool Connect(Object objectToConnect)
        {
            base.Connect(objectToConnect);

            try
            {
                _microphoneLevelSettings = objectToConnect as MicrophoneLevelSettingsClient;
                if (_microphoneLevelSettings == null)
                    return false;

                // Subscribed before the endpoint check, so the button updates are wired even when
                // no microphone is found.
                INotifyPropertyChanged microphoneBoost = _microphoneLevelSettings.MicrophoneBoost;
                if (microphoneBoost != null)
                {
                    microphoneBoost.PropertyChanged += new PropertyChangedEventHandler(propertyChanged_PropertyChanged);
                }

                // Each AudoEndPoint access rescans the endpoints, so this check, the assignment
                // and the IsFeatureAvailable test below each see the endpoint list at their own
                // moment.
                if (_microphoneLevelSettings.MicrophoneLevel.AudoEndPoint != null)
                {
                    _levelSettings.AudioEndPointItem = _microphoneLevelSettings.MicrophoneLevel.AudoEndPoint;
                    _boostSettings.DataContext = _microphoneLevelSettings.MicrophoneBoost;

                    if (_microphoneLevelSettings.MicrophoneLevel.IsFeatureAvailable == false)
                    {
                        _levelSettings.IsEnabled = false;
                        _levelHeader.IsEnabled = false;
                    }
                }
                else
                {
                    SmartAudioLog.Log("MicrophoneLevelSettingsHandler::Connect()", Severity.Trace, "No microphone device found");
                    System.Diagnostics.Trace.WriteLine("MicrophoneLevelSettingsHandler::Connect(): No microphone device found");
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("MicrophoneLevelSettingsHandler::Connect()", Severity.Error, ex);
            }

            return true;
        }

        /// <summary>
        /// Reacts to the direction names that the boost client raises when its BoostValue getter
        /// sees the hardware value move away from CurrentBoostValue; any other property name is
        /// ignored.
        /// </summary>
        void propertyChanged_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DicreaseMicBoostValue")
            {
                _boostSettings.update_DownButton();
            }
            if (e.PropertyName == "IncreaseMicBoostValue")
            {
                _boostSettings.update_UpButton();
            }
        }
        #endregion
    }
}
