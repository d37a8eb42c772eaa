/*
 * Extends RadioButton with four image slots, for checked and unchecked in both enabled and
 * disabled states. Each is a WPF dependency property for styles and templates to use. The class
 * only stores the images and has no selection logic.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace SmartAudio.Talledex.Controls
{
    public class ImageRadioButton : RadioButton
    {
        public ImageSource CheckedItem
        {
            get { return (ImageSource)GetValue(CheckedItemProperty); }
            set { SetValue(CheckedItemProperty, value); }
        }

        public ImageSource UnCheckedItem
        {
            get { return (ImageSource)GetValue(UnCheckedItemProperty); }
            set { SetValue(UnCheckedItemProperty, value); }
        }

        public ImageSource CheckedItemDisabled
        {
            get { return (ImageSource)GetValue(CheckedItemDisabledProperty); }
            set { SetValue(CheckedItemDisabledProperty, value); }
        }

        public ImageSource UnCheckedItemDisabled
        {
            get { return (ImageSource)GetValue(UnCheckedItemDisabledProperty); }
            set { SetValue(UnCheckedItemDisabledProperty, value); }
        }


        /// <summary>
        /// These are registered without metadata, so every image starts as null. The names match
        /// the CLR properties as XAML requires. XAML writes through SetValue, so the wrapper
        /// setters are not called there.
        /// </summary>
        public static readonly DependencyProperty CheckedItemProperty =
            DependencyProperty.Register("CheckedItem", typeof(ImageSource),
            typeof(ImageRadioButton));

        public static readonly DependencyProperty UnCheckedItemProperty =
            DependencyProperty.Register("UnCheckedItem", typeof(ImageSource),
            typeof(ImageRadioButton));

        public static readonly DependencyProperty CheckedItemDisabledProperty =
            DependencyProperty.Register("CheckedItemDisabled", typeof(ImageSource),
            typeof(ImageRadioButton));

        public static readonly DependencyProperty UnCheckedItemDisabledProperty =
            DependencyProperty.Register("UnCheckedItemDisabled", typeof(ImageSource),
            typeof(ImageRadioButton));
    }
}
