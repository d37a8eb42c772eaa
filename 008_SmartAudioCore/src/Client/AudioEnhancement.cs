namespace SmartAudio.Core.Client
{
    /// <summary>
    /// The base of the audio enhancement engine clients (DTS, SoundResearch, Callario): the
    /// enhancement sliders an engine offers, and the state the pages share about the enhancement.
    /// An engine fills the sliders it has and leaves the others null.
    /// </summary>
    public abstract class AudioEnhancement
    {
        /// <summary>
        /// The voice processing modes of the output: for calls (VoIP) or for other speech.
        /// </summary>
        public enum OpModes
        {
            NonVoip,
            Voip
        }

        /// <summary>
        /// True while the enhanced output is the headphone one; the equalizer pages then use the
        /// headphone custom preset (15) instead of the speaker one (14).
        /// </summary>
        public static bool _isHeadphone;

        public EnhancementSlider _sliderBass;
        public EnhancementSlider _sliderTreble;
        public EnhancementSlider _sliderClarity;
        public EnhancementSlider _sliderCenter;
        public EnhancementSlider _sliderFocus;

        /// <summary>
        /// The version of the enhancement engine in use, which picks the copyright line of the
        /// about box; 0 until an engine client sets it.
        /// </summary>
        public static int EnhancementVersion { get; protected set; }
    }
}
