/*
 * Dialog for choosing a user EQ profile to delete. The caller passes the profile client through
 * SetProfileSettings, which fills the combo box with the existing user profile names and
 * preselects the last one. Pressing OK opens a VerifyYesNo confirmation. Only a confirmed answer
 * closes this window with DialogResult true, while Cancel or the close handler return false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SmartAudio.ZALMETOR.Client.ListeningExperience
{
    public partial class DeleteEqProfile : Window
    {
        #region Fields

        private SmartAudio.Core.Client.GalmerexRender.CustomProfileClient _currentProfileSettings;
        private bool _initializing = true;

        #endregion
        public DeleteEqProfile()
        {
            InitializeComponent();

            comboPresets.Focus();
        }

        #region Methods

        public void SetProfileSettings(SmartAudio.Core.Client.GalmerexRender.CustomProfileClient currentProfileSettings)
        {
            _currentProfileSettings = currentProfileSettings;
            comboPresets.DataContext = _currentProfileSettings.ExistingUserProfileNames;
            // With an empty name list this gives -1, which leaves the combo box with no selection.
            comboPresets.SelectedIndex = _currentProfileSettings.ExistingUserProfileNames.Count - 1;
            btnDelete.DataContext = currentProfileSettings;

            // Queued at background priority so the check runs after pending binding and layout
            // work. The list is selectable only when it holds more than one name.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                comboPresets.IsEnabled = _currentProfileSettings.ExistingUserProfileNames.Count > 1;
            }));
        }

        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            var verify = new VerifyYesNo {Owner = Window.GetWindow(this)};
            // A declined or closed confirmation leaves this dialog open so another name can be
            // picked.
            if (verify.ShowDialog() != true)
            {
                return;
            }

            this.DialogResult = true;
            this.Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void comboPresets_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The first selection change clears this flag, including the one caused by the
            // preselection in SetProfileSettings.
            if (_initializing)
            {
                _initializing = false;
            }
        } 
        #endregion
    }

}
