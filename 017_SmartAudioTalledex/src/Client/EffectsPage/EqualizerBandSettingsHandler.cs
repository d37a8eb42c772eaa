/*
 * Pairs each band setting of the client's equalizer with the control at the same position in
 * _bandsContainer and listens for commits from those controls. On a commit, all current bands are
 * copied into an eqSettingDesc and stored under the client's next custom profile index, then
 * OnSelectCustomEQ reports that index. Connect stores the client and calls OnInitializeHandler.
 * Refresh walks the same pairing to refresh each control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core;
using SmartAudio.Core.AudioDriverAPI.Types;

namespace SmartAudio.Talledex.Client.EffectsPage
{
    /// <summary>
    /// Interaction logic for EqualizerBandSettingsHandler.xaml
    /// </summary>
    public partial class EqualizerBandSettingsHandler : Handler
    {
        #region Private Members
        private EffectsPageClient _effectsPageClient;
        #endregion Private Members

        #region Public Events
        /// <summary>
        /// Raised with the index of the custom profile that was just written.
        /// </summary>
        public event SelectCustomEQHandler OnSelectCustomEQ;
        #endregion Public Events

        #region Constructor
        public EqualizerBandSettingsHandler() : base("Environment Settings")
        {
            try
            {
                InitializeComponent();
                return;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.EffectsPage.EqualizerBandSettingsHandler.EqualizerBandSettingsHandler()", Severity.Error, ex);
                return;
            }
        }
        #endregion Constructor

        #region HandlersImpl

        /// <summary>
        /// Needs Connect to have set _effectsPageClient; the parameters are not read. Band n goes
        /// to child n. A child that is not an EqualizerBandCtrl still uses up its index, so that
        /// band gets no control. If there are more bands than children, the indexer throws, the
        /// rest stay unconnected, the error is logged, and true is still returned.
        /// </summary>
        public bool OnInitializeHandler(object sender, Core.Client.AudioClient audioClient)
        {
            try
            {
                if (_effectsPageClient == null)
                {
                    return false;
                }
                int index = 0;
                foreach (BandSetting bands in _effectsPageClient.EqualizerBands.Bands)
                {
                    EqualizerBandCtrl bandCtrl = _bandsContainer.Children[index++] as EqualizerBandCtrl;
                    if (bandCtrl != null)
                    {
                        bandCtrl.Connect(bands);
                        bandCtrl.OnCommitBand += bandCtrl_OnCommitBand;
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.EffectsPage.EqualizerBandSettingsHandler.OnInitializeHandler()", Severity.Error, "Failed to initialize handler", ex);
            }

            return true;
        }

        /// <summary>
        /// The committed band argument is not read. Instead, every current band is snapshotted
        /// through CopyFromCurrentBands, which fills size and eqSettings by reference. The next
        /// profile index is read before the write so the event reports the slot that was written.
        /// Any exception is swallowed without logging, and then no event is raised.
        /// </summary>
        void bandCtrl_OnCommitBand(BandSetting bandSettings)
        {
            try
            {
                int nextProfile = _effectsPageClient.CustomProfiles.NextCustomProfileIndex;
                eqSettingDesc eqSettings = new eqSettingDesc();
                int size = 0;
                _effectsPageClient.EqualizerBands.CopyFromCurrentBands(ref size, ref eqSettings);

                _effectsPageClient.EffectsSettings.SetEqualizerBandSettings(nextProfile, eqSettings);

                if (OnSelectCustomEQ != null)
                {
                    OnSelectCustomEQ(nextProfile);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion HandlersImpl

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
                _effectsPageClient = objectToConnect as EffectsPageClient;
                if (_effectsPageClient == null)
                {
                    return false;
                }
                OnInitializeHandler(this, _effectsPageClient);
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.EffectsPage.EffectsPageHandler.OnInitializeHandler()", Severity.Error, "Failed to initialize handler", ex);
            }
            return success;
        }

        /// <summary>
        /// Uses the same position pairing as OnInitializeHandler. A child that is not an
        /// EqualizerBandCtrl is skipped, and an exception, such as running past the last child, is
        /// logged and stops the loop.
        /// </summary>
        public override void Refresh()
        {
            try
            {
                int index = 0;
                foreach (BandSetting bands in _effectsPageClient.EqualizerBands.Bands)
                {
                    EqualizerBandCtrl bandCtrl = _bandsContainer.Children[index++] as EqualizerBandCtrl;
                    if (bandCtrl != null)
                    {
                        bandCtrl.Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("EqualizerBandSettingsHandler::Refresh()", Severity.Error, ex);
            }
            return;
        }
        #endregion IModuleControl
    }

}
