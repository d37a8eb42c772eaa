using CxHDAudioAPILib;
using SmartAudio.Core.Client;

namespace SmartAudio.Briveria.Client.JackHandling
{
    /// <summary>
    /// Jack Status Handler, to be maintained across all the component(s)
    /// </summary>
    /// <param name="jackInfo">Client Jack Information</param>
    /// <param name="pluginStatus">Plug in Status</param>
    public delegate void JackStatusHandler(AudioJackInformationClient jackInfo, CxJackPluginStatus pluginStatus);
}
