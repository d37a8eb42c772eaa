/*
 * Compares endpoint client data by device ID, plug state, device type and the four jack-kind
 * flags, and hashes by device ID alone.
 */
using System.Collections.Generic;

namespace SmartAudio.Core.Client
{
    class AudioEndPointClientDataCompare : IEqualityComparer<AudioEndPointClientData>
    {
        public bool Equals(AudioEndPointClientData x, AudioEndPointClientData y)
        {
            return ((x.DeviceID == y.DeviceID) && (x.IsPluggedIN == y.IsPluggedIN) &&
                    (x.DeviceType == y.DeviceType) && (x.IsHeadPhone == y.IsHeadPhone) &&
                    (x.IsExternalMic == y.IsExternalMic) && (x.IsLineOut == y.IsLineOut) && (x.IsPoweredSpeaker == y.IsPoweredSpeaker));
        }

        public int GetHashCode(AudioEndPointClientData x)
        {
            // A null device ID hashes to 0, and items that are equal share a device ID, so hashing
            // on that field alone stays consistent with Equals.
            if (x.DeviceID == null)
                return 0;

            return x.DeviceID.GetHashCode();
        }
    }
}
