/*
 * Shows a modal message dialog whose title, body text and two button captions come from the
 * constructor. The constructor copies those four strings into a MessageInfoViewModel and makes it
 * the window's DataContext, so bindings in the markup can read them. The two click handlers end
 * the dialog with true for OK or false for Cancel, and that value is what ShowDialog returns.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace SmartAudio.Core.Shared
{
    /// <summary>
    /// MetroMessageBox.xaml の相互作用ロジック
    /// </summary>
    public partial class MetroMessageBox : Window
    {
        private MessageInfoViewModel _vmInfo;

        public MetroMessageBox(string strTitle, string strContent, string strBtnOK, string strBtnCancel)
        {
            // Must run first so the markup's elements exist before the DataContext is assigned.
            InitializeComponent();

            _vmInfo = new MessageInfoViewModel();
            if (_vmInfo != null)
            {
                // Each argument replaces the view model's default text, including when the
                // argument is null.
                _vmInfo.strTitle = strTitle;
                _vmInfo.strContent = strContent;
                _vmInfo.strBtnOK = strBtnOK;
                _vmInfo.strBtnCancel = strBtnCancel;

                this.DataContext = _vmInfo;
            }
        }

        private void OnClickBtnOK(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult is only allowed on a window opened with ShowDialog. In WPF it
            // also ends the dialog, and true is what ShowDialog returns to the caller.
            this.DialogResult = true;
            this.Close();
        }

        private void OnClickBtnCancel(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }

    /// <summary>
    /// Holds the four dialog strings and raises PropertyChanged with the property's name on every
    /// set. A bound control therefore refreshes when a value changes after the window is shown.
    /// </summary>
    class MessageInfoViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// These defaults only show if a setter is never called, and the MetroMessageBox
        /// constructor sets all four.
        /// </summary>
        private string _strTitle = "Message Title";
        public string strTitle
        {
            get
            {
                return _strTitle;
            }
            set
            {
                _strTitle = value;
                OnPropertyChanged("strTitle");
            }
        }

        private string _strContent = "Message Content";
        public string strContent
        {
            get
            {
                return _strContent;
            }
            set
            {
                _strContent = value;
                OnPropertyChanged("strContent");
            }
        }

        private string _strBtnOK = "OK";
        public string strBtnOK
        {
            get
            {
                return _strBtnOK;
            }
            set
            {
                _strBtnOK = value;
                OnPropertyChanged("strBtnOK");
            }
        }

        private string _strBtnCancel = "Cancel";
        public string strBtnCancel
        {
            get
            {
                return _strBtnCancel;
            }
            set
            {
                _strBtnCancel = value;
                OnPropertyChanged("strBtnCancel");
            }
        }
    }
}
