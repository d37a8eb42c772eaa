using System;
using System.Media;
using System.Threading;
using CxHDAudioAPILib;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// Plays the speaker setup's test sounds one after another: each file plays on a worker
    /// thread, and when it ends the setup client is told to play the next one.
    /// </summary>
    public class PlaySample
    {
        private SpeakerSetupClient _speakerSetupClient;

        public PlaySample(SpeakerSetupClient speakerSetupClient, CxHDAudioFactory audioFactory)
        {
            _speakerSetupClient = speakerSetupClient;
        }

        public void OnButtonClicked(string fileName)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    using (SoundPlayer player = new SoundPlayer(fileName))
                    {
                        player.PlaySync();
                    }
                    _speakerSetupClient.UpdateOnPlayerStopped();
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("PlaySample::OnButtonClicked()", Severity.WARNING, "Failed to play " + fileName, ex);
                }
            });
        }
    }
}
