/*
 * Assembles the HP audio features: the constructor hands a fixed name and the shared dependencies
 * to the base class, then builds mixer, render-client, voice-processing and virtualization objects
 * and exposes each as a property.
 */
using SmartAudio.Core.Audio;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Client.GalmerexRender;
using SmartAudio.Core.Audio.Endpoints;
using SmartAudio.Core.Audio.Output;
using SmartAudio.Core.Audio.VoiceProcessing;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.HP
{
    public class CxAudioFeatureFactory : CxAudioFeatureFactoryBase
    {
        #region Public Interface

        public CxAudioFeatureFactory(CxHDAudioFactory hdAudioFactory, IModelTrace modelTrace, IClientManager clientManager)
            : base("AudioFeatureFactory", hdAudioFactory, modelTrace, clientManager)
        {
            this.MixerSettings = new SmartAudio.Core.Audio.Endpoints.MixerSettings(hdAudioFactory, clientManager);

            this.RenderClientFactory = new GalmerexRenderClientFactory();
            // The new render client factory fills its objects from the same client manager that
            // the base class receives.
            this.RenderClientFactory.CreateObjects(clientManager);

            // The USB headset's models (Talledex), over the native effects library.
            this.VoiceProcessingSettings = new VoiceProcessingSettings(this);
            // Both settings objects get this factory while it is still being built, so the
            // voice-processing settings see VirtualizationSettings still null.
            this.VirtualizationSettings = new VirtualizationSettings(this);
        }

        /// <summary>
        /// Unlike the other properties, this setter is public, so callers can replace the render
        /// client factory after construction.
        /// </summary>
        public GalmerexRenderClientFactory RenderClientFactory { get; set; }

        public SmartAudio.Core.Audio.Endpoints.MixerSettings MixerSettings { get; private set; }

        public VoiceProcessingSettings VoiceProcessingSettings { get; private set; }

        public VirtualizationSettings VirtualizationSettings { get; private set; }

        #endregion

    }
}
