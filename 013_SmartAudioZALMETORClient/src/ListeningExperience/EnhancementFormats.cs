/*
 * Defines a slider binding base type and a container holding three of them, one per enhancement
 * band, built for the chosen enhancement engine. The constructor picks the binding subclass from
 * the engine type. EnhancementPlugin then hooks each binding's Callback to an engine slider, so
 * the engine's slider object reaches the binding, which exposes its value and range as properties
 * the GUI sliders bind to. SliderMinimum and SliderMaximum are stored as dependency properties,
 * while SliderValue is a plain virtual property that subclasses may back with a dependency
 * property.
 */
using System.Windows;

namespace SmartAudio.ZALMETOR.Client.ListeningExperience
{
    public class EnhancementFormats
    {
        public class SliderBinding : DependencyObject
        {
            /// <summary>
            /// The base SliderValue does not use this property; overrides such as SrSliderBinding's
            /// store the value through it.
            /// </summary>
            public static readonly DependencyProperty SliderValueProperty = DependencyProperty.Register("SliderValue", typeof(int), typeof(AudioEnhancementHandler), null);
            public static readonly DependencyProperty SliderMinimumProperty = DependencyProperty.Register("SliderMinimum", typeof(int), typeof(AudioEnhancementHandler), null);
            public static readonly DependencyProperty SliderMaximumProperty = DependencyProperty.Register("SliderMaximum", typeof(int), typeof(AudioEnhancementHandler), null);

            public int AlternateColor { get; set; }

            //For the sliders that set a group of values, group callback is called. The slider passed is the one that changed
            public virtual void Callback(object control3) {}

            //System-independent value set and retrieved by GUI sliders
            public virtual int SliderValue { get; set; }

            //System-independent constants set and retrieved by GUI sliders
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
            /// Read-only and fixed at 1, since _stepSize is private and nothing in the class
            /// assigns it.
            /// </summary>
            public int StepSize
            {
                get { return _stepSize; }
            }
            private int _stepSize = 1;
        }

        /// <summary>
        /// All three band fields stay null for any type other than the three handled below, such as
        /// EnhancementType.None, because no branch matches.
        /// </summary>
        public SliderBinding _band1Binding;
        public SliderBinding _band3Binding;
        public SliderBinding _band5Binding;
        
        //Constructor based upon enhancement type
        public EnhancementFormats(EnhancementPlugin.EnhancementType type)
        {
            if (type == EnhancementPlugin.EnhancementType.Callario)
            {
                _band1Binding = new CallarioSliderBinding();
                _band3Binding = new CallarioSliderBinding();
                _band5Binding = new CallarioSliderBinding();
            }
            else if (type == EnhancementPlugin.EnhancementType.DTS)
            {
                _band1Binding = new DtsSliderBinding();
                _band3Binding = new DtsSliderBinding();
                _band5Binding = new DtsSliderBinding();
            }
            else if (type == EnhancementPlugin.EnhancementType.SR)
            {
                _band1Binding = new SrSliderBinding();
                _band3Binding = new SrSliderBinding();
                _band5Binding = new SrSliderBinding();
            }
        }
    } //EnhancementFormats
}
