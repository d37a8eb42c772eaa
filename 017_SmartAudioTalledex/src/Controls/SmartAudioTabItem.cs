/*
 * Adds selected and unselected header images to the core tab item, plus header height and width,
 * all as WPF dependency properties for templates and styles to use. Apart from storing these
 * values, the class adds no behaviour to its base.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;


namespace SmartAudio.Talledex.Controls
{
    /// <summary>
    /// Inside this class, the simple name SmartAudioTabItem means this class, so the typeof owners
    /// below register against it and not against the core base of the same name.
    /// </summary>
    public class SmartAudioTabItem : SmartAudio.Core.Handlers.Containers.SmartAudioTabItem
    {
        public SmartAudioTabItem()
        {

        }


        public ImageSource SelectedTabItem
        {
            get { return (ImageSource)GetValue(SelectedTabItemProperty); }
            set { SetValue(SelectedTabItemProperty, value); }
        }


        public ImageSource UnselectedTabItem
        {
            get { return (ImageSource)GetValue(UnselectedTabItemProperty); }
            set { SetValue(UnselectedTabItemProperty, value); }
        }

        public double HeaderHeight
        {
            get { return (double)GetValue(HeaderHeightProperty); }
            set { SetValue(HeaderHeightProperty, value); }
        }

        public double HeaderWidth
        {
            get { return (double)GetValue(HeaderWidthProperty); }
            set { SetValue(HeaderWidthProperty, value); }
        }


        public static readonly DependencyProperty SelectedTabItemProperty = DependencyProperty.Register("SelectedTabItem", typeof(ImageSource), typeof(SmartAudioTabItem));
        public static readonly DependencyProperty UnselectedTabItemProperty = DependencyProperty.Register("UnselectedTabItem", typeof(ImageSource), typeof(SmartAudioTabItem));

        /// <summary>
        /// These are registered as double without metadata, so an unset height or width reads 0.0.
        /// A value set through SetValue must be a double.
        /// </summary>
        public static readonly DependencyProperty HeaderHeightProperty = DependencyProperty.Register("HeaderHeight", typeof(double), typeof(SmartAudioTabItem));
        public static readonly DependencyProperty HeaderWidthProperty = DependencyProperty.Register("HeaderWidth", typeof(double), typeof(SmartAudioTabItem));
    }
}
