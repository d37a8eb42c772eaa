/*
 * A WPF handler that stacks child handlers in the _container panel built by InitializeComponent.
 * Children declared in markup arrive through IAddChild.AddChild and are passed on to a
 * ContainmentController. Code adds, inserts, removes and clears children through the public
 * methods or the explicit IHandlerContainer<Handler> members, and these edit _container.Children
 * directly. Activation is not handled here; it is passed up to the parent when that parent
 * implements IActivateControl.
 */
using System;
using System.Windows;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Markup;
using System.ComponentModel;
using SmartAudio.Core.Interfaces;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace SmartAudio.Core.Handlers.Containers
{
    /// <summary>
    /// Interaction logic for StackContainer.xaml
    /// </summary>
    public partial class StackContainer : Handler, IHandlerContainer<Handler>, IAddChild
    {
        private ContainmentController<Handler> _containerController;

        public StackContainer() : base("Stack Container")
        {
            InitializeComponent();
            // Built around this container; IAddChild.AddChild forwards every markup child to it,
            // so it has to exist before any child arrives.
            _containerController = new ContainmentController<Handler>(this);
        }
 
        void IAddChild.AddChild(Object value)
        {
            _containerController.AddChild(value);
        }

        /// <summary>
        /// Returns the child count after the insert, e.g. 3 children and index 1 give 4; an index
        /// above Count throws ArgumentOutOfRangeException.
        /// </summary>
        public int InserChildItem(Handler handler, int index)
        {
            _container.Children.Insert( index, handler);
            return _container.Children.Count;
        }

        public bool RemoveChild(Handler handler)
        {
            // Matches by reference. Returning right after Remove ends the foreach before it can
            // move on over the changed collection. Returns false when handler is not a child.
            foreach ( UIElement uiElement in _container.Children )
            {
                if ( uiElement == handler )
                {
                    _container.Children.Remove(handler);
                    return true;
                }
            }
            return false;
        }

        void IAddChild.AddText(string text)
        {
            // Text content is rejected; only objects can be added as children.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns true whenever it returns at all; an index out of range throws instead.
        /// </summary>
        public bool RemoveAt(int index)
        {
            _container.Children.RemoveAt(index);
            return true;
        }

        public object CreateChildItem(Handler handler)
        {
            // A child item is the handler itself, so no wrapper is created.
            return handler;
        }

        public void Clear()
        {
            this._container.Children.Clear();
        }

        #region IHandlerContainer

        Handler IHandlerContainer<Handler>.CreateChildItem(Handler handler)
        {
            return handler;
        }

        bool IHandlerContainer<Handler>.AddChildItem(Handler handler)
        {
            _container.Children.Add(handler);
            return true;
        }

        int IHandlerContainer<Handler>.InserChildItem(Handler handler, int index)
        {
            _container.Children.Insert(index, handler);
            return _container.Children.Count;
        }

        bool IHandlerContainer<Handler>.RemoveChild(Handler handler)
        {
            // Returns true whether or not handler was among the children.
            _container.Children.Remove(handler);
            return true;
        }

        bool IHandlerContainer<Handler>.RemoveAt(int index)
        {
            _container.Children.RemoveAt(index);
            return true;
        }

        void IHandlerContainer<Handler>.Clear()
        {
            _container.Children.Clear();
        }

        #endregion

        #region IActivateControl

        public override void ActivateHandler(object control)
        {
            // The control argument is not used: a parent that implements IActivateControl is told
            // that this container is being activated, and with any other parent nothing happens.
            IActivateControl activateControl = this.Parent as IActivateControl;
            if (activateControl != null)
                activateControl.ActivateHandler(this);
        }

        public override void ActivateHandler()
        {
            ActivateHandler(this);
        }

        #endregion
    }
}
