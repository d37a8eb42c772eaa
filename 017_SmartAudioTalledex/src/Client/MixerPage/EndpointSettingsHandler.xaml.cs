/*
 * A WPF control that ties a volume slider and a mute toggle to one audio endpoint and shows that
 * endpoint's branding logo. Connect hands the connected client to the AudioEndPointItem setter,
 * which caches the endpoint's master volume control. Connect then binds the slider and toggle,
 * applies their styles and tooltip, and calls OnInitializeHandler to load the logo. The cached
 * master volume control backs the Volume and Mute properties and the two refresh methods. The
 * device callbacks send those refreshes to the UI thread through the dispatcher. The VolumeControl
 * setter copies a control's range onto the slider.
 */
#region Using Directives

using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using System;
using System.Windows;

#endregion

namespace SmartAudio.Talledex.Client.MixerPage
{
    /// <summary>
    /// Endpoint settings handler control
    /// </summary>
    public partial class EndpointSettingsHandler : Handler
    {
        #region Public Methods

        /// <summary>
        /// Any exception from loading the markup is logged rather than rethrown, so construction
        /// itself does not fail.
        /// </summary>
        public EndpointSettingsHandler()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.MixerPage.EndpointSettingsHandler.EndpointSettingsHandler()", Severity.UNEXPECTED, e);
            }
        }

        /// <summary>
        /// The logo changes only when branding is present; otherwise it keeps its current image.
        /// The method returns true even when an exception was logged.
        /// </summary>
        public bool OnInitializeHandler(object sender, AudioClient audioClient)
        {
            try
            {
                if (AudioEndPointItem.Branding != null)
                {
                    _featureLogo.Source = AudioEndPointItem.Branding.ImageSource;
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.MixerPage.EndpointSettingsHandler.OnInitializeHandler()", Severity.UNEXPECTED, "Failed to initialize handler", e);
            }
            return true;
        }

        #endregion Public Methods

        #region Public Properties

        /// <summary>
        /// gets or sets audio endpoint item
        /// </summary>
        public AudioEndPointClient AudioEndPointItem
        {
            get { return _audioEndPointItem; }
            // The value must be non-null and have an EndPoint. The master volume is cast with as,
            // so a volume object of another type leaves MasteVolumeControl null instead of
            // throwing.
            set
            {
                _audioEndPointItem = value;
                MasteVolumeControl = _audioEndPointItem.EndPoint.MasterVolume as CxHDMasterVolumeControl;
            }
        }

        #endregion Public Properties

        #region Private Methods

        /// <summary>
        /// Logs the image load error. Any exception thrown by the logging itself is swallowed, so
        /// nothing escapes the event handler.
        /// </summary>
        private void _featureLogo_ImageFailed(object sender, System.Windows.ExceptionRoutedEventArgs e)
        {
            try
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.MixerPage.EndpointSettingsHandler._featureLogo_ImageFailed()", Severity.UNEXPECTED, "Failed to load image", e.ErrorException);
            }
            catch (Exception)
            {
            }
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// base.Connect runs first, and AudioClient is read only after it. If that client is not an
        /// AudioEndPointClient, the cast yields null and the setter throws. The remaining steps are
        /// then skipped and the error is logged, yet Connect still returns true.
        /// </summary>
        public override bool Connect(object objectToConnect)
        {
            try
            {
                base.Connect(objectToConnect);
                AudioEndPointItem = (this.AudioClient as AudioEndPointClient);

                this._volumeSlider.DataContext = AudioEndPointItem;
                this._mute.DataContext = AudioEndPointItem;

                // FindResource throws when a key is missing. A resource of another type becomes
                // null through the as cast.
                this._mute.Style = FindResource("MuteButton") as Style;
                this._volumeSlider.Style = FindResource("VolumeSettings") as Style;

                this.ToolTip = AudioEndPointItem.EndPoint.FriendlyName;

                // Runs last because it reads the AudioEndPointItem assigned above.
                OnInitializeHandler(this, this.AudioClient);
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.MixerPage.EndpointSettingsHandler.OnInitializeHandler()", Severity.UNEXPECTED, "Failed to initialize handler", e);
            }
            return true;
        }

        #endregion Public Methods

        #region Public Properties

        /// <summary>
        /// Gets or sets mastervolume control object of selected endpoint
        /// </summary>
        public CxHDMasterVolumeControl MasteVolumeControl
        {
            get { return _masterVolumeControl; }
            set { _masterVolumeControl = value; }
        }

        #endregion Public Properties

        #region Private Fields

        private AudioEndPointClient _audioEndPointItem = null;
        /// <summary>
        /// Null until AudioEndPointItem is assigned. The refresh methods check for null, but Volume
        /// and Mute do not.
        /// </summary>
        public CxHDMasterVolumeControl _masterVolumeControl;
        public ICxHDVolumeControl _volumeControl;

        #endregion Private Fields

        #region Private Methods

        /// <summary>
        /// Shows the device's mute state.
        /// </summary>
        private void OnMuteChange()
        {
            // The null check makes a refresh before any endpoint is connected do nothing.
            if (_masterVolumeControl != null)
            {
                _mute.IsChecked = _masterVolumeControl.Mute;
            }
        }

        /// <summary>
        /// Shows the device's level.
        /// </summary>
        private void OnVolumeChange()
        {
            if (_masterVolumeControl != null)
            {
                _volumeSlider.Value = _masterVolumeControl.Volume;
            }
        }

        private void _masterVolumeControl_OnMuted(int bValue, string context)
        {
            // Invoke blocks the device's calling thread until OnMuteChange has run on the UI
            // thread, where _mute may be touched. The callback's arguments are ignored, and the
            // current state is read back from the control.
            this.Dispatcher.Invoke(new CxHDAudioAPIHandlers.MuteChangeHandler(this.OnMuteChange), System.Windows.Threading.DispatcherPriority.Normal, new object[0]);
        }

        private void _masterVolumeControl_OnVolumeChanged(double newValue, string context)
        {
            // Like the mute callback, the new value is ignored and the slider rereads Volume on
            // the UI thread.
            this.Dispatcher.Invoke(new CxHDAudioAPIHandlers.VolumeChangeHandler(this.OnVolumeChange), System.Windows.Threading.DispatcherPriority.Normal, new object[0]);
        }

        #endregion Private Methods

        #region Public Properties

        /// <summary>
        /// Gets or sets volume level of selected endpoint
        /// </summary>
        public double Volume
        {
            // This has no null check, so using Volume or Mute before an endpoint is set throws a
            // NullReferenceException.
            get { return _masterVolumeControl.Volume; }
            set { _masterVolumeControl.Volume = value; }
        }

        /// <summary>
        /// Gets or sets mute status item of selected endpoint
        /// </summary>
        public bool Mute
        {
            get { return _masterVolumeControl.Mute; }
            set { _masterVolumeControl.Mute = value; }
        }

        /// <summary>
        /// Gets or sets volume control object of selected endpoint
        /// </summary>
        public ICxHDVolumeControl VolumeControl
        {
            get { return _volumeControl; }
            set
            {
                // A null value is stored and the slider range stays as it was. Otherwise GetRange
                // sets the slider's bounds; for example, 0 and 100 give a slider spanning 0 to
                // 100. If GetRange fails, the field is already assigned and only the error is
                // logged.
                try
                {
                    _volumeControl = value;
                    if (null == _volumeControl)
                        return;
                    double min;
                    double max;
                    _volumeControl.GetRange(out min, out max);
                    _volumeSlider.Minimum = min;
                    _volumeSlider.Maximum = max;
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SmartAudio.Talledex.Client.MixerPage.EndpointSettingsHandler.VolumeControl:set", Severity.UNEXPECTED, e);
                }
            }
        }

        #endregion Public Properties
    }
}
