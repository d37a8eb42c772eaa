/*
 * A ComboBox that steps its selection one item at a time through the Items view, driven by the
 * template's _upButton and _downButton and by the Up and Down keys. Each step first syncs the
 * view's current position to SelectedItem, moves it, then writes the result back to SelectedItem
 * and to any binding source. Past either end the selection wraps when AutoRewind is set and
 * otherwise stays on the end item. CheckLimits then sets the read-only first and last flags.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SmartAudio.Core
{
    public class SpinControl : ComboBox
    {
        public bool AutoRewind { get; set; }

        private static readonly DependencyPropertyKey IsFirstItemSelectedKey =
           DependencyProperty.RegisterReadOnly("IsFirstItemSelected", typeof(bool), typeof(SpinControl),
              new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty IsFirstItemSelectedProperty = IsFirstItemSelectedKey.DependencyProperty;

        private static readonly DependencyPropertyKey IsLastItemSelectedKey =
            DependencyProperty.RegisterReadOnly("IsLastItemSelected", typeof(bool), typeof(SpinControl),
               new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty IsLastItemSelectedProperty = IsLastItemSelectedKey.DependencyProperty;

        public SpinControl()
            : base()
        {
        }

        /// <summary>
        /// Each button is looked up by name and skipped if absent. The last two calls align the
        /// current position with the initial selection so the limit flags start correct.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ControlTemplate template = this.Template;
            Button button = template.FindName("_upButton", this) as Button;
            if (button != null)
            {
                button.Click += new RoutedEventHandler(_upButton_Click);
            }

            Button button2 = template.FindName("_downButton", this) as Button;
            if (button2 != null)
            {
                button2.Click += new RoutedEventHandler(_downButton_Click);
            }

            this.Items.MoveCurrentTo(this.SelectedItem);
            CheckLimits();
        }

        private void _upButton_Click(object sender, RoutedEventArgs e)
        {
            IncreaseStep();

            this.CheckLimits();
        }

        private void _downButton_Click(object sender, RoutedEventArgs e)
        {
            DecreaseStep();

            this.CheckLimits();
        }

        private void IncreaseStep()
        {
            try
            {
                this.Items.MoveCurrentTo(this.SelectedItem);
                // At the last item MoveCurrentToNext returns false and leaves the position past
                // the end, so CurrentItem is null. AutoRewind jumps to the first item; otherwise
                // the null check below moves back to the last. Example, three items with index 2
                // selected: AutoRewind gives index 0, and without it index 2 stays.
                if (!this.Items.MoveCurrentToNext() && this.AutoRewind)
                {
                    this.Items.MoveCurrentToFirst();
                }
                if (this.Items.CurrentItem == null)
                {
                    this.Items.MoveCurrentToLast();
                }
                this.SelectedItem = this.Items.CurrentItem;
                // Pushes the new selection to the bound source at once instead of waiting for the
                // binding's own update trigger.
                if (this.GetBindingExpression(SelectedItemProperty) != null)
                {
                    this.GetBindingExpression(SelectedItemProperty).UpdateSource();
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SpinControl::_downButton_Click()", Severity.FATALERROR, ex);
            }
        }

        private void DecreaseStep()
        {
            try
            {
                this.Items.MoveCurrentTo(this.SelectedItem);
                // Mirrors IncreaseStep: before the first item, AutoRewind wraps to the last item,
                // and otherwise the null check returns to the first.
                if (!this.Items.MoveCurrentToPrevious() && AutoRewind)
                {
                    this.Items.MoveCurrentToLast();
                }
                if (this.Items.CurrentItem == null)
                {
                    this.Items.MoveCurrentToFirst();
                }
                this.SelectedItem = this.Items.CurrentItem;
                if (this.GetBindingExpression(SelectedItemProperty) != null)
                {
                    this.GetBindingExpression(SelectedItemProperty).UpdateSource();
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SpinControl::_upButton_Click", Severity.FATALERROR, ex);
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Up)
            {
                IncreaseStep();
                // Marking the key handled keeps the ComboBox's own Up and Down handling from
                // moving the selection a second time. This path does not call CheckLimits, so the
                // limit flags are not updated by keys.
                e.Handled = true;
            }
            else if (e.Key == Key.Down)
            {
                DecreaseStep();
                e.Handled = true;
            }

            base.OnPreviewKeyDown(e);
        }

        public bool IsFirstItemSelected
        {
            get { return (bool)GetValue(IsFirstItemSelectedProperty); }
            private set { SetValue(IsFirstItemSelectedKey, value); }
        }

        public bool IsLastItemSelected
        {
            get { return (bool)GetValue(IsLastItemSelectedProperty); }
            private set { SetValue(IsLastItemSelectedKey, value); }
        }

        private void CheckLimits()
        {
            // Uses the view's current position, not SelectedIndex, which is why every step first
            // moves the position to SelectedItem.
            IsFirstItemSelected = this.Items.CurrentPosition == 0;
            IsLastItemSelected = this.Items.CurrentPosition == this.Items.Count - 1;
        }

        public void update_UpButton()
        {
            IncreaseStep();
            CheckLimits();
        }

        public void update_DownButton()
        {
            DecreaseStep();
            CheckLimits();
        }
    }
}
