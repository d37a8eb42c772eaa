/*
 * Creates the SRS client objects, inserts them into two UI pages, and keeps their state in step
 * with two registry values. The constructor records which SRS technologies are installed and
 * subscribes to two base events. One event adds compact clients and a separator under the main
 * page; the other adds full clients under the speakers page. Both paths call CreateSRSObjects,
 * which builds one shared SRSClient, four clients on top of it and two registry monitors, and does
 * so only once. Monitor events arrive on another thread and are passed to the main window's
 * dispatcher, where OnTurnOnSRS, OnTurnOffSRS or OnDefaultToSRS runs.
 */
using System;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using SmartAudio.SRS.Client;
using SmartAudio.Core.WinSDKHelpers;
using Microsoft.Win32;
using System.Windows.Threading;

namespace SmartAudio.SRS
{
    public sealed partial class SRSClientFactory : FeatureFactoryBase
    {
        /// <summary>
        /// Key and value watched by _exclusiveKeyMonitor under the local machine hive; a nonzero
        /// value turns SRS off.
        /// </summary>
        private const string _exclusiveRegistryKey = "Software\\Callario\\Audio\\Coexist";
        private const string _SBExclusiveValue = "SBExclusiveEnable";
        /// <summary>
        /// Key and value watched by _technologyKeyMonitor; any change makes SRSClient.CoexistSRS be
        /// checked again.
        /// </summary>
        private const string _SRSAPOSwitchedKey = "Software\\Callario\\CxAudMsg";
        private const string _SRSAPOSwitchedValue = "APOSwitched";

        /// <summary>
        /// Guards CreateSRSObjects so that both page events share one set of objects.
        /// </summary>
        private bool _ObjectsCreated;

        //Track if the corrospondeing UI page had been updated.
        private bool _MainPageInitialized;
        /// <summary>
        /// Each page flag lets its event handler act only the first time its parent item matches.
        /// </summary>
        private bool _SRSPageInitialized;

        /// <summary>
        /// Shared by all four clients; null until CreateSRSObjects runs.
        /// </summary>
        private SRSClient _SRSClient;
        /// <summary>
        /// Created only on the main page path, and only when at least one technology is installed;
        /// OnTurnOnSRS and OnTurnOffSRS toggle its visibility.
        /// </summary>
        private Separator _Separator;
        /// <summary>
        /// Captured in CreateSRSObjects and used later by DispatchToWindow to reach the main
        /// window.
        /// </summary>
        private IClientManager _clientManager;

        //Client objects for main page
        private SRSPremiumSoundHDClient _SRSPremiumSoundHDClientMini;
        /// <summary>
        /// The mini clients go on the main page and can be hidden; the full clients go on the
        /// speakers page.
        /// </summary>
        private SRSPremiumVoiceProClient _SRSPremiumVoiceProClientMini;

        //Client objects for SRS page
        private SRSPremiumSoundHDClient _SRSPremiumSoundHDClient;
        private SRSPremiumVoiceProClient _SRSPremiumVoiceProClient;

        //Registry key monitor objects
        private bool _SoundTechnologyInstalled;
        /// <summary>
        /// Read once in the constructor; later registry changes do not update these flags.
        /// </summary>
        private bool _VoiceTechnologyInstalled;
        /// <summary>
        /// Started in CreateSRSObjects and stopped by the finalizer.
        /// </summary>
        private RegistryMonitor<int> _technologyKeyMonitor;
        private RegistryMonitor<int> _exclusiveKeyMonitor;

        public SRSClientFactory()
        {
            try
            {
                this._ObjectsCreated = false;

                this._MainPageInitialized = false;
                this._SRSPageInitialized = false;

                // Installation status is sampled here, before any page is built, and decides which
                // clients each page receives.
                this._SoundTechnologyInstalled = SRSClient.IsPremiumSoundHDInstalled();
                this._VoiceTechnologyInstalled = SRSClient.IsPremiumVoiceProInstalled();
                this._SRSClient = null;
                this._Separator = null;
                this._SRSPremiumSoundHDClientMini = null;
                this._SRSPremiumVoiceProClientMini = null;
                this._SRSPremiumSoundHDClient = null;
                this._SRSPremiumVoiceProClient = null;

                // Called before either handler is subscribed, so it runs before any handler reads
                // SRSClient.CoexistSRS.
                SRSClient.SetDefaultCoexistRegistryValuesIfMissing();

                // Both handlers return true even when they skip the event or fail.
                base.OnAddedNewFeature += new SmartAudio.Core.Interfaces.AddedNewFeatureItemHandler(this.SRSClientFactory_OnAddedNewFeature);
                base.OnAddingFirstFeatureItem += new SmartAudio.Core.Interfaces.AddingFirstFeatureItemHandler(this.SRSClientFactory_OnAddingFirstFeatureItem);
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SRSClientFactory::SRSClientFactory()", Severity.CRITICAL_ERROR, ex);
            }
        }

        // Destructor
        ~SRSClientFactory()
        {
            // Dispose of the RegistryMonitors
            if (_exclusiveKeyMonitor != null)
            {
                // Each monitor is stopped before its reference is dropped; the monitors exist only
                // if CreateSRSObjects ran.
                _exclusiveKeyMonitor.Stop();
                _exclusiveKeyMonitor = null;
            }
            if (_technologyKeyMonitor != null)
            {
                _technologyKeyMonitor.Stop();
                _technologyKeyMonitor = null;
            }
        }

        private bool SRSClientFactory_OnAddedNewFeature(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager)
        {
            try
            {
                // Acts only under the main page and only once that page already has a child; with
                // ChildItems.Count at 0 the event is skipped.
                if (parentItem.UniqueID == "Main Client" && parentItem.ChildItems.Count >= 1)
                {
                    if (this._MainPageInitialized)
                    {
                        return true;
                    }

                    // Set before building, so a later event, or a failure part way through, does
                    // not add the items a second time.
                    this._MainPageInitialized = true;

                    CreateSRSObjects(clientManager);

                    // The separator is added only when some SRS item will follow it, which also
                    // keeps _Separator non-null in both branches below.
                    if (this._SoundTechnologyInstalled || this._VoiceTechnologyInstalled)
                    {
                        this._Separator = new Separator(clientManager.AudioFactory);
                        this._Separator.SpaceBelow = 20;

                        parentItem.SimpleAddChildItem(this._Separator, true, clientManager, category, false);
                    }

                    // Read once so that both mini clients and the separator get the same
                    // visibility.
                    bool CoexistSRS = SRSClient.CoexistSRS;
                    if (this._SoundTechnologyInstalled)
                    {
                        this._SRSPremiumSoundHDClientMini.Handler = "SRS Premium Sound HD Mini";
                        this._SRSPremiumSoundHDClientMini.UniqueID = "Main Page Speaker Enhancement";
                        // Each mini client is added first and then hidden if SRS is not the
                        // coexist choice; with CoexistSRS false it stays in the page but is
                        // invisible.
                        parentItem.SimpleAddChildItem(this._SRSPremiumSoundHDClientMini, true, clientManager, category, true);
                        this._SRSPremiumSoundHDClientMini.IsFeatureVisible = CoexistSRS;
                        this._Separator.IsFeatureVisible = CoexistSRS;

                        SmartAudioLog.Log("SRSClientFactory::SRSClientFactory_OnAddedNewFeature()", Severity.INFORMATIONAL_VERBOSITY, "SRS Premium Sound HD technology installed");
                    }

                    if (this._VoiceTechnologyInstalled)
                    {
                        this._SRSPremiumVoiceProClientMini.Handler = "SRS Premium Voice Pro Mini";
                        this._SRSPremiumVoiceProClientMini.UniqueID = "Main Page Speaker Enhancement";
                        parentItem.SimpleAddChildItem(this._SRSPremiumVoiceProClientMini, true, clientManager, category, true);
                        this._SRSPremiumVoiceProClientMini.IsFeatureVisible = CoexistSRS;
                        this._Separator.IsFeatureVisible = CoexistSRS;

                        SmartAudioLog.Log("SRSClientFactory::SRSClientFactory_OnAddedNewFeature()", Severity.INFORMATIONAL_VERBOSITY, "SRS Premium Voice Pro technology installed");
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SRSClientFactory::SRSClientFactory_OnAddedNewFeature()", Severity.CRITICAL_ERROR, ex);
            }

            return true;
        }

        private bool SRSClientFactory_OnAddingFirstFeatureItem(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager)
        {
            try
            {
                // Speakers page counterpart of the main page handler; the full clients get no
                // visibility change after they are added.
                if (parentItem.UniqueID == "Speakers Client")
                {
                    if (this._SRSPageInitialized)
                    {
                        return true;
                    }

                    this._SRSPageInitialized = true;

                    CreateSRSObjects(clientManager);

                    if (this._SoundTechnologyInstalled)
                    {
                        this._SRSPremiumSoundHDClient.Handler = "SRS Premium Sound HD";
                        parentItem.SimpleAddChildItem(this._SRSPremiumSoundHDClient, true, clientManager, category, false);
                        SmartAudioLog.Log("SRSClientFactory::SRSClientFactory_OnAddedNewFeature()", Severity.INFORMATIONAL_VERBOSITY, "SRS Premium Sound HD technology installed");
                    }

                    if (this._VoiceTechnologyInstalled)
                    {
                        this._SRSPremiumVoiceProClient.Handler = "SRS Premium Voice Pro";
                        parentItem.SimpleAddChildItem(this._SRSPremiumVoiceProClient, true, clientManager, category, false);
                        SmartAudioLog.Log("SRSClientFactory::SRSClientFactory_OnAddedNewFeature()", Severity.INFORMATIONAL_VERBOSITY, "SRS Premium Voice Pro technology installed");
                    }

                    // Set only on this path; the main page handler never sets it.
                    FinishedAddingFeatures = true;
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SRSClientFactory::SRSClientFactory_OnAddingFirstFeatureItem()", Severity.CRITICAL_ERROR, ex);
            }

            return true;
        }

        private void CreateSRSObjects(IClientManager clientManager)
        {
            // The first call, from either page, does all the work; later calls return at once.
            if (!this._ObjectsCreated)
            {
                this._ObjectsCreated = true;
                this._clientManager = clientManager;

                // One SRSClient serves all four clients, so state such as the effects switch is
                // shared between the main page and the speakers page.
                this._SRSClient = new SRSClient(clientManager);

                // Instantiate our SR Client Modules
                _SRSPremiumSoundHDClientMini = new SRSPremiumSoundHDClient(clientManager, _SRSClient);
                _SRSPremiumVoiceProClientMini = new SRSPremiumVoiceProClient(clientManager, _SRSClient);
                _SRSPremiumSoundHDClient = new SRSPremiumSoundHDClient(clientManager, _SRSClient);
                _SRSPremiumVoiceProClient = new SRSPremiumVoiceProClient(clientManager, _SRSClient);

                // If we're coexisting with SRS make sure we're initialized, so that 
                //  the end user will see our features in the event the registry values
                //  were correct on startup
                if (SRSClient.CoexistSRS)
                {
                    // Initializes only when SRS is the coexist choice and something is installed;
                    // otherwise initialization waits for OnTurnOnSRS.
                    if (this._SoundTechnologyInstalled || this._VoiceTechnologyInstalled)
                    {
                        this._SRSClient.Initialize(false);
                    }
                }

                // Create a key monitor object for the exclusive SRS check
                this._exclusiveKeyMonitor = new RegistryMonitor<Int32>(RegistryHive.LocalMachine, _exclusiveRegistryKey, _SBExclusiveValue, 0);
                // Each handler is attached before Start, so changes raised once monitoring begins
                // reach it.
                this._exclusiveKeyMonitor.RegistryKeyChangedEvent += SBFeatureMonitor_RegistryKeyChangedEvent;
                this._exclusiveKeyMonitor.Start();

                // Create a key monitor object for the technology enable registry check
                this._technologyKeyMonitor = new RegistryMonitor<Int32>(RegistryHive.LocalMachine, _SRSAPOSwitchedKey, _SRSAPOSwitchedValue, 0);
                this._technologyKeyMonitor.RegistryKeyChangedEvent += SRSAPOSwitched_RegistryKeyChangedEvent;
                this._technologyKeyMonitor.Start();
            }
        }

        public void OnTurnOnSRS()
        {
            try
            {
                // SRSFeatureAvailable already true means SRS is on, so repeated events do nothing.
                if (this._SRSClient.SRSFeatureAvailable)
                {
                    return;
                }

                this._SRSClient.Initialize(true);

                // Since we're coexisting with SRS, de-masquerade our SRS features
                this._Separator.IsFeatureVisible = true;
                // Only one mini client is shown: the sound client if it is installed, otherwise
                // the voice client.
                if (this._SoundTechnologyInstalled)
                {
                    this._SRSPremiumSoundHDClientMini.IsFeatureVisible = true;
                }
                else if (this._VoiceTechnologyInstalled)
                {
                    this._SRSPremiumVoiceProClientMini.IsFeatureVisible = true;
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SRSClientFactory::OnTurnOnSRS()", Severity.CRITICAL_ERROR, ex);
            }

        }
        public void OnTurnOffSRS()
        {
            try
            {
                // Returns early when SRS is already off.
                if (!this._SRSClient.SRSFeatureAvailable)
                {
                    return;
                }

                // Uninitializes before hiding, the reverse of OnTurnOnSRS, which initializes
                // before showing.
                this._SRSClient.Uninitialize();

                // Since we're not coexisting with SRS, masquerade our SRS features
                this._Separator.IsFeatureVisible = false;
                if (this._SoundTechnologyInstalled)
                {
                    this._SRSPremiumSoundHDClientMini.IsFeatureVisible = false;
                }
                else if (this._VoiceTechnologyInstalled)
                {
                    this._SRSPremiumVoiceProClientMini.IsFeatureVisible = false;
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SRSClientFactory::OnTurnOffSRS()", Severity.CRITICAL_ERROR, ex);
            }
        }


        public void OnDefaultToSRS()
        {
            try
            {
                // Only writes the coexist flag; no initialization or visibility change happens
                // here.
                SRSClient.CoexistSRS = true;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SRSClientFactory::OnDefaultToSRS()", Severity.CRITICAL_ERROR, ex);
            }
        }

        /// <summary>
        /// Parameterless delegate types for Dispatcher.BeginInvoke, which takes a Delegate and is
        /// given no arguments here.
        /// </summary>
        private delegate void TurnOnSRS();
        private delegate void TurnOffSRS();
        private delegate void DefaultToSRS();

        /// <summary>
        /// The Sound Blaster exclusive flag changed (raised on the monitor's thread): while it is set SRS is
        /// turned off; when it is cleared SRS becomes the default technology again.
        /// </summary>
        private void SBFeatureMonitor_RegistryKeyChangedEvent(object sender, EventArgs e)
        {
            // Any nonzero new value, such as 1, turns SRS off; 0 only restores the default flag.
            RegistryMonitor<int>.RegistryValueEventArgs args = (RegistryMonitor<int>.RegistryValueEventArgs)e;
            if (args.valueAfter != 0)
            {
                DispatchToWindow(new TurnOffSRS(OnTurnOffSRS));
            }
            else
            {
                DispatchToWindow(new DefaultToSRS(OnDefaultToSRS));
            }
        }

        /// <summary>
        /// The driver switched its audio processing object (raised on the monitor's thread): SRS is turned on
        /// when the coexist key names SRS, off otherwise.
        /// </summary>
        private void SRSAPOSwitched_RegistryKeyChangedEvent(object sender, EventArgs e)
        {
            // CoexistSRS is read on the monitor thread when the event fires; the chosen action
            // then runs on the window thread.
            if (SRSClient.CoexistSRS)
            {
                DispatchToWindow(new TurnOnSRS(OnTurnOnSRS));
            }
            else
            {
                DispatchToWindow(new TurnOffSRS(OnTurnOffSRS));
            }
        }

        /// <summary>
        /// Runs the change on the main window's thread, which owns the clients' bindings.
        /// </summary>
        private void DispatchToWindow(Delegate change)
        {
            try
            {
                // BeginInvoke queues the call and returns without waiting, at Send, the highest
                // dispatcher priority; _clientManager is set before either monitor starts, so it
                // is non-null here.
                this._clientManager.MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Send, change);
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SRSClientFactory::DispatchToWindow()", Severity.Error, ex);
            }
        }
    }
}
