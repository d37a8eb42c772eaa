/*
 * A FormattedSlider that keeps its selection range running from Minimum to the current Value, so
 * the template's PART_SelectionRange highlights the filled part of the track. The range is
 * recomputed on value, minimum and maximum changes and after the template is applied. It is only
 * recomputed once that template part has been found.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using SmartAudio.Core.Images;

namespace SmartAudio.Core.Controls
{
    public class RangeSlider : FormattedSlider
    {
        private RepeatButton _rangeSelection;

        public int AlternateColor
        {
            get { return (int)GetValue(AlternateColorProperty); }
            set { SetValue(AlternateColorProperty, value); }
        }
        /// <summary>
        /// The default is 0. Being a dependency property, it can be set from styles and bindings.
        /// </summary>
        public static readonly DependencyProperty AlternateColorProperty =
             DependencyProperty.Register("AlternateColor",   //name of my DP
                                         typeof(int),
                                         typeof(RangeSlider),
                                         new PropertyMetadata(0));      //default invalidation behavior

        public bool SmallImage
        {
            get { return (bool)GetValue(SmallImageProperty); }
            set { SetValue(SmallImageProperty, value); }
        }
        /// <summary>
        /// The default is false. Being a dependency property, it can be set from styles and
        /// bindings.
        /// </summary>
        public static readonly DependencyProperty SmallImageProperty =
             DependencyProperty.Register("SmallImage",   //name of my DP
                                         typeof(bool),
                                         typeof(RangeSlider),
                                         new PropertyMetadata(false));      //default invalidation behavior

        public RangeSlider()
        {
            // Enabling the selection range is what makes SelectionStart and SelectionEnd visible.
            // Move-to-point makes a click on the track jump the thumb straight to that spot.
            IsSelectionRangeEnabled = true;
            IsMoveToPointEnabled = true;
            ValueChanged += new RoutedPropertyChangedEventHandler<double>(RangeSlider_ValueChanged);
        }

        void RangeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            RefreshRange();
        }

        void RefreshRange()
        {
            // Until OnApplyTemplate finds PART_SelectionRange, this does nothing. This covers
            // values set before the template exists.
            if (_rangeSelection != null)
            {
                SelectionStart = this.Minimum;
                // For example, with Minimum 0 and Value 40, the highlighted band spans 0 to 40.
                SelectionEnd = this.Value;
            }
        }

        void FormattedSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            RefreshRange();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _rangeSelection = this.Template.FindName(
                                            "PART_SelectionRange", this)
                                                as RepeatButton;
            // Called here so values assigned before the template was applied are reflected
            // immediately.
            RefreshRange();
        }

        protected override void OnMaximumChanged(double oldMaximum, double newMaximum)
        {
            base.OnMaximumChanged(oldMaximum, newMaximum);
            RefreshRange();
        }

        protected override void OnMinimumChanged(double oldMinimum, double newMinimum)
        {
            base.OnMinimumChanged(oldMinimum, newMinimum);
            RefreshRange();
        }
    }
}
