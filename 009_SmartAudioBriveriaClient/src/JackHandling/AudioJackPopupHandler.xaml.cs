/*
 * Drives a transparent popup window that appears when an audio jack is plugged in and lets the
 * user choose how that jack is retasked. Connect must run first. It stores the
 * AudioJackPopupClient and subscribes to its show, dismiss, active and editing callbacks, which
 * the other methods rely on. A show request stores the jack, binds the retasking list to the
 * jack's type selector and reselects the saved retask type. CommitChanges applies the choice to
 * the jack, saves it, hides the window and asks the client for the next plugged jack. Every path
 * dismisses the window by hiding it rather than closing it, so the same instance can be shown
 * again.
 */
using CxHDAudioAPILib;
using SmartAudio.Briveria.Client.JackHandling;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Localization;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using SmartAudio.Core.Interfaces;
using System.Threading;

namespace SmartAudio.Briveria.Client.JackHandling
{
    /// <summary>
    /// Interaction logic for AudioJackPopupHandler.xaml
    /// </summary>
    public partial class HPJackPopupHandler : WindowHandler
    {
        /// <summary>
        /// Set on Loaded to the window's full width and a height of 10, at the top-left corner.
        /// </summary>
        private Rect _titleRect;
        /// <summary>
        /// The jack from the most recent show request; null until the first one.
        /// OnIsJackPopupActive and CommitChanges read it.
        /// </summary>
        private IAudioJackInformation _audioJackInfo;
        /// <summary>
        /// Set by Connect; every handler below that uses it assumes Connect succeeded.
        /// </summary>
        private AudioJackPopupClient _audioJackPopupClient;

        public HPJackPopupHandler()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(JackPopupHandler_Loaded);
            // Starts hidden; it becomes visible only through a show request.
            this.Visibility = Visibility.Hidden;
            // Without the WindowStyle="None", I can't use window transparancy
            // Getting rid of the WindowStyle="None" will draw top task bar..
            this.WindowStyle = WindowStyle.None;
            this.AllowsTransparency = true;

            // Create the command
            InputGestureCollection inputs = new InputGestureCollection();
            // Escape is bound to the CloseWindow command, which hides the window and activates the
            // main window.
            inputs.Add(new KeyGesture(Key.Escape));
            // CloseWindow is static, so each new popup replaces the command object; this instance
            // binds the one it has just created.
            CloseWindow = new RoutedUICommand("Close Window", "CloseWindow", typeof(WindowHandler), inputs);
            this.CommandBindings.Add(new CommandBinding(CloseWindow, CloseWindowExecute, CloseWindowCanExecute));

            // Set the icon
            this.Icon = Application.Current.MainWindow.Icon;
            // Made visible here; CommitChanges turns this check box's checked state into the
            // ShowJackPopup setting.
            _jackPopupSettingMessage.Visibility = Visibility.Visible;
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
        }

        private void _Close_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the Escape command, this only hides the popup and does not activate the main
            // window.
            Visibility = Visibility.Hidden;
        }

        public static RoutedUICommand CloseWindow
        {
            get;
            private set;
        }

        private void CloseWindowCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The command is enabled only when it is raised from a Window; marking the query
            // handled stops it from routing further.
            e.CanExecute = sender != null && sender is Window;
            e.Handled = true;
        }

        private void CloseWindowExecute(object sender, ExecutedRoutedEventArgs e)
        {
            Visibility = Visibility.Hidden;
            // Needs Connect to have succeeded, because _audioJackPopupClient is null otherwise.
            _audioJackPopupClient.ClientManager.ActivateMainWindow();
        }

        private void JackPopupHandler_Loaded(object sender, RoutedEventArgs e)
        {
            _titleRect = new Rect(0, 0, ActualWidth, 10);

            // An empty saved retask type is first filled with the headset string, so a saved type
            // exists before ReflashToSaveSetting looks for its matching item.
            if (_audioJackPopupClient.ClientManager.Settings.RetaskTypeSetting.Equals(string.Empty))
            {
                // Got a popup hence setting will be added if it's empty..
                _audioJackPopupClient.ClientManager.Settings.RetaskTypeSetting = AudioJackTypeClient.HeadsetJackString;
            }
            ReflashToSaveSetting();
        }

        protected override void OnSclaingResolutionChanged(double oldScalingFactor, double newScalingFactor, bool screenResolutionChanged)
        {
            base.OnSclaingResolutionChanged(oldScalingFactor, newScalingFactor, screenResolutionChanged);
        }

        public override bool Connect(object objectToConnect)
        {
            // The base class is connected before the type check, so it is connected even when this
            // method returns false.
            base.Connect(objectToConnect);

            _audioJackPopupClient = objectToConnect as AudioJackPopupClient;

            // Any object other than an AudioJackPopupClient is rejected, and none of the events
            // below are subscribed.
            if (_audioJackPopupClient == null)
            {
                return false;
            }

            _audioJackPopupClient.OnIsJackPopupActive += new IsJackPopupActiveHandler(_audioJackPopupClient_OnIsJackPopupActive);
            _audioJackPopupClient.OnShowJackPopupHandler += new ShowJackPopupHandler(_audioJackPopupClient_OnShowJackPopupHandler);
            _audioJackPopupClient.OnIsJackPopupEditing += new IsJackPopupEditingHandler(_audioJackPopupClient_OnIsJackPopupEditing);
            _audioJackPopupClient.OnDismissPopupHandler += new DismissPopupHandler(_audioJackPopupClient_OnDismissPopupHandler);
            _audioJackPopupClient.RestoreDefaults = new AudioJackPopupClient.AudioJackPopupDefaults(RestoreDefaults);
            // Strings are loaded once now and again whenever the string table refreshes retasking
            // strings through the assigned delegate; that assignment replaces any earlier
            // delegate.
            this.UpdateStrings();
            SmartAudioStringTable.UpdateRetaskingStrings = new SmartAudioStringTable.UpdateRetaskingStringsDelegate(this.UpdateStrings);
            return true;
        }


        public void RestoreDefaults()
        {
            // Only the show-popup flag is restored, and it goes through ClientManager.Instance
            // rather than the connected client's manager.
            SmartAudioSettings settings = ClientManager.Instance.Settings;
            settings.ShowJackPopup = true;
        }

        void _audioJackPopupClient_OnDismissPopupHandler(IAudioJackInformation audioJackInfo, CxJackPluginStatus newStatus)
        {
            Visibility = Visibility.Hidden;
            _audioJackPopupClient.ShowNextPluggedJack();
        }

        /// <summary>
        /// Shows the popup for the jack just plugged in, with its retasking choices.
        /// </summary>
        void _audioJackPopupClient_OnShowJackPopupHandler(IAudioJackInformation audioJackInfo, CxJackPluginStatus newStatus)
        {
            // Stored first, because the active check and CommitChanges both use this jack.
            _audioJackInfo = audioJackInfo;
            UpdateDataContext(audioJackInfo);
            // Runs after UpdateDataContext, so the saved retask type replaces the selector's own
            // selection whenever a list item matches it.
            ReflashToSaveSetting();
            Visibility = Visibility.Visible;
            Show();
        }

        bool _audioJackPopupClient_OnIsJackPopupEditing()
        {
            // Anything other than Hidden counts as editing, so Collapsed also reports true.
            if (this.Visibility != System.Windows.Visibility.Hidden)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// There are three cases. With no jack shown yet, the result is simply whether the window
        /// is visible. When forced retasking is configured, any visible popup counts as active
        /// whatever its port. Otherwise the popup must be visible and showing the same port.
        /// Example: visible for port 1, queried for port 2, forced retasking off, gives false.
        /// </summary>
        private bool _audioJackPopupClient_OnIsJackPopupActive(IAudioJackInformation audioJackInfo, CxJackPluginStatus newStatus)
        {
            // Check that this popup is not in use..
            if (_audioJackInfo != null)
            {
                if (_audioJackPopupClient.ClientManager.Configuration.EnableForceJackRetask)
                {
                    if (this.Visibility != Visibility.Visible)
                    {
                        return false;
                    }
                    return true;
                }

                if (_audioJackInfo.AudioJackConfig.PortID != audioJackInfo.AudioJackConfig.PortID ||
                    this.Visibility != Visibility.Visible)
                {
                    return false;
                }
                return true;
            }
            return this.Visibility == Visibility.Visible;
        }

        private void ReflashToSaveSetting()
        {
            // Compares each item's string form with the saved setting and selects the first match;
            // with no match the current selection stays.
            foreach (var item in this._jackRetaskingTypes.Items)
            {
                if (item.ToString().Equals(this._audioJackPopupClient.ClientManager.Settings.RetaskTypeSetting))
                {
                    this._jackRetaskingTypes.SelectedItem = item;
                    return;
                }
            }
        }

        void AudioJackConfig_OnJackStatusChanged(CxJackPluginStatus newStatus)
        {
            // Runs OnJackStatusChanged synchronously on the UI thread, passing the stored jack
            // rather than one from the event.
            Application.Current.Dispatcher.Invoke(new JackStatusChangedHandler(OnJackStatusChanged), this._audioJackInfo, newStatus);
        }

        public void OnJackStatusChanged(IAudioJackInformation audioJackInfo, CxJackPluginStatus newStatus)
        {
            // Only an unplug hides the window; the jack argument is not compared, so any unplug
            // routed here hides it.
            if (newStatus == CxJackPluginStatus.CxJackPluginStatus_Unplugged)
            {
                // This item just got deactivated..
                this.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void UpdateDataContext(IAudioJackInformation audioJackInfo)
        {
            try
            {
                // The list's bindings read the jack's type selector, and then the selector's
                // current item is selected directly.
                this._jackRetaskingTypes.DataContext = audioJackInfo.JackTypeSelector;
                this._jackRetaskingTypes.SelectedItem = audioJackInfo.JackTypeSelector.SelectedItem;

                // Must reflash as it is not gerented..
                audioJackInfo.FirePropertyChanged("ItemsCollection");
                audioJackInfo.FirePropertyChanged("SelectedItem");

                // Brings the popup forward and gives the list keyboard focus.
                this.Activate();
                this.Focus();
                this._jackRetaskingTypes.Focus();
            }
            catch (Exception ex)
            {
                // Failures are only logged, and the caller still shows the window.
                SmartAudioLog.Log("HPJackPopupHandler::UpdateDataContext()", Severity.Error, ex);
            }
        }

        public void CommitChanges()
        {
            Cursor oldCursor = Application.Current.MainWindow.Cursor;
            try
            {
                SmartAudioSettings settings = ClientManager.Instance.Settings;
                // IsChecked is nullable: checked gives false, unchecked gives true, and an
                // indeterminate null also gives false.
                settings.ShowJackPopup = this._jackPopupSettingMessage.IsChecked == false;

                // The choice is applied only when the list is bound to a type selector, which
                // UpdateDataContext sets; otherwise the popup just hides.
                AudioJackTypeSelector selector = this._jackRetaskingTypes.DataContext as AudioJackTypeSelector;
                if (selector != null)
                {
                    Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Wait;
                    // Only the microphone string maps to true; every other choice, including
                    // headphone and headset, is passed as false.
                    bool IsMicrophoneSelected = this._jackRetaskingTypes.SelectedItem as string == AudioJackTypeClient.MicophoneJackString;
                    this._audioJackInfo.AudioJackConfig.SetJackRetask(IsMicrophoneSelected);
                    // Saved as the list's selected string, or as null if the selection is not a
                    // string; ReflashToSaveSetting later matches against this value.
                    this._audioJackPopupClient.ClientManager.Settings.RetaskTypeSetting = this._jackRetaskingTypes.SelectedItem as string;
                    Application.Current.MainWindow.Cursor = oldCursor;
                }

                this.Visibility = Visibility.Hidden;
                _audioJackPopupClient.ShowNextPluggedJack();
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("HPJackPopupHandler::_okay_Click()", Severity.Error, ex);
            }
            finally
            {
                // The endpoint refresh runs on a new thread even when committing failed, so the
                // synchronous refresh does not block the UI thread. The cursor is restored here as
                // well, for the case where an exception skipped the restore inside the try.
                new Thread(delegate()
                {
                    AudioEndPointClientEnumerator endpointList = (AudioEndPointClientEnumerator)this._audioJackPopupClient.ClientManager.GlobalObjects["AudioEndPoints"];
                    endpointList.RefreshEndPointsSynchronous();
                }).Start();
                Application.Current.MainWindow.Cursor = oldCursor;
            }
        }

        private void _okay_Click(object sender, RoutedEventArgs e)
        {
            CommitChanges();
        }

        private void UpdateStrings()
        {
            // Copies localized names into static fields of AudioJackTypeClient. CommitChanges and
            // the Loaded default compare against these fields, so they must be loaded before
            // either runs.
            AudioJackTypeClient.HeadPhoneJackString = BriveriaLocalizableStrings.NamedStrings.JackRetaskHeadphone;
            AudioJackTypeClient.HeadsetJackString = BriveriaLocalizableStrings.NamedStrings.JackRetaskHeadset;
            AudioJackTypeClient.MicophoneJackString = BriveriaLocalizableStrings.NamedStrings.JackRetaskMicrophone;
            AudioJackTypeClient.FrontSpeakersString = BriveriaLocalizableStrings.NamedStrings.JackRetaskFrontSpeakers;
            AudioJackTypeClient.CenterSpeakersString = BriveriaLocalizableStrings.NamedStrings.JackRetaskCenterSpeakers;
            AudioJackTypeClient.RearSpeakersString = BriveriaLocalizableStrings.NamedStrings.JackRetaskRearSpeakers;
            AudioJackTypeClient.LineINString = BriveriaLocalizableStrings.NamedStrings.JackRetaskLineIN;
            AudioJackTypeClient.LineOutString = BriveriaLocalizableStrings.NamedStrings.JackRetaskLineOut;
            AudioJackTypeClient.EmptyString = BriveriaLocalizableStrings.NamedStrings.JackRetaskEmpty;
        }
    }
}
