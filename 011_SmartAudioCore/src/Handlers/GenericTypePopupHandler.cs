/*
 * A borderless WPF popup window, hidden at first, that lets the user pick one entry from a list
 * exposed by an ITypeSelectorPopupClient. Connect subscribes to four client events. The show event
 * rebinds the list and messages to the client passed in, then shows and focuses the window. The
 * active and editing queries report its visibility, and the dismiss event hides it. A double-click
 * or the okay button writes the chosen item back to the bound client, hides the window and stops
 * listening for property changes.
 */
using System;
using SmartAudio.Core;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;
using SmartAudio.Localization;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using System.ComponentModel;

namespace SmartAudio.Core.Handlers
{
    /// <summary>
    /// Interaction logic for GenericTypePopupHandler.xaml
    /// </summary>
    public partial class GenericTypePopupHandler : WindowHandler
    {
        /// <summary>
        /// Drag strip across the top of the window, 10 units high and the window's full width;
        /// until Loaded runs it is the default zero-size rectangle at the origin.
        /// </summary>
        private Rect _titleRect;
        /// <summary>
        /// Client currently bound; replaced by Connect and again by each show event, so
        /// CommitChanges and Hyperlink_Click act on the most recent one.
        /// </summary>
        private ITypeSelectorPopupClient _audioTypePopupClient = null;
        public GenericTypePopupHandler()
            : base("Generic type popup handler")
        {
            InitializeComponent();

            MouseLeftButtonDown += new MouseButtonEventHandler(GenericTypePopupHandler_MouseLeftButtonDown);
            Loaded += new RoutedEventHandler(GenericTypePopupHandler_Loaded);

            // Stays hidden until the client raises the show event.
            Visibility = Visibility.Hidden;

            // WPF only permits AllowsTransparency when WindowStyle is None, so this assignment
            // must come first.
            WindowStyle = WindowStyle.None;
            AllowsTransparency = true;
            InputGestureCollection inputs = new InputGestureCollection();
            inputs.Add(new KeyGesture(Key.Escape));
            _supportedTypes.MouseDoubleClick += new MouseButtonEventHandler(_supportedTypes_MouseDoubleClick);
            // Escape is the single gesture bound; the binding below routes the command to this
            // instance's handlers.
            CloseWindow = new RoutedUICommand("Close Window", "CloseWindow", typeof(WindowHandler), inputs);
            CommandBindings.Add(new CommandBinding(CloseWindow, CloseWindowExecute, CloseWindowCanExecute));
            // Requires Application.Current.MainWindow to exist before this popup is constructed,
            // otherwise this dereference throws.
            Icon = Application.Current.MainWindow.Icon;
        }

        void _supportedTypes_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            CommitChanges();
        }

        public static RoutedUICommand CloseWindow { get; private set; }
        private void CloseWindowCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = sender != null && sender is Window;
            e.Handled = true;
        }

        private void CloseWindowExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Hides rather than closes, so the same window can be shown again by a later show
            // event.
            Visibility = Visibility.Hidden;
            e.Handled = true;
        }

        void GenericTypePopupHandler_Loaded(object sender, RoutedEventArgs e)
        {
            // ActualWidth is only known after layout, which is why the strip is built here and not
            // in the constructor.
            _titleRect = new Rect(0, 0, this.ActualWidth, 10);
        }

        protected override void OnSclaingResolutionChanged(double oldScalingFactor, double newScalingFactor, bool screenResolutionChanged)
        {
            base.OnSclaingResolutionChanged(oldScalingFactor, newScalingFactor, screenResolutionChanged);
        }

        void GenericTypePopupHandler_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point p = e.GetPosition((UIElement)sender);
            // Bounds are inclusive: with width 300, a click at (150, 5) starts a drag and one at
            // (150, 12) does not.
            if(p.X>=_titleRect.X && p.X<=_titleRect.Right && 
                    p.Y>=_titleRect.Y && p.Y<=_titleRect.Bottom)
            {
                DragMove();
            }
        }

        public override bool Connect(object objectToConnect)
        {
            // The base is connected even when the cast below fails and false is returned.
            base.Connect(objectToConnect);
            _audioTypePopupClient = objectToConnect as ITypeSelectorPopupClient;
            if (_audioTypePopupClient == null)
            {
                return false;
            }
            // A failure while subscribing is logged, and Connect still reports success.
            try
            {
                _audioTypePopupClient.OnIsTypePopupActive += new IsTypePopupActiveHandler(_audioJackPopupClient_OnIsJackPopupActive);
                _audioTypePopupClient.OnShowTypePopupHandler += new ShowTypePopupHandler(_audioJackPopupClient_OnShowGenericTypePopupHandler);
                _audioTypePopupClient.OnIsTypePopupEditing += new IsJackPopupEditingHandler(_audioJackPopupClient_OnIsTypePopupEditing);
                _audioTypePopupClient.OnDismissTypePopupHandler += new DismissTypePopupHandler(_audioJackPopupClient_OnDismissTypePopupHandler);
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SmartAudio.Core.Handlers.GenericTypePopupHandler.Connect()", Severity.FATALERROR, e);
            }
            return true;
        }

        void _audioJackPopupClient_OnDismissTypePopupHandler(AudioClient typeInfo, CxHDAudioAPILib.CxJackPluginStatus newStatus)
        {
            Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Hidden and Collapsed both count as not editing.
        /// </summary>
        bool _audioJackPopupClient_OnIsTypePopupEditing()
        {
            return Visibility == Visibility.Visible;
        }

        private void _audioJackPopupClient_OnDismissPopupHandler(AudioClient typeInfo, CxHDAudioAPILib.CxJackPluginStatus newStatus)
        {
            Visibility = Visibility.Hidden;
        }

        bool _audioJackPopupClient_OnIsJackPopupEditing()
        {
            // Unlike the query above, Collapsed counts as editing here.
            if (Visibility != System.Windows.Visibility.Hidden)
            {
                return true;
            }
            return false;
        }

        bool _audioJackPopupClient_OnIsJackPopupActive(AudioClient audioJackInfo, CxHDAudioAPILib.CxJackPluginStatus newStatus)
        {
            return Visibility == Visibility.Visible;
        }

        void _audioJackPopupClient_OnShowGenericTypePopupHandler(AudioClient audioJackInfo, CxHDAudioAPILib.CxJackPluginStatus newStatus)
        {
            try
            {
                // If the argument is not an ITypeSelectorPopupClient, the cast yields null and
                // UpdateDataContext logs the resulting exception, but the window is still shown.
                UpdateDataContext((object)audioJackInfo as ITypeSelectorPopupClient);
                Show();
                Activate();
                _supportedTypes.Focus();
                // Setting and clearing Topmost raises the window above others without pinning it
                // there.
                Topmost = true;
                Topmost = false;
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("GenericTypePopupHandler::_audioJackPopupClient_OnShowGenericTypePopupHandler()", Severity.FATALERROR, e);
            }
        }

        private void UpdateDataContext(ITypeSelectorPopupClient audioTypePopupClient)
        {
            try
            {
                // The field is assigned before subscribing so PropertyChangedEventHandler reads
                // this same client.
                _audioTypePopupClient = audioTypePopupClient;
                // Lets later SelectedItem changes on the client move the list's selection;
                // CommitChanges removes this subscription.
                audioTypePopupClient.SubscribeToPropertyChanges(PropertyChangedEventHandler);
                _supportedTypes.DataContext = audioTypePopupClient;
                _supportedTypes.SelectedItem = audioTypePopupClient.SelectedItem;
                _jackPopupMessage.DataContext = audioTypePopupClient;
                _jackPopupSettingMessage.DataContext = audioTypePopupClient;
                // Raising these notifications makes the XAML bindings re-read the new client's
                // values; the strings must match its property names.
                audioTypePopupClient.FirePropertyChanged("ItemsCollection");
                audioTypePopupClient.FirePropertyChanged("SelectedItem");
                audioTypePopupClient.FirePropertyChanged("PopupMessage");
                audioTypePopupClient.FirePropertyChanged("PopupSettingsMessage");
                // The link text is replaced, not appended, on every show.
                _hyperLink.Inlines.Clear();
                _hyperLink.Inlines.Add(audioTypePopupClient.LinkTextToMainPage);
                _supportedTypes.Focus();
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("GenericTypePopupHandler::UpdateDataContext()", Severity.FATALERROR, e);
            }
        }

        void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            // Only the selection is mirrored by hand; the other properties reach the view through
            // data binding.
            if (e.PropertyName == "SelectedItem")
            {
                _supportedTypes.SelectedItem = _audioTypePopupClient.SelectedItem;
            }
        }

        void _okay_Click(object sender, RoutedEventArgs e)
        {
            CommitChanges();
        }

        private void CommitChanges()
        {
            // Saved so the finally block restores the original cursor even when committing throws.
            Cursor preOkay = Application.Current.MainWindow.Cursor;
            try
            {
                Application.Current.MainWindow.Cursor = Cursors.Wait;
                // In the normal flow this is the same object as _audioTypePopupClient, set
                // together in UpdateDataContext.
                ITypeSelectorPopupClient jackPopupClient = _supportedTypes.DataContext as ITypeSelectorPopupClient;
                if (jackPopupClient != null)
                {
                    jackPopupClient.SelectedItem = _supportedTypes.SelectedItem;
                }

                Visibility = Visibility.Hidden;
                // Unsubscribing after the selection was written back means the assignment above
                // still updated the list through PropertyChangedEventHandler.
                _audioTypePopupClient.UnsubscribeFromPropertyChanges(PropertyChangedEventHandler);
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("GenericTypePopupHandler::_okay_Click()", Severity.FATALERROR, e);
            }
            finally
            {
                Application.Current.MainWindow.Cursor = preOkay;
            }
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // When a ClientManager is present, the main window is brought forward and then its
                // jack setup page is opened.
                if (_audioTypePopupClient.ClientManager != null)
                {
                    _audioTypePopupClient.ClientManager.ActivateMainWindow();
                    _audioTypePopupClient.AudioJackEnumerator.SpeakerSetupClient.ActivateJackSetup();
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("GenericTypePopupHandler::Hyperlink_Click()", Severity.FATALERROR, ex);
            }
        }
    }
}
