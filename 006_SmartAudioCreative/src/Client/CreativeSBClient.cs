/*
 * Main-page client for the plug-in. It shows its page only while exclusive mode is on and the
 * registry technology value is 2, and it re-evaluates that whenever the technology key changes.
 * Its control host uses plug-in type 0.
 */
using System;
using System.Windows;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.WinSDKHelpers;
namespace SmartAudio.Creative.Client
{
	public class CreativeSBClient : CreativeClient	
	{
	    private const uint CREATIVE_PLUGIN_TYPE_MASTER_ONOFF  = 0;

		public CreativeSBClient(CxHDAudioFactory audioFactory, RegistryMonitor<int> exclusiveKeyMonitor, RegistryMonitor<int> technologyKeyMonitor) :
			base("Main Page Speaker Enhancement", audioFactory,  exclusiveKeyMonitor, technologyKeyMonitor)
		{
			this.IsRootItem	= false;
			this.Handler      = AvailableCreativeHandlers.CreativeMainPageHandler;
		}
		
	    public override string HeaderText
		{
			get 
			{
				return "Sound Blaster";
			}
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

        public override void OnTechnologyKeyChanged(SmartAudio.Core.WinSDKHelpers.RegistryMonitor<Int32>.RegistryValueEventArgs registryKeys)
        {
            // Invoke runs synchronously on the application dispatcher and passes the new value
            // first, then the old one.
            Application.Current.Dispatcher.Invoke(new TechnologyKeyChange(OnTechnologyChange), registryKeys.valueAfter, registryKeys.valueBefore);
        }

        public void OnTechnologyChange(Int32 newValue, Int32 oldValue)
        {
            // Pushes the freshly computed visibility through the base setter; both arguments are
            // ignored.
            IsFeatureVisible = IsFeatureVisible;
        }

		public override bool IsFeatureVisible
		{
           get
            {
                // 2 is the same value as CreativeControlHost.CreativeTechnologyValue; a failed
                // read gives 0 and hides the page.
                if (!IsExclusiveEnabled || TechnologyValue != 2)
                {
                    return false;
                }
                return true;
            }
            set
            {    
                base.IsFeatureVisible = value;

            }
		}

        public virtual CreativeControlHost GetControlHost(double height, double width)
        {
            return  GetControlHost(height, width, CREATIVE_PLUGIN_TYPE_MASTER_ONOFF);
        }

        public override bool OnRestoreToDefaults(SmartAudioSettings smartAudioSettings)
        {
            return base.OnRestoreToDefaults(smartAudioSettings);
        }
	}

	
}
