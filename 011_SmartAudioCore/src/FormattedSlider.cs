/*
 * Extends the WPF slider with a tool tip that shows the value through a format string. The tool
 * tip opens while the mouse is over the thumb or an arrow key is pressed, and it is updated during
 * a drag. It closes on mouse leave, key up, key repeat and drag start. OnApplyTemplate must run
 * before any of this works, because it wires the thumb events and anchors the tool tip to the left
 * of the thumb.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using SmartAudio.Core.Client;
namespace SmartAudio.Core
{
    public class FormattedSlider : Slider
    {
        #region General Implementation
        private ToolTip _toolTip;
        private String _toolTipFormat;
        private Thumb _thumb;

        /// <summary>
        ///  Creates a slider with a tool tip that shows its formatted value left of the thumb.
        /// </summary>
        public FormattedSlider()
            : base()
        {
            _toolTip = new ToolTip();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();        
            // The hover handlers go on PART_Track's thumb. Each newly applied template adds them
            // to that template's thumb.
            Track myTrack = this.Template.FindName("PART_Track", this) as Track;      
            if (myTrack != null)
            {
                myTrack.Thumb.MouseEnter += new MouseEventHandler(FormattedSlider_MouseEnter);
                myTrack.Thumb.MouseLeave += new MouseEventHandler(FormattedSlider_MouseLeave);
            }
            // The tool tip is anchored to the part named TheThumb. If the template has no such
            // part, the target is null.
            _thumb = this.Template.FindName("TheThumb", this) as Thumb;
            _toolTip.PlacementTarget = _thumb;
            _toolTip.Placement = PlacementMode.Left;
        }

        private void FormattedSlider_MouseLeave(object sender, MouseEventArgs e)
        {
            _toolTip.IsOpen = false;
        }

        private void FormattedSlider_MouseEnter(object sender, MouseEventArgs e)
        {
            FormatToolTipText();
            _toolTip.IsOpen = true;
        }

        #region AutoToolTip
        /// <summary>
        /// A composite format string with the value as argument {0}; for example, "{0:0} %" shows
        /// 42.6 as "43 %". A null or empty format leaves the tool tip text unchanged.
        /// </summary>
        public String AutoToolTipFormat
        {
            get
            {
                return _toolTipFormat;
            }
            set
            {
                _toolTipFormat = value;
            }
        }

        /// <summary>
        /// Begins the drag and hides the tool tip.
        /// </summary>
        protected override void OnThumbDragStarted(DragStartedEventArgs e)
        {
            _toolTip.IsOpen = false;
            base.OnThumbDragStarted(e);
            // The text is still updated so that it is current when the tool tip next opens.
            FormatToolTipText();
        }

        protected override void OnThumbDragDelta(DragDeltaEventArgs e)
        {
            base.OnThumbDragDelta(e);
            FormatToolTipText();
        }

        private void FormatToolTipText()
        {
            if (!String.IsNullOrEmpty(this.AutoToolTipFormat))
            {
                _toolTip.Content = string.Format(this.AutoToolTipFormat, Value);
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if( e.Key == Key.Left ||
                e.Key == Key.Right ||
                e.Key == Key.Up ||
                e.Key == Key.Down )
            {
                FormatToolTipText();
                _toolTip.IsOpen = true;
            }
            // A held key sends repeats, which close the tool tip opened by the first press, so it
            // stays hidden while the key is held.
            if( e.IsRepeat )
            {
                _toolTip.IsOpen = false;
            }
            base.OnPreviewKeyDown(e);
        }

        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            // Any key release closes the tool tip, not only an arrow key.
            _toolTip.IsOpen = false;
            base.OnPreviewKeyUp(e);
        }
        #endregion
        #endregion
    }
}
