/*
 * Slider binding for Callario sliders whose callback is empty, so invoking it leaves the slider's
 * value, minimum and maximum untouched.
 */
using SmartAudio.Core;
using SmartAudio.Core.Client.GalmerexRender;
using static SmartAudio.ZALMETOR.Client.ListeningExperience.EnhancementFormats;

namespace SmartAudio.ZALMETOR.Client.ListeningExperience
{
    /// <summary>
    /// Callario sliders do nothing on callback.
    /// </summary>
    public class CallarioSliderBinding : SliderBinding
    {
        #region Methods

        public override void Callback(object control3)
        {
        } 

        #endregion
    } 
}
