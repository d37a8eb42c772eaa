using System;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// Hands an equalizer band's control name and a level to whoever shows the band.
    /// </summary>
    /// <param name="control">The name of the engine's band control.</param>
    /// <param name="volume">The band's new level, or int.MaxValue to read the level the engine has.</param>
    public delegate void EqualizerSliderCallback(object control, int volume);

    /// <summary>
    /// One band of an engine's equalizer. The band does not talk to the engine itself: it passes
    /// its control name and the requested level to _callback, which the page that shows the band
    /// sets, and that page writes the engine.
    /// </summary>
    public class EqualizerSlider
    {
        /// <summary>
        /// Set by the page that shows the band; null until then.
        /// </summary>
        public EqualizerSliderCallback _callback;

        /// <summary>
        /// The name of the engine's control for this band.
        /// </summary>
        private readonly string _controlName;

        public EqualizerSlider(string controlName)
        {
            _controlName = controlName;
        }

        /// <summary>
        /// Asks the page to read the band's level from the engine: the level passed is
        /// int.MaxValue, which means "no new level". Without a callback nothing happens.
        /// </summary>
        public virtual void InitializeSliderValues()
        {
            try
            {
                if (_callback != null)
                {
                    _callback(_controlName, int.MaxValue);
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("EqualizerSlider::InitializeSliderValues()", Severity.Error, "Failed to initialize the equalizer band " + _controlName, ex);
            }
        }

        /// <summary>
        /// Moves the band to the level given, through the page's callback. Without a callback
        /// nothing happens.
        /// </summary>
        public virtual void SetVolume(int volume)
        {
            try
            {
                if (_callback != null)
                {
                    _callback(_controlName, volume);
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("EqualizerSlider::SetVolume()", Severity.Error, "Failed to set the equalizer band " + _controlName, ex);
            }
        }
    }
}
