/*
 * Tests the enhancement plug-in's choice of engine, the DTS client's controls, the equalizer
 * bands, saved equalizer profiles and the preset list read from the registry. Every test
 * constructs a ClientManager first, even where the result is discarded, and NewPlugin passes
 * ClientManager.Instance to each plug-in it builds. The plug-in's choice of engine is kept in
 * static fields, so NewPlugin clears them through reflection before each new plug-in is built.
 * Tests that write profiles or presets to the registry depend on Dispose to delete those keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CxHDAudioAPILib;
using Microsoft.Win32;
using SA3_SSP_CallarioController;
using SA3_SSP_CallarioController.Objects;
using SmartAudio.Callario;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Client.GalmerexRender;
using SmartAudio.DTS;
using SmartAudio.SoundResearch;
using SmartAudio.ZALMETOR.Client.ListeningExperience;
using SRS_APO2011_ControllerLib_NET35;
using Xunit;

namespace SmartAudio.Tests
{
    public class ListeningTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own factory.
        /// </summary>
        private readonly CxHDAudioFactoryClass _factory = new CxHDAudioFactoryClass();

        /// <summary>
        /// The simulated equalizer keeps its curve in the driver's custom slots, and a saved profile stays under the
        /// user's key: both go after each test.
        /// </summary>
        public void Dispose()
        {
            // With throwOnMissingSubKey false, a key that a test never created is skipped without
            // an exception.
            Registry.LocalMachine.DeleteSubKeyTree(@"Software\Callario\SAEQ\1\14", false);
            Registry.LocalMachine.DeleteSubKeyTree(@"Software\Callario\SAEQ\1\15", false);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Callario\SAEQ\1\4711", false);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Callario\SAEQ\1\14", false);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Callario\SAEQ\1\102", false);
        }

        [Fact]
        public void TheEnhancementPageDrivesTheInstalledEngine()
        {
            new ClientManager(_factory);
            AudioEnhancement enhancement = NewPlugin()._audioEnhancement;
            CallarioController engine = new CallarioController();

            // The enhancement object comes from a plug-in that has chosen the Callario engine, so
            // these calls are expected to reach the separately created CallarioController.
            enhancement.ToggleEnhancements(true);
            enhancement.ChangeOperatingMode(AudioEnhancement.OpModes.MOVIE);

            Assert.Equal(EnhancementPlugin.EnhancementType.Callario, EnhancementPlugin.PluginType);
            Assert.True(engine.Enabled);
            Assert.Equal(CallarioOperatingMode.Movie, engine.OperatingMode);
            Assert.Equal(AudioEnhancement.OpModes.MOVIE, enhancement.GetCurrentOpMode());

            enhancement.ToggleEnhancements(false);
            enhancement.ChangeOperatingMode(AudioEnhancement.OpModes.OFF);
            Assert.False(engine.Enabled);
            Assert.Equal(AudioEnhancement.OpModes.OFF, enhancement.GetCurrentOpMode());
            // After the switch-off the current mode reads OFF, yet IsMovieMode is still expected
            // to report true.
            Assert.True(enhancement.IsMovieMode);
        }

        [Fact]
        public void ThePluginIsCallarioElseDtsElseSoundResearchElseNone()
        {
            new ClientManager(_factory);
            try
            {
                // The engines are marked uninstalled one at a time, moving down the order of
                // preference, and a new plug-in is built after each step to check its fallback
                // choice.
                CallarioController.IsInstalled = false;
                Assert.IsType<DTSClient>(NewPlugin()._audioEnhancement);
                Assert.Equal(EnhancementPlugin.EnhancementType.DTS, EnhancementPlugin.PluginType);

                SRSAPOControlEnum2Class.IsInstalled = false;
                Assert.IsType<SoundResearchClient>(NewPlugin()._audioEnhancement);
                Assert.Equal(EnhancementPlugin.EnhancementType.SR, EnhancementPlugin.PluginType);

                SoundResearchAPO.SoundResearchApoControl.IsInstalled = false;
                Assert.Null(NewPlugin()._audioEnhancement);
                Assert.Equal(EnhancementPlugin.EnhancementType.None, EnhancementPlugin.PluginType);
            }
            finally
            {
                // The installed flags are static, so all three are restored for the tests that
                // follow.
                CallarioController.IsInstalled = true;
                SRSAPOControlEnum2Class.IsInstalled = true;
                SoundResearchAPO.SoundResearchApoControl.IsInstalled = true;
            }
        }

        [Fact]
        public void TheDtsModeAndSwitchReachTheApoControls()
        {
            new ClientManager(_factory);
            DTSClient dts = new DTSClient();

            dts.ChangeOperatingMode(AudioEnhancement.OpModes.VOIP);
            dts.ToggleEnhancements(true);

            // The chosen mode is expected to be stored as the OpModes value under the SS3D-Mode
            // control.
            Assert.Equal((int)AudioEnhancement.OpModes.VOIP, new SRSAPOControlEnum2Class().GetControlFromName("SS3D-Mode").Value);
            Assert.True(dts.IsVoiceMode);
            // Resetting to defaults is expected to move from voice to music mode and to leave the
            // enhancements enabled.
            dts.SetAllDefaults();
            Assert.True(dts.IsMusicMode);
            Assert.True(dts.IsEnhancementsEnabled);
        }

        [Fact]
        public void ABandGainReachesTheDeviceBandAndTellsThePage()
        {
            ClientManager clientManager = new ClientManager(_factory);
            GalmerexRenderClient renderClient = new GalmerexRenderClient(clientManager);
            List<object> moved = new List<object>();
            // The mediator is set and the listener registered on the mediator thread, before any
            // band moves.
            MediatorThread.Invoke(() =>
            {
                clientManager.Mediator = MediatorThread.Mediator;
                clientManager.Mediator.Register(SmartAudio.Core.Mediator.Messages.OnSliderValueChanged, moved.Add);
            });

            // Index 9 is the last of the ten bands, and its gain is set on the mediator thread.
            EqualizerBandClient band = renderClient._GalmerexEqualizerClient.ExistingBands[9];
            MediatorThread.Invoke(() => band.Gain = 6);

            CxEQBand deviceBand = _factory.EQProfile.EQBands.Cast<CxEQBand>().ElementAt(9);
            Assert.Equal(10, renderClient._GalmerexEqualizerClient.ExistingBands.Count);
            Assert.Equal(6, deviceBand.Gain);
            // Exactly one slider message must arrive, and it carries the band index 9.
            Assert.Equal(9, Assert.Single(moved));
        }

        [Fact]
        public void ASavedCurveIsListedAndPickingItByNameGivesTheBandsItsGains()
        {
            ClientManager clientManager = new ClientManager(_factory);
            clientManager.Settings = new SmartAudioSettings();
            GalmerexRenderClient renderClient = new GalmerexRenderClient(clientManager);
            GalmerexRenderEQProfileSelector selector = renderClient._GalmerexRenderEQProfileSelector;
            IList<EqualizerBandClient> bands = renderClient._GalmerexEqualizerClient.ExistingBands;
            const string name = "Test profile 4711";

            // Gains of 5 and -3 on the first and last bands are set before saving, and the eight
            // bands between them stay at 0.
            MediatorThread.Invoke(() =>
            {
                clientManager.Mediator = MediatorThread.Mediator;
                bands[0].Gain = 5;
                bands[9].Gain = -3;
            });
            // The profile is saved under ID 4711, which Dispose deletes afterwards, and
            // RefreshProfiles is called so that the new name shows up in ItemsCollection.
            selector.OnEQSaveSettingsEx(name, 4711);
            selector.RefreshProfiles();
            // Choosing the Music preset first moves band 0 to 4, so the later check shows that
            // choosing the saved name reloads its gains and does not just keep the current ones.
            selector.SelectedItem = GalmerexRenderLocalizableStrings.NamedStrings.MusicLabel;
            Assert.Equal(4, bands[0].Gain);

            selector.SelectedItem = name;

            Assert.Equal(new[] { 5, 0, 0, 0, 0, 0, 0, 0, 0, -3 }, bands.Select(band => band.Gain));
            Assert.Contains(name, selector.ItemsCollection);
        }

        [Fact]
        public void TheSoundResearchPresetListHoldsTheUsersPresetsAndNoOtherKeyOfTheirs()
        {
            using (TestFolder folder = new TestFolder())
            {
                new ClientManager(_factory).Configuration = SmartAudioConfiguration.CreateConfiguration();
                // Two presets are written under the user's key, each with an ID, a name and five
                // band subkeys, where band n holds the value n.
                foreach (string id in new[] { "14", "102" })
                {
                    using (RegistryKey preset = Registry.CurrentUser.CreateSubKey(@"Software\Callario\SAEQ\1\" + id))
                    {
                        preset.SetValue("ProfileID", int.Parse(id));
                        preset.SetValue("ProfileName", "Mine " + id);
                        for (int band = 1; band <= 5; band++)
                        {
                            preset.CreateSubKey("Band" + band).SetValue("Gainx1001", band);
                        }
                    }
                }

                EQPresetListClient presets = new EQPresetListClient();

                // Only entries with an ID of 100 or more count as the user's, and exactly one must
                // be listed: 102, with gains 1 to 5 read in band order.
                EQEqualizerClient user = Assert.Single(presets._presetList, preset => preset.ProfileId >= 100);
                Assert.Equal("Mine 102", user.ProfileName);
                Assert.Equal(new[] { 1, 2, 3, 4, 5 }, user._Eq);
            }
        }

        [Fact]
        public void FactoryProfilesAreThoseUnderOneHundredAndAreListedUnderTheirTranslatedNames()
        {
            ClientManager clientManager = new ClientManager(_factory);
            GalmerexRenderClient renderClient = new GalmerexRenderClient(clientManager);
            GalmerexRenderEQProfileSelector selector = renderClient._GalmerexRenderEQProfileSelector;

            // The boundary sits between 99 and 100: IDs below 100 are factory profiles.
            Assert.True(selector.IsFactoryEQProfile(99));
            Assert.False(selector.IsFactoryEQProfile(100));
            Assert.Equal(1, selector.FindEQPRofileIDBasedOnEQPRofileName(GalmerexRenderLocalizableStrings.NamedStrings.FlatLabel));
        }

        /// <summary>
        /// The enhancement page's plug-in as a new program would choose it: the choice is kept for
        /// the process, so it is cleared first.
        /// </summary>
        private static EnhancementPlugin NewPlugin()
        {
            // These field names must match EnhancementPlugin's private statics, or GetField
            // returns null and SetValue throws.
            const BindingFlags statics = BindingFlags.NonPublic | BindingFlags.Static;
            typeof(EnhancementPlugin).GetField("_singleton", statics).SetValue(null, null);
            typeof(EnhancementPlugin).GetField("_enhancementType", statics).SetValue(null, EnhancementPlugin.EnhancementType.None);
            return new EnhancementPlugin(ClientManager.Instance);
        }
    }
}
