/*
 * Mixer tab client that owns the output-channel slider client and exposes the factory's mixer
 * settings. Initialize prepares the endpoint enumerator first, then hands it to the slider client,
 * presets the slider to 8 channels and finally runs the base initialization.
 */
using System.Windows;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Audio;
using SmartAudio.HP;
using SmartAudio.HP.Client.MainPage;
using SmartAudio.Core.Audio.Endpoints;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using SmartAudio.Talledex.Client.MainPage;
using SmartAudio.Talledex.Controls;

namespace SmartAudio.Talledex.Client.MixerPage
{
    public class MixerPageClient : AudioFeatureClientModule
    {
        public MixerPageClient(CxAudioFeatureFactory audioFactory) :
            base("Mixer Page Client", audioFactory)
        {
            IsRootItem = true;
            OutputSettings = new OutputSettingsSliderClient(audioFactory.AudioFactory, this);
        }

        public override string Handler
        {
            get
            {
                return "Mixer Page";
            }
        }
        /// <summary>
        /// Casts the factory on every read, so it throws InvalidCastException if the factory is not
        /// a CxAudioFeatureFactory.
        /// </summary>
        public MixerSettings MixerSettings
        {
            get
            {
                return ((CxAudioFeatureFactory)this.AudioFeatureFactory).MixerSettings;
            }
        }

        public OutputSettingsSliderClient OutputSettings
        {
            get;
            set;
        }

        public override bool Initialize()
        {
            ((CxAudioFeatureFactory)this.AudioFeatureFactory).MixerSettings.EndPointEnumerator.Initialize();
            OutputSettings.Initialize(((CxAudioFeatureFactory)this.AudioFeatureFactory).MixerSettings.EndPointEnumerator);
            // The slider starts at 8 channels after the enumerator has been passed in, and before
            // base initialization runs.
            OutputSettings.CurrentValue = 8;
            return base.Initialize();
        }
    }
}
