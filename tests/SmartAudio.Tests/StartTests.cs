/*
 * Tests of SmartAudioStart: building the client manager from command-line arguments, creating a
 * handler for a client, and saving the settings on exit. The assembly attribute registers
 * PageHandler for BlankClient, so CreateHandler can find it after QueryAssembly scans this
 * assembly. The start tests run CreateClientManager inside a TestFolder. They then inspect
 * ClientManager.Instance, because the start may throw partway through.
 */
using System;
using System.Linq;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using SmartAudio.Tests;
using SmartAudio3;
using Xunit;

// A page handler's Connect that, like the program's pages, does not call the base.
[assembly: RegisterHandler("SmartAudio.Tests.PageHandler", "Dummy Handler", "BlankClient")]

namespace SmartAudio.Tests
{
    /// <summary>
    /// A handler with no UI. Connect only records the object, so the caller must set AudioClient
    /// itself.
    /// </summary>
    public class PageHandler : IHandler
    {
        public string UniqueID { get; set; }
        public string FriendlyName { get { return "Page"; } }
        public object ConnectedObject { get; private set; }
        public string DisplayName { get; set; }
        public AudioClient AudioClient { get; set; }
        public int Ordinal { get; set; }

        /// <summary>
        /// Reports success and leaves AudioClient untouched. The walker test therefore proves that
        /// CreateHandler sets it.
        /// </summary>
        public bool Connect(object objectToConnect)
        {
            ConnectedObject = objectToConnect;
            return true;
        }

        /// <summary>
        /// Empty: there are no controls to show or hide.
        /// </summary>
        public void ShowControls()
        {
        }

        public void HideControls()
        {
        }
    }

    public class StartTests
    {
        [Fact]
        public void TheStartBuildsTheHPApplicationsPagesAndRegistersTheEndpoints()
        {
            using (TestFolder folder = new TestFolder())
            {
                // The start runs only once the mediator thread's mediator is known to exist.
                Assert.NotNull(MediatorThread.Mediator);
                SmartAudioSettings.ApplicationFolder = folder.Path;
                // The configuration file in the current folder supplies the title that is checked
                // below.
                folder.Write("SAConfiguration.xml", "<SmartAudioConfiguration><ApplicationTitle>Audio Panel</ApplicationTitle></SmartAudioConfiguration>");

                // Mono has no WPF: HP's Initialize runs up to its jack popup, a WPF window.
                Exception stopped = Record.Exception(() => SmartAudioStart.CreateClientManager(new[] { "/demo" }));
                // Only errors caused by missing WPF types are tolerated. The message passed to
                // Assert shows any other exception.
                Assert.True(stopped == null || stopped is TypeLoadException || stopped is MissingMethodException, Convert.ToString(stopped));

                // The instance is read after the start, even if the start threw partway.
                ClientManager clientManager = ClientManager.Instance;
                IApplicationController controller = clientManager.ApplicationController;
                Assert.Equal("SmartAudio.HP.ApplicationController", controller.GetType().FullName);
                Assert.Equal("Audio Panel", clientManager.Configuration.ApplicationTitle);
                // "/demo" puts the audio factory into demo mode.
                Assert.True(clientManager.AudioFactory.IsDemoMode);
                Assert.Contains(clientManager.AvailableFeatureFactories, factory => factory is SmartAudio.Core.Client.GalmerexRender.GalmerexRenderClientFactory);
                // The HP controller's handler must be its main handler.
                Assert.Equal(SmartAudio.HP.AvailableHandlers.MainHandler, controller.Handler);
                // The four pages are checked by name.
                string[] pages = { "MixerPageClient", "ListeningExperienceClient", "RecordingExperienceClient", "AdvancedSettingsClient" };
                // Where(pages.Contains) drops other clients but keeps the controller's order, so
                // Equal checks both the presence and the order of the four pages.
                Assert.Equal(pages, controller.FeatureEnumerator.ChildItemObjects.Cast<AudioClient>().Select(client => client.GetType().Name).Where(pages.Contains));
                // The endpoint enumerator published in GlobalObjects under "AudioEndPoints" must
                // be the same object as the one in the HP feature factory's mixer settings.
                Assert.Same(SmartAudio.HP.ApplicationController._audioFeatureFactory.MixerSettings.EndPointEnumeratorCore, clientManager.GlobalObjects["AudioEndPoints"]);
            }
        }

        [Fact]
        public void TheStartActsOnTheCommandLinesMuteAndNoiseCancellingNotices()
        {
            using (TestFolder folder = new TestFolder())
            {
                SmartAudioSettings.ApplicationFolder = folder.Path;

                // On the mediator's thread, as the program starts on its UI thread; under Mono HP's
                // Initialize stops at its first WPF window, after the parsing.
                Record.Exception(() => MediatorThread.Invoke(() => SmartAudioStart.CreateClientManager(new[] { "/mute:playback", "/obnr:onlymyvoice" })));

                // The effects of the start are read back through the manager's audio factory.
                CxHDAudioFactory factory = ClientManager.Instance.AudioFactory;
                // Only endpoints that pass the GUI filter flags are examined.
                CxHDAudioEndPoint[] endpoints = factory.get_FilteredEndpointEnumerator(true, (uint)GlobalDefinitions.GUI_FilterFlags).Cast<CxHDAudioEndPoint>().ToArray();
                // "/mute:playback" mutes every render endpoint.
                Assert.All(endpoints.OfType<CxHDAudioRenderDevice>(), endpoint => Assert.True(endpoint.MasterVolume.Mute));
                // Capture endpoints stay unmuted.
                Assert.All(endpoints.OfType<CxHDAudioCaptureDevice>(), endpoint => Assert.False(endpoint.MasterVolume.Mute));
                // Single requires exactly one default capture endpoint; "/obnr:onlymyvoice" is
                // checked on it.
                CxHDAudioEndPoint microphone = endpoints.OfType<CxHDAudioCaptureDevice>().Single(endpoint => endpoint.DefaultEndPoint);
                Assert.Equal(CxAudioSmartSSPStatus.CX_AUDIO_SMARTSSP_ON_ONLYMYVOICE, factory.DeviceIOConfig.GetAudioSmartSSPEx(microphone.DeviceID, false));
            }
        }

        [Fact]
        public void TheWalkerGivesEachHandlerTheClientItWasConnectedTo()
        {
            CxHDAudioFactoryClass audioFactory = new CxHDAudioFactoryClass();
            ClientManager clientManager = new ClientManager(audioFactory);
            // Scanning this assembly registers PageHandler for BlankClient through the assembly
            // attribute.
            clientManager.QueryAssembly(typeof(StartTests).Assembly);
            BlankClient client = new BlankClient(audioFactory);

            // CreateHandler looks up the handler registered for the client's type, connects it,
            // and returns it.
            IHandler handler = SmartAudioStart.CreateHandler(clientManager, client);

            Assert.IsType<PageHandler>(handler);
            Assert.Same(client, handler.AudioClient);
            // Both properties must hold the client, even though PageHandler's Connect sets only
            // ConnectedObject.
            Assert.Same(client, handler.ConnectedObject);
        }

        [Fact]
        public void TheSettingsAreSavedWhenTheApplicationExits()
        {
            using (TestFolder folder = new TestFolder())
            {
                SmartAudioSettings.ApplicationFolder = folder.Path;
                ClientManager clientManager = new ClientManager(new CxHDAudioFactoryClass());
                clientManager.Settings = SmartAudioSettings.CreateSettings();
                // Non-default values, so that the reload below can tell whether they were saved.
                clientManager.Settings.SelectedLocale = "zh-Hans";
                clientManager.Settings.ShowJackPopup = false;

                // Exit must write the manager's settings to SavedSettingsPath.
                SmartAudioStart.Exit(clientManager);

                SmartAudioSettings saved = SmartAudioSettings.LoadSettings(SmartAudioSettings.SavedSettingsPath);
                Assert.Equal("zh-Hans", saved.SelectedLocale);
                Assert.False(saved.ShowJackPopup);
            }
        }
    }
}
