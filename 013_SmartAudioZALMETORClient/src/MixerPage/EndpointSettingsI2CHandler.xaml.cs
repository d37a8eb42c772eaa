/*
 * Code behind for one endpoint row on the mixer page: a volume slider, a mute toggle, and default
 * and communication-default checks. Connect takes the endpoint from the base handler's
 * AudioClient, subscribes to its volume, mute and master-control events, and binds the controls.
 * Those events refresh the bindings on the UI thread. The default checks stay exclusive among rows
 * of the same direction through the mediator: the row that is checked broadcasts a message, and
 * every row registered in its constructor decides from a static field and its own flag whether to
 * clear its check.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Audio;
using SmartAudio.Core.Audio.Endpoints;
using SmartAudio.Core.Client;
using static SmartAudio.Core.CxHDAudioAPIHandlers;
using SmartAudio.Core.Mediator;
using SmartAudio.HP.Client.MixerPage;
using MicrophoneBoost = SmartAudio.Core.Audio.Endpoints.MicrophoneBoost;

namespace SmartAudio.ZALMETOR.Client.MixerPage
{
    /// <summary>
    /// Code behind for the GUI object for EndpointSettingsI2CHandler.xaml
    /// </summary>
    public partial class EndpointSettingsI2CHandler : Handler 
    {
        /// <summary>
        /// class constructor 
        /// </summary>
        public EndpointSettingsI2CHandler(MixerPageClient client)
        {
            try
            {
                _mixerPageClient = client;
                InitializeComponent();
                AlternateColor = 4;

                // Registered per instance, so every row handler receives every default and
                // communication-default broadcast.
                _mixerPageClient.ClientManager.Mediator.Register(Messages.RenderDefaultEndpointSet, param => SetDefaultEndpoint());
                _mixerPageClient.ClientManager.Mediator.Register(Messages.RenderCommEndpointSet, param => SetCommEndpoint());
                
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.MixerPage.EndpointSettingsI2CHandler.EndpointSettingsI2CHandler()", Severity.Error, ex);
            }
        }

        private MixerPageClient _mixerPageClient;
        private bool _isRenderEndpoint;
        public MicrophoneBoost _boost;
        private AudioEndPointClient _audioEndPointItem;
        public CxHDMasterVolumeControl _masterVolumeControl;
        private ICxHDVolumeControl _volumeControl;
        private bool _isExempt;

        #region EndPoint Properties

        public AudioEndPointClient AudioEndPointItem
        {
            get { return _audioEndPointItem; }
            set
            {
                _audioEndPointItem = value;
                // Assigning the item resets the master volume control, which also points the
                // slider and mute DataContext at this handler, then adds three event subscriptions
                // to the new item; a null item throws NullReferenceException here.
                MasteVolumeControl = _audioEndPointItem.EndPoint.MasterVolume as CxHDMasterVolumeControl;
                _audioEndPointItem.OnVolumeChanged += _audioEndPointItem_OnVolumeChanged;
                _audioEndPointItem.OnMuted +=_audioEndPointItem_OnMuted;
                _audioEndPointItem.OnMasterVolumeControlChanged += _audioEndPointItem_OnMasterVolumeControlChanged;          
            }
        }

        public override bool Connect(object objectToConnect)
        {
            try
            {
                base.Connect(objectToConnect);

                AudioEndPointItem = AudioClient as AudioEndPointClient;

                // These replace the DataContext that the MasteVolumeControl setter just set to
                // this handler; a later master volume control change sets it back to the handler.
                _volumeSlider.DataContext = AudioEndPointItem;
                _mute.DataContext = AudioEndPointItem;

                // Recorded for the direction comparison in SetDefaultEndpoint and SetCommEndpoint.
                _isRenderEndpoint = AudioEndPointItem.IsRenderEndPoint;

                // Checks are only set here, never cleared; both dependency properties default to
                // false.
                if (AudioEndPointItem.EndPoint.DefaultEndPoint)
                {
                    SetDefaultAsChecked = true;
                }

                if (AudioEndPointItem.EndPoint.DefaultCommEndPoint)
                {
                    SetCommAsChecked = true;
                }

                // Render endpoints get no boost; capture endpoints get the MicrophoneBoost of a
                // CaptureEndpoint wrapping this item.
                _boost = _isRenderEndpoint ? null : new CaptureEndpoint(AudioEndPointItem).MicrophoneBoost;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.MixerPage.EndpointSettingsI2CHandler.OnInitializeHandler()", Severity.Error, "Failed to initialize handler", ex);
            }
            // Returns true even when setup threw and was logged.
            return true;
        }

        public override void Refresh()
        {
            // UpdateTarget re-reads the bound source values into the controls without waiting for
            // a change notification.
            _mute.GetBindingExpression(ToggleButton.IsCheckedProperty).UpdateTarget();
            _volumeSlider.GetBindingExpression(RangeBase.ValueProperty).UpdateTarget();
        }

        public int AlternateColor { get; set; }

        public CxHDMasterVolumeControl MasteVolumeControl
        {
            get { return _masterVolumeControl; }
            set
            {
                _masterVolumeControl = value;
                _volumeSlider.DataContext = this;
                _mute.DataContext = this;

                // The slider range comes from the control only when it also implements
                // ICxHDVolumeControl; otherwise VolumeControl becomes null and the range is left
                // as it was.
                VolumeControl = value as ICxHDVolumeControl;
            }
        }

        private void _audioEndPointItem_OnMasterVolumeControlChanged(CxHDAudioAPILib.CxHDMasterVolumeControl masterVolumeControl)
        {
            // This event is queued asynchronously on the application dispatcher, while the mute
            // and volume events below wait synchronously on this control's dispatcher.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Action(() =>
            {
                MasteVolumeControl = masterVolumeControl;
            }));
        }

        private void _audioEndPointItem_OnMuted(int bValue, string context)
        {
            // The event's value and context are not used; the binding simply re-reads Mute from
            // the master control.
            Dispatcher.Invoke(new MuteChangeHandler(OnMuteChange), DispatcherPriority.Normal);    
        }

        private void _audioEndPointItem_OnVolumeChanged(double newValue, string context)
        {
            Dispatcher.Invoke(new VolumeChangeHandler(OnVolumeChange), DispatcherPriority.Normal);      
        }

        private void OnMuteChange()
        {
            _mute.GetBindingExpression(ToggleButton.IsCheckedProperty).UpdateTarget();      
        }
        
        private void OnVolumeChange()
        {
            _volumeSlider.GetBindingExpression(RangeBase.ValueProperty).UpdateTarget();
        }
        
        public double Volume
        {
            // These pass straight to the master volume control, so bindings that read them throw
            // NullReferenceException while it is null.
            get { return _masterVolumeControl.Volume; }
            set { _masterVolumeControl.Volume = value; }
        }

        public double VolumeDb
        {
            get { return _masterVolumeControl.VolumeDb; }
            set { _masterVolumeControl.VolumeDb = value; }
        }

        public bool Mute
        {
            get { return _masterVolumeControl.Mute; }
            set { _masterVolumeControl.Mute = value; }
        }

        public ICxHDVolumeControl VolumeControl
        {
            get { return _volumeControl; }
            set
            {
                try
                {
                    _volumeControl = value;
                    if (_volumeControl == null)
                    {
                        return;
                    }
                    double minimum = 0;
                    double maximum = 0;
                    // GetRange fills both bounds; if it throws, the error is logged and the slider
                    // keeps its previous range.
                    _volumeControl.GetRange(out minimum, out maximum);
                    _volumeSlider.Minimum = minimum;
                    _volumeSlider.Maximum = maximum;
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.MixerPage.EndpointSettingsI2CHandler.VolumeControl:set", Severity.Error, ex);
                }
            }
        }
        #endregion

        #region Antidote

        public bool SetDefaultAsChecked
        {
            get { return (bool)GetValue(SetDefaultAsCheckedProperty); }
            set { SetValue(SetDefaultAsCheckedProperty, value); }
        }

        public static readonly DependencyProperty SetDefaultAsCheckedProperty =
            DependencyProperty.Register("SetDefaultAsChecked", typeof(bool), typeof(EndpointSettingsI2CHandler), new PropertyMetadata(false));

        /// <summary>
        /// Static, so the direction of the row that was just checked is visible to every row when
        /// the broadcast reaches it.
        /// </summary>
        private static bool _isSameEndpointType = false;

        private void SetDefaultEndpoint_Checked(object sender, RoutedEventArgs e)
        {
            // Marks this row as the sender, so its own SetDefaultEndpoint keeps the check if the
            // broadcast reaches it.
            _isExempt = true;
            _isSameEndpointType = _isRenderEndpoint;
            SetDefaultAsChecked = true;
            // The broadcast goes out before the endpoint is made default on the device.
            _mixerPageClient._clientManager.Mediator.NotifyColleagues(Messages.RenderDefaultEndpointSet, null);
            AudioEndPointItem.EndPoint.DefaultEndPoint = true;
        }

        public void SetDefaultEndpoint()
        {
            // Example: checking render row A sets the static field to true and broadcasts. Render
            // row B, not exempt and of matching direction, clears its check. Capture row C sees a
            // different direction and keeps its check. Row A, being exempt, keeps its check and
            // resets the flag.
            if (_isExempt || _isSameEndpointType != _isRenderEndpoint)
            {
                _isExempt = false;
            }
            else
            {
                SetDefaultAsChecked = false;
            }
        }

        public bool SetCommAsChecked
        {
            get { return (bool)GetValue(SetCommAsCheckedProperty); }
            set { SetValue(SetCommAsCheckedProperty, value); }
        }

        public static readonly DependencyProperty SetCommAsCheckedProperty =
            DependencyProperty.Register("SetCommAsChecked", typeof(bool), typeof(EndpointSettingsI2CHandler), new PropertyMetadata(false));

        private void SetCommEndpoint_Checked(object sender, RoutedEventArgs e)
        {
            // Same exclusivity scheme as the default check, driven by the communication message;
            // both schemes share _isExempt and the static direction field.
            _isExempt = true;
            _isSameEndpointType = _isRenderEndpoint;
            SetCommAsChecked = true;
            _mixerPageClient._clientManager.Mediator.NotifyColleagues(Messages.RenderCommEndpointSet, null);
            AudioEndPointItem.EndPoint.DefaultCommEndPoint = true;
        }

        public void SetCommEndpoint()
        {
            // Rows of the other direction and the sender keep their communication check, and each
            // resets its exempt flag; same-direction rows clear theirs.
            if (_isExempt || _isSameEndpointType != _isRenderEndpoint)
            {
                _isExempt = false;
            }
            else
            {
                SetCommAsChecked = false;
            }
        }
        #endregion
    }
}
