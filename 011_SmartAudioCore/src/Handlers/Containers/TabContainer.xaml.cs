/*
 * Shows child handlers as tabs of the XAML control named container. Children arriving through
 * IAddChild.AddChild go to a ContainmentController, which uses the IHandlerContainer<TabItem>
 * members to create, insert and remove tab items. CreateChildItem builds each tab with CreatePage.
 * ActivateHandler selects a child's tab and then activates this container in its parent, so
 * activation climbs through nested containers.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core;
using SmartAudio.Core.Client;
namespace SmartAudio.Core.Handlers.Containers
{
    /// <summary>
    /// Interaction logic for TabContainer.xaml
    /// </summary>
    public partial class TabContainer : Handler, IHandlerContainer<TabItem>, System.Windows.Markup.IAddChild, IActivateControl
    {
        ContainmentController<TabItem> _containmentController;

        public TabContainer()
        : base("Tab Container")
        {
            InitializeComponent();
            _containmentController = new ContainmentController<TabItem>(this);
        }

        /// <summary>
        /// Returns null unless value is both a UIElement and a Handler whose ConnectedObject is an
        /// AudioClient. The tab keeps that client and shows the handler as its content.
        /// </summary>
        private TabItem CreatePage(object value)
        {
            UIElement uiElement = value as UIElement;
            Handler handler = value as Handler;

            if (uiElement == null || handler == null)
                return null;

            AudioClient audioClient = handler.ConnectedObject as AudioClient;
            if (audioClient == null)
                return null;

            SmartAudioTabItem item = new SmartAudioTabItem();
            item.Content = value;
            item.AudioClient = audioClient;
            try
            {
                // FindResource throws when the key is missing rather than returning null, so a
                // missing LeftSideTabItem style lands in the catch and the tab is returned
                // unstyled.
                if (FindResource("LeftSideTabItem") != null)
                {
                    item.Style = (Style)FindResource("LeftSideTabItem");
                    if (handler.Ordinal == 1)
                        item.IsFirstTab = true;
                }
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("TabContainer::AddChild()", Severity.FATALERROR, "Failed to Add Child", exception);
            }
            item.Content = value;
            return item;
        }

        public override bool Connect(Object objectToConnect)
        {
            // Always reports success, whatever the base returns.
            base.Connect(objectToConnect);
            return true;
        }

        #region IAddChild members

        void System.Windows.Markup.IAddChild.AddText(String text)
        {
        }

        #endregion

        #region IHandlerContainer Members

        int IHandlerContainer<TabItem>.InserChildItem(TabItem handler, int index)
        {
            container.Items.Insert(index, handler);
            // Returns the count after inserting: inserting into three tabs returns 4. An index
            // outside 0..Count throws.
            return container.Items.Count;
        }

        bool IHandlerContainer<TabItem>.RemoveChild(TabItem handler)
        {
            // Reports true even when the item was not in the list.
            container.Items.Remove(handler);
            return true;
        }

        bool IHandlerContainer<TabItem>.RemoveAt(int index)
        {
            container.Items.RemoveAt(index);
            return true;
        }

        TabItem IHandlerContainer<TabItem>.CreateChildItem(Handler handler)
        {
            return CreatePage(handler);
        }

        void IHandlerContainer<TabItem>.Clear()
        {
            container.Items.Clear();
        }

        public bool AddChildItem(TabItem handler)
        {
            container.Items.Add(handler);
            return true;
        }

        #endregion

#pragma warning disable 108
        void System.Windows.Markup.IAddChild.AddChild(Object value)
        {
            _containmentController.AddChild(value);
        }

        public override void ActivateHandler(object control)
        {
            // IndexOf gives -1 when control is not a tab here. ActivateHandler() passes this
            // container itself, so in that case only the parent is activated.
            int index = container.Items.IndexOf(control);
            if (index != -1)
            {
                container.SelectedIndex = index;
            }
            var activateable = Parent as IActivateControl;
            if (activateable != null)
                activateable.ActivateHandler(this);
        }

        public override void ActivateHandler()
        {
            ActivateHandler(this);
        }
    }
}
