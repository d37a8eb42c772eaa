using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace SmartAudio.WELDETOR.Core.Converters
{
    /// <summary>
    /// Gives the skin's text brush named by the converter parameter: "SecondaryTextColor" for the
    /// first-level headings, "PrimaryTextColor" for other text (TextStylesRes). The colours are those
    /// of the skin's normal-mode text in ContrastStylesRes.
    /// </summary>
    public class TextColorConverter : IValueConverter
    {
        /// <summary>
        /// The bound value is not read; only the parameter picks the brush.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((parameter as string) == "SecondaryTextColor")
            {
                return Brushes.LightGray;
            }
            return Brushes.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
