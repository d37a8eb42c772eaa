/*
 * Places the tab-page plug-in control into _host and follows the main window's state, using a
 * 432-by-756 control from CreateSBTabClient. Connect only stores the client and subscribes, so the
 * control is first built when the Loaded event calls InitializeGUI or when a window-state event
 * arrives. Opening, minimizing or restoring the window builds the control if it is missing, and
 * closing removes and releases it. A reset via detection releases any existing control and builds
 * a new one. Window-state events are ignored while the feature is unavailable.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core;
using SmartAudio.Core.Interfaces;


namespace SmartAudio.Creative.Client
{
    /// <summary>
    /// Interaction logic for CreativeTabPagePluginHandler.xaml
    /// </summary>
    public partial class CreativeTabPagePluginHandler : Handler
    {
        /// <summary>
        /// Null whenever no plug-in control is in _host; the add and remove paths depend on this.
        /// </summary>
        private CreativeControlHost _hostControl = null;

        /// <summary>
        /// Set by Connect. If InitializeGUI runs first, the null dereference is caught and logged.
        /// </summary>
        private CreateSBTabClient   _creativeFeature = null;

        public CreativeTabPagePluginHandler() :
            base("Creative Tab Page Handler")
        {
            InitializeComponent();

            Loaded += CreativeTabPagePluginHandler_Loaded;
		}

		~CreativeTabPagePluginHandler()
		{
			 
		 }

        public void InitializeGUI()
        {
            try
            {
                // Uses CreativeClient's visibility rule, which equals availability: an existing
                // plug-in folder plus exclusive mode.
                if (( _hostControl == null  ) && ( _creativeFeature.IsFeatureVisible ))
                {
                    // Height 432, width 756, the same size InitializeCreativeControl uses.
                    _hostControl = _creativeFeature.GetControlHost(432, 756);                    

                    _host.Children.Add(_hostControl);
                }
            }
            catch(Exception e)
            {
                SmartAudioLog.Log("CreativeTabPagePluginHandler::InitializeGUI(): Failed with error" ,  Severity.Error , e);        
            }
        }

        /// <summary>
        /// Releases the plug-in but leaves the control in _host, unlike
        /// UninitializeCreativeControl.
        /// </summary>
        public void UnInitialize()
        {
		
			try
			{
                if (_hostControl != null)
                {
                    _hostControl.Uninitialize();
                    _hostControl = null;
                }
            }
            catch(Exception e)
            {
                SmartAudioLog.Log("CreativeMainPagePluginHandler::UnInitialize(): Failed with error" ,  Severity.Error , e);        
            }
        }

        void CreativeTabPagePluginHandler_Loaded(object sender, RoutedEventArgs e)
        {
             InitializeGUI();
        }

        public override bool Connect(object objectToConnect)
        {
			try
			{
                base.Connect(objectToConnect);

                // An object of another type gives null; the subscription line then throws, the
                // exception is logged, and Connect still returns true.
                _creativeFeature = (objectToConnect as CreateSBTabClient);

                _creativeFeature.ClientManager.OnWindowStateChanged +=  ClientManager_OnWindowStateChanged;
			}
			catch(Exception e)
			{
                SmartAudioLog.Log("CreativeTabPagePluginHandler::Connect()", Severity.Error, "Initialization failed ", e);        
			}
			
            return true;
         }


		void ClientManager_OnWindowStateChanged(SmartAudioWindowState windowState)
		{
			try
			{
                // Checked on every event, so while the feature is unavailable even a close event
                // leaves an existing control in place.
                if (!_creativeFeature.IsFeatureAvailable)
                    return;

				switch(windowState)
				{
                    case SmartAudioWindowState.WindowOpened:
					case SmartAudioWindowState.WindowMinimized:
					case SmartAudioWindowState.WindowRestored:
						if (_hostControl == null)
						{
                            InitializeCreativeControl();
          
						}
						break;
			
					case SmartAudioWindowState.WindowUserClosed:
					case SmartAudioWindowState.WindowClosed:

						if (_hostControl != null)
						{
                            UninitializeCreativeControl();							
                        }

						break;

					case SmartAudioWindowState.FeatureResetViaDetect:	// In this case completely uninitialize the control and reinitialize
						if (_hostControl != null)
						{
                            UninitializeCreativeControl();						
						}

						// Runs even when no control existed, so a detect reset can create one.
						InitializeCreativeControl();
						
						break;
			
					default:
						break;
				}
			}
			catch (Exception e)
			{
				SmartAudioLog.Log("CreativeTabPagePluginHandler::ClientManager_OnWindowStateChanged(): Failed with error", Severity.Error, e);
			}
		}

        private void UninitializeCreativeControl()
        {
            if (_hostControl != null)
            {
                SmartAudioLog.Log("CreativeTabPagePluginHandler::UninitializeCreativeControl()", Severity.Info, "Creative SB Tab Control has been **** Uninitialized ****");

                // The control is removed from the panel before the plug-in is released, and the
                // field is cleared so a later initialize builds a new host.
                _host.Children.Remove(_hostControl);							
                _hostControl.Uninitialize();
                _hostControl = null;
            }
        }

        private void InitializeCreativeControl()
        {
            if (_hostControl == null)
            {
                SmartAudioLog.Log("CreativeTabPagePluginHandler::InitializeCreativeControl()", Severity.Info, "Creative SB Tab Control has been **** Initialized ****");

                _hostControl = _creativeFeature.GetControlHost(432, 756);	
                _host.Children.Add(_hostControl);		

                // Lays out _host and then the parent; a parent that is not a Panel makes the cast
                // throw.
                _host.UpdateLayout();

                if (Parent != null)
                    ((Panel) Parent).UpdateLayout();
            }
        }
    }
}
