#region Using Directives

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using CxHDAudioAPILib;


using SmartAudio.Talledex.Controls;
using SmartAudio.Localization;
#endregion

namespace SmartAudio.Talledex.Client.MixerPage
{
    public partial class EndpointSettingsXPHandler : Handler
    {
        #region Member Variables
        private AudioEndPointClient _audioEndPointItem;
        public CxHDMasterVolumeControl _masterVolumeControl;
        public ICxHDVolumeControl _volumeControl;
        #endregion

        #region Ctor 

        public EndpointSettingsXPHandler()
            : base()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ExceptionToLog)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.MixerPage.EndpointSettingsXPHandler.EndpointSettingsXPHandler()", Severity.Error, ExceptionToLog);
            }
        }
        #endregion

        #region Initialize Handler
        /// <summary>
        /// Only sets the branding logo. With no Branding the logo stays empty. Always returns true.
        /// </summary>
        public bool OnInitializeHandler(Object sender, AudioClient audioClient)
        {
            try
            {
                // Reads AudioEndPointItem, so it must already be set. Connect sets it first. A
                // null here is caught and logged.
                if (AudioEndPointItem.Branding != null)
                {
                    _featureLogo.Source = AudioEndPointItem.Branding.ImageSource;
                }
            }
            catch (Exception ExceptionToLog)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.MixerPage.EndpointSettingsXPHandler.OnInitializeHandler()", Severity.Error, "Failed to initialize handler", ExceptionToLog);
            }
            return true;
        }
        #endregion
        
        #region Properties
        
        /// <summary>
        /// The setter dereferences the new value, so assigning null throws.
        /// </summary>
        public AudioEndPointClient AudioEndPointItem
        {
            get { return _audioEndPointItem; }
            set
            {
                _audioEndPointItem = value;
                this.MasterVolumeControl = AudioEndPointItem.EndPoint.MasterVolume as CxHDMasterVolumeControl;
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// The empty catch keeps a logging failure from escaping the image-failed event.
        /// </summary>
        private void _featureLogo_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            try
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.MixerPage.EndpointSettingsXPHandler._featureLogo_ImageFailed()", Severity.Error, "Failed to load image", e.ErrorException);
            }
            catch (Exception)
            {

            }
        }

        #endregion

        #region IModuleUI members
        public override bool Connect(object objectToConnect)
        {
            try
            {
                base.Connect(objectToConnect);
                // If AudioClient is not an AudioEndPointClient, the setter throws, the rest of
                // Connect is skipped, and true is still returned.
                AudioEndPointItem = base.AudioClient as AudioEndPointClient;

                _volumeSlider.DataContext = AudioEndPointItem;
                _mute.DataContext = AudioEndPointItem;
                _mute.Style = this.FindResource("MuteButton") as Style;

                // Windows XP hosts get their own slider style.
                if (AudioEndPointItem.AudioFactory.HostOperatingSystem == CxHostOperatingSystemType.CxHostOperatingSystemWinXP)
                {
                    _volumeSlider.Style = this.FindResource("XPVolumeSettings") as Style;                    
                }
                else
                {
                    _volumeSlider.Style = this.FindResource("VolumeSettings") as Style;                    
                }

                ToolTip = AudioEndPointItem.EndPoint.FriendlyName;

                // Seeds the slider from the device before the commit handler is attached, so this
                // assignment is never written back as a commit.
                _volumeSlider.Value = MasterVolumeControl.Volume;
                _volumeSlider.OnCommitValue += new CommitValueHandler(_volumeSlider_OnCommitValue);

                // Runs last. Branding errors are logged inside it and do not change the return
                // value.
                OnInitializeHandler(this, base.AudioClient);
            }
            catch (Exception ExceptionToLog)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.MixerPage.EndpointSettingsXPHandler.OnInitializeHandler()", Severity.Error, "Failed to initialize handler", ExceptionToLog);
            }
            return true;
        }

        void _volumeSlider_OnCommitValue(SmartAudio.Talledex.Controls.FormattedSlider slider, double value)
        {
            // Writes the slider's current Value, not the value argument.
            MasterVolumeControl.Volume = slider.Value;
        }
        #endregion

         #region Master Volume Interface
        public CxHDMasterVolumeControl MasterVolumeControl
        {
            get
            {
                return _masterVolumeControl;
            }
        }
        /// <summary>
        /// Dispatcher.Invoke blocks the calling thread until OnMuteChange has run on the UI thread.
        /// </summary>
        void _masterVolumeControl_OnMuted(int bValue, string context)
        {
            this.Dispatcher.Invoke(new MuteChangeHandler(OnMuteChange), System.Windows.Threading.DispatcherPriority.Normal);
        }
        /// <summary>
        /// Same as the mute callback: blocks until OnVolumeChange has run on the UI thread.
        /// </summary>
        void _masterVolumeControl_OnVolumeChanged(double newValue, string context)
        {
            this.Dispatcher.Invoke(new VolumeChangeHandler(OnVolumeChange), System.Windows.Threading.DispatcherPriority.Normal);
        }
        public double Volume
        {
            get { return _masterVolumeControl.Volume; }
            set { _masterVolumeControl.Volume = value; }
        }

        public bool Mute
        {
            get { return _masterVolumeControl.Mute; }
            set { _masterVolumeControl.Mute = value; }
        }
        #endregion

        #region Volume Interface Members
        /// <summary>
        /// A null control is stored but leaves the slider range unchanged. Otherwise the slider's
        /// Minimum and Maximum come from GetRange.
        /// </summary>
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

                    Double vmin = 0;
                    Double vmax = 0;

                    // If GetRange throws, the new control is still stored but the slider keeps its
                    // old range. The exception is logged.
                    _volumeControl.GetRange(out vmin, out vmax);

                    _volumeSlider.Minimum = vmin;
                    _volumeSlider.Maximum = vmax;
                }
                catch (Exception ExceptionToLog)
                {
                    SmartAudioLog.Log("SmartAudio.Talledex.Client.MixerPage.EndpointSettingsXPHandler.VolumeControl:set", Severity.Error, ExceptionToLog);
                }
            }
        }
        #endregion

    

    }
}
