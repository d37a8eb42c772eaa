using System;
using System.Xml.Serialization;
using SmartAudio.Core;
using SmartAudio.Core.Interfaces;
using CxHDAudioAPILib;
using SmartAudio.Localization;

namespace SmartAudio.Core.Client
{
    //! ApplicationBaseController implements the common operations for a driver controller.
    public class ApplicationControllerBase : SmartAudio.Core.Interfaces.IApplicationController
    {
        private CxHDAudioFactory _hdAudioFactory;
        public AudioFeatureEnumerator _featureEnumerator;

        //!The constuctor        
        public ApplicationControllerBase()
        {
            // The controller starts on the main container handler unless a subclass changes
            // Handler.
            Handler = AvailableHandlers.MainContainerHandler;

            // A language chosen on the command line or in a page reaches the controller as
            // ChangeUiLanguage, with the locale.
            if (SmartAudio.Core.Mediator.AudioMediator.Instance != null)
            {
                SmartAudio.Core.Mediator.AudioMediator.Instance.Register(SmartAudio.Core.Mediator.Messages.ChangeUiLanguage, OnChangeUiLanguage);
            }
        }

        private void OnChangeUiLanguage(object locale)
        {
            SelectLanguage(locale as string);
        }

        //!The Initialize method initializes the entire app
        public virtual bool Initialize(CxHDAudioFactory hdAudioFactory, IClientManager clientManager)
        {
            _hdAudioFactory = hdAudioFactory;
            ClientManager = clientManager;
            // The categories and the feature enumerator are set before the Create hooks run, so
            // overrides can add features to them. Each call replaces the categories held by
            // AudioFeatureCategoryEnumerator.
            AudioFeatureCategoryEnumerator.MainAudioCategory = new MainCategory(hdAudioFactory);
            AudioFeatureCategoryEnumerator.SpeakerCategory = new SpeakerCategory(hdAudioFactory);
            AudioFeatureCategoryEnumerator.HeadPhoneCategory = new HeaphoneCategory(hdAudioFactory);
            AudioFeatureCategoryEnumerator.AdvancedCategory = new AdvancedCategory(hdAudioFactory);
            AudioFeatureCategoryEnumerator.AudioJacksCategory = new AudioJacksCategory(hdAudioFactory);
            FeatureEnumerator = new AudioFeatureEnumerator(hdAudioFactory);
            // Hooks run in this fixed order: core, main page, speaker, microphone, audio jacks,
            // advanced.
            CreateCoreFeatures(hdAudioFactory);
            CreateMainPageFeatures(hdAudioFactory);
            CreateSpeakerFeatures(hdAudioFactory);
            CreateMicrophoneFeatures(hdAudioFactory);
            CreateAudioJacksFeatures(hdAudioFactory);
            CreateAdvancedFeatures(hdAudioFactory);
            // Always true. Nothing here reports a failure.
            return true;
        }

        //!The LoadConfiguration method initializes the mode configuration data.        
        public virtual bool LoadConfiguration(CxHDAudioFactory hdAudioFactory, IClientManager clientManager)
        {
            try
            {
                // If creating the configuration throws, the error is dropped and the previous
                // Configuration stays. True is still returned.
                clientManager.Configuration = SmartAudioConfiguration.CreateConfiguration();
            }
            catch (Exception)
            { }
            return true;
        }

        //!The LoadSettings method initializes the Settings.        
        public virtual bool LoadSettings(CxHDAudioFactory hdAudioFactory, IClientManager clientManager)
        {
            try
            {
                // As in LoadConfiguration, a failure leaves Settings unchanged and still returns
                // true.
                clientManager.Settings = SmartAudioSettings.CreateSettings();
            }
            catch (Exception)
            { }
            return true;
        }

        public IClientManager ClientManager
        {
            get;
            set;
        }

        //!xyz Features should be defined in CreateFeatures methods
        public virtual void CreateCoreFeatures(CxHDAudioFactory hdAudioFactory)
        {
        }

        public virtual void CreateMainPageFeatures(CxHDAudioFactory hdAudioFactory)
        {
        }

        public virtual void CreateSpeakerFeatures(CxHDAudioFactory hdAudioFactory)
        {
        }

        public virtual void CreateMicrophoneFeatures(CxHDAudioFactory hdAudioFactory)
        {
        }

        public virtual void CreateAudioJacksFeatures(CxHDAudioFactory hdAudioFactory)
        {
        }

        public virtual void CreateAdvancedFeatures(CxHDAudioFactory hdAudioFactory)
        {
        }

        /// <summary>
        /// The base accepts every request without doing anything.
        /// </summary>
        public virtual bool ForceSwitchTechnology(object reserved)
        {
            return true;
        }

        public virtual AudioFeatureEnumerator FeatureEnumerator
        {
            get
            {
                return _featureEnumerator;
            }
            set
            {
                _featureEnumerator = value;
            }
        }

        public virtual Interfaces.SmartAudioWindowStyle ApplicationWindowStyle
        {
            get
            {
                // Always a regular window unless overridden.
                return Interfaces.SmartAudioWindowStyle.RegularWindow;
            }
        }


        public virtual string Handler
        {
            get;
            set;
        }

        public virtual string ApplicationName
        {
            get;
            set;
        }

        public virtual string ApplicationTooltip
        {
            get;
            set;
        }

        //! Whether the user may choose to run the program in the notification area.
        public virtual bool IsSystemTrayOptionAvailable
        {
            get { return false; }
        }

        //! Whether the program runs in demo mode whatever the command line says.
        public virtual bool EnforceDemoMode
        {
            get { return false; }
        }

        //! Whether the devices this application is made for are present.
        public virtual bool AreTargetCallarioDevicesPresent
        {
            get { return true; }
        }

        public int CornerRadiusX
        {
            get;
            set;
        }

        public int CornerRadiusY
        {
            get;
            set;
        }

        //! The window's size at start; NaN lets the window size itself to its content.
        public virtual double DefaultWindowWidth
        {
            get { return double.NaN; }
        }

        public virtual double DefaultWindowHeight
        {
            get { return double.NaN; }
        }

        public event SelectLanguageHandler OnSelectLanguage;
        public event LanguagechangedHandler OnLanguageChanged;
        public event DeviceChangeHandler OnDeviceChanged;

        //! SelectLanguage asks the subscribers, switches the string tables to the locale and tells the subscribers and the mediator's colleagues it changed.
        public virtual bool SelectLanguage(string language)
        {
            if (OnSelectLanguage != null && !OnSelectLanguage(language))
            {
                return false;
            }

            if (!SmartAudioStringTable.ChangeLanguage(language))
            {
                return false;
            }

            if (OnLanguageChanged != null)
            {
                OnLanguageChanged(language);
            }

            // The main window and the pages take their strings again.
            if (SmartAudio.Core.Mediator.AudioMediator.Instance != null)
            {
                SmartAudio.Core.Mediator.AudioMediator.Instance.NotifyColleagues(SmartAudio.Core.Mediator.Messages.UpdateLanguageInItem, language);
                SmartAudio.Core.Mediator.AudioMediator.Instance.NotifyColleagues(SmartAudio.Core.Mediator.Messages.LocalizationUpdated, language);
            }
            return true;
        }

        public void Fire_OnDeviceChanged(string pwstrDeviceId, NewEndPointChange newState)
        {
            if (OnDeviceChanged != null)
            {
                OnDeviceChanged(pwstrDeviceId, newState);
            }
        }
    }
}
