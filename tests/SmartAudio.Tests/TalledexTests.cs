/*
 * Drives the Talledex pages, including karaoke, effects, custom equalizer profiles, main,
 * information, mixer and speaker output, through a CxAudioFeatureFactory built over the test's
 * CxHDAudioFactoryClass. Each page client writes through its settings object, and the test reads
 * the values back through that object's getters. Some tests build a second feature factory and
 * page to show that the values are held by the headset and not by the first client.
 */
using System.Globalization;
using System.Linq;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Audio.Effects;
using SmartAudio.Core.Audio.Output;
using SmartAudio.Core.AudioDriverAPI.Types;
using SmartAudio.Core.Client;
using SmartAudio.HP;
using SmartAudio.Talledex.Client.EffectsPage;
using SmartAudio.Talledex.Client.InformationPage;
using SmartAudio.Talledex.Client.KaraokePage;
using SmartAudio.Talledex.Client.MainPage;
using SmartAudio.Talledex.Client.MixerPage;
using Xunit;

namespace SmartAudio.Tests
{
    /// <summary>
    /// The Talledex headset's pages over the models of 005 and the native effects library's
    /// stand-in (one simulated headset whose state lasts the whole run).
    /// </summary>
    public class TalledexTests
    {
        /// <summary>
        /// The factory object that every feature factory in a test is built from.
        /// </summary>
        private readonly CxHDAudioFactoryClass _factory = new CxHDAudioFactoryClass();

        private CxAudioFeatureFactory FeatureFactory()
        {
            // Every call makes a new ClientManager, and the second argument is null.
            return new CxAudioFeatureFactory(_factory, null, new ClientManager(_factory));
        }

        [Fact]
        public void KaraokeOnOffKeyShiftAndMicEchoReachTheHeadsetAndResetPutsThemBack()
        {
            KaraokePageClient karaoke = new KaraokePageClient(FeatureFactory());
            KeyShiftingEffect keyShift = karaoke.KeyShiftingSettings.KeyShiftingEffect;
            MicrophoneEchoLevel micEcho = karaoke.MicrophoneEchoSettings.MicrophoneEchoLevel;

            // Turning the flag on and setting the two effects writes them to the headset
            // immediately, with no separate apply step.
            karaoke.KaraokeFlagClient.IsFeatureON = true;
            keyShift.CurrentValue = 2.7;
            micEcho.CurrentValue = -6;

            Assert.Equal(1, karaoke.KaraokeSettings.GetKaraokeFlag());
            Assert.True(karaoke.KaraokeFlagClient.IsFeatureON);
            // The headset uses its own encoding: key shift 2.7 and echo -6 both read back as 6,
            // while the converters show 2# (the fraction dropped) and -6 dB.
            Assert.Equal(6, karaoke.KaraokeSettings.GetKeyShiftingEffect());
            Assert.Equal(6, karaoke.KaraokeSettings.GetMicEchoEffect());
            Assert.Equal("2#", new KeyShifingValueConvertor().Convert(keyShift.CurrentValue, typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Equal("-6 dB", new MicEchoValueConvertor().Convert(micEcho.CurrentValue, typeof(string), null, CultureInfo.InvariantCulture));

            // Reset puts key shift back to 0 and echo to -12, but leaves karaoke on.
            karaoke.Reset();
            Assert.Equal(0, keyShift.CurrentValue);
            Assert.Equal(-12, micEcho.CurrentValue);
            Assert.True(karaoke.KaraokeFlagClient.IsFeatureON);
        }

        [Fact]
        public void KeyShiftsBelowZeroShowAsFlatsAndAnUnreadableValuePassesThrough()
        {
            KeyShifingValueConvertor converter = new KeyShifingValueConvertor();

            // A negative shift gets a "b" suffix and zero shows as a plain number; a value that is
            // not a number comes back unchanged.
            Assert.Equal("-3b", converter.Convert(-3.0, typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Equal("0", converter.Convert(0.0, typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Equal("x", converter.Convert("x", typeof(string), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void TheEnvironmentPresetAndRoomSizeReachTheHeadsetTogether()
        {
            EffectsPageClient effects = new EffectsPageClient(FeatureFactory());
            // RefreshValues loads the headset's current values into the selectors before anything
            // is chosen.
            effects.RefreshValues();

            // The preset and the room size are sent together: GetEnvironmentEffect returns 0 with
            // the preset's enum value as the index, and "Large" as size 2.
            effects.EnvironmentProfileSelector.SelectedValue = EnvironmentProfile.ENVIRONMENT_CONCERTHALL;
            effects.RoomSizeSelector.SelectedItem = "Large";

            int index = 0, size = 0;
            Assert.Equal(0, effects.EffectsSettings.GetEnvironmentEffect(ref index, ref size));
            Assert.Equal((int)EnvironmentProfile.ENVIRONMENT_CONCERTHALL, index);
            Assert.Equal(2, size);
            // SelectedProfile is the preset's position among the quick profiles, 1 for the concert
            // hall, and not its enum value.
            Assert.Equal(1, effects.EnvironmentProfileSelector.SelectedProfile);
            Assert.Equal("Large", effects.RoomSizeSelector.SelectedItem);

            // An environment that is no quick profile shows as none selected.
            effects.EnvironmentProfileSelector.SetCurrentValue((int)EnvironmentProfile.ENVIRONMENT_CAVE);
            Assert.Equal(-1, effects.EnvironmentProfileSelector.SelectedProfile);

            // A size set before the headset's environment was read is the size sent with it.
            new EffectsSettings(FeatureFactory()).CurrentRoomSize = 1;
            Assert.Equal(0, effects.EffectsSettings.GetEnvironmentEffect(ref index, ref size));
            Assert.Equal(1, size);
        }

        [Fact]
        public void CustomEqualizerProfilesTakeTheIdsTwelveToTwentyOneAndAreSavedAndRemoved()
        {
            using (TestFolder folder = new TestFolder())
            {
                SmartAudioSettings.ApplicationFolder = folder.Path;
                EffectsPageClient effects = new EffectsPageClient(FeatureFactory());
                CustomProfiles profiles = effects.CustomProfiles;

                // Eleven profiles are added but only ten IDs, 12 to 21, exist, so profile i gets
                // ID 12 + i and the eleventh gets none. Entries with ID -1 are skipped when the
                // IDs are compared.
                for (int i = 0; i < 11; i++)
                {
                    profiles.AddCustom(new eqSettingDesc { desc = "Profile " + i, ValueFor1K = i });
                }
                Assert.Equal(Enumerable.Range(12, 10), profiles.NameValuePair.Values.Select(p => p.Index).Where(id => id != -1));
                // When every ID is taken, the next index is -1 and addition is refused even with a
                // new name.
                Assert.Equal(-1, profiles.NextCustomProfileIndex);
                profiles.NewProfileName = "Another";
                Assert.False(profiles.IsAdditionAvailable);

                // Selecting "Profile 3" applies its bands under ID 15 and makes 15 the current
                // equalizer profile.
                profiles.SelectedItem = "Profile 3";
                eqSettingDesc applied = new eqSettingDesc();
                Assert.Equal(0, effects.EffectsSettings.GetEqualizerBandSettings(15, ref applied));
                Assert.Equal(3, applied.ValueFor1K);
                Assert.Equal(15, effects.EffectsSettings.CurrentEqualizerProfile);

                // Removing the profile frees ID 15: reading it returns -1, and 15 becomes the next
                // index, as the lowest free one.
                profiles.RemoveBand(profiles.IndexOfItem("Profile 3"));
                Assert.False(profiles.NameValuePair.ContainsKey("Profile 3"));
                Assert.Equal(-1, effects.EffectsSettings.GetEqualizerBandSettings(15, ref applied));
                Assert.Equal(15, profiles.NextCustomProfileIndex);

                // The saved file holds nine named profiles (0 to 9 without 3), and the reloaded
                // profiles keep their IDs, so "Profile 9" is still 21.
                profiles.Save();
                CustomProfiles reloaded = new EffectsPageClient(FeatureFactory()).CustomProfiles;
                Assert.Equal(9, reloaded.NameValuePair.Keys.Count(name => name.Length > 0));
                Assert.Equal(21, reloaded.LookupValueFromKey("Profile 9").Index);
            }
        }

        [Fact]
        public void EchoCancellerNoiseReductionAndVirtualizationSwitchTheHeadset()
        {
            CxAudioFeatureFactory featureFactory = FeatureFactory();
            // The second argument is null in every test here.
            MainPageClient mainPage = new MainPageClient(featureFactory, null);

            mainPage.EchoCanceller.IsFeatureON = true;
            mainPage.NoiseCanceller.IsFeatureON = false;
            // SetVirtualizationStatus switches virtualization on with 2 and off with 0.
            mainPage.SetVirtualizationStatus(2);

            Assert.True(featureFactory.VoiceProcessingSettings.IsEchoCancellerON);
            Assert.False(featureFactory.VoiceProcessingSettings.IsNoiseReductionON);
            Assert.True(mainPage.VirtualizationSetting.IsFeatureON);

            mainPage.SetVirtualizationStatus(0);
            Assert.False(featureFactory.VirtualizationSettings.IsVirtualizationON);
        }

        [Fact]
        public void MovingAVirtualSpeakerReachesTheHeadsetAndChangesItsLevel()
        {
            MainPageClient mainPage = new MainPageClient(FeatureFactory(), null);
            SpeakerConfiguration speakers = mainPage.SpeakerConfiguration;
            // After a reset, front left sits at -12 and the sub at 0.
            speakers.ResetToDefaults();
            SpeakerInformation frontLeft = speakers.AvailableSpeakers[SpeakerType.FrontLeft];
            Assert.Equal(-12, frontLeft.CurrentValue);
            Assert.Equal(0, speakers.AvailableSpeakers[SpeakerType.Sub].CurrentValue);

            // Moving front left to 300° and 40 and applying with true changes its level to -6.
            frontLeft.AngleFromListener = 300;
            frontLeft.DistanceFromListener = 40;
            frontLeft.ApplySpeakerSettings(true);
            Assert.Equal(-6, frontLeft.CurrentValue);

            // A new page that reads from the driver sees the new angle and distance, while
            // surround right keeps its default of 110.
            SpeakerConfiguration reread = new MainPageClient(FeatureFactory(), null).SpeakerConfiguration;
            reread.ReadValuesFromDriver();
            Assert.Equal(300, reread.AvailableSpeakers[SpeakerType.FrontLeft].AngleFromCenter);
            Assert.Equal(40, reread.AvailableSpeakers[SpeakerType.FrontLeft].DistanceFromListener);
            Assert.Equal(110, reread.AvailableSpeakers[SpeakerType.SurroundRight].AngleFromCenter);
        }

        [Fact]
        public void TheInformationPageSwitchesTheTrayOption()
        {
            InformationPageClient information = new InformationPageClient(FeatureFactory());
            // The settings object is assigned first, because the tray switch writes
            // RunInSystemTray into it.
            information.SmartAudioSettings = new SmartAudioSettings();

            information.SystemTrayOptionClient.IsFeatureON = true;
            Assert.True(information.SmartAudioSettings.RunInSystemTray);
        }

        [Fact]
        public void TheMixerPageMetersTheMicrophoneAndSwitchesItsBoost()
        {
            MixerPageClient mixerPage = new MixerPageClient(FeatureFactory());
            // Initialize must succeed before the endpoint enumerator holds the capture devices.
            Assert.True(mixerPage.Initialize());
            var endPoints = mixerPage.MixerSettings.EndPointEnumerator;
            AudioEndPointClient microphone = endPoints.AvailableCaptureEndPoints.Cast<AudioEndPointClient>().Single(endPoint => endPoint.EndPoint.DefaultEndPoint);

            Assert.Equal(2, endPoints.CaptureDeviceCount);
            microphone.Volume = 40;
            // The default microphone's peak meter follows its volume, to six decimal places, and
            // reads 0 while muted.
            Assert.Equal(40, microphone.PeakValue, 6);
            microphone.Mute = true;
            Assert.Equal(0, microphone.PeakValue);

            var boost = endPoints.MicrophoneBoost;
            // Boost starts on. Switching it off sets the endpoint's boost to 0 and switching it on
            // sets it to 30, and the same MicrophoneBoost object is returned each time.
            Assert.True(boost.IsFeatureON);
            boost.IsFeatureON = false;
            Assert.Equal(0, microphone.EndPoint.MasterVolume.Boost);
            boost.IsFeatureON = true;
            Assert.Equal(30, microphone.EndPoint.MasterVolume.Boost);
            Assert.Same(boost, endPoints.MicrophoneBoost);
        }

        [Fact]
        public void TheOutputChannelCountIsOneTheHeadsetSupports()
        {
            SpeakerOutputSettings output = new SpeakerOutputSettings(FeatureFactory());

            // Only 2, 4, 6 and 8 channels are offered; an unsupported count such as 5 is ignored
            // and the value stays 6.
            Assert.Equal(new[] { 2, 4, 6, 8 }, output.AvailableConfigurations.Values);
            output.CurrentSpeakerConfiguration = 6;
            Assert.Equal(6, output.CurrentSpeakerConfiguration);

            output.CurrentSpeakerConfiguration = 5;
            Assert.Equal(6, output.CurrentSpeakerConfiguration);
        }
    }
}
