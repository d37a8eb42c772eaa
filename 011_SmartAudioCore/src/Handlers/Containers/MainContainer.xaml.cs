/*
 * A tab-based main container: pages are built from handlers as TabItems and added, inserted or
 * removed in the _container tab control, either directly or through a ContainmentController.
 * Connect must receive an AudioClient before the settings are available. It subscribes to the
 * client's feature events, whose handlers here only return true, and the finalizer drops those
 * subscriptions. Title-bar presses, minimize and close are passed to the host through events, and
 * activation selects a tab and then notifies the parent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core.Handlers.Containers
{
    public partial class MainContainer : Handler, IAddChild, IApplicationTitleBar, IHandlerContainer<TabItem>, IActivateControl
    {
        /// <summary>
        /// Created with this instance as its container; child objects added through IAddChild are
        /// passed to it.
        /// </summary>
        private ContainmentController<TabItem> _containerController;
        private AudioClient _audioClient;
        private SmartAudioSettings _saSettings;

        public MainContainer()
            : base("Main Contrainer")
        {
            this.InitializeComponent();
            // Handled on the whole container; the hit test below limits dragging to presses that
            // land on the title bar.
            this.MouseLeftButtonDown += MainContainer_MouseLeftButtonDown;
            _containerController = new ContainmentController<TabItem>(this);
        }

        /// <summary>
        /// Subscriptions exist only after a successful Connect, hence the null check before
        /// removing the handlers.
        /// </summary>
        ~MainContainer()
        {
            if (_audioClient != null)
            {
                _audioClient.OnEnabledFeature -= _audioClient_OnEnabledFeature;
                _audioClient.OnRemoveFeature -= _audioClient_OnRemoveFeature;
                _audioClient.OnInsertNewFeature -= _audioClient_OnInsertNewFeature;
                _audioClient.OnFeatureAvailabilityChanged -= _audioClient_OnFeatureAvailabilityChanged;
            }
        }

        public object CreateChildItem(Handler handler)
        {
            return CreatePage(handler);
        }
        bool _audioClient_OnFeatureAvailabilityChanged(AudioClient audioClient)
        {
            return true;
        }

        public bool RemoveAt(int index)
        {
            _container.Items.RemoveAt(index);
            return true;
        }

        public void Clear()
        {
            _container.Items.Clear();
        }

        void MainContainer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The position is relative to the sender, which is this container, since the handler
            // is attached to its own MouseLeftButtonDown.
            Point point = e.GetPosition((IInputElement)sender);

            // Perform the hit test against a given portion of the visual object tree.
            HitTestResult result = VisualTreeHelper.HitTest(this._titleBar, point);
            // Dragging needs all three conditions: dragging enabled, a visual hit on the title
            // bar, and at least one subscriber.
            if (EnableDragging && result != null && OnDragWindow != null)
            {
                OnDragWindow(this);
            }

        }

        /// <summary>
        /// Returns false and subscribes nothing when the object is not an AudioClient; on success
        /// _saSettings is taken from the client's manager.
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

            if (_audioClient != null)
            {
                _saSettings = _audioClient.ClientManager.Settings;
            }
            return true;
        }

        bool _audioClient_OnInsertNewFeature(AudioClient parentItem, AudioClient audioClient, int index, bool replaceExisting)
        {
            return true;
        }

        bool _audioClient_OnRemoveFeature(AudioClient audioClient)
        {
            return true;
        }


        bool _audioClient_OnEnabledFeature(AudioClient audioClient, bool newstate)
        {
            return true;
        }


        public bool AddChildItem(TabItem tabItem)
        {
            _container.Items.Add(tabItem);
            return true;
        }

        void IAddChild.AddChild(object value)
        {
             _containerController.AddChild(value);
        }

        /// <summary>
        /// Returns null, so nothing is added, unless the value is both a UIElement and a Handler
        /// whose ConnectedObject is an AudioClient; the handler itself becomes the tab's content.
        /// </summary>
        private TabItem CreatePage(object value)
        {
            UIElement childUIElement = value as UIElement;
            Handler handler = value as Handler;
            if (childUIElement == null || handler == null)
            {
                return null;
            }

            SmartAudioTabItem tabItem = new SmartAudioTabItem();
            tabItem.Content = value;

            AudioClient audioClient = handler.ConnectedObject as AudioClient;

            if (audioClient == null)
            {
                return null;
            }

            try
            {
                // FindResource throws when the key is not found, so a missing style is logged and
                // the tab keeps its default style instead of failing.
                if (this.FindResource("SmartAudioTabItem") != null)
                {
                    tabItem.Style = (Style)this.FindResource("SmartAudioTabItem");
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("TabContainer::AddChild()", Severity.FATALERROR , "Failed to Add Child", ex);
            }

            tabItem.AudioClient = audioClient;
            return tabItem;
        }

        void IAddChild.AddText(string text)
        {
            // Text content is not accepted; only objects go through AddChild.
            throw new NotSupportedException();
        }

        void OnMinimizeHandler_Click()
        {
            if (OnMinimizeWindow != null)
            {
                OnMinimizeWindow(this);
            }
        }

        void OnCloseWindow_Click()
        {
            if (OnCloseWindow != null)
            {
                OnCloseWindow(this);
            }
        }

        public event SmartAudio.Core.Interfaces.TitleBarDragHandler OnDragWindow;
        public event SmartAudio.Core.Interfaces.MinimizeHandler OnMinimizeWindow;
        public event SmartAudio.Core.Interfaces.CloseHandler OnCloseWindow;

        private bool _enableDragging = true;

        /// <summary>
        /// Whether a press on the title bar drags the window; a page turns it off while it drags
        /// something of its own.
        /// </summary>
        public bool EnableDragging
        {
            get { return _enableDragging; }
            set { _enableDragging = value; }
        }


        /// <summary>
        /// Returns the item count after inserting, not the index; an index outside 0..Count makes
        /// Insert throw.
        /// </summary>
        int IHandlerContainer<TabItem>.InserChildItem(TabItem handler, int index)
        {
            _container.Items.Insert(index, handler);
            return _container.Items.Count;
        }

        bool IHandlerContainer<TabItem>.RemoveChild(TabItem handler)
        {
            _container.Items.Remove(handler);
            return true;
        }

        bool IHandlerContainer<TabItem>.RemoveAt(int index)
        {
            _container.Items.RemoveAt(index);
            return true;
        }

        TabItem IHandlerContainer<TabItem>.CreateChildItem(Handler handler)
        {
            return CreatePage(handler);
        }

        void IHandlerContainer<TabItem>.Clear()
        {
             _container.Items.Clear();
        }

        /// <summary>
        /// Selects the tab that holds control if it is one of the items. It then passes this
        /// container up to a parent that implements IActivateControl, so each level in turn can
        /// select its own child.
        /// </summary>
        public override void ActivateHandler(object control)
        {
            int index = _container.Items.IndexOf(control);

            // Use control to set the selected Tab.
            if (index != -1)
            {
                _container.SelectedIndex = index;
            }

            IActivateControl parentActivateObject = this.Parent as IActivateControl;
            if (parentActivateObject != null)
            {
                parentActivateObject.ActivateHandler(this);
            }
        }

        /// <summary>
        /// Passes itself, so a tab is selected only if this container is one of its own items; the
        /// parent is notified either way.
        /// </summary>
        public override void ActivateHandler()
        {
            ActivateHandler(this);
        }
    }
}
