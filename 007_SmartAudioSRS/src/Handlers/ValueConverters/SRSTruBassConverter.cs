/*
 * Formats a double as a whole-number percentage for display, for example 42.6 becomes "43%", and
 * passes values back unchanged as double.
 */
using System;
using System.Windows.Data;

namespace SmartAudio.SRS.Handlers.ValueConverters
{
    public class SRSTruBassConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Uses the current thread culture; the culture argument is not used. A value that is not a
        /// boxed double throws InvalidCastException.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ((double)value).ToString("0.") + "%";
        }

        /// <summary>
        /// Nothing is parsed: a string such as "43%" would throw here.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Double result = (double) value;
            return result;
        }

        #endregion
    }
}
