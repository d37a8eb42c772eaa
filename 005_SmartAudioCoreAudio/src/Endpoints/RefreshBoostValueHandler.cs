/*
 * Declares a callback signature with no arguments and no return value.
 */
namespace SmartAudio.Core.Audio.Endpoints
{
    public delegate void RefreshBoostValueHandler();
}
