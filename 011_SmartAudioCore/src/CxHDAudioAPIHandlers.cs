/*
 * Declares delegate signatures for mute, volume, headphone-jack and device-state notifications.
 * The enclosing class holds no state and only scopes them.
 */
using CxUtilSvcLib;
using CxHDAudioAPILib;
using SmartAudio.Localization;
using System.Windows;

namespace SmartAudio.Core
{
    public class CxHDAudioAPIHandlers
    {
        public delegate void MuteChangeHandler();
        public delegate void VolumeChangeHandler();
        public delegate void HeadPhoneStatusChangedHandler(CxJackPluginStatus newStatus);
        public delegate void DeviceStateChangedHandler(string pwstrDeviceId, NewEndPointChange newState);
    }

}
