/*
 * A value converter that finds a font size at which a text, or a TextBlock's text, fits a
 * TextBlockWidth by TextBlockHeight box. It measures the text with FormattedText using the
 * configured typeface, stepping down one point at a time from DefaultFontSize. It derives from
 * MarkupExtension and returns itself from ProvideValue, so it can be declared inline as a
 * binding's converter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;

namespace SmartAudio.Core.Handlers
{
  [ValueConversion(typeof(string), typeof(int))]
  public class FontSizeConverter : MarkupExtension, IValueConverter
  {
    public int DefaultFontSize
    {
      get;
      set;
    }

    public int TextBlockWidth
    {
      get;
      set;
    }

    public int TextBlockHeight
    {
      get;
      set;
    }

    public FontFamily fontFamily
    {
      get;
      set;
    }

    public FontStyle fontStyle
    {
      get;
      set;
    }

    public FontWeight fontWeight
    {
      get;
      set;
    }

    public FontStretch fontStretch
    {
      get;
      set;
    }

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      int defaultFontsize = this.DefaultFontSize;
      // Values that are neither a TextBlock nor a string make this cast throw. An empty or null
      // text skips measuring and returns DefaultFontSize.
      string text = value is TextBlock ? ((TextBlock) value).Text : (string) value;
      if (string.IsNullOrEmpty(text))
        return (object) this.DefaultFontSize;
      // The word count is based on splitting on spaces. "Line In" counts as 2, while a single word
      // counts as 1 and gets the extra wrap check below.
      int length = ((IEnumerable<string>) text.Split(' ')).Count<string>();
      // The size never drops below 1. A DefaultFontSize of 1 or less is returned unchanged.
      while (defaultFontsize > 1)
      {
        FormattedText formattedText = new FormattedText(text, culture, FlowDirection.LeftToRight, new Typeface(this.fontFamily, this.fontStyle, this.fontWeight, this.fontStretch), (double) defaultFontsize, (Brush) Brushes.Black);
        formattedText.Trimming = TextTrimming.None;
        // The first measurement is on one unwrapped line. Sizes where it exceeds both the box
        // height and the box width are reduced right away.
        if ((double) this.TextBlockHeight >= formattedText.Height || (double) this.TextBlockWidth >= formattedText.Width)
        {
          double height = formattedText.Height;
          formattedText.MaxTextWidth = (double) this.TextBlockWidth;
          // Limiting the width to the box lets the text wrap. A single word whose height changes
          // under that limit is being broken, so the size is reduced. Otherwise the loop stops
          // only when the wrapped text is smaller than the box in both dimensions.
          if (length == 1 && height != formattedText.Height)
            --defaultFontsize;
          else if ((double) this.TextBlockHeight <= formattedText.Height || (double) this.TextBlockWidth <= formattedText.Width)
            --defaultFontsize;
          else
            break;
        }
        else
          --defaultFontsize;
      }
      return (object) defaultFontsize;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Converting back only unboxes a double. Any other boxed type makes this cast throw.
      return (object) (double) value;
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      return (object) this;
    }
  }
}
