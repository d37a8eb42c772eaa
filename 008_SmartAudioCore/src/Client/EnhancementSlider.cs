namespace SmartAudio.Core.Client
{
    /// <summary>
    /// Hands an enhancement slider's engine control to whoever shows the slider.
    /// </summary>
    /// <param name="control">The engine's control, or its name, depending on the engine.</param>
    public delegate void EnhancementSliderCallback(object control);

    /// <summary>
    /// One slider of an audio enhancement engine (bass, treble, clarity and the like). The engine
    /// client creates it; the page that shows it sets _callback and is handed the engine's control
    /// whenever the engine's settings change.
    /// </summary>
    public class EnhancementSlider
    {
        /// <summary>
        /// Set by the page that shows the slider; null until then.
        /// </summary>
        public EnhancementSliderCallback _callback;

        /// <summary>
        /// The name of the engine control the slider moves; empty when the engine hands over a
        /// control object instead of a name.
        /// </summary>
        private readonly string _controlName;

        public EnhancementSlider(string controlName)
        {
            _controlName = controlName;
        }
    }
}
