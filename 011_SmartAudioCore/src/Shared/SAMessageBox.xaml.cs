/*
 * A modal message window that can be dragged by a thin strip at its top and resizes itself when
 * display scaling changes. Each Show overload creates a new box, centers it on the owner and
 * blocks in ShowDialog. Afterwards it returns focus to the owner or to the application's main
 * window. On load it records its actual size as the baseline for AutoWindowSizer and subscribes to
 * the static scaling event, then unsubscribes when closed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.WinSDKHelpers;

namespace SmartAudio.Core.Shared
{
    /// <summary>
    /// Interaction logic for SAMessageBox.xaml
    /// </summary>
    public partial class SAMessageBox : Window
    {
        private Rect _titleRect;
        #region Constructors

        public SAMessageBox()
        {
            InitializeComponent();
            
            this.MouseLeftButtonDown += new MouseButtonEventHandler(SAMessageBox_MouseLeftButtonDown);
            this.Loaded += new RoutedEventHandler(SAMessageBox_Loaded);
            // Unsubscribing on close matters because the static event would otherwise keep a
            // reference to the closed window.
            Closed += new EventHandler(SAMessageBox_Closed);   
        }

        void SAMessageBox_Closed(object sender, EventArgs e)
        {
            AutoWindowSizer.OnSclaingResolutionChanged -= AutoWindowSizer_OnSclaingResolutionChanged;
        }

        private double DefaultWidth;
        private double DefaultHeigth;

        void SAMessageBox_Loaded(object sender, RoutedEventArgs e)
        {
            // The size after layout is the reference size from which every later scaling
            // adjustment starts.
            DefaultWidth = this.ActualWidth;
            DefaultHeigth = this.ActualHeight;

            // Applies the current scaling at once if it already differs when the box opens, not
            // only on later changes.
            if (AutoWindowSizer.OldScalingResolution != AutoWindowSizer.NewScalingResolution)
            {
                AutoWindowSizer.ForceAdjustWindowSize(this.Content as FrameworkElement, this, DefaultWidth, DefaultHeigth, AutoWindowSizer.OldScalingResolution, AutoWindowSizer.NewScalingResolution, false);
            }

            AutoWindowSizer.OnSclaingResolutionChanged += new ScalingResolutionChangedHandler(AutoWindowSizer_OnSclaingResolutionChanged);
        }

        void AutoWindowSizer_OnSclaingResolutionChanged(double oldScalingFactor, double newScalingFactor, bool screenResolutionChanged)
        {
            if (AutoWindowSizer.OldScalingResolution != AutoWindowSizer.NewScalingResolution)
            {
                AutoWindowSizer.ForceAdjustWindowSize(this.Content as FrameworkElement, this, DefaultWidth, DefaultHeigth, AutoWindowSizer.OldScalingResolution, AutoWindowSizer.NewScalingResolution, false);
            }
        }

        /// <summary>
        /// The hit test is inclusive on all edges and uses _titleRect, which has zero size at the
        /// origin until Window_Loaded runs.
        /// </summary>
        void SAMessageBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point mousePoint = e.GetPosition((UIElement)sender);
            if ((mousePoint.X >= _titleRect.X && mousePoint.X <= _titleRect.Right) && (mousePoint.Y >= _titleRect.Y && mousePoint.Y <= _titleRect.Bottom))
            {
                DragMove();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The draggable area is the top 10 units across the width measured at load; it is not
            // updated if the window is later resized.
            _titleRect = new Rect(0, 0, this.ActualWidth, 10);
        }

        #endregion

        
        /// <summary>
        /// Always returns OK, however the box is closed.
        /// </summary>
        static public MessageBoxResult Show(Window owner, string messageBoxText)
        {
            SAMessageBox box = new SAMessageBox();
            box.Owner = owner;
            box.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            
            box._message.Text = messageBoxText;
            box.ShowDialog();
            if (owner != null)
                owner.Focus();
            else if (Application.Current.MainWindow != null)
                Application.Current.MainWindow.Focus();

            return MessageBoxResult.OK;
        }
        static public MessageBoxResult Show(Window owner, string messageBoxText, IToggleProperty ToggleProperty, string togglePropertyMessage)
        {
            SAMessageBox box = new SAMessageBox();
            box.Owner = owner;
            box.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // The toggle option is shown only for a non-null property with a message containing
            // non-whitespace text; a non-null property with a null message throws from Trim. The
            // option binds to the property through its DataContext.
            if (ToggleProperty != null && togglePropertyMessage.Trim().Length > 0)
            {
                box._toggleOption.Visibility = System.Windows.Visibility.Visible;
                box._toggleOption.Content = togglePropertyMessage;
                box._toggleOption.DataContext = ToggleProperty;
            }
            box._message.Text = messageBoxText;
            box.ShowDialog();
            if (owner != null)
                owner.Focus();
            else if (Application.Current.MainWindow != null)
                Application.Current.MainWindow.Focus();

            return MessageBoxResult.OK;
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult ends the ShowDialog call in Show.
            this.DialogResult = true;
            this.Close();
        }
    }
}
