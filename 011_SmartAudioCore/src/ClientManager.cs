/*
 * Collects plug-in registrations from assemblies, serves them to the rest of the program, and
 * carries the program-wide objects and events. QueryAssembly reads the registration attributes of
 * an assembly into an ApplicationCache. There, handler, client-module, feature-factory and
 * string-table descriptors are keyed by unique ID, and a later registration of the same ID
 * replaces or extends the earlier one. GetHandler, GetClientModule and
 * CreateAvailableFeatureFactories read that cache later, so they see only assemblies queried
 * before them. The action methods, such as RestoreToDefaults and ActivateMainWindow, raise the
 * matching events and do nothing when no one subscribes; the constructor publishes the newest
 * instance through Instance.
 */
using System;
using System.Xml.XPath;
using System.Collections.Generic;
using System.Windows;
using SmartAudio.Localization;
using System.Reflection;
using SmartAudio.Core.Interfaces;
using CxHDAudioAPILib;
using SmartAudio.Core.Mediator;

namespace SmartAudio.Core
{
    /// <summary>
    /// client manager
    /// </summary>
    public class ClientManager : IClientManager
    {
        /// <summary>
        /// Holds every descriptor the Query methods read, plus the application descriptor and the
        /// debug trace; the methods shown here only add to its entries or overwrite them.
        /// </summary>
        ApplicationCache _applicationCache;

        /// <summary>
        /// event raised when the status of the main windows is changed
        /// which send the new SmartAudioWindowState value
        /// see SmartAudioWindowState
        /// </summary>
        private WindowStateChangedHandler onWindowStateChanged;
        /// <summary>
        /// The explicit accessors combine delegates into, and remove them from, the backing field
        /// that the WindowState setter invokes; unlike the static events below, these instance
        /// events take no lock.
        /// </summary>
        public event WindowStateChangedHandler OnWindowStateChanged
        {
            add { onWindowStateChanged = (WindowStateChangedHandler)Delegate.Combine( onWindowStateChanged, value ); }
            remove { onWindowStateChanged = (WindowStateChangedHandler)Delegate.Remove( onWindowStateChanged, value ); }
        }

        /// <summary>
        /// Event raised when the user clicks the Restore to Defaults button.
        /// </summary>
        private static RestoreToDefaultsHandler onRestoreToDefaults;
        /// <summary>
        /// Guards the two static events: client modules leave them from the finalizer thread.
        /// </summary>
        private static readonly object _staticEventsLock = new object();
        /// <summary>
        /// Static, so a subscriber receives the event from whichever ClientManager instance calls
        /// RestoreToDefaults; add and remove swap the delegate under _staticEventsLock, so
        /// concurrent changes are not lost.
        /// </summary>
        public static event RestoreToDefaultsHandler OnRestoreToDefaults
        {
            add { lock( _staticEventsLock ) { onRestoreToDefaults = (RestoreToDefaultsHandler)Delegate.Combine( onRestoreToDefaults, value ); } }
            remove { lock( _staticEventsLock ) { onRestoreToDefaults = (RestoreToDefaultsHandler)Delegate.Remove( onRestoreToDefaults, value ); } }
        }

        private static UserSessionSwitchToUsHandler onUserSessionSwitchToUs;
        /// <summary>
        /// Static like OnRestoreToDefaults and guarded by the same lock; UserSessionSwitchToUs
        /// raises it with the current settings.
        /// </summary>
        public static event UserSessionSwitchToUsHandler OnUserSessionSwitchToUs
        {
            add { lock( _staticEventsLock ) { onUserSessionSwitchToUs = (UserSessionSwitchToUsHandler)Delegate.Combine( onUserSessionSwitchToUs, value ); } }
            remove { lock( _staticEventsLock ) { onUserSessionSwitchToUs = (UserSessionSwitchToUsHandler)Delegate.Remove( onUserSessionSwitchToUs, value ); } }
        }

        private RestartApplicationHandler onRestartApplication;
        /// <summary>
        /// ForceRestartApplication raises it with no arguments; the event only notifies, and any
        /// restart work is left to subscribers.
        /// </summary>
        public event RestartApplicationHandler OnRestartApplication
        {
            add { onRestartApplication = (RestartApplicationHandler)Delegate.Combine( onRestartApplication, value ); }
            remove { onRestartApplication = (RestartApplicationHandler)Delegate.Remove( onRestartApplication, value ); }
        }

        private ActivateMainWindowHandler onActivateMainWindow;
        /// <summary>
        /// ActivateMainWindow raises it; the manager itself holds no window logic for this.
        /// </summary>
        public event ActivateMainWindowHandler OnActivateMainWindow
        {
            add { onActivateMainWindow = (ActivateMainWindowHandler)Delegate.Combine( onActivateMainWindow, value ); }
            remove { onActivateMainWindow = (ActivateMainWindowHandler)Delegate.Remove( onActivateMainWindow, value ); }
        }
        public CxHDAudioAPILib.CxHDAudioFactory AudioFactory { get; set; }

        /// <summary>
        /// Kept as an object, so that the class loads where no WPF is present.
        /// </summary>
        private object _mainWindow;

        /// <summary>
        /// The getter casts the stored object back to Window and returns null when nothing was set;
        /// the setter takes a Window, so only a Window or null can be stored.
        /// </summary>
        public Window MainWindow
        {
            get { return (Window)_mainWindow; }
            set { _mainWindow = value; }
        }

        public CommandLine CmdLine { get; set; }

        /// <summary>
        /// CreateAvailableFeatureFactories fills it, and AvailableFeatureFactories hands out this
        /// same list, so callers that change it change the manager's list.
        /// </summary>
        private List<IFeatureFactory> _availableFeatureFactories = new List<IFeatureFactory>();
        /// <summary>
        /// Key-to-object store shared through RegisterGlobalObject and GlobalObjects; it uses the
        /// default string comparer, so keys are case-sensitive.
        /// </summary>
        private Dictionary<string, object> _globalObjects = new Dictionary<string, object>();

        public IAudioJackEnumerator AudioJackEnumerator { get; set; }

        /// <summary>
        /// Instance is assigned last, so it points to this manager only once the other members are
        /// set. CurrentLocale takes the UI culture name, e.g. "en-US", at construction, and this
        /// class does not refresh it afterwards.
        /// </summary>
        public ClientManager( CxHDAudioAPILib.CxHDAudioFactoryClass audioFactory )
        {
            _applicationCache = new ApplicationCache();
            AudioFactory = audioFactory;
            Mediator = AudioMediator.Instance;
            CurrentLocale = System.Globalization.CultureInfo.CurrentUICulture.Name;
            LedUtil = new LedUtil( audioFactory );
            Instance = this;
        }

        /// <summary>
        /// The client manager the program runs with: the last one created.
        /// </summary>
        public static ClientManager Instance { get; private set; }

        /// <summary>
        /// The mediator the colleagues exchange messages through; the one created on the UI thread
        /// before the client manager.
        /// </summary>
        public AudioMediator Mediator { get; set; }

        /// <summary>
        /// Switches the LEDs of the mute buttons.
        /// </summary>
        public LedUtil LedUtil { get; private set; }

        /// <summary>
        /// The locale the user interface shows.
        /// </summary>
        public string CurrentLocale { get; set; }

        /// <summary>
        /// The trace registered with RegisterModelTrace, or null.
        /// </summary>
        public TypeDescriptor DebugTraceDescriptor
        {
            // Null until QueryModelTrace finds a RegisterModelTraceAttribute; when there are
            // several, the last one read is kept.
            get { return _applicationCache.RegisteredDebugTrace; }
        }


        /// <summary>
        /// Each step reads one attribute kind and catches its own exceptions, so a failure in one
        /// kind is logged and the following steps still run; a null assembly makes every step
        /// return at once.
        /// </summary>
        public void QueryAssembly( System.Reflection.Assembly assembly )
        {
            QueryHandlers( assembly );
            QueryClientModules( assembly );
            QueryApplicationClient( assembly );
            QueryFeatureFactories( assembly );
            QueryLocalizableStringTables( assembly );
            QueryModelTrace( assembly );
        }

        /// <summary>
        /// Get/set the SmartAudio settings
        /// </summary>
        public SmartAudioSettings Settings
        {
            // The public field _settings backs this property, so both paths see the same object.
            get { return _settings; }
            set { _settings = value; }
        }

        public SmartAudioConfiguration Configuration
        {
            get { return _configuration; }
            set { _configuration = value; }
        }

        /// <summary>
        /// Restores the Audio settings back to the default settings.
        /// </summary>
        public void RestoreToDefaults()
        {
            // Settings are reset and saved only when at least one handler is subscribed; with no
            // subscriber the call does nothing, and with one _settings must already be assigned.
            if( onRestoreToDefaults != null )
            {
                _settings.RestoreToDefaults();
                _settings.Save();

                // Subscribers receive the settings after they have been reset and saved, so they
                // read the default values.
                onRestoreToDefaults( _settings );
            }
        }

        public void UserSessionSwitchToUs()
        {
            // Passes the current _settings, which is still null if Settings was never assigned.
            if( onUserSessionSwitchToUs != null )
            {
                onUserSessionSwitchToUs( _settings );
            }
        }

        /// <summary>
        /// gets/set the status of Smart Audio
        /// SmartAudioWindowState.Normal -- Smart Audio is in the normal state
        /// SmartAudioWindowState.Minimized -- Smart Audio is in the minimized display state
        /// </summary>
        public SmartAudioWindowState WindowState
        {
            get { return _windowState; }
            set
            {
                // The field is stored before the event fires, so handlers that read WindowState
                // see the new value; the event fires on every set, even when the value is
                // unchanged.
                _windowState = value;

                if( onWindowStateChanged != null )
                {
                    onWindowStateChanged( value );
                }
            }
        }

        private void QueryHandlers( System.Reflection.Assembly assembly )
        {
            try
            {
                if( assembly == null )
                    return;

                // With inherit set to false, only attributes placed on this assembly are returned;
                // an assembly can carry several, and each becomes its own descriptor.
                object[] attributes = assembly.GetCustomAttributes( typeof( RegisterHandlerAttribute ), false );

                if( attributes != null )
                {
                    foreach( RegisterHandlerAttribute attribute in attributes )
                    {
                        HandlerDescriptor moduleDirectory = new HandlerDescriptor( assembly, attribute.TypeName, attribute.UniqueID, attribute.ModulesSupported );

                        // RegisterHandler uses this flag to choose between merging module names
                        // into an already registered handler and replacing it.
                        moduleDirectory.AddModulesToExistingHandler = attribute.AddModulesToExistingHandler;

                        RegisterHandler( moduleDirectory );
                   }
                }
            }
            catch( Exception ex )
            {
              // Logged rather than rethrown, so QueryAssembly goes on to the other attribute
              // kinds; handlers registered before the failure stay registered.
              SmartAudioLog.Log( "ClientManager::QueryHandlers()", Severity.FATALERROR, ex );
            }
        }

        private void QueryClientModules( System.Reflection.Assembly assembly )
        {
            try
            {
                if( assembly == null )
                    return;

                object[] attributes = assembly.GetCustomAttributes( typeof( RegisterClientModuleAttribute ), false );

                if( attributes != null )
                {
                    foreach( RegisterClientModuleAttribute attribute in attributes )
                    {
                        ClientModuleDescriptor moduleDirectory
                              = new ClientModuleDescriptor( assembly, attribute.TypeName, attribute.UniqueID );

                        RegisterClientModule( moduleDirectory );
                    }
                }
            }
            catch( Exception ex )
            {
                SmartAudioLog.Log( "ClientManager::QueryClientModules()", Severity.FATALERROR, ex );

            }
        }

        private void QueryFeatureFactories( System.Reflection.Assembly assembly )
        {
            try
            {
                if( assembly == null )
                    return;

                object[] attributes = assembly.GetCustomAttributes( typeof( RegisterFeatureFactoryAttribute ), false );

                if( attributes != null )
                {
                    foreach( RegisterFeatureFactoryAttribute attribute in attributes )
                    {
                        FeatureFactoryDescriptor moduleDirectory
                              = new FeatureFactoryDescriptor( assembly, attribute.TypeName, attribute.UniqueID );

                        RegisterFeatureFactory( moduleDirectory );
                    }
                }
            }
            catch( Exception ex )
            {
                SmartAudioLog.Log( "ClientManager::QueryClientModules()", Severity.FATALERROR, ex );

            }
        }

        private void QueryLocalizableStringTables( System.Reflection.Assembly assembly )
        {
            try
            {
                if( assembly == null )
                    return;

                object[] attributes = assembly.GetCustomAttributes( typeof( RegisterLocalizableStringTableAttribute ), false );

                if( attributes != null )
                {
                    foreach( RegisterLocalizableStringTableAttribute attribute in attributes )
                    {
                        LocalizableStringTableDescriptor moduleDirectory
                              = new LocalizableStringTableDescriptor( assembly, attribute.TypeName, attribute.UniqueID );

                        RegisterLocalizableStringTable( moduleDirectory );
                    }
                }
            }
            catch( Exception ex )
            {
                SmartAudioLog.Log( "ClientManager::QueryClientModules()", Severity.FATALERROR, ex );

            }
        }

        /// <summary>
        /// Like the application client, the last trace read wins.
        /// </summary>
        private void QueryModelTrace( System.Reflection.Assembly assembly )
        {
            try
            {
                if( assembly == null )
                    return;

                foreach( RegisterModelTraceAttribute attribute in assembly.GetCustomAttributes( typeof( RegisterModelTraceAttribute ), false ) )
                {
                    // Each attribute overwrites the previous value, so when one assembly or
                    // several assemblies carry it, the last one read is kept.
                    _applicationCache.RegisteredDebugTrace = new TypeDescriptor( assembly, attribute.TypeName, attribute.UniqueID );
                }
            }
            catch( Exception ex )
            {
                SmartAudioLog.Log( "ClientManager::QueryModelTrace()", Severity.FATALERROR, ex );
            }
        }

        /// <summary>
        /// Public, unlike the other Query methods, so it can be called on its own; like
        /// QueryModelTrace, it keeps only the last descriptor seen.
        /// </summary>
        public void QueryApplicationClient( System.Reflection.Assembly assembly )
        {
            try
            {
                if( assembly == null )
                    return;

                object[] attributes = assembly.GetCustomAttributes( typeof( RegisterApplicationClientAttribute ), false );

                if( attributes != null )
                {
                    foreach( RegisterApplicationClientAttribute attribute in attributes )
                    {
                        // The third argument is the attribute's AppName, where the other
                        // descriptors take a UniqueID.
                        ApplicationDescriptor applicationDescriptor = new ApplicationDescriptor( assembly, attribute.TypeName, attribute.AppName );

                        _applicationCache.ApplicationDescriptor = applicationDescriptor;
                    }
                }
            }
            catch( Exception ex )
            {
                SmartAudioLog.Log( "RegisteredAppClients::QueryHandlers()", Severity.FATALERROR, ex );
            }
        }

        /// <summary>
        /// A duplicate UniqueID replaces the earlier descriptor, so the last assembly queried wins;
        /// returns false for a null module or after a caught exception.
        /// </summary>
        private bool RegisterFeatureFactory( FeatureFactoryDescriptor module )
        {
            if( module == null )
                return false;

            try
            {
                // register the unique ID with the handler type

                if( _applicationCache.RegisteredFeatureFactories.ContainsKey( module.UniqueID ) )
                {
                    _applicationCache.RegisteredFeatureFactories[module.UniqueID] = module;
                }
                else
                {
                    _applicationCache.RegisteredFeatureFactories.Add( module.UniqueID, module );
                }
            }
            catch( Exception ex )
            {
                SmartAudioLog.Log( "RegisteredHandlers::RegisterFeatureFactory()", Severity.FATALERROR, "Failed to register feature factory", ex );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Applies the same replace-on-duplicate rule as RegisterFeatureFactory to the string-table
        /// map.
        /// </summary>
        private bool RegisterLocalizableStringTable( LocalizableStringTableDescriptor module )
        {
            if( module == null )
                return false;

            try
            {
                // register the unique ID with the handler type

                if( _applicationCache.LocalizableStringTables.ContainsKey( module.UniqueID ) )
                {
                    _applicationCache.LocalizableStringTables[module.UniqueID] = module;
                }
                else
                {
                    _applicationCache.LocalizableStringTables.Add( module.UniqueID, module );
                }
            }
            catch( Exception ex )
            {
                SmartAudioLog.Log( "RegisteredHandlers::RegisterFeatureFactory()", Severity.FATALERROR, "Failed to register feature factory", ex );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Applies the same replace-on-duplicate rule to client modules, which GetClientModule
        /// later finds by UniqueID.
        /// </summary>
        private bool RegisterClientModule( ClientModuleDescriptor module )
        {
            if( module == null )
                return false;

            try
            {
                // register the unique ID with the handler type

                if( _applicationCache.RegisteredClientModules.ContainsKey( module.UniqueID ) )
                {
                    _applicationCache.RegisteredClientModules[module.UniqueID] = module;
                }
                else
                {
                    _applicationCache.RegisteredClientModules.Add( module.UniqueID, module );
                }
            }
            catch( Exception ex )
            {
                SmartAudioLog.Log( "RegisteredHandlers::RegisterClientModule()", Severity.FATALERROR, "Failed to register handler", ex );
                return false;
            }

            return true;
        }

        /// <summary>
        /// For an ID that is already registered, AddModulesToExistingHandler decides the outcome; a
        /// new ID is simply added.
        /// </summary>
        private bool RegisterHandler( HandlerDescriptor handler )
        {
            if( handler == null )
                return false;

            try
            {
                // register the unique ID with the handler type
                if( _applicationCache.RegisteredHandlers.ContainsKey( handler.UniqueID ) )
                {
                    // if we just add to an existing handle add to the handler
                    if( handler.AddModulesToExistingHandler == true )
                    {
                        // Merging keeps the first registered descriptor and passes each new module
                        // name to its AddModuleToHandle, and the new descriptor is dropped. For
                        // example, if ID "H" was first registered for module A, a later "H" with
                        // the flag and module B leaves the original "H" descriptor, which is given
                        // B.
                        foreach( string moduleName in handler.ModulesSupported )
                        {
                            _applicationCache.RegisteredHandlers[handler.UniqueID].AddModuleToHandle( moduleName );
                        }
                    }
                    else
                    {
                        // if it already exists, just update it
                        _applicationCache.RegisteredHandlers[handler.UniqueID] = handler;
                    }
                }
                else
                {
                    _applicationCache.RegisteredHandlers.Add( handler.UniqueID, handler );
                }
            }
            catch( Exception ex )
            {
                SmartAudioLog.Log( "RegisteredHandlers::RegisterHandler()", Severity.FATALERROR, "Failed to register handler", ex );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Get the unique handler ID
        /// </summary>
        /// <param name="controlModule"></param>
        /// <param name="forceSelection"></param>
        /// <returns></returns>
        public HandlerDescriptor GetHandler( String controlModule, string forceSelection )
        {
            try
            {
                // A forced selection overrides module matching. A whitespace-only string such as "
                // " counts as none and falls through to CanHandle, while "H2" returns the handler
                // with that ID or null, never a handler matched by module. A null forceSelection
                // throws on Trim, ends in the catch and returns null.
                if( forceSelection != string.Empty && forceSelection.Trim().Length!=0 )
                {
                    foreach( HandlerDescriptor handler in _applicationCache.RegisteredHandlers.Values )
                    {
                        if( forceSelection == handler.UniqueID )
                            return handler;
                    }

                    return null;
                }

                // Returns the first handler whose CanHandle accepts the module; when several
                // accept it, the cache's enumeration order decides which one comes first.
                foreach( HandlerDescriptor handler in _applicationCache.RegisteredHandlers.Values )
                {
                    if( handler.CanHandle( controlModule ) )
                        return handler;
                }
            }
            catch( Exception ex )
            {
                SmartAudioLog.Log( "RegisteredHandlers::GetHandler()", Severity.FATALERROR, "Failed to register handler", ex );
            }

            return null;
        }

        public ClientModuleDescriptor GetClientModule( string clientModule )
        {
            try
            {
                // Returns null when no registered module has the requested ID.
                foreach( ClientModuleDescriptor module in _applicationCache.RegisteredClientModules.Values )
                {
                    if( module.UniqueID == clientModule )
                        return module;
                }

            }
            catch( Exception ex )
            {
                SmartAudioLog.Log( "RegisteredHandlers::GetClientModule()", Severity.FATALERROR, ex );
            }
            return null;
        }

        public ApplicationDescriptor ApplicationDescriptor
        {
            get
            {
                // Null until an assembly carrying RegisterApplicationClientAttribute is queried.
                return _applicationCache.ApplicationDescriptor;
            }
        }

        public List<IFeatureFactory> AvailableFeatureFactories
        {
            get
            {
                return _availableFeatureFactories;
            }
        }

        /// <summary>
        /// Builds from the registered descriptors, so the Query steps must run first; it adds to
        /// the existing list without clearing it.
        /// </summary>
        public void CreateAvailableFeatureFactories()
        {
            foreach( FeatureFactoryDescriptor moduleDescriptor in _applicationCache.RegisteredFeatureFactories.Values )
            {
                try
                {
                    // A descriptor whose instance creation throws is skipped without logging, and
                    // the loop goes on with the rest.
                    IFeatureFactory fact = moduleDescriptor.CreateInstance() as IFeatureFactory;

                    _availableFeatureFactories.Add( fact );
                }
                catch( Exception )
                {
                }
            }
        }

        public Dictionary<string, object> GlobalObjects
        {
            get
            {
                return _globalObjects;
            }
        }

        /// <summary>
        /// An absent key is added; an existing key is overwritten only when replaceExisting is
        /// true, otherwise Dictionary.Add throws, which is logged and returns false. For example,
        /// registering key "k" twice with replaceExisting false returns true and then false, and
        /// the first object stays. A null key also returns false.
        /// </summary>
        public bool RegisterGlobalObject( string key, object dataObject, bool replaceExisting )
        {
            try
            {
                if( _globalObjects.ContainsKey( key ) && replaceExisting != false )
                {
                    _globalObjects[key] = dataObject;
                }
                else
                {
                    _globalObjects.Add( key, dataObject );
                }

                return true;
            }
            catch( Exception ex )
            {
                SmartAudioLog.Log( "ClientManager::RegisterGlobalObject()", Severity.FATALERROR, "Failed register global object ", ex );
            }

            return false;
        }

        #region ClientManagerPrivateVariables
        /// <summary>
        /// Public field holding the same object as Settings; RestoreToDefaults and
        /// UserSessionSwitchToUs read it directly.
        /// </summary>
        public SmartAudioSettings _settings;
        private SmartAudioConfiguration _configuration;
        /// <summary>
        /// Writing this field directly skips the OnWindowStateChanged event that the WindowState
        /// setter raises.
        /// </summary>
        public SmartAudioWindowState _windowState;
        #endregion ClientManagerPrivateVariables

        #region ClientManagerPublicVariables
        private CxSessionSwitchOption _currentSession;
        #endregion ClientManagerPublicVariables

        #region ClientManagerActions
        /// <summary>
        /// The value is only stored; nothing in this class reacts when it changes.
        /// </summary>
        public CxSessionSwitchOption CurrentSession
        {
            set { this._currentSession = value; }
            get { return this._currentSession; }
        }
        #endregion ClientManagerActions

        /// <summary>
        /// Implements SmartAudio.Core.Interfaces.IClientManager.ApplicationController
        /// </summary>
        public SmartAudio.Core.Interfaces.IApplicationController ApplicationController { get; set; }

        /// <summary>
        /// Does nothing when no subscriber is attached.
        /// </summary>
        public void ForceRestartApplication()
        {
            if (onRestartApplication != null)
            {
                onRestartApplication();
            }
        }

        /// <summary>
        /// Does nothing when no subscriber is attached.
        /// </summary>
        public void ActivateMainWindow()
        {
            if (onActivateMainWindow != null)
            {
                onActivateMainWindow();
            }
        }
    }
}
