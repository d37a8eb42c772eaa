using System;

namespace SmartAudio.Core.Audio.AudioDriverAPI
{
    /// <summary>
    /// The OnBoostChanged event handler delegate.
    /// </summary>
    /// <param name="dwSenderProcessId">[in] - The process ID of the application that changed the boost setting.</param>
    /// <param name="pguidEventContext">[in] - The event context value.</param>
    public delegate void OnBoostChangedEventHandler (
        UInt32 dwSenderProcessId,
        ref Guid pguidEventContext);
}
