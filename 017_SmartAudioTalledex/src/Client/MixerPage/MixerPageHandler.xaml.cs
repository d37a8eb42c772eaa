/*
 * Mixer tab that forwards its MixerPageClient to the playback and capture child controls and
 * refreshes both on request.
 */
using System;
using System.Timers;
using System.Windows;

using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using SmartAudio.Talledex.Controls;

namespace SmartAudio.Talledex.Client.MixerPage
{
    /// <summary>
    /// Interaction logic for MixerPageHandler.xaml
    /// </summary>  

    public partial class MixerPageHandler : SmartAudio.Core.Audio.Controls.TabHandler
    {
        private MixerPageClient _mixerPage;

        public MixerPageHandler():base("Mixer Page", "MixerTab")    
        {
            try 
            {
                this.InitializeComponent();
            }
            catch (Exception e)
            {
                SmartAudioLog.Log(e);
            }
          }

        /// <summary>
        /// Returns false only when the client is not a MixerPageClient; errors while connecting the
        /// children are logged and the method still returns true.
        /// </summary>
        public bool OnInitializeHandler(object sender, AudioClient audioClient)
        {
            try
            {
                _mixerPage = audioClient as MixerPageClient;

                if (_mixerPage == null)
                {
                    return false;
                }

                _playbackSettings.Connect(_mixerPage);
                _captureSettings.Connect(_mixerPage);

            }
            catch (Exception e)
            {
                SmartAudioLog.Log("Failed to initialize handler", e);
            }

            return true;
        }

        /// <summary>
        /// OnInitializeHandler receives the AudioClient property as it stands after base.Connect
        /// has run, not objectToConnect itself.
        /// </summary>
        public override bool Connect(object objectToConnect)
        {
            base.Connect(objectToConnect);

            return OnInitializeHandler(this, AudioClient);
        }

        public override void Refresh()
        {
            _playbackSettings.Refresh();
            _captureSettings.Refresh();
        }
    }
}
