/*
 * Modal dialog for entering a custom profile name, bound to a CustomProfileClient. Each edit
 * copies the text into ProfileNameEntered. OK or Enter closes with DialogResult true, while Cancel
 * or Escape first writes back the ProfileName captured at construction and closes with false.
 * Enter and Escape are routed commands bound on the window, and Enter is allowed only while the OK
 * button is enabled. On load the window records its size, rescales itself through AutoWindowSizer
 * and stays subscribed to scaling changes until unloaded; once Window_Loaded sets _titleRect, a
 * press in the top strip drags the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Serialization;
using SmartAudio.Core.Client;
using SmartAudio.Core.Client.GalmerexRender;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.WinSDKHelpers;
using SmartAudio.Waves.Client;

namespace SmartAudio.Core.Shared
{
    /// <summary>
    /// Interaction logic for SAProfileNameEntryWindow.xaml
    /// </summary>
    public partial class SAProfileNameEntryWindow
    {
        /// <summary>
        /// Drag area in window coordinates; it stays a zero-size rectangle at the origin until
        /// Window_Loaded sets it to the full width and 10 units high.
        /// </summary>
        Rect _titleRect;
        /// <summary>
        /// ProfileName as it was when the dialog opened, written back on Cancel or Escape to undo
        /// changes made through the bindings.
        /// </summary>
        string _currentProfileName;
        CustomProfileClient _currentProfileSettings;
        /// <summary>
        /// Size measured on load; it is used as the unscaled base for every later rescale.
        /// </summary>
        double DefaultWidth, DefaultHeigth;

        public SAProfileNameEntryWindow(CustomProfileClient currentProfileSettings)
        {
            this.InitializeComponent();

            // Lets the whole window receive presses, and the handler decides whether a press falls
            // in the drag strip.
            this.MouseLeftButtonDown += new MouseButtonEventHandler(SAProfileNameEntryWindow_MouseLeftButtonDown);

            // set up page bindings
            _header.DataContext = currentProfileSettings;
            _entryMessage.DataContext = currentProfileSettings;
            _profileName.DataContext = currentProfileSettings;
            _Okay.DataContext = currentProfileSettings;
            _Cancel.DataContext = currentProfileSettings;

            // Captured before the user can edit anything, so the restore on cancel brings back the
            // original name.
            _currentProfileName = currentProfileSettings.ProfileName;
            _currentProfileSettings = currentProfileSettings;

            //Escape Command
            var collection1 = new InputGestureCollection { new KeyGesture(Key.Escape) };
            // Escape is bound to a command owned by this window type; CloseWindowCanExecute allows
            // it only when the binding's owner is a Window.
            EscapeCommand = new RoutedUICommand("Close Window", "CloseWindow", GetType(), collection1);
            CancelWindowDefaultBinding = new CommandBinding(EscapeCommand, CloseWindowExecute, CloseWindowCanExecute);

            //Enter Command
            var collection2 = new InputGestureCollection { new KeyGesture(Key.Enter) };
            EnterCommand = new RoutedUICommand("Accept Changes", "AcceptChanges", GetType(), collection2);
            // Enter is bound to the accept command; AcceptChangesCanExecute also requires the OK
            // button to be enabled.
            EnterWindowDefaultBinding = new CommandBinding(EnterCommand, AcceptChangesExecute, AcceptChangesCanExecute);

            // Add the CommandBindings for Cancel and Enter to this window.
            CommandBindings.Add(CancelWindowDefaultBinding);
            // Without these window-level bindings, the two key gestures would have no handler to
            // run.
            CommandBindings.Add(EnterWindowDefaultBinding);

            // Select All Text when the Entered Name is changed locally
            _profileName.Focus();
            // Focus first and then select all, so that typing replaces the proposed name straight
            // away.
            _profileName.SelectAll();
            // Uses the preview phase, so the handler runs before the TextBox processes the click.
            _profileName.PreviewMouseLeftButtonDown += _profileName_MouseLeftButtonDown;

            // set the window owner
            if (Application.Current.MainWindow != null && Application.Current.MainWindow != this)
            {
                this.Owner = Application.Current.MainWindow;
            }

            // guarantee it's positioned in the center of the app window
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Subscribe to Scaling resolution changes.
            Loaded += SAProfileNameEntryWindow_Loaded;
            // The Loaded and Unloaded handlers add and remove the handler on the static scaling
            // event, which would otherwise keep this window reachable after it closes.
            Unloaded += SAProfileNameEntryWindow_Unloaded;
        }

        #region Unload
        /// <summary>
        /// SAProfileNameEntryWindow_Unloaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SAProfileNameEntryWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            AutoWindowSizer.OnScalingResolutionChanged -= AutoWindowSizer_OnSclaingResolutionChanged;
        }
        #endregion Unload

        #region Window Loaded
        /// <summary>
        /// SAProfileNameEntryWindow_Loaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SAProfileNameEntryWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Taken before any adjustment, so the base is the window's size at the design scale.
            DefaultWidth = this.ActualWidth;
            DefaultHeigth = this.ActualHeight;

            // ForceAdjustWindowSize is skipped when the old and new scaling factors are equal.
            if (AutoWindowSizer.OldScalingResolution != AutoWindowSizer.NewScalingResolution)
            {
                AutoWindowSizer.ForceAdjustWindowSize(this.Content as FrameworkElement, this, DefaultWidth, DefaultHeigth,
                            AutoWindowSizer.OldScalingResolution, AutoWindowSizer.NewScalingResolution, false);
            }
            // Subscribe to scaling resolution changes
            AutoWindowSizer.OnScalingResolutionChanged += AutoWindowSizer_OnSclaingResolutionChanged;
        }

        /// <summary>
        /// AutoWindowSizer_OnSclaingResolutionChanged.
        /// </summary>
        /// <param name="oldScalingFactor"></param>
        /// <param name="newScalingFactor"></param>
        /// <param name="screenResolutionChanged"></param>
        private void AutoWindowSizer_OnSclaingResolutionChanged(double oldScalingFactor, double newScalingFactor, bool screenResolutionChanged)
        {
            // call adjust window layout
            if (AutoWindowSizer.OldScalingResolution != AutoWindowSizer.NewScalingResolution)
            {
                // The handler ignores its parameters and reads the current values from
                // AutoWindowSizer, and it always scales from the size captured on load rather than
                // from the current size.
                AutoWindowSizer.ForceAdjustWindowSize(this.Content as FrameworkElement, this, DefaultWidth, DefaultHeigth,
                            AutoWindowSizer.OldScalingResolution, AutoWindowSizer.NewScalingResolution, false);
            }
        }
        #endregion Window Loaded

        #region Name Entered
        /// <summary>
        /// _profileName.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _profileName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Any press on the name box selects all of its text again.
            _profileName.SelectAll();
        }

        /// <summary>
        /// SAProfileNameEntryWindow_MouseLeftButtonDown.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SAProfileNameEntryWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Bounds are inclusive; example: with _titleRect at (0,0) and size 300 by 10, a press
            // at (120,6) starts a drag, while a press at (120,40) does nothing.
            Point p = e.GetPosition((UIElement)sender);
            if (p.X >= _titleRect.X && p.X <= _titleRect.Right && p.Y >= _titleRect.Y && p.Y <= _titleRect.Bottom)
            {
                // DragMove must run while the left button is down, which this handler guarantees.
                this.DragMove();
            }
        }

        /// <summary>
        /// Window_Loaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Sets the drag strip to the full window width and 10 units high at the top.
            _titleRect = new Rect(0, 0, ActualWidth, 10);
        }

        /// <summary>
        /// Okay_Click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Okay_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult requires the window to be shown with ShowDialog, whose caller
            // receives true; the typed name has already been copied by the text-changed handler.
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Cancel_Click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Restores only ProfileName; ProfileNameEntered keeps whatever was last typed.
            _currentProfileSettings.ProfileName = _currentProfileName;
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// _profileName_TextChanged.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _profileName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each edit copies the whole text box contents; ProfileName itself is not changed
            // here.
            _currentProfileSettings.ProfileNameEntered = _profileName.Text;
        }

        /// <summary>
        /// _profileName_GotFocus.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _profileName_GotFocus(object sender, RoutedEventArgs e)
        {
            // Keyboard focus also selects all, which matches the click behaviour.
            _profileName.SelectAll();
        }

        public RoutedUICommand EscapeCommand { get; private set; }

        //Escape Command
        // Event handler for the Exited CanExecuteEventHanders.
        void CloseWindowCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Handled stops the query from routing further; sender is the element that holds the
            // binding, here the window.
            e.CanExecute = (sender != null && sender is Window);
            e.Handled = true;
        }

        // Event handler for the Exited ExecutedEventHandlers.
        void CloseWindowExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Same restore as Cancel_Click, so Escape and Cancel leave the profile in the same
            // state.
            _currentProfileSettings.ProfileName = _currentProfileName;
            DialogResult = false;
            ((Window)sender).Close();
        }

        public CommandBinding CancelWindowDefaultBinding { get; private set; }

        //Enter Command
        public RoutedUICommand EnterCommand { get; private set; }

        // Event handler for the AcceptChanges CanExecuteEventHanders.
        void AcceptChangesCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Links Enter to the OK button's enabled state, so Enter cannot accept a name that OK
            // would not.
            e.CanExecute = (sender != null && sender is Window && _Okay.IsEnabled);
            e.Handled = true;
        }

        // Event handler for the AcceptChanges ExecutedEventHandlers.
        void AcceptChangesExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Same result as Okay_Click: the caller of ShowDialog receives true.
            DialogResult = true;
            ((Window)sender).Close();
        }

        public CommandBinding EnterWindowDefaultBinding { get; private set; }
        #endregion Name Entered
    }
}
