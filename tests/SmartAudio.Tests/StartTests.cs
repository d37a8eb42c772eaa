using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Interfaces;
using Xunit;

namespace SmartAudio.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheRegisteredApplicationIsCreatedAndLoadsItsConfigurationAndSettings()
        {
            using (TestFolder folder = new TestFolder())
            {
                SmartAudioSettings.ApplicationFolder = folder.Path;
                folder.Write("SAConfiguration.xml", "<SmartAudioConfiguration><ApplicationTitle>Audio Panel</ApplicationTitle></SmartAudioConfiguration>");
                CxHDAudioFactoryClass audioFactory = new CxHDAudioFactoryClass();
                ClientManager clientManager = new ClientManager(audioFactory);
                clientManager.QueryAssembly(typeof(ClientManager).Assembly);

                IApplicationController controller = (IApplicationController)clientManager.ApplicationDescriptor.CreateInstance();
                Assert.True(controller.LoadConfiguration(audioFactory, clientManager));
                Assert.True(controller.LoadSettings(audioFactory, clientManager));

                Assert.Equal("SmartAudio.HP.ApplicationController", controller.GetType().FullName);
                Assert.Equal("Audio Panel", clientManager.Configuration.ApplicationTitle);
                Assert.True(clientManager.Settings.ShowJackPopup);
                Assert.True(controller.IsSystemTrayOptionAvailable);

                clientManager.CreateAvailableFeatureFactories();
                Assert.Contains(clientManager.AvailableFeatureFactories, factory => factory is SmartAudio.Core.Client.GalmerexRender.GalmerexRenderClientFactory);
                Assert.Contains(clientManager.AvailableFeatureFactories, factory => factory is SmartAudio.SRS.SRSClientFactory);
            }
        }
    }
}
