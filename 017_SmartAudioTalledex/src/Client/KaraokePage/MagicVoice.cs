/*
 * Binds the magic voice and karaoke controls to the page client's KaraokeSettings. The two toggles
 * read their driver flag on every get, where 1 means on, and write 1 or 0 on set. The voice type
 * selector reads its number from the driver on every get and writes it on set. MagicVoiceSettings
 * creates the flag and type objects so they share one page client.
 */
using System;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;

namespace SmartAudio.Talledex.Client.KaraokePage
{
    public class MagicVoiceType : ItemSelector<string, int>
    {
        private KaraokePageClient _karaokePageClient;
        private int _selectedValue;
        public MagicVoiceType(KaraokePageClient karaokePageClient): base("MagicVoiceType")
        {
            try
            {
                _karaokePageClient = karaokePageClient;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.KaraokePage.MagicVoiceType()", Severity.Error, ex);
            }
        }

        /// <summary>
        /// Changes only the cache, and the SelectedValue getter overwrites it from the driver on
        /// its next read.
        /// </summary>
        public void SetCurrentValue(int value)
        {
            _selectedValue = value;
        }

        public override int SelectedValue
        {
            get
            {
                _selectedValue = _karaokePageClient.KaraokeSettings.GetMagicVoiceType();
                return _selectedValue;
            }
            set
            {
                // A value of -1 leaves both the cache and the driver unchanged, but the change
                // notification below is raised either way.
                if (value != -1)
                {
                    _selectedValue = value;
                    _karaokePageClient.KaraokeSettings.SetMagicVoiceType(value);
                }
                FirePropertyChanged();
            }
        }
    }

    public class MagicVoiceFlag : ToggleObject
    {
        private KaraokePageClient _karaokePageClient;
        public MagicVoiceFlag(KaraokePageClient karaokePageClient) : base("Magic Voice Flag Client ", karaokePageClient.AudioFeatureFactory.AudioFactory)
        {
            _karaokePageClient = karaokePageClient;
        }
        public override bool IsFeatureON
        {
            get
            {
                // Any driver value other than 1, including 0, reads as off.
                base.IsFeatureON = _karaokePageClient.KaraokeSettings.GetMagicVoiceFlag() == 1;
                return base.IsFeatureON;
            }
            set
            {
                base.IsFeatureON = value;
                _karaokePageClient.KaraokeSettings.SetMagicVoiceFlag(value ? 1 : 0);
            }
        }
    }

    public class KaraokeFlagClient : ToggleObject
    {
        private KaraokePageClient _karaokePageClient;
        public KaraokeFlagClient(KaraokePageClient karaokePageClient) : base("Karaoke Flag Client ", karaokePageClient.AudioFeatureFactory.AudioFactory)
        {
            _karaokePageClient = karaokePageClient;
        }
        public override bool IsFeatureON
        {
            get
            {
                // Uses the same rule as the other toggles, here for the karaoke flag: 1 reads as
                // on and the setter writes 1 or 0.
                base.IsFeatureON = _karaokePageClient.KaraokeSettings.GetKaraokeFlag() == 1;
                return base.IsFeatureON;
            }
            set
            {
                base.IsFeatureON = value;
                _karaokePageClient.KaraokeSettings.SetKaraokeFlag(value ? 1 : 0);
            }
        }
    }

    public class MagicVoiceSettings : AudioClient
    {
        private KaraokePageClient _karaokePageClient;
        public MagicVoiceSettings(KaraokePageClient karaokePageClient)
            : base("MagicVoiceSettings", karaokePageClient.AudioFeatureFactory.AudioFactory)
        {
            _karaokePageClient = karaokePageClient;
            MagicVoiceFlag = new MagicVoiceFlag(_karaokePageClient);
            MagicVoiceType = new MagicVoiceType(_karaokePageClient);
        }

        public MagicVoiceFlag MagicVoiceFlag { get; set; }
        public MagicVoiceType MagicVoiceType { get; set; }
    }
}
