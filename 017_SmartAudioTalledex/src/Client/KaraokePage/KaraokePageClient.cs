/*
 * Groups the karaoke page's settings objects under one root client module and gives the page one
 * place to reach them. The constructor builds each settings object once, passing either the audio
 * feature factory or this client itself, and the read-only properties hand out those same
 * instances. Reset asks the karaoke settings to restore their values, then raises change
 * notifications on the dependent settings so anything bound to them reads the new values; failures
 * are logged rather than thrown.
 */
using System;
using SmartAudio.Core;
using SmartAudio.Core.Audio;
using SmartAudio.HP;
using SmartAudio.Core.Audio.Endpoints;
using SmartAudio.Core.Audio.Karaoke;

namespace SmartAudio.Talledex.Client.KaraokePage
{
    public class KaraokePageClient : AudioFeatureClientModule
    {
        KaraokeFlagClient _karaokeFlagClient;
        private KaraokeSettings _karaokeSettings;
        private MagicVoiceSettings _magicVoiceSettings;
        private MicrophoneEchoSettings _microphoneEchoSettings;
        private KeyShiftingSettings _keyShiftingSettings;
        private VocalCancellationSettings _vocalCancellationSettings;

        public KaraokePageClient(CxAudioFeatureFactory audioFactory)
            : base("Karaoke Page Client", audioFactory)
        {
            IsRootItem = true;
            _karaokeFlagClient = new KaraokeFlagClient(this);
            // KaraokeSettings is the only settings object built from the factory; the others
            // receive this client instead.
            _karaokeSettings = new KaraokeSettings(audioFactory);
            _magicVoiceSettings = new MagicVoiceSettings(this);
            _microphoneEchoSettings = new MicrophoneEchoSettings(this);
            _keyShiftingSettings = new KeyShiftingSettings(this);
            _vocalCancellationSettings = new VocalCancellationSettings(this);
        }

        public override string Handler
        {
            get { return "Karaoke Page"; }
        }

        public KaraokeFlagClient KaraokeFlagClient
        {
            get
            {
                return _karaokeFlagClient;
            }
        }

        /// <summary>
        /// Unlike the other members, this is not set in the constructor; it stays null until a
        /// caller assigns it.
        /// </summary>
        public AudioEndpointEnumerator AudioEndpointEnumerator { get; set; }

        public KaraokeSettings KaraokeSettings
        {
            get { return _karaokeSettings; }
        }

        public MagicVoiceSettings MagicVoiceSettings
        {
            get { return _magicVoiceSettings; }
        }

        public MicrophoneEchoSettings MicrophoneEchoSettings
        {
            get { return _microphoneEchoSettings; }
        }

        public KeyShiftingSettings KeyShiftingSettings
        {
            get { return _keyShiftingSettings; }
        }

        public VocalCancellationSettings VocalCancellationSettings
        {
            get { return _vocalCancellationSettings; }
        }

        public void Reset()
        {
            // Only ResetKaraokeSettings changes values; the later calls re-announce current values
            // so bindings refresh. If the reset throws, none of the notifications are raised.
            try
            {
                _karaokeSettings.ResetKaraokeSettings();
                MagicVoiceSettings.MagicVoiceType.FirePropertyChanged("SelectedValue");
                MicrophoneEchoSettings.MicrophoneEchoLevel.FirePropertyChanged("CurrentValue");
                KeyShiftingSettings.KeyShiftingEffect.FirePropertyChanged("CurrentValue");
                VocalCancellationSettings.VocalCancellationEffect.FirePropertyChanged("CurrentValue");
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("KaraokePageClient::Reset()", Severity.Error, ex);
            }
        }

    }
}
