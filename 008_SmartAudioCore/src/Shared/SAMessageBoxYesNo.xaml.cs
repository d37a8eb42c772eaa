/*
 * Shows a modal two-button question dialog with a header and maps the button pressed to Yes or No.
 * The three Show overloads differ only in setting custom button captions or an optional bound
 * toggle option. Each blocks on ShowDialog and then returns focus to the owner or main window.
 * When loaded, the window records its size and rescales from it on AutoWindowSizer scaling changes
 * until it closes. Pressing inside a thin strip along the top drags it.
 */
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.WinSDKHelpers;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace SmartAudio.Core.Shared
{
    /// <summary>
    /// Interaction logic for SAMessageBoxYesNo.xaml
    /// </summary>
    public partial class SAMessageBoxYesNo : Window
    {
        /// <summary>
        /// A strip 10 units high across the top is the drag area, set when the window loads; before
        /// that the default Rect matches only the point (0,0).
        /// </summary>
        Rect _titleRect;
        /// <summary>
        /// This is the unscaled layout size every rescale is computed from, so repeated scaling
        /// changes do not compound.
        /// </summary>
        private double DefaultWidth;
        private double DefaultHeigth;

        public SAMessageBoxYesNo()
        {
            InitializeComponent();
            this.MouseLeftButtonDown += new MouseButtonEventHandler(SAMessageBoxOkCancel_MouseLeftButtonDown);
            Closed += SAMessageBox_Closed;
            this.Loaded += new RoutedEventHandler(SAMessageBoxYesNo_Loaded);
        }

        /// <summary>
        /// Moving window without a visible title
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MoveWindow(object sender, MouseButtonEventArgs e)
        {
            GlobalDefinitions.ReleaseCapture();
            GlobalDefinitions.SendMessage(new WindowInteropHelper(this).Handle,
                GlobalDefinitions.MMessageWmnclbuttondown,
                GlobalDefinitions.MMessageTcaption, 0);
        }

        /// <summary>
        /// The base size is taken before any adjustment and the static event is joined only
        /// afterwards, so no rescale can run without a base size.
        /// </summary>
        private void SAMessageBoxYesNo_Loaded(object sender, RoutedEventArgs e)
        {
            DefaultWidth = this.ActualWidth;
            DefaultHeigth = this.ActualHeight;
            if (AutoWindowSizer.OldScalingResolution != AutoWindowSizer.NewScalingResolution)
            {
                AutoWindowSizer.ForceAdjustWindowSize(this.Content as FrameworkElement, this, DefaultWidth, DefaultHeigth, AutoWindowSizer.OldScalingResolution, AutoWindowSizer.NewScalingResolution, false);
            }
            AutoWindowSizer.OnScalingResolutionChanged += AutoWindowSizer_OnSclaingResolutionChanged;
        }
        /// <summary>
        /// The event arguments are not used; the current static old and new values decide, and
        /// equal values leave the window unchanged.
        /// </summary>
        private void AutoWindowSizer_OnSclaingResolutionChanged(double oldScalingFactor, double newScalingFactor, bool screenResolutionChanged)
        {
            if (AutoWindowSizer.OldScalingResolution != AutoWindowSizer.NewScalingResolution)
            {
                AutoWindowSizer.ForceAdjustWindowSize(this.Content as FrameworkElement, this, DefaultWidth, DefaultHeigth, AutoWindowSizer.OldScalingResolution, AutoWindowSizer.NewScalingResolution, false);
            }
        }

        /// <summary>
        /// The position is relative to the sender, so a press at (40, 8) drags the window and one
        /// at (40, 15) does not.
        /// </summary>
        void SAMessageBoxOkCancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point p = e.GetPosition((UIElement)sender);

            if (p.X >= _titleRect.X && p.X <= _titleRect.Right &&
                p.Y >= _titleRect.Y && p.Y <= _titleRect.Bottom)
            {
                this.DragMove();
            }
        }

        /// <summary>
        /// Leaving the static event on close keeps a closed dialog from being resized and from
        /// being kept alive by the event.
        /// </summary>
        void SAMessageBox_Closed(object sender, EventArgs e)
        {
            AutoWindowSizer.OnScalingResolutionChanged -= AutoWindowSizer_OnSclaingResolutionChanged;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _titleRect = new Rect(0.0, 0.0, this.ActualWidth, 10);
        }

        public static MessageBoxResult Show(Window owner, string header, string messageBoxText)
        {
            SAMessageBoxYesNo messageBox = new SAMessageBoxYesNo
            {
                Owner = owner,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,

            };
            messageBox._message.Text = messageBoxText;
            messageBox._header.Text = header;
            // The result is nullable: true from Ok_Click, false from Cancel_Click, and null if the
            // window closes by other means.
            bool? result = messageBox.ShowDialog();
            {
                if (owner != null)
                    owner.Focus();
                else if (System.Windows.Application.Current.MainWindow != null)
                    System.Windows.Application.Current.MainWindow.Focus();

                // Only true maps to Yes; both false and null give No, so closing without a button
                // counts as a refusal.
                if (result == true)
                    return MessageBoxResult.Yes;
                else
                    return MessageBoxResult.No;
            }
        }

        public static MessageBoxResult Show(Window owner, string header, string okayMessage, String cancelMessage, String messageBoxText)
        {
            SAMessageBoxYesNo messageBox = new SAMessageBoxYesNo
            {
                Owner = owner,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,
            };
            messageBox._message.Text = messageBoxText;
            messageBox._header.Text = header;
            // The captions replace the button text, but the result still comes only from which
            // button was clicked. The Ok button yields Yes and the Cancel button yields No.
            messageBox._Ok.Content = okayMessage;
            messageBox._Cancel.Content = cancelMessage;
            bool? result = messageBox.ShowDialog();
            {
                if (owner != null)
                    owner.Focus();
                else if (System.Windows.Application.Current.MainWindow != null)
                    System.Windows.Application.Current.MainWindow.Focus();

                if (result == true)
                    return MessageBoxResult.Yes;
                else
                    return MessageBoxResult.No;
            }
        }

        public static MessageBoxResult Show(Window owner, string header, string messageBoxText, IToggleProperty ToggleProperty, String togglePropertyMessage)
        {
            SAMessageBoxYesNo messageBox = new SAMessageBoxYesNo
            {
                Owner = owner,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner
            };
            messageBox._header.Text = header;
            // The toggle option appears only with a non-null property and a message that has
            // visible text after trimming.
            if (ToggleProperty != null && togglePropertyMessage.Trim().Length > 0)
            {
                messageBox._toggleOption.Visibility = System.Windows.Visibility.Visible;
                messageBox._toggleOption.Content = togglePropertyMessage;
                // The check box binds to the given property object, so its state can change during
                // the dialog and is not part of the Yes/No result.
                messageBox._toggleOption.DataContext = ToggleProperty;
            }
            messageBox._message.Text = messageBoxText;
            bool? result = messageBox.ShowDialog();
            {
                if (owner != null)
                    owner.Focus();
                else if (System.Windows.Application.Current.MainWindow != null)
                    System.Windows.Application.Current.MainWindow.Focus();

                if (result == true)
                    return MessageBoxResult.Yes;
                else
                    return MessageBoxResult.No;
            }
        }


        /// <summary>
        /// Setting true here is what Show turns into Yes.
        /// </summary>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Setting false here gives No, the same as closing the window without choosing.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
