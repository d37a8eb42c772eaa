using System;
using System.Collections.Generic;
using System.Windows;
using CxHDAudioAPILib;
using SmartAudio.Core.Mediator;

namespace SmartAudio.Core.Interfaces
{
    #region Delegates
    public delegate void WindowStateChangedHandler( SmartAudioWindowState windowState );
    public delegate void ActivateMainWindowHandler();
    public delegate void RestartApplicationHandler();
    public delegate void RestoreToDefaultsHandler( SmartAudioSettings smartAudioSettings );
    public delegate void UserSessionSwitchToUsHandler( SmartAudioSettings smartAudioSettings );
    #endregion

    #region Enumerations
    /// <summary>
    /// Mixes true window states with session and power events, so a handler of WindowStateChanged
    /// has to cope with all of them.
    /// </summary>
    public enum SmartAudioWindowState
    {
        Normal = 0,
        Minimized = 1,
        Maximized = 2,
        MinimizedToTray = 3,
        MaximizedFromTray = 4,
        ResumedFromSuspendedState = 5,
        SessionLoggedOff = 6,
        SessionLoggedOn = 7,
        RunInTheBackground = 8,
        ReActivated = 9,
        /// <summary>
        /// The window was shown.
        /// </summary>
        Shown = 10,
        /// <summary>
        /// The window was hidden: in this program, to the notification area.
        /// </summary>
        Hidden = MinimizedToTray,
        /// <summary>
        /// A docked panel was collapsed, or moved to another edge: states of a docked window,
        /// which this program's window does not take.
        /// </summary>
        Collapsed = 11,
        DockChanged = 12,
        /// <summary>
        /// The window was shown: the same state as Shown, under the name the Torritix endpoints read.
        /// </summary>
        GUIAvailable = Shown,
        /// <summary>
        /// The states under the names the Creative pages read: opened is Shown, minimized is
        /// Minimized, restored is ReActivated, closed by the user is MinimizedToTray.
        /// </summary>
        WindowOpened = Shown,
        WindowMinimized = Minimized,
        WindowRestored = ReActivated,
        WindowUserClosed = MinimizedToTray,
        /// <summary>
        /// The window was closed for good.
        /// </summary>
        WindowClosed = 13,
        /// <summary>
        /// A feature was reset after its device was detected again.
        /// </summary>
        FeatureResetViaDetect = 14,
        /// <summary>
        /// The user's session is locked.
        /// </summary>
        SessionLocked = 15
    }
    #endregion

    /// <summary>
    /// The central service hub that holds settings, configuration, the factories, the global
    /// objects and the window state.
    /// </summary>
    public interface IClientManager
    {
        event ActivateMainWindowHandler OnActivateMainWindow;
        event RestartApplicationHandler OnRestartApplication;
        event WindowStateChangedHandler OnWindowStateChanged;
        /// <summary>
        /// Because of the way XML and data binding work, I had to create a handler to map a certain control module
        /// type to a 'handler' ( declared in the XML ( extension attributes ) ) which will create the appropriate AudioClient
        /// derived object. The handler in this implementation, will add attach itself to the 
        /// </summary>
        /// <param name="forceSelection">Forces the handler selection to be the specific string.  This has to be unique in the system.  If no string is specified, then the controlModule is used to figure out which module should attach itself
        /// to the control module.  This has to be unique in the system also.  Otherwise, the control module specified will be attached anyway for any control module type that is queried.</param>
        HandlerDescriptor GetHandler(string controlModule, string forceSelection);
        /// <summary>
        /// Looks up a client module descriptor by its name.
        /// </summary>
        ClientModuleDescriptor GetClientModule(string clientModule);
        void CreateAvailableFeatureFactories();

        /// <summary>
        /// Objects shared by key across modules; they are added through RegisterGlobalObject.
        /// </summary>
        System.Collections.Generic.Dictionary<string,object> GlobalObjects
        {
            get;
        }
        CxSessionSwitchOption CurrentSession
        {
            get;
            set;
        }
        IApplicationController ApplicationController { get; set; }
        SmartAudio.Core.Mediator.AudioMediator Mediator
        {
            get;
            set;
        }
        void RestoreToDefaults();
		List<IFeatureFactory> AvailableFeatureFactories { get; }
        CxHDAudioFactory AudioFactory { get; set; }
		/// <summary>
		/// replaceExisting decides whether an object already stored under the key is overwritten.
		/// </summary>
		bool RegisterGlobalObject(String key, object dataObject, bool replaceExisting);
        CommandLine CmdLine { get; set; }
        SmartAudioWindowState WindowState { get; set; }
        /// <summary>
        /// Together with OnRestartApplication, this restarts the application.
        /// </summary>
        void ForceRestartApplication();
        void ActivateMainWindow();
        SmartAudioSettings Settings { get; set; }
        SmartAudioConfiguration Configuration { get; set; }
        Window MainWindow { get; set; }
        IAudioJackEnumerator AudioJackEnumerator { get; set; }
        TypeDescriptor DebugTraceDescriptor { get; }
    }
}
