namespace SmartAudio.Core.Client
{
    /// <summary>
    /// The band sliders of an engine's equalizer. An engine fills the bands it has and leaves the
    /// others null: the DTS equalizer has five bands named by frequency, the SoundResearch one five
    /// or ten numbered bands.
    /// </summary>
    public abstract class AudioEqualizer
    {
        public EqualizerSlider _slider100Hz;
        public EqualizerSlider _slider300Hz;
        public EqualizerSlider _slider1KHz;
        public EqualizerSlider _slider3KHz;
        public EqualizerSlider _slider10KHz;

        public EqualizerSlider _sliderBand1;
        public EqualizerSlider _sliderBand2;
        public EqualizerSlider _sliderBand3;
        public EqualizerSlider _sliderBand4;
        public EqualizerSlider _sliderBand5;
        public EqualizerSlider _sliderBand6;
        public EqualizerSlider _sliderBand7;
        public EqualizerSlider _sliderBand8;
        public EqualizerSlider _sliderBand9;
        public EqualizerSlider _sliderBand10;
    }
}
