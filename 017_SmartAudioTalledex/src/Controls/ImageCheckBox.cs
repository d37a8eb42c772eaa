/*
 * Extends CheckBox with four image slots, for checked and unchecked in both enabled and disabled
 * states. Each is a WPF dependency property that templates or styles can set or bind. Nothing here
 * chooses an image from IsChecked or IsEnabled.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace SmartAudio.Talledex.Controls
{
    public class ImageCheckBox : CheckBox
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
        /// These are registered without metadata, so each image defaults to null. The registered
        /// names must match the CLR property names for XAML. XAML sets values via SetValue,
        /// bypassing the wrapper setters above.
        /// </summary>
        public static readonly DependencyProperty CheckedItemProperty =
            DependencyProperty.Register("CheckedItem", typeof(ImageSource),
            typeof(ImageCheckBox));

        public static readonly DependencyProperty UnCheckedItemProperty =
            DependencyProperty.Register("UnCheckedItem", typeof(ImageSource),
            typeof(ImageCheckBox));

        public static readonly DependencyProperty CheckedItemDisabledProperty =
            DependencyProperty.Register("CheckedItemDisabled", typeof(ImageSource),
            typeof(ImageCheckBox));

        public static readonly DependencyProperty UnCheckedItemDisabledProperty =
            DependencyProperty.Register("UnCheckedItemDisabled", typeof(ImageSource),
            typeof(ImageCheckBox));
    }
}
