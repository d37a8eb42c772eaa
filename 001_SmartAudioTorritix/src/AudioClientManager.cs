/*
 * Builds the Torritix audio control panel. Initialize stores the factory and client manager,
 * reconciles the coexistence registry values, sets up the five feature categories and registers
 * shared objects with the client manager. It then builds each page's feature tree under
 * FeatureEnumerator. The call order matters because later steps read state that earlier ones set:
 * the refreshed endpoints enumerator feeds the jack enumerator, the voice effects client and the
 * speaker setup client, and CreateAdvancedFeatures reads the jack enumerator back through
 * ClientManager. Each Create method catches and logs its own exceptions, so one failing page
 * leaves the others built.
 */
namespace SmartAudio.Torritix {
    using System;
    using System.Diagnostics;
    using System.Windows;
    using CxHDAudioAPILib;
    using SmartAudio.Core;
    using SmartAudio.Core.Client;
    using SmartAudio.Core.Interfaces;
    using SmartAudio.Torritix.Client;
    using SmartAudio.Localization.Properties;
    using Microsoft.Win32;
    using WinSDKHelpers = SmartAudio.Core.WinSDKHelpers;

    /// <summary>
    /// Application controller that the host drives through the base-class overrides: LoadSettings
    /// supplies settings, and Initialize builds the features that CreateJackPopupFeature and the
    /// Create methods attach to FeatureEnumerator.
    /// </summary>
    public sealed class AudioClientManager : ApplicationControllerBase {
        #region Constructors

        /// <summary>
        /// The global session data is created here, not in Initialize, so the field is never null
        /// when Initialize registers it under "TorritixGlobal".
        /// </summary>
        public AudioClientManager()
            : base() {
            this.ApplicationName = "Torritix Audio";
            _globalSessionData = new GlobalSessionData();
        }

        #endregion Constructors

        /// <summary>
        /// Always returns true. Failures inside the Create methods are logged there and do not
        /// reach this method, so a partly built feature tree still counts as initialized.
        /// </summary>
        public override bool Initialize(CxHDAudioFactory hdAudioFactory, IClientManager clientManager) {
            _hdAudioFactory = hdAudioFactory;
            this.ClientManager = clientManager;
            //Restore vanilla registry settings
            this.EnableDefaultTechnologyEnhancements(clientManager);
            //Torritix Audio Main Window Description
            this.Handler = "Torritix Main Window";
            // These static categories are assigned before any client is created, because every
            // client below reads its Category from them.
            AudioFeatureCategoryEnumerator.MainAudioCategory = new MainCategory(hdAudioFactory);
            AudioFeatureCategoryEnumerator.SpeakerCategory = new SpeakerCategory(hdAudioFactory);
            AudioFeatureCategoryEnumerator.HeadPhoneCategory = new HeaphoneCategory(hdAudioFactory);
            AudioFeatureCategoryEnumerator.AdvancedCategory = new AdvancedCategory(hdAudioFactory);
            AudioFeatureCategoryEnumerator.MicrophoneCategory = new MicrophoneCategory(hdAudioFactory);


            //Register Objects
            _voiceEffects = new TorritixVoiceEffectsClient(clientManager);
            // The enumerator is refreshed before it is registered and before the jack enumerator,
            // the speaker setup client and the microphone level enumerator are built from it, so
            // they all start from the current endpoint list.
            _endPointsEnumerator = new AudioTorritixEndpointsEnumerator(hdAudioFactory);
            _endPointsEnumerator.Category = AudioFeatureCategoryEnumerator.MainAudioCategory;
            _endPointsEnumerator.Refresh();
            this.ClientManager.RegisterGlobalObject("AudioEndPoints", _endPointsEnumerator, true);
            this.ClientManager.RegisterGlobalObject("TorritixGlobal", _globalSessionData, true);


            _speakerProperty = new SpeakerProperty(hdAudioFactory);
            _speakerProperty.Category = AudioFeatureCategoryEnumerator.SpeakerCategory;

            this.ClientManager.RegisterGlobalObject("SpeakerProperty", _speakerProperty, true);

            // Stored on ClientManager as well as in the field; CreateAdvancedFeatures later reads
            // it back from ClientManager.AudioJackEnumerator, so this assignment must come before
            // that call.
            _jackEnumerator = new AudioJackEnumerator(_endPointsEnumerator, hdAudioFactory, this.ClientManager);
            this.ClientManager.AudioJackEnumerator = _jackEnumerator;


            // FeatureEnumerator must exist before the Create methods run, since each one attaches
            // its top-level client to it.
            this.FeatureEnumerator = new AudioFeatureEnumerator(hdAudioFactory);
            CreateCoreFeatures(hdAudioFactory);
            CreateMainPageFeatures(hdAudioFactory);
            CreateSpeakerFeatures(hdAudioFactory);
            CreateMicrophoneFeatures(hdAudioFactory); 
            CreateCreativeFeatures(hdAudioFactory);
            CreateAdvancedFeatures(hdAudioFactory);
            //Application speaker setup client could be defined by this stage
            _jackEnumerator.SpeakerSetupClient = _speakerSetupClient;
            // Must come after CreateCoreFeatures: it uses the speaker setup client's selector,
            // and skips the selector popup if that client failed to construct.
            CreateJackPopupFeature(hdAudioFactory);    
            
            return true;
        }

        /// <summary>
        /// The Torritix settings, with their technology switch option, in place of the core ones.
        /// </summary>
        public override bool LoadSettings(CxHDAudioFactory hdAudioFactory, IClientManager clientManager) {
            // Replaces whatever Settings the client manager already held and always reports
            // success.
            clientManager.Settings = SmartAudioTorritixSettings.CreateTorritixSettings(hdAudioFactory);
            return true;
        }

        /// <summary>
        /// The jack popup is always added to the main category. The speaker type selector popup is
        /// added only when a speaker setup client exists, because it is built from that client's
        /// SpeakerTypeSelector.
        /// </summary>
        public void CreateJackPopupFeature(CxHDAudioFactory hdAudioFactory) {
            _audioJackPopupClient = new AudioJackPopupClient(hdAudioFactory, _jackEnumerator);
            _audioJackPopupClient.Category = AudioFeatureCategoryEnumerator.MainAudioCategory;
            this.FeatureEnumerator.AddChildItem(_audioJackPopupClient, false, ClientManager, AudioFeatureCategoryEnumerator.MainAudioCategory);
            if (_speakerSetupClient != null) {
                _speakerTypeSelectorPopupClient = new SpeakerTypeSelectorPopup
                                                      (hdAudioFactory, _jackEnumerator, _speakerSetupClient.SpeakerTypeSelector);
                this.FeatureEnumerator.AddChildItem(_speakerTypeSelectorPopupClient, false, ClientManager,
                                                    AudioFeatureCategoryEnumerator.MainAudioCategory);
            }
        }

        /// <summary>
        /// Keeps the coexistence registry in step with the exclusive flag. If
        /// PreviousSBExclusiveFlag is false and IsExclusiveEnabled now reads true, it writes
        /// CreativeSBName and CreativeTechnologyValue and sets the flag. If the flag is true and
        /// the registry now reads false, it writes SRSClient.SRSDescription and SRSTechnologyValue
        /// and clears the flag. When both agree, nothing is written. For example, flag false and
        /// SBExclusiveEnable = 1 takes the first branch. IsExclusiveEnabled is read once per
        /// condition evaluated, so the else-if branch reads the registry again.
        /// </summary>
        public void EnableDefaultTechnologyEnhancements(IClientManager clientManager) {
            try {
                //Restore vanilla registry settings
                if (SmartAudioRTVariables.PreviousSBExclusiveFlag == false && this.IsExclusiveEnabled == true) {
                    //we have had a fresh install of SBX
                    bool ret1 = WinSDKHelpers.RegistryUtils.WriteString(RegistryHive.LocalMachine, CoexistRegistryKey,
                        TechnologyNameValue, CreativeSBName);
                    // A failed write is only logged. The second write and the flag update still
                    // run.
                    if (ret1 == false) {
                        SmartAudioLog.Log("CreativeClientFactory::EnableDefaultTechnologyEnhancements()",
                            Severity.Error,
                            "Failed to write to registry keyTechnologyName");
                    }
                    ret1 = WinSDKHelpers.RegistryUtils.WriteInt32(RegistryHive.LocalMachine, CoexistRegistryKey,
                        technologykey,
                        CreativeTechnologyValue);
                    if (ret1 == false) {
                        SmartAudioLog.Log("AudioClientManager::EnableTechnologyEnhancements()",
                            Severity.Error,
                            "Failed to write to registry keyTechnology");
                    }
                    // The flag is set even if either write failed, so on the next start this
                    // branch is not taken again unless the registry value changes.
                    SmartAudioRTVariables.PreviousSBExclusiveFlag = true;
                    SmartAudioLog.Log("AudioClientManager::EnableTechnologyEnhancements()",
                        Severity.Informational,
                        "New Creative SB Installation found so enabled Creative SB Feature... [This is a temporary workaround until creative installation writes registry code]");
                } else if (SmartAudioRTVariables.PreviousSBExclusiveFlag == true && this.IsExclusiveEnabled == false) {
                    // Reverse transition: the exclusive value went back to zero or could not be
                    // read, so the technology name and number are set to the SRS entries.
                    bool ret1 = WinSDKHelpers.RegistryUtils.WriteString(RegistryHive.LocalMachine, CoexistRegistryKey,
                        TechnologyNameValue, SRSClient.SRSDescription);
                    if (ret1 == false) {
                        SmartAudioLog.Log("AudioClientManager::EnableDefaultTechnologyEnhancements()",
                            Severity.Error,
                            "Failed to write to registry keyTechnologyName");
                    }
                    ret1 = WinSDKHelpers.RegistryUtils.WriteInt32(RegistryHive.LocalMachine, CoexistRegistryKey,
                        technologykey, SRSTechnologyValue);
                    if (ret1 == false) {
                        SmartAudioLog.Log("AudioClientManager::EnableDefaultTechnologyEnhancements()",
                            Severity.Error,
                            "Failed to write to registry keyTechnology");
                    }
                    SmartAudioRTVariables.PreviousSBExclusiveFlag = false;
                    SmartAudioLog.Log("AudioClientManager::EnableDefaultTechnologyEnhancements()",
                        Severity.Informational,
                        "Create SB has been uninstalled so renabling SRS... [This is a temporary workaround until creative installation writes registry code]");
                }
            } catch (Exception sex) {
                // Any exception, including one from reading IsExclusiveEnabled, is logged and
                // swallowed; the flag then keeps whatever value it had reached.
                SmartAudioLog.Log("AudioClientManager::EnableDefaultTechnologyEnhancements()",
                    Severity.Error, "Failed to enable Technology enhancements", sex);
            }
        }

        #region Creative Support

        /// <summary>
        /// Reads the SBExclusiveEnable DWORD from the coexistence key. If the read fails, value
        /// stays 0 and the result is false. Any nonzero value, such as 1 or 2, gives true. Only a
        /// successful read is logged.
        /// </summary>
        public bool IsExclusiveEnabled {
            get {
                var value = 0;
                bool ret = WinSDKHelpers.RegistryUtils.ReadInt32(RegistryHive.LocalMachine, CoexistRegistryKey,
                    SBExclusiveValue, ref value);
                if (ret) {
                    SmartAudioLog.Log("CreativeClient::IsExclusiveEnabled()", Severity.Informational,"Succeeded to read registry value: "+WinSDKHelpers.RegistryUtils.GetKeyAndValueAsString(RegistryHive.LocalMachine,CoexistRegistryKey,SBExclusiveValue,value));
                }
                return value != 0;
            }
        }


        /// <summary>
        /// Relative to HKEY_LOCAL_MACHINE, as every RegistryUtils call in this class passes
        /// RegistryHive.LocalMachine.
        /// </summary>
        private const string CoexistRegistryKey = "Software\\Callario\\Audio\\Coexist";
        private const string SBExclusiveValue = "SBExclusiveEnable";
        private const string technologykey = "Technology";
        /// <summary>
        /// Written to the "Technology" value by the first branch of
        /// EnableDefaultTechnologyEnhancements; SRSTechnologyValue is written by the second branch
        /// and by ForceSwitchTechnology.
        /// </summary>
        private const int CreativeTechnologyValue = 2;
        public const string TechnologyNameValue = "TechnologyName";
        public const string CreativeSBName = "Sound Blaster X-Fi MB";
        private const int SRSTechnologyValue = 3;

        public void CreateCreativeFeatures(CxHDAudioFactory hdAudioFactory) {
            var creativeClient = new MainClient(hdAudioFactory);
        }
        #endregion

        /// <summary>
        /// The speaker setup client is built from the refreshed endpoints enumerator. If its
        /// constructor throws, the exception is logged and _speakerSetupClient stays null, which
        /// CreateSpeakerFeatures and CreateJackPopupFeature both check for.
        /// </summary>
        public override void CreateCoreFeatures(CxHDAudioFactory hdAudioFactory) {
            try {
                _speakerSetupClient = new TorritixSpeakerSetupClient(_endPointsEnumerator, ClientManager);
                //Not sure is this needed anymore
                if (_speakerSetupClient != null) {
                    _speakerSetupClient.Category = AudioFeatureCategoryEnumerator.SpeakerCategory;

                    //Registered a global object
                    this.ClientManager.RegisterGlobalObject("SpeakerSetup", _speakerSetupClient, true);
                }
            } catch (Exception ex) {
                SmartAudioLog.Log("SmartAudio.Torritix.AudioClientManager.CreateCoreFeatures()",
                    Severity.Error, ex);
            }
        }


        /// <summary>
        /// Builds the main page as one container under the main category: the endpoints enumerator
        /// comes first, then a separator and the shared voice effects client only when the voice
        /// effects feature reports itself available.
        /// </summary>
        public override void CreateMainPageFeatures(CxHDAudioFactory hdAudioFactory) {
            try {
                // Create main category container
                MainClient mainAudioEnhancementClient = new MainClient(hdAudioFactory);
                // Set Category for the container to main. 
                mainAudioEnhancementClient.Category = AudioFeatureCategoryEnumerator.MainAudioCategory;
                // Add this sub container to Featureenumarator.
                this.FeatureEnumerator.AddChildItem(mainAudioEnhancementClient, false, this.ClientManager, AudioFeatureCategoryEnumerator.MainAudioCategory);
                // Add endpoint enumator to the root
                mainAudioEnhancementClient.AddChildItem(_endPointsEnumerator, false, this.ClientManager, AudioFeatureCategoryEnumerator.MainAudioCategory);

                // "Windows Recording" and "Feature Effects" in .ui file. 
                if (_voiceEffects.IsFeatureAvailable) {
                    // Each page gets its own VoiceEffectsSharedClient wrapping the single
                    // _voiceEffects instance, so the main and microphone pages share one
                    // underlying voice effects client.
                    VoiceEffectsSharedClient voiceEffect = new VoiceEffectsSharedClient(hdAudioFactory, _voiceEffects);
                    voiceEffect.Category = AudioFeatureCategoryEnumerator.MainAudioCategory;
                    voiceEffect.IsRootItem = false;
                    // A WPF Thickness, here 47 left and 10 top; it is used only because
                    // IsMarginAvailable is set to true on the next line.
                    voiceEffect.AdditionalGUISettings.Margin = new Thickness(47, 10, 0, 0);
                    voiceEffect.AdditionalGUISettings.IsMarginAvailable = true;
                    // The separator is added only together with the voice effects item, so it
                    // never trails the endpoints list on its own.
                    mainAudioEnhancementClient.AddChildItem(new Separator(hdAudioFactory), false, this.ClientManager, AudioFeatureCategoryEnumerator.MainAudioCategory);
                    // "Windows Recording" and "Feature Effect" boxes
                    mainAudioEnhancementClient.AddChildItem(voiceEffect, true, ClientManager, AudioFeatureCategoryEnumerator.MainAudioCategory);
                }

            } catch (Exception ex) {
                SmartAudioLog.Log("SmartAudio.Torritix.AudioClientManager.CreateMainPageFeatures()",
                    Severity.Error, ex);
            }
        }

        /// <summary>
        /// The render devices container is added to FeatureEnumerator before its children. The
        /// speaker setup page is nested only when the client was built and the configuration's
        /// ShowSpeakerSetupPage is true.
        /// </summary>
        public override void CreateSpeakerFeatures(CxHDAudioFactory hdAudioFactory) {
            try {
                RenderDevicesClient RenderDevicesClient = new RenderDevicesClient(hdAudioFactory);
                RenderDevicesClient.Category = AudioFeatureCategoryEnumerator.SpeakerCategory;
                RenderDevicesClient.Handler = "Tab Container";
                this.FeatureEnumerator.AddChildItem(RenderDevicesClient, false, this.ClientManager, AudioFeatureCategoryEnumerator.SpeakerCategory);
                if (_speakerSetupClient != null && ClientManager.Configuration.ShowSpeakerSetupPage) {
                    RenderDevicesClient.AddChildItem(_speakerSetupClient, true, this.ClientManager, AudioFeatureCategoryEnumerator.SpeakerCategory);
                }
                // Called after the children are attached, passing the container as both of its
                // item arguments for the speaker category.
                RenderDevicesClient.Fire_AddingFirstFeatureItem(AudioFeatureCategoryEnumerator.SpeakerCategory, RenderDevicesClient, RenderDevicesClient, ClientManager);
            } catch (Exception ex) {
                SmartAudioLog.Log("SmartAudio.Torritix.AudioClientManager.CreateSpeakerFeatures()",
                    Severity.Error, ex);
            }
        }

        /// <summary>
        /// The capture container holds, in order, the voice effects tab when available and then the
        /// microphone level settings enumerator.
        /// </summary>
        public override void CreateMicrophoneFeatures(CxHDAudioFactory hdAudioFactory) {
            try {
                CaptureDevicesClient captureDevicesClient = new CaptureDevicesClient(hdAudioFactory);
                captureDevicesClient.Category = AudioFeatureCategoryEnumerator.MicrophoneCategory;
                this.FeatureEnumerator.AddChildItem(captureDevicesClient, false, this.ClientManager, AudioFeatureCategoryEnumerator.MicrophoneCategory);

                // Voice effects in .ui file.
                if (_voiceEffects.IsFeatureAvailable) {
                    VoiceEffectsSharedClient voiceEffect = new VoiceEffectsSharedClient(hdAudioFactory, _voiceEffects);
                    voiceEffect.Category = AudioFeatureCategoryEnumerator.MicrophoneCategory;
                    voiceEffect.AdditionalGUISettings.Margin = new Thickness(10, 30, 0, 0);
                    voiceEffect.AdditionalGUISettings.IsMarginAvailable = true;
                    // Application.FindResource throws when the key is missing. The catch below
                    // would then log it and skip the microphone level settings added after this
                    // point.
                    voiceEffect.AdditionalGUISettings.Style = (Style)Application.Current.FindResource("SAVoiceEffectsTabItem");
                    captureDevicesClient.AddChildItem(voiceEffect, false, this.ClientManager, AudioFeatureCategoryEnumerator.MicrophoneCategory);
                }


                // Built from the same endpoints enumerator that Initialize refreshed, so it sees
                // the same capture endpoints.
                MicrophoneLevelSettingsClientEnumerator clientEnumerator = new MicrophoneLevelSettingsClientEnumerator(_endPointsEnumerator, ClientManager);
                clientEnumerator.Category = AudioFeatureCategoryEnumerator.MicrophoneCategory;
                captureDevicesClient.AddChildItem(clientEnumerator, true, this.ClientManager, AudioFeatureCategoryEnumerator.MicrophoneCategory);

            } catch (Exception ex) {
                SmartAudioLog.Log("SmartAudio.Torritix.AudioClientManager.CreateMicrophoneFeatures()",
                    Severity.Error, ex);
            }
        }

        /// <summary>
        /// Adds, in order, restore defaults, the jack enumerator, settings and about, and testing
        /// last when enabled. A missing style resource throws at its FindResource call, and every
        /// item after it is then skipped and the error logged.
        /// </summary>
        public override void CreateAdvancedFeatures(CxHDAudioFactory hdAudioFactory) {
            try {
                AudioAdvancedFeatures audioAdvancedFeatures = new AudioAdvancedFeatures(hdAudioFactory);
                audioAdvancedFeatures.Category = AudioFeatureCategoryEnumerator.AdvancedCategory;
                this.FeatureEnumerator.AddChildItem(audioAdvancedFeatures, false, this.ClientManager, AudioFeatureCategoryEnumerator.AdvancedCategory);

                var restoreDefaults = new TorritixRestoreDefaultsClient(hdAudioFactory);
                restoreDefaults.Category = AudioFeatureCategoryEnumerator.AdvancedCategory;

                restoreDefaults.AdditionalGUISettings.Style = (Style)Application.Current.FindResource("SARestoreDefaultsItem");
                audioAdvancedFeatures.AddChildItem(restoreDefaults, true, this.ClientManager, AudioFeatureCategoryEnumerator.AdvancedCategory);

                // This is the same object Initialize stored in _jackEnumerator and on
                // ClientManager; its Category is reassigned here to the advanced category before
                // it is attached.
                var jackEnumerator = ClientManager.AudioJackEnumerator as AudioJackEnumerator;
                Debug.Assert(jackEnumerator != null, "jackEnumerator != null");
                jackEnumerator.Category = AudioFeatureCategoryEnumerator.AdvancedCategory;

                audioAdvancedFeatures.AddChildItem(jackEnumerator, true, this.ClientManager, AudioFeatureCategoryEnumerator.AdvancedCategory);

                var settingsClient = new SettingsClient(hdAudioFactory);
                settingsClient.Category = AudioFeatureCategoryEnumerator.AdvancedCategory;

                settingsClient.AdditionalGUISettings.Style = (Style)Application.Current.FindResource("SASettingsItem");
                audioAdvancedFeatures.AddChildItem(settingsClient, true, this.ClientManager, AudioFeatureCategoryEnumerator.AdvancedCategory);
                // Jack popups are offered only when at least one retaskable jack exists; for
                // example, a count of 0 gives false.
                settingsClient.IsJackpopupSupported = jackEnumerator.RetaskeableJacks.Count > 0;

                var aboutClient = new AboutClient(hdAudioFactory);
                aboutClient.Category = AudioFeatureCategoryEnumerator.AdvancedCategory;

                aboutClient.AdditionalGUISettings.Style = (Style)Application.Current.FindResource("SAAboutItem");
                audioAdvancedFeatures.AddChildItem(aboutClient, true, this.ClientManager, AudioFeatureCategoryEnumerator.AdvancedCategory);

                // Any nonzero TestingOptions from the command line adds the testing page; 0 leaves
                // it out.
                if (ClientManager.CmdLine.TestingOptions != 0) {
                    TestingClient testingClient = new TestingClient(hdAudioFactory);
                    testingClient.HeaderText = "Testing";
                    testingClient.Category = AudioFeatureCategoryEnumerator.AdvancedCategory;

                    testingClient.AdditionalGUISettings.Style =
                        (Style)Application.Current.FindResource("SATestingItem");
                    audioAdvancedFeatures.AddChildItem(testingClient, true, this.ClientManager,
                        AudioFeatureCategoryEnumerator.AdvancedCategory);
                }

            } catch (Exception ex) {
                SmartAudioLog.Log(
                    "SmartAudio.Torritix.AudioClientManager.CreateAdvancedFeatures()",
                    Severity.Error, ex);
            }
        }

        /// <summary>
        /// This function is called before start up. Its imp as other SA features will be dependant on initialization.
        /// </summary>
        /// <param name="reserved"></param>
        /// <returns>true if SRS should be enable</returns>
        public override bool ForceSwitchTechnology(object reserved) {
            // Unlike EnableDefaultTechnologyEnhancements, this writes the SRS name and technology
            // number without checking the current flag or registry state, and clears
            // PreviousSBExclusiveFlag. Write failures and exceptions are only logged.
            try {
                    bool ret1 = WinSDKHelpers.RegistryUtils.WriteString(RegistryHive.LocalMachine, CoexistRegistryKey,
                        TechnologyNameValue, SRSClient.SRSDescription);
                    if (ret1 == false) {
                        SmartAudioLog.Log("AudioClientManager::EnableDefaultTechnologyEnhancements()", Severity.Error,
                            "Failed to write to registry keyTechnologyName");
                    }
                    ret1 = WinSDKHelpers.RegistryUtils.WriteInt32(RegistryHive.LocalMachine, CoexistRegistryKey,
                        technologykey, SRSTechnologyValue);
                    if (ret1 == false) {
                        SmartAudioLog.Log("AudioClientManager::EnableDefaultTechnologyEnhancements()", Severity.Error,
                            "Failed to write to registry keyTechnology");
                    }
                    // Cleared even when the writes failed, so a later
                    // EnableDefaultTechnologyEnhancements call will take the first branch if the
                    // exclusive value is still nonzero.
                    SmartAudioRTVariables.PreviousSBExclusiveFlag = false;
                    SmartAudioLog.Log("AudioClientManager::EnableDefaultTechnologyEnhancements()", Severity.Informational,
                        "forcing to switch back to SRS");
            } catch (Exception ex) {
                SmartAudioLog.Log("SmartAudio.Torritix.AudioClientManager.ForceSwitchTechnology()",
                    Severity.Error, ex);
                
            }
            // Returned whether or not the registry writes succeeded.
            return true;
        }

        /// <summary>
        /// Fixed value; it does not depend on any registry or configuration state.
        /// </summary>
        public override SmartAudioWindowStyle ApplicationWindowStyle {
            get {
                return SmartAudioWindowStyle.SecondaryApplication;
            }
        }


        /// <summary>
        /// Read from the localized resources.
        /// </summary>
        public override string ApplicationName {
            get {
                return Resources.SA_MISC_TorritixAudio;
            }
        }

        #region IsMaxxInstalled

        /// <summary>
        /// The registry is read at most once per process; the answer is cached in
        /// _IsMaxxAudioInstalled and reused by every later call.
        /// </summary>
        public static bool IsMaxxAudioInstalled() {
            if (_IsMaxxAudioInstalled == -1) {
                //Maxx present determined by registry value exiting
                var RegValue = "";
                WinSDKHelpers.RegistryUtils.ReadString(RegistryHive.LocalMachine, CallarioMaxxKey, MAType, ref RegValue);
                int isInstalled;
                // Exact, case-sensitive match against three strings. If the read fails, RegValue
                // stays empty, so the result is 0.
                if ((RegValue == "MA3") || (RegValue == "MA4") || (RegValue == "MVP")) {
                    isInstalled = 1;
                } else {
                    isInstalled = 0;
                  
                }
                _IsMaxxAudioInstalled = isInstalled;
            }
            // The cache holds -1 for not yet read, 1 for installed and 0 for not installed.
            return _IsMaxxAudioInstalled == 1;
        }
        #endregion

        #region Local Variables
        /// <summary>
        /// Created in the constructor and registered as "TorritixGlobal" in Initialize.
        /// </summary>
        private GlobalSessionData _globalSessionData;
        private CxHDAudioFactory _hdAudioFactory;
        /// <summary>
        /// Null when TorritixSpeakerSetupClient construction failed; CreateSpeakerFeatures and
        /// CreateJackPopupFeature check for this.
        /// </summary>
        private TorritixSpeakerSetupClient _speakerSetupClient;
        private AudioJackPopupClient _audioJackPopupClient;
        private SpeakerTypeSelectorPopup _speakerTypeSelectorPopupClient;
        private AudioJackEnumerator _jackEnumerator;
        private TorritixVoiceEffectsClient _voiceEffects;
        private SpeakerProperty _speakerProperty;
        private AudioTorritixEndpointsEnumerator _endPointsEnumerator;
        private const string CallarioMaxxKey = @"Software\Callario\Maxx";
        private const string MAType = "MAType";
        /// <summary>
        /// Static, so the cached result is shared by all instances.
        /// </summary>
        private static int _IsMaxxAudioInstalled = -1;
        #endregion
    }
}
