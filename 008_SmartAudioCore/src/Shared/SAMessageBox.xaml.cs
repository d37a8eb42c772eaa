/*
 * Shows a modal, single-button message dialog over an owner window and always reports OK once it
 * closes. When loaded, the window records its own size as the base for rescaling. It resizes
 * itself now and on every later scaling change from AutoWindowSizer, and it drops that
 * subscription when closed. A left-button press inside a thin strip along the top edge drags the
 * window.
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
    /// Interaction logic for SAMessageBox.xaml
    /// </summary>
    public partial class SAMessageBox : Window
    {
        /// <summary>
        /// The drag area is a strip 10 units high across the full width, set in Window_Loaded;
        /// until then the default Rect matches only the point (0,0).
        /// </summary>
        Rect _titleRect;
        /// <summary>
        /// These hold the size the window first laid out at, and every rescale starts from them
        /// rather than from the current, already scaled size.
        /// </summary>
        private double DefaultWidth;
        private double DefaultHeigth;

        public SAMessageBox()
        {
            InitializeComponent();
            this.MouseLeftButtonDown += new MouseButtonEventHandler(SAMessageBox_MouseLeftButtonDown);
            this.Loaded += new RoutedEventHandler(SAMessageBox_Loaded);
            Closed += SAMessageBox_Closed;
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
        /// Removing the handler from the static event stops a closed dialog from being resized and
        /// lets it be collected.
        /// </summary>
        void SAMessageBox_Closed(object sender, EventArgs e)
        {
            AutoWindowSizer.OnScalingResolutionChanged -= AutoWindowSizer_OnSclaingResolutionChanged;
        }

        /// <summary>
        /// The size is captured before any adjustment, so the base is the unscaled layout. The
        /// static event is subscribed only here, after the base exists, so the handler never scales
        /// from zero.
        /// </summary>
        private void SAMessageBox_Loaded(object sender, RoutedEventArgs e)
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
        /// The handler ignores its arguments and rereads AutoWindowSizer's static old and new
        /// values, resizing only when they differ.
        /// </summary>
        private void AutoWindowSizer_OnSclaingResolutionChanged(double oldScalingFactor, double newScalingFactor, bool screenResolutionChanged)
        {
            if (AutoWindowSizer.OldScalingResolution != AutoWindowSizer.NewScalingResolution)
            {
                AutoWindowSizer.ForceAdjustWindowSize(this.Content as FrameworkElement, this, DefaultWidth, DefaultHeigth, AutoWindowSizer.OldScalingResolution, AutoWindowSizer.NewScalingResolution, false);
            }
        }

        /// <summary>
        /// The point is relative to the sender, so with a width of 300, a press at (150, 5) starts
        /// DragMove and one at (150, 12) does nothing.
        /// </summary>
        void SAMessageBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point p = e.GetPosition((UIElement)sender);

            if (p.X >= _titleRect.X && p.X <= _titleRect.Right &&
                p.Y >= _titleRect.Y && p.Y <= _titleRect.Bottom)
            {
                this.DragMove();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _titleRect = new Rect(0.0, 0.0, this.ActualWidth, 10);
        }

        /// <summary>
        /// ShowDialog blocks until the button closes the window. Focus then goes back to the owner,
        /// or to the main window if there is no owner, and OK is returned whatever the dialog
        /// result was.
        /// </summary>
        public static MessageBoxResult Show(Window owner, string messageBoxText)
        {
            SAMessageBox messageBox = new SAMessageBox
            {
                Owner = owner,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,
            };
            messageBox._message.Text = messageBoxText;
            messageBox.ShowDialog();
            {
                if (owner != null)
                    owner.Focus();
                else if (System.Windows.Application.Current.MainWindow != null)
                    System.Windows.Application.Current.MainWindow.Focus();
                return MessageBoxResult.OK;
            }
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, IToggleProperty ToggleProperty, String togglePropertyMessage)
        {
            SAMessageBox messageBox = new SAMessageBox
            {
                Owner = owner,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner
            };
            // The toggle stays hidden unless a property is given and the message has visible text.
            // A message that is empty or only spaces counts as none.
            if (ToggleProperty != null && togglePropertyMessage.Trim().Length > 0)
            {
                messageBox._toggleOption.Visibility = System.Windows.Visibility.Visible;
                messageBox._toggleOption.Content = togglePropertyMessage;
                // Binding the check box to the given object lets its state be written straight to
                // that property.
                messageBox._toggleOption.DataContext = ToggleProperty;
            }
            messageBox._message.Text = messageBoxText;
            messageBox.ShowDialog();
            {
                if (owner != null)
                    owner.Focus();
                else if (System.Windows.Application.Current.MainWindow != null)
                    System.Windows.Application.Current.MainWindow.Focus();
                return MessageBoxResult.OK;
            }
        }


        private void button1_Click(object sender, RoutedEventArgs e)
        {
            DialogResult= true;
            Close();
        }
    }
}
