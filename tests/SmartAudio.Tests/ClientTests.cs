/*
 * Tests the core client layer against a CxHDAudioFactoryClass: endpoint volume and mute, the
 * speaker-setup and default-format selectors, mixer defaults, the jack status queue, jack
 * retasking and the jack popup. Each test wires the clients the way the program does. An
 * enumerator is built from the factory, a client is given the ClientManager, and a selector is
 * given the client and, where needed, handed back to it. The test then drives a selector, setter
 * or handler and reads the result back from the factory's own device objects rather than from the
 * client.
 */
using System.Collections.Generic;
using System.Linq;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using Xunit;

namespace SmartAudio.Tests
{
    public class ClientTests
    {
        /// <summary>
        /// xUnit builds a new instance of this class for every test, so each test gets its own
        /// factory object; every client in a test must be built from this one instance so that what
        /// it writes is what the asserts read.
        /// </summary>
        private readonly CxHDAudioFactoryClass _factory = new CxHDAudioFactoryClass();

        [Fact]
        public void VolumeAndMuteReachTheDeviceAndAnOutOfRangeLevelIsRefused()
        {
            AudioEndPointClientEnumerator enumerator = new AudioEndPointClientEnumerator(_factory);
            AudioEndPointClient speakers = (AudioEndPointClient)enumerator.AvailableRenderEndPoints.First();
            List<string> changes = new List<string>();
            // The handler is attached before any change so that every notification, including
            // those relayed from the device, is recorded in order.
            speakers.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);

            speakers.Volume = 40;
            speakers.Mute = true;
            // 140 is refused: the asserts below show that the device and the client both stay at
            // 40, and the expected list holds only two Volume entries, so the refused set raises
            // no notification.
            speakers.Volume = 140;

            // The cast reaches the device's volume control directly, so the checks below see the
            // device's values and not a value cached in the client.
            ICxHDVolumeControl device = (ICxHDVolumeControl)speakers.EndPoint.MasterVolume;
            Assert.Equal(40, device.Volume);
            Assert.True(device.Mute);
            Assert.Equal(40, speakers.Volume);
            // Each change is announced by the client and again by the device's own event.
            Assert.Equal(new[] { "Volume", "Volume", "Mute", "Mute" }, changes);

            // A change made on the device itself, not through the client, is announced only once,
            // by the device event the client relays.
            changes.Clear();
            device.Mute = false;
            Assert.Equal(new[] { "Mute" }, changes);
        }

        [Fact]
        public void TheChosenSpeakerSetupReachesTheDeviceConfiguration()
        {
            ClientManager clientManager = new ClientManager(_factory);
            AudioEndPointClientEnumerator enumerator = new AudioEndPointClientEnumerator(_factory);
            // The setup client and its selector point at each other, so ClientManager and
            // SpeakerSetupSelector must both be assigned before anything is selected.
            SpeakerSetupClient setupClient = new SpeakerSetupClient(enumerator, _factory, AvailableClientModules.SpeakerSetupClient);
            setupClient.ClientManager = clientManager;
            SpeakerSetupSelector selector = new SpeakerSetupSelector(clientManager, setupClient);
            setupClient.SpeakerSetupSelector = selector;
            string speakers = setupClient.SpeakerDevice.EndPoint.FriendlyName;
            // Starting from quadraphonic makes the switch to stereo observable; the configuration
            // is keyed by the speaker endpoint's friendly name.
            _factory.DeviceIOConfig.SetSpeakerConfig(speakers, CxSpeakerConfigType.QuadraphonicSpeaker);

            // The selector takes the localized display string and maps it to a
            // CxSpeakerConfigType, which reaches both the device configuration and the client
            // property.
            selector.SelectedItem = SmartAudio.Localization.Properties.Resources.SA_Stereo;

            Assert.Equal(CxSpeakerConfigType.CxSpeakerConfigType_Stereo, _factory.DeviceIOConfig.GetSpeakerConfig(speakers));
            Assert.Equal(CxSpeakerConfigType.CxSpeakerConfigType_Stereo, setupClient.SpeakerConfiguration);
        }

        [Fact]
        public void TheDefaultFormatIsShownAndAChosenOneIsParsedForTheDevice()
        {
            ClientManager clientManager = new ClientManager(_factory);
            AudioEndPointClientEnumerator enumerator = new AudioEndPointClientEnumerator(_factory);
            AudioEndPointClient speakers = (AudioEndPointClient)enumerator.AvailableRenderEndPoints.First();
            DefaultFormatClient formatClient = new DefaultFormatClient(speakers, _factory, AvailableClientModules.DefaultFormatClient);
            DefaultFormatSelector selector = new DefaultFormatSelector(clientManager, formatClient);
            CxBitsPerSample bits;
            CxSamplesPerSecond rate;
            uint channels;
            // The device's current default format is read first, so the initial selection can be
            // checked against its rate.
            speakers.EndPoint.GetDefaultPCMFormat(out bits, out rate, out channels);
            // The selector lists formats as display strings; the first one starting with "24" is a
            // 24-bit entry.
            string studio = selector.ItemsCollection.First(item => item.StartsWith("24"));

            // The shown item must contain the rate enum member's name with its CxSamplesPerSecond_
            // prefix removed, the number part of that name.
            Assert.Contains(rate.ToString().Substring("CxSamplesPerSecond_".Length), selector.SelectedItem);
            selector.SelectedItem = studio;

            speakers.EndPoint.GetDefaultPCMFormat(out bits, out rate, out channels);
            Assert.Equal(CxBitsPerSample.CxBitsPerSample_24, bits);
            // After the choice the selector has parsed the string back into a bit depth and rate:
            // the device reports 24 bits and a rate whose numeric value appears in the chosen
            // text.
            Assert.Contains(((int)rate).ToString(), studio);
        }

        [Fact]
        public void RestoreDefaultsReadsTheDriversFixedPointLevels()
        {
            // The program's device: its I2S codec runs.
            new ClientManager(_factory);
            RestoreDefaultsClient restoreDefaults = new RestoreDefaultsClient(_factory);
            uint master, headphone, waveOutMix, lineIn, microphone, audioSmart, audioSmartSetting;
            // The factory hands out the raw driver defaults that RestoreDefaultsClient is expected
            // to convert.
            _factory.GetMixerDefaults(out master, out headphone, out waveOutMix, out lineIn, out microphone, out audioSmart, out audioSmartSetting);

            restoreDefaults.GetMixerDefaults();

            // The driver's levels are 16.16 fixed point, so the client divides by 65536: a raw
            // 2621440 (0x00280000) gives a position of 40.0.
            Assert.Equal((int)master / 65536.0, restoreDefaults.InitialMasterPlaybackPos);
            Assert.Equal((int)microphone / 65536.0, restoreDefaults.InitialMicCapturePos);
            // DefGainSettings is static and takes the upper 16 bits of the raw value.
            Assert.Equal(audioSmart >> 16, RestoreDefaultsClient.DefGainSettings);
        }
        /// <summary>
        /// The manager queries the core assembly before the jack enumerator is built, so the
        /// enumerator is created with that manager already loaded; the jacks come back as concrete
        /// AudioJackInformationClient objects, and at least three are expected by the queue test.
        /// </summary>
        private List<AudioJackInformationClient> Jacks(ClientManager clientManager)
        {
            clientManager.QueryAssembly(typeof(ClientManager).Assembly);
            AudioJackEnumerator jackEnumerator = new AudioJackEnumerator(new AudioEndPointClientEnumerator(_factory), _factory, clientManager);
            return jackEnumerator.AvailableAudioJacks.Cast<AudioJackInformationClient>().ToList();
        }

        [Fact]
        public void APluggedJackIsQueuedOnceAndLeavesTheQueueWhenUnplugged()
        {
            List<AudioJackInformationClient> jacks = Jacks(new ClientManager(_factory));
            JackStatusQueue queue = new JackStatusQueue();

            // The queue is keyed by port ID: a second Plugged report for the same port adds
            // nothing, and entries keep the order of their first plug.
            queue.UpdateQueue(jacks[1].AudioJackConfig.PortID, CxJackPluginStatus.Plugged, jacks[1]);
            queue.UpdateQueue(jacks[1].AudioJackConfig.PortID, CxJackPluginStatus.Plugged, jacks[1]);
            queue.UpdateQueue(jacks[2].AudioJackConfig.PortID, CxJackPluginStatus.Plugged, jacks[2]);
            Assert.Equal(new[] { jacks[1], jacks[2] }, queue.CurrentQueue.Select(status => status.AudioJackInformation));
            // Unplugged removes the port's entry and leaves the others in place.
            queue.UpdateQueue(jacks[1].AudioJackConfig.PortID, CxJackPluginStatus.Unplugged, jacks[1]);

            Assert.Same(jacks[2], queue.CurrentQueue.Single().AudioJackInformation);
        }

        [Fact]
        public void TheTypeChosenForARetaskableJackIsCommittedToTheDevice()
        {
            // The first retaskable jack is the headphone jack: it shows SA_CHeadPhones and also
            // offers the headset type.
            AudioJackInformationClient headphoneJack = Jacks(new ClientManager(_factory)).First(jack => jack.IsJackRetaskable);
            AudioJackTypeSelector selector = headphoneJack.JackTypeSelector;
            Assert.Contains(SmartAudio.Localization.Properties.Resources.SA_MISC_Headset, selector.ItemsCollection);
            Assert.Equal(SmartAudio.Localization.Properties.Resources.SA_CHeadPhones, selector.SelectedItem);

            selector.SelectedItem = SmartAudio.Localization.Properties.Resources.SA_Microphone;

            // Choosing a type in the selector commits it to the jack's configuration, which is
            // read back through ICxHDAudioJackConfig, and the selector keeps showing the new type.
            Assert.Equal(CxIOJackType.Microphone, ((ICxHDAudioJackConfig)headphoneJack.AudioJackConfig).JackType);
            Assert.Equal(SmartAudio.Localization.Properties.Resources.SA_Microphone, selector.SelectedItem);
        }

        [Fact]
        public void APluggedHeadphoneReachesTheJackPopupUnlessTheUserTurnedItOff()
        {
            using (TestFolder folder = new TestFolder())
            {
                // ApplicationFolder is static and is set before CreateSettings, so the settings
                // read here come from the test folder.
                SmartAudioSettings.ApplicationFolder = folder.Path;
                ClientManager clientManager = new ClientManager(_factory);
                clientManager.Settings = SmartAudioSettings.CreateSettings();
                AudioJackEnumerator jackEnumerator = new AudioJackEnumerator(new AudioEndPointClientEnumerator(_factory), _factory, clientManager);
                AudioJackPopupClient popupClient = new AudioJackPopupClient(_factory, jackEnumerator);
                popupClient.ClientManager = clientManager;
                List<IAudioJackInformation> shown = new List<IAudioJackInformation>();
                // The popup client asks through these callbacks: showing is recorded, no popup
                // counts as active, and none as being edited.
                popupClient.OnShowJackPopupHandler += (jack, status) => shown.Add(jack);
                popupClient.OnIsJackPopupActive += (jack, status) => false;
                popupClient.OnIsJackPopupEditing += () => false;
                AudioJackInformationClient headphoneJack = jackEnumerator.AvailableAudioJacks.Cast<AudioJackInformationClient>().First(jack => jack.IsJackRetaskable);
                int port = headphoneJack.AudioJackConfig.PortID;

                // What the UI thread runs when the driver reports the port change.
                jackEnumerator.OnPortStatusChangedHandler(port, CxJackPluginStatus.Plugged);
                Assert.Same(headphoneJack, Assert.Single(shown));

                // With the setting off, a fresh unplug and plug produces a new Plugged report, yet
                // nothing more is shown.
                clientManager.Settings.ShowJackPopup = false;
                jackEnumerator.OnPortStatusChangedHandler(port, CxJackPluginStatus.Unplugged);
                jackEnumerator.OnPortStatusChangedHandler(port, CxJackPluginStatus.Plugged);
                Assert.Single(shown);
            }
        }

        [Fact]
        public void APluggedHeadphoneReachesTheSpeakerSetup()
        {
            ClientManager clientManager = new ClientManager(_factory);
            AudioEndPointClientEnumerator endPoints = new AudioEndPointClientEnumerator(_factory);
            AudioJackEnumerator jackEnumerator = new AudioJackEnumerator(endPoints, _factory, clientManager);
            // The setup client is built after the jack enumerator is assigned to the manager, so
            // it is created with that enumerator already in place.
            clientManager.AudioJackEnumerator = jackEnumerator;
            SmartAudio.ZALMETOR.Client.JackHandling.HPSpeakerSetupClient speakerSetup = new SmartAudio.ZALMETOR.Client.JackHandling.HPSpeakerSetupClient(endPoints, clientManager);
            List<string> changed = new List<string>();
            speakerSetup.SpeakerSetupSelector.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            AudioJackInformationClient headphoneJack = jackEnumerator.AvailableAudioJacks.Cast<AudioJackInformationClient>().First(jack => jack.IsJackRetaskable);

            // What the UI thread runs when the headphone jack reports its change.
            jackEnumerator.OnJackStatusChangedHandler(headphoneJack, CxJackPluginStatus.Unplugged);

            // An unplug of the headphone jack makes the speaker setup's selector announce
            // IsEndPointEnabled again.
            Assert.Contains("IsEndPointEnabled", changed);
        }

        [Fact]
        public void TheRetaskingButtonShowsTheJackPopupOnlyWhileNoneIsBeingEdited()
        {
            ClientManager clientManager = new ClientManager(_factory);
            clientManager.QueryAssembly(typeof(ClientManager).Assembly);
            AudioJackPopupClient popupClient = new AudioJackPopupClient(_factory, new AudioJackEnumerator(new AudioEndPointClientEnumerator(_factory), _factory, clientManager));
            List<IAudioJackInformation> shown = new List<IAudioJackInformation>();
            // The lambda captures the local, so each call to ShowPopupFromButton reads the current
            // value of editing.
            bool editing = true;
            popupClient.OnShowJackPopupHandler += (jack, status) => shown.Add(jack);
            popupClient.OnIsJackPopupEditing += () => editing;

            // While a popup is being edited the button does nothing; once editing is false it
            // shows a retaskable jack's popup.
            popupClient.ShowPopupFromButton();
            Assert.Empty(shown);

            editing = false;
            popupClient.ShowPopupFromButton();
            Assert.True(Assert.Single(shown).IsJackRetaskable);
        }
    }
}
