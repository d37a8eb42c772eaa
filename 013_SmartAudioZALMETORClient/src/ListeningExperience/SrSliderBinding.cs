using SmartAudio.SoundResearch;

namespace SmartAudio.ZALMETOR.Client.ListeningExperience
{
    public class SrSliderBinding : EnhancementFormats.SliderBinding
    {
        private SoundResearchClient.SRControl _srControl;
        
        //Sound Research focus/clarity slider was named improperly, and the improper names were used everywhere.  Now we use a enum to ensure we are setting the right parameter 
        public SoundResearchValues.SliderType _sliderType;

        public delegate void UpdateSrSliderValueDelegate(int sliderValue, SoundResearchValues.SliderType slider);
        public UpdateSrSliderValueDelegate UpdateSrSliderValue;

        /// <summary>
        /// The engine passes its control here; a control that is not an SRControl makes _srControl
        /// null, and reading its Value then throws.
        /// </summary>
        public override void Callback(object control3)
        {
            _srControl = control3 as SoundResearchClient.SRControl;
            SliderValue = _srControl.Value;

            SliderMinimum = 0;
            // With the range 0 to 100, a control value of 40 puts the slider at 40 percent.
            SliderMaximum = 100; //UI scale (0 to 100)
        }

        public override int SliderValue
        {
            get { return (int)GetValue(SliderValueProperty); }
            set
            {
                SetValue(SliderValueProperty, value);
                // Each set, the callback's first value included, is passed back with _sliderType
                // so the right SR parameter is written.
                if (UpdateSrSliderValue != null)
                {
                    UpdateSrSliderValue(value, _sliderType);
                }
            }
        }
    } //SrSliderBinding
}
