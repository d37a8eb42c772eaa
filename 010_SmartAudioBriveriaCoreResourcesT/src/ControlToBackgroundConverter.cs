using System;
using System.Windows.Data;
using System.Globalization;

namespace SmartAudio.Briveria.Core.Resources.Themes.Templates.Controls
{
    /// <summary>
    /// Implements IValueConverter interface to provide conversion between integers and slider control background
    /// </summary>
    public class ControlToBackgroundConverter : IValueConverter
    {
        /// <summary>
        /// Converts value to target type
        /// </summary>
        /// <param name="value">Represents control value</param>
        /// <param name="targetType">Control background type</param>
        /// <param name="parameter">An integer that specifies range color index</param>
        /// <param name="culture">A culture info to be used</param>
        /// 
        /// <returns>Slider control background</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value is ignored, so the result is always the resting-state brush. Only
            // the mode from ConverterParameter matters.
            SliderHP.BrushType type = SliderHP.BrushType.Normal;
            // A null parameter gives 0, and the string "1" gives 1. A non-numeric string throws
            // here.
            int mode = System.Convert.ToInt32(parameter);

            return SliderHP.GetBrush(type, mode);
        }

        /// <summary>
        /// Converts value back to control type
        /// </summary>
        /// <param name="value">Represents control value</param>
        /// <param name="targetType">Control background type</param>
        /// <param name="parameter">An object that specifies parameters</param>
        /// <param name="culture">A culture info to be used</param>
        /// 
        /// <returns>Slider control Type</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns null for every input, so only the source-to-target direction carries
            // meaning.
            return null;
        }
    }
}
