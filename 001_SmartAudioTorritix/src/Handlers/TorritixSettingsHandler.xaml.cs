/*
 * Code-behind for the settings view. Connect takes a settings client, initialises it, binds the
 * notification-area and jack-popup controls to it, and shows the jack-popup option only when the
 * client reports support. OnApplyTemplate then replaces this view's style and template with any
 * that the client supplies, so Connect has to store the client before the template is applied.
 */
using System;
using System.Windows;
using SmartAudio.Core;
using SmartAudio.Core.Client;

namespace SmartAudio.Torritix.Handlers
{
    public partial class TorritixSettingsHandler : Handler
    {
        private SettingsClient _settingsClient = null;

        public TorritixSettingsHandler() : base("Settings Handler")
        {
            InitializeComponent();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The field is null until Connect has run, so reading it here depends on that order.
            if(_settingsClient.AdditionalGUISettings.Style != null)
            {
                this.Style = _settingsClient.AdditionalGUISettings.Style;
            }

            if(_settingsClient.AdditionalGUISettings.Template != null)
            {
                this.Template = _settingsClient.AdditionalGUISettings.Template;
            }
        }

        public override bool Connect(object objectToConnect)
        {
            try
            {
                base.Connect(objectToConnect);

                _settingsClient = objectToConnect as SettingsClient;

                if(_settingsClient == null)
                {
                    return false;
                }

                _settingsClient.Initialize();

                AddApplicationToNotificationArea.DataContext = _settingsClient;
                _showJackPopupSetting.DataContext = _settingsClient;

                if(_settingsClient.IsJackpopupSupported)
                {
                    _showJackPopupSetting.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    // Hidden keeps the option's layout space, unlike Collapsed.
                    _showJackPopupSetting.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            catch(Exception ex)
            {
                SmartAudioLog.Log("SettingsHandler : Connect",
                                  Severity.Warning,
                                  ex);
                // Failures are logged and reported as an unsuccessful connect.
                return false;
            }

            return true;
        }
    }
}
