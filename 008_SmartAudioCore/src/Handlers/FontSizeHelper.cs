using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace SmartAudio.Core.Handlers
{
  /// <summary>
  /// The font size at which a text fits a box, worked out once by FontSizeConverter when the helper
  /// is created and held in _return.
  /// </summary>
  public class FontSizeHelper : FontSizeConverter
  {
    public int _return;

    public FontSizeHelper(string text, int defaultFontSize, int height, int width, FontFamily family, FontStyle style, FontWeight weight, FontStretch stretch)
    {
      this.DefaultFontSize = defaultFontSize;
      this.TextBlockHeight = height;
      this.TextBlockWidth = width;
      this.fontFamily = family;
      this.fontStyle = style;
      this.fontWeight = weight;
      this.fontStretch = stretch;
      this._return = (int) this.Convert(text, typeof(int), null, CultureInfo.CurrentUICulture);
    }
  }
}
