/*
 * Keeps four environment preset checkboxes and a "more settings" checkbox in step with the
 * client's EnvironmentProfileSelector, and binds a separate selector to its EnvironmentSelector. A
 * SelectedProfile of -1 means no preset is chosen, which is shown as "more settings" being on.
 * Connect stores the client and calls OnInitializeHandler, which styles and binds the controls and
 * then subscribes to list and enable events. Choosing a preset writes its index to the client and
 * turns "more settings" off. Turning "more settings" on clears the preset list without writing
 * that back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core;
using SmartAudio.Talledex.Controls;
using System.ComponentModel;

namespace SmartAudio.Talledex.Client.EffectsPage
{
    /// <summary>
    /// Interaction logic for EnvironmentSettingsHandler.xaml
    /// </summary>
    public partial class EnvironmentSettingsHandler : Handler, INotifyPropertyChanged
    {
        #region Private Members
        /// <summary>
        /// Holds the four toggle items behind the preset checkboxes. Its SelectedIndex uses the
        /// same numbering as EnvironmentProfileSelector.SelectedProfile, with -1 for no selection.
        /// </summary>
        private CheckboxList _environmenSettingsList;
        private EffectsPageClient _effectsPageClient;
        /// <summary>
        /// Backing field for IsMoreSettings. It is set directly in places so that the property
        /// setter's side effects are skipped.
        /// </summary>
        private bool _IsMoreSettings;
        #endregion Private Members

        #region Constructor
        public EnvironmentSettingsHandler()
            : base("Environment Settings")
        {
            try
            {
                InitializeComponent();
                // Bindings on this checkbox resolve against this handler, which raises
                // PropertyChanged for IsMoreSettings.
                _moreSettings.DataContext = this;
                _environmenSettingsList = new CheckboxList(4);
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.EffectsPage.EnvironmentSettingsHandler.EnvironmentSettingsHandler()", Severity.Error, ex);
                return;
            }
        }
        #endregion Constructor
        #region HandlersImpl
        /// <summary>
        /// Needs Connect to have set _effectsPageClient first; the audioClient parameter is not
        /// read. Returns false only when there is no client, and true even when a step below threw
        /// and was logged.
        /// </summary>
        public bool OnInitializeHandler(object sender, Core.Client.AudioClient audioClient)
        {
            try
            {
                if (_effectsPageClient == null)
                {
                    return false;
                }
                _environmentSetting.DataContext = _effectsPageClient.EnvironmentSelector;
                _moreSettings.Style = FindResource("MoreSettingsCheckBox") as Style;
                _IsMoreSettings = (_effectsPageClient.EnvironmentProfileSelector.SelectedProfile == -1);
                _moreSettings.IsChecked = _IsMoreSettings;

                _bathroom.Style = FindResource("BathRoom") as Style;
                _concertHall.Style = FindResource("ConcertHall") as Style;
                _underWater.Style = FindResource("UnderWater") as Style;
                _musicPub.Style = FindResource("MusicPub") as Style;

                // Item order fixes the index mapping: 0 bathroom, 1 concert hall, 2 underwater, 3
                // music pub. A SelectedProfile of 2, for example, selects the item bound to
                // _underWater.
                _bathroom.DataContext = _environmenSettingsList.ToggleListItems[0];
                _concertHall.DataContext = _environmenSettingsList.ToggleListItems[1];
                _underWater.DataContext = _environmenSettingsList.ToggleListItems[2];
                _musicPub.DataContext = _environmenSettingsList.ToggleListItems[3];
                // This is assigned before the selection handler is attached below, so syncing from
                // the client here is not written back through
                // _environmenSettingsList_OnSelectionChanged.
                _environmenSettingsList.SelectedIndex = _effectsPageClient.EnvironmentProfileSelector.SelectedProfile;
                _environmentSetting.Style = FindResource("EnvironmentProfileSelector") as Style;
                _environmenSettingsList.OnSelectionChanged += _environmenSettingsList_OnSelectionChanged;
                _environmentSetting.IsEnabledChanged += _environmentSetting_IsEnabledChanged;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.EffectsPage.EnvironmentSettingsHandler.OnInitializeHandler()", Severity.Error, "Failed to initialize handler", ex);
            }

            return true;
        }

        void _environmentSetting_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Shows the selector at half opacity while it is disabled and at full opacity
            // otherwise.
            _environmentSetting.Opacity = _environmentSetting.IsEnabled ? 1.0 : 0.5;
        }

        void _environmenSettingsList_OnSelectionChanged(CheckboxListItem item)
        {
            // The handler is detached while it updates the client and notifies listeners, so any
            // selection change those steps cause does not re-enter it. It is reattached at the
            // end.
            _environmenSettingsList.OnSelectionChanged -= _environmenSettingsList_OnSelectionChanged;
            int index = _environmenSettingsList.SelectedIndex;
            _effectsPageClient.EnvironmentProfileSelector.SelectedProfile = index;
            // Picking a preset turns "more settings" off. The field is set directly so the
            // IsMoreSettings setter's client writes do not run, and the event below lets bound
            // controls update.
            _IsMoreSettings = false;
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("IsMoreSettings"));
            }

            _environmenSettingsList.OnSelectionChanged += _environmenSettingsList_OnSelectionChanged;
        }
        #endregion HandlersImpl
        #region IModuleControl

        public override bool Connect(object objectToConnect)
        {
            bool success = base.Connect(objectToConnect);
            if (!success)
            {
                return success;
            }
            try
            {
                _effectsPageClient = objectToConnect as EffectsPageClient;
                if (_effectsPageClient == null)
                {
                    return false;
                }
                // The result of OnInitializeHandler is ignored; Connect reports only base.Connect
                // and the type check.
                OnInitializeHandler(this, _effectsPageClient);
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.EffectsPage.EffectsPageHandler.OnInitializeHandler()", Severity.Error, "Failed to initialize handler", ex);
            }
            return success;
        }

        #endregion

        /// <summary>
        /// Setting true with a preset selected clears the list to -1 and, if _environmentSetting
        /// has a selection, writes that index to EnvironmentSelector. Setting false while the list
        /// is empty writes -1 to EnvironmentProfileSelector. For example, with preset 1 selected,
        /// setting true clears the list but leaves EnvironmentProfileSelector at 1.
        /// </summary>
        public bool IsMoreSettings
        {
            get
            {
                return _IsMoreSettings;
            }
            set
            {
                _IsMoreSettings = value;
                if (_environmenSettingsList.SelectedIndex != -1)
                {
                    if (value)
                    {
                        // Without detaching, clearing the list would run the selection handler,
                        // which writes -1 to the client and resets _IsMoreSettings to false right
                        // after it was set true.
                        _environmenSettingsList.OnSelectionChanged -= _environmenSettingsList_OnSelectionChanged;
                        _environmenSettingsList.SelectedIndex = -1;
                        _environmenSettingsList.OnSelectionChanged += _environmenSettingsList_OnSelectionChanged;
                    }
                }
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsMoreSettings"));
                }
                if (_IsMoreSettings && _environmentSetting.SelectedIndex != -1)
                {
                    _effectsPageClient.EnvironmentSelector.SelectedProfile = _environmentSetting.SelectedIndex;
                }
                if (!_IsMoreSettings && _environmenSettingsList.SelectedIndex == -1)
                {
                    _effectsPageClient.EnvironmentProfileSelector.SelectedProfile = -1;
                }
            }
        }
        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion PropertyChanged

        /// <summary>
        /// Firing SelectedProfile on both selectors makes their bindings re-read. The list and
        /// checkbox are then re-synced with the same -1 rule used in OnInitializeHandler. Connect
        /// must have run first.
        /// </summary>
        public override void Refresh()
        {
            _effectsPageClient.EnvironmentSelector.FirePropertyChanged("SelectedProfile");
            _effectsPageClient.EnvironmentProfileSelector.FirePropertyChanged("SelectedProfile");
            _environmenSettingsList.SelectedIndex = _effectsPageClient.EnvironmentProfileSelector.SelectedProfile;
            _moreSettings.IsChecked = (_effectsPageClient.EnvironmentProfileSelector.SelectedProfile == -1);
        }
    }
}
