using System;

namespace SmartAudio.Core.AudioDriverAPI
{
    /// <summary>
    /// Callback raised when the boost setting changes
    /// </summary>
    public delegate void OnBoostChangedEventHandler(uint dwSenderProcessId, ref Guid pguidEventContext);
}
