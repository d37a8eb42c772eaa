/*
 * Binds the microphone echo controls to the page client's KaraokeSettings. These are a flag stored
 * as 1 or 0 and a level shown from -12 to 12 that the driver stores as 0 to 24.
 * MicrophoneEchoSettings builds both against one page client, and every get reads the driver
 * again. The converter appends " dB" for display, and ConvertBack returns its input unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using SmartAudio.Core;
using SmartAudio.Core.Client;

namespace SmartAudio.Talledex.Client.KaraokePage
{
    public class MicEchoValueConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A null value throws here, is caught, and the null is returned as it is; 5
                // becomes "5 dB".
                return value.ToString() + " dB";
            }
            catch (Exception)
            {
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    public class MicrophoneEchoLevel : RangeObject
    {
        private KaraokePageClient _karaokePageSettings;
        public MicrophoneEchoLevel(KaraokePageClient karaokePageSettings) : base("MicrophoneEchoLevel", null)
        {
            Minimum = -12;
            Maximum = 12;
            _karaokePageSettings = karaokePageSettings;
        }

        public override double CurrentValue
        {
            get
            {
                // Converts the driver's 0 to 24 reading to the -12 to 12 display range and caches
                // it in the base before returning the base's value.
                double currentValue = Utilities.ConvertRange(0, 24, Minimum, Maximum, _karaokePageSettings.KaraokeSettings.GetMicEchoEffect());
                base.CurrentValue = currentValue;
                return base.CurrentValue;
            }
            set
            {
                base.CurrentValue = value;
                // The value is truncated toward zero first, so -3.6 is sent as the step for -3,
                // and the converted result is truncated again for the driver call.
                double driverValue = Utilities.ConvertRange(Minimum, Maximum, 0, 24, (int)value);
                _karaokePageSettings.KaraokeSettings.SetMicEchoEffect((int)driverValue);
                FirePropertyChanged("CurrentValue");
            }
        }
    }

    public class MicrophoneEchoFlag : ToggleObject
    {
        private KaraokePageClient _karaokePageClient;
        public MicrophoneEchoFlag(KaraokePageClient karaokePageClient) : base("Magic Voice Flag Client ", karaokePageClient.AudioFeatureFactory.AudioFactory)
        {
            _karaokePageClient = karaokePageClient;
        }
        public override bool IsFeatureON
        {
            get
            {
                // 1 means on, and the setter writes 1 or 0.
                base.IsFeatureON = _karaokePageClient.KaraokeSettings.GetMicEchoFlag() == 1;
                return base.IsFeatureON;
            }
            set
            {
                base.IsFeatureON = value;
                _karaokePageClient.KaraokeSettings.SetMicEchoFlag(value ? 1 : 0);
            }
        }
    }

    public class MicrophoneEchoSettings : AudioClient
    {
        private KaraokePageClient _karaokePageClient;
        public MicrophoneEchoSettings(KaraokePageClient karaokePageClient)
            : base("MicrophoneEchoSettings", karaokePageClient.AudioFeatureFactory.AudioFactory)
        {
            _karaokePageClient = karaokePageClient;
            MicrophoneEchoFlag = new MicrophoneEchoFlag(_karaokePageClient);
            MicrophoneEchoLevel = new MicrophoneEchoLevel(_karaokePageClient);
        }

        public MicrophoneEchoFlag MicrophoneEchoFlag { get; set; }
        public MicrophoneEchoLevel MicrophoneEchoLevel { get; set; }
    }
}
