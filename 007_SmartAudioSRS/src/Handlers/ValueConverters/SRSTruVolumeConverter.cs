/*
 * Formats a numeric binding value as a whole-number percentage, for example 42.6 becomes "43%",
 * and passes values back as double.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace SmartAudio.SRS.Handlers.ValueConverters
{
    public class SRSTruVolumeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (((double)value).ToString("0.")) + "%";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (double)value;
        }
    }
}
