using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Mediator;

namespace SmartAudio.HP.Client.ListeningExperience
{
    /// <summary>
    /// The output enhancement state the HP recording page works with: whether the output runs its
    /// voice processing, and the switch of that processing between calls (VoIP) and other speech
    /// when the microphone noise suppression mode changes.
    /// </summary>
    public static class AudioEnhancementHandler
    {
        /// <summary>
        /// True while the output enhancement runs its voice mode; false until the page that shows
        /// the output enhancement says so.
        /// </summary>
        public static bool _isOutputVoice;

        /// <summary>
        /// Asks the output enhancement to switch its voice processing to the mode given: sends
        /// UpdateOperatingMode with the mode to the page that shows the output enhancement.
        /// </summary>
        public static void ChangeOutputMode(AudioEnhancement.OpModes mode)
        {
            try
            {
                ClientManager.Instance.Mediator.NotifyColleagues(Messages.UpdateOperatingMode, mode);
            }
            catch (System.Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.ListeningExperience.AudioEnhancementHandler::ChangeOutputMode()", Severity.Error, ex);
            }
        }
    }
}
