/*
 * Draws a WPF volume bar for one audio endpoint. Assigning AudioEndPointItem binds the label,
 * slider and mute control to it and shows its branding logo. It then passes the endpoint's master
 * volume through MasteVolumeControl to VolumeControl, which sets the slider range from the
 * control's reported minimum and maximum. Each setter catches and logs its own exceptions instead
 * of throwing, so a failing step keeps whatever was assigned before it. The remaining methods
 * remove parts of the layout or turn an endpoint's device type into a fixed English display name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SmartAudio.Core;
using SmartAudio.Core.Client;
namespace SmartAudio.Torritix.Handlers
{
    public partial class VolumeBarControl : Handler
    {
        /// <summary>
        /// The endpoint last assigned through AudioEndPointItem; the same object also becomes the
        /// DataContext of this control and of its bound children.
        /// </summary>
        AudioEndPointClient _audioEndPointItem;
        public CxHDAudioAPILib.CxHDMasterVolumeControl _masterVolumeControl;
        public CxHDAudioAPILib.ICxHDVolumeControl _volumeControl;

        public VolumeBarControl()
        {
            InitializeComponent();
            UniqueID = "Endpoint Handler";
        }

        public AudioEndPointClient AudioEndPointItem
        {
            get { return _audioEndPointItem; }
            // The fields and DataContexts are set before anything is read from the value, so a
            // null value is still bound and then fails on the Branding access; the catch logs that
            // failure, and the master volume is not updated.
            set
            {
                try
                {
                    _audioEndPointItem = value;
                    _label.DataContext = value;
                    _volumeSlider.DataContext = value;
                    _mute.DataContext = value;
                    DataContext = value;


                    // Branding logo
                    if (_audioEndPointItem.Branding != null)
                    {
                        // If the logo fails to load, the handler only logs it and the image
                        // element stays in the layout.
                        _featureLogo.Source = _audioEndPointItem.Branding.ImageSource;
                        _featureLogo.ImageFailed += _featureLogo_ImageFailed;
                        // Subscribing lets later ShowBranding changes toggle the logo; this setter
                        // does not set the logo's visibility itself.
                        _audioEndPointItem.Branding.PropertyChanged += Branding_PropertyChanged;
                    }

                    // The "as" cast gives null when the endpoint's master volume is not a
                    // CxHDMasterVolumeControl, and VolumeControl then skips setting the slider
                    // range.
                    MasteVolumeControl = _audioEndPointItem.EndPoint.MasterVolume as CxHDAudioAPILib.CxHDMasterVolumeControl;
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("VolumeBarControl::AudioEndPointItemset", Severity.Medium, ex);
                }

            }
        }

        /// <summary>
        /// Takes the logo out of _volumeContainer's children so that it no longer takes part in
        /// layout.
        /// </summary>
        public void RemoveBranding()
        {
            _volumeContainer.Children.Remove(_featureLogo);
        }

        public void RemoveLabel()
        {
            _volumeContainer.Children.Remove(_label);
        }

        /// <summary>
        /// The log call is wrapped so that any exception raised while building the message, such as
        /// a null ErrorException, is swallowed inside the event handler.
        /// </summary>
        void _featureLogo_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            try
            {
                SmartAudioLog.Log("VolumeBarControl:FeatureLogo", Severity.Medium, "Failed to load image" + e.ErrorException.Message, e.ErrorException);
            }
            catch (Exception)
            {
            }
        }

        void Branding_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var branding = sender as BrandingInformation;
            // Hidden rather than Collapsed keeps the logo's layout space reserved while branding
            // is off; events whose sender is not a BrandingInformation are ignored.
            if (branding != null) _featureLogo.Visibility = branding.ShowBranding ? Visibility.Visible : Visibility.Hidden;

        }

        /// <summary>
        /// Chooses by the runtime endpoint type: capture and render devices each get their own
        /// lookup, and anything else yields "Unknown", null included, since "is" is false for null.
        /// </summary>
        public string GetFriendlyName(CxHDAudioAPILib.CxHDAudioEndPoint audioEndPointItem)
        {
            if (audioEndPointItem is CxHDAudioAPILib.CxHDAudioCaptureDevice)               //Capture Device
            {
                return GetCaptureDeviceName(audioEndPointItem as CxHDAudioAPILib.CxHDAudioCaptureDevice);
            }
            else if (audioEndPointItem is CxHDAudioAPILib.CxHDAudioRenderDevice)
            {
                return GetRenderDeviceName(audioEndPointItem as CxHDAudioAPILib.CxHDAudioRenderDevice);
            }
            else
            {
                return "Unknown";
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
                    // Passing the same object on as ICxHDVolumeControl runs the VolumeControl
                    // setter, and that setter is where the slider range is applied.
                    VolumeControl = value as CxHDAudioAPILib.ICxHDVolumeControl;
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("VolumeBarControl::MasteVolumeControl:set", Severity.Medium, ex);
                }
            }
        }

        public CxHDAudioAPILib.ICxHDVolumeControl VolumeControl
        {
            get { return _volumeControl; }
            set
            {
                try
                {
                    _volumeControl = value;
                    if (_volumeControl != null)
                    {
                        // GetRange fills min and max, and the slider takes them unchanged; a
                        // control reporting 0 and 100 gives a slider spanning 0 to 100, in the
                        // control's own units.
                        double min = 0.0, max = 0.0;
                        _volumeControl.GetRange(out min, out max);
                        _volumeSlider.Minimum = min;
                        _volumeSlider.Maximum = max;
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("VolumeBarControl::VolumeControl:set", Severity.Medium, ex);
                }
            }
        }

        /// <summary>
        /// Read-only access to the label TextBlock, the same element that RemoveLabel takes out.
        /// </summary>
        public TextBlock Label
        {
            get { return _label; }
        }

        public String GetCaptureDeviceName(CxHDAudioAPILib.CxHDAudioCaptureDevice audioCapture)
        {
            String name = "Unknown";

            // Any type without a case keeps the "Unknown" default; handset and Bluetooth handset
            // share one case, and both yield "Bluetooth Microphone".
            switch (audioCapture.CaptureDeviceType)
            {
                case CxHDAudioAPILib.CxCaptureDeviceType.CXCD_HANDSET:
                case CxHDAudioAPILib.CxCaptureDeviceType.CXCD_BLUETOOTH_HANDSET:
                    {
                        name = "Bluetooth Microphone";
                    }
                    break;
                case CxHDAudioAPILib.CxCaptureDeviceType.CXCD_MIC_ARRAY:
                    {
                        name = "Microphone Array";
                    }
                    break;
                case CxHDAudioAPILib.CxCaptureDeviceType.CXCD_LINEIN:
                    {
                        name = "Audio Input";
                    }
                    break;
                case CxHDAudioAPILib.CxCaptureDeviceType.CXCD_SPDIFIN:
                    {
                        name = "SPDIF";
                    }
                    break;
                case CxHDAudioAPILib.CxCaptureDeviceType.CXCD_MICIN:
                    {
                        name = "Microhone";
                    }
                    break;
                case CxHDAudioAPILib.CxCaptureDeviceType.CXCD_STEREOMIX:
                    {
                        name = "Stereo Mix";
                    }
                    break;
                case CxHDAudioAPILib.CxCaptureDeviceType.CXCD_DOCK_MIC:
                    {
                        name = "Docking Microphone";
                    }
                    break;
                case CxHDAudioAPILib.CxCaptureDeviceType.CXCD_GENERIC_MIC:
                    {
                        name = "Generic Microphone";
                    }
                    break;
                case CxHDAudioAPILib.CxCaptureDeviceType.CXCD_HEADSET_MIC:
                    {
                        name = "Microphone";
                    }
                    break;
            }
            return name;
        }

        public String GetRenderDeviceName(CxHDAudioAPILib.CxHDAudioRenderDevice audioRender)
        {
            String name = "Unknown";

            // Follows the same pattern as GetCaptureDeviceName, with unmatched render types
            // returning "Unknown"; these names are fixed strings and do not come from the
            // localized string table.
            switch (audioRender.RenderDeviceType)
            {
                case CxHDAudioAPILib.CxRenderDeviceType.CXRD_SPEAKERS:
                    {
                        name = "Speakers";
                    }
                    break;
                case CxHDAudioAPILib.CxRenderDeviceType.CXRD_EXTERNAL_SPEAKERS:
                    {
                        name = "External Speakers";
                    }
                    break;
                case CxHDAudioAPILib.CxRenderDeviceType.CXRD_BLUETOOTH_HANDSET:
                    {
                        name = "Bluetooth Speakers";
                    }
                    break;
                case CxHDAudioAPILib.CxRenderDeviceType.CXRD_BLUETOOTH_HEADSET:
                    {
                        name = "Bluetooth Headset Speakers";
                    }
                    break;
                case CxHDAudioAPILib.CxRenderDeviceType.CXRD_SPDIF:
                    {
                        name = "SPDIF";
                    }
                    break;
                case CxHDAudioAPILib.CxRenderDeviceType.CXRD_HDMI:
                    {
                        name = "HDMI";
                    }
                    break;
                case CxHDAudioAPILib.CxRenderDeviceType.CXRD_USB:
                    {
                        name = "USB Speakers";
                    }
                    break;
                case CxHDAudioAPILib.CxRenderDeviceType.CXRD_HEADPHONE:
                    {
                        name = "Headphones";
                    }
                    break;
            }
            return name;
        }
    }
}
