/*
 * Binds the karaoke key-shift controls to the page client's KaraokeSettings. These are an on/off
 * flag stored as 1 or 0 and a shift amount shown from -4 to 4 that the driver stores as 0 to 8.
 * KeyShiftingSettings creates both so they share one page client, and every get reads the driver
 * again. The converter formats a shift for display, adding a "b" suffix below zero and a "#"
 * suffix above it.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using SmartAudio.Core;
using SmartAudio.Core.Client;

namespace SmartAudio.Talledex.Client.KaraokePage
{
    public class KeyShifingValueConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Parses with the current culture rather than the culture argument; null or
                // non-numeric input throws, is caught, and the value is returned unchanged.
                // Math.Round rounds halves to even: -2.4 gives "-2b", 2.5 gives "2#", and 0 gives
                // "0".
                double keyShift = double.Parse(value.ToString());
                if (keyShift < 0)
                {
                    return Math.Round(keyShift, 0).ToString() + "b";
                }
                if (keyShift > 0)
                {
                    return Math.Round(keyShift, 0).ToString() + "#";
                }
                return Math.Round(keyShift, 0).ToString();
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

    public class KeyShiftingSettings : AudioClient
    {
        private KaraokePageClient _karaokePageClient;
        public KeyShiftingSettings(KaraokePageClient karaokePageClient)
            : base("KeyShiftingSettings", karaokePageClient.AudioFeatureFactory.AudioFactory)
        {
            _karaokePageClient = karaokePageClient;
            KeyShiftingFlag = new KeyShiftingFlag(_karaokePageClient);
            KeyShiftingEffect = new KeyShiftingEffect(_karaokePageClient);
        }

        public KeyShiftingFlag KeyShiftingFlag { get; set; }
        public KeyShiftingEffect KeyShiftingEffect { get; set; }
    }

    public class KeyShiftingEffect : RangeObject
    {
        private KaraokePageClient _karaokePageSettings;
        public KeyShiftingEffect(KaraokePageClient karaokePageSettings) : base("KeyShiftingEffect", null)
        {
            Minimum = -4;
            Maximum = 4;
            _karaokePageSettings = karaokePageSettings;
        }

        public override double CurrentValue
        {
            get
            {
                // Converts the driver's 0 to 8 reading to the -4 to 4 display range and caches it
                // in the base before returning it.
                double currentValue = Utilities.ConvertRange(0, 8, Minimum, Maximum, _karaokePageSettings.KaraokeSettings.GetKeyShiftingEffect());
                base.CurrentValue = currentValue;
                return currentValue;
            }
            set
            {
                base.CurrentValue = value;
                // The value is truncated toward zero before conversion, so 2.7 is sent as the step
                // for 2, and the converted result is truncated again for the driver call.
                double driverValue = Utilities.ConvertRange(Minimum, Maximum, 0, 8, (int)value);
                _karaokePageSettings.KaraokeSettings.SetKeyShiftingEffect((int)driverValue);
                FirePropertyChanged("CurrentValue");
            }
        }
    }

    public class KeyShiftingFlag : ToggleObject
    {
        private KaraokePageClient _karaokePageClient;
        public KeyShiftingFlag(KaraokePageClient karaokePageClient) : base("Magic Voice Flag Client ", karaokePageClient.AudioFeatureFactory.AudioFactory)
        {
            _karaokePageClient = karaokePageClient;
        }
        public override bool IsFeatureON
        {
            get
            {
                // Only a driver value of exactly 1 counts as on; the setter writes back 1 or 0.
                base.IsFeatureON = _karaokePageClient.KaraokeSettings.GetKeyShiftingFlag() == 1;
                return base.IsFeatureON;
            }
            set
            {
                base.IsFeatureON = value;
                _karaokePageClient.KaraokeSettings.SetKeyShiftingFlag(value ? 1 : 0);
            }
        }
    }
}
