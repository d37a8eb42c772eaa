/*
 * Declares the locale delegates and the application controller contract. It covers window style,
 * names and tooltip, tray and demo flags, corner radii and default size. Three setup calls each
 * take the audio factory and the client manager: Initialize, LoadSettings and LoadConfiguration.
 * The contract also holds a forced technology switch, language selection with its two events, and
 * device change notification. Both language delegates receive a locale string and return bool.
 */
using CxHDAudioAPILib;

namespace SmartAudio.Core.Interfaces
{
    using SmartAudio.Core.Client;

    #region Delegates
    public delegate bool SelectLanguageHandler( string locale );
    public delegate bool LanguagechangedHandler( string locale );
    #endregion

    public interface IApplicationController
    {
        AudioFeatureEnumerator FeatureEnumerator { get; set; }
		SmartAudioWindowStyle ApplicationWindowStyle { get; }
        string Handler { get; set; }
        string ApplicationName { get; set; }
        string ApplicationTooltip { get; set; }
        bool IsSystemTrayOptionAvailable { get; }
        bool EnforceDemoMode { get; }
        bool AreTargetCallarioDevicesPresent { get; }
        int CornerRadiusX { get; set; }
        int CornerRadiusY { get; set; }
        double DefaultWindowWidth { get; }
        double DefaultWindowHeight { get; }
        bool Initialize(CxHDAudioFactory hdAudioFactory, IClientManager clientManager);
        bool LoadSettings(CxHDAudioFactory hdAudioFactory, IClientManager clientManager);
        bool LoadConfiguration(CxHDAudioFactory hdAudioFactory, IClientManager clientManager);
        bool ForceSwitchTechnology(object reserved);
        event SelectLanguageHandler OnSelectLanguage;
        event LanguagechangedHandler OnLanguageChanged;
        bool SelectLanguage(string language);
        event DeviceChangeHandler OnDeviceChanged;
        /// <summary>
        /// Lets code outside the controller raise OnDeviceChanged. Its arguments match
        /// DeviceChangeHandler, declared with the endpoint delegates.
        /// </summary>
        void Fire_OnDeviceChanged( string pwstrDeviceId, NewEndPointChange newState );
    }
}
