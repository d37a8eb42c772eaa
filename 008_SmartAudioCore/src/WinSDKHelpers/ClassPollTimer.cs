/*
 * Declares OnTimer, a parameterless callback visible only inside this assembly.
 */
namespace SmartAudio.Core.WinSDKHelpers
{
    internal delegate void OnTimer();
}
