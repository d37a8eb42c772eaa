/*
 * Exposes two application settings, running in the system tray and showing the jack popup, as
 * bindable properties that read and write ClientManager.Settings. Change notifications come from
 * three places: the property setters, the static tray-toggle event subscribed in the constructor,
 * and the settings object's PropertyChanged hooked in Initialize. ClientManager must be set before
 * the properties are read or Initialize runs, because both dereference ClientManager.Settings.
 */
using CxHDAudioAPILib;
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows;

namespace SmartAudio.Core.Client
{
    #region Additional GUI Settings

    public class SettingsClient : AudioClient
    {
        #region declarations
        public AdditionalGUISettings _additionalGUISettings = null;
        public bool _IsJackpopupSupported = true;
        #endregion

        public SettingsClient(CxHDAudioFactory audioFactory)
            : base("Settings Client", audioFactory)
        {
            IsRootItem = true;

            _additionalGUISettings = new AdditionalGUISettings();

            // Subscribes to a static event, so a tray toggle made anywhere raises a change for
            // AddApplicationToNotificationArea here.
            SmartAudioSettings.OnRunInSystemTrayToggled += new SmartAudioSettings.RunInSystemTrayHandler(SmartAudioSettings_OnRunInSystemTrayToggled);
        }

        void SmartAudioSettings_OnRunInSystemTrayToggled(bool flagSet)
        {
            FirePropertyChanged("AddApplicationToNotificationArea");
        }

        public override bool Initialize()
        {
            INotifyPropertyChanged propertyChanged = ClientManager.Settings;
            // If Settings is null, no handler is attached, and ShowJackPopup changes made directly
            // on Settings then raise nothing here.
            if (propertyChanged != null)
            {
                propertyChanged.PropertyChanged += new PropertyChangedEventHandler(propertyChanged_PropertyChanged);
            }
            return true;
        }

        void propertyChanged_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only ShowJackPopup is relayed here; tray changes arrive through the static event
            // instead.
            if (e.PropertyName == "ShowJackPopup")
            {
                FirePropertyChanged("ShowJackPopup");
            }
        }

        #region Properties
        public AdditionalGUISettings AdditionalGUISettings { get { return _additionalGUISettings; } }

        public bool AddApplicationToNotificationArea
        {
            get
            { return ClientManager.Settings.RunInSystemTray; }
            set
            {
                ClientManager.Settings.RunInSystemTray = value;
                FirePropertyChanged("AddApplicationToNotificationArea");
            }
        }

        public virtual bool ShowJackPopup
        {
            get { return ClientManager.Settings.ShowJackPopup; }
            set
            {
                ClientManager.Settings.ShowJackPopup = value;
                FirePropertyChanged("ShowJackPopup");
            }
        }

        /// <summary>
        /// A plain flag that is true by default, is not tied to Settings and raises no change.
        /// </summary>
        public virtual bool IsJackpopupSupported
        {
            get { return _IsJackpopupSupported; }
            set { _IsJackpopupSupported = value; }
        }

        public override String HeaderText { get { return SmartAudio.Localization.Properties.Resources.SA_Settings; } }
        #endregion

        #region methods
        public override bool OnRestoreToDefaults(SmartAudioSettings smartAudioSettings)
        {
            try
            {
                // Assigns through the properties rather than to Settings directly, so each
                // restored value also raises its change notification. Any exception is logged, and
                // true is still returned.
                AddApplicationToNotificationArea = smartAudioSettings.RunInSystemTray;
                ShowJackPopup = smartAudioSettings.ShowJackPopup;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SettingsClient:OnRestoreToDefaults", Severity.FATALERROR, ex);
            }
            return true;
        }
        #endregion
    }
    #endregion
}
