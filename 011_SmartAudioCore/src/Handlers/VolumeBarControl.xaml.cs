/*
 * A WPF control that shows one audio endpoint's name, an optional branding logo, a volume slider
 * and a mute checkbox. Setting AudioEndPointItem fills the label and wires the logo. It then
 * assigns MasteVolumeControl, which sets the slider range through VolumeControl before copying the
 * current volume and mute state into the slider and checkbox. The two change handlers send those
 * same refreshes to the UI thread. Volume and Mute read and write the master control directly.
 */
using CxHDAudioAPILib;
using SmartAudio.Core.Client;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Serialization;

namespace SmartAudio.Core.Handlers
{
    /// <summary>
    /// Interaction logic for VolumeBarControl.xaml
    /// </summary>
    public partial class VolumeBarControl : UserControl
    {
        private AudioEndPointClient _audioEndPointItem;
        public CxHDMasterVolumeControl _masterVolumeControl;
        public ICxHDVolumeControl _volumeControl;

        public VolumeBarControl()
        {
            InitializeComponent();
        }

        public AudioEndPointClient AudioEndPointItem
        {
            get { return _audioEndPointItem; }
            set
            {
                _audioEndPointItem = value;
                // The value must not be null, since it is dereferenced here before any check.
                _label.Text = _audioEndPointItem.GetFriendlyName(_audioEndPointItem.EndPoint);
                if (null != _audioEndPointItem.Branding)
                {
                    _featureLogo.Source = _audioEndPointItem.Branding.ImageSource;
                    _featureLogo.ImageFailed += new EventHandler<ExceptionRoutedEventArgs>(_featureLogo_ImageFailed);
                    (_audioEndPointItem.Branding as INotifyPropertyChanged).PropertyChanged += Branding_PropertyChanged;
                }
                // If MasterVolume is not a CxHDMasterVolumeControl, this cast gives null and the
                // refresh methods leave the slider and checkbox unchanged.
                MasteVolumeControl = ((ICxHDAudioEndPoint)_audioEndPointItem.EndPoint).MasterVolume as CxHDMasterVolumeControl;
            }
        }

        void _featureLogo_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            // Any failure while logging is swallowed so nothing propagates out of the
            // image-failure event.
            try
            {
                SmartAudioLog.Log("VolumeBarControl::_featureLogo_ImageFailed()", Severity.FATALERROR, "Failed to load image", e.ErrorException);
            }
            catch (Exception)
            {
            }
        }
 
        
        void Branding_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var b = sender as BrandingInformation;
            // Hidden rather than Collapsed keeps the logo's layout space, so the bar does not
            // shift when branding toggles.
            if (null != b)
                _featureLogo.Visibility = b.ShowBranding ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// MasterVolumeControl
        /// </summary>
        public CxHDMasterVolumeControl MasteVolumeControl
        {
            get { return _masterVolumeControl; }
            set
            {
                _masterVolumeControl = value;
                // The range must be applied before OnVolumeChange because the slider coerces Value
                // into Minimum..Maximum. With the default 0..10 range, a volume of 50 set first
                // would be clamped to 10.
                VolumeControl = value as ICxHDVolumeControl;
                OnVolumeChange();
                OnMuteChange();
            }
        }

        /// <summary>
        /// Shows the device's mute state.
        /// </summary>
        private void OnMuteChange()
        {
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

        void _masterVolumeControl_OnMuted(int bValue, string context)
        {
            // Invoke blocks the caller until the UI thread has run OnMuteChange. The event
            // arguments are ignored, and the current state is re-read from the master control.
            Dispatcher.Invoke(new CxHDAudioAPIHandlers.MuteChangeHandler(OnMuteChange), DispatcherPriority.Normal);
        }

        void _masterVolumeControl_OnVolumeChanged(double newValue, string context)
        {
            Dispatcher.Invoke(new CxHDAudioAPIHandlers.VolumeChangeHandler(OnVolumeChange), DispatcherPriority.Normal);
        }

        public double Volume
        {
            // Volume and Mute throw NullReferenceException until a master control has been
            // assigned.
            get { return _masterVolumeControl.Volume; }
            set { _masterVolumeControl.Volume = value; }
        }

        public bool Mute
        {
            get { return _masterVolumeControl.Mute; }
            set { _masterVolumeControl.Mute = value; }
        }
        
        public ICxHDVolumeControl VolumeControl
        {
            get { return _volumeControl; }
            set { 
                try
                {
                    _volumeControl = value;
                    if (null == _volumeControl)
                        return;
                    double min = 0;
                    double max = 0;
                    // For example, GetRange returning -60 and 0 gives the slider that span, so
                    // Volume values map directly onto slider positions.
                    _volumeControl.GetRange(out min, out max);
                    _volumeSlider.Minimum = min;
                    _volumeSlider.Maximum = max;
                }
                catch (Exception ex)
                {
                    // The error is logged, not rethrown. The field keeps the new control while the
                    // slider may keep its old range.
                    SmartAudioLog.Log("VolumeBarControl::VolumeControl:set", Severity.FATALERROR, ex);
                }
            }
        }


        public TextBlock Label { get { return _label; } }
    }
}
