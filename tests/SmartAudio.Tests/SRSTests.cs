/*
 * Drives the SRS cards of the program against the in-memory SRS engine. StartOn writes the
 * installed SRS edition to the registry, resets the program's cached edition flags and creates the
 * feature factories over fresh endpoint and jack enumerators. SpeakersPage then adds one item to a
 * speakers page so that the SRS factory adds its card. The tests set card controls and check what
 * reaches the engine's per-mode settings: profile switching, the effects switch, TruVolume's
 * external-speaker rule, restoring the shipped defaults file, and Premium Voice Pro's switch
 * between voice and multimedia as the capture mutex changes. SRSAPOMachine keeps engine settings
 * per endpoint for the whole process, so tests share them.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CxHDAudioAPILib;
using Microsoft.Win32;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.WinSDKHelpers;
using SmartAudio.SRS;
using SmartAudio.SRS.Client;
using Xunit;

namespace SmartAudio.Tests
{
    public class SRSTests
    {
        /// <summary>
        /// StartOn writes one of these two values as the installed edition, and the card each test
        /// expects depends on which one.
        /// </summary>
        private const int PremiumSoundHD = -568170147;
        private const int PremiumVoicePro = 1677057917;

        /// <summary>
        /// The speakers page of an application that builds it: the SRS factory adds its card when the page gets
        /// its first item.
        /// </summary>
        private static AudioClient SpeakersPage(int technology)
        {
            ClientManager clientManager = StartOn(technology);
            RenderDevicesClient speakers = new RenderDevicesClient(clientManager.AudioFactory);
            // The separator becomes the page's first item, and the returned page's ChildItems then
            // holds it together with whatever card the factory added in response.
            speakers.AddChildItem(new Separator(clientManager.AudioFactory), true, clientManager, new SpeakerCategory(clientManager.AudioFactory), false);
            return speakers;
        }

        /// <summary>
        /// The simulated machine with an SRS edition installed, and the program's feature factories created over it.
        /// </summary>
        private static ClientManager StartOn(int technology)
        {
            // The utility service answers (its service check needs Windows) and holds what the SRS installer wrote;
            // the program reads the installed edition once a run, so it is read again for this machine.
            typeof(RegistryUtils).GetField("_RegistryHelper", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new CxUtilSvcLib.RegistryHelperClass());
            RegistryUtils.WriteInt32(RegistryHive.LocalMachine, @"Software\SRS Labs\APO\", "{66E88EA2-A239-4e1f-82FF-2F45359AEC94},5", technology);
            foreach (string installed in new[] { "PremiumSoundHDInstalled", "PremiumVoiceProInstalled" })
            {
                // Both cached flags are set back to -1 because a test may install either edition,
                // and a value left from an earlier test would otherwise stand.
                typeof(SRSClient).GetField(installed, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1);
            }

            // A new audio factory and ClientManager are made on each call, so factories created
            // for one test do not act on another test's pages.
            CxHDAudioFactoryClass audioFactory = new CxHDAudioFactoryClass();
            ClientManager clientManager = new ClientManager(audioFactory);
            clientManager.QueryAssembly(typeof(ClientManager).Assembly);
            AudioEndPointClientEnumerator endPoints = new AudioEndPointClientEnumerator(audioFactory);
            clientManager.RegisterGlobalObject("AudioEndPoints", endPoints, true);
            clientManager.AudioJackEnumerator = new AudioJackEnumerator(endPoints, audioFactory, clientManager);
            // The endpoint enumerator and the jack enumerator are in place before this call, which
            // comes last.
            clientManager.CreateAvailableFeatureFactories();
            return clientManager;
        }

        [Fact]
        public void ThePremiumSoundHDCardSetsTheEngineForTheSelectedProfile()
        {
            // Single asserts that the factory added exactly one Premium Sound HD card to the page.
            SRSPremiumSoundHDClient card = SpeakersPage(PremiumSoundHD).ChildItems.OfType<SRSPremiumSoundHDClient>().Single();
            SRSClient srs = card.SRSClient;
            Assert.Equal(AvailableSRSHandlers.SRSPremiumSoundHDHandler, card.Handler);
            Assert.True(srs.SRSFeatureAvailable);

            srs.SRSEffectsEnable.IsFeatureON = true;
            // Selecting the movie label sends later card values to the movie settings. The
            // engine's Mode then reads 1, whereas the game profile gives 2 in a later test.
            srs.SRSProfileSelector.SelectedItem = SRSLocalizableStrings.NamedStrings.MovieLabel;
            card.SRSTruBassSound.CurrentValue = 55;
            card.SRSDefinitionSound.CurrentValue = 45;
            card.SRSDialogClarity.CurrentValue = 35;
            // SA_EALARGE, the large speaker size, reaches the engine's TruBassSpeakerSize as 2.
            card.SRSTruBassSpeakerSizeSound.SelectedItem = SmartAudio.Localization.Properties.Resources.SA_EALARGE;

            Assert.True(srs.SRSPremiumSoundInterface.Enable);
            Assert.Equal(1, srs.SRSPremiumSoundInterface.Mode);
            // The expected order is TruBass 55, Definition 45, Dialog Clarity 35 and speaker size
            // 2, each read from the movie settings.
            Assert.Equal(new short[] { 55, 45, 35, 2 }, new[] { srs.SRSMovieInterface.TruBassLevel, srs.SRSMovieInterface.DefinitionLevel, srs.SRSMovieInterface.DialogClarityLevel, srs.SRSMovieInterface.TruBassSpeakerSize });
            Assert.Equal(55, card.SRSTruBassSound.CurrentValue);
            Assert.Equal(SmartAudio.Localization.Properties.Resources.SA_EALARGE, card.SRSTruBassSpeakerSizeSound.SelectedItem);
            // SpaceLevel belongs only to the music settings (ISRSMusic), so the Space control is
            // disabled while the movie profile is selected.
            Assert.False(card.SRSSpace.IsFeatureEnabled);

            srs.SRSProfileSelector.SelectedItem = SRSLocalizableStrings.NamedStrings.MusicLabel;
            card.SRSSpace.CurrentValue = 65;
            card.SRSTruBassSound.CurrentValue = 20;
            // The music settings have no dialog clarity, so 90 goes nowhere. The movie settings
            // keep DialogClarityLevel 35 and TruBassLevel 55, as asserted below.
            card.SRSDialogClarity.CurrentValue = 90;

            Assert.Equal(SmartAudio.Core.Interfaces.GlobalAudioProfile.Music, srs.SRSProfileSelector.SelectedValue);
            Assert.Equal(65, srs.SRSMusicInterface.SpaceLevel);
            Assert.Equal(20, srs.SRSMusicInterface.TruBassLevel);
            // Values set under the movie profile stay there after switching to music, because each
            // profile's settings are held apart.
            Assert.Equal(55, srs.SRSMovieInterface.TruBassLevel);
            Assert.Equal(35, srs.SRSMovieInterface.DialogClarityLevel);
        }

        [Fact]
        public void TheMainPageGetsTheMiniCardWhichTheTechnologySwitchShowsAndHides()
        {
            ClientManager clientManager = StartOn(PremiumSoundHD);
            MainClient main = new MainClient(clientManager.AudioFactory);
            MainCategory category = new MainCategory(clientManager.AudioFactory);
            main.AddChildItem(new Separator(clientManager.AudioFactory), false, clientManager, category, false);
            Assert.Empty(main.ChildItems.OfType<SRSPremiumSoundHDClient>());

            main.AddChildItem(new Separator(clientManager.AudioFactory), false, clientManager, category, false);
            SRSPremiumSoundHDClient mini = main.ChildItems.OfType<SRSPremiumSoundHDClient>().Single();
            SRSClientFactory factory = clientManager.AvailableFeatureFactories.OfType<SRSClientFactory>().Single();
            Assert.Equal(AvailableSRSHandlers.SRSPremiumSoundHDMiniHandler, mini.Handler);
            Assert.True(mini.IsFeatureVisible);

            factory.OnTurnOffSRS();
            Assert.False(mini.IsFeatureVisible);
            Assert.False(mini.SRSClient.SRSFeatureAvailable);

            factory.OnTurnOnSRS();
            Assert.True(mini.IsFeatureVisible);
            Assert.True(mini.SRSClient.SRSEffectsEnable.IsFeatureON);
            Assert.True(mini.SRSClient.SRSPremiumSoundInterface.Enable);
        }

        [Fact]
        public void WithEffectsOffTheCardShowsZeroAndLeavesTheEngineAlone()
        {
            SRSPremiumSoundHDClient card = SpeakersPage(PremiumSoundHD).ChildItems.OfType<SRSPremiumSoundHDClient>().Single();
            SRSClient srs = card.SRSClient;
            srs.SRSEffectsEnable.IsFeatureON = true;
            srs.SRSProfileSelector.SelectedItem = SRSLocalizableStrings.NamedStrings.GameLabel;
            card.SRSTruBassSound.CurrentValue = 40;

            // Once effects are off, the 80 and the switch to movie must not reach the engine.
            srs.SRSEffectsEnable.IsFeatureON = false;
            card.SRSTruBassSound.CurrentValue = 80;
            srs.SRSProfileSelector.SelectedItem = SRSLocalizableStrings.NamedStrings.MovieLabel;

            Assert.False(srs.SRSPremiumSoundInterface.Enable);
            Assert.False(card.SRSTruBassSound.IsFeatureEnabled);
            // While effects are off, the card disables TruBass and shows 0, but the engine's game
            // settings keep the 40 set while effects were on.
            Assert.Equal(0, card.SRSTruBassSound.CurrentValue);
            Assert.Equal(40, srs.SRSGameInterface.TruBassLevel);
            // Mode 2 is the game profile selected before effects went off; selecting movie
            // afterwards did not change it.
            Assert.Equal(2, srs.SRSPremiumSoundInterface.Mode);
        }

        [Fact]
        public void TruVolumeWaitsForExternalSpeakers()
        {
            SRSPremiumSoundHDClient card = SpeakersPage(PremiumSoundHD).ChildItems.OfType<SRSPremiumSoundHDClient>().Single();
            SRSClient srs = card.SRSClient;
            srs.SRSEffectsEnable.IsFeatureON = true;
            srs.SRSProfileSelector.SelectedItem = SRSLocalizableStrings.NamedStrings.MusicLabel;
            // The engine's settings persist from earlier tests, so the starting TruVolume state is
            // read first and the toggle aims for its opposite.
            bool before = srs.SRSMusicInterface.TruVolumeEnable;

            // The simulated machine's speakers are built in: no speaker jack is plugged.
            card.SRSTruVolume.IsFeatureON = !before;

            // With no external speaker, TruVolume is disabled. The toggle is dropped, the switch
            // reads off, and the engine keeps the value it had before.
            Assert.False(srs.IsExternalSpeaker);
            Assert.False(card.SRSTruVolume.IsFeatureEnabled);
            Assert.False(card.SRSTruVolume.IsFeatureON);
            Assert.Equal(before, srs.SRSMusicInterface.TruVolumeEnable);
        }

        [Fact]
        public void RestoringDefaultsLoadsTheShippedDefaultsFile()
        {
            using (TestFolder folder = new TestFolder())
            {
                SRSPremiumSoundHDClient card = SpeakersPage(PremiumSoundHD).ChildItems.OfType<SRSPremiumSoundHDClient>().Single();
                SRSClient srs = card.SRSClient;
                srs.SRSEffectsEnable.IsFeatureON = false;
                // 99 is written straight to the engine's music settings, bypassing the card, so
                // the test can see whether a later load replaces it.
                srs.SRSMusicInterface.SpaceLevel = 99;

                // Without the file the engine keeps its values.
                Assert.False(srs.LoadDefaultSRSAPOSettings());
                Assert.Equal(99, srs.SRSMusicInterface.SpaceLevel);

                // The shipped defaults file is copied from the test output directory into the
                // folder where the restore finds it.
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SRS_PremiumSoundHD_defaults.xml"), Path.Combine(folder.Path, "SRS_PremiumSoundHD_defaults.xml"));
                // Restoring loads the file and applies its values through the controls: effects
                // on, the music profile, Space 50, TruBass 30 and movie TruVolume on, as the
                // assertions below read back.
                Assert.True(srs.OnRestoreToDefaults(null));

                Assert.True(srs.SRSEffectsEnable.IsFeatureON);
                Assert.Equal(SRSLocalizableStrings.NamedStrings.MusicLabel, srs.SRSProfileSelector.SelectedItem);
                Assert.Equal(50, card.SRSSpace.CurrentValue);
                Assert.Equal(30, card.SRSTruBassSound.CurrentValue);
                Assert.True(srs.SRSMovieInterface.TruVolumeEnable);

                // Loudness is not one of the engine's settings, so a file that names it is
                // expected to make the load fail.
                folder.Write("SRS_PremiumSoundHD_defaults.xml", "<SRSDefaults><Music Loudness=\"3\" /></SRSDefaults>");
                Assert.False(srs.LoadDefaultSRSAPOSettings());
            }
        }

        [Fact]
        public void PremiumVoiceProFollowsTheCaptureMutexAndSetsTheVoiceEngine()
        {
            SRSPremiumVoiceProClient card = SpeakersPage(PremiumVoicePro).ChildItems.OfType<SRSPremiumVoiceProClient>().Single();
            SRSClient srs = card.SRSClient;
            // The engine is kept before the try so its Enable can still be checked after
            // Uninitialize has run in finally.
            SRSAPOInterface.ISRSPremiumSound engine = srs.SRSPremiumSoundInterface;
            try
            {
                Assert.Equal(AvailableSRSHandlers.SRSPremiumVoiceProHandler, card.Handler);
                srs.SRSEffectsEnable.IsFeatureON = true;

                // A call holds the capture mutex: voice mode.
                srs.OnMutexChanged(true);
                // Clarity is set to 70 while monitoring is off. Turning monitoring on then
                // disables the clarity control, so the later 10 is dropped and the engine keeps
                // 70, as the assertions at the end of this block expect.
                card.SRSAmbientNoiseMonitoring.IsFeatureON = false;
                card.SRSTruBassVoice.CurrentValue = 15;
                card.SRSDialogClarityVoice.CurrentValue = 70;
                card.SRSAmbientNoiseMonitoring.IsFeatureON = true;
                card.SRSAmbientNoiseSensitivity.CurrentValue = 25;
                card.SRSDialogClarityVoice.CurrentValue = 10;

                Assert.Equal(SRSLocalizableStrings.NamedStrings.VoiceLabel, srs.VoiceModeSelector.SelectedItem);
                // The expected order is TruBass 15, Clarity 70 and AmbientNoiseSensitivity 25,
                // each read from the voice settings.
                Assert.Equal(new short[] { 15, 70, 25 }, new[] { srs.SRSVoiceInterface.TruBassLevel, srs.SRSVoiceInterface.Clarity, srs.SRSVoiceInterface.AmbientNoiseSensitivity });
                Assert.True(srs.SRSVoiceInterface.AmbientNoiseMonitoring);
                Assert.False(card.SRSDialogClarityVoice.IsFeatureEnabled);

                // Releasing the mutex switches to multimedia, so the TruBass 45 that follows goes
                // to the music settings and the voice settings keep 15. Ambient-noise sensitivity,
                // a voice-only setting, becomes disabled.
                srs.OnMutexChanged(false);
                card.SRSTruBassVoice.CurrentValue = 45;

                Assert.Equal(SRSLocalizableStrings.NamedStrings.MultimediaLabel, srs.VoiceModeSelector.SelectedItem);
                Assert.Equal(45, srs.SRSMusicInterface.TruBassLevel);
                Assert.Equal(15, srs.SRSVoiceInterface.TruBassLevel);
                Assert.False(card.SRSAmbientNoiseSensitivity.IsFeatureEnabled);
            }
            finally
            {
                // Turning SRS off switches the engine off and stops the capture-mutex monitor.
                srs.Uninitialize();
            }
            // After Uninitialize the engine captured before the try must be switched off, and SRS
            // must report itself unavailable.
            Assert.False(engine.Enable);
            Assert.False(srs.SRSFeatureAvailable);
        }
    }
}
