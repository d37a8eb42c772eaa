using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Threading;

namespace SmartAudio.Core.Mediator
{
    /// <summary>
    /// The AudioMediator is a singleton guaranteeing that the call to NotifyColleagues will occur
    /// within the application domain.  
    /// </summary>
    /// <remarks>
    /// The AudioMediator acts as a go between for notification between the various View Models
    /// </remarks>
    public class AudioMediator : DispatcherObject
    {
        #region Private Data Members
        /// <summary>
        /// The instance of a AudioMediator class.
        /// </summary>
        private static AudioMediator _Instance;
        /// <summary>
        /// The map container that keeps track of messages
        /// </summary>
        private readonly MessageToActionsMap _messageToCallbacksMap;

        #endregion Private Data Members

        #region Construction
        /// <summary>
        /// Create AudioMediator instance.
        /// </summary>
        public AudioMediator()
        {
            // Only the first instance initializes the map and becomes Instance. Any later instance
            // has a null map, and its methods fail.
            if (_Instance == null)
            {
                // Reading Dispatcher ties the mediator to the thread that constructed it.
                // NotifyColleagues marshals callbacks back to that thread.
                _ = this.Dispatcher;
                this._messageToCallbacksMap = new MessageToActionsMap();
                _Instance = this;
            }
        }
        #endregion Construction

        #region Properties

        /// <summary>
        /// Instance Of The AudioMediator Class.
        /// </summary>
        public static AudioMediator Instance
        {
            get
            {
                // This is null until something constructs an AudioMediator. Callers must create
                // one first, on the UI thread.
                return _Instance;
            }
        } // Instance

        #endregion

        #region Public methods
        /// <summary>
        ///  Function to register interest with the AudioMediator.  This function
        ///  creates a WeakAction of the callback and gets indexed by the message
        /// </summary>
        /// <param name="message">is hashed into the Dictionary and gets a WeakReference of the callback</param>
        /// <param name="callback">is the callback to be registered</param>
        public void Register(object message, Action<object> callback)
        {
            if (message == null)
            {
                // These checks only log. Null input still reaches AddAction, which rejects it and
                // logs again.
                SmartAudioLog.Log("SmartAudio.Core.Mediator.AudioMediator::Register()", Severity.INFORMATION, "Null message encountered");
            }
            if (callback == null)
            {
                SmartAudioLog.Log("SmartAudio.Core.Mediator.AudioMediator::Register()", Severity.FATALERROR, "Null callback encountered");
            }
            // This throws NullReferenceException when callback is null, because it is checked
            // before the map can reject it. A null Target means a static method, which the weak
            // reference would treat as already collected.
            if (callback.Target == null)
            {
                SmartAudioLog.Log("SmartAudio.Core.Mediator.AudioMediator::Register()", Severity.FATALERROR, "Null target encountered");
            }
            this._messageToCallbacksMap.AddAction(message, callback);
        } // Register(...)

        /// <summary>
        ///  Function to unregister interest with the AudioMediator. The matching
        ///  registered action keyed on the message is removed.
        /// </summary>
        /// <param name="message">is the unique id registered with the AudioMediator earlier</param>
        /// <param name="callback">is the callback that needs unregistering</param>
        public void Unregister(object message, Action<object> callback)
        {
            try
            {
                if (message == null)
                {
                    SmartAudioLog.Log("SmartAudio.Core.Mediator.AudioMediator::Unregister()", Severity.INFORMATION, "Null message encountered");
                }
                if (callback == null)
                {
                    SmartAudioLog.Log("SmartAudio.Core.Mediator.AudioMediator::Unregister()", Severity.INFORMATION, "Null callback encountered");
                }
                if (callback != null && callback.Target == null)
                {
                    SmartAudioLog.Log("SmartAudio.Core.Mediator.AudioMediator::Unregister()", Severity.INFORMATION, "Null target encountered");
                }
                // A null message makes the dictionary lookup throw. The surrounding catch logs
                // that instead of propagating it.
                this._messageToCallbacksMap.RemoveAction(message, callback);
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SmartAudio.Core.Mediator.AudioMediator::Unregister()", Severity.FATALERROR, e.Message);
            }
        } // Unregister(...)

        /// <summary>
        /// Unregister all the actions associated with a particular message
        /// </summary>
        /// <param name="message"></param>
        public void UnregisterAll(object message)
        {
            if (message == null)
            {
                SmartAudioLog.Log("SmartAudio.Core.Mediator.AudioMediator::UnregisterAll()", Severity.INFORMATION, "Null message encountered");
            }
            this._messageToCallbacksMap.RemoveAllActions(message);
        }

        /// <summary>
        ///  Function to notify registered colleagues.  This can be called from anywhere, but will
        ///  be invoked on the dispatcher thread.
        /// </summary>
        /// <param name="message"></param>
        public void NotifyColleagues(object message)
        {
            this.NotifyColleagues(message, null);
        }

        /// <summary>
        ///  Function to notify registered colleagues.  This can be called from anywhere, but will
        ///  be invoked on the dispatcher thread.
        /// </summary>
        /// <param name="message">is the unique id registered with the AudioMediator earlier</param>
        public void NotifyColleagues(object message, object parameter)
        {
            try
            {
                if (this.CheckAccess() == false)
                {
                    // Calls from other threads are re-queued at Send priority onto the owning
                    // dispatcher and return at once, so cross-thread notification is asynchronous.
                    this.Dispatcher.BeginInvoke(new Action(() => { this.NotifyColleagues(message, parameter); }), DispatcherPriority.Send, new object[0]);
                    return;
                }

                // A fresh list of strong delegates is built here, so callbacks can register or
                // unregister during dispatch without disturbing the stored lists.
                List<Action<Object>> actions = this._messageToCallbacksMap.GetActions(message);
                if (actions != null)
                {
                    // An exception in one callback stops the remaining callbacks for this message.
                    // The catch below logs it and does not rethrow.
                    actions.ForEach(action => { action(parameter); });
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SmartAudio.Core.Mediator.AudioMediator::NotifyColleagues()", Severity.FATALERROR, e);
            }
        }
        #endregion Public Methods
    }

    /// <summary>
    /// The MessageToActionsMap is the core container of the AudioMediator. Its
    /// purpose is to act as a central storehouse of the sent in action callbacks
    /// keyed by a message.
    /// </summary>
    class MessageToActionsMap
    {
        #region Constructor
        readonly Dictionary<object, List<WeakAction>> _map;

        /// <summary>
        /// Constructor
        /// </summary>
        internal MessageToActionsMap()
        {
            // Keys are compared with the message object's own Equals and GetHashCode.
            this._map = new Dictionary<object, List<WeakAction>>();
        }
        #endregion Constructor

        /// <summary>
        /// This method adds the callback to the internal stringToAction map after wrapping
        /// it in a WeakReference.
        /// </summary>
        /// <param name="message">is the unique id registered with the AudioMediator earlier
        /// These message Ids are the index in the Dictionary. Actions are stored in a list of WeakActions.
        /// The callbacks are wrapped in a WeakReference thereby giving the garbage collector control
        /// over the destruction of the callback.
        /// </param>
        /// <param name="callback">Callback that is sent in takes one parameter and does not return anything</param>
        internal void AddAction(object message, Action<Object> callback)
        {
            try
            {
                if (message == null)
                {
                    SmartAudioLog.Log("SmartAudio.Core.Mediator.MessageToActionsMap::AddAction()", Severity.WARNING, "Null message encountered");
                    throw new ArgumentNullException("message");
                }

                if (callback == null)
                {
                    SmartAudioLog.Log("SmartAudio.Core.Mediator.MessageToActionsMap::AddAction()", Severity.WARNING, "Null callback encountered");
                    throw new ArgumentNullException("callback");
                }

                // Registering the same callback twice adds two entries, and it is then invoked
                // twice per notification.
                if (this._map.ContainsKey(message) == false)
                {
                    this._map[message] = new List<WeakAction>();
                }

                this._map[message].Add(new WeakAction(callback));
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SmartAudio.Core.Mediator.MessageToActionsMap::AddAction()", Severity.FATALERROR, e.Message, e);
            }

        }

        /// <summary>
        /// This method removes the callback from the internal stringToAction map.
        /// </summary>
        /// <param name="message">is the unique id registered with the AudioMediator earlier</param>
        /// <param name="callback">Callback to be removed. Callback takes one parameter and does not return anything.</param>
        internal void RemoveAction(object message, Action<object> callback)
        {
            try
            {
                // A null message throws in ContainsKey. The caller's catch handles it.
                if (this._map.ContainsKey(message) == false)
                {
                    SmartAudioLog.Log("SmartAudio.Core.Mediator.MessageToActionsMap::RemoveAction()", Severity.WARNING, "Message not found -> " + message.ToString());
                    return;
                }

                WeakAction weakAction = null;
                foreach (WeakAction action in this._map[message])
                {
                    // Delegates compare by target and method. Only the first match is removed, so
                    // a duplicate registration needs one call per copy.
                    if (action.Action == callback) { weakAction = action; break; }
                }
                // weakAction stays null when nothing matched. The list cannot contain null, so
                // this guards that case.
                if (this._map[message].Contains(weakAction) == false)
                {
                    SmartAudioLog.Log("SmartAudio.Core.Mediator.MessageToActionsMap::RemoveAction()", Severity.WARNING, "Message not found -> " + message.ToString());
                    // Only a weak reference to the callback's target is stored, so an entry whose
                    // target was collected no longer matches and is dropped on the next lookup.
                    return;
                }
                this._map[message].Remove(weakAction);
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SmartAudio.Core.Mediator.MessageToActionsMap::AddAction()", Severity.FATALERROR, e.Message, e);
            }
        }


        /// <summary>
        /// This method removes all the callbacks of a message from the internal stringToAction map.
        /// </summary>
        /// <param name="message">is the unique id registered with the AudioMediator earlier</param>
        internal void RemoveAllActions(object message)
        {
            try
            {
                // A null message throws here, and the catch logs it. An unknown message is
                // silently ignored.
                if (this._map.ContainsKey(message) == false)
                {
                    return;
                }
                this._map.Remove(message);
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SmartAudio.Core.Mediator.MessageToActionsMap::AddAction()", Severity.FATALERROR, e.Message, e);
            }
        }

        /// <summary>
        /// Gets the list of actions keyed on the message passed and returns each
        /// callback associated with each WeakAction contained in the list. 
        /// </summary>
        /// <param name="message">is the unique id registered with the AudioMediator earlier</param>
        /// <returns>List of all the actions registered against a message</returns>
        internal List<Action<Object>> GetActions(object message)
        {
            if (message == null)
            {
                SmartAudioLog.Log("SmartAudio.Core.Mediator.MessageToActionsMap::GetActions()", Severity.WARNING, "Null message encountered");
                return null;
            }

            if (this._map.ContainsKey(message) == false)
            {
                SmartAudioLog.Log("SmartAudio.Core.Mediator.MessageToActionsMap::GetActions()", Severity.INFORMATION, "No colleagues found: " + message.ToString());
                return null;
            }
            List<Action<object>> actions = null;
            try
            {
                List<WeakAction> weakActions = this._map[message];
                actions = new List<Action<object>>();
                // Dead entries are removed in place. The index is decremented so that the element
                // shifted into slot i is not skipped.
                for (int i = 0; i < weakActions.Count; i++)
                {
                    WeakAction weakAction = weakActions[i];
                    if (weakAction.IsAlive == false)
                    {
                        weakActions.RemoveAt(i);
                        i--;
                        continue;
                    }
                    // CreateAction may return null if the delegate cannot be rebuilt. A null entry
                    // would then fail when invoked.
                    actions.Add(weakAction.CreateAction());
                }

                // A message whose callbacks have all been collected is dropped, so the next lookup
                // logs "No colleagues found".
                this.RemoveMessageIfNecessary(weakActions, message);
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SmartAudio.Core.Mediator.MessageToActionsMap::GetActions()", Severity.FATALERROR, e.Message, e);
                return null;
            }
            
            return actions;
        }

        /// <summary>
        /// Private function to remove a message id from the internal
        /// dictionary of stringToAction if all the callbacks have
        /// been garbage collected.
        /// </summary>
        /// <param name="weakActions"></param>
        private void RemoveMessageIfNecessary(List<WeakAction> weakActions, object message)
        {
            if (weakActions.Count == 0)
            {
                this._map.Remove(message);
            }
        }
    }

    /// <summary>
    /// As the name implies, WeakAction is a WeakReference wrapper around the sent
    /// in callback.
    /// </summary>
    class WeakAction : WeakReference
    {
        /// <summary>
        /// MethodInfo of the callback. All callbacks take one parameter and do not return any object. 
        /// </summary>
        readonly MethodInfo _method;
        Action<Object> _action;

        public Action<Object> Action
        {
            get
            {
                object target = this.Target;
                return target == null ? null : Delegate.CreateDelegate(typeof(Action<Object>), target, this._method) as Action<Object>;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="action">Callback takes one parameter and does not return anything.</param>
        internal WeakAction(Action<object> action) : base(action.Target)
        {
            // Only the method is kept here. The target is held solely by the base weak
            // reference, so it can be collected.
            this._method = action.Method;
        }

        /// <summary>
        /// This function returns the actual callback as a Action Type. Callback takes
        /// one parameter and does not return anything.
        /// </summary>
        /// <returns>Returns callback</returns>
        internal Action<object> CreateAction()
        {
            if (this.IsAlive == false)
            {
                return null;
            }
            try
            {
                // The delegate is rebuilt by method name on the live target. This fails for static
                // methods or overloaded names, and lambdas bind to their compiler closure
                // instance.
                return Delegate.CreateDelegate(typeof(Action<Object>), this.Target, this._method.Name) as Action<Object>;
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SmartAudio.Core.Mediator.WeakAction::CreateAction()", Severity.FATALERROR, "Failed to create message callback delegate" + e.Message, e);
                return null;
            }
        }
    }
}
