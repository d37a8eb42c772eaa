/*
 * Builds the Effects page's settings object and its child selectors, loads their values from the
 * effects settings and the saved client settings, and keeps the equalizer band display matched to
 * the selected equalizer profile. The constructor creates each child with this client as owner and
 * subscribes to the equalizer selector's property changes, and Initialize must then run to load
 * the current values. When the selector's SelectedValue changes to anything other than -1,
 * RefreshBands reads that profile's band settings through EffectsSettings. It copies them into the
 * bands object only on an SAUD_OK result. A main page handle, which is set separately, receives
 * the hardware EQ status.
 */
using System;
using System.ComponentModel;

using SmartAudio.Core.Audio.Effects;
using SmartAudio.Talledex.Shared;
using SmartAudio.Core.Audio;
using SmartAudio.HP;
using SmartAudio.Talledex.Client.MainPage;
using SmartAudio.Talledex.Controls;
using AudioDriverAPI = SmartAudio.Core.AudioDriverAPI;

namespace SmartAudio.Talledex.Client.EffectsPage
{
    /// <summary>
    /// Aggregator for ALL clients in AudioComponent.EffectsPage.
    /// </summary>
    public class EffectsPageClient : AudioFeatureClientModule
    {
        private EffectsSettings _effectsSettings;
        /// <summary>
        /// Stays null until SetMainPageHandle is called, and until then CommitHWEQChanged does
        /// nothing.
        /// </summary>
        private MainPageClient _mainPage;

        // Child properties on Effects Page
        private EnvironmentSelector _environmentSelector;
        private EnvironmentProfileSelector _environmentProfileSelector;
        private RoomSizeSelector _roomSizeSelector;
        private EqualizerSelector _equalizerSelector;
        private EqualizerBandsSettings _equalizerBands;
        private CustomProfiles _customProfiles;

        public EffectsPageClient(CxAudioFeatureFactory audioFactory)
            : base("Effects Page Client", audioFactory)
        {
            // Root item of Effects Page module
            IsRootItem = true;

            // Shared source for the current profile, environment and room size read by Initialize
            // and RefreshValues, and for the band data read by RefreshBands.
            _effectsSettings = new EffectsSettings(audioFactory);

            _environmentSelector = new EnvironmentSelector(this);
            _environmentProfileSelector = new EnvironmentProfileSelector(this);
            _roomSizeSelector = new RoomSizeSelector(this);
            _equalizerSelector = new EqualizerSelector(this);
            _equalizerBands = new EqualizerBandsSettings(this);
            _customProfiles = new CustomProfiles(this, audioFactory);

            ((INotifyPropertyChanged)EqualizerSelector).PropertyChanged += new PropertyChangedEventHandler(propertyChanged_PropertyChanged);
        }

        public override bool Initialize()
        {
            bool initialized = base.Initialize();

            // Runs after base initialization and pushes the stored current values into the three
            // selectors.
            _equalizerSelector.SetCurrentValue(_effectsSettings.CurrentEqualizerProfile);
            _environmentProfileSelector.SetCurrentValue(_effectsSettings.CurrentEnvironment);
            _roomSizeSelector.SetCurrentValue(_effectsSettings.CurrentRoomSize);
            // Trim().Length > 0 skips blank or whitespace-only names, so in that case the custom
            // profiles keep their existing old value.
            if (ClientManager.Settings.SelectedCustomEQProfile.Trim().Length > 0)
                _customProfiles.OldCustomProfile = ClientManager.Settings.SelectedCustomEQProfile;
            // -1 is treated as no saved profile, which matches the -1 check in the change handler.
            if (ClientManager.Settings.SelectedEQProfile != -1)
                _equalizerSelector.OldProfileValue = ClientManager.Settings.SelectedEQProfile;
            // Called directly so the bands match the profile even if no SelectedValue change
            // notification was raised during the steps above.
            RefreshBands();

            return initialized;
        }

        void propertyChanged_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only SelectedValue changes are handled, and -1 is skipped so no band lookup runs
            // when no profile is selected.
            if (e.PropertyName == "SelectedValue" && EqualizerSelector.SelectedValue != -1)
            {
                RefreshBands();
            }
        }

        /// <summary>
        /// Refreshes the UI for the selected equalizer profile.
        /// </summary>
        public void RefreshBands()
        {
            AudioDriverAPI.Types.eqSettingDesc ed = new AudioDriverAPI.Types.eqSettingDesc();
            int selectedProfile = EqualizerSelector.SelectedValue;

            // The descriptor is filled by reference, and on any result other than SAUD_OK the
            // bands keep the values they already had.
            int hr = _effectsSettings.GetEqualizerBandSettings(selectedProfile, ref ed);
            if (hr == (int)UIHandler.HR.SAUD_OK)
                _equalizerBands.CopyToCurrentBands(selectedProfile, ed);
        }

        /// <summary>
        /// The Handler will be used to uniqueize this client.
        /// </summary>
        public override string Handler
        {
            // A fixed string, so every instance reports the same handler.
            get { return "Effects Page"; }
        }

        /// <summary>
        /// EffectSettings responsible for core functionality.
        /// </summary>
        public EffectsSettings EffectsSettings
        {
            get { return _effectsSettings; }
        }

        /// <summary>
        /// Properties on EffectsPage.
        /// </summary>
        public EnvironmentSelector EnvironmentSelector
        {
            get { return _environmentSelector; }
        }

        /// <summary>
        /// Properties on EffectsPage.
        /// </summary>
        public EnvironmentProfileSelector EnvironmentProfileSelector
        {
            get { return _environmentProfileSelector; }
        }

        /// <summary>
        /// Properties on EffectsPage.
        /// </summary>
        public CustomProfiles CustomProfiles
        {
            get { return _customProfiles; }
        }

        /// <summary>
        /// Properties on EffectsPage.
        /// </summary>
        public RoomSizeSelector RoomSizeSelector
        {
            get { return _roomSizeSelector; }
        }

        /// <summary>
        /// Properties on EffectsPage.
        /// </summary>
        public EqualizerSelector EqualizerSelector
        {
            get { return _equalizerSelector; }
        }

        /// <summary>
        /// Properties on EffectsPage.
        /// </summary>
        public EqualizerBandsSettings EqualizerBands
        {
            get { return _equalizerBands; }
        }

        /// <summary>
        /// Also expose a method to programmatically refresh values in the UI, as this can happen by pressing Reset in UI.
        /// </summary>
        public void RefreshValues()
        {
            // Repeats the first three reads of Initialize, without the saved-settings steps or the
            // explicit band refresh.
            _equalizerSelector.SetCurrentValue(_effectsSettings.CurrentEqualizerProfile);
            _environmentProfileSelector.SetCurrentValue(_effectsSettings.CurrentEnvironment);
            _roomSizeSelector.SetCurrentValue(_effectsSettings.CurrentRoomSize);
        }

        #region EQ Group

        public event EQHWButtonSwitch OnSwitchHardwareEQ;
        public void CommitEQButtonSwitch()
        {
            // Raises the event only when at least one subscriber is attached, and otherwise the
            // call does nothing.
            if (OnSwitchHardwareEQ != null) OnSwitchHardwareEQ();
        }

        public void CommitHWEQChanged(int status)
        {
            if (null != _mainPage)
            {
                // Forwards the status unchanged to the main page.
                _mainPage.SetVirtualizationStatus(status);
            }
        }

        public void SetMainPageHandle(MainPageClient handle)
        {
            // Can be called again to replace the handle, and passing null turns off forwarding in
            // CommitHWEQChanged.
            _mainPage = handle;
        }
        #endregion
    }
}
