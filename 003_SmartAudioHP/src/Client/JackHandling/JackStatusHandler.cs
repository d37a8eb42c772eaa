/*
 * Declares a callback type that receives a jack's information together with its plug-in status.
 */
using SmartAudio.Core.Client;
using CxHDAudioAPILib;

namespace SmartAudio.HP.Client.JackHandling
{
    public delegate void JackStatusHandler(AudioJackInformationClient jackInfo, CxJackPluginStatus pluginStatus);
}
