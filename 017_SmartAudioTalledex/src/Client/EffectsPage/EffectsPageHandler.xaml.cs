/*
 * Hosts the Effects tab and hands one EffectsPageClient to three child settings controls. Connect
 * checks and initializes the client, then connects each child to that same instance. Refresh asks
 * each child to re-read its state from the client.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core;
using SmartAudio.Talledex.Controls;
using SmartAudio.Talledex;



namespace SmartAudio.Talledex.Client.EffectsPage
{
    /// <summary>
    /// Interaction logic for EffectsPageHandler.xaml
    /// </summary>
    public partial class EffectsPageHandler : SmartAudio.Core.Audio.Controls.TabHandler
    {
        #region Private Members
        private EffectsPageClient _effectsPageClient;
        #endregion Private Members

        #region Constructor
        /// <summary>
        /// The two strings go to the TabHandler base. A failure while loading the XAML is logged
        /// rather than thrown, so construction still completes.
        /// </summary>
        public EffectsPageHandler() : base("Effects Page", "EffectsTab")
        {
            try
            {
                InitializeComponent();
                return;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.EffectsPage.EffectsPageHandler.EffectsPageHandler()", Severity.Error, ex);
                return;
            }
        }
        #endregion Constructor

        #region IModuleControl

        public override bool Connect(object objectToConnect)
        {
            bool success = base.Connect(objectToConnect);
            if (!success)
            {
                return success;
            }
            try
            {
                // Any object that is not an EffectsPageClient, including null, makes Connect
                // return false without touching the children.
                _effectsPageClient = objectToConnect as EffectsPageClient;
                if (_effectsPageClient == null)
                {
                    return false;
                }
                // Initialize runs before any child is connected, so each child's Connect sees a
                // client that has already been initialized.
                _effectsPageClient.Initialize();
                _environmentSettings.Connect(_effectsPageClient);
                _environmentSizeSettings.Connect(_effectsPageClient);
                _equalizerSettings.Connect(_effectsPageClient);

            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.EffectsPage.EffectsPageHandler.OnInitializeHandler()", Severity.Error, "Failed to initialize handler", ex);
            }
            // If a step above throws, the exception is logged and the result of base.Connect is
            // still returned.
            return success;
        }

        public override void Refresh()
        {
            _environmentSettings.Refresh();
            _environmentSizeSettings.Refresh();
            _equalizerSettings.Refresh();
        }
        #endregion IModuleControl
    }
}
