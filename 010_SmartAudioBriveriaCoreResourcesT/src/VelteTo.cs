using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using SmartAudio.Core;
using Mediator = SmartAudio.Core.Mediator;

namespace SmartAudio.Briveria.Core.Resources.Themes.Templates.Controls
{
    /// <summary>
    /// Represents IXVEVO Slider Control that adds the ability to have colored range (like in sense equalizer)
    /// and an alternate range selection color ability as well as being used in vertical orientation
    /// </summary>
    public class VelteTo : Slider
    {
        #region Declarations

        // Dependency Property: to switch the slider control color ranges depending on the 5 vertical sliders that represent
        // sense equalizer controls colors. Describes the alternate range color to be displayed before the slider control's 
        // thumb which is represented by hover color when the pointer is over the control, and by normal color by default.
        public static readonly DependencyProperty AlternateColorProperty =
            DependencyProperty.Register("AlternateColor", typeof(int), typeof(VelteTo), new PropertyMetadata(0));

        // Dependency Property: to set whether the the slider control has a small icon or a large one
        public static readonly DependencyProperty SmallImageProperty =
            DependencyProperty.Register("SmallImage", typeof(bool), typeof(VelteTo), new PropertyMetadata(false));

        // Dependency Property: to indicate whether the Slider is used in sense equalizer or not
        public static readonly DependencyProperty EqSliderProperty =
            DependencyProperty.Register("EqSlider", typeof(bool), typeof(VelteTo), new PropertyMetadata(false));

        // Tool tip format
        private string _toolTipFormat;

        // Range selection to be displayed
        private RepeatButton _rangeSelection;
        #endregion

        #region Setters/Getters

        /// <summary>
        /// Gets or sets alternate color for the slider control to be displayed when
        /// it's used represent sense equalizer's vertical sliders
        /// </summary>
        public int AlternateColor
        {
            get { return (int)GetValue(AlternateColorProperty); }
            set { SetValue(AlternateColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the slider control should be displayed using its
        /// small/large image
        /// </summary>
        public bool SmallImage
        {
            get { return (bool)GetValue(SmallImageProperty); }
            set { SetValue(SmallImageProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the slider control is used in sense equalizer or not
        /// </summary>
        public bool EqSlider
        {
            get { return (bool)GetValue(EqSliderProperty); }
            set { SetValue(EqSliderProperty, value); }
        }

        /// <summary>
        /// Gets or sets tool tip format for the slider control
        /// </summary>
        public string AutoToolTipFormat
        {
            // This is a plain field rather than a dependency property, so it cannot be bound,
            // styled or animated.
            get { return _toolTipFormat; }
            set { _toolTipFormat = value; }
        }


        #endregion

        #region Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public VelteTo()
        {
            // Selection-range display must stay on, or the SelectionStart/SelectionEnd values set
            // by RefreshRange are never shown. Move-to-point makes a click on the track jump the
            // thumb straight to that spot.
            IsSelectionRangeEnabled = true;
            IsMoveToPointEnabled = true;
            this.ValueChanged += new RoutedPropertyChangedEventHandler<double>(VelteTo_ValueChanged);

        }

        /// <summary>
        /// An event that is called the slider control value is changed
        /// </summary>
        private void VelteTo_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Only equalizer sliders notify. Every value change sends the message, including each
            // step of a drag and values set from code.
            if (EqSlider)
            {
                ClientManager.Instance.Mediator.NotifyColleagues(Mediator.Messages.GeneralAudioEffectParametersChangedForEqualizer);
            }
        }

        /// <summary>
        /// Updates range selection according to slider selected value
        /// </summary>
        private void RefreshRange()
        {
            // _rangeSelection stays null until a template containing PART_SelectionRange is
            // applied, so calls made before that do nothing. The selection always runs from
            // Minimum to the current Value. For example, Minimum 0 and Value 35 select 0 to 35.
            if (_rangeSelection != null)
            {
                SelectionStart = Minimum;
                SelectionEnd = Value;
            }
        }

        private void FormattedSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            RefreshRange();
        }

        /// <summary>
        /// Applies slider control template and connects a reference to "PART_SelectionRange" 
        /// inside the control ChromeTemplate
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // If the part is missing or is not a RepeatButton, this gives null and the range is
            // never refreshed for this template.
            _rangeSelection = Template.FindName("PART_SelectionRange", this) as RepeatButton;
            RefreshRange();
        }

        /// <summary>
        /// Updates range selection according to slider maximum changed value
        /// </summary>
        protected override void OnMaximumChanged(double oldMaximum, double newMaximum)
        {
            // Refresh after the base call so the selection uses the new bounds.
            base.OnMaximumChanged(oldMaximum, newMaximum);
            RefreshRange();
        }

        /// <summary>
        /// Updates range selection according to slider minimum changed value
        /// </summary>
        protected override void OnMinimumChanged(double oldMinimum, double newMinimum)
        {
            // A new Minimum moves SelectionStart as well, so the filled range is recomputed here.
            base.OnMinimumChanged(oldMinimum, newMinimum);
            RefreshRange();
        }
        #endregion
    }
}
