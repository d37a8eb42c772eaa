/*
 * Sets up the HP audio application. Initialize takes the HD audio factory and the client manager,
 * configures demo mode and endpoint names, and builds one shared CxAudioFeatureFactory. From that
 * factory it creates the jack enumerator, the page clients and the jack popup, and it publishes
 * several of these on the client manager under string names that other code looks them up by.
 * Order matters: the feature factory must exist before anything reads its MixerSettings, and
 * ClientManager must be assigned before objects are registered on it. The remaining overrides
 * report fixed window and tray behaviour, and HPFeatureEnumerator adds a language selector to the
 * feature tree.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using SmartAudio.Core;
using WinSDKHelpers = SmartAudio.Core.WinSDKHelpers;
using SmartAudio.Core.Audio;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.Client.GalmerexRender;
using SmartAudio.ZALMETOR.Client.AdvancedSettings;
using SmartAudio.ZALMETOR.Client.JackHandling;
using SmartAudio.Briveria.Client.JackHandling;
using SmartAudio.Torritix.Handlers;
using SmartAudio.HP.Client.ListeningExperience;
using SmartAudio.HP.Client.MixerPage;
using SmartAudio.HP.Client.RecordingExperience;
using SmartAudio.HP.Client.JackHandling;
using SmartAudio.Briveria.Core.Resources.Themes.Templates.Controls;

namespace SmartAudio.HP
{
    /// <summary>
    /// Initialize must run before the static fields below can be used, since the constructor only
    /// prepares session data and window corners.
    /// </summary>
    public sealed class ApplicationController : ApplicationControllerBase
    {
        /// <summary>
        /// Shared by every page client built in Initialize. It stays null until Initialize assigns
        /// it, and a second Initialize call would replace it for everything that reads this static
        /// field.
        /// </summary>
        public static CxAudioFeatureFactory _audioFeatureFactory;

        /// <summary>
        /// Created once in the constructor and registered in Initialize under the name
        /// "MainWindowData".
        /// </summary>
        private GlobalSessionData _globalSessionData;
        private CxHDAudioAPILib.CxHDAudioFactory _hdAudioFactory = null;
        private IModelTrace _modelTrace = null;
        private SmartAudioSettings _smartAudioSettings = null;
        /// <summary>
        /// Returned as doubles by DefaultWindowWidth and DefaultWindowHeight, so the window
        /// defaults to 776 by 560. Neither field is changed after construction in this class.
        /// </summary>
        private int _defaultWindowWidth = 776;
        private int _defaultWindowHeight = 560;

        /// <summary>
        /// Static like _audioFeatureFactory, so it holds the mixer page client from the most recent
        /// Initialize call.
        /// </summary>
        public static MixerPageClient _mixerPageclient;
        private ZALMETOR.Client.ListeningExperience.ListeningExperienceClient _listeningExperienceClient;
        private RecordingExperienceClient _recordingExperienceClient;
        private AdvancedSettingsClient _advancedSettingsClient;
        private HPSpeakerSetupClient _speakerSetupClient;
        private AudioJackEnumerator _jackEnumerator;

        public AudioJackPopupClient _audioJackPopupClient;
        private HPJackPopupHandler _audioJackPopupHandler;

        private JackEnumeratorHandler _jackEnumeratorHandler;

        private SpeakerProperty _speakerProperty;

        public ApplicationController()
        {
            this.ApplicationName = "HP Audio";
            _globalSessionData = new GlobalSessionData();

            // No corners needed on the Main Window, we're treating it as full rectangle
            CornerRadiusX = 0;
            CornerRadiusY = 0;
        }

        /// <summary>
        /// Every path that reaches the end returns true. Failures while creating the model trace or
        /// refreshing endpoint names are caught and startup continues, but any other exception
        /// propagates to the caller. Both arguments are dereferenced without a null check.
        /// </summary>
        public override bool Initialize(CxHDAudioAPILib.CxHDAudioFactory hdAudioFactory, IClientManager clientManager)
        {
            _hdAudioFactory = hdAudioFactory;

            //Make sure HDAudio code is cognizant of the demo mode status.
            _hdAudioFactory.IsDemoMode = clientManager.CmdLine.IsDemoMode;
            // Always false here, whatever the command line says.
            _hdAudioFactory.IsEndpointStateMode = false;

            try
            {
                // Will throw if model trace info is not present, which will default the model trace to null
                if (clientManager.DebugTraceDescriptor != null)
                {
                    // The as cast leaves the trace null if the created instance does not implement
                    // IModelTrace.
                    _modelTrace = clientManager.DebugTraceDescriptor.CreateInstance() as IModelTrace;
                }
            }
            catch (Exception)
            {
                // A null trace is accepted and passed on to CxAudioFeatureFactory below.
                _modelTrace = null;
            }

            // When the application is loaded, the endpoint names are localized.
            // To avoid this English string in the descriptions get updated accordingly.
            if (clientManager.Configuration.UpdateEndpointNamesOnLanguageChange)
            {
                try
                {
                     // Writes the current UI culture name, for example "en-US", and then asks the
                     // factory to reload its endpoint names. If either call throws, the error is
                     // logged and the rest of Initialize still runs.
                     WinSDKHelpers.RegistryUtils.SetLocalizedEP(System.Globalization.CultureInfo.CurrentUICulture.Name);
                    _hdAudioFactory.RefreshLocalizedEndpointNames();
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("SmartAudio.HP.ApplicationController::Initialize()", Severity.Error, ex);
                }
            }

            // Must come before the jack enumerator, the registrations and every client below, all
            // of which read MixerSettings or take this factory.
            ApplicationController._audioFeatureFactory = new CxAudioFeatureFactory(_hdAudioFactory, _modelTrace, clientManager);
            this.ClientManager = clientManager;
            this.ClientManager.RegisterGlobalObject("MainWindowData", _globalSessionData, true);
            // Built on the same endpoint enumerator core that is registered as "AudioEndPoints"
            // below, and published through ClientManager.AudioJackEnumerator.
            _jackEnumerator = new AudioJackEnumerator(_audioFeatureFactory.MixerSettings.EndPointEnumeratorCore, hdAudioFactory, ClientManager);
            ClientManager.AudioJackEnumerator = _jackEnumerator;
            // The jack popup, the advanced and recording pages and the microphone boost look the
            // endpoints up under "AudioEndPoints".
            this.ClientManager.RegisterGlobalObject("AudioEndPoints", _audioFeatureFactory.MixerSettings.EndPointEnumeratorCore, true);
            ApplicationController._audioFeatureFactory.RenderClientFactory = new GalmerexRenderClientFactory();
            // The render client factory is assigned first, so CreateObjects runs on the instance
            // the feature factory now holds.
            ApplicationController._audioFeatureFactory.RenderClientFactory.CreateObjects(this.ClientManager);

            // Uses the handler name constant from AvailableHandlers.
            this.Handler = AvailableHandlers.MainHandler;
            this._smartAudioSettings = clientManager.Settings;

            // Slider images are loaded for the configured default skin before any page client is
            // created.
            SliderHP.LoadSliderImages(ClientManager.Configuration.DefaultSkin);

            // Set before FeatureEnumerator is built and before the clients below are placed under
            // MainAudioCategory.
            AudioFeatureCategoryEnumerator.MainAudioCategory = new MainCategory(_hdAudioFactory);
            this.FeatureEnumerator = new HPFeatureEnumerator(_hdAudioFactory);
            _mixerPageclient = new MixerPageClient(_audioFeatureFactory);
            _listeningExperienceClient = new ZALMETOR.Client.ListeningExperience.ListeningExperienceClient(_audioFeatureFactory);
            _recordingExperienceClient = new RecordingExperienceClient(_audioFeatureFactory);
            _advancedSettingsClient = new AdvancedSettingsClient(_audioFeatureFactory);
            _speakerProperty = new SpeakerProperty(_hdAudioFactory);
            _speakerProperty.Category = AudioFeatureCategoryEnumerator.SpeakerCategory;
            this.ClientManager.RegisterGlobalObject("SpeakerProperty", _speakerProperty, true);
            // Reads the enumerator core through the mixer page client, so _mixerPageclient must be
            // created first. This client is not added to the feature tree.
            _speakerSetupClient = new HPSpeakerSetupClient(_mixerPageclient.MixerSettings.EndPointEnumeratorCore, ClientManager);


            // Lets the mixer page ask the listening and recording clients whether their endpoints
            // are disabled, without holding references to those clients.
            _mixerPageclient.ListeningExperienceEndpoints = new MixerPageClient.UpdateListeningEndPoints(_listeningExperienceClient.AreListeningEndPointsDisabled);
            _mixerPageclient.RecordingExperienceEndpoints = new MixerPageClient.UpdateRecordingEndPoints(_recordingExperienceClient.AreRecordingEndPointsDisabled);

            // Add the Client modules to main window through the SmartAudioMenu feature enumerator tree.
            FeatureEnumerator.AddChildItem(_mixerPageclient, false, base.ClientManager, AudioFeatureCategoryEnumerator.MainAudioCategory, false);
            FeatureEnumerator.AddChildItem(_listeningExperienceClient, false, base.ClientManager, AudioFeatureCategoryEnumerator.MainAudioCategory, false);
            FeatureEnumerator.AddChildItem(_recordingExperienceClient, false, base.ClientManager, AudioFeatureCategoryEnumerator.MainAudioCategory, false);
            FeatureEnumerator.AddChildItem(_advancedSettingsClient, false, base.ClientManager, AudioFeatureCategoryEnumerator.MainAudioCategory, false);

            // Runs after the delegates above are set and after the page is placed in the feature
            // tree.
            _mixerPageclient.Initialize();

            // The popup client shares the jack enumerator created earlier and joins the main
            // category.
            _audioJackPopupClient = new AudioJackPopupClient(_hdAudioFactory, _jackEnumerator);
            _audioJackPopupClient.Category = AudioFeatureCategoryEnumerator.MainAudioCategory;
            _audioJackPopupClient.ClientManager = this.ClientManager;

            _audioJackPopupHandler = new HPJackPopupHandler();
            // The popup handler and the jack enumerator handler are connected only after the popup
            // client and the enumerator are fully configured.
            _audioJackPopupHandler.Connect(_audioJackPopupClient);

            _jackEnumeratorHandler = new JackEnumeratorHandler();
            _jackEnumeratorHandler.Connect(_jackEnumerator);

            SaveEqProfile saveFolder = new SaveEqProfile();

            return true;
        }


        public override SmartAudioWindowStyle ApplicationWindowStyle
        {
            get { return SmartAudioWindowStyle.Standard; }
        }

        public override string ApplicationName
        {
            get { return ClientManager.Configuration.ApplicationTitle; }
        }

        public override string ApplicationTooltip
        {
            get { return ClientManager.Configuration.ApplicationTooltip; }
        }

        /// <summary>
        /// Always offers the system tray option.
        /// </summary>
        public override bool IsSystemTrayOptionAvailable { get { return true; } }

        public override double DefaultWindowWidth { get { return _defaultWindowWidth; } }
        public override double DefaultWindowHeight { get { return _defaultWindowHeight; } }
        public override bool EnforceDemoMode { get { return false; } } // This feature is disabled in HP as of now.

        /// <summary>
        /// Check if Callario Specific HD Audio Devices are Present
        /// </summary>
        public override bool AreTargetCallarioDevicesPresent { get { return true; } }
    }
    /// <summary>
    /// Adds a LanguageSelection bound to this enumerator. The selector reads and writes the locale
    /// through this enumerator's ClientManager.
    /// </summary>
    public sealed class HPFeatureEnumerator : AudioFeatureEnumerator
    {
        public HPFeatureEnumerator(CxHDAudioAPILib.CxHDAudioFactory audioFactory)
            : base(audioFactory)
        {
            // Passing this lets LanguageSelection reach Settings through this enumerator's
            // ClientManager whenever the locale is later read or written.
            LanguageSelection = new LanguageSelection(this);
        }

        // Derives from ItemSelector which ensures the user is exposed to a collection of items that they can only select one
        // from at a time.
        public LanguageSelection LanguageSelection { get; set; }

    }
}
