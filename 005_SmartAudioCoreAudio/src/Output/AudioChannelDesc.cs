/*
 * Names two-, four-, six- and eight-channel layouts, numbered 0 to 3.
 */
namespace SmartAudio.Core.Audio.Output
{
    using SmartAudio.Core.Audio.Controls;

    public enum AudioChannelDesc
    {
        TwoChannel = 0,

        FourChannel = 1,

        SixChannel = 2,

        EightChannel = 3
    }
}
