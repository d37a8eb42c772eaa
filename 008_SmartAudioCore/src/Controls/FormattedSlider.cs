/*
 * A slider that shows a tooltip holding its current value, formatted with AutoToolTipFormat. The
 * tooltip opens when the mouse enters the template's thumb and closes when it leaves. The text is
 * refreshed while dragging or pressing arrow keys. The tooltip is created once in the constructor,
 * and OnApplyTemplate anchors it to the left of the templated thumb.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace SmartAudio.Core.Controls
{
  public class FormattedSlider : Slider
  {
    ToolTip _toolTip;
    string _toolTipFormat;
    Thumb _thumb;

    public FormattedSlider()
    {
      _toolTip = new ToolTip();
    }

    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
      // PART_Track may be absent from a custom template; in that case no mouse-enter or
      // mouse-leave handlers are attached.
      Track track = Template.FindName("PART_Track", this) as Track;
      if (track != null)
      {
        track.Thumb.MouseEnter += FormattedSlider_MouseEnter;
        track.Thumb.MouseLeave += FormattedSlider_MouseLeave;
      }

      _thumb = Template.FindName("TheThumb", this) as Thumb;
      _toolTip.PlacementTarget = _thumb;
      _toolTip.Placement = PlacementMode.Left;
    }

    void FormattedSlider_MouseLeave(object sender, MouseEventArgs e)
    {
      _toolTip.IsOpen = false;
    }

    void FormattedSlider_MouseEnter(object sender, MouseEventArgs e)
    {
      FormatToolTipText();
      _toolTip.IsOpen = true;
    }

    public string AutoToolTipFormat
    {
      get { return _toolTipFormat; }
      set { _toolTipFormat = value; }
    }

    protected override void OnThumbDragStarted(DragStartedEventArgs e)
    {
      // Dragging closes the tooltip first. The following lines only update its content and do not
      // reopen it.
      _toolTip.IsOpen = false;
      base.OnThumbDragStarted(e);

      FormatToolTipText();
    }

    protected override void OnThumbDragDelta(DragDeltaEventArgs e)
    {
      base.OnThumbDragDelta(e);
      FormatToolTipText();
    }

    private void FormatToolTipText()
    {
      // With a null or empty format the content keeps its previous value. For example, "{0:0} dB"
      // with Value 12.4 gives "12 dB".
      if (!String.IsNullOrEmpty(AutoToolTipFormat))
        _toolTip.Content = String.Format(AutoToolTipFormat, Value);
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
      // The value is formatted before base handling, so the text shows the value from before this
      // key press moves the thumb.
      if (e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down)
      {
        FormatToolTipText();
        _toolTip.IsOpen = true;
      }

      // A held-down arrow key produces repeats, and these close the tooltip again.
      if (e.IsRepeat)
        _toolTip.IsOpen = false;

      base.OnPreviewKeyDown(e);
    }

    protected override void OnPreviewKeyUp(KeyEventArgs e)
    {
      _toolTip.IsOpen = false;
      base.OnPreviewKeyUp(e);
    }
  }
}
