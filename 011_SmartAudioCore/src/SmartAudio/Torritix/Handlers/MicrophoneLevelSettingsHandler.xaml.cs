/*
 * Shows the recording level and microphone boost of a MicrophoneLevelSettingsClient in the XAML
 * view. Connect binds the client's endpoint to the level control and its boost object to the boost
 * control. It also listens for boost property changes and turns them into up- and down-button
 * updates.
 */
using System;
using System.Windows;
using SmartAudio.Core;
using SmartAudio.Core.Client;

namespace SmartAudio.Torritix.Handlers
{
	/// <summary>
	/// Interaction logic for MicrophoneLevelSettingsHandler
	/// </summary>
	public partial class MicrophoneLevelSettingsHandler : SmartAudio.Core.Handler
	{
        private MicrophoneLevelSettingsClient _microphoneLevelSettings;

		/// <summary>
		/// Constructor to initialize the Class
		/// Invokes InitializeComponent method to load the XAML UI.
		/// </summary>
		public MicrophoneLevelSettingsHandler() : base( "Microphone Level Settings Handler" )
		{
			this.InitializeComponent();
		}

        /// <summary>
        /// implements the override method SmartAudio.Core.Handler.Connect( object objectToConnect )
        /// </summary>
        /// <param name="objectToConnect"></param>
        /// <returns></returns>
        public override bool Connect( object objectToConnect )
        {
            // The base connect runs first and receives any object, before the type check.
            base.Connect( objectToConnect );
            try
            {
                _microphoneLevelSettings = objectToConnect as MicrophoneLevelSettingsClient;

                // This is the only path that returns false, for an object that is not this client
                // type; every other path returns true, including logged errors and a missing
                // endpoint.
                if( _microphoneLevelSettings == null )
                    return false;

                // The boost object is watched through INotifyPropertyChanged so that the button
                // states follow changes to its value.
                System.ComponentModel.INotifyPropertyChanged boostNotifier = _microphoneLevelSettings.MicrophoneBoost;
                if( boostNotifier != null )
                {
                    boostNotifier.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler( propertyChanged_PropertyChanged );
                }


                if( _microphoneLevelSettings.MicrophoneLevel.AudoEndPoint != null )
                {
                    this._levelSettings.AudioEndPointItem = _microphoneLevelSettings.MicrophoneLevel.AudoEndPoint;
                    this._boostSettings.DataContext = _microphoneLevelSettings.MicrophoneBoost;

                    // Only the level controls are disabled; the boost control stays enabled.
                    if( _microphoneLevelSettings.MicrophoneLevel.IsFeatureAvailable != true )
                    {
                        this._levelSettings.IsEnabled = false;
                        this._levelHeader.IsEnabled = false;
                    }
                }
                else
                {
                    SmartAudioLog.Log( "MicrophoneLevelSettingsHandler::Connect()", Severity.WARNING, "No microphone device found" );
                    System.Diagnostics.Trace.WriteLine( "MicrophoneLevelSettingsHandler::Connect(): No microphone device found" );
                }
            }
            catch( Exception ex )
            {
                SmartAudioLog.Log( "MicrophoneLevelSettingsHandler::Connect()", Severity.FATALERROR, ex );
            }

            return true;
        }

        private void propertyChanged_PropertyChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e )
        {
            // Only these two property names update the buttons; other property changes are
            // ignored.
            if( e.PropertyName == "DecreaseMicBoostValue" )
            {
                _boostSettings.update_DownButton();
            }
            if( e.PropertyName == "IncreaseMicBoostValue" )
            {
                _boostSettings.update_UpButton();
            }
        }
    }
}
