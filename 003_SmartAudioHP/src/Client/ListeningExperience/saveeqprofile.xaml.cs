using System;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core;
using SmartAudio.Core.Client.GalmerexRender;

namespace SmartAudio.HP.Client.ListeningExperience
{
    /// <summary>
    /// Interaction logic for SaveEqProfile.xaml
    /// </summary>
    public partial class SaveEqProfile : Window
    {
        /// <summary>
        /// This is filled by SetProfileSettings, which must run before the text box or buttons
        /// raise events.
        /// </summary>
        private CustomProfileClient _currentProfileSettings;
        /// <summary>
        /// This is true until the first SelectionChanged, so the selection made in
        /// SetProfileSettings highlights the text instead of overwriting it.
        /// </summary>
        private bool _initializing = true;

        /// <summary>
        /// Constructor to initialize the control and grab the focus.
        /// </summary>
        public SaveEqProfile()
        {
            InitializeComponent();
            _userPreset.Focus();
        }

        /// <summary>
        /// Setter to store the preset settings.
        /// </summary>
        /// <param name="currentProfileSettings">The CustomProfileClient which encapsulates the preset settings</param>
        public void SetProfileSettings(CustomProfileClient currentProfileSettings)
        {
            _currentProfileSettings = currentProfileSettings;
            comboPresets.DataContext = _currentProfileSettings.ExistingUserProfileNames;
            // When the list is empty this gives -1, which means no selection.
            comboPresets.SelectedIndex = (_currentProfileSettings.ExistingUserProfileNames.Count - 1);
            btnOK.DataContext = currentProfileSettings;

            if (_currentProfileSettings.ExistingUserProfileNames.Count > 0)
            {
                _userPreset.Text = _currentProfileSettings.ExistingUserProfileNames[_currentProfileSettings.ExistingUserProfileNames.Count - 1];
            }

            // This runs at Background priority, after the pending layout work. The dropdown is
            // enabled only when there are at least two user names to choose from.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
             {
                 //Enable the user preset drop down.
                 comboPresets.IsEnabled = _currentProfileSettings.ExistingUserProfileNames.Count > 1 ? true : false;
             }));
        }

        #region Events

        /// <summary>
        /// Close the window. 
        /// </summary>
        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// OK button pressed so store the preset name.
        /// </summary>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            _currentProfileSettings.ProfileName = _userPreset.Text;
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Cancel button pressed so we don't want to save the preset.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Selection changed event for the user presets drop down box.
        /// </summary>
        private void comboPresets_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_initializing)
            {
                _userPreset.SelectAll();
                _initializing = false;
            }
            else
            {
                _userPreset.Text = comboPresets.SelectedItem.ToString();
            }
        }

        /// <summary>
        /// The text on the save text box has changed so we need to update information in our profile and then 
        /// link that to our popup UI
        /// </summary>
        private void _profileName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Names longer than the limit gray out the OK button and don't
            // update ProfileNameEntered.
            if (_userPreset.Text.Length <= GlobalDefinitions._presetNameLengthLimit)
            {
                btnOK.IsEnabled = true;

                //Keep the ok button enabled if the name is already being used by the user
                foreach(var profile in _currentProfileSettings.ExistingUserProfileNames)
                {
                    if (_userPreset.Text == profile)
                    {
                        return;
                    }
                }

                //Gray out the ok button if the name is already being used as a preset
                foreach (var profile in _currentProfileSettings.ExistingProfileNames)
                {
                    // Only this comparison trims, so a built-in preset name with extra spaces is
                    // still blocked.
                    if (_userPreset.Text.Trim() == profile)
                    {
                        btnOK.IsEnabled = false;
                        return;
                    }
                }

                _currentProfileSettings.ProfileNameEntered = _userPreset.Text;
            }
            else
            {
                btnOK.IsEnabled = false;
            }
        }

        #endregion
    }
}
