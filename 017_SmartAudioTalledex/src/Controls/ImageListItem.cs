/*
 * Extends ListBoxItem with selected and unselected image slots as WPF dependency properties; which
 * slot is shown is left to styles or templates.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace SmartAudio.Talledex.Controls
{
    public class ImageListItem : ListBoxItem
    {
        public ImageSource SelectedItem
        {
            get { return (ImageSource)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public ImageSource UnSelectedItem
        {
            get { return (ImageSource)GetValue(UnSelectedItemProperty); }
            set { SetValue(UnSelectedItemProperty, value); }
        }

        /// <summary>
        /// Has no metadata, so both images default to null until assigned.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(ImageSource),
            typeof(ImageListItem));

        public static readonly DependencyProperty UnSelectedItemProperty =
            DependencyProperty.Register("UnSelectedItem", typeof(ImageSource),
            typeof(ImageListItem));
    }
}
