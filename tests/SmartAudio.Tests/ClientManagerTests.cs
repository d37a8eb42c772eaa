/*
 * Checks how ClientManager builds its handler registry from the RegisterHandler attributes on this
 * assembly, how it picks a handler for a module, how it notifies feature factories as pages are
 * added, and how it guards its global object table. The first two tests read the attributes
 * through QueriedClientManager, while the last two build a bare manager, because neither needs the
 * registrations.
 */
using System.Collections.Generic;
using System.Reflection;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Tests;
using Xunit;

[assembly: RegisterHandler("SmartAudio.Tests.TestApplication", "Merged Handler", "Module A")]
[assembly: RegisterHandler("SmartAudio.Tests.OtherType", "Merged Handler", "Module B", true)]
[assembly: RegisterHandler("SmartAudio.Tests.OtherType", "Replaced Handler", "Module C")]
[assembly: RegisterHandler("SmartAudio.Tests.TestApplication", "Replaced Handler", "Module D")]

namespace SmartAudio.Tests
{
    /// <summary>
    /// The application this assembly registers.
    /// </summary>
    public class TestApplication
    {
    }

    public class ClientManagerTests
    {
        /// <summary>
        /// QueryAssembly must run before any GetHandler call, since the registry is empty until the
        /// attributes are read.
        /// </summary>
        private static ClientManager QueriedClientManager()
        {
            ClientManager clientManager = new ClientManager(new CxHDAudioFactoryClass());
            clientManager.QueryAssembly(Assembly.GetExecutingAssembly());
            return clientManager;
        }

        [Fact]
        public void HandlersAreMergedOrReplacedByTheirRegistration()
        {
            ClientManager clientManager = QueriedClientManager();

            HandlerDescriptor merged = clientManager.GetHandler("Module B", "");
            Assert.Equal("Merged Handler", merged.UniqueID);
            Assert.Equal("SmartAudio.Tests.TestApplication", merged.TypeName);
            Assert.True(merged.CanHandle("Module A"));

            HandlerDescriptor replaced = clientManager.GetHandler("Module D", "");
            Assert.Equal("Replaced Handler", replaced.UniqueID);
            Assert.Null(clientManager.GetHandler("Module C", ""));
        }

        [Fact]
        public void ForcedSelectionWinsOverTheModuleAndDoesNotFallBack()
        {
            ClientManager clientManager = QueriedClientManager();

            // The second argument forces a handler by ID, ahead of the module's own choice.
            Assert.Equal("Replaced Handler", clientManager.GetHandler("Module A", "Replaced Handler").UniqueID);
            // An unknown forced ID yields null instead of falling back to the module's handler,
            // while a whitespace-only ID counts as no choice and the module's handler is used.
            Assert.Null(clientManager.GetHandler("Module A", "No Such Handler"));
            Assert.Equal("Merged Handler", clientManager.GetHandler("Module A", "  ").UniqueID);
        }

        [Fact]
        public void AFactoryHearsOfEachFurtherPageOnceBeforeAndOnceAfterItIsAdded()
        {
            CxHDAudioFactoryClass audioFactory = new CxHDAudioFactoryClass();
            ClientManager clientManager = new ClientManager(audioFactory);
            FeatureFactoryBase factory = new FeatureFactoryBase();
            List<string> heard = new List<string>();
            // Each event records the parent's child count at the moment it fires, so the recorded
            // list shows whether a notification came before or after the add.
            factory.OnAddingNewFeature += (category, client, parent, manager) => { heard.Add("adding " + parent.ChildItems.Count); return true; };
            factory.OnAddedNewFeature += (category, client, parent, manager) => { heard.Add("added " + parent.ChildItems.Count); return true; };
            clientManager.AvailableFeatureFactories.Add(factory);
            AudioFeatureEnumerator features = new AudioFeatureEnumerator(audioFactory);

            for (int page = 0; page < 3; page++)
            {
                features.AddChildItem(new BlankClient(audioFactory), false, clientManager, AudioFeatureCategoryEnumerator.MainAudioCategory, false);
            }

            // Trace: the first of the three pages raises no event, the second is announced at
            // count 1 and confirmed at 2, and the third at 2 and 3, giving four entries in all.
            Assert.Equal(new[] { "adding 1", "added 2", "adding 2", "added 3" }, heard);
        }

        [Fact]
        public void GlobalObjectsAreReplacedOnlyWhenAsked()
        {
            ClientManager clientManager = new ClientManager(new CxHDAudioFactoryClass());

            // The first registration of a key returns true, and a second one without replace
            // returns false and leaves the value 1 in place.
            Assert.True(clientManager.RegisterGlobalObject("key", 1, false));
            Assert.False(clientManager.RegisterGlobalObject("key", 2, false));
            Assert.Equal(1, clientManager.GlobalObjects["key"]);
            Assert.True(clientManager.RegisterGlobalObject("key", 3, true));
            Assert.Equal(3, clientManager.GlobalObjects["key"]);
            // A null key is refused even with replace set.
            Assert.False(clientManager.RegisterGlobalObject(null, 4, true));
        }
    }
}
