/*
 * Carries a device ID together with its new endpoint state as a single object.
 */
using CxHDAudioAPILib;
using System;

namespace SmartAudio.Core.Client
{
    public class RefreshThreadParams
    {
        public String DeviceID;
        public NewEndPointChange NewState;
    }
}
