/*
 * Modal dialog that collects a name for saving the current equalizer settings as a user profile.
 * SetProfileSettings must run before the name is edited, since the text handler reads its name
 * lists. The existing user names seed the combo and the text box. OK copies the text into
 * ProfileName and returns DialogResult true, while Cancel and CloseWindow return false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core.Client.GalmerexRender;
using SmartAudio.Core;
using System.Windows.Threading;

namespace SmartAudio.HP.Client.ListeningExperience {
    /// <summary>
    /// Interaction logic for SaveDtsEqProfile.xaml
    /// </summary>
    public partial class SaveDtsEqProfile : Window {
        /// <summary>
        /// Lets the first combo selection, made by SetProfileSettings, only select the prefilled
        /// text rather than overwrite it.
        /// </summary>
        private bool _initializing = true;
        CustomProfileClient _currentProfileSettings;
        public SaveDtsEqProfile() {
            InitializeComponent();
            _userPreset.Focus();
        }

        public void SetProfileSettings(CustomProfileClient currentProfileSettings) {
            _currentProfileSettings = currentProfileSettings;
            comboPresets.DataContext = _currentProfileSettings.ExistingUserProfileNames;
            // Selects the last name; with an empty list this is -1, meaning no selection.
            comboPresets.SelectedIndex = _currentProfileSettings.ExistingUserProfileNames.Count - 1;
            btnOK.DataContext = currentProfileSettings;
            if (_currentProfileSettings.ExistingUserProfileNames.Count > 0) {
                _userPreset.Text = _currentProfileSettings.ExistingUserProfileNames[_currentProfileSettings.ExistingUserProfileNames.Count - 1];
            }
            // Enabled only when there are at least two names to pick from, applied at Background
            // priority.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(
                                        () => { comboPresets.IsEnabled = _currentProfileSettings.ExistingUserProfileNames.Count > 1; }));
        }

        private void CloseWindow(object sender, RoutedEventArgs e) {
            DialogResult = false;
            Close();
        }

        private void OK_Click(object sender, RoutedEventArgs e) {
            _currentProfileSettings.ProfileName = _userPreset.Text;
            DialogResult = true;
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e) {
            DialogResult = false;
            Close();
        }

        private void comboPresets_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (_initializing) {
                _userPreset.SelectAll();
                _initializing = false;
            } else {
                _userPreset.Text = comboPresets.SelectedItem.ToString();
            }
        }


        private void _profileName_TextChanged(object sender, TextChangedEventArgs e) {
            // Over-length text turns the OK button off.
            if (_userPreset.Text.Length <= GlobalDefinitions._presetNameLengthLimit) {
                btnOK.IsEnabled = true;
                foreach (var ee in _currentProfileSettings.ExistingUserProfileNames) {
                    if (_userPreset.Text == ee) {
                        return;
                    }
                }
                foreach (var ee in _currentProfileSettings.ExistingProfileNames) {
                    if (_userPreset.Text.Trim() == ee) {
                        btnOK.IsEnabled = false;
                        return;
                    }
                }
                _currentProfileSettings.ProfileNameEntered = _userPreset.Text;
            } else {
                btnOK.IsEnabled = false;
            }
        }
    }
}
