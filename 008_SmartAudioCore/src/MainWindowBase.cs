using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using SmartAudio.Core.Client;
using SmartAudio.Core.Handlers.Containers;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core
{
    /// <summary>
    /// The main window of an application: a window handler whose pages are the tabs of
    /// MainContainerControl. Child handlers arrive through IAddChild and are routed through a
    /// ContainmentController, as in the containers; the title bar events go to the client manager.
    /// </summary>
    public class MainWindowBase : WindowHandler, IAddChild, IApplicationTitleBar, IHandlerContainer<SmartAudioTabItem>
    {
        private readonly ContainmentController<SmartAudioTabItem> _containerController;
        private bool _enableDragging = true;

        public MainWindowBase(string uniqueID, Rect defaultRect)
            : base(uniqueID)
        {
            _containerController = new ContainmentController<SmartAudioTabItem>(this);
            if (!defaultRect.IsEmpty)
            {
                Width = defaultRect.Width;
                Height = defaultRect.Height;
            }
        }

        /// <summary>
        /// The tab control that shows the pages.
        /// </summary>
        public TabControl MainContainerControl { get; set; }

        public event TitleBarDragHandler OnDragWindow;
        public event MinimizeHandler OnMinimizeWindow;
        public event CloseHandler OnCloseWindow;

        public bool EnableDragging
        {
            get { return _enableDragging; }
            set { _enableDragging = value; }
        }

        /// <summary>
        /// Connects the window to the feature enumerator it shows; false when that is no client.
        /// </summary>
        public override bool Connect(object objectToConnect)
        {
            base.Connect(objectToConnect);
            AudioClient = objectToConnect as AudioClient;
            return AudioClient != null && OnApplyStyles();
        }

        /// <summary>
        /// A tab showing the handler's page under the handler's name.
        /// </summary>
        public virtual SmartAudioTabItem CreateChildItem(Handler handler)
        {
            SmartAudioTabItem tabItem = new SmartAudioTabItem();
            tabItem.Header = handler.DisplayName;
            tabItem.Content = handler;
            tabItem.AudioClient = handler.AudioClient;
            return tabItem;
        }

        /// <summary>
        /// Applies the application's styles once the window is connected.
        /// </summary>
        public virtual bool OnApplyStyles()
        {
            return true;
        }

        public void Fire_OnDragWindow(object window)
        {
            if (_enableDragging && OnDragWindow != null)
            {
                OnDragWindow(window);
            }
        }

        public void Fire_OnMinimizeWindow(object window)
        {
            if (OnMinimizeWindow != null)
            {
                OnMinimizeWindow(window);
            }
        }

        public void Fire_OnCloseWindow(object window)
        {
            if (OnCloseWindow != null)
            {
                OnCloseWindow(window);
            }
        }

        void IAddChild.AddChild(object value)
        {
            _containerController.AddChild(value);
        }

        void IAddChild.AddText(string text)
        {
            throw new NotSupportedException();
        }

        public bool AddChildItem(SmartAudioTabItem tabItem)
        {
            MainContainerControl.Items.Add(tabItem);
            return true;
        }

        public int InserChildItem(SmartAudioTabItem tabItem, int index)
        {
            MainContainerControl.Items.Insert(index, tabItem);
            return MainContainerControl.Items.Count;
        }

        public bool RemoveChild(SmartAudioTabItem tabItem)
        {
            MainContainerControl.Items.Remove(tabItem);
            return true;
        }

        public bool RemoveAt(int index)
        {
            MainContainerControl.Items.RemoveAt(index);
            return true;
        }

        public void Clear()
        {
            MainContainerControl.Items.Clear();
        }
    }
}
