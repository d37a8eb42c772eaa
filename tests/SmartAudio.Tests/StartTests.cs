using System;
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
    public class PageHandler : IHandler
    {
        public string UniqueID { get; set; }
        public string FriendlyName { get { return "Page"; } }
        public object ConnectedObject { get; private set; }
        public string DisplayName { get; set; }
        public AudioClient AudioClient { get; set; }
        public int Ordinal { get; set; }

        public bool Connect(object objectToConnect)
        {
            ConnectedObject = objectToConnect;
            return true;
        }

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
        public void TheStartCreatesTheRegisteredApplicationWithItsConfigurationSettingsAndFeatureFactories()
        {
            using (TestFolder folder = new TestFolder())
            {
                Assert.NotNull(MediatorThread.Mediator);
                SmartAudioSettings.ApplicationFolder = folder.Path;
                folder.Write("SAConfiguration.xml", "<SmartAudioConfiguration><ApplicationTitle>Audio Panel</ApplicationTitle></SmartAudioConfiguration>");
                try
                {
                    SmartAudioStart.CreateClientManager(new[] { "/demo" });
                }
                catch (TypeLoadException)
                {
                    // Mono has no WPF: HP's Initialize, which loads its slider skin, can't be compiled here.
                }

                ClientManager clientManager = ClientManager.Instance;
                Assert.Equal("SmartAudio.HP.ApplicationController", clientManager.ApplicationController.GetType().FullName);
                Assert.Equal("Audio Panel", clientManager.Configuration.ApplicationTitle);
                Assert.True(clientManager.Settings.ShowJackPopup);
                Assert.True(clientManager.CmdLine.IsDemoMode);
                Assert.Contains(clientManager.AvailableFeatureFactories, factory => factory is SmartAudio.Core.Client.GalmerexRender.GalmerexRenderClientFactory);
                Assert.Contains(clientManager.AvailableFeatureFactories, factory => factory is SmartAudio.SRS.SRSClientFactory);
            }
        }

        [Fact]
        public void TheWalkerGivesEachHandlerTheClientItWasConnectedTo()
        {
            CxHDAudioFactoryClass audioFactory = new CxHDAudioFactoryClass();
            ClientManager clientManager = new ClientManager(audioFactory);
            clientManager.QueryAssembly(typeof(StartTests).Assembly);
            BlankClient client = new BlankClient(audioFactory);

            IHandler handler = SmartAudioStart.CreateHandler(clientManager, client);

            Assert.IsType<PageHandler>(handler);
            Assert.Same(client, handler.AudioClient);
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
                clientManager.Settings.SelectedLocale = "zh-Hans";
                clientManager.Settings.ShowJackPopup = false;

                SmartAudioStart.Exit(clientManager);

                SmartAudioSettings saved = SmartAudioSettings.LoadSettings(SmartAudioSettings.SavedSettingsPath);
                Assert.Equal("zh-Hans", saved.SelectedLocale);
                Assert.False(saved.ShowJackPopup);
            }
        }
    }
}
