/*
 * Exposes general application settings for binding: running in the notification area and showing
 * the jack popup both read and write through ClientManager.Settings and raise change
 * notifications. The constructor subscribes to a static tray-toggle event. Initialize needs
 * ClientManager already set; it subscribes to the settings object's PropertyChanged so that
 * changes made elsewhere reach this client's listeners. OnRestoreToDefaults copies values from a
 * given settings object through the same properties.
 */
using System;
using CxHDAudioAPILib;
using SmartAudio.Core;

using SASettings = SmartAudio.Localization.Properties.Settings;
namespace SmartAudio.Core.Client
{
    /// <summary>
    /// general settings page of smart audio
    /// </summary>
    public class SettingsClient : AudioClient
    {
        #region data members
        public AdditionalGUISettings _additionalGUISettings;
        /// <summary>
        /// Local flag, true by default, not backed by ClientManager.Settings.
        /// </summary>
        public bool _IsJackpopupSupported = true;
        #endregion

        #region Constructor
        // constructor
        public SettingsClient(CxHDAudioFactory audioFactory)
            : base("Settings Client", audioFactory)
        {
            IsRootItem = true;
            _additionalGUISettings = new AdditionalGUISettings();
            // The static event holds a reference to this instance for as long as the subscription
            // exists; the handler only re-raises the notification.
            SmartAudioSettings.OnRunInSystemTrayToggled += new SmartAudioSettings.RunInSystemTrayHandler(SmartAudioSettings_OnRunInSystemTrayToggled);
        }

        void SmartAudioSettings_OnRunInSystemTrayToggled(bool flagSet)
        {
            FirePropertyChanged("AddApplicationToNotificationArea");
        }
        #endregion

        #region AudioClient overrides

        public override bool Initialize()
        {
            // Reads ClientManager, so it must be assigned before this runs. If the settings object
            // is null, no forwarding is set up and true is still returned.
            System.ComponentModel.INotifyPropertyChanged settingsFromClientManager = ClientManager.Settings;
            
            if (settingsFromClientManager != null)
            {
                settingsFromClientManager.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(propertyChanged_PropertyChanged);
            }
            
            return true;
        }

        /// <summary>
        /// raise sender changed event on self
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void propertyChanged_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only ShowJackPopup is forwarded from here; tray changes arrive through the static
            // event subscribed in the constructor.
            if (e.PropertyName == "ShowJackPopup")
            {
                FirePropertyChanged("ShowJackPopup");
            }
        }

        #endregion

        #region Properties

        public AdditionalGUISettings AdditionalGUISettings
        {
            get { return _additionalGUISettings; }
        }

        /// <summary>
        /// Reads and writes go straight to ClientManager.Settings with no local copy.
        /// </summary>
        public bool AddApplicationToNotificationArea
        {
            
            get 
            {
                return ClientManager.Settings.RunInSystemTray;
            }
            set 
            {
                ClientManager.Settings.RunInSystemTray = value;
                FirePropertyChanged("AddApplicationToNotificationArea");
            }
        }

        public virtual bool ShowJackPopup
        {
            get
            {
                return ClientManager.Settings.ShowJackPopup;
            }
            set
            {
                ClientManager.Settings.ShowJackPopup = value;
                FirePropertyChanged("ShowJackPopup");
            }
        }

        public virtual bool IsJackpopupSupported
        {
            get
            {
                return _IsJackpopupSupported;
            }
            set
            {
                _IsJackpopupSupported = value;
            }
        }

       
        public override string HeaderText
        {
            get { return SmartAudio.Localization.Properties.Resources.SA_Settings; }
        }

        #endregion


        /// <summary>
        /// Assigning through the properties stores the values in ClientManager.Settings and raises
        /// notifications. If the first assignment throws, the second is skipped; true is returned
        /// either way.
        /// </summary>
        public override bool OnRestoreToDefaults(SmartAudioSettings smartAudioSettings)
        {
            try
            {
                AddApplicationToNotificationArea = smartAudioSettings.RunInSystemTray; // connected 1way
                ShowJackPopup = smartAudioSettings.ShowJackPopup; // connected 1way
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SettingsClient:OnRestoreToDefaults", Severity.FATALERROR, ex);
            }
            return true;
        }
    }
}
