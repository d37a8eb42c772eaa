using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.Client;

namespace SmartAudio.Core
{
	#region Handler Class

	/// <summary>
	/// A base class that should be inherited by all extended front panel modules.
	/// </summary>
	public class Handler : System.Windows.Controls.UserControl, IHandler, IActivateControl
	{
        #region Fields

        /// <summary>
        /// The object that this handler is associated with.
        /// </summary>
	    private Object _connectedObject;

        /// <summary>
        /// Holds a value representing whether or not the ClientModule has been initialized.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Holds a field with the name for this handler that will appear on Tabs.
        /// </summary>
        public string _displayName;

        /// <summary>
        /// Holds a string with the friendly name of this module.  Extending classes should override this to use their own value.
        /// </summary>
        private string _friendlyName = "Handler";
        #endregion // Fields

        #region Initialization & Destruction
        /// <summary>
        /// Initializes a new instance of the ClientModuleHandler class.
        /// </summary>
        public Handler()
        {
            this.Loaded += new RoutedEventHandler(Handler_Loaded);
            this.Unloaded += new RoutedEventHandler(Handler_Unloaded);
        }

        /// <summary>
        /// Handles the module being unloaded from the host.
        /// </summary>
        private void Handler_Unloaded(object sender, RoutedEventArgs e)
        {
          // Unloading runs OnUnInitializeHandler through the virtual OnUnloaded.
          OnUnloaded(this, AudioClient);
        }

        /// <summary>
        /// Handles the module being loaded into the host.
        /// </summary>
		private void Handler_Loaded(object sender, RoutedEventArgs e)
		{
		}

        /// <summary>
        /// The first call only marks the handler initialised. Every later call, for example a
        /// reconnect, runs OnReInitializeHandler. The flag is never reset.
        /// </summary>
        public virtual bool OnLoaded(object sender, AudioClient audioClient)
        {
            if (!this._initialized)
            {
                this._initialized = true;
            }
            else
                // Handle situations where the object was already opened by
                // re-initializing everything.
                OnReInitializeHandler(sender, audioClient);

            return true;
        }

        public virtual bool OnReInitializeHandler(object sender, AudioClient audioClient)
        {
            return true;
        }

        public virtual bool OnUnInitializeHandler(object sender, AudioClient audioClient)
        {
            return true;
        }

        /// <summary>
        /// Overrides should call the base method, or OnUnInitializeHandler is skipped.
        /// </summary>
        public virtual bool OnUnloaded(object sender, AudioClient audioClient)
        {
          OnUnInitializeHandler(sender, audioClient);
          
          return true;
        }
        /// <summary>
        /// Initializes a new instance of the ClientModuleHandler class fully.
        /// </summary>
        public Handler(string uniqueID) : this()
        {
            UniqueID = uniqueID;
        }

        #endregion // Initialization & Destruction

        #region Properties
        /// <summary>
        /// The UniqueID of the app that the UIElement is related to.
        /// </summary>
        public string UniqueID { get; set;}

        /// <summary>
        /// Accessor for the that Name of the control to be used.  This is for tabs.
        /// </summary>
        public virtual string FriendlyName
        {
            get { return _friendlyName; }
        }

        /// <summary>
        /// Accessor for the that Name of the control to be used.  This is for tabs.
        /// </summary>
        public virtual string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        /// <summary>
        /// Gets or sets the AudioClient that this handler is attached to.
        /// </summary>
        public AudioClient AudioClient { get; set; }

        /// <summary>
        /// Accessor for the object that this handler is attached to.
        /// </summary>
        public virtual Object ConnectedObject
        {
            get { return _connectedObject; }
            private set { _connectedObject = value; }
        }
        #endregion // Properties

        #region Function Calls
        #region IClientModule Members

        /// <summary>
        /// Connects this handler to the given object.
        /// </summary>
        /// <param name="objectToConnect">The object to connect to.</param>
        /// <returns><b>True</b> if the object is an AudioClient; otherwise, <b>false</b>.</returns>
        public virtual bool Connect(Object objectToConnect)
        {
            ConnectedObject = objectToConnect;
            // Default functionality for audio client assignment
            AudioClient = objectToConnect as AudioClient;
            // OnLoaded runs even when the object is not an AudioClient; in that case it receives
            // null.
            OnLoaded(this, AudioClient);
            
            if (AudioClient != null)
            {
              return true;
            }
            return false;
      }

        /// <summary>
        /// Called when the object this is connected to has any changes.
        /// </summary>
        /// <returns><b>True</b> to indicate that the module has disconnected successfully.</returns>
        public virtual bool Disconnect()
        {
            return true;
        }

        public virtual void ShowControls()
        {
        }

        public virtual void HideControls()
        {
        }


        #endregion // IClientModule Members

        #region IHandler Members

        public int Ordinal { get; set; }

    	/// <summary>
    	/// Returning false means no styles were applied.
    	/// </summary>
    	public virtual bool OnApplyStyles()
    	{
    		// If we don't override this method then no styling will be applied by default
			// Return false to indicate that the styles were not applied.
    		return false;
    	}

        public virtual void Refresh()
        {
        }

        #endregion

        #region IActivateControl Members

        public virtual void ActivateHandler()
        {
          ActivateHandler(this);
        }
        public virtual void ActivateHandler(object control)
        {
          // Activation is passed to the logical parent only if that parent implements
          // IActivateControl; otherwise nothing happens.
          IActivateControl parent = this.Parent as IActivateControl;
          if (parent != null)
            parent.ActivateHandler(this);
        }
        #endregion
        #endregion // Function Calls
    }
	#endregion // Handler Class
}
