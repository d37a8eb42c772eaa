/*
 * Makes a slider's selection range run from the midpoint between Minimum and Maximum to the
 * current value, so the highlight grows outward from the centre in either direction. The range is
 * recomputed when the template is applied and whenever Value, Minimum or Maximum changes. Each
 * recompute also moves the PART_SelectionRange button into the half of its parent grid on the
 * value's side, aligned toward the centre.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using SmartAudio.Core.Client;
namespace SmartAudio.Core
{
    public class RangeSlider : FormattedSlider
    {
        #region General Implementation
        RepeatButton _rangeSelection;

        public RangeSlider()
            : base()
        {
            IsSelectionRangeEnabled = true;            
            // Clicking the track moves the thumb straight to that point instead of stepping toward
            // it.
            IsMoveToPointEnabled = true;
            ValueChanged += new RoutedPropertyChangedEventHandler<double>(RangeSlider_ValueChanged);
        }



        void RangeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            RefreshRange();
        }

        private void RefreshRange()
        {
            // Nothing is done until the template supplies PART_SelectionRange; OnApplyTemplate
            // calls this again once the part exists.
            if (_rangeSelection == null)
            {
                return;
            }
            // For example, Minimum -10 and Maximum 10 give a midpoint of 0. Value -4 selects -4 to
            // 0, and Value 6 selects 0 to 6. A value exactly at the midpoint takes this branch and
            // gives an empty range.
            if (Value <= Minimum + (Maximum - Minimum) / 2)
            {
                SelectionStart = Value;
                SelectionEnd = Minimum + (Maximum - Minimum) / 2;
                // Below the midpoint, a normal horizontal slider puts the button in column 0
                // aligned right, against the centre. A reversed direction mirrors it to column 1
                // aligned left.
                if (Orientation == Orientation.Horizontal)
                {
                    if (IsDirectionReversed)
                        {
                            Grid.SetColumn(_rangeSelection, 1);
                            _rangeSelection.HorizontalAlignment = HorizontalAlignment.Left;
                        }
                        else
                        {
                            Grid.SetColumn(_rangeSelection, 0);
                            _rangeSelection.HorizontalAlignment = HorizontalAlignment.Right;
                        }
                }
                else
                {
                    // A vertical slider grows upward unless reversed, so its lower half is row 1
                    // and the button is aligned to that row's top, next to the centre.
                    if (IsDirectionReversed)
                    {
                        Grid.SetRow(_rangeSelection, 0);
                        _rangeSelection.VerticalAlignment = VerticalAlignment.Bottom;
                    }
                    else
                    {
                        Grid.SetRow(_rangeSelection, 1);
                        _rangeSelection.VerticalAlignment = VerticalAlignment.Top;
                    }
                }
            }
            else
            {
                // Above the midpoint the columns and rows swap relative to the branch above, with
                // the alignment still pointing at the centre.
                SelectionStart = Minimum + (Maximum - Minimum) / 2;
                SelectionEnd = Value;
                if (Orientation == Orientation.Horizontal)
                {
                    if (IsDirectionReversed)
                        {
                            Grid.SetColumn(_rangeSelection, 0);
                            _rangeSelection.HorizontalAlignment = HorizontalAlignment.Right;
                        }
                        else
                        {
                            Grid.SetColumn(_rangeSelection, 1);
                            _rangeSelection.HorizontalAlignment = HorizontalAlignment.Left;
                        }
                }
                else
                {
                    if (IsDirectionReversed)
                    {
                        Grid.SetRow(_rangeSelection, 1);
                        _rangeSelection.VerticalAlignment = VerticalAlignment.Top;
                    }
                    else
                    {
                        Grid.SetRow(_rangeSelection, 0);
                        _rangeSelection.VerticalAlignment = VerticalAlignment.Bottom;
                    }
                }
            }
        }

        private void FormattedSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            RefreshRange();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _rangeSelection = this.Template.FindName("PART_SelectionRange", this) as RepeatButton;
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
        #endregion
    }
}
