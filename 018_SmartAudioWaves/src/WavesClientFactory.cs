/*
 * Adds Waves audio-enhancement pages to a tree of audio clients while the host builds that tree.
 * The constructor subscribes two handlers to the base class's first-feature events. Each handler
 * checks the parent item's UniqueID. On the first matching event it builds the shared Waves
 * objects, then adds the matching page wrapper as a child, but only if Waves is installed.
 * Per-page flags are set before the install check, so each page is tried at most once, even when
 * Waves is absent.
 */
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using SmartAudio.Waves.Client;

namespace SmartAudio.Waves
{
    public sealed class WavesClientFactory : FeatureFactoryBase
    {
        #region Data Members

        /// <summary>
        /// Guards CreateObjects so the shared client and its four wrappers are built once,
        /// whichever page event comes first.
        /// </summary>
        private bool _ObjectsCreated;
        /// <summary>
        /// Like the three flags below, this is set before any install check or insertion, so a
        /// failed or skipped page is never retried on later events.
        /// </summary>
        private bool _MainPageInitialized;
        private bool _WavesPageInitialized;
        private bool _EQPageInitialized;
        private bool _MicrophonePageInitialized;
        /// <summary>
        /// Single backend instance that every WavesSharedClient below wraps, so all pages work on
        /// the same Waves state.
        /// </summary>
        private WavesClient _WavesClient;
        private WavesSharedClient _WavesMainPageClient;
        private WavesSharedClient _WavesSpeakersHeadphonesClient;
        private WavesSharedClient _WavesMicrophoneClient;
        private WavesSharedClient _WavesEQClient;
        private Separator _Separator;
        #endregion

        #region Constructors

        public WavesClientFactory()
        {
            try
            {
                _ObjectsCreated = false;
                _MainPageInitialized = false;
                _WavesPageInitialized = false;
                _EQPageInitialized = false;
                _MicrophonePageInitialized = false;
                _WavesClient = null;
                _WavesMainPageClient = null;
                _WavesSpeakersHeadphonesClient = null;
                _WavesMicrophoneClient = null;
                _WavesEQClient = null;
                _Separator = null;

                // Both handlers return true even after a logged exception, so a failure here never
                // stops the host from continuing.
                OnAddingFirstFeatureItem += WavesClientFactory_OnAddingFirstFeatureItem;
                OnAddFirstFeatureItem += WavesClientFactory_OnAddFirstFeatureItem;
            }
            catch (System.Exception ex)
            {
                SmartAudioLog.Log("WavesClientFactory::WavesClientFactory()", Severity.Error, ex);
            }
        }

        ~WavesClientFactory()
        {
        }

        #endregion
        #region Event Methods
        private bool WavesClientFactory_OnAddFirstFeatureItem(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager)
        {
            try
            {
                // Waits until Main Client already has at least one child, so the separator and
                // Waves page are appended after existing content rather than becoming its first
                // item.
                if (parentItem.UniqueID == "Main Client"
                    && parentItem.ChildItems.Count >= 1
                    && !_MainPageInitialized)
                {
                    _MainPageInitialized = true;
                    CreateObjects(clientManager);

                    if (WavesClient.IsWavesInstalled())
                    {
                        // The separator, with 20 units of space below it, is added before the main
                        // page item so it sits above it. Both are made visible only after both
                        // have been added.
                        _Separator = new Separator(clientManager.AudioFactory);
                        _Separator.SpaceBelow = 20;
                        parentItem.SimpleAddChildItem(_Separator, true, clientManager, category, false);

                        _WavesMainPageClient.UniqueID = "Main Page Speaker Enhancement";
                        // The handler name picks the MaxxVoice Pro or MaxxAudio variant of the
                        // main page, based on what is installed.
                        _WavesMainPageClient.Handler = WavesClient.IsMaxxVoiceProInstalled() ? "Waves Main Page MaxxVoice Pro Handler" : "Waves Main Page MaxxAudio Handler";
                        parentItem.SimpleAddChildItem(_WavesMainPageClient, true, clientManager, category, true);
                        _WavesMainPageClient.IsFeatureVisible = true;
                        _Separator.IsFeatureVisible = true;

                        SmartAudioLog.Log("WavesClientFactory::WavesClientFactory_OnAddedNewFeature()", Severity.Info, "Waves Main page client installed");
                    }

                }
            }
            catch (System.Exception ex)
            {
                SmartAudioLog.Log("WavesClientFactory::WavesClientFactory_OnAddedNewFeature()", Severity.Error, ex);
            }
            return true;
        }

        private bool WavesClientFactory_OnAddingFirstFeatureItem(AudioClientCategory category, IAudioClient audioClient, IAudioClient parentItem, IClientManager clientManager)
        {
            try
            {
                // The Speakers parent hosts two Waves pages, Speakers/Headphones and EQ, each
                // guarded by its own flag.
                if (parentItem.UniqueID == "Speakers Client")  // No way to tell if it's for speaker or headphones with client manager object only :-(
                {

                    if (!_WavesPageInitialized)
                    {
                        _WavesPageInitialized = true;
                        CreateObjects(clientManager);

                        if (WavesClient.IsWavesInstalled())
                        {
                            _WavesSpeakersHeadphonesClient.Handler = WavesClient.IsMaxxVoiceProInstalled() ? "Waves Speakers/Headphones Page MaxxVoice Pro Handler" : "Waves Speakers/Headphones Page MaxxAudio Handler";
                            parentItem.SimpleAddChildItem(_WavesSpeakersHeadphonesClient, true, clientManager, category, false);
                            SmartAudioLog.Log("WavesClientFactory::WavesClientFactory_OnAddedNewFeature()", Severity.Info, "Waves Speakers/Headphones page client installed");
                        }
                    }

                    if (!_EQPageInitialized)
                    {
                        _EQPageInitialized = true;
                        // The EQ wrapper is created by the CreateObjects call in the
                        // Speakers/Headphones branch. The null check skips the EQ page if that
                        // wrapper does not exist yet.
                        if (WavesClient.IsWavesInstalled()
                            && _WavesEQClient != null)
                        {
                            _WavesEQClient.Handler = "Waves EQ Page Handler";
                            parentItem.SimpleAddChildItem(_WavesEQClient, true, clientManager, category, false);
                            SmartAudioLog.Log("WavesClientFactory::WavesClientFactory_OnAddedNewFeature()", Severity.Info, "Waves EQ client installed");
                        }
                    }
                }
                // Unlike the other pages, the microphone page needs MaxxVoice Pro as well as Waves
                // to be installed.
                if (parentItem.UniqueID == "Audio Microphone Client")
                {
                    if (!_MicrophonePageInitialized)
                    {
                        _MicrophonePageInitialized = true;
                        CreateObjects(clientManager);

                        if (WavesClient.IsWavesInstalled()
                            && WavesClient.IsMaxxVoiceProInstalled())
                        {
                            _WavesMicrophoneClient.Handler = "Waves Microphone MaxxVoice Pro Handler";
                            parentItem.SimpleAddChildItem(_WavesMicrophoneClient, true, clientManager, category, false);
                            SmartAudioLog.Log("WavesClientFactory::WavesClientFactory_OnAddedNewFeature()", Severity.Info, "Waves Microphone page client installed");
                        }
                    }
                    // Runs on every Audio Microphone Client event, not just the first, and signals
                    // the base class that this factory has nothing more to add.
                    FinishedAddingFeatures = true;  // There is no more devision after microphone.
                }

            }
            catch (System.Exception ex)
            {
                SmartAudioLog.Log("WavesClientFactory::WavesClientFactory_OnAddingFirstFeatureItem()", Severity.Error, ex);
            }

            return true;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Idempotent: whichever of Main, Speakers or Microphone arrives first creates everything.
        /// For example, if Speakers arrives first, the later Main call finds _ObjectsCreated
        /// already true and reuses the same wrappers.
        /// </summary>
        private void CreateObjects(IClientManager clientManager)
        {
            if (!_ObjectsCreated)
            {
                // The four wrappers share one WavesClient and differ only in their ClientType.
                // _ObjectsCreated is set last, so an exception during construction leaves it false
                // and lets a later call try again.
                _WavesClient = new WavesClient(clientManager);
                _WavesMainPageClient = new WavesSharedClient(clientManager, _WavesClient, WavesSharedClient.ClientType.WavesMainPage);
                _WavesSpeakersHeadphonesClient = new WavesSharedClient(clientManager, _WavesClient, WavesSharedClient.ClientType.WavesSpeakersHeadphonesPage);
                _WavesEQClient = new WavesSharedClient(clientManager, _WavesClient, WavesSharedClient.ClientType.WavesEqualizerPage);
                _WavesMicrophoneClient = new WavesSharedClient(clientManager, _WavesClient, WavesSharedClient.ClientType.WavesMicrophonePage);
                _ObjectsCreated = true;
            }
        }
        #endregion
    }
}
