/*
 * A dialog that lets the user type or pick a name for saving the current equalizer settings. The
 * equalizer handler creates it, hands it to the profile selector, and registers SetProfileSettings
 * as the callback that supplies the CustomProfileClient. The text box and combo are then filled
 * from that client. Each text change checks the name against the length limit and the existing
 * names to enable or disable OK. OK copies the text into ProfileName and returns a true dialog
 * result; Cancel and close return false.
 */
namespace SmartAudio.ZALMETOR.Client.ListeningExperience
{
    using SmartAudio.Core;
    using HpLocalizableStrings = SmartAudio.HP.HpLocalizableStrings;
    using SmartAudio.Core.Client.GalmerexRender;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    /// <summary>
    /// Interaction logic for SaveEqProfile.xaml
    /// </summary>
    public partial class SaveEqProfile : Window
    {
        /// <summary>
        /// True until the first combo selection change, which only selects the text instead of
        /// replacing it.
        /// </summary>
        private bool _initializing = true;
        private CustomProfileClient _currentProfileSettings;

        public SaveEqProfile()
        {
            this.InitializeComponent();
            this._userPreset.Focus();
        }

        public void SetProfileSettings(CustomProfileClient currentProfileSettings)
        {
            this._currentProfileSettings = currentProfileSettings;
            this.comboPresets.DataContext = this._currentProfileSettings.ExistingUserProfileNames;
            // Selects the last user name. With an empty list the index is -1, so nothing is
            // selected.
            this.comboPresets.SelectedIndex = this._currentProfileSettings.ExistingUserProfileNames.Count - 1;
            this.btnOK.DataContext = currentProfileSettings;

            if (this._currentProfileSettings.ExistingUserProfileNames.Count > 0)
            {
                this._userPreset.Text = this._currentProfileSettings.ExistingUserProfileNames[this._currentProfileSettings.ExistingUserProfileNames.Count - 1];
            }
            else
            {
                this._userPreset.Text = HpLocalizableStrings.NamedStrings.DefaultEqProfileName;
                this._userPreset.SelectAll();
            }

            // need to postpone this so the combo is updated before this executes
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new System.Action(delegate
            {
                // Deferred at Background priority. The combo is enabled only when there are at
                // least two user names to choose between.
                this.comboPresets.IsEnabled = this._currentProfileSettings.ExistingUserProfileNames.Count > 1;                
            }));
         }

        /// <summary>
        /// Method to close the window
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            this._currentProfileSettings.ProfileName = this._userPreset.Text;
            this.DialogResult = true;
            this.Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void comboPresets_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this._initializing == true)
            {
                this._userPreset.SelectAll();
                this._initializing = false;
            }
            else
            {
                this._userPreset.Text = this.comboPresets.SelectedItem.ToString();
            }
        }

        private void _profileName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Names longer than the limit disable the OK button.
            if (this._userPreset.Text.Length <= GlobalDefinitions._presetNameLengthLimit)
            {
                this.btnOK.IsEnabled = true;
                
                // An exact match with an existing user name returns early, with OK enabled and
                // ProfileNameEntered left unchanged.
                foreach (string userProfileName in this._currentProfileSettings.ExistingUserProfileNames)
                {
                    if (this._userPreset.Text == userProfileName)
                    {
                        return;
                    }
                }

                foreach (string profile in this._currentProfileSettings.ExistingProfileNames)
                {
                    // Names in ExistingProfileNames are compared after trimming, so "Rock "
                    // matches an existing "Rock" and disables OK.
                    if (this._userPreset.Text.Trim() == profile)
                    {
                        this.btnOK.IsEnabled = false;
                        return;
                    }
                }

                // if we get here then it is allowed and still ok to save and the name is stored in the setting structure
                this._currentProfileSettings.ProfileNameEntered = this._userPreset.Text;
            }
            else
            {
                // A name longer than _presetNameLengthLimit, even by one character, disables OK
                // and stores nothing.
                this.btnOK.IsEnabled = false;
            }
         }
        }
    }
