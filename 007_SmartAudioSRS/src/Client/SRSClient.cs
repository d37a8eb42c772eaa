/*
 * Wraps an SRSAPOGlobal object and its premium sound, voice, music, movie and game sub-interfaces
 * so the rest of the client can read and change effect settings. Initialize builds the object,
 * lists the installed devices, points its registry path at the first device's endpoint, optionally
 * loads defaults from an XML file, then sets the profile, voice mode and speaker type and finally
 * raises the availability flag. Once that is done, events from the mutex monitor and the headphone
 * jack enumerator keep the voice mode and speaker type current, and Uninitialize switches effects
 * off, unhooks those events and drops every reference. Static members read and write values under
 * the local machine hive: which technology variant is installed (cached for the process), the
 * coexistence values, and a first-run flag that decides whether defaults are loaded. Nested
 * wrappers give the three playback modes one shape, and SetProfile chooses the wrapper that
 * Profile returns.
 */
using System;
using System.Collections.Generic;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.WinSDKHelpers;
using SRSAPOInterface;
using Microsoft.Win32;

namespace SmartAudio.SRS.Client
{
    public class SRSClient : AudioClient
    {
        /// <summary>
        /// Registry location and value names that CoexistSRS and
        /// SetDefaultCoexistRegistryValuesIfMissing read and write; SRSCoexistValue is the number
        /// written to Technology and the one CoexistSRS compares against.
        /// </summary>
        public const string CoexistRegistryKey = @"Software\Callario\Audio\Coexist";
        public const string TechnologyValue = "Technology";
        public const string TechnologyNameValue = "TechnologyName";
        public const int SRSCoexistValue = 0x00000003;

        /// <summary>
        /// Named kernel mutex in the global namespace; Initialize checks whether it exists and
        /// MutexMonitor then watches it, and its presence is passed on as the voice mode flag.
        /// </summary>
        const string _mutexName = @"Global\com.srslabs.captureapomutex";
        /// <summary>
        /// Base key under the local machine hive; it ends in a backslash so an endpoint id can be
        /// appended directly to form the per-endpoint RegistryPath, and the key itself holds the
        /// technology value.
        /// </summary>
        const string _SRSAPORegKey = @"Software\SRS Labs\APO\";

        /// <summary>
        /// Value name read by both IsPremiumSoundHDInstalled and IsPremiumVoiceProInstalled from
        /// the key above.
        /// </summary>
        const string _TechnologyBitmaskValue = @"{66E88EA2-A239-4e1f-82FF-2F45359AEC94},5";
        /// <summary>
        /// Only exact equality with these constants counts; the stored value matching either of the
        /// two sound constants means Premium Sound HD, matching the voice constant means Premium
        /// Voice Pro, and any other value means neither. The three differ, so at most one variant
        /// reports installed.
        /// </summary>
        const int _SoundTechBitmask = -568170147;
        const int _SoundTechWithTruVolumeBitmask = 1090945245;

        const int _VoiceTechBitmask = 1677057917;

        /// <summary>
        /// Values written to SRSAPO.SpeakerType by SetSRSSpeakerType.
        /// </summary>
        const short _SpeakerTypeInternal = 0;
        const short _SpeakerTypeExternal = 2;

        /// <summary>
        /// Becomes true only when Initialize gets through all of its setup; OnRestoreToDefaults
        /// uses it to decide between loading defaults now and deferring them to the next
        /// Initialize.
        /// </summary>
        bool _SRSFeatureAvailable;
        /// <summary>
        /// These stay null until Initialize fills them and are set back to null by Uninitialize; a
        /// failed Initialize also clears _SRSAPO.
        /// </summary>
        SRSAPOGlobal _SRSAPO;
        ISRSPremiumSound _PremiumSound;
        ISRSVoice _Voice;
        ISRSMusic _Music;
        ISRSMovie _Movie;
        ISRSGame _Game;
        MutexMonitor _mutexMonitor;
        /// <summary>
        /// Set by SetProfile; null before the first call and again after Uninitialize.
        /// </summary>
        IProfileInterface _profileInterface;
        SRSEffectsEnable _SRSEffectsEnable;
        SRSVoiceModeAutoSelector _SRSVoiceModeSelector;
        SRSProfileSelector _SRSProfileSelector;

        /// <summary>
        /// Builds only the helper objects, each of which receives this client; the interface fields
        /// stay null until Initialize runs, so no effect setting can be reached before then.
        /// </summary>
        public SRSClient(IClientManager clientManager) : base("SRS Client", clientManager.AudioFactory)
        {
            _SRSFeatureAvailable = false;
            _clientManager = clientManager;
            _mutexMonitor = new MutexMonitor();
            _SRSEffectsEnable = new SRSEffectsEnable(clientManager, this);
            _SRSVoiceModeSelector = new SRSVoiceModeAutoSelector(clientManager.AudioFactory, this);
            _SRSProfileSelector = new SRSProfileSelector(clientManager.AudioFactory, this);
        }

        // Instance Destructor
        ~SRSClient()
        {
         }

        /// <summary>
        /// Returns false when there are no installed devices, when no entry yields an endpoint,
        /// when the premium sound object is null, or when anything throws. In the exception case
        /// the jack event handler is removed and _SRSAPO is cleared before false is returned.
        /// </summary>
        public bool Initialize(bool forceOn)
        {
            try
            {
                _SRSAPO = new SRSAPOGlobalClass();

                if (_SRSAPO == null)
                {
                    SmartAudioLog.Log("SRSClient::Initialize()", Severity.Error, "Got null when trying to new SRSAPOGlobal object");
                    return false;
                }

                // Retrieve list of devices
                object[] installedDevices = (object[])_SRSAPO.InstalledDevices;
                if (installedDevices.Length < 1)
                {
                    string sMsg = @"SRSAPO.InstalledDevices() returned 0 SRS devices (endpoints)";
                    SmartAudioLog.Log("SRSClient::Initialize()", Severity.Error, sMsg);
                    return false;
                }
                
                SmartAudioLog.Log("SRSClient::Initialize()", Severity.Info, "List of device names and endpoints present");

                // Record list of names and endpoints for each device
                List<string> deviceNames = new List<string>();
                List<string> deviceEndpoints = new List<string>();

                // Only string entries are recorded, and a name and its endpoint are added
                // together, so deviceNames[i] and deviceEndpoints[i] always refer to the same
                // device.
                foreach (object o in installedDevices)
                {
                    if (o.GetType() == typeof(string))
                    {
                        string device = (string)o;

                        deviceNames.Add(device);

                        string endpoint = _SRSAPO.get_EndpointId(device);       // Map/get endpoint to/for a specific device

                        deviceEndpoints.Add(endpoint);

                        SmartAudioLog.Log("SRSClient::Initialize()", Severity.Info, device +", " + endpoint);
                    }
                }
                // Catches the case where the array had entries but none of them was a string.
                if (deviceNames.Count < 1 || deviceEndpoints.Count < 1)
                {
                    string sMsg = @"SRSAPO.get_EndpointId(deviceName) returned no SRS APO endpoints";
                    SmartAudioLog.Log("SRSClient::Initialize()", Severity.Error, sMsg);
                    return false;
                }

                // Use the first endpoint for initialization
                string endpointRegKey = _SRSAPORegKey + deviceEndpoints[0];   // Registry key for SRS related settings 
                _SRSAPO.RegistryPath = endpointRegKey;  // Point at our endpoint specific registry keys, where SRSAPO will load compute values for API

                // Get premium sound object
                _PremiumSound = (ISRSPremiumSound)_SRSAPO.PremiumSound;

                if (_PremiumSound == null)
                {
                    SmartAudioLog.Log("SRSClient::Initialize()", Severity.Error, "Got null when trying to new ISRSPremiumSound object");
                    return false;
                }

                _Voice = (ISRSVoice)_SRSAPO.SRSVoice;

                // Initialize all the sub-objects
                _Music = (ISRSMusic)_PremiumSound.SRSMusic;
                _Movie = (ISRSMovie)_PremiumSound.SRSMovie;
                _Game = (ISRSGame)_PremiumSound.SRSGame;

                // NeedToLoadSRSDefaults also sets the first-run flag to 1, so defaults load on one
                // run and are not loaded again until ScheduleLoadSRSDefaults resets the flag to 0.
                // The call has to come after _PremiumSound is set because
                // LoadDefaultSRSAPOSettings returns false without it.
                if (NeedToLoadSRSDefaults())
                {
                    LoadDefaultSRSAPOSettings();
                }

                // Modes - 0, 1, 2 = Music, Movie, Game
                int Mode = _PremiumSound.Mode;

                // The mode is read again when the profile is set, so a corrected out-of-range
                // value (for example 5 becoming 0) is the one the profile follows.
                if (IsPremiumSoundHDInstalled())
                {
                    // This is Premium Sound HD

                    if (Mode < 0 || Mode > 2)
                    {                        
                        // Set to music if we got a bad mode. Don't need to update registry as the ISRSPremiumSound.Mode==0 setter does that.
                        _PremiumSound.Mode = 0;
                        SmartAudioLog.Log("SRSClient::Initialize()", Severity.Warning, "ISRSPremiumSound.Mode was " + Mode + ", which is invalid. Set it to 0 (Music)");
                    }

                    // Set the current profile

                    SetProfile((GlobalAudioProfile)_PremiumSound.Mode);
                }
                {
                    // True when the watched mutex exists; it is handed to the voice mode selector
                    // as its initial state.
                    bool mode;
                    // Voice Pro
                    if (IsPremiumVoiceProInstalled())
                    {
                        // In the Voice Pro case the only accepted mode is 0, so any nonzero value,
                        // including 1 or 2, is reset.
                        if (Mode != 0)
                        {
                            _PremiumSound.Mode = 0;
                            SmartAudioLog.Log("SRSClient::Initialize()", Severity.Warning, "ISRSPremiumSound.Mode was " + Mode + ", which is invalid. Set it to 0 (Music)");
                        }

                        // See if there are any calls that have been recorded in the mutex.

                        mode = _mutexMonitor.DoesMutexExist(_mutexName);

                        _SRSVoiceModeSelector.SetMode(mode);

                        // Removing the handler before adding it keeps a repeated Initialize from
                        // attaching OnMutexChanged twice; the handler is attached before Start so
                        // it is in place when monitoring begins.
                        _mutexMonitor.MutexChanged -= OnMutexChanged;
                        _mutexMonitor.MutexChanged += OnMutexChanged;
                        _mutexMonitor.Start(_mutexName);
                    }
                   
                    // Sets the initial speaker type from the current jack state; later plug and
                    // unplug events are handled by OnExternalSpeakerJackStatusChanged.
                    SetSRSSpeakerType(IsExternalSpeaker);

                    // Add a headphone status event
                    _clientManager.AudioJackEnumerator.OnHeadPhoneJackStatusChanged -= OnExternalSpeakerJackStatusChanged;
                    _clientManager.AudioJackEnumerator.OnHeadPhoneJackStatusChanged += OnExternalSpeakerJackStatusChanged;
                     
                    // has to be initialized last. If forceOn is true, enabling this will turn on the other components
                    _SRSFeatureAvailable = true;

                    // With forceOn the effects are switched on through the property setter;
                    // otherwise the stored state is kept and listeners are only told to re-read
                    // IsFeatureON.
                    if (forceOn)
                        _SRSEffectsEnable.IsFeatureON = true;
                    else
                        _SRSEffectsEnable.FirePropertyChanged("IsFeatureON");

                    SmartAudioLog.Log("SRSClient::Initialize()", Severity.Info, "SRS on, audio device for SRS APO: " + deviceNames[0] + " - " + deviceEndpoints[0] );
                }
            }
            catch (Exception e)
            {
                // Removing the jack handler means a failed start leaves no jack event that would
                // call SetSRSSpeakerType on a cleared _SRSAPO.
                _clientManager.AudioJackEnumerator.OnHeadPhoneJackStatusChanged -= OnExternalSpeakerJackStatusChanged;
                _SRSAPO = null;
                SmartAudioLog.Log("SRSClient::Initialize()", Severity.Error, "Failed to initialize SRS APO support", e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Effects are switched off first, while the interfaces are still set, and only then are
        /// the flag cleared, the jack event removed, the monitor stopped and the references
        /// dropped. Any exception is logged and not rethrown.
        /// </summary>
        public void Uninitialize()
        {
            try
            {
                _SRSEffectsEnable.IsFeatureON = false;

                _SRSFeatureAvailable = false;

                _clientManager.AudioJackEnumerator.OnHeadPhoneJackStatusChanged -= OnExternalSpeakerJackStatusChanged;

                if (_mutexMonitor != null)
                {
                    _mutexMonitor.Stop();
                }

                if (_SRSAPO != null)
                {
                    // Need to destroy the references to the objects so that when SRSAPO closes it's starts, it will be torn down correctly
                    _SRSAPO = null;
                    _PremiumSound = null;
                    _Voice = null;
                    _Music = null;
                    _Movie = null;
                    _Game = null;
                }

                _profileInterface = null;

                SmartAudioLog.Log("SRSClient::Uninitialize()", Severity.Info, "SRS off");
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SRSClient::Uninitialize()", Severity.Error, "Failed to Uninitialize SRS", e);
            }
        }

        /// <summary>
        /// When the feature is running, defaults are loaded at once and IsFeatureON listeners are
        /// notified only if the load succeeded. Otherwise the first-run flag is set to 0 so the
        /// next Initialize loads them. Always returns true.
        /// </summary>
        public override bool OnRestoreToDefaults( SmartAudioSettings smartAudioSettings )
        {
            // make sure it's already enabled
            if (_SRSFeatureAvailable)
            {
                if (LoadDefaultSRSAPOSettings())
                {
                    _SRSEffectsEnable.FirePropertyChanged("IsFeatureON");
                }
            }
            else
            {
                ScheduleLoadSRSDefaults();
            }
            return true;
        }

        // SRSClient Properties
        public SRSAPOGlobal SRSAPO
        {
            // Returns the current reference, which is null before Initialize and after
            // Uninitialize; the same holds for the sub-interface properties below.
            get
            {
                try
                {
                    return _SRSAPO;
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SRSClient::SRSAPO:get", Severity.Error, "Got null when getting SRSAPO reference", e);
                    return null;
                }
            }
        }

        public ISRSPremiumSound SRSPremiumSoundInterface
        {
            get
            {
                try
                {
                    return _PremiumSound;
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SRSClient::SRSPremiumSoundInterface:get", Severity.Error, "Got null when getting SRSPremiumSoundInterface reference", e);
                    return null;
                }
            }
        }

        public ISRSVoice SRSVoiceInterface
        {
            get
            {
                try
                {
                    return _Voice;
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SRSClient::SRSVoiceInterface:get", Severity.Error, "Got null when getting SRSVoiceInterface reference", e);
                    return null;
                }
            }
        }

        public ISRSMusic SRSMusicInterface
        {
            get
            {
                try
                {
                    return _Music;
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SRSClient::SRSMusicInterface:get", Severity.Error, "Got null when getting SRSMusicInterface reference", e);
                    return null;
                }
            }
        }

        public ISRSMovie SRSMovieInterface
        {
            get
            {
                try
                {
                    return _Movie;
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SRSClient::SRSMovieInterface:get", Severity.Error, "Got null when getting SRSMovieInterface reference", e);
                    return null;
                }
            }
        }

        public ISRSGame SRSGameInterface
        {
            get
            {
                try
                {
                    return _Game;
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SRSClient::SRSGameInterface:get", Severity.Error, "Got null when getting SRSGameInterface reference", e);
                    return null;
                }
            }
        }

        /// <summary>
        /// Mirrors _SRSFeatureAvailable: true only between a full Initialize and the next
        /// Uninitialize.
        /// </summary>
        public bool SRSFeatureAvailable
        {
            get { return _SRSFeatureAvailable; }
        }

        public SRSEffectsEnable SRSEffectsEnable
        {
            get { return _SRSEffectsEnable; }
        }

        public SRSVoiceModeAutoSelector VoiceModeSelector
        {
            get { return _SRSVoiceModeSelector; }
        }

        public SRSProfileSelector SRSProfileSelector
        {
            get { return _SRSProfileSelector; }
        }

        /// <summary>
        /// True as soon as any enumerated jack is a speaker type and plugged in, stopping at that
        /// first match; with no jacks, or none that match, it is false.
        /// </summary>
        public bool IsExternalSpeaker
        {
            get
            {
                bool result = false;
                
                // search for the speaker
                foreach (IAudioJackInformation audioJackInfo in _clientManager.AudioJackEnumerator.AvailableAudioJacks)
                {                    
                    if (audioJackInfo.AudioJackConfig.JackType == CxIOJackType.CxIOJackType_Speaker && 
                        audioJackInfo.IsJackPluggedIn)
                    {
                        result = true;
                        break;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Needs _SRSAPO to be set; Initialize calls it after creating the object, and the jack
        /// handler calling it is unhooked on Uninitialize and on a failed start.
        /// </summary>
        void SetSRSSpeakerType(bool bExternal)
        {
            _SRSAPO.SpeakerType = bExternal ? _SpeakerTypeExternal : _SpeakerTypeInternal;
        }

        // Feature SRSPremiumSoundHD Is Installed Based On Registry Value
        static int PremiumSoundHDInstalled = -1;

        // Feature SRSPremiumVoicePRO Is Installed Based On Registry Value
        static int PremiumVoiceProInstalled = -1;

        /// <summary>
        /// Used as TechnologyName in the coexistence values; it is empty when neither variant is
        /// installed, and because the variants exclude each other the order of the checks does not
        /// change the result.
        /// </summary>
        static public string SRSDescription
        {
            get
            {
                if (IsPremiumSoundHDInstalled())
                {
                    return PremiumSoundHDTitle;
                }
                else if(IsPremiumVoiceProInstalled())
                {
                    return PremiumVoiceProTitle;
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Localized text exposed for data binding; the Voice Pro mini handler uses this client as
        /// the DataContext of its description text block.
        /// </summary>
        public string PremiumSoundHDDescription
        {
            get
            {
                return SRSLocalizableStrings.NamedStrings.PremiumSoundHDDescription;
              }
        }

        static public string PremiumSoundHDTitle
        {
            get
            {
                return SRSLocalizableStrings.NamedStrings.PremiumSoundHDTitle;
            }
        }

        public string PremiumVoiceProDescription
        {
            get
            {
                return SRSLocalizableStrings.NamedStrings.PremiumVoiceProDescription;
            }
        }

        static public string PremiumVoiceProTitle
        {
            get 
            {
                return SRSLocalizableStrings.NamedStrings.PremiumVoiceProTitle;
            }   
        }

        /// <summary>
        /// The getter is true only when the read succeeds and the stored number equals
        /// SRSCoexistValue, so a stored 2 or a missing value gives false. Any assignment writes the
        /// current SRSDescription and SRSCoexistValue, whatever value is assigned, and errors on
        /// either side are logged rather than thrown.
        /// </summary>
        static public bool CoexistSRS 
        {
            get
            {
                try
                {
                    int i = 0;
                    bool ot = RegistryUtils.ReadInt32(RegistryHive.LocalMachine, SRSClient.CoexistRegistryKey, SRSClient.TechnologyValue, ref i);
                    return ot && i == SRSClient.SRSCoexistValue;
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SRSClient::CoexistSRS:get", Severity.Error, e);
                    return false;
                }
            }
            set
            {
                try
                {
                    RegistryUtils.WriteString(RegistryHive.LocalMachine, SRSClient.CoexistRegistryKey, SRSClient.TechnologyNameValue, SRSClient.SRSDescription);
                    RegistryUtils.WriteInt32(RegistryHive.LocalMachine, SRSClient.CoexistRegistryKey, SRSClient.TechnologyValue, SRSClient.SRSCoexistValue);
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SRSClient::CoexistSRS:set", Severity.Error, e);
                }
            }
        }

        /// <summary>
        /// The name is written when the read leaves the string empty, whether the value is absent
        /// or empty. The number is written only when the read fails, so an existing Technology
        /// value, even one different from SRSCoexistValue, is kept.
        /// </summary>
        static public void SetDefaultCoexistRegistryValuesIfMissing()
        {
            string tempString = "";
            RegistryUtils.ReadString(RegistryHive.LocalMachine, SRSClient.CoexistRegistryKey, SRSClient.TechnologyNameValue, ref tempString);
            if (tempString.Length == 0)
                RegistryUtils.WriteString(RegistryHive.LocalMachine, SRSClient.CoexistRegistryKey, SRSClient.TechnologyNameValue, SRSClient.SRSDescription);
            Int32 tempInt = 0;
            if (RegistryUtils.ReadInt32(RegistryHive.LocalMachine, SRSClient.CoexistRegistryKey, SRSClient.TechnologyValue, ref tempInt) == false)
                RegistryUtils.WriteInt32(RegistryHive.LocalMachine, SRSClient.CoexistRegistryKey, SRSClient.TechnologyValue, SRSClient.SRSCoexistValue);
        }

        // Need to read the same values as the SRSAudioAPO.dll uses when it's Initialization() method is invoked
        static public bool IsPremiumSoundHDInstalled()
        {
            // Lazily load the value from the Registry once since it shouldn't change
            if (PremiumSoundHDInstalled == -1)
            {
                // The cached field uses -1 for not yet read, 1 for installed and 0 for not
                // installed. A failed read also caches 0, so a value written later is not seen
                // until the process restarts.
                int value = 0;

                if (RegistryUtils.ReadInt32(RegistryHive.LocalMachine, _SRSAPORegKey, _TechnologyBitmaskValue, ref value))
                {
                    PremiumSoundHDInstalled = ((value == _SoundTechBitmask) || (value == _SoundTechWithTruVolumeBitmask)) ? 1 : 0;
                }
                else
                {
                    PremiumSoundHDInstalled = 0;
                }
            }

            return (PremiumSoundHDInstalled == 1);
        }

        // Need to read the same values as the SRSAudioAPO.dll uses when it's Initialization() method is invoked
        static public bool IsPremiumVoiceProInstalled()
        {
            // Lazily load the value from the Registry once since it shouldn't change
            if (PremiumVoiceProInstalled == -1)
            {
                // Same caching as IsPremiumSoundHDInstalled, but it matches only the voice
                // constant against the same registry value.
                int value = 0;

                if (RegistryUtils.ReadInt32(RegistryHive.LocalMachine, _SRSAPORegKey, _TechnologyBitmaskValue, ref value))
                {
                    PremiumVoiceProInstalled = (value == _VoiceTechBitmask) ? 1 : 0;
                }
                else
                {
                    PremiumVoiceProInstalled = 0;
                }
            }

            return (PremiumVoiceProInstalled == 1);
        }

        // First time initialization
        public const string _FirstTimeRegistryKey = @"Software\Callario\SA3\RTV";
        public const string _FirstTimeRegistryValue = @"SRSDefaultsApplied";

        /// <summary>
        /// Returns false only when the flag can be read and is nonzero. A missing, unreadable or
        /// zero flag is first overwritten with 1 and then true is returned. For example, on a first
        /// run with no value it writes 1 and returns true, and on the next run it reads 1 and
        /// returns false.
        /// </summary>
        private bool NeedToLoadSRSDefaults()
        {
            int value = 0;            
            
            if( RegistryUtils.ReadInt32( RegistryHive.LocalMachine, _FirstTimeRegistryKey, _FirstTimeRegistryValue, ref value )
                && 0 != value )
            {                
                return false;
            }
            
            RegistryUtils.WriteInt32( RegistryHive.LocalMachine, _FirstTimeRegistryKey, _FirstTimeRegistryValue, 1 );
            return true;
        }
        
        /// <summary>
        /// Writing 0 makes the next NeedToLoadSRSDefaults return true.
        /// </summary>
        private void ScheduleLoadSRSDefaults()
        {            
            RegistryUtils.WriteInt32( RegistryHive.LocalMachine, _FirstTimeRegistryKey, _FirstTimeRegistryValue, 0 );
        }

        /// <summary>
        /// The file is looked up in the process working directory, not the assembly's folder: a
        /// working directory D gives D\SRS_PremiumSoundHD_defaults.xml or
        /// D\SRS_PremiumVoicePro_defaults.xml. Returns false when _PremiumSound is null, when
        /// neither variant is installed, or when InitializeEndpoint throws (logged with the full
        /// path).
        /// </summary>
        public bool LoadDefaultSRSAPOSettings()
        {
            string current_directory = Environment.CurrentDirectory;

            try
            {
                if (null != current_directory && null != _PremiumSound)
                {
                    // SRS_PremiumSoundHD_defaults.xml
                    // SRS_PremiumVoicePro_defaults.xml

                    if (IsPremiumSoundHDInstalled())
                    {
                        current_directory += @"\SRS_PremiumSoundHD_defaults.xml";
                    }
                    else if (IsPremiumVoiceProInstalled())
                    {
                        current_directory += @"\SRS_PremiumVoicePro_defaults.xml";
                    }
                    else
                    {
                        // SRS not installed
                        return false;
                    }

                    _PremiumSound.InitializeEndpoint(current_directory);

                    return true;
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SRSClient::LoadDefaultSRSAPOSettings()", Severity.Error, "Failed to load defaults from file " + current_directory, e);
            }

            return false;
        }

        /// <summary>
        /// Gives the three playback modes one shape, so callers can go through Profile without
        /// knowing which mode is active.
        /// </summary>
        public interface IProfileInterface
        {
            short TruBassLevel
            {
                get;
                set;
            }

            short DialogClarityLevel
            {
                get;
                set;
            }

            short DefinitionLevel
            {
                get;
                set;
            }

            short TruBassSpeakerSize
            {
                get;
                set;
            }

            bool TruVolumeEnable
            {
                get;
                set;
            }

        }

        /// <summary>
        /// Forwards each member to the music interface, except DialogClarityLevel.
        /// </summary>
        public class MusicInterface : IProfileInterface
        {
            private ISRSMusic _SRSMusicInterface;

            public MusicInterface(ISRSMusic SRSMusicInterface)
            {
                _SRSMusicInterface = SRSMusicInterface;
            }

            public short TruBassLevel
            {
                get { return _SRSMusicInterface.TruBassLevel; }
                set { _SRSMusicInterface.TruBassLevel = value; }
            }

            /// <summary>
            /// Both the getter and the setter throw, so callers must make sure the profile is Movie
            /// or Game first, as SRSDialogClaritySound does through IsFeatureEnabled.
            /// </summary>
            public short DialogClarityLevel
            {
                get 
                {
                    throw new InvalidOperationException();
                }
                set 
                {
                    throw new InvalidOperationException();
                }
            }

            public short DefinitionLevel
            {
                get { return _SRSMusicInterface.DefinitionLevel; }
                set { _SRSMusicInterface.DefinitionLevel = value; }
            }

            public short TruBassSpeakerSize
            {
                get { return _SRSMusicInterface.TruBassSpeakerSize; }
                set { _SRSMusicInterface.TruBassSpeakerSize = value; }
            }

            public bool TruVolumeEnable
            {
                get { return _SRSMusicInterface.TruVolumeEnable; }
                set { _SRSMusicInterface.TruVolumeEnable = value; }
            }
        }

        /// <summary>
        /// Forwards all five members unchanged to the movie interface.
        /// </summary>
        public class MovieInterface : IProfileInterface
        {
            private ISRSMovie _SRSMovieInterface;

            public MovieInterface(ISRSMovie SRSMovieInterface)
            {
                _SRSMovieInterface = SRSMovieInterface;
            }

            public short TruBassLevel
            {
                get { return _SRSMovieInterface.TruBassLevel; }
                set { _SRSMovieInterface.TruBassLevel = value; }
            }

            public short DialogClarityLevel
            {
                get { return _SRSMovieInterface.DialogClarityLevel; }
                set { _SRSMovieInterface.DialogClarityLevel = value; }
            }

            public short DefinitionLevel
            {
                get { return _SRSMovieInterface.DefinitionLevel; }
                set { _SRSMovieInterface.DefinitionLevel = value; }
            }

            public short TruBassSpeakerSize
            {
                get { return _SRSMovieInterface.TruBassSpeakerSize; }
                set { _SRSMovieInterface.TruBassSpeakerSize = value; }
            }

            public bool TruVolumeEnable
            {
                get { return _SRSMovieInterface.TruVolumeEnable; }
                set { _SRSMovieInterface.TruVolumeEnable = value; }
            }
        }

        /// <summary>
        /// Forwards all five members unchanged to the game interface.
        /// </summary>
        public class GameInterface : IProfileInterface
        {
            private ISRSGame _SRSGameInterface;

            public GameInterface(ISRSGame SRSGameInterface)
            {
                _SRSGameInterface = SRSGameInterface;
            }

            public short TruBassLevel
            {
                get { return _SRSGameInterface.TruBassLevel; }
                set { _SRSGameInterface.TruBassLevel = value; }
            }

            public short DialogClarityLevel
            {
                get { return _SRSGameInterface.DialogClarityLevel; }
                set { _SRSGameInterface.DialogClarityLevel = value; }
            }

            public short DefinitionLevel
            {
                get { return _SRSGameInterface.DefinitionLevel; }
                set { _SRSGameInterface.DefinitionLevel = value; }
            }

            public short TruBassSpeakerSize
            {
                get { return _SRSGameInterface.TruBassSpeakerSize; }
                set { _SRSGameInterface.TruBassSpeakerSize = value; }
            }

            public bool TruVolumeEnable
            {
                get { return _SRSGameInterface.TruVolumeEnable; }
                set { _SRSGameInterface.TruVolumeEnable = value; }
            }
        }

        /// <summary>
        /// Initialize calls SetProfile only when Premium Sound HD is installed, so otherwise this
        /// stays null until SetProfile is called.
        /// </summary>
        public IProfileInterface Profile
        {
            get { return _profileInterface; }
        }

        /// <summary>
        /// Each call builds a new wrapper around the current sub-interface field, so a call before
        /// Initialize wraps null and fails only when a member is used. A profile other than the
        /// three listed throws inside the try and is logged, leaving the previous wrapper in place.
        /// </summary>
        public void SetProfile(GlobalAudioProfile newProfile)
        {
            try
            {
                if (newProfile == GlobalAudioProfile.Music)
                {
                    _profileInterface = new MusicInterface(_Music);
                }
                else if (newProfile == GlobalAudioProfile.Movie)
                {
                    _profileInterface = new MovieInterface(_Movie);
                }
                else if (newProfile == GlobalAudioProfile.Game)
                {
                    _profileInterface = new GameInterface(_Game);
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SRSClient::SetProfile()", Severity.Error, e);
            }
        }

        /// <summary>
        /// Handler for MutexMonitor.MutexChanged; it passes the new mutex state to the voice mode
        /// selector, just as Initialize does with the initial state.
        /// </summary>
        public void OnMutexChanged(bool voiceMode)
        {
            _SRSVoiceModeSelector.SetMode(voiceMode);
        }

        /// <summary>
        /// Ignores every jack that is not a speaker type; for a speaker jack, Plugged selects the
        /// external speaker type and any other status selects internal.
        /// </summary>
        public void OnExternalSpeakerJackStatusChanged(IAudioJackInformation audioJackInfo, CxJackPluginStatus newStatus)
        {
            if (audioJackInfo.AudioJackConfig.JackType == CxIOJackType.CxIOJackType_Speaker)
            {
                SetSRSSpeakerType(newStatus == CxJackPluginStatus.CxJackPluginStatus_Plugged);
            }
        }
    }
}
