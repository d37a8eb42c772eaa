/*
 * Modal warning window that closes with a dialog result of true for OK or false for Cancel, and
 * can be dragged by its top strip. Its check box toggles the karaoke recording popup setting on
 * the client manager passed to the constructor.
 */
using System.Windows;
using System.Windows.Input;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Talledex.Client.KaraokePage
{
    public partial class KaraokeWarningMessage : Window
    {
        private Rect _titleRect;
        private IClientManager _clientManager;
        public KaraokeWarningMessage(IClientManager clientManager)
        {
            _clientManager = clientManager;
            InitializeComponent();
            Loaded += KaraokeWarningMessage_Loaded;
        }

        void KaraokeWarningMessage_Loaded(object sender, RoutedEventArgs e)
        {
            // The drag area is the top 20 units across the window's width as measured after
            // layout, which is why both it and the mouse handler are set up only on Loaded.
            _titleRect = new Rect(0, 0, ActualWidth, 20);
            MouseLeftButtonDown += KaraokeWarningMessage_MouseLeftButtonDown;
        }

        void KaraokeWarningMessage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var mouseCoord = e.GetPosition(sender as IInputElement);
            // Title drag block
            if ((mouseCoord.X >= _titleRect.X) && (mouseCoord.X <= _titleRect.Right))
            {
                if ((mouseCoord.Y >= _titleRect.Y) && (mouseCoord.Y <= _titleRect.Bottom))
                {
                    DragMove();
                }
            }
        }

        private void _OkButton_Click(object sender, RoutedEventArgs e)
        {
            // For a window shown with ShowDialog, this value becomes the caller's return value.
            this.DialogResult = true;
            this.Close();
        }

        private void _CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void _HideWarningPopupCheckbox_Click(object sender, RoutedEventArgs e)
        {
            // Each click flips the stored setting rather than reading the box's state, so the box
            // and the setting agree only if they matched when the window opened.
            _clientManager.Settings.ShowKaraokeMagicVoiceRecordingPopup = !_clientManager.Settings.ShowKaraokeMagicVoiceRecordingPopup;
        }
    }
}
