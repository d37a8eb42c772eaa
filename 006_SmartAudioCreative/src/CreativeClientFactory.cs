/*
 * Adds the Creative Sound Blaster items to the audio client tree and keeps them in step with two
 * registry values. Each time the base factory reports a newly added feature, the handler starts
 * the SBExclusiveEnable and Technology monitors if they are not running yet. It then puts a
 * separator and a main control client under the "Main Client" item, and a tab client under the
 * "Audio Feature Enum" item. The monitors raise change events, which are queued onto the main
 * window's dispatcher, and there availability and visibility are refreshed. A Technology change
 * also builds a switch message from the old and new technology names and may show it to the user.
 */
using System;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.Shared;
using SmartAudio.Core.WinSDKHelpers;

using Microsoft.Win32;
using System.Diagnostics;

using SmartAudio.Creative.Client;
using System.Windows.Threading;
using System.Windows;

using CxHDAudioAPILib;

namespace SmartAudio.Creative
{
    public sealed class CreativeClientFactory : SmartAudio.Core.FeatureFactoryBase
    {
        /// <summary>
        /// Registry paths are case-insensitive, so this is the same key that GetTechnologyName
        /// opens as "SOFTWARE\...".
        /// </summary>
        private const string _CoexistRegistryKey = @"Software\Callario\Audio\Coexist";
        private const string _SBExclusiveValue = "SBExclusiveEnable";

        public const string CreativeSBName = "Sound Blaster X-Fi MB";
        public const string _technologyKey = "Technology";

        private CreativeSBClient _mainControlClient;
        private CreateSBTabClient _SBTabControl;

        /// <summary>
        /// Its availability and visibility are copied from _mainControlClient after every change,
        /// so the separator appears and disappears with that client.
        /// </summary>
        Separator _mainControlClientSeperator = null;

        /// <summary>
        /// Holds the display name of the previous technology, which becomes the "from" part of the
        /// switch message; an empty value means it is not known yet.
        /// </summary>
        public string _oldTechnology = "";


        private SmartAudio.Core.Interfaces.IAudioClient _mainClient;
        private SmartAudio.Core.Interfaces.IAudioClient _tabClient;

        CxHDAudioFactory _audioFactory;

        RegistryMonitor<int> _exclusiveKeyMonitor;
        RegistryMonitor<int> _technologyKeyMonitor;

        Core.Client.AudioClientCategory _category;
        IClientManager _clientManager;

        public CreativeClientFactory()
            : base()
        {

            // The constructor only subscribes, so all monitors and clients are created later,
            // inside the handler.
            OnAddedNewFeature += new AddedNewFeatureItemHandler( CreativeClientFactory_OnAddedNewFeature );
        }

        private void _creativeFeatureMonitor_OnInstalledCreative()
        {
        }

        private bool CreativeClientFactory_OnAddedNewFeature( Core.Client.AudioClientCategory category, Core.Interfaces.IAudioClient audioClient, SmartAudio.Core.Interfaces.IAudioClient parentItem, Core.Interfaces.IClientManager clientManager )
        {
            try
            {
                // Stored on every call because both registry event handlers dereference
                // _clientManager to reach the dispatcher.
                _clientManager = clientManager;

                // The null checks create each monitor only once, so the main client and the tab
                // client share the same two monitor instances.
                if( _exclusiveKeyMonitor == null )
                {
                    _exclusiveKeyMonitor = new RegistryMonitor<int>( RegistryHive.LocalMachine, _CoexistRegistryKey, _SBExclusiveValue, 0 );

                    _exclusiveKeyMonitor.RegistryKeyChangedEvent += new EventHandler( _exclusiveKeyMonitor_RegistryKeyChangedEvent );
                    _exclusiveKeyMonitor.Start();
                }

                if( _technologyKeyMonitor == null )
                {
                    _technologyKeyMonitor = new RegistryMonitor<int>( RegistryHive.LocalMachine, _CoexistRegistryKey, _technologyKey, 0 );

                    _technologyKeyMonitor.RegistryKeyChangedEvent += new EventHandler( _technologyKeyMonitor_RegistryKeyChangedEvent );
                    _technologyKeyMonitor.Start();
                }

                // Runs only until the main control client exists, and only once the "Main Client"
                // parent already has at least one child.
                if( _mainControlClient == null && parentItem.UniqueID == "Main Client"
                    && parentItem.ChildItems.Count >= 1 )
                {
                    // The separator is added before the client, and both are added with the same
                    // category and client manager.
                    _mainControlClientSeperator = new Separator( clientManager.AudioFactory );

                    parentItem.SimpleAddChildItem( _mainControlClientSeperator, false, clientManager, category, false );

                    _category = category;
                    _clientManager = clientManager;
                    _audioFactory = clientManager.AudioFactory;

                    _mainControlClient = new CreativeSBClient( clientManager.AudioFactory, _exclusiveKeyMonitor, _technologyKeyMonitor );

                    _mainClient = parentItem;

                    // The separator copies the client's state here so that it starts out matching
                    // the client.
                    _mainControlClientSeperator.IsFeatureVisible = _mainControlClient.IsFeatureVisible;
                    _mainControlClientSeperator.IsFeatureAvailable = _mainControlClient.IsFeatureAvailable;

                    parentItem.SimpleAddChildItem( _mainControlClient, true, clientManager, category, true );

                    // Seeds the "from" name for the first switch message with the TechnologyName
                    // value that the registry holds at startup.
                    _oldTechnology = GetTechnologyName();
                    return true;
                }

                // Needs at least two existing children under "Audio Feature Enum", and sets
                // FinishedAddingFeatures after it adds the tab client.
                if ( parentItem.UniqueID == "Audio Feature Enum" && parentItem.ChildItems.Count >= 2 )
                {
                    _tabClient = parentItem;
                    _category = category;
                    _clientManager = clientManager;
                    _audioFactory = clientManager.AudioFactory;
                    _tabClient = parentItem;
                    _SBTabControl = new CreateSBTabClient( clientManager.AudioFactory, _exclusiveKeyMonitor, _technologyKeyMonitor );
                    _SBTabControl.Category = Core.Client.AudioFeatureCategoryEnumerator.SpeakerCategory;
                    _SBTabControl.Handler = "Creative Tab Page Handler";
                    parentItem.SimpleAddChildItem( _SBTabControl, true, clientManager, category, true );
                    FinishedAddingFeatures = true;
                    return true;

                }
            }
            catch( Exception ex )
            {
                SmartAudioLog.Log( "CreativeClientFactory::CreativeClientFactory_OnAddedNewFeature()", Severity.Error, "Failed to add CreativeMainControlClient()", ex );
            }

            // The handler returns true on every path, including after an exception has been
            // logged.
            return true;
        }



        void _exclusiveKeyMonitor_RegistryKeyChangedEvent( object sender, EventArgs e )
        {
            var res = (RegistryMonitor<int>.RegistryValueEventArgs)e;

            // BeginInvoke queues OnExclusiveKeyChange on the main window's dispatcher at Send
            // priority and returns without waiting for it.
            _clientManager.MainWindow.Dispatcher.BeginInvoke( DispatcherPriority.Send, new ExclusiveKeyChange( OnExclusiveKeyChange ), e );
        }

        void _technologyKeyMonitor_RegistryKeyChangedEvent( object sender, EventArgs e )
        {
            var args = (RegistryMonitor<int>.RegistryValueEventArgs)e;

            // The change is forwarded only when the value really changed and the main control
            // client exists and is currently available.
            if( args.valueAfter != args.valueBefore
                && _mainControlClient != null && _mainControlClient.IsFeatureAvailable == true )
            {
                _clientManager.MainWindow.Dispatcher.BeginInvoke( DispatcherPriority.Send, new TechnologyKeyChange( OnTechnologyChange ), args.valueAfter, args.valueBefore );
            }
        }

        public void OnExclusiveKeyChange( EventArgs e )
        {
            try
            {
                if (_mainControlClient != null)
                {
                    // Assigns each client's current value back through its setter, and then
                    // mirrors the main client's state onto the separator.
                    _mainControlClient.IsFeatureAvailable = _mainControlClient.IsFeatureAvailable;
                }
                if (_SBTabControl != null)
                {
                    _SBTabControl.IsFeatureAvailable = _SBTabControl.IsFeatureAvailable;
                }

                if (_mainControlClient != null)
                {
                    _mainControlClientSeperator.IsFeatureAvailable = _mainControlClient.IsFeatureAvailable;
                    _mainControlClientSeperator.IsFeatureVisible = _mainControlClient.IsFeatureVisible;
                }
            }
            catch( Exception ex )
            {
                SmartAudioLog.Log( "CreativeClientFactory::OnExclusiveKeyChange()", Severity.Error, "Failed while enabling/disabling creative software..", ex );
            }
        }

        public void OnTechnologyChange( int newValue, int oldValue )
        {
            try
            {
                _mainControlClientSeperator.IsFeatureAvailable = _mainControlClient.IsFeatureAvailable;
                _mainControlClientSeperator.IsFeatureVisible = _mainControlClient.IsFeatureVisible;

                // If the startup read left the name empty, the old name is rebuilt from the
                // previous registry value instead.
                if( _oldTechnology.Trim().Length == 0 )
                {
                    // When callario is swtiched to another technology, the configuration app is started, before the above technology value is changed, so we don't know what technology the callario driver was using
                    _oldTechnology = GetTechnologyKey( oldValue );
                }

                // For example, oldValue 2 and newValue 3 give CreativeSBName as the old name and
                // the TechnologyName string as the new one.
                string newTechnology = GetTechnologyKey( newValue );

                // The new technology is passed as format argument 0 and the old one as argument 1.
                string msg = string.Format( CreativeLocalizableStrings.NamedStrings.Msg_SwitchTechnologies, newTechnology, _oldTechnology );

                bool hideTechnologySwithOption = false;

                if( _clientManager != null && _clientManager.Settings != null )
                {
                    hideTechnologySwithOption = _clientManager.Settings.HideTechnologySwitchOption;
                }
                else
                {
                    SmartAudioLog.Log( "CreativeClientFactory::OnTechnologyChange()", Severity.Warning, "Settings is not initialized" );
                }

                // This is updated before any early return, so the next change names this
                // technology as the previous one even when no box is shown.
                _oldTechnology = newTechnology;

                if( _mainControlClientSeperator != null && _mainControlClient != null )
                {
                    _mainControlClientSeperator.IsFeatureAvailable = _mainControlClient.IsFeatureAvailable;
                    _mainControlClientSeperator.IsFeatureVisible = _mainControlClient.IsFeatureVisible;
                }


                // The message box is shown only if the user has not hidden it, the session is
                // logged on, and the window is not session-locked.
                if( hideTechnologySwithOption || IsLoggOnSession() == false || IsSessionLocked == true )
                {
                    return;
                }

                // Reaching this line means the hide option was false, so the toggle starts
                // cleared; whatever state it holds after the box closes is saved as the new
                // setting.
                ToggleProperty toggleProperty = new ToggleProperty( hideTechnologySwithOption );

                SAMessageBox.Show( _clientManager.MainWindow, msg, toggleProperty, CreativeLocalizableStrings.NamedStrings.Msg_DontRemindMeAgain );

                _clientManager.Settings.HideTechnologySwitchOption = toggleProperty.IsFlagSet;
            }
            catch( Exception ex )
            {
                SmartAudioLog.Log( "CreativeClientFactory::OnTechnologyChange()", Severity.Error, "Error in OnTechnologyChange()" + ex.StackTrace, ex );
            }
        }

        /// <summary>
        /// Returns false for lock, console disconnect, remote disconnect and logoff; every other
        /// session option counts as logged on.
        /// </summary>
        public bool IsLoggOnSession()
        {
            switch( _clientManager.CurrentSession )
            {
                case CxSessionSwitchOption.CxSessionSwitchOption_Lock:
                case CxSessionSwitchOption.CxSessionSwitchOption_ConsoleDisconnect:
                case CxSessionSwitchOption.CxSessionSwitchOption_RemoteDisconnect:
                case CxSessionSwitchOption.CxSessionSwitchOption_SessionLogoff:
                    return false;
            }

            return true;
        }

        private bool IsSessionLocked
        {
            get
            {
                return _clientManager.WindowState == SmartAudioWindowState.SessionLocked;
            }
        }

        /// <summary>
        /// Maps 3 to the TechnologyName registry string and 2 to CreativeSBName; any other value
        /// gives an empty string.
        /// </summary>
        public string GetTechnologyKey( int key )
        {
            switch( key )
            {
                case 3: return GetTechnologyName();
                case 2: return CreativeSBName;
                default: return "";
            }
        }

        private string GetTechnologyName()
        {

            string registryKey = @"SOFTWARE\Callario\Audio\Coexist";
            string registryValue = "TechnologyName";
            // Starts out empty, and whatever ReadString leaves here is returned even if the read
            // fails; a failed read is only logged.
            string value = "";

            if( RegistryUtils.ReadString( RegistryHive.LocalMachine, registryKey, registryValue, ref value ) == false )
            {
                SmartAudioLog.Log( "CreativeClientFactory::GetTechnologyName()", Severity.Error, "Failed to read registry value: " + RegistryUtils.GetKeyAndValueAsString( RegistryHive.LocalMachine,
                    registryKey, registryValue, value ) );
            }
            return value;
        }

    }
}
