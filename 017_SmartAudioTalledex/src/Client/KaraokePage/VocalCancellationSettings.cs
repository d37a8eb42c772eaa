/*
 * Binds the vocal cancellation controls to the page client's KaraokeSettings. These are a flag
 * stored as 1 or 0 and a strength from 0 to 100 that goes to the driver without range conversion.
 * VocalCancellationSettings creates both against one page client, and every get reads the driver
 * rather than the cached base value.
 */
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;

namespace SmartAudio.Talledex.Client.KaraokePage
{


    public class VocalCancellationSettings : AudioClient
    {
        private KaraokePageClient _karaokePageClient;
        public VocalCancellationSettings(KaraokePageClient karaokePageClient)
            : base("VocalCancellationSettings", karaokePageClient.AudioFeatureFactory.AudioFactory)
        {
            _karaokePageClient = karaokePageClient;
            VocalCancellationFlag = new VocalCancellationFlag(_karaokePageClient);
            VocalCancellationEffect = new VocalCancellationEffect(_karaokePageClient);
        }

        public VocalCancellationFlag VocalCancellationFlag { get; set; }
        public VocalCancellationEffect VocalCancellationEffect { get; set; }
    }


    public class VocalCancellationEffect : RangeObject
    {
        private KaraokePageClient _karaokePageSettings;
        public VocalCancellationEffect(KaraokePageClient karaokePageSettings) : base("VocalCancellationEffect", null)
        {
            Minimum = 0;
            Maximum = 100;
            _karaokePageSettings = karaokePageSettings;
        }

        public override double CurrentValue
        {
            get
            {
                // The driver reading is used as it is, with no mapping, and cached in the base.
                base.CurrentValue = _karaokePageSettings.KaraokeSettings.GetVocalCancellationEffect();
                return base.CurrentValue;
            }
            set
            {
                base.CurrentValue = value;
                // The fractional part is dropped, so 37.9 is stored as 37.
                _karaokePageSettings.KaraokeSettings.SetVocalCancellationEffect((int)value);
                FirePropertyChanged();
            }
        }
    }

    public class VocalCancellationFlag : ToggleObject
    {
        private KaraokePageClient _karaokePageClient;
        public VocalCancellationFlag(KaraokePageClient karaokePageClient) : base("Vocal Cancellation Client ", karaokePageClient.AudioFeatureFactory.AudioFactory)
        {
            _karaokePageClient = karaokePageClient;
        }
        public override bool IsFeatureON
        {
            get
            {
                // Only 1 counts as on, and the setter writes 1 or 0.
                base.IsFeatureON = _karaokePageClient.KaraokeSettings.GetVocalCancellationFlag() == 1;
                return base.IsFeatureON;
            }
            set
            {
                base.IsFeatureON = value;
                _karaokePageClient.KaraokeSettings.SetVocalCancellationFlag(value ? 1 : 0);
            }

        }
    }
}
