/*
 * Holds the five band slider bindings used by the equalizer, along with the base type they share.
 * The constructor fills all five with DTS bindings only for the DTS type; for any other type the
 * fields stay null. Each binding exposes value, minimum and maximum, plus a Callback that the base
 * type leaves empty.
 */
namespace SmartAudio.ZALMETOR.Client.ListeningExperience
{
    using SmartAudio.Core;
    using System.Windows;

    public class EqualizerFormats
    {
        public EqualizerFormats(EqualizerPlugin.EqualizerType type)
        {
            if (type == EqualizerPlugin.EqualizerType.DTS)
            {
                this._band1Binding = new DtsEqSliderBinding();
                this._band2Binding = new DtsEqSliderBinding();
                this._band3Binding = new DtsEqSliderBinding();
                this._band4Binding = new DtsEqSliderBinding();
                this._band5Binding = new DtsEqSliderBinding();
            }
        }

        /// <summary>
        /// EqualizerPlugin wires bands 1 through 5 to the 100 Hz, 300 Hz, 1 kHz, 3 kHz and 10 kHz
        /// sliders, in that order.
        /// </summary>
        public SliderBinding _band1Binding;
        public SliderBinding _band2Binding;
        public SliderBinding _band3Binding;
        public SliderBinding _band4Binding;
        public SliderBinding _band5Binding;

        /// <summary>
        /// Base class to facilitate device-specific bindings
        /// </summary>
        public class SliderBinding : DependencyObject
        {
            /// <summary>
            /// Dependency properties for the banding - slider value
            /// </summary>
            public static readonly DependencyProperty SliderValueProperty =
                DependencyProperty.Register("SliderValue", typeof(int), typeof(EqualizerHandlerDts), null);

            /// <summary>
            /// Dependency properties for the banding - slider minimum
            /// </summary>
            public static readonly DependencyProperty SliderMinimumProperty =
                DependencyProperty.Register("SliderMinimum", typeof(int), typeof(EqualizerHandlerDts), null);

            /// <summary>
            /// Dependency properties for the banding - slider maximum
            /// </summary>
            public static readonly DependencyProperty SliderMaximumProperty =
                DependencyProperty.Register("SliderMaximum", typeof(int), typeof(EqualizerHandlerDts), null);

            /// <summary>
            /// Always 1, because the backing field is set only at its declaration.
            /// </summary>
            public int StepSize
            {
                get
                {
                    return this._stepSize;
                }
            }

            public int AlternateColor { get; set; }

            private int _stepSize = 1;


            /// <summary>
            /// A plain value in the base type; DtsEqSliderBinding overrides it to use
            /// SliderValueProperty and to push each change to the device.
            /// </summary>
            public virtual int SliderValue { get; set; }


            public int SliderMinimum
            {
                get { return (int)GetValue(SliderMinimumProperty); }
                set { SetValue(SliderMinimumProperty, value); }
            }

            public int SliderMaximum
            {
                get { return (int)GetValue(SliderMaximumProperty); }
                set { SetValue(SliderMaximumProperty, value); }
            }

            /// <summary>
            /// Empty in the base type, so a binding without device behaviour ignores slider
            /// callbacks.
            /// </summary>
            public virtual void Callback(object control3, int newVolume)
            {

            }
        }
    }
}
