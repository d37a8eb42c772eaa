using System;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;



namespace SmartAudio.Talledex.Controls
{
    /// <summary>
    /// A slider control class derived from the .NET WPF slider control.
    /// Allows for the customization of the tooltip contents. 
    /// </summary>
    public class FormattedSlider : Slider
    {

        #region Private Members

        /// <summary>
        /// Reserved for the tool tip content.
        /// </summary>
        private ToolTip _autoToolTip;

        /// <summary>
        /// Reserved for the formatting for the tooltip.
        /// </summary>
        private string _autoToolTipFormat;

        #endregion

        #region Public Events

        /// <summary>
        /// Defines a delegate type for committing values.
        /// </summary>
        public event CommitValueHandler OnCommitValue;

        /// <summary>
        /// Defines the event that gets tooltip text for this slider.
        /// </summary>
        public event GetToolTipText OnGetTooltipText;

        #endregion

        /// <summary>
        /// Initializes a new instance of the FormattedSlider class.
        /// </summary>
        public FormattedSlider()
        {
            // Only arrow-key changes are committed from here. Mouse drags commit once in
            // OnThumbDragCompleted, and changes made in code are not committed at all.
            ValueChanged += new RoutedPropertyChangedEventHandler<double>(FormattedSlider_ValueChanged);
        }

        /// <summary>
        /// Event that fires when the slider value is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void FormattedSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // We do this because if a user sets the volume on the OSD, our OnCommitValue 
            // event handler will get triggered causing a conflict between the actual manipulation (OSD)
            // and this code.

            if (OnCommitValue != null)
            {
                // Checking key state instead of the event source keeps value changes set from
                // elsewhere, such as the OSD, from being committed back a second time.
                if ((Keyboard.IsKeyDown(Key.Left)) || (Keyboard.IsKeyDown(Key.Right)) || (Keyboard.IsKeyDown(Key.Up)) || (Keyboard.IsKeyDown(Key.Down)))
                {
                    OnCommitValue(this, e.NewValue);
                    e.Handled = true;
                }
            }

        }


        /// <summary>
        /// Gets or sets the tooltip to autoformat when the user slides it.
        /// </summary>
        /// <example>
        /// <c>
        /// <se:FormattedSlider AutoToolTipFormat="{}Seeking to: {0}" AutoToolTipPlacement="TopLeft" />
        /// </c>
        /// </example> 
        public string AutoToolTipFormat
        {
            get { return _autoToolTipFormat; }
            set { _autoToolTipFormat = value; }
        }



        /// <summary>
        /// Indicates whether to show the tooltip.
        /// </summary>
        public Boolean ShowTooltip { get; set; }

        #region Private Members

        /// <summary>
        /// Gets a reference to the tooltip.
        /// </summary>
        private ToolTip AutoToolTip
        {
            get
            {
                if (_autoToolTip == null)
                {
                    // Cached on first access. If ToolTip is not a ToolTip object, null is returned
                    // and checked again on later calls, so a ToolTip assigned later is still
                    // picked up.
                    _autoToolTip = ToolTip as ToolTip;
                }

                return _autoToolTip;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Set on drag start so that a drag-completed event without a matching start does not
        /// commit a value.
        /// </summary>
        Boolean _dragging;

        /// <summary>
        /// Overrides the on key down.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (OnCommitValue != null)
            {
                // Left and Right are already committed through the ValueChanged handler; here only
                // Up and Down commit the current Value.
                if ((e.Key == Key.Up) || (e.Key == Key.Down))
                {
                    OnCommitValue(this, Value);
                    _dragging = false;
                }
            }
        }

        protected override void OnThumbDragStarted(System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            // base is not called here or in OnThumbDragCompleted, so the built-in slider drag
            // behaviour for these events is replaced.
            FormatAutoToolTipContent();
            _dragging = true;
        }

        protected override void OnThumbDragCompleted(System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            if ((this._dragging) && (OnCommitValue != null))
            {
                OnCommitValue(this, this.Value);
                _dragging = false;
            }
        }

        /// <summary>
        /// Overrides the slider drag delta event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnThumbDragDelta(System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            base.OnThumbDragDelta(e);
            FormatAutoToolTipContent();
        }

        /// <summary>
        /// Formats the tooltip.
        /// </summary>
        private void FormatAutoToolTipContent()
        {
            if(ShowTooltip == false)
            {
                return;
            }

            if (OnGetTooltipText != null && AutoToolTip != null)
            {
                // The callback takes priority over AutoToolTipFormat; the format is used only when
                // no callback is attached.
                AutoToolTip.Content = OnGetTooltipText();
            }
            else
            {
                if (!String.IsNullOrEmpty(AutoToolTipFormat) && AutoToolTip != null)
                {
                    // Value is passed as a string, so numeric format specifiers in
                    // AutoToolTipFormat have no effect; for example "{0:F1}" with 3.25 shows
                    // "3.25".
                    AutoToolTip.Content = String.Format(AutoToolTipFormat, Value.ToString());
                }
            }
        }

        #endregion

    }
}
