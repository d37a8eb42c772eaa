namespace SmartAudio.Core.Client
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using SmartAudio.Core.Interfaces;


    /// <summary>
    /// Provides a base implementation for all jack pop ups with respect to simply jack selection. I am calling it generic in the context, that
    /// it is based upon a simple ItemSelector
    /// </summary>
    public class GenericTypeSelectorPopupClient<T, T1> : AudioClient, ITypeSelectorPopupClient
    {
        // callback function definition for the ShowNextJack event
        public event ShowNextTypeHandler OnShowNextTypeHandler;    
        // callback function definition for the IsTypePopupActiveHandler event
        public event IsTypePopupActiveHandler OnIsTypePopupActive;    
        // callback function definition for the ShowTypePopupHandler event
        public event ShowTypePopupHandler OnShowTypePopupHandler;    
        // callback function definition for the DismissPopupHandler event
        public event DismissTypePopupHandler OnDismissTypePopupHandler;

        public event IsJackPopupEditingHandler OnIsTypePopupEditing;
 
        ///<summary>
        ///list of all audio jacks, enables access to invidual audio jacks and their properties.
        ///</summary>
        public AudioJackEnumerator _audioJackEnumerator;

        ///<Summary>
        ///track all the jack pop up event in to queue waiting for view to present it to user.
        ///</Summary>
        private JackStatusQueue _jackStatusQueue;

        ///<summary>
        ///This selector will be used fro getting data.
        ///</summary>
        private ItemSelector<T, T1> _typeSelector;

        public GenericTypeSelectorPopupClient(CxHDAudioAPILib.CxHDAudioFactory audioFactory, AudioJackEnumerator audioJackEnumerator, ItemSelector<T,T1> itemSelector)
            : this("Generic Type Selector Popup Client", audioFactory, audioJackEnumerator, itemSelector)
        {
        }

        public GenericTypeSelectorPopupClient(String uniqueID, CxHDAudioAPILib.CxHDAudioFactory audioFactory,AudioJackEnumerator audioJackEnumerator, ItemSelector<T, T1> itemSelector)
            : base(uniqueID, audioFactory)
        {
            IsRootItem = true;
            IsChild = false;
            
            _jackStatusQueue = new JackStatusQueue();

            // The client subscribes its own queue handler, so every enqueue in OnJackStatusChanged
            // also drives the queue. Jack events themselves are subscribed only once ClientManager
            // is first assigned.
            OnShowNextTypeHandler += new ShowNextTypeHandler(GenericTypeSelectorPopupClient_OnShowNextJackHandler);

            _audioJackEnumerator = audioJackEnumerator;

            _typeSelector = itemSelector;
        }

        ///<summary>
        ///to be overridden by inherited objects to decide on pop up behavior
        /// basically it is a check to see Is particular pop up shown or hidden
        ///</summary> 
        public virtual bool IsShowPopupEnabled(IAudioJackInformation audioJackInfo)
        {
            // The base returns false, so OnJackStatusChanged ignores every jack unless a derived
            // class overrides this.
            return false;
        }
        
        ///<summary>       
        ///this event handler takes care of updating the Queue and launching the popup whatever is pending in it.
        ///This event handler will get invoked every time when a connection change event is thown by event handler. 
        ///</summary>
        ///<param name = "audioJackInfo">AudioJackInformation : jack on which this event is fired.</param>
        private void GenericTypeSelectorPopupClient_OnShowNextJackHandler(AudioClient audioJackInfo, CxHDAudioAPILib.CxJackPluginStatus newStatus)
        {
            // With several subscribers, only the last handler's return value from
            // OnIsTypePopupActive is used. The else branch invokes it a second time, and that call
            // may answer differently.
            try
            {
                // If there are any active pop ups...
                // It is the job of ShowPluggedJack popup view to register for this callback
                // function and be alerted to the fact that the jack should be shown the next time
                // around.
                if (OnIsTypePopupActive != null)
                {
                    // Oh yes u are.. Please show the next jack...
                    if (!OnIsTypePopupActive(audioJackInfo, newStatus))
                    {
                        ShowNextPluggedJack();
                    }
                    // Well, if we are in the main queue and all other conditions have met
                    // this is when we need to show the actual message. Since the 
                    // Show method of thje appropriate window would have been registered
                    // with the callback, the windows themselves will exactly what needs
                    // to be done in response to the Callback. So, now for clarification,
                    // the client will be alerted when the '_edits' need to be made. The function
                    // that makes the Edits (at the simplest level) is the only function that
                    // needs to be registered as a callback and nothing more needs to be done now.
                    else if (newStatus == CxHDAudioAPILib.CxJackPluginStatus.kConnected && OnIsTypePopupActive(audioJackInfo, newStatus))
                    {
                        // OnDismissTypePopupHandler is invoked without a null check, so it must be
                        // subscribed whenever OnIsTypePopupActive is; otherwise the
                        // NullReferenceException is logged.
                        OnDismissTypePopupHandler(audioJackInfo, newStatus);
                    }
                }
            }
            catch (Exception exp)
            {
                SmartAudioLog.Log("GenericTypeSelectorPopupClient::GenericTypeSelectorPopupClient_OnShowNextJackHandler()", Severity.FATALERROR, exp);
            }
        }

        // an object type for now..
        public object ItemsCollection 
        { 
            get 
            {
                return _typeSelector.ItemsCollection;
            }            
        }

        public object SelectedItem
        {
            get
            {
                return _typeSelector.SelectedItem;
            }

            set
            {
                // The cast is not guarded here. A value of another type throws
                // InvalidCastException, and null with a value-type T throws
                // NullReferenceException, both to the caller.
                _typeSelector.SelectedItem = (T) value;
                _typeSelector.FirePropertyChanged("SelectedValue");
            }
        }

        #region double dependencies

        /// <summary>
        /// This notification subscription is done by the UI and would have to be 
        /// forwarded on to it's members...
        /// </summary>
        /// <param name="propertyChanged"></param>
        public override void SubscribeToPropertyChanges(System.ComponentModel.PropertyChangedEventHandler propertyChanged)
        {
            // The same handler receives notifications from both the selector and this client, so
            // it can see "SelectedItem" from either. Unsubscribing must mirror this.
            _typeSelector.SubscribeToPropertyChanges(propertyChanged);
            base.SubscribeToPropertyChanges(propertyChanged);
        }

        public override void UnsubscribeFromPropertyChanges(System.ComponentModel.PropertyChangedEventHandler propertyChanged)
        {
            _typeSelector.UnsubscribeFromPropertyChanges(propertyChanged);
            base.UnsubscribeFromPropertyChanges(propertyChanged);
        }

        #endregion

        public ItemSelector<T, T1> TypeSelector 
        {
            get 
            {
                return _typeSelector;
            }
        }

        public override IClientManager ClientManager 
        {
            get
            {
                return base.ClientManager;
            }

            set
            {
                // if the client manager is set then no problem.
                if (base.ClientManager == null)
                {
                    // Only an assignment made while ClientManager is null takes effect, so jack
                    // subscriptions are made once and later assignments are ignored. Assigning
                    // null while it is still null subscribes anyway and leaves the next assignment
                    // free.
                    base.ClientManager = value;
                    // ...listen to Jack sense events only now...
                    ListenToJackSenseEvents();
                }
            }
        }

        public AudioJackEnumerator AudioJackEnumerator
        {
            get
            {
                return _audioJackEnumerator;
            }
        }

        /// <summary>
        /// function to enable to listen to all the audio jack plugstatus change notifications. So whenever an audio jack
        /// is plugged in or plugged out an event is thrown which can be handled by the our application.
        /// any function (i.e., delegate function in our case) registered with the underlying Jack Sense Listener object
        /// is called whenever a "REAL" state change happens.
        /// </summary>
        public void ListenToJackSenseEvents()
        {
            try
            {
                // Each element is cast to AudioJackInformationClient. One element of another type
                // throws, is logged, and leaves the remaining jacks unsubscribed. The base
                // SubscribeToJackEvents does nothing.
                foreach (AudioJackInformationClient jackClient in _audioJackEnumerator.AvailableAudioJacks)
                {
                    SubscribeToJackEvents(jackClient);
                }
            }
            catch (Exception exp)
            {
                SmartAudioLog.Log("GenericTypeSelectorPopupClient::ListenToJackSenseEvents()", Severity.FATALERROR, exp);
            }
        }

        /// <summary>
        /// Event Handler function for jack sense events, subscription.
        /// To be overridden by the inherited object to give specific behavior
        /// </summary>
        /// <param name="jackClient"></param>
        public virtual void SubscribeToJackEvents(AudioJackInformationClient jackClient)
        {
        }

        /// <summary>
        /// DoSubscription ( uh by the way that comment is correct ...!! )
        /// Just picks up the callback for the OnJackStatusChanged
        /// </summary>
        /// <param name="jackClient">The jack client</param>
        public virtual void DoSubscription(AudioJackInformationClient jackClient)
        {
            // Calling this twice for the same jack adds the handler twice, and each status change
            // is then processed twice.
            jackClient.OnJackStatusChanged += new JackStatusChangedHandler(OnJackStatusChanged);
        }

        /// <summary>
        /// this is to enable jack client to be able to notify its change in connection status.
        /// Attach this function as a callback with audio jack information object this is where
        /// resides the status of the jack.
        /// </summary>
        /// <param name="audioJackInfo"></param>
        /// <param name="newStatus"></param>
        public void OnJackStatusChanged(IAudioJackInformation audioJackInfo, CxHDAudioAPILib.CxJackPluginStatus newStatus)
        {
            try
            {
                // OnIsTypePopupActive is invoked below without a null check, so it must be
                // subscribed whenever this filter passes; otherwise the exception is logged and
                // the event dropped.
                if (!this.IsShowPopupEnabled(audioJackInfo))
                {
                    // Because derived classes may wish to use this notification
                    // however may wish to keep the Callback alive for longer. The function
                    // is virtual to enable sensitive behavior to unsubscribe etc.
                    return;
                }            

                if (newStatus == CxHDAudioAPILib.CxJackPluginStatus.kConnected)
                {
                    // Well if the jack is already in queue then we can safely ignore the state change 
                    // to connected...
                    // also, ignore if the current jack popup is visible....
                    if (!_jackStatusQueue.IsAlreadyQueued(audioJackInfo) && this.OnIsTypePopupActive(audioJackInfo as AudioClient, newStatus) == false)
                    {
                        // A connect is processed only if that jack is already queued or a popup is
                        // active. A fresh connect with no popup showing is ignored.
                        return;
                    }
                }

                // if the popup to be shown...
                if (this.OnIsTypePopupActive(audioJackInfo as AudioClient, newStatus) == true)
                {
                    // An active popup with a connect is dismissed and the event is still queued.
                    // An active popup with any other status drops the event.
                    if (newStatus == CxHDAudioAPILib.CxJackPluginStatus.kConnected)
                    {
                        // just dismiss the (existing) popup...
                        OnDismissTypePopupHandler(audioJackInfo as AudioClient, newStatus);
                    }
                    else
                    {
                        // What the hell are we doing here then...?
                        return;
                    }
                }

                // Add to the queue...
                _jackStatusQueue.UpdateQueue((int)audioJackInfo.AudioJackConfig.PortID, newStatus, audioJackInfo);

                // Well if the user has not set it to "Dont Show" anymore
                // Just Fire the call back...
                if (OnShowNextTypeHandler != null)
                {
                    // Raising after the enqueue lets the queue handler, which the constructor
                    // subscribed, act on the entry just added.
                    OnShowNextTypeHandler(audioJackInfo as AudioClient, newStatus);            
                }
            }

            catch (Exception exp)
            {
                SmartAudioLog.Log("GenericTypeSelectorPopupClient::jackClient_OnJackStatusChanged()", Severity.FATALERROR, exp);
            }
        }

        /// <summary>
        /// virtual properties provides the flexibility to either show a pop up window or hide it
        /// if show is true , pop up will be shown, else it will not be shown.        
        /// </summary>
        public virtual bool ShowJackPopup
        {
            get
            {
                // The base always returns true and ignores assignments.
                return true;
            }
            set
            {
                // Not Impplemented
            }
        }

        /// <summary>
        /// property to enable or disable the hyperlink that appears inside jack pop up windows.
        /// This link helps user to be able to navigate to speaker configuration / headphone panel
        /// from the jack pop up window.
        /// </summary>
        public virtual string LinkTextToMainPage
        {
            get
            {
                return "Speaker Setup ...";
            }
        }

        // Overridden to change locations names.
        // can be overridden in derived classes to just
        // hook into the Event...
        public override bool OnLanguageChanged(object reserved)
        {
            this.FirePropertyChanged("LocationName");       
            return base.OnLanguageChanged(reserved);
        }

        public void ShowNextPluggedJack()
        {
            try
            {
                // At most one entry is taken per call.
                if (_jackStatusQueue.CurrentQueue.Count > 0)
                {
                    // what if what you want to do is not complete right now?
                    if (OnIsTypePopupEditing == null || OnIsTypePopupEditing() == true)
                    {
                        return;
                    }

                    // The entry is dequeued before its status is checked, so connected entries are
                    // discarded without showing a popup.
                    JackStatusInfo nextJackStatusInfo = _jackStatusQueue.CurrentQueue.Dequeue();

                    if (nextJackStatusInfo.NewStatus == CxHDAudioAPILib.CxJackPluginStatus.kDisconnected)
                    {
                        // Can you please show the jack popup....
                        if (this.OnShowTypePopupHandler != null && nextJackStatusInfo.AudioJackInformation.ShowJackPopup)
                        {
                            // Sleep for a second to provide some margin for the user to
                            // change his mind and reinsert the jack...
                            Thread.Sleep(1000);
                            // The sleep blocks the thread that raised the jack status event for a
                            // full second. The handler receives this client, not the jack.
                            OnShowTypePopupHandler(this, nextJackStatusInfo.NewStatus); 
                        }                        
                    }
                }
            }

            catch (Exception exp)
            {
                SmartAudioLog.Log("GenericTypeSelectorPopupClient::ShowNextPluggedJack()", Severity.FATALERROR, exp);
            }     
        }

        /// <summary>
        /// This is the popup message...
        /// </summary>
        public virtual string PopupMessage
        {
           get
           {
               // The message comes from localized resources. Assignments are ignored.
               return SmartAudio.Localization.Properties.Resources.SA_DESC_RestoreDefaults;
           }
           set
           {
               //do nothing
           }
        }

        public virtual string PopupSettingsMessage
        {
            get
            {
                return string.Empty;
            }
            set
            {
                //do nothing
            }
        }
    }
}
