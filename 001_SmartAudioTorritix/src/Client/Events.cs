/*
 * Declares callback signatures for a changed jack plug-in status, for jack information paired with
 * its status, and for a parameterless jack refresh notice.
 */
using SmartAudio.Core.Client;

namespace SmartAudio.Torritix.Client
{
    public delegate void JackPluginStatusChanged(CxHDAudioAPILib.CxJackPluginStatus newStatus);
}

namespace SmartAudio.Torritix.Handlers
{
    public delegate void JackStatusHandler(AudioJackInformationClient jackInfo, CxHDAudioAPILib.CxJackPluginStatus pluginStatus);
    internal delegate void OnRefreshJacks();

}
