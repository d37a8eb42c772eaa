/*
 * Declares the endpoint notification delegates and the endpoint wrapper contract. Most delegates
 * pass the AudioEndPointClient concerned. Volume changes pass a double and a context string, and
 * mute passes an int and a context string. DeviceChangeHandler instead passes a device id string
 * and a NewEndPointChange value. The interface exposes the underlying CxHDAudioEndPoint and master
 * volume control, its display name, settable volume and mute, and flags and device types that
 * class the endpoint as capture, render or mixer.
 */
using System;
using CxHDAudioAPILib;

namespace SmartAudio.Core.Interfaces
{
    #region Delegates
    public delegate void VolumeChangedHandler( double newValue, string context );
    /// <summary>
    /// The mute state arrives as an int here, while the Mute property below is a bool, so handlers
    /// convert between the two.
    /// </summary>
    public delegate void MutedHandler( int bValue, string context );
    public delegate void StateChangedHandler( SmartAudio.Core.Client.AudioEndPointClient endPoint );
    public delegate void PropertyChangedHandler( SmartAudio.Core.Client.AudioEndPointClient endPoint );
    public delegate void DeviceAddedHandler( SmartAudio.Core.Client.AudioEndPointClient endPoint );
    public delegate void DeviceEnabledHandler( SmartAudio.Core.Client.AudioEndPointClient endPoint );
    public delegate void DeviceDisabledHandler( SmartAudio.Core.Client.AudioEndPointClient endPoint );
    public delegate void DeviceFormatChangedHandler( SmartAudio.Core.Client.AudioEndPointClient endPoint );
    public delegate void DeviceRemovedHandler( SmartAudio.Core.Client.AudioEndPointClient endPoint );
    public delegate void DeviceUnpluggedHandler( SmartAudio.Core.Client.AudioEndPointClient endPoint );
    public delegate void DevicePluggedHandler( SmartAudio.Core.Client.AudioEndPointClient endPoint );
    public delegate void AudioDeviceAddedHandler();
    /// <summary>
    /// This signature is shared by IApplicationController.OnDeviceChanged and
    /// IAudioEndpointsClientEnumerator.OnRefreshEndpoints.
    /// </summary>
    public delegate void DeviceChangeHandler( String pwstrDeviceId, NewEndPointChange newState );
    public delegate void MasterVolumeControlCahngedHandler(CxHDAudioAPILib.CxHDMasterVolumeControl masterVolumeControl);
    #endregion

    public interface IAudioEndPoint
    {
        event StateChangedHandler OnStateChanged;
        event PropertyChangedHandler OnPropertyChanged;
        event DeviceEnabledHandler OnEnabledChanged;
        event DeviceDisabledHandler OnDisabledChanged;
        event DeviceFormatChangedHandler OnDeviceFormatChanged;
        event DeviceRemovedHandler OnDeviceRemoved;
        event DeviceUnpluggedHandler OnDeviceUnplugged;
        event DevicePluggedHandler OnDevicePlugged;

        CxHDAudioEndPoint EndPoint { get; }

        CxHDMasterVolumeControl MasterVolumeControl { get; }
        String DisplayName { get; }
        double Volume { get; set; }
        bool Mute { get; set; }
        bool IsMuteSupported { get; }
        bool IsEndPointEnabled { get; }
        /// <summary>
        /// There are two flag pairs: IsCaptureEndPoint/IsRenderEndPoint here and
        /// IsCaptureDevice/IsRenderDevice below. They are separate members, each with its own
        /// implementation.
        /// </summary>
        bool IsCaptureEndPoint { get; }
        bool IsRenderEndPoint { get; }
        bool IsMixerEndPoint { get; }
        void RefreshPluginStatus();
        CxCaptureDeviceType CaptureDeviceType { get; }
        CxRenderDeviceType RenderDeviceType { get; }
        bool IsCaptureDevice { get; }
        bool IsRenderDevice { get; }
    }
}
