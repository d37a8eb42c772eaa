/*
 * Exercises the plug-in's feature client, its factory and the core speaker model selector. The
 * installed variant is the MAType string that Install writes under the machine key, and it must be
 * written before a WavesClient or page is built. The constructor gives each test a manager with a
 * SpeakerProperty registered as a global object, which the last test reads back, and Dispose
 * deletes the key so that the next test starts with nothing installed.
 */
using System;
using System.IO;
using System.Linq;
using CxHDAudioAPILib;
using MaxxAudioWrapperLib;
using Microsoft.Win32;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Waves;
using SmartAudio.Waves.Client;
using Xunit;

namespace SmartAudio.Tests
{
    /// <summary>
    /// The Waves plug-in (SmartAudio.Waves.dll) over the simulated codec and the MaxxAudio stand-in.
    /// The machine's MaxxAudio is the registry's MAType, cleared after each test.
    /// </summary>
    public class WavesTests : IDisposable
    {
        private readonly CxHDAudioFactoryClass _factory = new CxHDAudioFactoryClass();
        private readonly ClientManager _clientManager;

        public WavesTests()
        {
            _clientManager = new ClientManager(_factory);
            // Replace is set, so this registration succeeds even if the key is already present.
            _clientManager.RegisterGlobalObject("SpeakerProperty", new SpeakerProperty(_factory), true);
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(MaxxKey, false);
        }

        private const string MaxxKey = @"Software\Callario\Maxx";

        /// <summary>
        /// CreateSubKey opens the key if it already exists, so a later Install overwrites MAType.
        /// </summary>
        private static void Install(string maxxAudioType)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(MaxxKey))
            {
                key.SetValue("MAType", maxxAudioType);
            }
        }

        private static WavesLocalizableStrings Strings
        {
            get { return WavesLocalizableStrings.NamedStrings; }
        }

        /// <summary>
        /// A speakers page as a tree that builds one gets it at the start: the plug-in's
        /// registrations read, the factories created, then a first client added.
        /// </summary>
        private BlankClient SpeakersPageAfterStart(ClientManager clientManager)
        {
            // Order matters: the plug-in's registrations are read first, then the factories are
            // created from them, and only then is a child added, which is the point where a
            // factory can add its own pages.
            clientManager.QueryAssembly(typeof(WavesClientFactory).Assembly);
            clientManager.CreateAvailableFeatureFactories();
            BlankClient speakers = new BlankClient(_factory) { UniqueID = "Speakers Client" };
            speakers.AddChildItem(new BlankClient(_factory), false, clientManager, null, false);
            return speakers;
        }

        [Fact]
        public void ThePluginsFactoryAddsTheSpeakersAndEqualizerPagesOnlyWhereMaxxAudioIsInstalled()
        {
            // With nothing installed, the only child is the blank one added by the helper, even
            // though the plug-in's factory exists.
            Assert.Single(SpeakersPageAfterStart(_clientManager).ChildItemObjects);
            Assert.IsType<WavesClientFactory>(Assert.Single(_clientManager.AvailableFeatureFactories));

            Install("MA4");
            // A second manager is built after installing, with SpeakerProperty registered again,
            // instead of reusing the one whose factories were already created.
            ClientManager clientManager = new ClientManager(_factory);
            clientManager.RegisterGlobalObject("SpeakerProperty", new SpeakerProperty(_factory), true);
            BlankClient speakers = SpeakersPageAfterStart(clientManager);

            string[] handlers = speakers.ChildItemObjects.Select(client => client.Handler).ToArray();
            // The speakers and headphones page must come first and the equalizer page second, and
            // the header of the first page names the installed MA4 variant.
            Assert.Equal(new[] { AvailableWavesHandlers.WavesSpeakersHeadphonesPageHandler, AvailableWavesHandlers.WavesEQPageHandler }, handlers.Take(2));
            Assert.Equal(Strings.WavesTechnologyNameMA4, speakers.ChildItemObjects[0].HeaderText);
            Assert.Equal(Strings.WavesEqualizer, speakers.ChildItemObjects[1].HeaderText);
            // The child's UniqueID is used as the module and its handler ID as the forced choice,
            // which resolves to the page type.
            Assert.Equal("SmartAudio.Waves.Handlers.WavesSpeakersHeadphonesPage", clientManager.GetHandler(speakers.ChildItemObjects[0].UniqueID, handlers[0]).TypeName);
        }

        [Fact]
        public void EffectsTurnOnAndAPresetIsChosenOnlyWhileTheyAreOn()
        {
            Install("MA4");
            WavesClient waves = new WavesClient(_clientManager);
            Assert.Equal(new[] { Strings.MovieLabel, Strings.MusicLabel, Strings.VoiceLabel, Strings.GameLabel, Strings.MaxxSenseLabel }, waves.ProfileSelector.ItemsCollection);

            // While effects are off, picking a preset is refused and Movie stays selected.
            waves.ProfileSelector.SelectedItem = Strings.MusicLabel;
            Assert.Equal(Strings.MovieLabel, waves.ProfileSelector.SelectedItem);

            waves.EffectsEnable.IsFeatureON = true;
            waves.ProfileSelector.SelectedItem = Strings.MusicLabel;
            // An unknown name is ignored, so Music stays selected and the API reports preset 1,
            // Music being the second item in the list.
            waves.ProfileSelector.SelectedItem = "No such preset";

            Assert.True(waves.WavesAPI.EffectsOn);
            Assert.Equal(1u, waves.WavesAPI.Preset);
            Assert.Equal(Strings.MusicLabel, waves.ProfileSelector.SelectedItem);
            // Choosing a preset alone is expected to leave saving disabled.
            Assert.False(waves.WavesSaveSettings.IsFeatureEnabled);
        }

        [Fact]
        public void TurningEffectsOnAt192KHzIsAnnouncedAndRefusedWhereTheListenerSaysSo()
        {
            Install("MA3");
            WavesClient waves = new WavesClient(_clientManager);
            int announced = 0;
            // The listener counts each announcement and returns false, which is expected to refuse
            // the change.
            waves.EffectsEnable.OnPropertyChanging += (sender, e) => { announced++; return false; };

            waves.EffectsEnable.IsFeatureON = true;
            Assert.True(waves.WavesAPI.EffectsOn);
            waves.EffectsEnable.IsFeatureON = false;
            // Effects are turned off and the playback format is set to 24-bit, 192000 Hz before
            // they are turned on again.
            waves.PlaybackEndpoint.EndPoint.SetDefaultPCMFormat(CxBitsPerSample.CxBitsPerSample_24, (CxSamplesPerSecond)192000);
            waves.EffectsEnable.IsFeatureON = true;

            // Only the enable at 192 kHz is announced, since the first enable at the default
            // format raised no announcement, and the refusal leaves effects off.
            Assert.Equal(1, announced);
            Assert.False(waves.WavesAPI.EffectsOn);
        }

        [Fact]
        public void MaxxBassItsLevelTrebleAndTheLevelerModeFollowTheirSwitches()
        {
            Install("MA4");
            WavesClient waves = new WavesClient(_clientManager);
            // With effects off, the MaxxBass switch does not reach the API.
            waves.MaxxBassOn.IsFeatureON = true;
            Assert.False(waves.WavesAPI.MaxxBassOn);

            waves.EffectsEnable.IsFeatureON = true;
            waves.MaxxBassLevel.CurrentValue = 70;
            waves.MaxxBassOn.IsFeatureON = true;
            waves.MaxxBassLevel.CurrentValue = 80;
            // The API keeps 80 from the previous line, so 120 is not passed on.
            waves.MaxxBassLevel.CurrentValue = 120;
            waves.MaxxTrebleOn.IsFeatureON = true;
            waves.MaxxTrebleLevel.CurrentValue = 30;
            // Normal is clicked before the leveler is on, and then Midnight is clicked after it,
            // so Midnight is expected to win and Normal to go off.
            waves.MaxxLevelerNormal.OnButtonClicked(eLevelerMode.LM_ST_Actual);
            waves.MaxxLevelerOn.IsFeatureON = true;
            waves.MaxxLevelerMidnight.OnButtonClicked(eLevelerMode.LM_ST_Night);

            Assert.Equal(80, waves.WavesAPI.MaxxBassLevel);
            Assert.Equal(30, waves.WavesAPI.MaxxTrebleLevel);
            Assert.True(waves.MaxxLevelerMidnight.IsFeatureON);
            Assert.False(waves.MaxxLevelerNormal.IsFeatureON);
            eLevelerMode mode = eLevelerMode.MAXXLEVELER_MODE_OFF;
            waves.WavesAPI.GetMaxxLeveler(ref mode);
            Assert.Equal(eLevelerMode.MAXXLEVELER_MODE_MIDNIGHT, mode);
            Assert.True(waves.WavesSaveSettings.IsFeatureEnabled);

            // Choosing a preset turns MaxxBass off again and disables saving, while a change made
            // through a separate leveler selector enables saving again.
            waves.ProfileSelector.SelectedItem = Strings.GameLabel;
            Assert.False(waves.WavesSaveSettings.IsFeatureEnabled);
            Assert.False(waves.MaxxBassOn.IsFeatureON);

            new WavesMaxxLevelerSelector(_clientManager, waves).SelectedItem = Strings.WavesMaxxLevelerNormalLabel;
            Assert.True(waves.WavesSaveSettings.IsFeatureEnabled);
        }

        [Fact]
        public void AUserPresetIsListedAfterTheFactoryOnesAndOnlyItCanBeDeleted()
        {
            Install("MVP");
            WavesClient waves = new WavesClient(_clientManager);
            waves.EffectsEnable.IsFeatureON = true;
            waves.MaxxStereoOn.IsFeatureON = true;
            waves.WavesAPI.AppendUserPreset("Late night");
            // The preset list is rebuilt here so that the preset just added appears after the
            // factory ones.
            waves.ProfileSelector.OnLanguageChanged(null);

            Assert.Equal(new[] { Strings.VideoLabel, Strings.MusicLabel, Strings.VoiceLabel, "Late night" }, waves.ProfileSelector.ItemsCollection);
            // Deleting is disabled while a factory preset is selected.
            Assert.False(waves.WavesDeletePreset.IsFeatureEnabled);

            waves.MaxxStereoOn.IsFeatureON = false;
            // MaxxStereo was on when the preset was added and is expected to be on again once the
            // preset is picked, although it was turned off in between.
            waves.ProfileSelector.SelectedItem = "Late night";

            Assert.True(waves.WavesDeletePreset.IsFeatureEnabled);
            // The equalizer's delete control and the plug-in's delete control are expected to be
            // the same object.
            Assert.Same(waves.WavesDeletePreset, waves.EQDeletePreset);
            Assert.True(waves.MaxxStereoOn.IsFeatureON);
        }

        [Fact]
        public void ThePluggedMicrophoneSetsTheCaptureModeAndMaxxBeamServesOnlyTheInternalOne()
        {
            Install("MVP");
            // Without an AudioJackEnumerator, capture is expected to use the internal microphone
            // and MaxxBeam reaches the API.
            WavesClient internalOnly = new WavesClient(_clientManager);
            internalOnly.MicrophoneEffectsEnable.IsFeatureON = true;
            internalOnly.MicrophoneMaxxBeamOn.IsFeatureON = true;
            internalOnly.MicrophoneMaxxBeamConference.OnButtonClicked(eMaxxBeamMode.BF_CONFERENCE);

            Assert.Equal((uint)WavesCaptureModeSelector.eWavesCaptureModes.InternalMicrophone, internalOnly.WavesAPI.CaptureMode);
            Assert.Equal(eMaxxBeamMode.kMaxxBeamConferenceMode, internalOnly.WavesAPI.MaxxBeamMode);
            Assert.True(internalOnly.MicrophoneMaxxBeamConference.IsFeatureON);
            Assert.False(internalOnly.MicrophoneMaxxBeamSingleSpeaker.IsFeatureON);
            // Picking a microphone preset disables saving, and a change from a separate MaxxBeam
            // selector enables it again.
            internalOnly.MicrophoneProfileSelector.SelectedItem = internalOnly.MicrophoneProfileSelector.ItemsCollection[0];
            Assert.False(internalOnly.MicrophoneSaveSettings.IsFeatureEnabled);
            new WavesMicrophoneMaxxBeamSelector(_clientManager, internalOnly).SelectedItem = Strings.WavesMaxxBeamSingleSpeakerLabel;
            Assert.True(internalOnly.MicrophoneSaveSettings.IsFeatureEnabled);

            // The jack enumerator is set before the second client is built, so that client is
            // expected to see an external microphone and to keep MaxxBeam off with its disabled
            // tooltip, while the de-esser still applies.
            _clientManager.AudioJackEnumerator = new AudioJackEnumerator(new AudioEndPointClientEnumerator(_factory), _factory, _clientManager);
            WavesClient withJacks = new WavesClient(_clientManager);
            withJacks.MicrophoneEffectsEnable.IsFeatureON = true;
            withJacks.MicrophoneMaxxBeamOn.IsFeatureON = true;
            withJacks.MicrophoneDeEsserOn.IsFeatureON = true;

            Assert.Equal((uint)WavesCaptureModeSelector.eWavesCaptureModes.ExternalMicrophone, withJacks.WavesAPI.CaptureMode);
            Assert.False(withJacks.WavesAPI.MaxxBeamOn);
            Assert.Equal(Strings.WavesMaxxBeamDisabledToolTip, withJacks.MicrophoneMaxxBeamOn.DisabledToolTip);
            Assert.True(withJacks.WavesAPI.DeEsserOn);
        }

        [Fact]
        public void TheCoresSpeakerModelSelectorListsTheModelsOfThePluginBesideTheProgram()
        {
            using (TestFolder folder = new TestFolder())
            {
                SpeakerSetupClient setupClient = new SpeakerSetupClient(new AudioEndPointClientEnumerator(_factory), _factory, AvailableClientModules.SpeakerSetupClient);
                // Before the plug-in file is copied into the test folder, no speaker models are
                // listed.
                Assert.Empty(new SpeakerModelSelector(_clientManager, setupClient).ItemsCollection);

                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SmartAudio.Waves.dll"), Path.Combine(folder.Path, "SmartAudio.Waves.dll"));
                SpeakerModelSelector selector = new SpeakerModelSelector(_clientManager, setupClient);

                // After the copy, a new selector is expected to list the three models in this
                // order.
                Assert.Equal(new[] { "AY410", "AX210", "AX510" }, selector.ItemsCollection);
                selector.SelectedItem = "AX510";
                // Choosing a model is written to the SpeakerProperty that the constructor
                // registered.
                Assert.Equal(SpeakerProperty.eSpeakerModels.Torritix_AX510, ((SpeakerProperty)_clientManager.GlobalObjects["SpeakerProperty"]).SpeakerModel);
            }
        }
    }
}
