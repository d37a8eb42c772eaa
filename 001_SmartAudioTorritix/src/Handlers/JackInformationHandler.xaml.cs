/*
 * Code-behind for a view that shows one jack. Connect binds the view to a jack information client,
 * sets the jack and jack-type images from the client's styles, and dims the jack image when
 * nothing is plugged in. Jack status events are queued to the view's dispatcher before the opacity
 * is changed. In horizontal orientation the layout is rebuilt into one row that includes a
 * retasking combo box bound to the client's type selector; otherwise that combo box is removed.
 * The Refresh methods re-read state on demand and log failures instead of throwing.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using CxHDAudioAPILib;
using SmartAudio.Torritix.Client;
using System.Windows.Threading;

namespace SmartAudio.Torritix.Handlers
{
    public partial class JackInformationHandler : Handler
    {
        /// <summary>
        /// Set by Connect, and null again if Connect is given an object of another type.
        /// </summary>
        private AudioJackInformationClient _jackInformationClient = null;

        public JackInformationHandler() : base("Jack Information Handler")
        {
            InitializeComponent();
        }

        ~JackInformationHandler()
        {
            if(_jackInformationClient != null)
            {
                // Removal with a fresh delegate works because delegates compare equal when their
                // target and method match.
                _jackInformationClient.OnJackStatusChanged -= new JackStatusChangedHandler(_jackInformationClient_OnJackStatusChanged);
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();            
        }

        public AudioJackInformationClient AudioJackInformationClient { get { return _jackInformationClient; } }

        public override bool Connect(object objectToConnect)
        {            
            try
            {
                // The base connection runs even when the object turns out not to be a jack
                // information client.
                base.Connect(objectToConnect);

                _jackInformationClient = objectToConnect as AudioJackInformationClient;                
                if (_jackInformationClient == null)
                {
                    return false;
                }

                // Applies the current plug state once before subscribing, so the image is right
                // without waiting for the first event.
                OnJackStatusChanged(_jackInformationClient, _jackInformationClient.IsJackPluggedIn ? 
                                                            CxJackPluginStatus.eJackPluginStatusIn : 
                                                            CxJackPluginStatus.eJackPluginStatusOut);
                _jackInformationClient.OnJackStatusChanged += new JackStatusChangedHandler(_jackInformationClient_OnJackStatusChanged);
                _jackType.Style = _jackInformationClient.JackTypeImageStyle;
                _jack.Style = _jackInformationClient.JackImageStyle;

                if(_jackInformationClient.AudioJackInformationOrientation == AudioJackInformationOrientation.Horizontal)
                {
                    // Clearing and re-adding puts the parts in one row in this order: style
                    // container, type container, then the retasking combo box.
                    _jackInfoContainer.Children.Clear();

                    //reorganize items to have one-line view when it is Horizontal position of an info and a combobox
                    _jackInfoContainer.Children.Add(_jackStyleContainer);
                    _jackInfoContainer.Children.Add(_jackTypeContainer);                    
                    _jackInfoContainer.Children.Add(_jackRetaskingTypes);
                    _jackRetaskingTypes.Visibility = System.Windows.Visibility.Visible;
                    _jackRetaskingTypes.Width = 250.0;
                    _jackInfoContainer.Orientation = Orientation.Horizontal;
                    _jackTypeContainer.Margin = new Thickness(10, 0, 0, 0);
                    _jackStyleContainer.Margin = new Thickness(10, 0, 0, 0);
                    _jackRetaskingTypes.Margin = new Thickness(10, 0, 0, 0);
                    _jackRetaskingTypes.DataContext = _jackInformationClient.JackTypeSelector;
                    // Keeps the type image in step when a different type is picked in the combo
                    // box.
                    _jackInformationClient.JackTypeSelector.SubscribeToPropertyChanges(JackTypeChangedEventHandler);
                }
                else
                {
                    // In vertical orientation the retasking combo box is taken out of the
                    // container.
                    _jackInfoContainer.Children.Remove(_jackRetaskingTypes);
                }
            }
            catch(Exception ex)
            {
                // Any failure, for example a null JackTypeSelector in horizontal mode, is logged
                // and reported as a failed connect.
                SmartAudioLog.Log("JackInformationHandler::Connect() Error while initializing", Severity.Warning, ex);
                return false;
            }

            return true;
        }

        private void JackTypeChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedItem")
            {
                _jackType.Style = _jackInformationClient.JackTypeImageStyle;
            }
        }

        private void _jackInformationClient_OnJackStatusChanged(IAudioJackInformation audioJackInfo, CxJackPluginStatus newStatus)
        {
            // BeginInvoke returns at once and the opacity change runs later on the UI thread at
            // Render priority, because WPF elements may only be changed from their dispatcher's
            // thread.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new JackStatusHandler(OnJackStatusChanged), audioJackInfo, newStatus);
        }

        private void OnJackStatusChanged(AudioJackInformationClient audioJackInfo, CxJackPluginStatus newStatus)
        {   
            // Plugged in gives full opacity 1.0; any other status, such as plugged out, gives
            // 0.35.
            _jack.Opacity = (newStatus== CxJackPluginStatus.eJackPluginStatusIn) ? 1.0 : 0.35;
        }

        public void RefreshJackStatus()
        {
            try
            {
                // The log message joins the jack type name, "New Status" and the plug state.
                string jackHistory = ((ICxHDAudioJackConfig)(_jackInformationClient.AudioJackConfig)).JackType.ToString() + "New Status " + (_jackInformationClient.IsJackPluggedIn ? " Plugged-in" : " Plugged-out");
                SmartAudioLog.Log("JackInformationHandler::RefreshJackStatus()", Severity.Message, jackHistory);
                // Same 1.0 or 0.35 rule as OnJackStatusChanged, read from the client directly;
                // called before Connect, the null field throws and only a warning is logged.
                _jack.Opacity = _jackInformationClient.IsJackPluggedIn ? 1.0 : 0.35;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("JackInformationHandler::RefreshJackStatus()", Severity.Warning, ex);
            }
        }

        public void RefreshJackType()
        {
            try
            {
                _jackType.Style = _jackInformationClient.JackTypeImageStyle;
                // Also copies the selector's current item into the combo box, even in vertical
                // layout where the combo box is not in the container.
                _jackRetaskingTypes.SelectedItem = _jackInformationClient.JackTypeSelector.SelectedItem;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("JackInformationHandler::RefreshJackType()", Severity.Warning, ex);
            }
        }
    }
}
