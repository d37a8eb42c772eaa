/*
 * Code-behind for a level control that binds a volume slider and a mute control to one audio
 * endpoint. Setting AudioEndPointItem sets the data contexts and then takes the endpoint's master
 * volume control. That assignment casts it to the volume interface, whose range becomes the
 * slider's Minimum and Maximum. Each setter in this chain catches and logs its own exceptions.
 */
using System;
using System.Windows;
using System.Windows.Controls;


using SmartAudio.Core;
using SmartAudio.Core.Client;

namespace SmartAudio.Core.Handlers
{
    /// <summary>
    /// Interaction logic for SimpleLevelControl.xaml
    /// </summary>
    public partial class SimpleLevelControl : Handler
    {
        AudioEndPointClient _audioEndPointItem;

        public CxHDAudioAPILib.CxHDMasterVolumeControl _masterVolumeControl = null;
        public CxHDAudioAPILib.ICxHDVolumeControl _volumeControl = null;

        public SimpleLevelControl()
        {
            InitializeComponent();
            UniqueID = "Level Handler";
        }
        // EndPoint Item Property -----------------------------------------
        public AudioEndPointClient AudioEndPointItem
        {
            get { return _audioEndPointItem; }
            set
            {
                try
                {
                    // The data contexts are set before the volume lookup. If the endpoint is null,
                    // the bindings still switch and the next dereference throws into the log,
                    // leaving the previous volume controls in place.
                    this.DataContext = value;
                    _audioEndPointItem = value;
                    _volumeSlider.DataContext = value;
                    _mute.DataContext = value;
                    // The as cast yields null when the master volume is of another type. That null
                    // passes on to VolumeControl, which then returns early.
                    MasteVolumeControl = _audioEndPointItem.EndPoint.MasterVolume as CxHDAudioAPILib.CxHDMasterVolumeControl;
                }
                catch (Exception exp)
                {
                    SmartAudioLog.Log("SimpleLevelControl::AudioEndPointItem:set", Severity.FATALERROR, exp);
                }
            }
        }

        public CxHDAudioAPILib.CxHDMasterVolumeControl MasteVolumeControl
        {
            get { return _masterVolumeControl; }
            set
            {
                try
                {
                    _masterVolumeControl = value;
                    // The same object is kept under two types: the concrete master control and the
                    // interface used for the range query.
                    VolumeControl = _masterVolumeControl as CxHDAudioAPILib.ICxHDVolumeControl;
                }
                catch (Exception exp)
                {
                    SmartAudioLog.Log("SimpleLevelControl::MasteVolumeControl:set", Severity.FATALERROR, exp);
                }
            }
        }
        public CxHDAudioAPILib.ICxHDVolumeControl VolumeControl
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
                    // With no control, the slider keeps its previous range.
                    if (null == _volumeControl)
                        return;

                    double min = 0.0;
                    double max = 0.0;
                    // GetRange fills both bounds through out parameters; for example, a reported
                    // range of -40 to 0 makes the slider run from -40 to 0.
                    _volumeControl.GetRange(out min, out max);

                    _volumeSlider.Minimum = min;
                    _volumeSlider.Maximum = max;
                }
                catch (Exception exp)
                {
                    SmartAudioLog.Log("VolumeBarControl::VolumeControl:Set", Severity.FATALERROR, exp);
                }
            }
        }

    } //end of SimpleLevelControl
} // end of namespace
