/*
 * Base module that holds identity strings with property-change notification, an optional audio
 * factory fixed at construction, and a client manager reference. Each instance weakly subscribes
 * to the static restore-to-defaults and user-session-switch events. When either event fires, the
 * call is marshalled synchronously onto the WPF dispatcher and routed to a virtual hook that
 * derived modules override.
 */
using System.ComponentModel;
using SmartAudio.Core.Interfaces;
using CxHDAudioAPILib;
using System.Windows;

namespace SmartAudio.Core.Client
{
    public abstract class ClientModule : INotifyPropertyChanged, IClientModule
    {
        private string _uniqueID = null;
        private string _shortName = null;
        private string _friendlyName = null;
        private string _description = null;
        private CxHDAudioFactory _audioFactory = null;
        /// <summary>
        /// The public field behind the virtual ClientManager property. The finalizer tests this
        /// field, not the property.
        /// </summary>
        public IClientManager _clientManager = null;
        // The static ClientManager subscriptions, which reach this instance only through a weak reference
        private RestoreToDefaultsHandler _restoreToDefaultsHandler;
        private UserSessionSwitchToUsHandler _userSessionSwitchToUsHandler;

        #region " member inits "
        /// <summary>
        /// Subscribes to the static ClientManager events before any manager is assigned. The
        /// handlers marshal onto the WPF dispatcher, so Application.Current must exist when these
        /// events fire. The subscriptions hold this instance weakly, so a dropped module is
        /// collected.
        /// </summary>
        public ClientModule(string uniqueID, CxHDAudioFactory audioFactory)
        {
            // This goes through the setter, which calls FirePropertyChanged. No handler can be
            // attached yet, so nothing is raised.
            this.UniqueID = uniqueID;
            _audioFactory = audioFactory;

            // If the module is collected while its handler is still attached, the lambda sees a
            // null target and returns without touching the dispatcher.
            System.WeakReference weakModule = new System.WeakReference(this);
            _restoreToDefaultsHandler = settings =>
            {
                ClientModule module = weakModule.Target as ClientModule;
                if (module != null)
                    module._clientManager_OnRestoreToDefaults(settings);
            };
            _userSessionSwitchToUsHandler = settings =>
            {
                ClientModule module = weakModule.Target as ClientModule;
                if (module != null)
                    module._clientManager_OnUserSessionSwitchToUs(settings);
            };
            SmartAudio.Core.ClientManager.OnRestoreToDefaults += _restoreToDefaultsHandler;
            SmartAudio.Core.ClientManager.OnUserSessionSwitchToUs += _userSessionSwitchToUsHandler;
        }

        /// <summary>
        /// Unsubscribes only when a manager was assigned, though the constructor subscribed
        /// unconditionally. A finalizer runs on the finalizer thread.
        /// </summary>
        ~ClientModule()
        {
            if (_clientManager != null)
            {
                SmartAudio.Core.ClientManager.OnRestoreToDefaults -= _restoreToDefaultsHandler;
                SmartAudio.Core.ClientManager.OnUserSessionSwitchToUs -= _userSessionSwitchToUsHandler;
            }
        }
        #endregion

        #region " IClientModule Members "
        /// <summary>
        /// Each identity setter raises PropertyChanged on every assignment, with no equality check.
        /// </summary>
        public string UniqueID
        {
            get
            {
                return _uniqueID;
            }
            set
            {
                _uniqueID = value;
                FirePropertyChanged("UniqueID");
            }
        }

        public string ShortName
        {
            get
            {
                return _shortName;
            }
            set
            {
                _shortName = value;
                FirePropertyChanged("ShortName");
            }
        }

        public string FriendlyName
        {
            get
            {
                return _friendlyName;
            }
            set
            {
                _friendlyName = value;
                FirePropertyChanged("FriendlyName");
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
                FirePropertyChanged("Description");
            }
        }

        /// <summary>
        /// Only the constructor sets this. It is null when the constructor received null.
        /// </summary>
        public CxHDAudioFactory AudioFactory
        {
            get
            {
                return _audioFactory;
            }
        }
        #endregion

        #region " INotifyPropertyChanged Members "
        public event PropertyChangedEventHandler PropertyChanged = null;
        /// <summary>
        /// Raises PropertyChanged only when at least one handler is attached. Called without a name,
        /// it names the calling property.
        /// </summary>
        public void FirePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region " IClientModule: Implementation "
        virtual public IClientManager ClientManager
        {
            get
            {
                return _clientManager;
            }
            set
            {
                _clientManager = value;
            }
        }
        #endregion

        #region " Event Handler: Restore To Defaults "
        private void _clientManager_OnRestoreToDefaults(SmartAudioSettings smartAudioSettings)
        {       // invoke through dispatcher 
            // Dispatcher.Invoke runs the handler synchronously on the UI thread and blocks the
            // thread that raised the static event until OnRestoreToDefaults returns. The bool
            // result is dropped.
            System.Windows.Application.Current.Dispatcher.Invoke(new RestoreToDefaults(_OnRestoreToDefaultsHandler), new object[] { smartAudioSettings });
        }
        private bool _OnRestoreToDefaultsHandler(SmartAudioSettings smartAudioSettings)
        {
            return OnRestoreToDefaults(smartAudioSettings);
        }
        /// <summary>
        /// The default hook returns true; derived modules override it to respond to the settings.
        /// </summary>
        virtual public bool OnRestoreToDefaults(SmartAudioSettings smartAudioSettings)
        {
            return true;
        }
        #endregion

        #region " Event Handler: User Session Switch to Us "
        private void _clientManager_OnUserSessionSwitchToUs(SmartAudioSettings smartAudioSettings)
        {       // invoke through dispatcher 
            // Uses the same synchronous marshalling as restore-to-defaults and ends in the virtual
            // OnUserSessionSwitchToUs.
            System.Windows.Application.Current.Dispatcher.Invoke(new UserSessionSwitchToUs(_OnUserSessionSwitchToUs), new object[] { smartAudioSettings });
        }

        private bool _OnUserSessionSwitchToUs(SmartAudioSettings smartAudioSettings)
        {
            return OnUserSessionSwitchToUs(smartAudioSettings);
        }

        virtual public bool OnUserSessionSwitchToUs(SmartAudioSettings smartAudioSettings)
        {
            return true;
        }
        #endregion
    }
}
