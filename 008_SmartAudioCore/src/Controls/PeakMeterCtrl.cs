/*
 * A meter control that draws a value within Minimum..Maximum as a bar. It sizes the template's
 * PART_Indicator to a fraction of PART_Track's width or height, depending on Orientation. The bar
 * is resized whenever Value, IsIndeterminate or the track size changes, so all three paths end in
 * SetProgressBarIndicatorLength.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace SmartAudio.Core.Controls
{
  [TemplatePart(Name = IndicatorTemplateName, Type = typeof(FrameworkElement))]
  [TemplatePart(Name = TrackTemplateName, Type = typeof(FrameworkElement))]
  public class PeakMeterCtrl : RangeBase
  {
    private FrameworkElement _indicator;
    private const string IndicatorTemplateName = "PART_Indicator";
    public static readonly DependencyProperty IsIndeterminateProperty = 
        DependencyProperty.Register("IsIndeterminate", typeof(bool), typeof(PeakMeterCtrl), new FrameworkPropertyMetadata(false, OnIsIndeterminateChanged));
    /// <summary>
    /// The validate callback rejects any Orientation value other than Horizontal or Vertical. The
    /// AffectsMeasure option makes a change re-run layout measuring.
    /// </summary>
    public static readonly DependencyProperty OrientationProperty = 
        DependencyProperty.Register("Orientation", typeof(Orientation), typeof(PeakMeterCtrl), new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsMeasure), new ValidateValueCallback(PeakMeterCtrl.IsValidOrientation));
    private FrameworkElement _track;
    private const string TrackTemplateName = "PART_Track";
    double _top;
    internal static bool IsValidOrientation(object o)
    {
      Orientation orientation = (Orientation)o;
      return ((orientation == Orientation.Horizontal) || (orientation == Orientation.Vertical));
    }

    static PeakMeterCtrl()
    {
      // The control is not focusable by default, and the default style key makes the theme style
      // for this type apply. Maximum defaults to 100 rather than the base's default.
      UIElement.FocusableProperty.OverrideMetadata(typeof(PeakMeterCtrl), new FrameworkPropertyMetadata(BooleanBoxes.FalseBox));
      FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(PeakMeterCtrl), new FrameworkPropertyMetadata(typeof(PeakMeterCtrl)));
      MaximumProperty.OverrideMetadata(typeof(PeakMeterCtrl), new FrameworkPropertyMetadata(100.0));
    }

    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
      // Detaching from the previous track before looking up the new one keeps a re-templated
      // control from resizing on the old track's events.
      if (_track != null)
      {
        _track.SizeChanged -= new SizeChangedEventHandler(OnTrackSizeChanged);
      }
      
      _track = GetTemplateChild(TrackTemplateName) as FrameworkElement;
      _indicator = GetTemplateChild(IndicatorTemplateName) as FrameworkElement;
      _top = _indicator.Margin.Top;
      if (_track != null)
      {
        _track.SizeChanged += new SizeChangedEventHandler(OnTrackSizeChanged);
      }
    }

    protected override AutomationPeer OnCreateAutomationPeer()
    {
      // Returning null means no automation peer is exposed for this control.
      return null;
    }

    private static void OnIsIndeterminateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      ((PeakMeterCtrl)d).SetProgressBarIndicatorLength();
    }

    private void OnTrackSizeChanged(object sender, SizeChangedEventArgs e)
    {
      SetProgressBarIndicatorLength();
    }

    protected override void OnValueChanged(double oldValue, double newValue)
    {
      base.OnValueChanged(oldValue, newValue);
      SetProgressBarIndicatorLength();
    }

    private void SetProgressBarIndicatorLength()
    {
      // Before the template supplies both parts, resizing is skipped. OnApplyTemplate does not
      // call it, so the first sizing comes from the track's SizeChanged.
      if(((_track != null) && (_indicator != null)))
      {
        double minimum = Minimum;
        double maximum = Maximum;
        double val = Value;
        // The fraction is full length when indeterminate or when the range is empty, which also
        // avoids dividing by zero. For example, Minimum 0, Maximum 100 and Value 25 give 0.25, so
        // a 200-wide track gets a 50-wide indicator.
        double num4 = (IsIndeterminate || (maximum == minimum)) ? 1.0 : ((val - minimum) / (maximum - minimum));
        if (Orientation == Orientation.Horizontal)
        {
          _indicator.Width = num4 * _track.ActualWidth;
        }
        else
        {
          _indicator.Height = num4 * _track.ActualHeight;
        }
      }
    }

    public bool IsIndeterminate
    {
      get { return (bool)GetValue(IsIndeterminateProperty); }
      set { SetValue(IsIndeterminateProperty, value); }
    }

    public Orientation Orientation
    {
      get { return (Orientation)GetValue(OrientationProperty); }
      set { SetValue(OrientationProperty, value); }
    }
  }
}
