/*
 * A WPF UserControl base for feature views. It carries an identifier, display and friendly names,
 * a sort ordinal, an associated AudioClient, and one object attached through Connect. Activation
 * goes one level up: this control is handed to its logical parent when that parent implements
 * IActivateControl.
 */
using System.Windows.Controls;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.Client;

namespace SmartAudio.Core
{
    public class Handler : UserControl, IHandler, IActivateControl
    {
        #region " Member init "
        public Handler()
        {
        }

        /// <summary>
        /// Sets only UniqueID. The parameterless constructor leaves it null.
        /// </summary>
        public Handler(string uniqueID)
        {
            this.UniqueID = uniqueID;
        }
        #endregion

        #region " fields "
        private object _connectedObject = null;
        public string _displayName = null;
        private string _friendlyName = "Handler";
        #endregion

        #region " IHandler: Members "
        #region " UniqueID: Members "
        public string UniqueID
        {
            get;
            set;
        }
        #endregion

        #region " FriendlyName: Member "
        /// <summary>
        /// Always "Handler" unless a derived class overrides it, since there is no setter.
        /// </summary>
        virtual public string FriendlyName
        {
            get
            {
                return _friendlyName;
            }
        }
        #endregion

        #region " DisplayName "
        virtual public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
            }
        }
        #endregion

        #region " AudioClient "
        public AudioClient AudioClient
        {
            get;
            set;
        }
        #endregion

        #region " ConnectedObject "

        virtual public object ConnectedObject
        {
            get
            {
                return _connectedObject;
            }
            private set
            {
                _connectedObject = value;
            }
        }

        /// <summary>
        /// The only route to ConnectedObject, whose setter is private. It returns true whatever is
        /// passed, including null.
        /// </summary>
        virtual public bool Connect(object objectToConnect)
        {
            this.ConnectedObject = objectToConnect;
            return true;
        }
        #endregion

        public int Ordinal
        {
            get;
            set;
        }

        #endregion

        #region " Activate "
        virtual public void ActivateHandler()
        {
            this.ActivateHandler(this);
        }

        /// <summary>
        /// The parent always receives this handler, whatever control is passed. With no parent, or
        /// a parent that does not implement IActivateControl, the call does nothing.
        /// </summary>
        virtual public void ActivateHandler(object control)
        {
            IActivateControl activateControl = Parent as IActivateControl;

            if (activateControl != null)
            {
                activateControl.ActivateHandler(this);
            }
        }

        #endregion
    }
}
