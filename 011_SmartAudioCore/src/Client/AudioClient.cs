/*
 * Forms a tree of audio feature clients. Each node carries availability flags, a handler name,
 * branding and a list of child clients, and links back to its parent. Children are attached
 * through AddChildItem, which brackets the insertion with notifications to each feature factory
 * the client manager reports as still adding features, or through SimpleAddChildItem, which sends
 * none. CreateItem looks up a module descriptor by name through the client manager and
 * instantiates it. The availability setters raise one shared change event, and a weakly held
 * subscription to the static language-change event runs the virtual OnLanguageChanged hook before
 * this instance's own listeners.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using SmartAudio.Core.Interfaces;
using CxHDAudioAPILib;
using SmartAudio.Localization;
using System.Windows;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// Abstract base for feature nodes. Derived clients supply behaviour by overriding the virtual
    /// hooks and properties, while the tree and notification plumbing stay here.
    /// </summary>
    public abstract class AudioClient : ClientModule, ICollectionItemOverride, IAudioClient
    {
        #region " vars "
        public BrandingInformation _branding = null;
        /// <summary>
        /// The live child list, which ChildItemObjects returns as-is and both add methods append
        /// to. Nothing checks for duplicates, so adding the same item twice lists it twice.
        /// </summary>
        public List<AudioClient> _subFeatures = new List<AudioClient>();
        /// <summary>
        /// The flags start true, so a new client counts as installed, enabled, available and
        /// visible until told otherwise. Only the matching property setters raise
        /// OnFeatureAvailabilityChanged; writing these public fields directly raises nothing.
        /// </summary>
        public bool _isFeatureInstalled = true;
        public bool _IsFeatureEnabled = true;
        public bool _isFeatureAvailable = true;
        public bool _isFeatureVisible = true;    
        // User defined custom control
        public string _handler = string.Empty;
        /// <summary>
        /// Backing field of CollectionItemType. It is empty by default, so the CreateItem overload
        /// without a name returns null until a type name is assigned.
        /// </summary>
        private string _overridenHandler = string.Empty;
        // Parent Item
        public IAudioClient _parentItem = null;

        // Mark Child Item
        public bool _isChild = true;

        // The language-change subscription, which reaches this instance only through a weak reference
        private LanguageChangedHandler _languageChangedHandler;
        #endregion

        #region " member inits "
        /// <summary>
        /// Subscribes to the static language-change event. The subscription holds this instance
        /// weakly, so a dropped client is collected and its finalizer unsubscribes.
        /// </summary>
        public AudioClient(string uniqueID, CxHDAudioFactory audioFactory): base(uniqueID, audioFactory)
        {
            // The lambda captures only this weak reference and not this, so the static event does
            // not keep the client alive. After collection the lambda finds a null target and does
            // nothing until the finalizer detaches it.
            WeakReference weakClient = new WeakReference(this);
            _languageChangedHandler = reserved =>
            {
                AudioClient client = weakClient.Target as AudioClient;
                if (client != null)
                    client.SmartAudioStringTable_OnLanguageChanged(reserved);
            };
            // Every instance subscribes here, including driverless ones built through the
            // single-argument constructor.
            SmartAudioStringTable.OnLanguageChanged += _languageChangedHandler;
        }

        /// <summary>
        /// A client that doesn't talk to the driver.
        /// </summary>
        public AudioClient(string uniqueID) : this(uniqueID, null)
        {
        }

        ~AudioClient() 
        {
            // This removes the same delegate instance stored by the constructor. A newly built
            // lambda would not match, and the stale handler would stay on the static event.
            SmartAudioStringTable.OnLanguageChanged -= _languageChangedHandler;
        }

        /// <summary>
        /// Forwards to ClientModule.PropertyChanged. It is virtual so a derived client can route
        /// subscribers elsewhere.
        /// </summary>
        virtual public void SubscribeToPropertyChanges(PropertyChangedEventHandler propertyChanged)
        {
            this.PropertyChanged += propertyChanged;
        }

        virtual public void UnsubscribeFromPropertyChanges(PropertyChangedEventHandler propertyChanged)
        {
            this.PropertyChanged -= propertyChanged;
        }
        #endregion

        #region " Events: SmartAudioStringTable_OnLanguageChanged"
        /// <summary>
        /// The virtual OnLanguageChanged runs first, so a derived client refreshes its own state
        /// before outside listeners on OnLanguageChangedHandler are called. The hook's return value
        /// is ignored.
        /// </summary>
        void SmartAudioStringTable_OnLanguageChanged(object reserved)
        {
            this.OnLanguageChanged(reserved);

            // fire language changed event
            if (this.OnLanguageChangedHandler != null)
                this.OnLanguageChangedHandler(reserved);
        }
#endregion

        /// <summary>
        /// The base version returns true with no side effects, and nothing in this class calls it.
        /// </summary>
        virtual public bool Initialize()
        {
            return true;
        }

        public object Tag { get; set; }

        #region " IAudioClient: Members "
        #region " IsChild Member "
        virtual public bool IsChild
        {
            get
            {
                return _isChild;
            }
            set
            {
                _isChild = value;
            }
        }
        #endregion


        #region " Category Member "
        public AudioClientCategory Category
        {
            get
            {
                return null;
            }
            set
            {

            }
        }
        #endregion

        #region " ChildItemObjects: Member "
        /// <summary>
        /// Returns the live list, not a copy, so callers that add or remove through it change this
        /// node's children. Overriding it also changes what ChildItems reports.
        /// </summary>
        virtual public List<AudioClient> ChildItemObjects
        {
            get
            {
                return _subFeatures;
            }
        }

        /// <summary>
        /// The base hook does nothing and returns true. SmartAudioStringTable_OnLanguageChanged
        /// discards the result.
        /// </summary>
        virtual public bool OnLanguageChanged(object reserved)
        {
            return true;
        }
        #endregion
        /// <summary>
        /// Attaches a child without notifying any feature factory. A null item returns false.
        /// Otherwise the method returns true even when an exception was only logged. For example,
        /// if an overridden ClientManager setter throws, the item is left out of the list but true
        /// is still returned.
        /// </summary>
        public bool SimpleAddChildItem(AudioClient item, bool bLastItem, IClientManager clientManager, AudioClientCategory category, bool updateExisting)
        {
            if (item == null)
            {
                return false;
            }

            try
            {
                // Parent and manager are set before the Add, so the item is fully linked by the
                // time it appears in the list.
                item.ParentItem = this;
                item.ClientManager = clientManager;
                this._subFeatures.Add(item);
            }
            catch (Exception exc)
            {
                SmartAudioLog.Log("AudioClient::SimpleAddChildItem()", Severity.FATALERROR, "Failed to add new item", exc);
            }
            return true;
        }

        /// <summary>
        /// Removes only the first entry equal to item and leaves that item's ParentItem and
        /// ClientManager as they were. It returns true whether or not the item was present.
        /// </summary>
        public bool RemoveFeature(AudioClient item)
        {
            _subFeatures.Remove(item);
            return true;
        }

        /// <summary>
        /// Attaches a child and notifies the still-active feature factories before and after the
        /// Add. Traced: adding the first child with bLastItem true fires AddingLast, then
        /// AddingFirst (count 0), then only AddedLast, because the last flag wins after the Add.
        /// Adding a second child with bLastItem false fires AddingNew, then AddedNew (count 2). Any
        /// exception, including the NullReferenceException from a null item, is logged, and the
        /// method still returns true.
        /// </summary>
        public bool AddChildItem(AudioClient item, bool bLastItem, IClientManager clientManager, AudioClientCategory category, bool updateExisting = false)
        {
            try
            {
                // The manager is set first so factory handlers can see it on the item during the
                // Adding notifications. It is assigned again before the Add.
                item.ClientManager = clientManager;

                // Unlike the Added stage, the Adding stage can send two notifications for one
                // item: the last-item one here, plus the first or new one below.
                if (bLastItem == true)
                {
                    Fire_AddingLastFeatureItem(category, item, this, clientManager);
                }

                // The count is taken before the Add, so zero means this item is about to become
                // the first child.
                if (this._subFeatures.Count == 0)
                {
                    this.Fire_AddingFirstFeatureItem(category, item, this, clientManager);
                }
                else
                {
                    this.Fire_AddingNewFeatureItem(category, item, this, clientManager);
                }

                item.ParentItem = this;
                item.ClientManager = clientManager;
                this._subFeatures.Add(item);

                // The count is now taken after the Add, so one means the item just became the
                // first child. The last-item flag is tested first and takes precedence.
                if (bLastItem == true)
                {
                    Fire_AddedLastFeatureItem(category, item, this, clientManager);
                }
                else if (this._subFeatures.Count == 1)
                {
                    Fire_AddedFirstFeatureItem(category, item, this, clientManager);
                }
                else
                {
                    this.Fire_AddedNewFeatureItem(category, item, this, clientManager);
                }
            }
            catch (Exception exc)
            {
                SmartAudioLog.Log("AudioClient::AddChildItem()", Severity.FATALERROR, "Failed to add new item", exc);
            }

            return true;
        }

        /// <summary>
        /// Builds a new list on every read, so changes to the result do not reach _subFeatures. The
        /// order matches ChildItemObjects.
        /// </summary>
        virtual public List<IAudioClient> ChildItems
        {
            get
            {
                List<IAudioClient> items = new List<IAudioClient>();
                foreach (AudioClient client in this.ChildItemObjects)
                {
                    items.Add(client);
                }

                return items;
            }
        }

        #region " HDAudioFactory "
        /// <summary>
        /// This is independent of the AudioFactory passed to the base constructor, and nothing in
        /// this class assigns it.
        /// </summary>
        virtual public CxHDAudioFactory HDAudioFactory
        {
            get;
            set;
        }
        #endregion
        
        #region " Provider "
        virtual public object Provider
        {
            get;
            set;
        }
        #endregion

        #region " Branding "
        virtual public BrandingInformation Branding
        {
            get
            {
                return _branding;
            }
            set
            {
                _branding = value;
            }
        }
        #endregion

        #region " IsFeatureInstalled "
        /// <summary>
        /// Read-only here. Only the public _isFeatureInstalled field can change it, and that write
        /// raises no event.
        /// </summary>
        virtual public bool IsFeatureInstalled
        {
            get
            {
                return _isFeatureInstalled;
            }
        }
        #endregion

        #region " IsFeatureEnabled "
        /// <summary>
        /// One event serves all three settable flags, and handlers receive only the client. They
        /// must re-read the flags to learn what changed.
        /// </summary>
        public event FeatureAvailabilityChangedHandler OnFeatureAvailabilityChanged = null;

        /// <summary>
        /// The setter stores the value, then raises OnFeatureAvailabilityChanged on every
        /// assignment, even when the value is unchanged. IsFeatureAvailable and IsFeatureVisible
        /// behave the same way.
        /// </summary>
        virtual public bool IsFeatureEnabled
        {
            get
            {
                return _IsFeatureEnabled;
            }
            set
            {
                _IsFeatureEnabled = value;

                if (this.OnFeatureAvailabilityChanged != null)
                {
                    this.OnFeatureAvailabilityChanged(this);
                }
            }
        }
        #endregion

        #region " IsFeatureAvailable "
        virtual public bool IsFeatureAvailable
        {
            get
            {
                return _isFeatureAvailable;
            }
            set
            {
                _isFeatureAvailable = value;

                if (this.OnFeatureAvailabilityChanged != null)
                {
                    this.OnFeatureAvailabilityChanged(this);
                }
            }
        }
        #endregion

        #region " IsFeatureVisible "
        virtual public bool IsFeatureVisible
        {
            get
            {
                return _isFeatureVisible;
            }
            set
            {
                _isFeatureVisible = value;

                if (this.OnFeatureAvailabilityChanged != null)
                {
                    this.OnFeatureAvailabilityChanged(this);
                }
            }
        }

        /// <summary>
        /// Raises the availability event without changing any flag. This suits code that changed
        /// the public flag fields directly, since those writes raise nothing.
        /// </summary>
        public void FireAvailabilityChanged()
        {
            if (this.OnFeatureAvailabilityChanged != null)
            {
                this.OnFeatureAvailabilityChanged(this);
            }
        }
        #endregion

        #region " RootFeature: Member "
        virtual public bool IsRootItem
        {
            get;
            set;
        }
        #endregion

        #region " HeaderText: Member "
        virtual public string HeaderText
        {
            get;
            set;
        }
        #endregion

        #region " Handler: Member "
        /// <summary>
        /// Backed by the public _handler field, which is empty by default. It is separate from
        /// CollectionItemType, which is the name CreateItem uses.
        /// </summary>
        virtual public string Handler
        {
            get
            {
                return _handler;
            }
            set
            {
                _handler = value;
            }
        }
        #endregion

        #region " Style: Member "
        private object Style
        {
            get;
            set;
        }
        #endregion

        #region IAudioClient Members
        /// <summary>
        /// The name the CreateItem overload without a name passes to ClientManager.GetClientModule.
        /// </summary>
        public string CollectionItemType
        {
            get
            {
                return _overridenHandler;
            }
            set
            {
                _overridenHandler = value;
            }
        }

        /// <summary>
        /// Typed as IAudioClient, so a parent need not be an AudioClient. Both add methods set it.
        /// </summary>
        public IAudioClient ParentItem
        {
            get
            {
                return _parentItem;
            }
            set
            {
                _parentItem = value;
            }
        }
        #endregion

        #region " CreateItem "
        /// <summary>
        /// Returns the instance created for CollectionItemType, or null when none was created.
        /// </summary>
        public object CreateItem(params object[] args)
        {
            // Declared outside the try so the catch can name the type that failed. If
            // GetClientModule itself throws, cmd is still null and the logged message ends with an
            // empty name.
            ClientModuleDescriptor cmd = null;
            object newInstance = null;
            try
            {
                // With no manager or an empty CollectionItemType, the method returns null without
                // logging anything.
                if (this.ClientManager != null)
                {
                    if (CollectionItemType != string.Empty)
                    {
                        cmd = this.ClientManager.GetClientModule(CollectionItemType);

                        if (cmd != null)
                        {
                            // The args are forwarded unchanged, so they must fit what the
                            // descriptor's CreateInstance expects.
                            newInstance = cmd.CreateInstance(args);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                SmartAudioLog.Log("AudioClient::CreateItem()", Severity.FATALERROR,
                    "Failed to create " + ((cmd == null) ? "" : cmd.TypeName), exc);
            }

            return newInstance;
        }

        /// <summary>
        /// Same lookup as the other overload, but by an explicit name. A call whose first argument
        /// is a string binds here, because string-to-string beats string-to-object. So
        /// CreateItem("x") treats "x" as the client name, not as a creation argument.
        /// </summary>
        public object CreateItem(string clientName, params object[] args)
        {
            object newInstance = null;

            try
            {
                if (this.ClientManager != null)
                {
                    if (clientName != string.Empty)
                    {
                        ClientModuleDescriptor cmd = this.ClientManager.GetClientModule(clientName);

                        if (cmd != null)
                        {
                            newInstance = cmd.CreateInstance(args);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                SmartAudioLog.Log("AudioClient::CreateItem()", Severity.FATALERROR,
                    "Failed to create " + clientName, exc);
            }

            return newInstance;
        }
        #endregion
        #endregion

        #region " Fire Event Handlers "
        /// <summary>
        /// Calls the matching method on each factory whose FinishedAddingFeatures is not true. Each
        /// call has its own try, so a failing factory is logged and the rest still run. A null
        /// clientManager throws outside that try and reaches the caller. Otherwise the method
        /// returns true.
        /// </summary>
        public bool Fire_AddingNewCategory(AudioClientCategory category, SmartAudio.Core.Interfaces.IClientManager clientManager)
        {
            foreach (IFeatureFactory factory in clientManager.AvailableFeatureFactories)
            {
                try
                {
                    if (factory.FinishedAddingFeatures != true)
                    {
                        factory.Fire_AddingNewCategory(category, clientManager);
                    }
                }
                catch (Exception exc)
                {
                    SmartAudioLog.Log("AudioClient::Fire_AddingNewCategory(): Event handler failed with error ",
                                    Severity.FATALERROR, exc);
                }
            }

            return true;
        }

        public bool Fire_AddedNewCategory(AudioClientCategory category, SmartAudio.Core.Interfaces.IClientManager clientManager)
        {
            foreach (IFeatureFactory factory in clientManager.AvailableFeatureFactories)
            {
                try
                {
                    if (factory.FinishedAddingFeatures != true)
                    {
                        factory.Fire_AddedNewCategory(category, clientManager);
                    }
                }
                catch (Exception exc)
                {
                    SmartAudioLog.Log("AudioClient::Fire_AddedNewCategory(): Event handler failed with error ",
                                    Severity.FATALERROR, exc);
                }
            }

            return true;
        }

        /// <summary>
        /// AddChildItem fires this before the Add when the node already has children.
        /// </summary>
        public bool Fire_AddingNewFeatureItem(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, SmartAudio.Core.Interfaces.IClientManager clientManager)
        {
            foreach (IFeatureFactory factory in clientManager.AvailableFeatureFactories)
            {

                try
                {
                    if (factory.FinishedAddingFeatures != true)
                    {
                        factory.Fire_AddingNewFeature(category, audioClient, parentItem, clientManager);
                    }
                }
                catch (Exception exc)
                {
                    SmartAudioLog.Log("AudioClient::Fire_AddingNewFeatureItem(): Event handler failed with error ",
                                    Severity.FATALERROR, exc);
                }
            }

            return true;
        }

        /// <summary>
        /// Here the try wraps the whole loop. An exception from one factory is logged and skips the
        /// factories after it, and a null clientManager is caught and logged instead of reaching
        /// the caller.
        /// </summary>
        public bool Fire_AddedNewFeatureItem(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, SmartAudio.Core.Interfaces.IClientManager clientManager)
        {
            try
            {
                foreach (IFeatureFactory factory in clientManager.AvailableFeatureFactories)
                {
                    if (factory.FinishedAddingFeatures != true)
                    {
                        factory.Fire_AddedNewFeatureItem(category, audioClient, parentItem, clientManager);
                    }
                }
            }
            catch (Exception exc)
            {
                SmartAudioLog.Log("AudioClient::Fire_AddedNewFeatureItem(): Event handler failed with error ",
                                Severity.FATALERROR, exc);
            }

            return true;
        }
 
        /// <summary>
        /// AddChildItem fires this after the Add when the item became the only child and bLastItem
        /// was false.
        /// </summary>
        public bool Fire_AddedFirstFeatureItem(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, SmartAudio.Core.Interfaces.IClientManager clientManager)
        {
            foreach (IFeatureFactory factory in clientManager.AvailableFeatureFactories)
            {
                try
                {
                    if (factory.FinishedAddingFeatures != true)
                    {
                        factory.Fire_AddedFirstFeatureItem(category, audioClient, parentItem, clientManager);
                    }
                }
                catch (Exception exc)
                {
                    SmartAudioLog.Log("AudioClient::Fire_AddedFirstFeatureItem(): Event handler failed with error ",
                                    Severity.FATALERROR, exc);
                }
            }

            return true;
        }

        /// <summary>
        /// AddChildItem fires this after the Add whenever bLastItem is true, in place of the first
        /// or new notification.
        /// </summary>
        public bool Fire_AddedLastFeatureItem(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, SmartAudio.Core.Interfaces.IClientManager clientManager)
        {
            foreach (IFeatureFactory factory in clientManager.AvailableFeatureFactories)
            {
                try
                {
                    if (factory.FinishedAddingFeatures != true)
                    {
                        factory.Fire_AddedLastFeatureItem(category, audioClient, parentItem, clientManager);
                    }
                }
                catch (Exception exc)
                {
                    SmartAudioLog.Log("AudioClient::Fire_AddedLastFeatureItem(): Event handler failed with error ",
                                    Severity.FATALERROR, exc);
                }
            }

            return true;
        }

        /// <summary>
        /// AddChildItem fires this before the Add when the node had no children, even if AddingLast
        /// was already sent for the same item.
        /// </summary>
        public bool Fire_AddingFirstFeatureItem(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, SmartAudio.Core.Interfaces.IClientManager clientManager)
        {
            foreach (IFeatureFactory factory in clientManager.AvailableFeatureFactories)
            {
                try
                {
                    if (factory.FinishedAddingFeatures != true)
                    {
                        factory.Fire_AddingFirstFeatureItem(category, audioClient, parentItem, clientManager);
                    }
                }
                catch (Exception exc)
                {
                    SmartAudioLog.Log("AudioClient::Fire_AddingFirstFeatureItem(): Event handler failed with error ",
                                    Severity.FATALERROR, exc);
                }
            }

            return true;
        }

        /// <summary>
        /// AddChildItem fires this before any other Adding notification whenever bLastItem is true.
        /// </summary>
        public bool Fire_AddingLastFeatureItem(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, SmartAudio.Core.Interfaces.IClientManager clientManager)
        {
            foreach (IFeatureFactory factory in clientManager.AvailableFeatureFactories)
            {
                try
                {
                    if (factory.FinishedAddingFeatures != true)
                    {
                        factory.Fire_AddingLastFeatureItem(category, audioClient, parentItem, clientManager);
                    }
                }
                catch (Exception exc)
                {
                    SmartAudioLog.Log("AudioClient::Fire_AddingLastFeatureItem(): Event handler failed with error ",
                                    Severity.FATALERROR, exc);
                }
            }
            return true;
        }
		
        /// <summary>
        /// No method in this class calls the removal notifications, and RemoveFeature does not send
        /// them.
        /// </summary>
        public bool Fire_RemovingNewFeature(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, SmartAudio.Core.Interfaces.IClientManager clientManager)
        {
            foreach (IFeatureFactory factory in clientManager.AvailableFeatureFactories)
            {
                try
                {
                    if (factory.FinishedAddingFeatures != true)
                    {
                        factory.Fire_RemovingNewFeature(category, audioClient, parentItem, clientManager);
                    }
                }
                catch (Exception exc)
                {
                    SmartAudioLog.Log("AudioClient::Fire_RemovingNewFeature(): Event handler failed with error ",
                                    Severity.FATALERROR, exc);
                }
            }

            return true;
        }

        public bool Fire_RemovedNewFeature(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, SmartAudio.Core.Interfaces.IClientManager clientManager)
        {
            foreach (IFeatureFactory factory in clientManager.AvailableFeatureFactories)
            {
                try
                {
                    if (factory.FinishedAddingFeatures != true)
                    {
                        factory.Fire_RemovedNewFeature(category, audioClient, parentItem, clientManager);
                    }
                }
                catch (Exception exc)
                {
                    SmartAudioLog.Log("AudioClient::Fire_RemovedNewFeature(): Event handler failed with error ",
                                    Severity.FATALERROR, exc);
                }
            }

            return true;
        }
        #endregion

        #region " Events "
        public event InsertNewFeatureHandler OnInsertNewFeature
        {
            add
            {
            }
            remove
            {
            }
        }

        public event RemoveFeatureHandler OnRemoveFeature
        {
            add
            {
            }
            remove
            {
            }
        }

        public event EnabledFeatureHandler OnEnabledFeature
        {
            add
            {
            }
            remove
            {
            }
        }

        // Language has changed
        public event LanguageChangedHandler OnLanguageChangedHandler = null;

        #endregion
    }
}
