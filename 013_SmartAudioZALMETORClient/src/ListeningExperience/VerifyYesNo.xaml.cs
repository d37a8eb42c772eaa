/*
 * Yes/no confirmation window in which OK closes with DialogResult true, while Cancel or the close
 * handler set false, so a caller's ShowDialog() returns true only for an explicit OK.
 */
using System.Windows;

namespace SmartAudio.ZALMETOR.Client.ListeningExperience
{
    public partial class VerifyYesNo : Window
    {
        public VerifyYesNo()
        {
            this.InitializeComponent();
        }

        #region Close Handlers
        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }
        #endregion

        #region Selection handlers

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            this.Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }
        #endregion
    }
}
