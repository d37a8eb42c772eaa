/*
 * Holds the ten equalizer band settings, Band30 through Band16K, and copies them to and from the
 * driver's eqSettingDesc record. Each BandSetting is reachable through the dictionary keyed by
 * EQBand, which Bands exposes, and through a named field that the copy methods use.
 * CustomProfiles.AddCustom calls CopyFromCurrentBands to capture the live values into a new
 * profile. Selecting a custom profile calls CopyToCurrentBands, which loads the stored values and
 * notifies every band so bound controls refresh. ProfileIndex records the profile index last
 * loaded.
 */
using System.Collections.Generic;
using SmartAudio.Core.Audio;
using SmartAudio.Core;
using SmartAudio.Core.AudioDriverAPI.Types;

namespace SmartAudio.Talledex.Client.EffectsPage
{
    public class EqualizerBandsSettings : AudioFeatureClientModule
    {
        private EffectsPageClient _effectValue;
        private Dictionary<EQBand, BandSetting> _equalizerBands;
        private BandSetting Band30Settings;
        private BandSetting Band60Settings;
        private BandSetting Band120Settings;
        private BandSetting Band250Settings;
        private BandSetting Band500Settings;
        private BandSetting Band1kSettings;
        private BandSetting Band2kSettings;
        private BandSetting Band4kSettings;
        private BandSetting Band8kSettings;
        private BandSetting Band16KSettings;

        public EqualizerBandsSettings(EffectsPageClient effectValue)
            : base("EqualizerBands", effectValue.AudioFeatureFactory)
        {
            this._equalizerBands = new Dictionary<EQBand, BandSetting>();
            this._effectValue = effectValue;

            // Each assignment both fills the named field and adds that same object to the
            // dictionary, so a change made through either one shows in the other.
            this._equalizerBands.Add(EQBand.Band30, Band30Settings = new BandSetting());
            this._equalizerBands.Add(EQBand.Band60, Band60Settings = new BandSetting());
            this._equalizerBands.Add(EQBand.Band120, Band120Settings = new BandSetting());
            this._equalizerBands.Add(EQBand.Band250, Band250Settings = new BandSetting());
            this._equalizerBands.Add(EQBand.Band500, Band500Settings = new BandSetting());
            this._equalizerBands.Add(EQBand.Band1K, Band1kSettings = new BandSetting());
            this._equalizerBands.Add(EQBand.Band2K, Band2kSettings = new BandSetting());
            this._equalizerBands.Add(EQBand.Band4K, Band4kSettings = new BandSetting());
            this._equalizerBands.Add(EQBand.Band8K, Band8kSettings = new BandSetting());
            this._equalizerBands.Add(EQBand.Band16K, Band16KSettings = new BandSetting());
        }
        /// <summary>
        /// A live view of the dictionary's values, not a copy, so callers see later changes to each
        /// band.
        /// </summary>
        public Dictionary<EQBand, BandSetting>.ValueCollection Bands
        {
            get
            {
                return this._equalizerBands.Values;
            }
        }
        public int ProfileIndex
        {
            get;
            set;
        }
        /// <summary>
        /// ref lets the caller's own variables receive the index and the ten values.
        /// </summary>
        public void CopyFromCurrentBands( ref int profileIndex, ref eqSettingDesc equalizerDesc)
        {
            profileIndex = ProfileIndex;
            // Each CurrentValue is cast to int to fit the descriptor's fields.
            equalizerDesc.ValueFor30 = (int)Band30Settings.CurrentValue;
            equalizerDesc.ValueFor60 = (int)Band60Settings.CurrentValue;
            equalizerDesc.ValueFor120 = (int)Band120Settings.CurrentValue;
            equalizerDesc.ValueFor250 = (int)Band250Settings.CurrentValue;
            equalizerDesc.ValueFor500 = (int)Band500Settings.CurrentValue;
            equalizerDesc.ValueFor1K = (int)Band1kSettings.CurrentValue;
            equalizerDesc.ValueFor2K = (int)Band2kSettings.CurrentValue;
            equalizerDesc.ValueFor4K = (int)Band4kSettings.CurrentValue;
            equalizerDesc.ValueFor8K = (int)Band8kSettings.CurrentValue;
            equalizerDesc.ValueFor16K = (int)Band16KSettings.CurrentValue;
        }
        public void CopyToCurrentBands(int profileIndex, eqSettingDesc equalizerDesc)
        {
            // ProfileIndex is updated before the values so it matches the profile being loaded.
            ProfileIndex = profileIndex;
            Band30Settings.CurrentValue = equalizerDesc.ValueFor30;
            Band60Settings.CurrentValue = equalizerDesc.ValueFor60;
            Band120Settings.CurrentValue = equalizerDesc.ValueFor120;
            Band250Settings.CurrentValue = equalizerDesc.ValueFor250;
            Band500Settings.CurrentValue = equalizerDesc.ValueFor500;
            Band1kSettings.CurrentValue = equalizerDesc.ValueFor1K;
            Band2kSettings.CurrentValue = equalizerDesc.ValueFor2K;
            Band4kSettings.CurrentValue = equalizerDesc.ValueFor4K;
            Band8kSettings.CurrentValue = equalizerDesc.ValueFor8K;
            Band16KSettings.CurrentValue = equalizerDesc.ValueFor16K;
            // Notices are raised only after all ten values are set, so bound controls never see a
            // half-loaded profile.
            foreach (BandSetting band in this._equalizerBands.Values)
            {
                band.FirePropertyChanged("CurrentValue");
            }
        }
    }
}
