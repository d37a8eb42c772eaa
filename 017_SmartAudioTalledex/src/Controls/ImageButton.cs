/*
 * Extends Button with four image slots, for the pressed, normal and two disabled states. Each slot
 * is a WPF dependency property, so styles and templates can set or bind it. The class itself holds
 * no logic and never chooses which image to show.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace SmartAudio.Talledex.Controls
{
    public class ImageButton : Button
    {
        public ImageSource PressedItem
        {
            get { return (ImageSource)GetValue(PressedItemProperty); }
            set { SetValue(PressedItemProperty, value); }
        }

        public ImageSource NormalItem
        {
            get { return (ImageSource)GetValue(NormalItemProperty); }
            set { SetValue(NormalItemProperty, value); }
        }

        public ImageSource SelectedItemDisabled
        {
            get { return (ImageSource)GetValue(SelectedItemDisabledProperty); }
            set { SetValue(SelectedItemDisabledProperty, value); }
        }

        public ImageSource UnselectedItemDisabled
        {
            get { return (ImageSource)GetValue(UnselectedItemDisabledProperty); }
            set { SetValue(UnselectedItemDisabledProperty, value); }
        }

        /// <summary>
        /// These are registered without metadata, so each image is null until set. The names must
        /// match the CLR properties for XAML. XAML writes through SetValue directly, so logic added
        /// to the setters would be skipped there.
        /// </summary>
        public static readonly DependencyProperty PressedItemProperty =
            DependencyProperty.Register("PressedItem", typeof(ImageSource),
            typeof(ImageButton));

        public static readonly DependencyProperty NormalItemProperty =
            DependencyProperty.Register("NormalItem", typeof(ImageSource),
            typeof(ImageButton));

        public static readonly DependencyProperty SelectedItemDisabledProperty =
            DependencyProperty.Register("SelectedItemDisabled", typeof(ImageSource),
            typeof(ImageButton));

        public static readonly DependencyProperty UnselectedItemDisabledProperty =
            DependencyProperty.Register("UnselectedItemDisabled", typeof(ImageSource),
            typeof(ImageButton));
    }
}
