/*
 * WPF handler that holds child handlers in the _mainContainer panel declared in its XAML. Connect
 * accepts only an AudioClient and subscribes to its four feature events, whose handlers here
 * return fixed values and leave the children unchanged. Children declared in XAML arrive through
 * IAddChild and go to a ContainmentController, while the public add, insert and remove methods
 * edit the panel's Children directly. Activation requests are passed up to the parent when it
 * implements IActivateControl, with this container as the argument.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;

using CxHDAudioAPILib;
using SmartAudio.Core.Client;
using SmartAudio.Localization;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core.Handlers.Containers
{
    /// <summary>
    /// Interaction logic for ScrollContainer.xaml
    /// </summary>
    public partial class ScrollContainer : Handler, IHandlerContainer<Handler>, IAddChild, IActivateControl
    {
        /// <summary>
        /// Created in the constructor around this instance. Receives children added through XAML
        /// and through the non-generic AddChildItem.
        /// </summary>
        private ContainmentController<Handler> _containerController;
        private AudioClient _audioClient;

        public ScrollContainer()
            : base("Scroll Container")
        {
            // Loads the XAML, which creates _mainContainer, used by Container and every child
            // method.
            InitializeComponent();
            _containerController = new ContainmentController<Handler>(this);
        }

        #region IContainer Implementation

        public Panel Container
        {
            get { return _mainContainer; }
        }

        #endregion

        #region Handler Implementation

        /// <summary>
        /// Returns false without subscribing when the object is not an AudioClient, leaving
        /// _audioClient null. Connecting the same client twice adds each handler twice.
        /// </summary>
        public override bool Connect(object objectToConnect)
        {
            _audioClient = objectToConnect as AudioClient;

            if (_audioClient == null)
            {
                return false;
            }

            _audioClient.OnEnabledFeature += new EnabledFeatureHandler(_audioClient_OnEnabledFeature);
            _audioClient.OnRemoveFeature += new RemoveFeatureHandler(_audioClient_OnRemoveFeature);
            _audioClient.OnInsertNewFeature += new InsertNewFeatureHandler(_audioClient_OnInsertNewFeature);
            _audioClient.OnFeatureAvailabilityChanged += new FeatureAvailabilityChangedHandler(_audioClient_OnFeatureAvailabilityChanged);

            return true;
        }

        /// <summary>
        /// Adds straight to the panel, bypassing the ContainmentController, and always reports
        /// success.
        /// </summary>
        public bool AddChildItem(Handler handler)
        {
            _mainContainer.Children.Add(handler);
            return true;
        }

        #endregion

        #region ClientManager Binding Events

        /// <summary>
        /// None of the four feature handlers touches the panel. This one returns false and the
        /// other three return true.
        /// </summary>
        private bool _audioClient_OnFeatureAvailabilityChanged(AudioClient audioClient)
        {
            return false;
        }

        private bool _audioClient_OnInsertNewFeature(AudioClient parentItem, AudioClient audioClient, int index, bool replaceExisting)
        {
            return true;
        }

        private bool _audioClient_OnRemoveFeature(AudioClient audioClient)
        {
            return true;
        }

        private bool _audioClient_OnEnabledFeature(AudioClient audioClient, bool newstate)
        {
            return true;
        }

        #endregion
        
        #region IAddChild

        //
        //	Implementation of IAddChild Interface.
        //	Provides custom handling of elements added through XAML
        //
        void IAddChild.AddChild(object value)
        {
            // Values that are not a Handler, including null, are ignored without error.
            Handler handler = value as Handler;

            if (handler == null)
            {
                return;
            }

            _containerController.AddChild(handler);
        }

        private bool AudioClient_OnFeatureAvailabilityChanged(AudioClient audioClient)
        {
            return false;
        }

        #endregion

        #region IHandlerContainer<Handler> Implementation

        /// <summary>
        /// Returns the handler unchanged, so children are placed in the panel without any wrapper.
        /// </summary>
        Handler IHandlerContainer<Handler>.CreateChildItem(Handler handler)
        {
            return handler;
        }

        /// <summary>
        /// Returns the new child count, e.g. inserting into a panel of 2 children gives 3. The
        /// index must lie between 0 and the current count.
        /// </summary>
        public int InserChildItem(Handler handler, int index)
        {
            _mainContainer.Children.Insert(index, handler);
            return _mainContainer.Children.Count;
        }

        /// <summary>
        /// Removes inside the foreach but returns immediately, so enumeration never resumes over
        /// the changed collection. Returns false when the handler is not a child.
        /// </summary>
        public bool RemoveChild(Handler handler)
        {
            foreach (var o in _mainContainer.Children)
            {
                if (o == handler)
                {
                    _mainContainer.Children.Remove(handler);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The index must be a valid child position; the result is always true.
        /// </summary>
        public bool RemoveAt(int index)
        {
            _mainContainer.Children.RemoveAt(index);
            return true;
        }

        public void Clear()
        {
            _mainContainer.Children.Clear();
        }
        #endregion
        #region IHandlerContainer Implementation (non generic)

        /// <summary>
        /// Unlike the typed AddChildItem, this goes through the ContainmentController, and it
        /// always reports success.
        /// </summary>
        public bool AddChildItem(object handler)
        {
            _containerController.AddChild(handler);
            return true;
        }
        #endregion

        #region IActivateControl Implementation
        //
        //	Called by child content elements to to set their corresponding
        //	tabs to an active state.  
        //
        public override void ActivateHandler(object control)
        {
            // The control argument is not forwarded: the parent is asked to activate this
            // container, so nested containers pass the request upward level by level. Without an
            // IActivateControl parent nothing happens.
            IActivateControl parentController = Parent as IActivateControl;
            if (parentController != null)
            {
                parentController.ActivateHandler(this);
            }
        }

        /// <summary>
        /// Starts the same upward request, with this container as the control.
        /// </summary>
        public override void ActivateHandler()
        {
            ActivateHandler(this);
        }

        #endregion
    }
}
