/*
 * Binds a volume slider and a mute control to one audio endpoint client. Setting AudioEndPointItem
 * flows down a chain: it sets the data contexts, then MasteVolumeControl from the endpoint's
 * master volume, then VolumeControl, which copies that control's range into the slider's Minimum
 * and Maximum.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using SmartAudio.Core;
using SmartAudio.Core.Client;

using CxHDAudioAPILib;

namespace SmartAudio.Torritix.Handlers
{
    /// <summary>
    /// Interaction logic for SimpleLevelControl.xaml
    /// </summary>
    public partial class SimpleLevelControl : Handler
    {
        public SimpleLevelControl()
        {
            InitializeComponent();
            // Same string that MicrophoneLevel.Handler returns.
            UniqueID = "Endpoint Handler";
        }

        private AudioEndPointClient _audioEndPointItem = null;
        public AudioEndPointClient AudioEndPointItem
        {
            set
            {
                try
                {
                    DataContext = value;
                    _audioEndPointItem = value;
                    _volumeSlider.DataContext = value;  
                    _mute.DataContext = value;
                    // A null value still sets the data contexts before this line throws; the
                    // exception is logged, and both volume controls keep their earlier values.
                    MasteVolumeControl = _audioEndPointItem.EndPoint.MasterVolume as CxHDMasterVolumeControl;
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("SimpleLevelControl::AudioEndPointItem:set", Core.Severity.Error, ex);
                }
            }
            get
            {
                return _audioEndPointItem;
            }
        }

        public CxHDMasterVolumeControl _masterVolumeControl = null;
        public CxHDMasterVolumeControl MasteVolumeControl
        {
            set
            {
                try
                {
                    _masterVolumeControl = value;
                    // Null when the master control does not implement ICxHDVolumeControl;
                    // VolumeControl then returns early without touching the slider range.
                    VolumeControl = _masterVolumeControl as ICxHDVolumeControl;
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("SimpleLevelControl::MasteVolumeControl:set", Core.Severity.Error, ex);
                }
            }
            get
            {
                return _masterVolumeControl;
            }
        }

        public ICxHDVolumeControl _volumeControl = null;
        public ICxHDVolumeControl VolumeControl
        {
            set
            {
                try
                {
                    _volumeControl = value;
                    // Returning here keeps the slider's previous Minimum and Maximum.
                    if (_volumeControl == null)
                        return;
                    double min = 0.0;
                    double max = 0.0;
                    // GetRange fills min and max by reference. If it throws, the error is logged
                    // and the slider range stays as it was.
                    _volumeControl.GetRange(ref min, ref max);
                    _volumeSlider.Minimum = min;
                    _volumeSlider.Maximum = max;

                }
                catch (Exception ex)
                {
                    SmartAudio.Core.SmartAudioLog.Log("VolumeBarControl::VolumeControl:Set", Core.Severity.Error, ex);
                }
            }
            get
            {
                return _volumeControl;
            }
        }
    }
}
