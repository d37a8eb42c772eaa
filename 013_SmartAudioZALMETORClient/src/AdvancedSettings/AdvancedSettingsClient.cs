/*
 * Defines the Advanced Settings feature module, a root-level client whose header text comes from
 * localized resources and which keeps the HD audio factory taken from the feature factory it is
 * built with.
 */
using CxHDAudioAPILib;
using SmartAudio.Core.Audio;
using SmartAudio.HP;
using SmartAudio.Core.Audio.Endpoints;
using SmartAudio.Core.Client;
using SmartAudio.Core.Client.GalmerexRender;
using SmartAudio.Localization.Properties;


namespace SmartAudio.ZALMETOR.Client.AdvancedSettings
{
    public class AdvancedSettingsClient : AudioFeatureClientModule
    {
        #region Fields

        public CxHDAudioFactory _audioFactory;

        #endregion

        public AdvancedSettingsClient(CxAudioFeatureFactory audioFactory)
            : base("Advanced Settings Client", audioFactory)
        {
            this.IsRootItem = true;
            this.HeaderText = Resources.SA_AdvancedSettings;
            // Read from the feature factory's AudioFactory property, while the base class receives
            // the whole feature factory.
            _audioFactory = audioFactory.AudioFactory;
        }

        #region Methods
        /// <summary>
        /// Adds no setup of its own, so the result is whatever the base module's initialization
        /// returns.
        /// </summary>
        public override bool Initialize()
        {
            return base.Initialize();
        }
        #endregion
    }
}
