using SmartAudio.Core;

namespace SmartAudio.ZALMETOR.Client.MixerPage
{
    /// <summary>
    /// What a mixer volume slider (VelteTo.EndpointSlider, stored as a number) stands for. The
    /// endpoint kinds share their values with GlobalDefinitions.MasterVolumeMute.endpointslider,
    /// so one can be cast to the other.
    /// </summary>
    public enum Slider
    {
        /// <summary>
        /// Not a mixer slider, such as an equalizer band.
        /// </summary>
        None = -1,

        /// <summary>
        /// The volume of one playback endpoint; it follows the playback master.
        /// </summary>
        SliderPlayback = (int)GlobalDefinitions.MasterVolumeMute.endpointslider.Playback,

        /// <summary>
        /// The volume of one recording endpoint; it follows the capture master.
        /// </summary>
        SliderCapture = (int)GlobalDefinitions.MasterVolumeMute.endpointslider.Capture,

        /// <summary>
        /// The master volume of all playback endpoints.
        /// </summary>
        SliderPlaybackMaster,

        /// <summary>
        /// The master volume of all recording endpoints.
        /// </summary>
        SliderCaptureMaster
    }
}
