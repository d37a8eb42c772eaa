using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;


namespace SmartAudio.Core.Handlers
{
   /// <summary>
   /// Used when adding delta value to progressbar value.
   /// </summary>
   public class AddDeltaConverter : System.Windows.Markup.MarkupExtension,  IValueConverter
   {

      /// <summary>
      /// Add specific value to progress value
      /// </summary>
      public double Delta { get; set; }

      /// <summary>
      /// Add calculated value (boundvalue - progressendvalue)
      /// </summary>
      public double Relative { get; set; }

      public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
      {
         // Relative counts only when positive. Example: value 40, Delta 5, Relative -3 gives 45.
         // Value 2, Delta -5 gives -3, so the original 2 is returned. A value that is not a boxed
         // double throws.
         double val = (double)value + Delta + ((Relative > 0) ? Relative : 0);
         if (val >= 0)
         {
            return val;
         }
         else
         {
            return value;
         }
      }
      
      public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
      {
         // One-way only; edits never flow back to the source.
         return Binding.DoNothing;
      }

       /// <summary>
       /// Returns itself so the converter can be declared inline in XAML.
       /// </summary>
       public override object ProvideValue(IServiceProvider serviceProvider)
       {
           return this;
       }
   }
}
