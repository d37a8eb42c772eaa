/*
 * Declares JackStatusChangedHandler and the jack enumerator contract: a list of every jack and of
 * retaskable ones, and one status change event per jack role. Every event uses the same handler
 * type, which receives the jack and its new plug status.
 */
using System.Collections.Generic;

namespace SmartAudio.Core.Interfaces
{
    #region Delegates

    public delegate void JackStatusChangedHandler( IAudioJackInformation audioJackInfo,
                                                   CxHDAudioAPILib.CxJackPluginStatus newStatus );

    #endregion

    public interface IAudioJackEnumerator
    {
        List<IAudioJackInformation> AvailableAudioJacks { get; }
        List<IAudioJackInformation> RetaskeableJacks { get; }
        event JackStatusChangedHandler OnHeadPhoneJackStatusChanged;
        event JackStatusChangedHandler OnHeadsetJackStatusChanged;
        event JackStatusChangedHandler OnMicrophoneJackStatusChanged;
        event JackStatusChangedHandler OnLineInJackStatusChanged;
        event JackStatusChangedHandler OnLineOutJackStatusChanged;
        event JackStatusChangedHandler OnFrontSpeakersJackStatusChanged;
        event JackStatusChangedHandler OnRearSpeakersJackStatusChanged;
        event JackStatusChangedHandler OnCenterSpeakersJackStatusChanged;
    }
}
