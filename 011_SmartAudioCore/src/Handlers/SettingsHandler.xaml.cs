/*
 * Settings view bound to a SettingsClient. Connect stores and initializes the client and makes it
 * the data source of the notification-area option. OnApplyTemplate then swaps in any custom Style
 * or Template from the client's AdditionalGUISettings. It reads _settingsClient without a null
 * check, so it relies on Connect having succeeded first.
 */
namespace SmartAudio.Core.Handlers
{
    #region Using directives.
        using System;
        using System.Windows;
        using System.Windows.Controls;
        using System.Windows.Markup;
        using SmartAudio.Core.Client;
    #endregion

    public partial class SettingsHandler : Handler 
    {
        #region Private Members.
        private SettingsClient _settingsClient;
        #endregion
                
        public SettingsHandler()
            : base ("Settings Handler")
        {
            InitializeComponent();
                        
            return;
        }


        /// <summary>
        /// After applying control templates store the presenter 
        /// </summary> 
        public override void OnApplyTemplate () 
        { 
            base.OnApplyTemplate();
            
            // Apply additional custom styles
            if (_settingsClient.AdditionalGUISettings.Style != null)
            {
                this.Style = _settingsClient.AdditionalGUISettings.Style;
            }

            if (_settingsClient.AdditionalGUISettings.Template != null)
            {
                // A Template set here is a local value and takes precedence over any template
                // setter in the Style assigned above.
                this.Template = _settingsClient.AdditionalGUISettings.Template;
            }
            return;
        }

        public override bool Connect(object objectToConnect)
        {
            try
            {
                base.Connect(objectToConnect);
                
                // Any object that is not a SettingsClient gives false, though base.Connect has
                // already run for it.
                _settingsClient = objectToConnect as SettingsClient;
                if (_settingsClient == null)
                {
                    return false;
                }

                _settingsClient.Initialize();

                AddApplicationToNotificationArea.DataContext = _settingsClient;

            }
            catch (System.Exception exception)
            {
                // Any failure is logged as fatal and reported as false, not thrown.
                SmartAudioLog.Log("SettingsHandler : Connect",Severity.FATALERROR, exception);
                return false;
            }

            return true;
        }
     }
}
