using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using SmartAudio.Core.Client;
using CxHDAudioAPILib;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Localization;
using System.Resources;
using SmartAudio.Core.WinSDKHelpers;
using System.ServiceProcess;
namespace SmartAudio.Core.Interfaces
{
    /// <summary>
    /// Represents the current state of the Audio Applet window
    /// </summary>
    public enum SmartAudioWindowState
    {
        /// <summary>
        /// The window is in the normal state
        /// </summary>
        Normal = 0,

        /// <summary>
        /// The window is minimized to the task-bar
        /// </summary>
        Minimized,

        /// <summary>
        /// The window is maximized on the desktop.
        /// </summary>
        Maximized,

        /// <summary>
        /// The window is minimized to the system-tray
        /// </summary>
        MinimizedToTray,

        /// <summary>
        /// The window is maximized from the system tray
        /// </summary>
        MaximizedFromTray,

        /// <summary>
        /// The window is resumed from a suspenddd state
        /// </summary>
        ResumedFromSuspendedState,

        /// <summary>
        /// The user session was logged off
        /// </summary>
        SessionLoggedOff,
        /// <summary>
        /// The user  session was logged in
        /// </summary>
        SessionLoggedOn,

        /// <summary>
        /// The window is in background mode.
        /// </summary>
        RunInTheBackground,

        /// <summary>
        /// The window is re-activated, this generally occurs when you launch a new shortcut while the applet is open
        /// </summary>
        ReActivated
    }


    // delegates and event handlers
    public delegate void TitleBarDragHandler(object window);
    /// <summary>
    /// Receives the window as a plain object so any window type can raise it, and each subscriber
    /// must cast it to the type it expects.
    /// </summary>
    public delegate void CloseHandler(object window);
    public delegate void MinimizeHandler(object window);
    /// <summary>
    /// Hands over the settings object at the moment the user session switches back, so handlers
    /// apply those values instead of whatever they cached before the switch.
    /// </summary>
    public delegate void UserSessionSwitchToUsHandler(SmartAudioSettings smartAudioSettings);
    /// <summary>
    /// Hands over the settings that a restore-to-defaults pass should use. Handlers that keep their
    /// own copy must re-read from this argument.
    /// </summary>
    public delegate void RestoreToDefaultsHandler(SmartAudioSettings smartAudioSettings);
    /// <summary>
    /// Takes no arguments; IClientManager.OnRestartApplication uses this signature, and
    /// ForceRestartApplication is the call that requests it.
    /// </summary>
    public delegate void RestartApplicationHandler();
    /// <summary>
    /// Takes no arguments, so a subscriber learns only that a device arrived and must re-enumerate
    /// to find out which one.
    /// </summary>
    public delegate void AudioDeviceAddedHandler();
    /// <summary>
    /// Used by IAudioEndpointsClientEnumerator.OnRefreshEndpoints. The device id string and the new
    /// state arrive together, so one handler can cover additions, removals and state changes.
    /// </summary>
    public delegate void RefreshEndPointsHandler(string pwstrDeviceId, NewEndPointChange newState);
    /// <summary>
    /// Every endpoint notification from here down passes the affected AudioEndPointClient. This
    /// keeps the IAudioEndPoint event signatures uniform, but each kind of change still needs its
    /// own delegate type.
    /// </summary>
    public delegate void PropertyChangedHandler(AudioEndPointClient endPoint);
    public delegate void DeviceEnabledHandler(AudioEndPointClient endPoint);
    public delegate void DeviceDisabledHandler(AudioEndPointClient endPoint);
    public delegate void DeviceFormatChangedHandler(AudioEndPointClient endPoint);
    public delegate void DeviceAddedHandler(AudioEndPointClient endPoint);
    public delegate void DeviceRemovedHandler(AudioEndPointClient endPoint);
    public delegate void DeviceUnpluggedHandler(AudioEndPointClient endPoint);
    public delegate void DevicePluggedHandler(AudioEndPointClient endPoint);
    public delegate void StateChangedHandler(AudioEndPointClient endPoint);
    /// <summary>
    /// The new plug status is passed next to the jack object, so a handler can act on the change
    /// without reading the jack state again. IAudioJackEnumerator uses this one signature for every
    /// jack event.
    /// </summary>
    public delegate void JackStatusChangedHandler (IAudioJackInformation audioJackInfo, CxJackPluginStatus newStatus);
    /// <summary>
    /// The bool result means true to continue and false to bail out, as the Fire_ methods of
    /// IFeatureFactory document it. With several subscribers on a multicast delegate, a plain
    /// invoke returns only the last subscriber's result.
    /// </summary>
    public delegate bool AddingNewCategoryHandler(AudioClientCategory category, IClientManager clientManager);
    /// <summary>
    /// Same true/false contract as adding a category. The parentItem argument carries the item that
    /// the new feature is being attached under.
    /// </summary>
    public delegate bool AddingNewFeatureHandler(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager);
    /// <summary>
    /// Raised around the last feature item of a batch. Its return value follows the same
    /// continue-or-bail-out rule as the other adding handlers.
    /// </summary>
    public delegate bool AddingLastFeatureItemHandler(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager);
    /// <summary>
    /// Raised before a removal takes place, so returning false lets a subscriber ask the caller to
    /// stop.
    /// </summary>
    public delegate bool RemovingNewFeatureHandler(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager);
    /// <summary>
    /// Raised after a removal, yet it still returns bool under the same contract as the other
    /// feature handlers.
    /// </summary>
    public delegate bool RemovedNewFeatureHandler(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager);
    /// <summary>
    /// Unlike the framework PropertyChangingEventHandler, this version returns bool, so a
    /// subscriber can report back on a pending change. With several subscribers, a plain invoke
    /// keeps only the last result.
    /// </summary>
    public delegate bool PropertyChangingEventHandlerEx(object sender, PropertyChangingEventArgs e);
    /// <summary>
    /// Raised through IClientManager.OnWindowStateChanged with the new SmartAudioWindowState value.
    /// </summary>
    public delegate void WindowStateChangedHandler(SmartAudioWindowState windowState);
    /// <summary>
    /// The answer decides whether the type popup may show for the given client and jack status. The
    /// multicast rule applies here too: only the last subscriber's result survives a plain invoke.
    /// </summary>
    public delegate bool IsTypePopupActiveHandler(AudioClient typeInfo,CxJackPluginStatus newStatus);
    /// <summary>
    /// The popup show, next and dismiss handlers all take the client and the jack status that
    /// triggered them, so a handler needs no other context.
    /// </summary>
    public delegate void ShowNextTypeHandler(AudioClient typeInfo, CxJackPluginStatus newStatus);
    public delegate void ShowTypePopupHandler(AudioClient typeInfo, CxJackPluginStatus newStatus);
    public delegate void DismissTypePopupHandler(AudioClient typeInfo, CxJackPluginStatus newStatus);   
    /// <summary>
    /// Takes no arguments, so the answer must come from state the subscriber already holds.
    /// </summary>
    public delegate bool IsTypePopupEditingHandler();
    /// <summary>
    /// Defines interface that must be implemented by any types eager to be called back whenever the title-bar is dragged. 
    /// </summary>
    public interface IApplicationTitleBar
    {
        /// <summary>
        /// An event triggered whenever the window is dragged
        /// </summary>
        event TitleBarDragHandler OnDragWindow;
        /// <summary>
        /// An event triggered whenever the window is closed
        /// </summary>
        event CloseHandler OnCloseWindow;
        /// <summary>
        /// An event triggered whenever the window is minimized
        /// </summary>
        event MinimizeHandler OnMinimizeWindow;
    }

    /// <summary>
    /// Represents the global audio profile
    /// </summary>    
    public enum GlobalAudioProfile
    {
        /// <summary>
        /// The Music profile
        /// </summary>
        Music =0,
        /// <summary>
        /// The Movie profile
        /// </summary>
        Movie,
        /// <summary>
        /// The Game profile
        /// </summary>
        Game,
        /// <summary>
        /// The ThreeD profile
        /// </summary>
        ThreeD,
        /// <summary>
        /// The Custom profile
        /// </summary>
        Custom,
        /// <summary>
        /// The Unknown profile
        /// </summary>
        Unknown
    }    
    /// <summary>
    /// Defines the interface that provides a mechanism to allow types to get notified when a specific control on a window should be activated
    /// </summary>
    public interface IActivateControl
    {
        /// <summary>
        /// Activates a control that has its IsActivated property
        /// </summary>
        /// <param name="control"></param>
        void ActivateHandler (object control);
        /// <summary>
        /// Activtaes a control
        /// </summary>
        void ActivateHandler();         
    }
    /// <summary>
    /// Represents the interface to implement when it is necessary to initialize the SmartAudio components
    /// </summary>
    /// <example>
    /// IApplicationcontroller myAppController = new MyApplicationController();
    /// if(myappController.Initialize(myHumanDeviceFactory,myClientManager))
    /// {
    ///     // Application initialized
    /// }
    /// </example>
    public interface IApplicationController
    {
        /// <summary>
        /// Called by SmartAudio to initialize a SmartAudio component
        /// </summary>
        /// <param name="hdAudioFactory">The Human-Device audio factory</param>
        /// <param name="clientManager">The IClientManager object</param>
        /// <returns>Returns true on success, false otherwise</returns>
        bool Initialize(CxHDAudioFactory hdAudioFactory, IClientManager clientManager);

        /// <summary>
        /// A property to get or set a reference to the AudioFeatureEnumerator object
        /// </summary>        
        AudioFeatureEnumerator FeatureEnumerator { get; set; }

        /// <summary>
        /// Gets the Application window style which determines how an applet would paint itself on the screen
        /// </summary>
        SmartAudioWindowStyle ApplicationWindowStyle { get;  }

        /// <summary>
        /// Gets or sets the application handler
        /// </summary>
        string Handler { get; set; }

        /// <summary>
        /// Gets or sets the application name
        /// </summary>
        string ApplicationName { get; set; }

        /// <summary>
        /// Called by SmartAudio to load the user settings
        /// </summary>
        /// <param name="hdAudioFactory">The HumanDevice audio factory</param>
        /// <param name="clientManager">The IClientManager object</param>
        /// <returns>returns true on success, false otherwise</returns>
        bool LoadSettings(CxHDAudioFactory hdAudioFactory, IClientManager clientManager);

        /// <summary>
        /// Called by SmartAudio to load a user configuration
        /// </summary>
        /// <param name="hdAudioFactory">The HumanDevice audio factory</param>
        /// <param name="clientManager">The IClientManager object</param>
        /// <returns>returns true on success, false otherwise</returns>
        bool LoadConfiguration(CxHDAudioFactory hdAudioFactory, IClientManager clientManager);
        /// <summary>
        /// Switches between the full version and the lite version
        /// </summary>
        /// <param name="reserved">This arg is reserved</param>
        /// <returns>true on success, false otherwise</returns>
        bool ForceSwitchTechnology(object reserved);

    }

    /// <summary>
    /// An interface that must be provider by types that represents SmartAudio feature item
    /// </summary>
    public interface IAudioClient
    {
        /// <summary>
        /// Gets or sets the category that this feature item belong to
        /// </summary>
        AudioClientCategory Category { get; set; }
        /// <summary>
        /// Gets the list of child item for this feature item
        /// </summary>
        List<IAudioClient> ChildItems { get;   }
        /// <summary>
        /// Gets or sets a reference to the CxHDAudioFactory object
        /// </summary>
        CxHDAudioFactory HDAudioFactory { get; set; }
        /// <summary>
        /// Gets or sets a reference to the provider previously associated with this feature item
        /// </summary>
        object Provider { get; set; }
        /// <summary>
        /// Gets or sets the BrandingInformation object for the feature item
        /// </summary>
        BrandingInformation Branding { get; set; }
        /// <summary>
        /// gets a flag indicating whether this feature item is installed or not
        /// </summary>
        bool IsFeatureInstalled { get; }
        /// <summary>
        /// Gets a flag indicating whether this feature item is enabled or not
        /// </summary>
        bool IsFeatureEnabled { get; }

        /// <summary>
        /// Gets a flag indicating whether this feature item is available or not
        /// </summary>
        bool IsFeatureAvailable { get; }
        /// <summary>
        /// Gets or sets a flag indicating whether this feature item is a root item or not
        /// </summary>       
        Boolean IsRootItem { get; set; }
        /// <summary>
        /// Gets or sets the header text for this feature item
        /// </summary>        
        string HeaderText { get; set; }
        /// <summary>
        /// Gets or sets the handler for this feature item
        /// </summary>
        string Handler { get; set; }
        /// <summary>
        /// gets or sets the child item's type
        /// </summary>
        string CollectionItemType { get; set; }
        /// <summary>
        /// Gets the feature item's unique/hash identifier.
        /// </summary>
        string UniqueID { get; }

        /// <summary>
        /// Gets a new instance of the feature item
        /// </summary>
        /// <param name="args">An array of argument to initialize the new instance of the feature item</param>
        /// <returns>Returns the new instance of the feature item</returns>
        object CreateItem(params object[] args);
        /// <summary>
        /// Initializes the Feature item
        /// </summary>
        /// <returns>Returns true on success</returns>
        bool Initialize();
        /// <summary>
        /// Adds a child feature item for this feature item
        /// </summary>
        /// <param name="item"></param>
        /// <param name="bLastItem"></param>
        /// <param name="clientManager"></param>
        /// <param name="category"></param>
        /// <param name="updateExisting"></param>
        /// <returns></returns>
        bool SimpleAddChildItem (AudioClient item, bool bLastItem, IClientManager clientManager, AudioClientCategory category,  bool updateExisting);

        /// <summary>
        /// This event fires when the application language is changed
        /// </summary>
        event LanguageChangedHandler OnLanguageChangedHandler;

        /// <summary>
        /// Subscribes to receive property change notifications
        /// </summary>
        /// <param name="propertyChanged">A reference to a PropertyChangedEventHandler that receives the notification</param>
        void SubscribeToPropertyChanges (PropertyChangedEventHandler propertyChanged);

        /// <summary>
        /// Unsubscribe from receiving property change notification
        /// </summary>
        /// <param name="propertyChanged">A reference to the PropertyChangedEventHandler used while subscribing for the notification</param>
        void UnsubscribeFromPropertyChanges(PropertyChangedEventHandler propertyChanged);

        
    }

    /// <summary>
    /// An interface that must be implemented by any types that acts as a collection item container
    /// </summary>
    public interface ICollectionItemOverride
    {
        /// <summary>
        /// Gets or sets the collection item type
        /// </summary>
        string CollectionItemType { get; set; }
        /// <summary>
        /// Returns a new collection item object to be used as a collection item
        /// </summary>
        /// <param name="args">An array of arugment to be used in the creation of the item</param>
        /// <returns>Rereturns a new instance of the item</returns>
        object CreateItem(params object[] args);
    }

    /// <summary>
    /// An interface that must be implemented by any types that enumerates the available audio endpoints
    /// </summary>
    public interface IAudioEndpointsClientEnumerator
    {
        /// <summary>
        /// Gets or retrieves a list of available audio end points
        /// </summary>
        List<AudioEndPointClient> AvailableEndPoints { get;   }
        /// <summary>
        /// Gets or  retrieves a list of available render end points
        /// </summary>
        List<IAudioEndPoint> AvailableRenderEndPoints { get;   }
        /// <summary>
        /// Gets or retrieves a list of available capture endpoints
        /// </summary>
        List<IAudioEndPoint> AvailableCaptureEndPoints { get;   }
        /// <summary>
        /// Gets or retrieves a list of available mixer endpoints
        /// </summary>
        List<IAudioEndPoint> AvailableMixerEndPoints { get;  }
        /// <summary>
        /// Gets or retrieves a reference to the CxHDAudioEndPointEnumerator object
        /// </summary>
       CxHDAudioEndPointEnumerator AudioEndpointEnumerator { get;  }
       /// <summary>
       /// Gets or or retrieves hte list of available microphone endpoints
       /// </summary>
       List<AudioEndPointClient> AvailableMicrophoneEndPoints { get;    }
        /// <summary>
        /// Refreshes the internal list of endspoints
        /// </summary>
        void Refresh();

        /// <summary>
        /// Event trigger whenever an end points is added or reomved to the system
        /// </summary>
        event RefreshEndPointsHandler OnRefreshEndpoints;
    }
    /// <summary>
    /// An interface that must be implemented by any types representing an audio end-point
    /// </summary>
    public interface IAudioEndPoint
    {
        /// <summary>
        /// Each endpoint event passes the endpoint itself, so one handler method can serve many
        /// endpoints.
        /// </summary>
        event StateChangedHandler OnStateChanged;
        event PropertyChangedHandler OnPropertyChanged;
        event DeviceEnabledHandler OnEnabledChanged;
        event DeviceDisabledHandler OnDisabledChanged;
        event DeviceFormatChangedHandler OnDeviceFormatChanged;
        event DeviceRemovedHandler OnDeviceRemoved;
        event DeviceUnpluggedHandler OnDeviceUnplugged;
        event DevicePluggedHandler OnDevicePlugged;
        /// <summary>
        /// The underlying endpoint object that the other members of this interface are built on.
        /// </summary>
        CxHDAudioEndPoint EndPoint { get; }
        CxHDMasterVolumeControl MasterVolumeControl { get; }
        string DisplayName { get; }
        /// <summary>
        /// Stored as a double. Callers should apply the scale the implementation expects, since
        /// none is fixed here.
        /// </summary>
        double Volume { get; set; }
        bool Mute { get; set; }
        /// <summary>
        /// Check this before setting Mute on an endpoint that may not support muting.
        /// </summary>
        bool IsMuteSupported { get; }
        bool IsEndPointEnabled { get; }
        /// <summary>
        /// The capture, render and mixer flags are separate booleans, so callers should test the
        /// one they need rather than assume they exclude each other.
        /// </summary>
        bool IsCaptureEndPoint { get; }
        bool IsRenderEndPoint { get; }
        bool IsMixerEndPoint { get; }
        /// <summary>
        /// Re-reads the plug-in status on demand. The plugged and unplugged events carry changes
        /// that arrive afterwards.
        /// </summary>
        void RefreshPluginStatus();
        /// <summary>
        /// Both device-type members are always exposed. Read the one that matches IsCaptureDevice
        /// or IsRenderDevice.
        /// </summary>
        CxCaptureDeviceType CaptureDeviceType { get; }
        CxRenderDeviceType RenderDeviceType { get; }
        bool IsCaptureDevice { get; }
        bool IsRenderDevice { get; }

        
    }

    /// <summary>
    /// An interface that must be implementated by any types eager to represent a collection of audio jacks
    /// </summary>
    /// <example>
    /// void SetupAudioJacks()
    /// {
    ///    this.m_audioJackEnumerator.OnHeadsetJackStatusChanged += new JackStatusChangedHandler(m_audioJackEnumerator_OnHeadsetJackStatusChanged);
    ///    this.m_audioJackEnumerator.OnHeadPhoneJackStatusChanged += new JackStatusChangedHandler(m_audioJackEnumerator_OnHeadPhoneJackStatusChanged);
    /// }
    /// void HeadPhone_StatusChanged(IAudioJackInformation audioInfo,CxJackPluginStatus newStatus)
    /// {
    ///    // do extra work here ...
    /// }
    /// void HeadSet_StatusChanged(IAudioJackInformation audioInfo, CxJackPluginStatus newStatus)
    /// {
    ///     // do extra work here
    /// }
    /// </example> 
    public interface IAudioJackEnumerator
    {
        /// <summary>
        /// Fires when the status of the HeadPhone device changes
        /// </summary>
        event JackStatusChangedHandler OnHeadPhoneJackStatusChanged;
        /// <summary>
        /// Firess when the status of the Headset device changes
        /// </summary>
        event JackStatusChangedHandler OnHeadsetJackStatusChanged;
        /// <summary>
        /// Fires when the status of the Microphone device changes
        /// </summary>
        event JackStatusChangedHandler OnMicrophoneJackStatusChanged;
        /// <summary>
        /// Fires when the status of the LineIn device changes
        /// </summary>
        event JackStatusChangedHandler OnLineInJackStatusChanged;
        /// <summary>
        /// Fires when the status of the LineOut device changes
        /// </summary>
        event JackStatusChangedHandler OnLineOutJackStatusChanged;
        /// <summary>
        /// Fires when the status of the FrontSpeakers device changes
        /// </summary>
        event JackStatusChangedHandler OnFrontSpeakersJackStatusChanged;
        /// <summary>
        /// Fires when the status of the RearSpeakers device changes
        /// </summary>
        event JackStatusChangedHandler OnRearSpeakersJackStatusChanged;
        /// <summary>
        /// Fires when the status of the CenterSpeakers device changes
        /// </summary>
        event JackStatusChangedHandler OnCenterSpeakersJackStatusChanged;
        /// <summary>
        /// Gets the list of available audio jacks
        /// </summary>
        List<IAudioJackInformation> AvailableAudioJacks { get;   }
        /// <summary>
        /// The name is kept as it stands. Compare each entry with
        /// IAudioJackInformation.IsJackRetaskable when deciding which jacks the user may re-assign.
        /// </summary>
        List<IAudioJackInformation> RetaskeableJacks { get;    }
    }

    /// <summary>
    /// An interface that must be implemented by any types to represent details concerning an AudioJack
    /// </summary>
    public interface IAudioJackInformation 
    {        
        /// <summary>
        /// Geta reference to the AudioJackConfig object
        /// </summary>
        CxHDAudioJackConfig AudioJackConfig { get; }
        /// <summary>
        /// Gets a flag indicating if the jack is plugged in or not        
        /// </summary>
        bool IsJackPluggedIn { get; }

        /// <summary>
        /// Gets the style to be used for this jack's presentation
        /// </summary>
        Style JackPresentation { get;   }

        /// <summary>
        /// Gets a flag indicating whether to show the jack information as a label
        /// </summary>
        bool IsShowJackInformationLabel { get; }

        /// <summary>
        /// Gets a flag indicating whether to show the jack's type image
        /// </summary>
        bool IsShowJackTypeImage { get; }

        /// <summary>
        /// Gets a flag indicating whether to show the jack image.
        /// </summary>
        bool IsShowJackImage { get; }

        /// <summary>
        /// Gets a flag indiacinting whether this jack is retaskable or not
        /// </summary>
        bool IsJackRetaskable { get; }

        /// <summary>
        /// Gets the style to be used to display the jack image
        /// </summary>
        Style JackImageStyle { get;  }

        /// <summary>
        /// Gets the style to be used to display the jack type image
        /// </summary>
        Style JackTypeImageStyle { get; }

        /// <summary>
        /// Gets a collection of supported jack types for this jack
        /// </summary>
        List<CxIOJackType> SupportedTypes { get;   }

        /// <summary>
        /// Fires the PropertyChanged event for a property
        /// </summary>
        /// <param name="propertyName">The name of the property for which the notification is to be fired</param>
        void FirePropertyChanged(string propertyName);

        /// <summary>
        /// Gets or sets the jack popup message
        /// </summary>
        string JackPoupupMessage { get; set; }

        /// <summary>
        /// Gets or sets the jack popup settings message
        /// </summary>
        string JackPopupSettingsMessage { get; set; }

        /// <summary>
        /// Gets a reference to the AudioJackTypeSelector object
        /// </summary>
        AudioJackTypeSelector JackTypeSelector { get;    }

        /// <summary>
        /// Gets the link-text that would generally be displayed to the user (Reserved)
        /// </summary>
        string LinkTextToMainPage { get; }

        /// <summary>
        /// Gets or sets a flag to enable showing of the jack type-popup
        /// </summary>
        bool ShowJackPopup { get; set; }
    } //IAudioJackInformation

    /// <summary>
    /// An interface that must be implemented by any types that represents a client manager that manans all the feature items for the application
    /// </summary>
    /// <example>
    /// MyClientManager clientmanager = new MyClientManager();
    /// clientmanager.AudioFactory = this.m_humanDeviceFactory;
    /// clientmanager.CmdArgs = this.m_cmdLineArgs;
    /// clientmanager.MainWindow = this.m_appWindow;
    /// clientmanager.Configuration = this.m_configuration;
    /// clientmanager.Settings = this.m_userSettings;
    /// clientmanager.AudioJackEnumerator = this.m_AudioJackEnumerator;
    /// clientmanager.RestoreToDefaults();
    /// </example>
    public interface IClientManager
    {
        /// <summary>
        /// Fires when the application main window needs to be activated
        /// </summary>
        event ActivateMainWindowHandler OnActivateMainWindow;
        /// <summary>
        /// Fires when the application needs to be restarted
        /// </summary>
        event RestartApplicationHandler OnRestartApplication;
        /// <summary>
        /// Fires when the state of the application window changes
        /// </summary>
        event WindowStateChangedHandler OnWindowStateChanged;

        /// <summary>
        /// Gets the HandlerDescriptor object that represents details for a specific handler
        /// </summary>
        /// <param name="controlModule">The control module for which to retrieve the handler descriptor object</param>
        /// <param name="forceSelection">The ordinal to force</param>
        /// <returns>Returns the HandlerDescriptor object on success</returns>
        HandlerDescriptor GetHandler(string controlModule, string forceSelection);
        /// <summary>
        /// Gets the ClientModuleDescriptor object that represents the details for a specific client module
        /// </summary>
        /// <param name="clientModule">The client module for which to retrieve the ClientModuleDescriptor object</param>
        /// <returns>Returns the ClientModuleDescriptor object on success</returns>
        ClientModuleDescriptor GetClientModule(string clientModule);

        
        
        /// <summary>
        /// Gets a list of available feature factories
        /// </summary>
        List<IFeatureFactory> AvailableFeatureFactories { get;    }
        /// <summary>
        /// Gets or sets a reference to the CxHDAudioFactory object
        /// </summary>
        CxHDAudioFactory AudioFactory { get; set; }
        /// <summary>
        /// Gets or sets a reference to the CommandLine object
        /// </summary>
        CommandLine CmdLine { get; set; }

        /// <summary>
        /// Gets or sets the SmartAudioWindow state
        /// </summary>
        SmartAudioWindowState WindowState { get; set; }
        /// <summary>
        /// Gets or sets a reference to the UserSettings object
        /// </summary>
        SmartAudioSettings Settings { get; set; }
        /// <summary>
        /// Gets or sets a reference to the Configuration object
        /// </summary>
        SmartAudioConfiguration Configuration { get; set; }
        /// <summary>
        /// Gets or sets a reference to the MainWindow object
        /// </summary>
        Window MainWindow { get; set; }

        /// <summary>
        /// Gets or sets a referecen to the AudioJackEnumerator object
        /// </summary>
        IAudioJackEnumerator AudioJackEnumerator { get; set; }
        
        /// <summary>
        /// Gets a list of global objects that have been registered
        /// </summary>
        Dictionary<string,object> GlobalObjects { get; }
        /// <summary>
        /// Gets or sets the current Win32 session
        /// </summary>
        CxSessionSwitchOption CurrentSession { get; set; }
        /// <summary>
        /// Gets or sets a reference to the ApplicationController object
        /// </summary>
        IApplicationController ApplicationController { get; set; }

        /// <summary>
        /// Creates the available feature factories
        /// </summary>
        void CreateAvailableFeatureFactories();
        /// <summary>
        /// Calls all appropriate mechanisms to Restore the application to it's predefined state
        /// </summary>
        void RestoreToDefaults();
        /// <summary>
        /// Registers a global object that would be accessible from anywhere.
        /// </summary>
        /// <param name="key">The key designated for the global object</param>
        /// <param name="dataObject">The object to register</param>
        /// <param name="replaceExisting">A flag indicating that an existing object should be re-placed if the key already exists</param>
        /// <returns></returns>
        bool RegisterGlobalObject (string key, object dataObject, bool replaceExisting);
        /// <summary>
        ///  Forces an application restart
        /// </summary>
        void ForceRestartApplication();

        /// <summary>
        /// Activates the main application window
        /// </summary>
        void ActivateMainWindow();
    } //IClientManagr

    /// <summary>
    /// Provides an interface to be implemented by any type representing a client-module
    /// </summary>    
    /// <example>
    /// class MyAppletController : ClientModule
    /// </example>
    public interface IClientModule
    {
        /// <summary>
        /// Gets or sets the IClientManager object
        /// </summary>
        IClientManager ClientManager { get; set; }
    }
    /// <summary>
    /// Interface that provides notification mechanism  for proper initialization of feature items
    /// </summary>
    public interface IFeatureFactory
    {
        /// <summary>
        /// Triggered before a new category is added to the visible category-collection
        /// </summary>
        event AddingNewCategoryHandler OnAddingNewCategory;
        /// <summary>
        /// Triggered after a new category is added to the visible category-collection
        /// </summary>
        event AddedNewCategoryHandler OnAddedNewCategory;
        /// <summary>
        /// Triggered before a new feature is added to the visible feature-collection
        /// </summary>
        event AddingNewFeatureHandler OnAddingNewFeature;
        /// <summary>
        /// Triggered after a new feature is added to the visible feature-collection
        /// </summary>
        event AddedNewFeatureItemHandler OnAddedNewFeature;
        /// <summary>
        /// Triggered before a new feature is removed from the visible feature-collection
        /// </summary>
        event RemovingNewFeatureHandler OnRemovingNewFeature;
        /// <summary>
        /// Triggered after a new feature is removed from the visible feature-collection
        /// </summary>
        event RemovedNewFeatureHandler OnRemovedNewFeature;
        /// <summary>
        /// Tiggered after the first feature item is added to the visible feature-item collection
        /// </summary>

        event AddedFirstFeatureItemHandler OnAddFirstFeatureItem;
        /// <summary>
        ///  Triggered after the last feature item is added to the visible feature-item collection
        /// </summary>
        event AddedLastFeatureItemHandler OnAddedLastFeatureItem;
        /// <summary>
        /// Fires the OnAddingNewCategory event to notify any Subscribers
        /// </summary>
        /// <param name="category">The category being added</param>
        /// <param name="clientManager">The IClientManager object managing the category</param>
        /// <returns>Returns true to continue processing, false to bailout</returns>
        bool Fire_AddingNewCategory(AudioClientCategory category, IClientManager clientManager);
        /// <summary>
        /// Fires the OnAddedNewCategory event to notify any Subscribers
        /// </summary>
        /// <param name="category">The category being added</param>
        /// <param name="clientManager">The IClientManager object managing the category</param>
        /// <returns>Returns true to continue procesing, false to bailout</returns>
        bool Fire_AddedNewCategory(AudioClientCategory category, IClientManager clientManager);

        /// <summary>
        /// Fires the OnAddingNewFeature event to notify any Subscribers
        /// </summary>
        /// <param name="category">The category being added</param>
        /// <param name="audioClient">The feature-item being added</param>
        /// <param name="parentItem">The parent item to which the feature item is being associated</param>
        /// <param name="clientManager">The IClientManager manager object that manages the feature-item</param>
        /// <returns>Returns true to continue processing, false to bailout</returns>
        bool Fire_AddingNewFeature(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager);
        /// <summary>
        /// Fires the OnAddedNewFeatureItem event to notify any Subscribers
        /// </summary>
        /// <param name="category">The category being added</param>
        /// <param name="audioClient">The feature-item being added</param>
        /// <param name="parentItem">The parent item to which the feature item is being associated</param>
        /// <param name="clientManager">The IClientManager manager object that manages the feature-item</param>
        /// <returns>Returns true to continue processing, false to bailout</returns>
        bool Fire_AddedNewFeatureItem(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager);
        /// <summary>
        /// Fires the OnAddedFirstFeatureItem event to notify any Subscribers
        /// </summary>
        /// <param name="category">The category being added</param>
        /// <param name="audioClient">The feature-item being added</param>
        /// <param name="parentItem">The parent item to which the feature item is being associated</param>
        /// <param name="clientManager">The IClientManager manager object that manages the feature-item</param>
        /// <returns>Returns true to continue processing, false to bailout</returns>
        bool Fire_AddedFirstFeatureItem(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager);
        /// <summary>
        /// Fires the OnAddingLastFeatureItem event to notify any Subscribers
        /// </summary>
        /// <param name="category">The category being added</param>
        /// <param name="audioClient">The feature-item being added</param>
        /// <param name="parentItem">The parent item to which the feature item is being associated</param>
        /// <param name="clientManager">The IClientManager manager object that manages the feature-item</param>
        /// <returns>Returns true to continue processing, false to bailout</returns>
        bool Fire_AddedLastFeatureItem(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager);

        /// <summary>
        /// Fires the OnAddingFirstFeatureItem event to notify any Subscribers
        /// </summary> 
        /// <param name="category">The category being added</param>
        /// <param name="audioClient">The feature-item being added</param>
        /// <param name="parentItem">The parent item to which the feature item is being associated</param>
        /// <param name="clientManager">The IClientManager manager object that manages the feature-item</param>
        /// <returns>Returns true to continue processing, false to bailout</returns>
        bool Fire_AddingFirstFeatureItem (AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager);
        /// <summary>
        /// Fires the OnAddingLastFeatureItem event to notify any Subscribers
        /// </summary>
        /// <param name="category">The category being added</param>
        /// <param name="audioClient">The feature-item being added</param>
        /// <param name="parentItem">The parent item to which the feature item is being associated</param>
        /// <param name="clientManager">The IClientManager manager object that manages the feature-item</param>
        /// <returns>Returns true to continue processing, false to bailout</returns>
        bool Fire_AddingLastFeatureItem (AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager);

        /// <summary>
        /// Fires the OnRemovingNewFeatureItem event to notify any Subscribers
        /// </summary>
        /// <param name="category">The category being added</param>
        /// <param name="audioClient">The feature-itme being added</param>
        /// <param name="parentItem">The parent item to which the feature item is being associated</param>
        /// <param name="clientManager">The IClientManagr manager object that manages the feature-item</param>
        /// <returns>Returns true to continue processing, false to bailout</returns>
        bool Fire_RemovingNewFeature(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager);
        /// <summary>
        /// Fires the OnRemovedNewFeatureItem event to notify any Subscribers
        /// </summary>
        /// <param name="category">The category being added</param>
        /// <param name="audioClient">The feature-item being added</param>
        /// <param name="parentItem">The parent item to which the feature item is being associated</param>
        /// <param name="clientManager">The IClientManager manager object that manages the feature-item</param>
        /// <returns>Returns true to continue processing, false to bailout</returns>
        bool Fire_RemovedNewFeature(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager);
        
        /// <summary>
        /// Gets or sets a flag indicating that the features items have been added.
        /// </summary>
        bool FinishedAddingFeatures { get; set; }

    }
    /// <summary>
    /// An interface that must be implemented by any types representing SmartAudio handlers
    /// </summary>
    public interface IHandler
    {
        /// <summary>
        /// Gets or sets the handler unique ID
        /// </summary>
        string UniqueID { get; set; }
        /// <summary>
        /// Gets the friendly name for the handler
        /// </summary>
        string FriendlyName { get; }
        /// <summary>
        /// Gets a reference to the connected object
        /// </summary>
        object ConnectedObject { get; }
        /// <summary>
        /// Gets or sets the DisplayName for the handler
        /// </summary>        
        string DisplayName { get; set; }
        /// <summary>
        /// Gets or sets a reference to the AudioClient object that contains this handler.
        /// </summary>
        AudioClient AudioClient { get; set; }
        /// <summary>
        /// Connects an object to the handler
        /// </summary>
        /// <param name="objectToConnect">The object to connect.</param>
        /// <returns>Returns true on success, false otherwise</returns>
        bool Connect(object objectToConnect); //IHandler
        /// <summary>
        /// Gets or sets the Ordinal for the handler
        /// </summary>
        int Ordinal { get; set; }
    }
    /// <summary>
    /// Represents the interface that must be implemented by any types that are eager to abstract the management of handler objects e.g Buttons, comboBox, sliders etc
    /// </summary>
    /// <typeparam name="T">The type of the handler object</typeparam>
    public interface IHandlerContainer<T>
    {
        /// <summary>
        /// Add another child handler
        /// </summary>
        /// <param name="handler">An object of type T</param>
        /// <returns>Returns true on success, false otherwise</returns>
        bool AddChildItem(T handler);

        /// <summary>
        /// Inserts another child handler at the specified index
        /// </summary>
        /// <param name="handler">An object of type T</param>
        /// <param name="index">The index to insert the handler in.</param>
        /// <returns>Reurns true on success, false otherwise</returns>
        int InserChildItem(T handler, int index);

        /// <summary>
        /// Remove a child handler
        /// </summary>
        /// <param name="handler">The object to remove </param>
        /// <returns>Returns true on success, false otherwise</returns>
        bool RemoveChild(T handler);

        /// <summary>
        /// Remove a child handler at the specified index
        /// </summary>
        /// <param name="index">the index at which to remove the child handler</param>
        /// <returns></returns>
        bool RemoveAt(int index);
        /// <summary>
        /// Create a new child handler
        /// </summary>
        /// <param name="handler">A Handler descriptor object for the child handler</param>
        /// <returns>Returns the new child handler object</returns>
        T CreateChildItem(Handler handler);
        /// <summary>
        /// Remove all child handler objects.
        /// </summary>
        void Clear();
    } //IHandlerContainer

    /// <summary>
    /// Abstracts the main window for SmartAudio.
    /// </summary>
    /// <example>  
    /// void ReactivateMainWindow()
    /// {
    ///   IMainWindow main = this.WorkArea.clientManager.MainWIndow as IMainWindow;
    ///   if (main != null)
    ///   {
    ///      main.ReactivateDefaultPage();
    ///   }
    /// }
    /// </example>
    public interface IMainWindow
    {
        /// <summary>
        /// Re-initializes the main window
        /// </summary>
        void ReInitiailize();
        /// <summary>
        /// Selects a particular page
        /// </summary>
        /// <param name="page">The page to select</param>
        void SelectPage(int page);
        /// <summary>
        /// Reactivates the default page.
        /// </summary>
        void ReactivateDefaultPage();

    }
    
    /// <summary>
    /// Abstract the necessary key-bit used to define a tabular-item also providing means to be mutually-exclusive
    /// </summary>
    public interface ITabSettings
    {
        /// <summary>
        /// Gets the style to be used for displaying the Tab-image associated with the tab
        /// </summary>
        Style TabImageStyle { get;  }
    }

    /// <summary>
    /// An interface that provides expanded PropertyChanged event capabilities
    /// </summary>
    public interface INotifyPropertyChangingEx
    {
        /// <summary>
        /// An event that executes whenever a property is about to be changed
        /// </summary>
        event PropertyChangingEventHandlerEx OnPropertyChanging;
    }

    /// <summary>
    /// An interface that provides the mechanism for providing a state to either be on or off
    /// </summary>
    public interface IToggleProperty
    {
        /// <summary>
        /// Gets or sets a flag that represents the state of this property
        /// </summary>
        bool IsFlagSet { get; set; }
    }     

    /// <summary>
    /// An interface that extends the basic functionality of an AudioClient object to enable support for cross-platform functionality, user-defined propeties and enhanced ...
    /// </summary>
    public interface ITypeSelectorPopupClient: IAudioClient
    {
        /// <summary>
        /// Fires whenever the popup is to be displayed
        /// </summary>
        event ShowTypePopupHandler OnShowTypePopupHandler;
        /// <summary>
        /// Fires whenever the popup is to be dismissed
        /// </summary>
        event DismissTypePopupHandler OnDismissTypePopupHandler;
        /// <summary>
        /// Fires whenever the user would actually like to see the next selection of the available
        /// </summary>
        event ShowNextTypeHandler OnShowNextTypeHandler;
        /// <summary>
        /// Fires whenever the the system determines whether the type-popup should be allowed to show or not.
        /// </summary>
        event IsTypePopupActiveHandler OnIsTypePopupActive;
        /// <summary>
        /// Fires whenever the system needs to determine where the popup can be edited
        /// </summary>
        event IsJackPopupEditingHandler OnIsTypePopupEditing;

        /// <summary>
        /// Gets the collection
        /// </summary>
        object ItemsCollection { get; }
        /// <summary>
        /// Gets the popup-settings message for this particualar feature-item
        /// </summary>
        string PopupSettingsMessage { get; }
        /// <summary>
        /// Gets the popup message for this particular feature-item
        /// </summary>
        string PopupMessage { get; }
        /// <summary>
        /// Gets or sets the selected-item that determines the feature item's selected item.
        /// </summary>
        object SelectedItem { get; set; }

        /// <summary>
        /// Gets the clientmanager object managing this feature item
        /// </summary>
        IClientManager ClientManager { get; }
        /// <summary>
        /// Fires the property-changed event for a particular property
        /// </summary>
        /// <param name="propertyName">The name of the property for which to fire the register the change for</param>
        void FirePropertyChanged(string propertyName);

        /// <summary>
        /// Gets the linktext to display back to the main-window
        /// </summary>
        string LinkTextToMainPage { get; }

        /// <summary>
        /// Gets a reference to the AudioJackEnumerator object
        /// </summary>
        AudioJackEnumerator AudioJackEnumerator { get; }//ITypeSelectorPopupClient

    }
}
namespace SmartAudio.Core.WinSDKHelpers
{
    /// <summary>
    /// An internal parameterless callback, visible only inside this assembly.
    /// </summary>
    delegate void OnTimer();
    /// <summary>
    /// OnSessionSwitch event handler class
    /// </summary>
    /// <param name="sessionId"></param>
    /// <param name="switchReason"></param>
    public delegate void OnSessionSwitch(uint sessionId, SessionEventType switchReason);

    /// <summary>
    /// Represents the type of event that triggered the session switch
    /// </summary>
    public enum SessionEventType
    {
        /// <summary>
        /// A remote disconnect event has occured
        /// </summary>
        RemoteDisconnect,

        /// <summary>
        /// A remote connect event has occured
        /// </summary>
        RemoteConnect,

        /// <summary>
        /// A session logged out event has occured
        /// </summary>
        SessionLogOff,

        /// <summary>
        /// A session lock event has occurred
        /// </summary>
        SessionLock,

        /// <summary>
        /// A console connect event has occured
        /// </summary>
        ConsoleConnect,

        /// <summary>
        /// A console disconnect event has occured
        /// </summary>
        ConsoleDisconnect,

        /// <summary>
        /// A session unlocked event has occurred
        /// </summary>
        SessionUnlock,

        /// <summary>
        /// A session logged in event has occurred
        /// </summary>
        SessionLogon,

        /// <summary>
        /// A session remote control event has occured
        /// </summary>
        SessionRemoteControl,
    }
    /// <summary>
    /// SetLastError is true on every import, so Marshal.GetLastWin32Error must be read immediately
    /// after a failing call, before any other interop call overwrites it.
    /// SuppressUnmanagedCodeSecurity skips the security stack walk on each call. A region handle
    /// from CreateRoundRectRgn must be released with DeleteObject unless the system takes ownership
    /// of it through SetWindowRgn.
    /// </summary>
    internal static class Win32Methods
    {
        /// <summary>
        /// Sets a window's ExStyle to WS_EX_LAYERED thereby determining transparency
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="nIndex"></param>
        /// <param name="dwNewLong"></param>
        /// <returns></returns>
        [DllImport("User32.Dll", EntryPoint = "SetWindowLong", CharSet = CharSet.Auto, SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        [SecurityCritical]
        private static extern Int32 SetWindowLongNative(IntPtr hWnd, Int32 nIndex, Int32 dwNewLong);

        [SecurityCritical]
        internal static Int32 SetWindowLong(IntPtr hWnd, Int32 nIndex, Int64 dwNewLong)
        {
            return SetWindowLongNative(hWnd, nIndex, unchecked((Int32)dwNewLong));
        }

        /// <summary>
        /// Sets the region of a window to mask out unwanted drawings
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="hRdn"></param>
        /// <param name="bRedraw"></param>
        /// <returns></returns>
        [DllImport("user32.dll", EntryPoint = "SetWindowRgn", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        [SecurityCritical, SuppressUnmanagedCodeSecurity]
        internal static extern Int32 SetWindowRgn(IntPtr hWnd, IntPtr hRdn, Boolean bRedraw);

        /// <summary>
        /// Creates a round(oval) region object and returns the handle that references it
        /// </summary>
        /// <param name="X1"></param>
        /// <param name="Y1"></param>
        /// <param name="X2"></param>
        /// <param name="Y2"></param>
        /// <param name="X3"></param>
        /// <param name="Y3"></param>
        /// <returns></returns>
        [DllImport("gdi32", EntryPoint = "CreateRoundRectRgn", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        [SecurityCritical, SuppressUnmanagedCodeSecurity]
        internal static extern IntPtr CreateRoundRectRgn(Int32 X1, Int32 Y1, Int32 X2, Int32 Y2, Int32 X3, Int32 Y3);


        /// <summary>
        /// Sends a window message directly to a window bypassing the normal process/thread switch queue
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="msg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <returns></returns>
        [DllImportAttribute("user32.dll", EntryPoint = "SendMessage", ExactSpelling = false, CharSet = CharSet.Auto, SetLastError = true)]
        [SecurityCritical, SuppressUnmanagedCodeSecurity]
        internal static extern IntPtr SendMessage(IntPtr hWnd, Int32 msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Deletes a GDI object releasing any memory it was holding.
        /// </summary>
        /// <param name="hObject"></param>
        /// <returns></returns>
        [DllImport("Gdi32.dll", EntryPoint = "DeleteObject", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        [SecurityCritical, SuppressUnmanagedCodeSecurity]
        internal static extern Int32 DeleteObject(IntPtr hObject);
    }

    /// <summary>
    /// The delegate prototype for a scaling or screen resolution change callback function
    /// </summary>
    /// <param name="oldScalingFactor">The old scaling factor</param>
    /// <param name="newScalingFactor">The new scling factor</param>
    /// <param name="screenResolutionChanged">A bool indicating whether the resolution has changed or not</param>    
    public delegate void ScalingResolutionChangedHandler(double oldScalingFactor, double newScalingFactor, bool screenResolutionChanged);

    /// <summary>
    /// Represents the RECT structure fromt he Win32 WinDef.h
    /// </summary>
    public struct RECT
    {
        /// <summary>
        /// A struct member representing the left coordinate of the RECT
        /// </summary>
        public int left;
        /// <summary>
        /// A struct member representing the top coordinate of the RECT
        /// </summary>
        public int top;
        /// <summary>
        /// A struct member representing the right coordinate of the RECT
        /// </summary>
        public int right;
        /// <summary>
        /// A struct member representing the bottom coordinate of the RECT
        /// </summary>
        public int bottom;
    }
}
