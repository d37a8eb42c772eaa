using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace SmartAudio.Core.Controls
{
    /// <summary>
    /// ComboBox stepped with up and down buttons or arrow keys, exposing read-only flags so a
    /// template can disable a button at either end.
    /// </summary>
    public class SpinControl : ComboBox
    {
        // Declare a read-only dependency property key for IsFirstItemSelected
        private static readonly DependencyPropertyKey IsFirstItemSelectedKey =
            DependencyProperty.RegisterReadOnly("IsFirstItemSelected", typeof(bool), typeof(SpinControl), new FrameworkPropertyMetadata(false));

        // Create a safe alias for the IsFirstItemSelected dependency property to be bound to in XAML
        public static readonly DependencyProperty IsFirstItemSelectedProperty = IsFirstItemSelectedKey.DependencyProperty;

        // Declare a read-only dependency property key for IsLastItemSelected
        private static readonly DependencyPropertyKey IsLastItemSelectedKey =
            DependencyProperty.RegisterReadOnly("IsLastItemSelected", typeof(bool), typeof(SpinControl), new FrameworkPropertyMetadata(false));

        // Create a safe alias for the IsLastItemSelected dependency property to be bound to in XAML
        public static readonly DependencyProperty IsLastItemSelectedProperty = IsLastItemSelectedKey.DependencyProperty;


        public SpinControl()
        {
        }

        public override void OnApplyTemplate()
        {
            // Make sure to call the base class implementation
            base.OnApplyTemplate();

            // Get the template that's associated with this Spinner instance
            ControlTemplate template = this.Template;

            // Cast the UpButton in the template to a Button instance then declare the Click event of the cast instance to call the _upButton_Click method
            Button _up = template.FindName("_upButton", this) as Button;
            if (_up != null)
                _up.Click += _upButton_Click;

            // Cast the DownButton in the template to a Button instance then declare the Click event of the cast instance to call the _downButton_Click method
            Button _down = template.FindName("_downButton", this) as Button;
            if (_down != null)
                _down.Click += _downButton_Click;

            // Move to the selected item
            Items.MoveCurrentTo(SelectedItem);
            // Update button state
            CheckLimits();

        }

        private void _upButton_Click(object sender, RoutedEventArgs e)
        {
            IncreaseStep();
            // Some one pressed up, it may have changed button states so we should check the limits again
            CheckLimits();
        }

        private void _downButton_Click(object sender, RoutedEventArgs e)
        {
            DecreaseStep();
            // Some one pressed down, it may have changed button states so we should check the limits again
            CheckLimits();
        }

        private void IncreaseStep()
        {
            try
            {
                // Move to the selected item
                Items.MoveCurrentTo(SelectedItem);

                // At the end without AutoRewind the view moves past the last item and CurrentItem
                // becomes null; it is pulled back to the last item below. With AutoRewind it wraps
                // to the first.
                if (!Items.MoveCurrentToNext() && AutoRewind)
                    Items.MoveCurrentToFirst();

                if (Items.CurrentItem == null)
                    Items.MoveCurrentToLast();
                // Take the current item from the collection view as the new selected item
                SelectedItem = Items.CurrentItem;

                // Push the new selection to the bound source now instead of waiting for the
                // binding's own update trigger.
                if (GetBindingExpression(SelectedItemProperty) != null)
                    GetBindingExpression(SelectedItemProperty).UpdateSource();
            }
            catch (System.Exception ex)
            {
                SmartAudioLog.Log("SpinControl::_downButton_Click()", Severity.FATALERROR, ex);
            }
        }

        private void DecreaseStep()
        {
            try
            {
                Items.MoveCurrentTo(SelectedItem);

                // Mirror of IncreaseStep: before the first item, either wrap to the last or clamp
                // back to the first.
                if (!Items.MoveCurrentToPrevious() && AutoRewind)
                    Items.MoveCurrentToLast();
                    
                if (Items.CurrentItem == null)
                    Items.MoveCurrentToFirst();
                // Take the current item from the collection view as the new selected item
                SelectedItem = Items.CurrentItem;

                if (GetBindingExpression(SelectedItemProperty) != null)
                    GetBindingExpression(SelectedItemProperty).UpdateSource();
            }
            catch (System.Exception ex)
            {
                SmartAudioLog.Log("SpinControl::_upButton_Click", Severity.FATALERROR, ex);
            }
        }

        public bool AutoRewind { get; set; }            

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Arrow keys step like the buttons but do not refresh the limit flags, so the button
            // states can lag until the next button click.
            if (e.Key == Key.Up)
            {
                IncreaseStep();
                e.Handled = true;
            }
            else if (e.Key == Key.Down)
            {
                DecreaseStep();
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        // Expose a public CLR wrapper around the property key
        public bool IsFirstItemSelected
        {
            get { return (bool)GetValue(IsFirstItemSelectedProperty); }
            private set { SetValue(IsFirstItemSelectedKey, value); }
        }

        // Expose a public CLR wrapper around the property key
        public bool IsLastItemSelected
        {
            get { return (bool)GetValue(IsLastItemSelectedProperty); }
            private set { SetValue(IsLastItemSelectedKey, value); }
        }

        /// <summary>
        /// With an empty list CurrentPosition is -1 and Count - 1 is -1, so IsLastItemSelected is
        /// true and IsFirstItemSelected false.
        /// </summary>
        private void CheckLimits()
        {
            // Check if we are on the first item of the collection)            
            IsFirstItemSelected = Items.CurrentPosition == 0;
            // Check if we are on the last item of the collection
            IsLastItemSelected = Items.CurrentPosition == Items.Count - 1;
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
