/*
 * Binds a header, a level control and a boost control to a microphone level settings client passed
 * to Connect. When the client has an endpoint, the level control and boost panel are wired, and
 * the header and level control are disabled if the level feature is unavailable. Without an
 * endpoint it only logs a warning. Boost notifications named "DecreaseMicBoostValue" or
 * "IncreaseMicBoostValue" refresh the matching boost button.
 */
using SmartAudio.Core.Client;
using SmartAudio.Core.Handlers.Containers;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace SmartAudio.Core.Handlers
{
   /// <summary>
   /// Implement mono or dual mode microphone settings that GUI should show in user simple mode.
   /// Icon will automatically change according to selected mode.
   /// </summary>
   public partial class SimpleMicrophoneLevelSettingsHandler : Handler
   {
      private MicrophoneLevelSettingsClient _microphoneLevelSettings;

      /// <summary>We create additional levelcontrol with icon in order to be able to react directly on connect</summary>
      public SimpleMicrophoneLevelSettingsHandler()
         : base("SmartAudio Simple Level Settings Handler")
      {
         InitializeComponent();
      }

      public override bool Connect(object objectToConnect)
      {
         // The result of base.Connect is not checked.
         base.Connect(objectToConnect);
         try
         {
            _microphoneLevelSettings = objectToConnect as MicrophoneLevelSettingsClient;

            if (_microphoneLevelSettings == null)
            {
               // False is returned only when the argument is not a MicrophoneLevelSettingsClient.
               // An exception later in the block is logged, and Connect still returns true.
               return false;
            }

            _levelHeader.DataContext = _microphoneLevelSettings.AudioEndPoint;

            if (_microphoneLevelSettings.MicrophoneBoost is INotifyPropertyChanged propertyChanged)
            {
               propertyChanged.PropertyChanged += new PropertyChangedEventHandler(propertyChanged_PropertyChanged);
            }

            if (_microphoneLevelSettings.MicrophoneLevel.AudoEndPoint != null)
            {
               _levelSettings.AudioEndPointItem = _microphoneLevelSettings.MicrophoneLevel.AudoEndPoint;
               _boostSettings.DataContext = _microphoneLevelSettings.MicrophoneBoost;

               // Only the header and the level control are disabled. The boost panel keeps its
               // state.
               if (!_microphoneLevelSettings.MicrophoneLevel.IsFeatureAvailable)
               {
                  _levelSettings.IsEnabled = false;
                  _levelHeader.IsEnabled = false;
               }
            }
            else
            {
               SmartAudioLog.Log("SimpleMicrophoneLevelSettingsHandler::Connect()", Severity.WARNING, "No microphone device found");
               Trace.WriteLine("SimpleMicrophoneLevelSettingsHandler::Connect(): No microphone device found");
            }
         }
         catch (Exception ex)
         {
            SmartAudioLog.Log("SimpleMicrophoneLevelSettingsHandler::Connect()", Severity.FATALERROR, ex);
         }

         return true;
      }

      void propertyChanged_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         // Any other property name is ignored. Each of the two names refreshes exactly one button.
         if (e.PropertyName == "DecreaseMicBoostValue")
         {
            _boostSettings.update_DownButton();
         }

         if (e.PropertyName == "IncreaseMicBoostValue")
         {
            _boostSettings.update_UpButton();
         }
      }
   }
}
