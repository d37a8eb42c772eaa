/*
 * Hosts the native plug-in UI inside WPF as an HwndHost child window. BuildWindowCore puts the
 * plug-in folder on the DLL search path, releases any plug-in this instance still holds, and asks
 * CTEffect.dll's InitPluginEx for a child of the parent handle sized to the requested width and
 * height. When that returns zero or throws, a plain static child window is created instead so that
 * WPF still gets a handle. If creation fails while the registry technology value equals
 * CreativeTechnologyValue, the application controller is asked to switch technology. Uninitialize
 * and DestroyWindowCore release the plug-in through UninitPlugin, and Restore resets plug-in
 * defaults without any window.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using Microsoft.Win32;
using SmartAudio.Core;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.WinSDKHelpers;

namespace SmartAudio.Creative.Client
{
	public class CreativeControlHost : HwndHost
	{		 
		private const string _exclusiveRegistryKey  = @"Software\Callario\Audio\Coexist";
		private const string _TechnologyValue       = "Technology";
		/// <summary>
		/// Technology value at which a failed plug-in window triggers a forced technology switch.
		/// </summary>
		private const int    CreativeTechnologyValue = 2;
		
		#region Constants
		internal const Int32  WS_CHILD     = 0x40000000;
		internal const Int32  WS_VISIBLE   = 0x10000000;
		/// <summary>
		/// Passed as the hMenu argument, which for a child window is its control ID.
		/// </summary>
		internal const Int32  HOST_ID      = 0x00000002;
		#endregion
		
		/// <summary>
		/// Handle from InitPluginEx or the fallback window. While it is non-zero, later
		/// BuildWindowCore calls skip creation and return the cached _hostWindow.
		/// </summary>
		private IntPtr hwndHost = IntPtr.Zero;
		
		/// <summary>
		/// Requested size, truncated from double; for example 763.9 becomes 763. Used only for the
		/// plug-in rectangle.
		/// </summary>
		int				hostHeight,
						hostWidth;
		
		private UInt32 CreativeType;
		
		private string _dllFolder;
		
		
		private HandleRef _hostWindow;
		
		/// <summary>
		/// Only stores values; no native call happens until WPF builds the window.
		/// </summary>
		public CreativeControlHost(IClientManager clientManager, double height, double width,UInt32 AType, string dllFolder)
		{
			hostHeight = (int) height;
			hostWidth  = (int) width;
			
			CreativeType = AType;
			_dllFolder   = dllFolder;
			
			ClientManager = clientManager;
			
		}
		
		 public IClientManager ClientManager
		 {
		 	get;
		 	set;
		 }

		#region DllImports

		[DllImport("CTEffect.dll", CharSet = CharSet.Unicode)]
		public static extern IntPtr InitPluginEx(IntPtr Handle, uint Param1,RECT Param2, int Param3);
		
		[DllImport("CTEffect.dll", CharSet = CharSet.Unicode)]
		public static extern void UninitPlugin(IntPtr Handle);
		
		[DllImport("CTEffect.dll", CharSet = CharSet.Unicode)]
		public static extern void RestoreDefault(uint Param1);

      
			
		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		internal static extern IntPtr CreateWindowEx(
				int dwExStyle, 
				string lpszClassName, 
				string lpszWindowName,
				int style, 
				int x,
				int y, 
				int width,
				int height, 
				IntPtr hwndParent,
				IntPtr hMenu, 
				IntPtr hInst,
				[MarshalAs(UnmanagedType.AsAny)] object pvParam);
				
		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		internal static extern bool DestroyWindow(IntPtr hwnd);
	
		#endregion

		#region Properties

		public IntPtr hwndObject
		{
            get 
            { 
                return hwndHost;
            }
		}
		#endregion
		
		protected override HandleRef BuildWindowCore(HandleRef hwndParent)
		{		
		    if (hwndHost == IntPtr.Zero)
		    {	
		        RECT   rect;
				
                hwndHost          = IntPtr.Zero;
				rect              = new RECT();
				rect.left         = 0;
				rect.top          = 0;
				rect.right        = hostWidth;
				rect.bottom       = hostHeight;
																
				try
				{
					SmartAudioLog.Log("CreativeControlHost::BuildWindowCore()", Severity.Info, "Build Core Has been called 3");
                    
					// Must come before the first InitPluginEx call, because a P/Invoke library is
					// loaded on its first use and CTEffect.dll has to be found in this folder by
					// then.
					NativeMethods.SetDllDirectory(_dllFolder);

					 Uninitialize();
					 
					hwndHost      = InitPluginEx(hwndParent.Handle, CreativeType, rect, (int)0);
					 				 
					if (hwndHost == IntPtr.Zero)
					{
						// The fallback uses the element's current layout size, not hostWidth and
						// hostHeight; before layout these can be 0.
						int h	 = (int) this.ActualHeight;
						int w	 = (int) this.ActualWidth;
						
					    hwndHost = CreateWindowEx(0, "static", "Creative Sound Blaster", CreativeControlHost.WS_CHILD | CreativeControlHost.WS_VISIBLE, 0, 0, w, h, hwndParent.Handle, (IntPtr)CreativeControlHost.HOST_ID, IntPtr.Zero, 0);
                    
                        SmartAudioLog.Log("CreativeControlHost::BuildWindowCore()", Severity.Info, "Failed to create Creative SB Window Type 0x" + CreativeType.ToString("X"));

                        // The registry is read at failure time, so a switch is requested only
                        // while that technology is selected.
                        if (TechnologyValue == CreativeTechnologyValue)
                        {
                            SmartAudioLog.Log("CreativeControlHost::BuildWindowCore()", Severity.Info, "Failed to create Creative SB Window Type 0x" + CreativeType.ToString("X") + " switching back to alternative technology");

                            ClientManager.ApplicationController.ForceSwitchTechnology(null);
                        }
                    }
				}
				catch (Exception e)
				{
					SmartAudioLog.Log("CreaticeControlHost::BuildWindowCore()",Severity.Error, "Failed to create Creative-Plug-in" , e);		
					
					// If the exception came before any handle was obtained, a fallback window is
					// returned at once; if a handle was already set, execution falls through and
					// wraps it.
					if (hwndHost == IntPtr.Zero)
					{
						return _hostWindow = new HandleRef(this, CreateWindowEx(0, "static", "Creative Sound Blaster", CreativeControlHost.WS_CHILD | CreativeControlHost.WS_VISIBLE, 0, 0, (int) this.ActualWidth, (int) this.ActualHeight, hwndParent.Handle, (IntPtr)CreativeControlHost.HOST_ID, IntPtr.Zero, 0));
					}
				}
								
				_hostWindow = new HandleRef(this, hwndHost);
			}
		
			return _hostWindow;
		}

		/// <summary>
		/// Same read as CreativeClient.TechnologyValue: 0 on a failed read, with a warning logged.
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
		/// Hands every message to the default HwndHost processing.
		/// </summary>
		protected override IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, 
			IntPtr lParam, ref bool handled)
		{
			return base.WndProc(hwnd, msg, wParam, lParam, ref handled);
		}

		/// <summary>
		/// Static. Sets the DLL folder and calls RestoreDefault(0); any exception, including a
		/// failure to load CTEffect.dll, is logged and swallowed.
		/// </summary>
		public static void Restore(string dllFolder)
        {
            try
		    {
				NativeMethods.SetDllDirectory(dllFolder);

                RestoreDefault(0);
			}
		    catch (Exception e)
		    {
		        SmartAudioLog.Log("CreaticeControlHost::BuildWindowCore()", Severity.Error, "Failed to create Creative-Plug-in", e);
		    }
        }

		/// <summary>
		/// Called by WPF when the host is torn down: it releases the plug-in first, then destroys
		/// the window handle WPF was given.
		/// </summary>
		protected override void DestroyWindowCore(HandleRef hwnd)
		{
			if (hwndHost != IntPtr.Zero)
			{
				UninitPlugin(hwndHost);
			}
			
			NativeMethods.DestroyWindow(hwnd.Handle);
		}
		
		/// <summary>
		/// Releases the plug-in but leaves hwndHost set and the window in place; callers then drop
		/// their reference to this host.
		/// </summary>
		public void Uninitialize()
		{
			if (hwndHost != IntPtr.Zero)
			{
				SmartAudioLog.Log("CreativeControlHost::Uninitialize() 2", Severity.Info, "Unitilized Creative Window");
							 
				UninitPlugin(hwndHost);
			}
		}

	}
	
}
