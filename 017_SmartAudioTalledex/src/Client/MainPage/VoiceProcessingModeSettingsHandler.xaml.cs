/*
 * Binds the echo canceller and noise canceller checkboxes to the matching features of the main
 * page client. Connect first connects the base class and then passes base.AudioClient to
 * OnInitializeHandler, which keeps the client only if it is a MainPageClient and then sets the
 * DataContext and shared style of both checkboxes. Refresh re-raises the IsFeatureON change on
 * both features so the bound checkboxes re-read their state, so it depends on _mainPage having
 * been set by an earlier successful initialize.
 */
#region Using Directives

using System;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using CxHDAudioAPILib;


using SmartAudio.Talledex.Controls;
using SmartAudio.Localization;
#endregion

namespace SmartAudio.Talledex.Client.MainPage
{
    /// <summary>
    /// Interaction logic for VoiceProcessingModeSettingsHandler.xaml
    /// </summary>
    public partial class VoiceProcessingModeSettingsHandler : Handler
    {
        #region Member Variables
        private MainPageClient _mainPage;
        #endregion
        #region Ctor 

        public VoiceProcessingModeSettingsHandler()
            : base("Voice Processing Settings Handler")
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ExceptionToLog)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.MainPage.VoiceProcessingModeSettingsHandler.VoiceProcessingModeSettingsHandler()", Severity.Error, ExceptionToLog);
            }
        }
        #endregion
        #region Initialize Handler
        public bool OnInitializeHandler(Object sender, AudioClient audioClient)
        {
            try
            {
                _mainPage = audioClient as MainPageClient;
                // Returns false before any binding when the client is not a MainPageClient.
                if (_mainPage == null)
                {
                    return false;
                }

                _echoCanceller.DataContext = _mainPage.EchoCanceller;
                _noiseCanceller.DataContext = _mainPage.NoiseCanceller;
                // Both checkboxes use the same style resource.
                _echoCanceller.Style = this.FindResource("VoiceProcessingCheckBox") as Style;
                _noiseCanceller.Style = this.FindResource("VoiceProcessingCheckBox") as Style;                
            }
            catch (Exception ExceptionToLog)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.MainPage.VoiceProcessingModeSettingsHandler.OnInitializeHandler()", Severity.Error, "Failed to initialize handler", ExceptionToLog);
            }
            return true;
        }
        #endregion

        #region IModuleUI Methods

        public override bool Connect(object objectToConnect)
        {
            base.Connect(objectToConnect);

            // The result of OnInitializeHandler becomes the result of Connect, so the caller sees
            // false when the client is of the wrong type.
            return OnInitializeHandler(this, base.AudioClient);
        }

        public override void Refresh()
        {
            // Raising the change notification makes bound checkboxes read IsFeatureON again
            // without changing the feature itself.
            _mainPage.EchoCanceller.FirePropertyChanged("IsFeatureON");
            _mainPage.NoiseCanceller.FirePropertyChanged("IsFeatureON");
        }
        
        #endregion

    }
}
