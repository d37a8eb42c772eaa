/*
 * Plays a sample WAV file on the WavesClient's current playback endpoint as a toggle.
 * OnButtonClicked starts playback when the player is idle and stops it when it is playing.
 * OnWindowStateChanged stops a running sample when the window is collapsed, hidden or re-docked.
 * The constructor hooks EffectsEnable's property changes and the client manager's window-state
 * event, and the finalizer removes the EffectsEnable subscription. IsFeatureEnabled is read from
 * the WavesClient, and a change of EffectsEnable's IsFeatureON makes bound views read it again.
 */
using System;
using System.ComponentModel;
using System.IO;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Waves.Client
{
    public class PlaySample : AudioClient
    {
        private WavesClient _WavesClient = null;
        private AudioPlayer _AudioPlayer = null;
        /// <summary>
        /// The path is resolved once, when the object is built, against the process's current
        /// directory at that moment; a later change of directory does not move it.
        /// </summary>
        private string sampleAudioFilePath = Path.Combine(Environment.CurrentDirectory, "TorritixAudioSample.wav");
        ////////////////////////////////////////////////////////////////////////////////
        public PlaySample(IClientManager clientManager, WavesClient wavesClient)
            : base("PlaySample", clientManager.AudioFactory)
        {
            _WavesClient = wavesClient;
            _AudioPlayer = new AudioPlayer();

            _WavesClient.EffectsEnable.SubscribeToPropertyChanges(WavesClientPropertyChanged);

            clientManager.OnWindowStateChanged += OnWindowStateChanged;
        }
        ////////////////////////////////////////////////////////////////////////////////
        ~PlaySample()
        {
            _WavesClient.EffectsEnable.UnsubscribeFromPropertyChanges(WavesClientPropertyChanged);
        }
        ////////////////////////////////////////////////////////////////////////////////
        private void WavesClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsFeatureON changes coming from EffectsEnable itself are forwarded; any other
            // sender or property name is ignored.
            if (sender == _WavesClient.EffectsEnable &&
                e.PropertyName == "IsFeatureON")
            {
                FirePropertyChanged("IsFeatureEnabled");
            }
        }
        ////////////////////////////////////////////////////////////////////////////////
        public void OnButtonClicked()
        {
            try
            {
                if (_AudioPlayer.IsPlaying)
                {
                    _AudioPlayer.Stop();
                }
                else
                {
                    // A missing file is logged as a warning instead of being passed to the player,
                    // so the click does nothing audible. Play gets the device ID of the
                    // WavesClient's current playback endpoint.
                    if (File.Exists(sampleAudioFilePath))
                        _AudioPlayer.Play(_WavesClient.PlaybackEndpoint.EndPoint.DeviceID, sampleAudioFilePath, true, 63000.0);
                    else
                    {
                        SmartAudioLog.Log("PlaySample::OnButtonClicked", Severity.Warning, "Audio sample file not found: " + sampleAudioFilePath);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the player or the endpoint lookup is logged and swallowed, so
                // a click never passes an error back to the caller.
                SmartAudioLog.Log("PlaySample::OnButtonClicked", Severity.Error, ex);
            }
        }
        ////////////////////////////////////////////////////////////////////////////////
        void OnWindowStateChanged(SmartAudioWindowState windowState)
        {
            switch (windowState)
            {
                // Collapsed, DockChanged and Hidden all stop a running sample; every other state
                // leaves playback as it is.
                case SmartAudioWindowState.Collapsed:
                case SmartAudioWindowState.DockChanged:
                case SmartAudioWindowState.Hidden:
                    if (_AudioPlayer.IsPlaying)
                    {
                        _AudioPlayer.Stop();
                    }
                    break;
                default:
                    break;
            }
        }
        ////////////////////////////////////////////////////////////////////////////////
        #region Feature Member Variables

        public override bool IsFeatureEnabled { get { return _WavesClient.PlaybackEndpointAvailable; } }

        #endregion
    }
}
