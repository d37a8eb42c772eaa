/*
 * Defines the audio clients behind the plug-in pages. CreativeClient reads a plug-in folder and
 * two integer flags from HKLM and uses them to decide whether the feature is available;
 * CreateSBTabClient is the tab-page variant. A registry monitor for the technology value raises an
 * event, which is posted to the main window's dispatcher and routed to the virtual
 * OnTechnologyKeyChanged for subclasses to override. GetControlHost builds a CreativeControlHost
 * for a given plug-in type and hands it the folder read from the registry, which the host sets as
 * its DLL search directory. RestoreToDefaults uses the same folder.
 */
using SmartAudio.Core;
using System;
using System.Windows.Threading;
using CxHDAudioAPILib;
using Microsoft.Win32;
using System.IO;
using System.Windows;
using SmartAudio.Core.Client;
using SmartAudio.Core.WinSDKHelpers;
using SmartAudio.Core.Interfaces;
using System.Windows.Interop;
using SmartAudio.Localization.Properties;

namespace SmartAudio.Creative.Client
{
	public class CreativeClient : AudioClient
	{
		/// <summary>
		/// Key under HKLM holding both the exclusive-mode flag and the technology value;
		/// CreativeControlHost reads the same key and value name.
		/// </summary>
		private const string _exclusiveRegistryKey  = @"Software\Callario\Audio\Coexist";
   		private const string _SBProductRegistryKey	= @"SOFTWARE\Creative Tech\SB Plugin for Torritix";
		private const string _SBExclusiveValue		= "SBExclusiveEnable";	
		private const string _TechnologyValue       = "Technology";
		private const string _PathValue				= "Path";
		
		private RegistryMonitor<Int32> _technologyKeyMonitor;
		
		#region Constuctor / Destructor
		
		public CreativeClient(string uniqueID, CxHDAudioFactory audioFactory, RegistryMonitor<Int32> exclusiveKeyMonitor, RegistryMonitor<Int32> technologyKeyMonitor) :
			base(uniqueID, audioFactory)
		{			
			this.IsRootItem = false;
			this.Handler      = AvailableCreativeHandlers.CreativeMainPageHandler;
			 _technologyKeyMonitor = technologyKeyMonitor;
			// The subscription lasts as long as the monitor holds this client; each change is
			// forwarded to the UI dispatcher by the handler below.
			_technologyKeyMonitor.RegistryKeyChangedEvent +=  new EventHandler(_technologyKeyMonitor_RegistryKeyChangedEvent);
		}

		#endregion

		void _technologyKeyMonitor_RegistryKeyChangedEvent(object sender, EventArgs e)
		{
			// Posts asynchronously at Send priority so that OnTechnologyKeyChanged runs on the
			// main window's thread. The event args are cast to RegistryValueEventArgs, so the
			// monitor must raise that type or the cast throws.
			this.ClientManager.MainWindow.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new CreativeRegistryHandler(OnTechnologyKeyChanged), (RegistryMonitor<int>.RegistryValueEventArgs)e);		
		}
		
		/// <summary>
		/// Empty here; CreativeSBClient overrides it to re-evaluate its visibility.
		/// </summary>
		public virtual void OnTechnologyKeyChanged(RegistryMonitor<Int32>.RegistryValueEventArgs registryKeys)
        {
			
        }
		
		/// <summary>
        /// Checks to see if Exclusive mode is enabled.
        /// </summary>
        public virtual bool IsExclusiveEnabled
        {
            // Reads the registry on every access. If the read fails, readData stays 0, so a
            // missing value counts as disabled; only a successful read is logged.
            get
            {
                int readData = 0;
                if (RegistryUtils.ReadInt32(RegistryHive.LocalMachine, _exclusiveRegistryKey, _SBExclusiveValue, ref readData))
                {
					SmartAudioLog.Log("CreativeClient::IsExclusiveEnabled()", Severity.Info, "Succeeded to read registry value: " +
                                      RegistryUtils.GetKeyAndValueAsString(RegistryHive.LocalMachine, _exclusiveRegistryKey, _SBExclusiveValue, readData));
                }

                return (readData != 0);
            }
        }
		
		/// <summary>
		/// Returns 0 after logging a warning when the value can't be read; CreativeSBClient treats
		/// only 2 as making its page visible.
		/// </summary>
		public Int32 TechnologyValue
        {
            get
            {
                int technologyValue = 0;
                if(!RegistryUtils.ReadInt32(RegistryHive.LocalMachine, _exclusiveRegistryKey, _TechnologyValue, ref technologyValue))
                {
                    SmartAudioLog.Log("CreativeClient::TechnologyValue {get}", Severity.Warning, "Failed to read registry value: " +
                                      RegistryUtils.GetKeyAndValueAsString(RegistryHive.LocalMachine, _exclusiveRegistryKey, _TechnologyValue, technologyValue));   
                }
                
                return technologyValue;
            }
        }
		
		/// <summary>
        /// If the feature is available. This means that all software and hardware required to use the feature exists
        ///  and the user has enabled the feature.
        /// </summary>
        public override bool IsFeatureAvailable
        {
            // Available only when the registry path is non-blank, the folder exists on disk and
            // exclusive mode is on. For example, a path of three spaces fails the Trim check
            // before Directory.Exists is tried.
            get
            {
                string sbPluginDir;

                sbPluginDir = GetSBPluginDir();

                if ((sbPluginDir == null)  ||  (sbPluginDir == string.Empty) || (sbPluginDir.Trim().Length <= 0) || 
					!Directory.Exists(sbPluginDir) || (!IsExclusiveEnabled))
                    return false;

                return true;			
            }

            set
            {
                // Stores into IsFeatureEnabled; the getter still recomputes from the registry, so
                // setting this does not change what it returns.
                base.IsFeatureEnabled = value;

                this.FirePropertyChanged("IsFeatureAvailable");
            }

        }

        public override bool IsFeatureVisible
        {
            
            // In this class visibility simply mirrors availability; CreativeSBClient replaces this
            // with its own test.
            get 
            {
                return IsFeatureAvailable;
            }
            
            set 
            {
                IsFeatureAvailable = value;
            }
        }

        protected string GetSBPluginDir()
        {
            // Returned unchanged if the read does not set it; IsFeatureAvailable rejects a blank
            // folder.
            string path = "";

            bool success = RegistryUtils.ReadString(RegistryHive.LocalMachine, _SBProductRegistryKey   , _PathValue, ref path);
            if (success)
            {
                SmartAudioLog.Log("CreativeClient::GetSBPluginDir()", Severity.Info, "Succeeded to read registry value: " + RegistryUtils.GetKeyAndValueAsString(RegistryHive.LocalMachine, _SBProductRegistryKey, _PathValue, path));
            }
            return path;
        }

		/// <summary>
		/// Reads the registry again, so the host gets the folder as it is now, not as it was when
		/// availability was last checked.
		/// </summary>
		protected CreativeControlHost GetControlHost(double height, double width, uint AType)
		{
			return new CreativeControlHost(this.ClientManager, height, width, AType, GetSBPluginDir());
		}

        /// <summary>
        /// Static call on the host class, so no host window has to exist.
        /// </summary>
        public void RestoreToDefaults()
        {
            CreativeControlHost.Restore(GetSBPluginDir());
        }
	}

    /// <summary>
    /// Tab-page client shown as a root item. The base constructor first sets Handler through the
    /// override below, and then this constructor replaces _handler with the literal tab-container
    /// name.
    /// </summary>
    public class CreateSBTabClient : CreativeClient
	{
		/// <summary>
		/// Plug-in type passed through to InitPluginEx; CreativeSBClient uses 0 for its main-page
		/// control.
		/// </summary>
		private       uint CREATIVE_PLUGIN_TYPE_SB_TAB             = 1;
		
		public CreateSBTabClient(CxHDAudioFactory audioFactory, RegistryMonitor<Int32> exclusiveKeyMonitor, RegistryMonitor<Int32> technologyKeyMonitor) :
			base("Creative SB Tab Features",  audioFactory, exclusiveKeyMonitor, technologyKeyMonitor)
		{
            IsRootItem = true;
			this._handler = "Tab Container";
		}

        public override string Handler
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

		public virtual CreativeControlHost GetControlHost(double height, double width)
        {
            // Calls the protected three-argument overload in CreativeClient with the tab plug-in
            // type.
            return  GetControlHost(height, width, CREATIVE_PLUGIN_TYPE_SB_TAB);
        }

		public override string HeaderText
		{
			get
			{
				 return Resources.SA_MENU_SoundBlaster;
			}
		}

        /// <summary>
        /// Resets plug-in defaults only when the feature is available, and reports success either
        /// way.
        /// </summary>
        public override bool OnRestoreToDefaults(SmartAudioSettings smartAudioSettings)
        {
        	if(IsFeatureAvailable)
                RestoreToDefaults();												
			
			return true;
        }
	}
}
