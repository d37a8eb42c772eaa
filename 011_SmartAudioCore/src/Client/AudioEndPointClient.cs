/*
 * Wraps one endpoint of the audio library for the UI. It holds the device, its master volume
 * control and copies of its names, and exposes volume, mute, peak level and the device's kind as
 * properties. Setting EndPoint also swaps the master volume control, whose setter moves the volume
 * and mute callbacks to the new control and turns them into property notifications. Reads and
 * writes of volume, mute and peak are wrapped, so a failure is logged and a neutral value is
 * returned. Device notifications reach it through OnEndpointStateChange and RefreshPluginStatus,
 * which raise this class's events.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using CxHDAudioAPILib;
using Microsoft.Win32;
using SmartAudio.Core.WinSDKHelpers;
using Log = SmartAudio.Core.SmartAudioLog;

namespace SmartAudio.Core.Client
{
    public class AudioEndPointClient : AudioClient, IAudioEndPoint
    {
        // Constructors
        #region Constructors

        public bool _isMuteSupported = true;

        /// <summary>
        /// Whether a microphone boost is offered on this endpoint when it is a USB microphone.
        /// </summary>
        public bool _usbMicSupport = false;

        /// <summary>
        /// The names and identifier are copied from the device once here (the friendly name is the
        /// one the device configuration keys its speaker settings by); later changes on the
        /// device do not update them unless they are set again.
        /// </summary>
        public AudioEndPointClient(CxHDAudioEndPoint audioEndPoint, CxHDAudioFactory audioFactory)
            : base("Audio End Point Client", audioFactory)
        {
            // EndPoint is assigned first so that _audioEndpoint is in place before the names are
            // read from it. With a null device the setter only logs, and the next line then throws
            // out of the constructor, so the device must not be null.
            EndPoint = audioEndPoint;
            // Both names start as the device's friendly name. DisplayName can be replaced later
            // and raises a DisplayName notification each time it is set.
            DisplayName = _audioEndpoint.FriendlyName;
            FriendlyName = _audioEndpoint.FriendlyName;
            UniqueIdentifier = _audioEndpoint.UniqueIdentifier;
        }


        /// <summary>
        /// As the two-argument form, also recording whether boost is allowed on a USB microphone.
        /// </summary>
        public AudioEndPointClient(CxHDAudioEndPoint audioEndPoint, CxHDAudioFactory audioFactory, bool usbMicSupport)
            : this(audioEndPoint, audioFactory)
        {
            // Assigned after the chained constructor has finished, so while that constructor runs
            // the field still holds false.
            _usbMicSupport = usbMicSupport;
        }

        ~AudioEndPointClient()
        {
        }



        /// <summary>
        /// Leaves EndPoint null. Volume, Mute and PeakValue then fall back to 0.0, false and 0.0,
        /// and EndPointName to empty. IsEndPointEnabled, IsPluggedIN, NumChannels and
        /// RefreshPluginStatus read the device without a guard and throw until EndPoint is set.
        /// </summary>
        public AudioEndPointClient(string uniqueID, CxHDAudioFactory audioFactory)
            : base(uniqueID, audioFactory)
        {
        }

        /// <summary>
        /// Passes the caller's ID to the base constructor where the two-argument form passes a
        /// fixed text. UniqueIdentifier is still copied from the device below.
        /// </summary>
        public AudioEndPointClient(string UniqueID, CxHDAudioEndPoint audioEndPoint, CxHDAudioFactory audioFactory)
            : base(UniqueID, audioFactory)
        {
            EndPoint = audioEndPoint;
            DisplayName = _audioEndpoint.FriendlyName;
            FriendlyName = _audioEndpoint.FriendlyName;
            UniqueIdentifier = _audioEndpoint.UniqueIdentifier;
        }
        #endregion
        // Events
        #region Events

        public event StateChangedHandler OnStateChanged;
        public event PropertyChangedHandler OnPropertyChanged;
        public event DeviceEnabledHandler OnEnabledChanged;
        public event DeviceDisabledHandler OnDisabledChanged;
        public event DeviceFormatChangedHandler OnDeviceFormatChanged;
        public event DeviceRemovedHandler OnDeviceRemoved;
        public event DeviceUnpluggedHandler OnDeviceUnplugged;
        public event DevicePluggedHandler OnDevicePlugged;
        /// <summary>
        /// Raised only by the Volume setter, after the device write has succeeded, with the context
        /// "Volume". Volume changes that come from the device are announced only as a "Volume"
        /// property notification.
        /// </summary>
        public event VolumeChangedHandler OnVolumeChanged;

        /// <summary>
        /// Raised after a write through Mute has changed the mute state of the device, with 1 for
        /// muted and 0 for unmuted. Writing the state the device already has raises nothing.
        /// </summary>
        public event MutedHandler OnMuted;

        /// <summary>
        /// Raised when the endpoint gets another master volume control, as happens when EndPoint
        /// is set to another device.
        /// </summary>
        public event MasterVolumeControlCahngedHandler OnMasterVolumeControlChanged;

        #endregion
        // Properties
        #region Properties

        /* Local properties based on 'Audio EndPioint'              */

        private CxHDAudioEndPoint _audioEndpoint;

        /// <summary>
        /// Setting this also replaces MasterVolumeControl. The cast gives null when the device's
        /// MasterVolume is not of that class, and the old control is then unsubscribed. For a null
        /// value the member access throws after the field has been assigned, so EndPoint becomes
        /// null while MasterVolumeControl keeps the previous control, and the error is only logged.
        /// </summary>
        public virtual CxHDAudioEndPoint EndPoint
        {
            get
            {
                return _audioEndpoint;
            }

            set
            {
                try
                {
                    _audioEndpoint = value;
                    MasterVolumeControl =
                        _audioEndpoint.MasterVolume as CxHDMasterVolumeControl;
                }
                catch (Exception ex)
                {
                    Log.Log("SmartAudio.Core.Client.AudioEndPointClient.EndPoint:set", Severity.FATALERROR, ex);
                }
            }
        }

        /* Local reference based on 'Master Volume Control PB       */
        public CxHDMasterVolumeControl _masterVolumeControl;

        /// <summary>
        /// isChanged is taken before the field is overwritten. Handlers are removed from the old
        /// control before they are added to the new one, so callbacks reach this client from one
        /// control only, and setting the same control again still leaves a single subscription.
        /// OnMasterVolumeControlChanged is raised only on a real change, including a change to
        /// null.
        /// </summary>
        public CxHDMasterVolumeControl MasterVolumeControl 
        {
            get
            {
                return this._masterVolumeControl;
            }
            set
            {
                bool isChanged = (this._masterVolumeControl != value);
                if (this._masterVolumeControl != null)
                {
                    this._masterVolumeControl.OnVolumeChanged -= _masterVolumeControl_OnVolumeChanged;
                    this._masterVolumeControl.OnMuted -= _masterVolumeControl_OnMuted;
                }
                this._masterVolumeControl = value;
                if (this._masterVolumeControl != null)
                {
                    this._masterVolumeControl.OnVolumeChanged += _masterVolumeControl_OnVolumeChanged;
                    this._masterVolumeControl.OnMuted += _masterVolumeControl_OnMuted;
                }
                if (isChanged && OnMasterVolumeControlChanged != null)
                {
                    OnMasterVolumeControlChanged(value);
                }
            }
        }


        /// <summary>
        /// Converts volume-control callbacks into property notifications. MasterVolumeControl's
        /// setter subscribes these handlers to the control; the values they receive are ignored, and
        /// readers fetch the current value again.
        /// </summary>
        private void _masterVolumeControl_OnMuted(int bValue, string context)
        {
            FirePropertyChanged("Mute");
        }

        private void _masterVolumeControl_OnVolumeChanged(double newValue, string context)
        {
            FirePropertyChanged("Volume");
        }


        /* Dynamically 'created DisplayName'                        */

        private string _displayName;

        public virtual string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                // The notification is raised on every assignment, even when the text is unchanged.
                _displayName = value;
                FirePropertyChanged("DisplayName");
            }
        }

        public override string ToString()
        {
            // A list control that shows the client without a template displays this text. The
            // result is null if DisplayName was never set.
            return DisplayName;
        }

        /***********   IAudioEndPoint implementation   ************/

        public virtual double Volume
        {
            get
            {
                try
                {
                    // This check only logs. With no control the next line throws, and the catch
                    // logs again and returns 0.0.
                    if (EndPoint == null || MasterVolumeControl == null)
                    {
                        Log.Log("AudioEndPointClient::Volume:get", Severity.WARNING, "No Master Volume supported by " + (EndPoint != null ? EndPoint.FriendlyName : ""));
                    }
                    return MasterVolumeControl.Volume;
                }
                catch (Exception ex)
                {
                    var msg = "Error while retrieving Volume value";
                    Log.Log("AudioEndPointClient::Volume:get", Severity.FATALERROR, msg, ex);
                }
                return 0.0;
            }
            set
            {    
                try
                {
                    if (EndPoint == null || MasterVolumeControl == null)
                    {
                        Log.Log("AudioEndPointClient::Volume:get", Severity.WARNING, "No Master Volume supported by " + (EndPoint != null ? EndPoint.FriendlyName : ""));
                    }
       
                    // The property notification and OnVolumeChanged follow only a successful
                    // write, so a failed or control-less write is logged and announces nothing.
                    // Both fire even when the value equals the current volume.
                    MasterVolumeControl.Volume = value;
                    FirePropertyChanged("Volume");
                    if (OnVolumeChanged != null)
                    {
                        OnVolumeChanged(value, "Volume");
                    }
                }
                catch (Exception ex)
                {
                    var msg = "Error while retrieving Volume value";
                    Log.Log("AudioEndPointClient::Volume:get", Severity.FATALERROR, msg, ex);
                }
            }
        }

        public virtual bool Mute
        {
            get
            {
                try
                {
                    if (EndPoint == null || MasterVolumeControl == null)
                    {
                        Log.Log("AudioEndPointClient::Mute:get", Severity.WARNING, "No Master Volume supported by " + (EndPoint != null ? EndPoint.FriendlyName : ""));
                    }
             
                    // Read from the device on every call, with nothing cached. With no control the
                    // read throws and the getter returns false.
                    var retVal = MasterVolumeControl.Mute;
                    return retVal;
                }
                catch (Exception ex)
                {
                    var msg = "Error while retrieving Volume value";
                    Log.Log("AudioEndPointClient::Mute:get", Severity.FATALERROR, msg, ex);
                }
                return false;
            }
            set
            {
                try
                {
                    if (EndPoint == null || MasterVolumeControl == null)
                    {
                        Log.Log("AudioEndPointClient::Mute:get", Severity.WARNING, "No Master Volume supported by " + (EndPoint != null ? EndPoint.FriendlyName : ""));
                    }
                    
                    // As with Volume, "Mute" is announced only after a successful write to the
                    // device. OnMuted is raised only for a real change, so a listener that writes
                    // the state back does not loop.
                    bool isChanged = (MasterVolumeControl.Mute != value);
                    MasterVolumeControl.Mute = value;
                    FirePropertyChanged("Mute");
                    if (isChanged && OnMuted != null)
                    {
                        OnMuted(value ? 1 : 0, "Mute");
                    }
                }
                catch (Exception ex)
                {
                    var msg = "Error while retrieving Volume value";
                    Log.Log("AudioEndPointClient::Mute:get", Severity.FATALERROR, msg, ex);
                }
            }
        }

        /// <summary>
        /// The endpoint's signal peak as a percentage (0..100), the range of the peak meters; 0 when
        /// the device gives none.
        /// </summary>
        public virtual double PeakValue
        {
            get
            {
                try
                {
                    // Scales the device reading by 100; for example 0.25 becomes 25.0. A null
                    // EndPoint or a failing read is logged and gives 0.0.
                    return EndPoint.PeakValue * 100.0;
                }
                catch (Exception ex)
                {
                    Log.Log("AudioEndPointClient::PeakValue:get", Severity.FATALERROR, "Error while retrieving the peak value", ex);
                }
                return 0.0;
            }
        }

        public virtual ObservableCollection<double> VolumeTicks
        {
            get
            {
                // Always null in this class, so callers must handle null unless a subclass
                // overrides this property.
                return null;
            }
        }

        public virtual bool IsMuteSupported
        {
            get
            {
                return _isMuteSupported;
            }

            set
            {
                _isMuteSupported = value;
            }
        }

        public virtual CxHDAudioCaptureDevice CaptureDevice
        {
            get
            {
                // Null when no device is set or when the device is a render device. RenderDevice
                // below is the mirror case.
                return EndPoint as CxHDAudioCaptureDevice;
            }
        }
        public virtual CxHDAudioRenderDevice RenderDevice
        {
            get
            {
                return EndPoint as CxHDAudioRenderDevice;
            }
        }
        public bool IsCaptureEndPoint
        {
            get
            {
                // Goes through the virtual CaptureDevice, so an override of it changes this
                // answer. IsCaptureDevice tests EndPoint directly and does not.
                return (CaptureDevice != null);
            }
        }

        public bool IsRenderEndPoint
        {
            get
            {
                return (RenderDevice != null);
            }
        }


        public bool IsMixerEndPoint
        {
            // Always false in this class and not virtual, so subclasses cannot override it.
            get { return false; }
        }

        /// <summary>
        /// The short name of the device, such as "Speakers", where DisplayName holds the long one;
        /// empty when no device is assigned.
        /// </summary>
        public virtual string EndPointName
        {
            get
            {
                return (_audioEndpoint != null) ? _audioEndpoint.ShortName : String.Empty;
            }
        }

        /// <summary>
        /// True for a USB device, playback or recording.
        /// </summary>
        public bool IsUsbEndPoint
        {
            get
            {
                // Each type getter returns Unknown for the other kind of device, so only the
                // matching side can be USB. For example, a USB playback device passes the second
                // test.
                return (CaptureDeviceType == CxCaptureDeviceType.CxCaptureDeviceType_USB)
                    || (RenderDeviceType == CxRenderDeviceType.CxRenderDeviceType_USB);
            }
        }

        /// <summary>
        /// True for a recording device of this codec whose input goes through the speech
        /// processing (SSP): a built-in, array or generic microphone. USB, Bluetooth, line,
        /// S/PDIF and mixing inputs, and devices of another audio stack, are not SSP endpoints.
        /// </summary>
        public bool IsSspEndPoint
        {
            get
            {
                CxHDAudioCaptureDevice captureDevice = CaptureDevice;
                if (captureDevice == null || captureDevice.IsIntel)
                {
                    return false;
                }
                // Only these three capture types give true; every other capture type falls to
                // default.
                switch (captureDevice.CaptureDeviceType)
                {
                    case CxCaptureDeviceType.CxCaptureDeviceType_Microphone:
                    case CxCaptureDeviceType.CxCaptureDeviceType_CommonMixArrayMicrophone:
                    case CxCaptureDeviceType.CxCaptureDeviceType_GenericMicrophone:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// True for a USB microphone of the Nebula device, whose speech processing is switched
        /// through its HID interface.
        /// </summary>
        public bool IsNebulaSSPEndPoint
        {
            // && stops at the first false test, so HidLibrary.IsNebulaDevice is read only for USB
            // capture endpoints.
            get { return IsCaptureEndPoint && IsUsbEndPoint && HidLibrary.IsNebulaDevice; }
        }

        /// <summary>
        /// True for a headphone playback device.
        /// </summary>
        public bool IsHeadphone
        {
            // A capture endpoint gets Unknown from RenderDeviceType, so it is never reported as a
            // headphone.
            get { return RenderDeviceType == CxRenderDeviceType.CxRenderDeviceType_Headphone; }
        }

        /// <summary>
        /// The name the pages show instead of the device's own where the configuration asks for
        /// fixed endpoint names; set by the mixer page.
        /// </summary>
        public string DisplayNameAlternate { get; set; }

        /// <summary>
        /// Keeps the volume the user chose under the mixer key, one value per device ID, so the
        /// device can be brought back to that level rather than to a jump that clicks. The value
        /// is written as text, so no fraction is lost. Errors are logged and swallowed.
        /// </summary>
        public void UpdateVolumeRegistry(double volume)
        {
            try
            {
                // Without an ID there is no value name to write under, so the method logs and
                // writes nothing.
                if (String.IsNullOrEmpty(UniqueIdentifier))
                {
                    Log.Log("AudioEndPointClient::UpdateVolumeRegistry()", Severity.WARNING, "No device ID for " + DisplayName);
                    return;
                }
                // "R" with the invariant culture writes text that parses back to the same double
                // with a dot separator; for example 0.75 is stored as "0.75" even where the locale
                // uses a comma. Each call overwrites the earlier value for this ID.
                RegistryUtils.WriteString(RegistryHive.LocalMachine, GlobalDefinitions.AppMixerKey, UniqueIdentifier,
                    volume.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            }
            catch (Exception ex)
            {
                Log.Log("AudioEndPointClient::UpdateVolumeRegistry()", Severity.FATALERROR, ex);
            }
        }


        /// <summary>
        /// Maps the capture type to a fixed English label without reading the device's own name.
        /// Both Bluetooth roles share one label, and any type not listed gives "Unknown". A null
        /// argument throws.
        /// </summary>
        public string GetCaptureDeviceName(CxHDAudioCaptureDevice audioCapture)
        {
            string retVal = "Unknown";
            switch (audioCapture.CaptureDeviceType)
            {
                case CxCaptureDeviceType.CxCaptureDeviceType_BluetoothSCORole:
                case CxCaptureDeviceType.CxCaptureDeviceType_BluetoothA2DPRole:
                    retVal = "Bluetooth Microphone";
                    break;
                case CxCaptureDeviceType.CxCaptureDeviceType_CommonMixArrayMicrophone:
                    retVal = "Microphone Array";
                    break;
                case CxCaptureDeviceType.CxCaptureDeviceType_AudioInput:
                    retVal = "Audio Input";
                    break;
                case CxCaptureDeviceType.CxCaptureDeviceType_SPDIF:
                    retVal = "SPDIF";
                    break;
                case CxCaptureDeviceType.CxCaptureDeviceType_LineIn:
                    retVal = "Microhone";
                    break;
                case CxCaptureDeviceType.CxCaptureDeviceType_StereoMix:
                    retVal = "Stereo Mix";
                    break;
                case CxCaptureDeviceType.CxCaptureDeviceType_UltraSoundMic:
                    retVal = "Docking Microphone";
                    break;
                case CxCaptureDeviceType.CxCaptureDeviceType_GenericMicrophone:
                    retVal = "Generic Microphone";
                    break;
                case CxCaptureDeviceType.CxCaptureDeviceType_Microphone:
                    retVal = "Microphone";
                    break;
                case CxCaptureDeviceType.CxCaptureDeviceType_Unknown:
                default:
                    retVal = "Unknown";
                    break;
            }
            return retVal;
        }
        /// <summary>
        /// Uses the same scheme for playback types. Types not listed give "Unknown", and a null
        /// argument throws.
        /// </summary>
        public string GetRenderDeviceName(CxHDAudioRenderDevice audioRender)
        {
            string retVal = "Unknown";
            switch (audioRender.RenderDeviceType)
            {
                case CxRenderDeviceType.CxRenderDeviceType_All:
                    retVal = "Speakers";
                    break;
                case CxRenderDeviceType.CxRenderDeviceType_Desktop:
                    retVal = "External Speakers";
                    break;
                case CxRenderDeviceType.CxRenderDeviceType_LineOut:
                    retVal = "Bluetooth Speakers";
                    break;
                case CxRenderDeviceType.CxRenderDeviceType_BluetoothA2DPRole:
                    retVal = "Bluetooth Headset Speakers";
                    break;
                case CxRenderDeviceType.CxRenderDeviceType_SPDIF:
                    retVal = "SPDIF";
                    break;
                case CxRenderDeviceType.CxRenderDeviceType_HDMI:
                    retVal = "HDMI";
                    break;
                case CxRenderDeviceType.CxRenderDeviceType_USB:
                    retVal = "USB Speakers";
                    break;
                case CxRenderDeviceType.CxRenderDeviceType_Headphone:
                    retVal = "Headphones";
                    break;
                case CxRenderDeviceType.CxRenderDeviceType_Unknown:
                default:
                    retVal = "Unknown";
                    break;
            }
            return retVal;
        }
        /// <summary>
        /// Capture is tested before render. A null argument, or an endpoint of neither kind, gives
        /// "Unknown" without throwing, unlike the two helpers above.
        /// </summary>
        public virtual string GetFriendlyName(CxHDAudioEndPoint audioEndPointItem)
        {
            var audioCapture = audioEndPointItem as CxHDAudioCaptureDevice;
            if (audioCapture != null) return GetCaptureDeviceName(audioCapture);
            var audioRender = audioEndPointItem as CxHDAudioRenderDevice;
            if (audioRender != null) return GetRenderDeviceName(audioRender);
            return "Unknown";
        }

        /* -----------------------------------------
         * AudioEndPoint: Status
         * -----------------------------------------*/

        public virtual bool IsEndPointEnabled
        {
            get
            {
                // Read live from the device, and throws when no device is set.
                // OnEndpointStateChange announces this property on enable and disable.
                return _audioEndpoint.IsEnabled;
            }
        }

        public virtual bool IsPluggedIN
        {
            get
            {
                // The inverse of the device's IsUnplugged flag, read on every call.
                if (_audioEndpoint.IsUnplugged)
                    return false;
                return true;
            }
        }

        public virtual int NumChannels
        {
            get
            {
                // Counts the device's channel collection on every call.
                return _audioEndpoint.Channels.Count;
            }
        }

        /* -----------------------------  
         * AudioEndPoint: Event Handling
         * -----------------------------*/

        public virtual void OnEndpointStateChange(NewEndPointChange newState)
        {
            // Each device notification maps to at most one event. OnUnplug raises
            // OnPropertyChanged, OnRemove raises OnDeviceUnplugged and Delete raises
            // OnDeviceRemoved. OnPlug and any value not listed raise nothing; OnDevicePlugged is
            // raised only by RefreshPluginStatus.
            switch (newState)
            {
                case NewEndPointChange.NewEndPointChange_OnEnable:
                    // Announced before the event, so bound views re-read the enabled state before
                    // the event handlers run.
                    FirePropertyChanged("IsEndPointEnabled");
                    if (OnEnabledChanged != null)
                        OnEnabledChanged(this);
                    break;

                case NewEndPointChange.NewEndPointChange_OnDisable:
                    FirePropertyChanged("IsEndPointEnabled");
                    if (OnDisabledChanged != null)
                        OnDisabledChanged(this);
                    break;

                case NewEndPointChange.NewEndPointChange_OnDefaultDeviceFormatChange:
                    if (OnDeviceFormatChanged != null)
                        OnDeviceFormatChanged(this);
                    break;

                case NewEndPointChange.NewEndPointChange_OnUnplug:
                    if (OnPropertyChanged != null)
                        OnPropertyChanged(this);
                    break;

                case NewEndPointChange.NewEndPointChange_Create:
                    if (OnStateChanged != null)
                        OnStateChanged(this);
                    break;

                case NewEndPointChange.NewEndPointChange_Delete:
                    if (OnDeviceRemoved != null)
                        OnDeviceRemoved(this);
                    break;

                case NewEndPointChange.NewEndPointChange_OnRemove:
                    if (OnDeviceUnplugged != null)
                        OnDeviceUnplugged(this);
                    break;

                case NewEndPointChange.NewEndPointChange_OnPlug:
                    break;

            }
        }

        /* -----------------------------  
         * AudioEndPoint: Device Pluggability
         * -----------------------------*/

        public virtual string UniqueIdentifier
        {
            // The constructors that take a device copy this from it, and UpdateVolumeRegistry uses
            // it as the registry value name.
            get;
            set;
        }

        /// <summary>
        /// Announces DisplayName, then raises exactly one of OnDevicePlugged or OnDeviceUnplugged
        /// from the live plug state. There is no try block, so with no device set the IsPluggedIN
        /// read throws to the caller.
        /// </summary>
        public void RefreshPluginStatus()
        {
            FirePropertyChanged("DisplayName");
            if (IsPluggedIN)
            {
                if (OnDevicePlugged != null) OnDevicePlugged(this);
            }
            else
            {
                if (OnDeviceUnplugged != null) OnDeviceUnplugged(this);
            }
        }

        /// <summary>
        /// Gives Unknown both for render devices and when no device is set, so Unknown alone does
        /// not tell these cases apart.
        /// </summary>
        public CxCaptureDeviceType CaptureDeviceType
        {
            get
            {
                var captureDevice = EndPoint as CxHDAudioCaptureDevice;
                if (captureDevice != null)
                {
                    return captureDevice.CaptureDeviceType;
                }
                else
                {
                    return CxCaptureDeviceType.CxCaptureDeviceType_Unknown;
                }
            }
        }
        public CxRenderDeviceType RenderDeviceType
        {
            get
            {
                var renderDevice = EndPoint as CxHDAudioRenderDevice;
                if (renderDevice != null)
                {
                    return renderDevice.RenderDeviceType;
                }
                else
                {
                    return CxRenderDeviceType.CxRenderDeviceType_Unknown;
                }
            }
        }

        public bool IsCaptureDevice
        {
            get
            {
                // Tests EndPoint directly, so it matches IsCaptureEndPoint unless CaptureDevice is
                // overridden.
                return (EndPoint as CxHDAudioCaptureDevice != null) ? true : false;
            }
        }

        public bool IsRenderDevice
        {
            get
            {
                return (EndPoint as CxHDAudioRenderDevice != null) ? true : false;
            }
        }

        #endregion
    }
}
