/*
 * Places the main-page plug-in control into the _host panel of this page and creates or removes it
 * as the main window changes state. Connect stores the CreativeSBClient, subscribes to
 * window-state changes and tries to build the control; the Loaded event tries again, and a
 * non-null _hostControl stops either path from adding a second one. Opening, minimizing or
 * restoring the window builds the control, closing removes and releases it, and a reset via
 * detection does both in turn.
 */
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core;
using System;
using SmartAudio.Core.Interfaces;


namespace SmartAudio.Creative.Client
{
	/// <summary>
	/// Interaction logic for CreativeMainPagePluginHandler.xaml
	/// </summary>
	public partial class CreativeMainPagePluginHandler : Handler
	{
		/// <summary>
		/// Null whenever no plug-in control is in _host; every add and remove path checks it.
		/// </summary>
		private      CreativeControlHost _hostControl = null;
		
		/// <summary>
		/// Set by Connect. If InitializeGUI runs before Connect, the null dereference is caught and
		/// logged.
		/// </summary>
		private CreativeSBClient _creativeFeature = null;
		
		public CreativeMainPagePluginHandler():
			 base("Creative Main Page Handler")
		{
			InitializeComponent();

			Loaded +=new RoutedEventHandler(CreativeMainPagePluginHandler_Loaded);
		}
		

		~CreativeMainPagePluginHandler()
		{
		
		}

		void CreativeMainPagePluginHandler_Loaded(object sender, RoutedEventArgs e)
		{
			InitializeGUI();
		}

		public void InitializeGUI()
		{
			try
			{
				if ((_hostControl == null) && (_creativeFeature.IsFeatureVisible))
				{
					// Fixed size of 138 high by 763 wide, the same as in
					// InitializeCreativeControl.
					_hostControl = _creativeFeature.GetControlHost(138, 763);

					_host.Children.Add(_hostControl);	
				}	
			}
			catch(Exception e)
			{
				SmartAudioLog.Log("CreativeMainPagePluginHandler::InitializeGUI(): Failed with error" ,  Severity.Error , e);        
			}
		}

		/// <summary>
		/// Releases the plug-in but, unlike UninitializeCreativeControl, leaves the control in
		/// _host.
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

        public override bool Connect(object objectToConnect)
        {
			try
			{
				base.Connect(objectToConnect);
			
				// An object of another type gives null; the next line then throws, the exception
				// is logged, and Connect still returns true.
				_creativeFeature = (objectToConnect as CreativeSBClient);
				
				_creativeFeature.ClientManager.OnWindowStateChanged +=  ClientManager_OnWindowStateChanged;
				
				InitializeGUI();
			}
			catch(Exception e)
			{
				SmartAudioLog.Log("CreativeMainPagePluginHandler::Connect()", Severity.Error, "Initialization failed", e);        
			}
			
			return true;
		 }

		
		void ClientManager_OnWindowStateChanged(SmartAudioWindowState windowState)
		{
			
			try
			{
				if(!_creativeFeature.IsFeatureAvailable || !_creativeFeature.IsFeatureAvailable)
				return;
				
				switch(windowState)
				{
					case SmartAudioWindowState.WindowOpened:
					case SmartAudioWindowState.WindowMinimized:
					case SmartAudioWindowState.WindowRestored:
						InitializeCreativeControl();
						break;
			
					case SmartAudioWindowState.WindowUserClosed:
					case SmartAudioWindowState.WindowClosed:
						UninitializeCreativeControl();							

						break;

					case SmartAudioWindowState.FeatureResetViaDetect:	// In this case completely uninitialize the control and reinitialize
						UninitializeCreativeControl();
						
						InitializeCreativeControl();
						
						break;
			
					default:
						break;
				}
			}
			catch (Exception e)
			{
				SmartAudioLog.Log("CreativeMainPagePluginHandler ::ClientManager_OnWindowStateChanged(): Failed with error", Severity.Error, e);
			}
		}

        private void UninitializeCreativeControl()
        {
            if (_hostControl != null)
            {
                SmartAudioLog.Log("CreativeMainPagePluginHandler::UninitializeCreativeControl()", Severity.Info, "Creative Mini-Control has been **** Uninitialized ****");
                
                _host.Children.Remove(_hostControl);							
                // The control is removed from the panel before the plug-in is released; with the
                // field set to null, the next InitializeCreativeControl creates a fresh host.
                _hostControl.Uninitialize();
                _hostControl = null;
            }
        }

        private void InitializeCreativeControl()
        {
            if (_hostControl == null)
            {
                SmartAudioLog.Log("CreativeMainPagePluginHandler::UninitializeCreativeControl()", Severity.Info, "Creative Mini-Control has been **** Initialized ****");

                _hostControl = _creativeFeature.GetControlHost(138, 763);	
                _host.Children.Add(_hostControl);		
                
                // Runs a layout pass on this page and then on its parent so the new host is
                // measured and arranged at once; a parent that is not a Panel makes the cast
                // throw.
                this.UpdateLayout();

                if (Parent != null)
                    ((Panel)Parent).UpdateLayout();
            }
        }
	}
}
