/*
 * Shows a double as a whole-number percentage for binding, and on the way back it passes the value
 * through as a double.
 */
using System;
using System.Windows.Data;

namespace SmartAudio.SRS.Handlers.ValueConverters
{
    public class SRSDefinitionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double intvalue = (double)value;
            // The "0." format rounds to a whole number, e.g. 42.6 becomes "43%".
            return intvalue.ToString("0.")+"%";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (double)value;
        }
    }
}
