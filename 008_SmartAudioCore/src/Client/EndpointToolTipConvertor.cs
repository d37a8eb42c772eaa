/*
 * WPF value converter that shows a double as a whole number in an endpoint tooltip.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

namespace SmartAudio.Core.Client
{
    public class EndPointToolTipConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The "0." format rounds to no decimals, e.g. 42.6 gives "43".
            return ((double)value).ToString("0.");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ((double)value);
        }

    }
}
