/*
 * Declares the callbacks that the client layer uses for restoring defaults, switching sessions,
 * jack popups, features and the player. It also declares a struct that bundles one jack status
 * change and a horizontal/vertical orientation enum. Several of these delegates return bool, so
 * the raiser gets an answer back. A multicast delegate invoked directly returns only its last
 * subscriber's result.
 */
using System;
using CxHDAudioAPILib;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core.Client
{
    #region Delegates
    public delegate bool RestoreToDefaults(SmartAudioSettings settings);
    /// <summary>
    /// Inside SmartAudio.Core.Client, an unqualified Action resolves to this parameterless delegate
    /// rather than System.Action, because members of the enclosing namespace take precedence over
    /// using directives.
    /// </summary>
    public delegate void Action();
    public delegate void ActivateJackSetupPageHandler();
    /// <summary>
    /// Names the port by its int number, while the jack popup delegates below pass an
    /// IAudioJackInformation.
    /// </summary>
    public delegate void PortStatusChangedHandler(int port, CxJackPluginStatus newStatus);
    public delegate void PowerManagementStateChangedHandler(CxHDAudioAPILib.CxPowerManagementState newPowerState);
    public delegate bool UserSessionSwitchToUs(SmartAudioSettings settings);
    /// <summary>
    /// These five jack popup delegates take the same jack and status arguments as
    /// JackStatusChangedHandler. Delegate types still cannot be converted to one another, so a
    /// method must be wrapped separately for each.
    /// </summary>
    public delegate void DismissPopupHandler(IAudioJackInformation audioJackInfo, CxHDAudioAPILib.CxJackPluginStatus newStatus);
    public delegate void SetDefaultJackHandler(IAudioJackInformation audioJackInfo, CxHDAudioAPILib.CxJackPluginStatus newStatus);
    public delegate void ShowJackPopupHandler(IAudioJackInformation audioJackInfo, CxHDAudioAPILib.CxJackPluginStatus newStatus);
    public delegate void ShowNextJackHandler(IAudioJackInformation audioJackInfo, CxHDAudioAPILib.CxJackPluginStatus newStatus);
    public delegate bool IsJackPopupActiveHandler(IAudioJackInformation audioJackInfo, CxHDAudioAPILib.CxJackPluginStatus newStatus);
    public delegate bool IsJackPopupEditingHandler();
    public delegate void RefreshJacks();
    public delegate void RefreshJacksType(AudioJackInformationClient client);
    public delegate bool EnabledFeatureHandler(AudioClient audioClient, bool newstate);
    public delegate bool FeatureAvailabilityChangedHandler(AudioClient audioClient);
    public delegate bool RemoveFeatureHandler(AudioClient audioClient);
    public delegate bool InsertNewFeatureHandler(AudioClient parentItem, AudioClient audioClient, int index, bool replaceExisting);
    public delegate void PlayerStopped();
    #endregion

    #region JackStatus struct

    /// <summary>
    /// This is a value type that holds a reference, so copies of it share one IAudioJackInformation
    /// object.
    /// </summary>
    public struct JackStatusInfo
    {
        public int PortID;
        public CxJackPluginStatus NewStatus;
        public IAudioJackInformation AudioJackInformation;
    }

    #endregion

    #region AudioJackInformationOrientationEnumeration
    public enum AudioJackInformationOrientation
    {
        /// <summary>
        /// Zero makes Horizontal the value of an unset field or a
        /// default(AudioJackInformationOrientation).
        /// </summary>
        Horizontal = 0x00,
        Vertical = 0x01
    }
    #endregion
}
