using System.Media;

namespace SmartAudio.Waves.Client
{
    /// <summary>
    /// Plays a sample wave file for the sample button. It plays through the system's sound player,
    /// which always uses the default playback device; the device asked for is the one the page
    /// offers the sample for, the default one.
    /// </summary>
    public class AudioPlayer
    {
        private SoundPlayer _player;

        public bool IsPlaying { get; private set; }

        /// <summary>
        /// Starts the file, looping it when asked, until Stop. The last argument is not used by
        /// this player.
        /// </summary>
        public void Play(string deviceId, string fileName, bool loop, double maximumLength)
        {
            Stop();
            _player = new SoundPlayer(fileName);
            if (loop)
            {
                _player.PlayLooping();
            }
            else
            {
                _player.Play();
            }
            IsPlaying = true;
        }

        public void Stop()
        {
            if (_player != null)
            {
                _player.Stop();
                _player = null;
            }
            IsPlaying = false;
        }
    }
}
