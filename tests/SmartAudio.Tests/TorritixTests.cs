/*
 * Tests the Torritix clients: microphone enhancement presets kept in step with the saved settings
 * and with the device's VoiceEffects, microphone boost steps, the registry check for an installed
 * audio package, saving and loading of settings, and speaker spreading. TorritixClientManager
 * registers the Torritix endpoint enumerator as the global object "AudioEndPoints", which later
 * clients look up by that name. The voice and speaker tests then read the device objects on the
 * shared factory to confirm what each client wrote.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using CxHDAudioAPILib;
using Microsoft.Win32;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.WinSDKHelpers;
using SmartAudio.Torritix;
using SmartAudio.Torritix.Client;
using Xunit;

namespace SmartAudio.Tests
{
    public class TorritixTests
    {
        private readonly CxHDAudioFactoryClass _factory = new CxHDAudioFactoryClass();

        /// <summary>
        /// A client manager holding the Torritix endpoints as the controller registers them.
        /// </summary>
        private ClientManager TorritixClientManager()
        {
            // The enumerator is refreshed before it is registered, so that clients looking it up
            // find the endpoints already listed.
            ClientManager clientManager = new ClientManager(_factory);
            clientManager.Settings = new SmartAudioSettings();
            AudioTorritixEndpointsEnumerator endPoints = new AudioTorritixEndpointsEnumerator(_factory);
            endPoints.Refresh();
            clientManager.RegisterGlobalObject("AudioEndPoints", endPoints, true);
            return clientManager;
        }

        [Fact]
        public void TheMicrophoneEnhancementPresetFollowsTheSettingsAndReachesTheDevice()
        {
            ClientManager clientManager = TorritixClientManager();
            // Preset 1 is echo cancellation, and it turns on both the echo canceller and
            // microphone noise reduction.
            clientManager.Settings.CallarioMicrophoneEnhancement = true;
            clientManager.Settings.CallarioMicrophoneEnhancementPreset = 1;
            TorritixVoiceEffectsClient voiceEffects = new TorritixVoiceEffectsClient(clientManager);
            CxHDAudioVoiceEffects device = _factory.VoiceEffects;

            Assert.True(voiceEffects.Initialize());
            Assert.Equal(2, voiceEffects.AvailableVoiceEffects.Count);
            Assert.Equal(TorritixLocalizableStrings.NamedStrings.MicEnhancementEchoCancellation, voiceEffects.SelectedVoiceSetting);
            Assert.True(device.AcousticEchoCanceller && device.MicrophoneNoiseReduction);

            // Choosing noise reduction saves preset 0 and turns the echo canceller off.
            voiceEffects.SelectedVoiceSetting = TorritixLocalizableStrings.NamedStrings.MicEnhancementNoiseReduction;
            Assert.Equal(0, clientManager.Settings.CallarioMicrophoneEnhancementPreset);
            Assert.False(device.AcousticEchoCanceller);
            // A language change lists the presets again and keeps the chosen one.
            voiceEffects.OnLanguageChanged(null);
            Assert.Equal(TorritixLocalizableStrings.NamedStrings.MicEnhancementNoiseReduction, voiceEffects.SelectedVoiceSetting);

            // Turning effects off clears microphone and speaker noise reduction and saves the
            // enhancement as off; turning them on again restores noise reduction under the kept
            // preset 0, so the echo canceller stays off.
            voiceEffects.IsVoiceEffectsOn = false;
            Assert.False(device.MicrophoneNoiseReduction || device.SpeakerNoiseReduction);
            Assert.False(clientManager.Settings.CallarioMicrophoneEnhancement);
            voiceEffects.IsVoiceEffectsOn = true;
            Assert.True(device.MicrophoneNoiseReduction && device.SpeakerNoiseReduction);
            Assert.False(device.AcousticEchoCanceller);
        }

        [Fact]
        public void AnUnknownPresetTurnsBothEffectsOffAndKeepsTheShownPreset()
        {
            ClientManager clientManager = TorritixClientManager();
            // Preset 7 is neither of the two listed presets.
            clientManager.Settings.CallarioMicrophoneEnhancementPreset = 7;
            TorritixVoiceEffectsClient voiceEffects = new TorritixVoiceEffectsClient(clientManager);
            string shown = voiceEffects.SelectedVoiceSetting;

            // Reading the settings, refreshing the preset and restoring the effects leave the
            // shown preset unchanged and turn both effects off.
            voiceEffects.InitializeCurrentSettings(clientManager.Settings);
            voiceEffects.RefreshSelectedMicrophoneEnhancementPreset();
            voiceEffects.RestoreSavedCurrentVoiceEffectsSettings();

            Assert.Equal(shown, voiceEffects.SelectedVoiceSetting);
            Assert.False(_factory.VoiceEffects.MicrophoneNoiseReduction || _factory.VoiceEffects.AcousticEchoCanceller);
        }
    
        [Fact]
        public void TheMicrophonePageOffersTheBoostStepsOfTheTorritixMicrophone()
        {
            ClientManager clientManager = TorritixClientManager();
            MicrophoneLevelSettingsClientEnumerator levels = new MicrophoneLevelSettingsClientEnumerator((AudioEndPointClientEnumerator)clientManager.GlobalObjects["AudioEndPoints"], clientManager);
            // Adding the levels enumerator under CaptureDevicesClient gives it its microphone
            // clients.
            new CaptureDevicesClient(_factory).AddChildItem(levels, true, clientManager, null);
            SmartAudio.Core.Client.MicrophoneLevelSettingsClient microphone = levels.AvailableMicrophoneLevelSettings.First();
            SmartAudio.Core.Client.MicrophoneBoost boost = microphone.MicrophoneBoost;

            Assert.IsType<AudioTorritixEndpoint>(microphone.AudioEndPoint);
            // Boost steps are padded display strings; "  +25.0 dB" is not among them, so it is
            // refused and the boost stays at 10.
            Assert.Equal(new[] { "   0.0 dB", "  +10.0 dB", "  +20.0 dB", "  +30.0 dB" }, boost.AvailableBoostValues);
            boost.BoostValue = "  +10.0 dB";
            boost.BoostValue = "  +25.0 dB";
            Assert.Equal(10, ((ICxHDMasterVolumeControl)microphone.AudioEndPoint.EndPoint.MasterVolume).Boost);
            Assert.Equal("  +10.0 dB", boost.BoostValue);
        }

        [Fact]
        public void MaxxAudioCountsAsInstalledForItsKnownTypes()
        {
            // IsAvailable hands out the utility service's registry helper once the Windows service
            // answers; here the helper is handed in directly.
            typeof(RegistryUtils).GetField("_RegistryHelper", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new CxUtilSvcLib.RegistryHelperClass());
            // The key and a known type are written after the helper is installed, so the check
            // reads this value through the helper.
            RegistryUtils.WriteString(RegistryHive.LocalMachine, @"Software\Callario\Maxx", "MAType", "MA4");

            Assert.True(AudioClientManager.IsMaxxAudioInstalled());
        }

        [Fact]
        public void TorritixSettingsAreSavedAndLoadedBackWithTheTechnologySwitchOption()
        {
            using (TestFolder folder = new TestFolder())
            {
                SmartAudioSettings.ApplicationFolder = folder.Path;
                ClientManager clientManager = new ClientManager(_factory);
                // LoadSettings returns true, writes the settings file and gives the manager a
                // SmartAudioTorritixSettings object.
                Assert.True(new AudioClientManager().LoadSettings(_factory, clientManager));
                SmartAudioTorritixSettings settings = (SmartAudioTorritixSettings)clientManager.Settings;
                Assert.True(File.Exists(SmartAudioTorritixSettings.SavedSettingsPath));
                // SpeakerSpreading is not saved on its own; setting the flag below saves the whole
                // settings object, so the reload sees both values.
                settings.SpeakerSpreading = true;

                settings.HideTechnologySwitchOption.IsFlagSet = true;

                SmartAudioTorritixSettings loaded = SmartAudioTorritixSettings.LoadSettings(SmartAudioTorritixSettings.SavedSettingsPath);
                Assert.True(loaded.HideTechnologySwitchOption.IsFlagSet);
                Assert.True(loaded.SpeakerSpreading);
                // The static SASettings is the same object the manager holds.
                Assert.Same(settings, SmartAudioTorritixSettings.SASettings);

                // A loaded option saves its change too.
                loaded.HideTechnologySwitchOption.IsFlagSet = false;
                Assert.False(SmartAudioTorritixSettings.LoadSettings(SmartAudioTorritixSettings.SavedSettingsPath).HideTechnologySwitchOption.IsFlagSet);
            }
        }
    
        [Fact]
        public void SpeakerSpreadingReachesTheDeviceConfiguration()
        {
            ClientManager clientManager = TorritixClientManager();
            AudioTorritixEndpointsEnumerator endPoints = (AudioTorritixEndpointsEnumerator)clientManager.GlobalObjects["AudioEndPoints"];
            // The jack enumerator and SpeakerProperty are registered before the setup client is
            // built and attached under RenderDevicesClient.
            clientManager.AudioJackEnumerator = new AudioJackEnumerator(endPoints, _factory, clientManager);
            clientManager.RegisterGlobalObject("SpeakerProperty", new SpeakerProperty(_factory), true);
            TorritixSpeakerSetupClient speakerSetup = new TorritixSpeakerSetupClient(endPoints, clientManager);
            new RenderDevicesClient(_factory).AddChildItem(speakerSetup, true, clientManager, null);
            string speakers = speakerSetup.SpeakerDevice.EndPoint.FriendlyName;

            // UpdateSpreadingOption writes spreading to the device configuration, keyed by the
            // speaker endpoint's friendly name, and updates SpreadingOption.
            speakerSetup.UpdateSpreadingOption(true);
            Assert.True(_factory.DeviceIOConfig.GetSpreadingEnabled(speakers));
            Assert.True(speakerSetup.SpreadingOption);

            speakerSetup.UpdateSpreadingOption(false);
            Assert.False(_factory.DeviceIOConfig.GetSpreadingEnabled(speakers));
        }
    }
}
