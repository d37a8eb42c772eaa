using CxHDAudioAPILib;
using SmartAudio.Localization;

namespace SmartAudio.Briveria.Client.JackHandling
{
    /// <summary>
    /// Event raised on Refresh Jacks
    /// </summary>
    internal delegate void OnRefreshJacks();
}
