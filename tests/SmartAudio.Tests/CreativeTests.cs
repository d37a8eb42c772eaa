/*
 * Checks the Sound Blaster tab that the Creative feature factory adds. FeaturesWithPages sets up a
 * ClientManager with the program's feature factories and adds four blank pages under an
 * AudioFeatureEnumerator. The tab must then appear as one extra child, carry the Creative tab
 * handler and resolve to its plugin handler type. It must also report itself available only while
 * the plugin's registered Path names an existing folder and the coexist SBExclusiveEnable value is
 * 1.
 */
using System.Linq;
using System.Reflection;
using CxHDAudioAPILib;
using Microsoft.Win32;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.WinSDKHelpers;
using SmartAudio.Creative;
using SmartAudio.Creative.Client;
using Xunit;

namespace SmartAudio.Tests
{
    public class CreativeTests
    {
        private readonly CxHDAudioFactoryClass _factory = new CxHDAudioFactoryClass();

        /// <summary>
        /// The pages added under the feature enumerator as the HP controller adds its four, with
        /// the program's feature factories listening.
        /// </summary>
        private AudioFeatureEnumerator FeaturesWithPages(ClientManager clientManager)
        {
            // Settings are assigned and the program assembly's registrations are read before the
            // factories are created, and the factories exist before any page is added, so they can
            // respond as pages arrive.
            clientManager.Settings = new SmartAudioSettings();
            clientManager.QueryAssembly(typeof(ClientManager).Assembly);
            clientManager.CreateAvailableFeatureFactories();
            AudioFeatureEnumerator features = new AudioFeatureEnumerator(_factory);
            // Four blank pages go into the main audio category, the same count that the five-child
            // assertion below relies on.
            for (int page = 0; page < 4; page++)
            {
                features.AddChildItem(new BlankClient(_factory), false, clientManager, AudioFeatureCategoryEnumerator.MainAudioCategory, false);
            }
            return features;
        }

        [Fact]
        public void TheFactoryAddsTheSoundBlasterTabUnderTheFeatureEnumeratorForItsHandler()
        {
            ClientManager clientManager = new ClientManager(_factory);

            AudioFeatureEnumerator features = FeaturesWithPages(clientManager);

            CreateSBTabClient tab = Assert.Single(features.ChildItemObjects.OfType<CreateSBTabClient>());
            // Four blank pages plus the one tab make five children.
            Assert.Equal(5, features.ChildItemObjects.Count);
            Assert.Equal(AvailableCreativeHandlers.CreativeTabPageHandler, tab.Handler);
            // The handler is looked up in the ClientManager's registrations by the tab's unique ID
            // and handler, and must name the plugin handler class.
            Assert.Equal("SmartAudio.Creative.Client.CreativeTabPagePluginHandler", clientManager.GetHandler(tab.UniqueID, tab.Handler).TypeName);
        }

        [Fact]
        public void TheSoundBlasterTabIsAvailableOnlyWithItsFolderAndExclusiveMode()
        {
            // IsAvailable hands out the utility service's registry helper once the Windows service
            // answers; here the helper is handed in directly.
            typeof(RegistryUtils).GetField("_RegistryHelper", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new CxUtilSvcLib.RegistryHelperClass());
            // folder.Path supplies a real directory for the plugin's Path value to point at.
            using (TestFolder folder = new TestFolder())
            {
                CreateSBTabClient tab = FeaturesWithPages(new ClientManager(_factory)).ChildItemObjects.OfType<CreateSBTabClient>().Single();
                RegistryUtils.WriteString(RegistryHive.LocalMachine, @"SOFTWARE\Creative Tech\SB Plugin for Torritix", "Path", folder.Path);
                RegistryUtils.WriteInt32(RegistryHive.LocalMachine, @"Software\Callario\Audio\Coexist", "SBExclusiveEnable", 0);
                // The folder is registered but the exclusive flag is 0, so the tab must not be
                // available.
                Assert.False(tab.IsFeatureAvailable);

                RegistryUtils.WriteInt32(RegistryHive.LocalMachine, @"Software\Callario\Audio\Coexist", "SBExclusiveEnable", 1);
                Assert.True(tab.IsFeatureAvailable);

                // The "-removed" suffix names a directory the test never creates, so the tab must
                // be unavailable again even though the flag is still 1.
                RegistryUtils.WriteString(RegistryHive.LocalMachine, @"SOFTWARE\Creative Tech\SB Plugin for Torritix", "Path", folder.Path + "-removed");
                Assert.False(tab.IsFeatureAvailable);
            }
        }
    }
}
