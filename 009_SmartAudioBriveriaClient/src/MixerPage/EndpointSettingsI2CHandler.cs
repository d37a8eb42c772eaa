/*
 * Shows and controls one audio endpoint as a row in the mixer page: a title, a mute control, a
 * volume slider, default and communications checkboxes, and a microphone boost object for capture
 * endpoints. Connect takes the endpoint from the base handler and caches its master volume
 * control. The Volume, VolumeDb and Mute properties forward straight to that control. Every
 * instance registers with the client manager's mediator for the set-default and set-communications
 * messages. Checking one row's box therefore broadcasts to all rows, and the static
 * _isSameEndpointType together with each row's _isExempt decides which rows uncheck themselves.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CxHDAudioAPILib;
using SmartAudio.Briveria.Core.Resources.Themes.Templates.Controls;
using SmartAudio.Core;
using SmartAudio.Core.Audio.Endpoints;
using SmartAudio.Core.Client;
using SmartAudio.Core.CxHDAudioAPIHandlers;

namespace SmartAudio.Briveria.Client.MixerPage
{
    /// <summary>
    /// Interaction logic for EndpointSettingsI2CHandler.xaml
    /// </summary>
    public partial class EndpointSettingsI2CHandler : Handler
    {
        MixerPageClient _mixerPageClient;
        private Boolean _isRenderEndpoint;
        /// <summary>
        /// Null for render endpoints. Connect sets it from a CaptureEndpoint wrapper, and
        /// I2CSettingsHandler tests it to decide whether to reset boost on this row.
        /// </summary>
        public MicrophoneBoost _boost;

        #region AudioEndPointItem

        /// <summary>
        /// Get or set the AudioEndPointItem
        /// </summary>
        public AudioEndPointClient AudioEndPointItem
        {
            get
            {
                return _audioEndPointItem;
            }
            set
            {
                _audioEndPointItem = value;
                // The value must be non-null because its EndPoint is read at once. The as-cast
                // leaves _masterVolumeControl null when MasterVolume is not a
                // CxHDMasterVolumeControl, and Volume, VolumeDb and Mute all read through that
                // field.
                _masterVolumeControl = _audioEndPointItem.EndPoint.MasterVolume as CxHDMasterVolumeControl;
            }
        }

        #endregion
        /// <summary>
        /// Member variables
        /// </summary>
        private AudioEndPointClient _audioEndPointItem = null;
        public CxHDMasterVolumeControl _masterVolumeControl;
        private ICxHDVolumeControl _volumeControl;
        /// <summary>
        /// Marks the row whose checkbox started the current broadcast, so that row's own
        /// SetDefaultEndpoint or SetCommEndpoint call clears the mark instead of unchecking.
        /// </summary>
        private bool _isExempt = false;

        #region Dependency Properties

        /// <summary>
        /// Dependency property attachment for SetDefaultAsCheckedProperty
        /// </summary>
        public static readonly DependencyProperty SetDefaultAsCheckedProperty = DependencyProperty.Register("SetDefaultAsChecked", typeof(Boolean), typeof(EndpointSettingsI2CHandler), new PropertyMetadata(false));

        /// <summary>
        /// To save origin endpoint's ont time.
        /// </summary>
        private static Boolean _isSameEndpointType = false;
        #endregion

        /// <summary>
        /// CONSTRUCTOR
        /// </summary>
        public EndpointSettingsI2CHandler(MixerPageClient client)
        {
            try
            {
                _mixerPageClient = client;
                InitializeComponent();

                // Register Default Endpoint
                _mixerPageClient.ClientManager.Mediator.Register(Mediator.Messages.SetDefaultEndpoint, param =>
                {
                    SetDefaultEndpoint();
                });

                // Register Comm Endpoint
                _mixerPageClient.ClientManager.Mediator.Register(Mediator.Messages.SetCommEndpoint, param =>
                {
                    SetCommEndpoint();
                });
            }
            catch (Exception e)
            {
                SmartAudioLog.Log(@"SmartAudio.HP.Client.MixerPage.EndpointSettingsI2CHandler.EndpointSettingsI2CHandler()", Severity.Error, e);
            }
        }

        #region Handler

        /// <summary>
        /// Binds this row to the AudioEndPointClient read from base.AudioClient after base.Connect.
        /// Any exception is logged and the method still returns true, so callers cannot tell that
        /// the bind failed.
        /// </summary>
        public override bool Connect(object objectToConnect)
        {
            try
            {
                base.Connect(objectToConnect);
                AudioEndPointItem = base.AudioClient as AudioEndPointClient;

                _mute.DataContext = AudioEndPointItem;
                _isRenderEndpoint = AudioEndPointItem.IsRenderEndPoint;

                EndpointTitle.Text = AudioEndPointItem.EndPoint.ShortName;

                AlternateColor = 1;
                _volumeSlider.AlternateColor = AlternateColor;
                // Bindings on the slider resolve against this handler, so its volume properties
                // are the slider's source.
                _volumeSlider.DataContext = this;
                // The checkbox flags are only raised here, never lowered. A row for a non-default
                // endpoint keeps the false default from the dependency property metadata.
                if (AudioEndPointItem.EndPoint.DefaultEndPoint)
                {
                    SetDefaultAsChecked = true;
                }
                if (AudioEndPointItem.EndPoint.DefaultCommEndPoint)
                {
                    SetCommAsChecked = true;
                }
                // Only capture endpoints get a boost object.
                _boost = _isRenderEndpoint ? null : new CaptureEndpoint(AudioEndPointItem).MicrophoneBoost;
            }
            catch (Exception cause)
            {
                SmartAudioLog.Log(@"SmartAudio.HP.Client.MixerPage.EndpointSettingsI2CHandler.OnInitializeHandler()", Severity.Error, "Failed to initialize handler", cause);
            }
            return true;
        }

        /// <summary>
        /// Left empty, so a Refresh request leaves this row unchanged.
        /// </summary>
        public override void Refresh()
        {
        }

        #endregion

        #region AlternateColor

        /// <summary>
        /// Set or get the color used to craete the skin
        /// </summary>
        public int AlternateColor
        {
            get;
            set;
        }
        #endregion

        

        #region MasterVolumeControl

        /// <summary>
        /// Gets the Master Volume Control
        /// </summary>
        public CxHDMasterVolumeControl MasteVolumeControl
        {
            get
            {
                return _masterVolumeControl;
            }
        }
        #endregion

        #region _masterVolumeControl_CxHDAudioAPIHandlers

        private void _masterVolumeControl_OnMuted(int bValue, string context)
        {
            // The update is marshalled to this control's dispatcher with Invoke, which waits until
            // it has run. The callback's value and context are not passed along.
            Dispatcher.Invoke(new MuteChangeHandler(OnMuteChange), System.Windows.Threading.DispatcherPriority.Normal);
        }

        private void _masterVolumeControl_OnVolumeChanged(double newValue, string context)
        {
            Dispatcher.Invoke(new VolumeChangeHandler(OnVolumeChange), System.Windows.Threading.DispatcherPriority.Normal);
        }

        #endregion

        #region Volume

        /// <summary>
        /// Gets or sets the master volume level from 0.0 - 100.0%
        /// </summary>
        public double Volume
        {
            get
            {
                return MasteVolumeControl.Volume;
            }
            set
            {
                MasteVolumeControl.Volume = value;
            }
        }
        #endregion

        #region VolumeDb

        /// <summary>
        /// Gets or sets the master volume level from -64.0 dB - 0.0 dB
        /// </summary>
        public double VolumeDb
        {
            get
            {
                return MasteVolumeControl.VolumeDb;
            }
            set
            {
                MasteVolumeControl.VolumeDb = value;
            }
        }
        #endregion

        #region Mute

        /// <summary>
        /// Gets or sets the master mute state
        /// </summary>
        public Boolean Mute
        {
            get
            {
                return MasteVolumeControl.Mute;
            }
            set
            {
                MasteVolumeControl.Mute = value;
            }
        }
        #endregion

        #region VolumeControl
        /// <summary>
        /// Gets the Master Volume Cotrol
        /// </summary>
        public ICxHDVolumeControl VolumeControl
        {
            get
            {
                return _volumeControl;
            }
            set
            {
                try
                {
                    _volumeControl = value;
                    // A null control is stored but leaves the slider's current Minimum and Maximum
                    // unchanged.
                    if (_volumeControl != null)
                    {
                        Double min = 0;
                        Double max = 0;
                        // min and max start at 0 and are overwritten through ref before becoming
                        // the slider bounds. If GetRange throws, the exception is logged and the
                        // control stays stored with the old slider range.
                        _volumeControl.GetRange(ref min, ref max);
                        _volumeSlider.Minimum = min;
                        _volumeSlider.Maximum = max;
                    }
                }
                catch (Exception cause)
                {
                    SmartAudioLog.Log(String.Concat(this.GetType().ToString(), ".", System.Reflection.MethodInfo.GetCurrentMethod().Name, "()"), Severity.Error, cause);
                }
            }
        }
        #endregion

        #region SetDefaultAsChecked dependency property

        /// <summary>
        /// Gets or sets the dependency property
        /// </summary>
        public Boolean SetDefaultAsChecked
        {
            get
            {
                return (Boolean)GetValue(SetDefaultAsCheckedProperty);
            }
            set
            {
                SetValue(SetDefaultAsCheckedProperty, value);
            }
        }
        #endregion

        #region SetDefaultAsChecked Events

        private void SetDefaultEndpoint_Checked(Object sender, RoutedEventArgs e)
        {
            // The exempt mark and the shared endpoint kind must be set before the broadcast, or
            // this row would uncheck itself and rows of the other kind could react. Example:
            // checking a capture row sets _isSameEndpointType to false, so other capture rows
            // (false == false) uncheck while render rows keep their state.
            _isExempt = true;
            _isSameEndpointType = _isRenderEndpoint;
            SetDefaultAsChecked = true;
            _mixerPageClient._clientManager.Mediator.NotifyColleagues(Mediator.Messages.SetDefaultEndpoint, null);
            // The endpoint is made default only after the other rows have been told.
            AudioEndPointItem.EndPoint.DefaultEndPoint = true;
        }

        public void SetDefaultEndpoint()
        {
            // Runs on every registered row for each broadcast. A row that did not start the
            // broadcast and matches the shared kind unchecks. Otherwise _isExempt is reset to
            // false, which ends the starting row's exemption.
            if (!_isExempt && _isSameEndpointType == _isRenderEndpoint)
            {
                SetDefaultAsChecked = false;
            }
            else
            {
                _isExempt = false;
            }
        }
        #endregion

        #region SetCommAsChecked dependency property

        /// <summary>
        /// Gets or sets the dependency property
        /// </summary>
        public Boolean SetCommAsChecked
        {
            get
            {
                return (Boolean)GetValue(SetCommAsCheckedProperty);
            }
            set
            {
                SetValue(SetCommAsCheckedProperty, value);
            }
        }
        #endregion
        #region SetCommAsChecked dependency property

        /// <summary>
        /// Dependency property attachment for SetCommAsCheckedProperty
        /// </summary>
        public static readonly DependencyProperty SetCommAsCheckedProperty = DependencyProperty.Register("SetCommAsChecked", typeof(Boolean), typeof(EndpointSettingsI2CHandler), new PropertyMetadata(false));
        #endregion
        #region SetCommAsChecked Events

        private void SetCommEndpoint_Checked(Object sender, RoutedEventArgs e)
        {
            // Same sequence as SetDefaultEndpoint_Checked, and it shares the same _isExempt and
            // static _isSameEndpointType fields with the default-endpoint path.
            _isExempt = true;
            _isSameEndpointType = _isRenderEndpoint;
            SetCommAsChecked = true;
            _mixerPageClient._clientManager.Mediator.NotifyColleagues(Mediator.Messages.SetCommEndpoint, null);
            AudioEndPointItem.EndPoint.DefaultCommEndPoint = true;
        }

        public void SetCommEndpoint()
        {
            // Same rule as SetDefaultEndpoint, applied to the communications checkbox.
            if (!_isExempt && _isSameEndpointType == _isRenderEndpoint)
            {
                SetCommAsChecked = false;
            }
            else
            {
                _isExempt = false;
            }
        }
        #endregion        
    }
}
