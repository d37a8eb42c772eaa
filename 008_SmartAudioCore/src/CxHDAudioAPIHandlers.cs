/*
 * Declares delegate signatures for headphone jack status, volume, mute and endpoint device state
 * callbacks; the class itself holds no state or behavior.
 */
namespace SmartAudio.Core
{
    public class CxHDAudioAPIHandlers
    {
        public CxHDAudioAPIHandlers()
        {
        }

        public delegate void HeadPhoneStatusChangedHandler(CxHDAudioAPILib.CxJackPluginStatus newStatus);
        public delegate void VolumeChangeHandler();
        public delegate void MuteChangeHandler();
        public delegate void DeviceStateChangedHandler(string pwstrDeviceId, CxHDAudioAPILib.NewEndPointChange newState);
    }
}
