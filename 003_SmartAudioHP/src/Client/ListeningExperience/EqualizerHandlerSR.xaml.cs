/*
 * Drives an equalizer panel: a dropdown of presets from an EQPresetListClient and band-gain
 * sliders bound to an EqualizerPlugin, kept in step with the ListeningExperienceClient's profile
 * selector. Connect wires the parts together, subscribes to mediator messages and fills the
 * dropdown once the dispatcher is idle. Picking a preset writes its band values into the sliders
 * through SetVolume, with the slider controls' DataContext cleared before and restored after.
 * Moving a slider by hand adds and selects a Custom entry instead. The three-state
 * comboPresetChanging flag is shared by these paths so that programmatic selection changes and
 * slider writes do not trigger each other. Combo item positions must match _presetList positions,
 * because slider values are looked up by SelectedIndex.
 */
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Client.GalmerexRender;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using Action = System.Action;
using Mediator = SmartAudio.Core.Mediator;

namespace SmartAudio.HP.Client.ListeningExperience {
    /// <summary>
    /// Interaction logic for EqualizerHandlerSR.xaml
    /// </summary>
    public partial class EqualizerHandlerSR : Handler {
        /// <summary>
        /// Listening Experience Client
        /// </summary>
        private ZALMETOR.Client.ListeningExperience.ListeningExperienceClient _listeningExperienceClient;

        /// <summary>
        /// SR Presets
        /// </summary>
        private EQPresetListClient _srPresets;

        /// <summary>
        /// Equalizer Client
        /// </summary>
        public EqualizerPlugin _equalizerClient;

        //controls the preset changing so the eq profile dropdown does not have unintended consequences
        private bool? comboPresetChanging = null;

        /// <summary>
        /// Initializes a new instance of the EqualizerHandlerSR class.
        /// </summary>
        public EqualizerHandlerSR() : base("Audio Enhancement Handler") {
            try {
                InitializeComponent();
                // The grid's DataContext is the IsISST configuration value itself, so bindings
                // inside gridEqualizer see that flag as their source.
                gridEqualizer.DataContext = ClientManager.Instance.Configuration.IsISST;
            } catch (Exception ex) {
                SmartAudioLog.Log("SmartAudio.HP.Client.ListeningExperience.EqualizerHandlerSR::EqualizerHandlerSR()", Severity.Error, ex);
            }
        }

        /// <summary>
        /// Syncronizes the handler with the logic.
        /// </summary>
        /// <param name="objectToConnect"></param>
        /// <returns></returns>
        public override bool Connect(object objectToConnect) {
            try {
                try {
                    // The cast uses as, so any other object type yields null; the outer block then
                    // fails at the first member access below, the rest of the wiring is skipped
                    // and only a log entry remains.
                    _listeningExperienceClient = objectToConnect as ZALMETOR.Client.ListeningExperience.ListeningExperienceClient;
                    this.DataContext = _listeningExperienceClient;
                } catch (Exception ex) {
                    SmartAudioLog.Log("SmartAudio.HP.Client.ListeningExperience.EqualizerHandlerSR::Connect()", Severity.Error, "Failed to initialize handler", ex);
                }
                // The plugin must exist before its band bindings are recolored below and before
                // SetSliderContext binds the controls to them.
                _equalizerClient = new EqualizerPlugin();
                _listeningExperienceClient = objectToConnect as ZALMETOR.Client.ListeningExperience.ListeningExperienceClient;
                // Hands ResetDefaults to the client so the client side can restore the first
                // preset through this handler.
                _listeningExperienceClient.RestoreEqDefaults = new ZALMETOR.Client.ListeningExperience.ListeningExperienceClient.ListeningExperienceEqualizerDefaults(ResetDefaults);
                // The ChangeEqPreset payload must be a bool because the lambda unboxes it
                // directly; the other four handlers ignore their payload.
                ClientManager.Instance.Mediator.Register(Mediator.Messages.ChangeEqPreset, param => { ChangeEqPreset((bool)param); });
                ClientManager.Instance.Mediator.Register(Mediator.Messages.GalmerexRenderEndpointChanged, param => { UpdateForEndpointChange(); });
                ClientManager.Instance.Mediator.Register(Mediator.Messages.UpdateEqPresetsDropdown, param => { UpdateEqProfilesDropdown(); });
                ClientManager.Instance.Mediator.Register(Mediator.Messages.ResetSliderValue, param => { ResetSliderValue(); });
                ClientManager.Instance.Mediator.Register(Mediator.Messages.UserChangedSlider, param => { UserChangedSlider(); });
                // The same AlternateColor setup is repeated by UpdateForEndpointChange after an
                // endpoint switch.
                _equalizerClient._sliderBindings._band1Binding.AlternateColor = 1;
                _equalizerClient._sliderBindings._band2Binding.AlternateColor = 1;
                _equalizerClient._sliderBindings._band3Binding.AlternateColor = 1;
                _equalizerClient._sliderBindings._band4Binding.AlternateColor = 1;
                _equalizerClient._sliderBindings._band5Binding.AlternateColor = 1;
                // This list's order defines the dropdown order; UpdateEqProfilesDropdown fills
                // from it and the slider lookups index into its _presetList.
                _srPresets = new EQPresetListClient();
                SetSliderContext();
                _equalizerText.DataContext = _listeningExperienceClient;
                comboProfiles.DataContext = _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector;
                // Deferred to ApplicationIdle, so comboPresetChanging stays null until then and
                // startup selection changes and slider notifications are ignored.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(
                    () => {
                        // The flag's three states hold throughout: null makes
                        // comboProfiles_SelectionChanged and UserChangedSlider do nothing, true
                        // marks preset values being written, and false means idle, so that a
                        // slider change switches the dropdown to Custom.
                        comboPresetChanging = false;
                        // With the flag now false, the selection made by this first fill runs
                        // comboProfiles_SelectionChanged, which loads that preset's values into
                        // the sliders.
                        UpdateEqProfilesDropdown();
                    }));
                // gridEq gets a bool that is true unless SoundResearchEqualizer._srEqStatus is
                // NotLicensedForThisOS.
                gridEq.DataContext = SoundResearch.SoundResearchEqualizer._srEqStatus != SoundResearch.SRWavesStatus.NotLicensedForThisOS;
            } catch (Exception ex) {
                SmartAudioLog.Log("SmartAudio.HP.Client.ListeningExperience.EqualizerHandlerSR::Connect()", Severity.Error, "Failed to initialize handler", ex);
            }
            // True is returned in every case; any failure in the body is only logged.
            return true;
        }

        /// <summary>
        /// Resets the preset dropdown back to the appropriate setting after a preset change.
        /// </summary>
        private void UserChangedSlider() {
            //Adds the "Custom" eq preset to the dropdown and selects it when the user changes sliders
            if (comboPresetChanging == false) {
                // Custom is added at most once, to all three places it lives: the combo items, the
                // profile selector and _EQProfileMap, with the value 0xC8. It sits after every
                // preset, so its index has no _presetList entry.
                if (!comboProfiles.Items.Contains(HpLocalizableStrings.NamedStrings.Custom)) {
                    comboProfiles.Items.Add(HpLocalizableStrings.NamedStrings.Custom);
                    _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.AddItem(HpLocalizableStrings.NamedStrings.Custom);
                    _listeningExperienceClient.GalmerexRenderClient._EQProfileMap.Add(HpLocalizableStrings.NamedStrings.Custom, 0xC8);
                }
                // Null makes comboProfiles_SelectionChanged skip this change, so selecting Custom
                // does not load preset values over the user's slider positions.
                comboPresetChanging = null;
                comboProfiles.SelectedItem = HpLocalizableStrings.NamedStrings.Custom;
                comboPresetChanging = false;
            }
        }

        /// <summary>
        /// Converts eq profile name into a localized name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private string ConvertName(string name) {
            // Built-in profile names map to localized labels, and both Normal and Flat become
            // FlatLabel. Any other name, such as a user-saved "MyBass", is returned unchanged.
            switch (name) {
                case "Normal":
                case "Flat":
                    return GalmerexRenderLocalizableStrings.NamedStrings.FlatLabel;
                case "Music":
                    return GalmerexRenderLocalizableStrings.NamedStrings.MusicLabel;
                case "Movies":
                    return GalmerexRenderLocalizableStrings.NamedStrings.MovieLabel;
                case "Voice":
                    return GalmerexRenderLocalizableStrings.NamedStrings.VoiceLabel;
                case "Gaming":
                    return GalmerexRenderLocalizableStrings.NamedStrings.GameLabel;
                case "Pop":
                    return GalmerexRenderLocalizableStrings.NamedStrings.PopLabel;
                case "Live":
                    return GalmerexRenderLocalizableStrings.NamedStrings.LiveLabel;
                case "Club":
                    return GalmerexRenderLocalizableStrings.NamedStrings.ClubLabel;
                case "Rock":
                    return GalmerexRenderLocalizableStrings.NamedStrings.RockLabel;
                case "Bass":
                    return GalmerexRenderLocalizableStrings.NamedStrings.BassLabel;
                case "Treble":
                    return GalmerexRenderLocalizableStrings.NamedStrings.TrebleLabel;
                case "Vocal":
                    return GalmerexRenderLocalizableStrings.NamedStrings.VocalLabel;
                case "Classical":
                    return GalmerexRenderLocalizableStrings.NamedStrings.ClassicalLabel;
                case "Jazz":
                    return GalmerexRenderLocalizableStrings.NamedStrings.JazzLabel;
                case "Country":
                    return GalmerexRenderLocalizableStrings.NamedStrings.CountryLabel;
                case "None":
                    // None is the only label returned wrapped in angle brackets.
                    return "<" + GalmerexRenderLocalizableStrings.NamedStrings.NoneLabel + ">";
                default:
                    return name;
            }
        }

        /// <summary>
        /// Updates the Equalizer profiles dropdown.
        /// </summary>
        private void UpdateEqProfilesDropdown() {
            // A value of -1 means no preset matched the current profile id.
            int currentIndex = -1;
            //fill the dropdown with the system eq profiles and set the slider values of the last used profile
            if (comboProfiles.Items.Contains(HpLocalizableStrings.NamedStrings.Custom)) {
                _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.RemoveItem(HpLocalizableStrings.NamedStrings.Custom);
                _listeningExperienceClient.GalmerexRenderClient._EQProfileMap.Remove(HpLocalizableStrings.NamedStrings.Custom);
            }
            comboProfiles.Items.Clear();
            // Items are added in _presetList order, so item i stays preset i, which the later
            // slider lookups by SelectedIndex rely on.
            foreach (EQEqualizerClient item in _srPresets._presetList) {
                string eqprofilename = ConvertName(item.ProfileName);
                // The raw ProfileName is used only when the converted label is empty.
                comboProfiles.Items.Add(eqprofilename != string.Empty ? eqprofilename : item.ProfileName);
                // With no break, the last preset whose id matches wins.
                if (_listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.CurrentEQProfileID() == item.ProfileId)
                    currentIndex = comboProfiles.Items.Count - 1;
            }
            // Falls back to the first item when no id matched. For example, with presets Flat,
            // Music and Movies and a current id equal to Music's, SelectedIndex becomes 1, and
            // while the flag is non-null the selection handler loads Music's values.
            comboProfiles.SelectedIndex = (currentIndex < comboProfiles.Items.Count && currentIndex != -1) ? currentIndex : 0;
        }

        /// <summary>
        /// Updates the equalizer plugin when the endpoint changes.
        /// </summary>
        private void UpdateForEndpointChange() {
            // Detaches, recolors and rebinds the five band controls so they pick up the plugin's
            // bindings again after the endpoint switch.
            ClearSliderContext();
            _equalizerClient._sliderBindings._band1Binding.AlternateColor = 1;
            _equalizerClient._sliderBindings._band2Binding.AlternateColor = 1;
            _equalizerClient._sliderBindings._band3Binding.AlternateColor = 1;
            _equalizerClient._sliderBindings._band4Binding.AlternateColor = 1;
            _equalizerClient._sliderBindings._band5Binding.AlternateColor = 1;
            SetSliderContext();
        }

        /// <summary>
        /// Reset the value of the EQ 10 band slider
        /// </summary>
        private void ResetSliderValue() {
            // True makes UserChangedSlider ignore slider notifications raised by the SetVolume
            // calls below.
            comboPresetChanging = true;
            // The five band-gain controls stay unbound while their values change and are rebound
            // at the end.
            ClearSliderContext();
            // Custom has no matching _presetList entry, so Custom and an empty selection both take
            // the fallback branch.
            if ((comboProfiles.SelectedIndex != -1) && (!comboProfiles.SelectedItem.ToString().Contains(HpLocalizableStrings.NamedStrings.Custom))) {
                // Slider band k receives _Eq[k-1] of the preset at the same position as the combo
                // selection.
                _equalizerClient._audioEqualizer._sliderBand1.SetVolume(_srPresets._presetList[comboProfiles.SelectedIndex]._Eq[0]);
                _equalizerClient._audioEqualizer._sliderBand2.SetVolume(_srPresets._presetList[comboProfiles.SelectedIndex]._Eq[1]);
                _equalizerClient._audioEqualizer._sliderBand3.SetVolume(_srPresets._presetList[comboProfiles.SelectedIndex]._Eq[2]);
                _equalizerClient._audioEqualizer._sliderBand4.SetVolume(_srPresets._presetList[comboProfiles.SelectedIndex]._Eq[3]);
                _equalizerClient._audioEqualizer._sliderBand5.SetVolume(_srPresets._presetList[comboProfiles.SelectedIndex]._Eq[4]);
                // Bands six to ten are written only when the 10-band configuration flag is set;
                // with it off, only _Eq[0] to _Eq[4] are read.
                if (ClientManager.Instance.Configuration.EnableISST10Bands) {
                    _equalizerClient._audioEqualizer._sliderBand6.SetVolume(_srPresets._presetList[comboProfiles.SelectedIndex]._Eq[5]);
                    _equalizerClient._audioEqualizer._sliderBand7.SetVolume(_srPresets._presetList[comboProfiles.SelectedIndex]._Eq[6]);
                    _equalizerClient._audioEqualizer._sliderBand8.SetVolume(_srPresets._presetList[comboProfiles.SelectedIndex]._Eq[7]);
                    _equalizerClient._audioEqualizer._sliderBand9.SetVolume(_srPresets._presetList[comboProfiles.SelectedIndex]._Eq[8]);
                    _equalizerClient._audioEqualizer._sliderBand10.SetVolume(_srPresets._presetList[comboProfiles.SelectedIndex]._Eq[9]);
                }
            } else {
                // The fallback values come from an EQEqualizerClient built with 15 for headphones
                // or 14 otherwise.
                EQEqualizerClient eq = null;
                if (AudioEnhancement._isHeadphone) {
                    eq = new EQEqualizerClient(15);
                } else {
                    eq = new EQEqualizerClient(14);
                }
                _equalizerClient._audioEqualizer._sliderBand1.SetVolume(eq._Eq[0]);
                _equalizerClient._audioEqualizer._sliderBand2.SetVolume(eq._Eq[1]);
                _equalizerClient._audioEqualizer._sliderBand3.SetVolume(eq._Eq[2]);
                _equalizerClient._audioEqualizer._sliderBand4.SetVolume(eq._Eq[3]);
                _equalizerClient._audioEqualizer._sliderBand5.SetVolume(eq._Eq[4]);
                if (ClientManager.Instance.Configuration.EnableISST10Bands) {
                    _equalizerClient._audioEqualizer._sliderBand6.SetVolume(eq._Eq[5]);
                    _equalizerClient._audioEqualizer._sliderBand7.SetVolume(eq._Eq[6]);
                    _equalizerClient._audioEqualizer._sliderBand8.SetVolume(eq._Eq[7]);
                    _equalizerClient._audioEqualizer._sliderBand9.SetVolume(eq._Eq[8]);
                    _equalizerClient._audioEqualizer._sliderBand10.SetVolume(eq._Eq[9]);
                }
            }
            SetSliderContext();
            // Back to idle, so later slider moves switch the dropdown to Custom.
            comboPresetChanging = false;
        }

        /// <summary>
        /// Changes the Eq preset
        /// </summary>
        /// <param name="isHeadphones">Are headphones applicable</param>
        private void ChangeEqPreset(bool isHeadphones) {
            try {
                // The selector is given the output type first, so its SelectedItem is read
                // afterwards, then localized and matched against the combo items.
                _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.IsHeadphones = isHeadphones;
                comboProfiles.SelectedItem = ConvertName((string)_listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.SelectedItem);
                // Rewrites the sliders from the matched preset, or from the fallback values when
                // Custom or nothing is selected.
                ResetSliderValue();
            } catch (Exception ex) {
                SmartAudioLog.Log("SmartAudio.HP.Client.ListeningExperience.EqualizerHandlerSR::ChangeEqPreset()", Severity.Error, "Failed to set user defined preset", ex);
                // On any failure the first preset is selected, which loads its values through
                // comboProfiles_SelectionChanged while the flag is not null.
                comboProfiles.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Handles the dropdown selection changed for the eq profiles
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboProfiles_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Skipped while the flag is null (startup, or UserChangedSlider selecting Custom) and
            // when the selection was cleared.
            if (comboPresetChanging != null && comboProfiles.SelectedItem != null) {
                // Choosing any real preset removes Custom from the same three places
                // UserChangedSlider added it.
                if (comboProfiles.Items.Contains(HpLocalizableStrings.NamedStrings.Custom)) {
                    comboProfiles.Items.Remove(HpLocalizableStrings.NamedStrings.Custom);
                    _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.RemoveItem(HpLocalizableStrings.NamedStrings.Custom);
                    _listeningExperienceClient.GalmerexRenderClient._EQProfileMap.Remove(HpLocalizableStrings.NamedStrings.Custom);
                }
                comboPresetChanging = true;
                if (comboProfiles.Items.Count > 0) {
                    // The chosen localized name is pushed to the selector before the sliders are
                    // rewritten.
                    _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.SelectedItem = comboProfiles.SelectedItem.ToString();
                    ClearSliderContext();
                    int index = -1;
                    // The loop only confirms that the selected text is among the items; the index
                    // it finds acts as a found flag, while the values below are read by
                    // SelectedIndex.
                    for (int i = 0; i < comboProfiles.Items.Count; i++) {
                        if (string.Compare(comboProfiles.SelectedItem.ToString(), comboProfiles.Items[i].ToString()) == 0) {
                            index = i;
                            break;
                        }
                    }
                    if (index != -1) {
                        _equalizerClient._audioEqualizer._sliderBand1.SetVolume(_srPresets._presetList[comboProfiles.SelectedIndex]._Eq[0]);
                        _equalizerClient._audioEqualizer._sliderBand2.SetVolume(_srPresets._presetList[comboProfiles.SelectedIndex]._Eq[1]);
                        _equalizerClient._audioEqualizer._sliderBand3.SetVolume(_srPresets._presetList[comboProfiles.SelectedIndex]._Eq[2]);
                        _equalizerClient._audioEqualizer._sliderBand4.SetVolume(_srPresets._presetList[comboProfiles.SelectedIndex]._Eq[3]);
                        _equalizerClient._audioEqualizer._sliderBand5.SetVolume(_srPresets._presetList[comboProfiles.SelectedIndex]._Eq[4]);
                        if (ClientManager.Instance.Configuration.EnableISST10Bands) {
                            _equalizerClient._audioEqualizer._sliderBand6.SetVolume(_srPresets._presetList[comboProfiles.SelectedIndex]._Eq[5]);
                            _equalizerClient._audioEqualizer._sliderBand7.SetVolume(_srPresets._presetList[comboProfiles.SelectedIndex]._Eq[6]);
                            _equalizerClient._audioEqualizer._sliderBand8.SetVolume(_srPresets._presetList[comboProfiles.SelectedIndex]._Eq[7]);
                            _equalizerClient._audioEqualizer._sliderBand9.SetVolume(_srPresets._presetList[comboProfiles.SelectedIndex]._Eq[8]);
                            _equalizerClient._audioEqualizer._sliderBand10.SetVolume(_srPresets._presetList[comboProfiles.SelectedIndex]._Eq[9]);
                        }
                    }
                    SetSliderContext();
                }
                // Returns to idle even when the item list was empty.
                comboPresetChanging = false;
            }
        }

        /// <summary>
        /// Detaches the five band-gain controls from their bindings; it is paired with
        /// SetSliderContext around every batch of SetVolume calls.
        /// </summary>
        private void ClearSliderContext() {
            _EqBandGain1.DataContext = null;
            _EqBandGain2.DataContext = null;
            _EqBandGain3.DataContext = null;
            _EqBandGain4.DataContext = null;
            _EqBandGain5.DataContext = null;
        }

        /// <summary>
        /// Reattaches each band-gain control to its binding in _sliderBindings; reassigning
        /// DataContext makes WPF re-evaluate the controls' bindings.
        /// </summary>
        private void SetSliderContext() {
            _EqBandGain1.DataContext = _equalizerClient._sliderBindings._band1Binding;
            _EqBandGain2.DataContext = _equalizerClient._sliderBindings._band2Binding;
            _EqBandGain3.DataContext = _equalizerClient._sliderBindings._band3Binding;
            _EqBandGain4.DataContext = _equalizerClient._sliderBindings._band4Binding;
            _EqBandGain5.DataContext = _equalizerClient._sliderBindings._band5Binding;
        }

        /// <summary>
        /// Resets the sliders to the default preset of itself
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDefaultProfile_Click(object sender, RoutedEventArgs e) {
            // Same path the client reaches through the RestoreEqDefaults delegate set in Connect.
            ResetDefaults();
        }

        /// <summary>
        /// Saves the current eq profile
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _saveButton_Click(object sender, RoutedEventArgs e) {
            try {
                // The save dialog is owned by the window that hosts this handler.
                SaveDtsEqProfile dialog = new SaveDtsEqProfile {
                    Owner = Window.GetWindow(this)
                };
                // The dialog and its SetProfileSettings method are both handed to the selector
                // before OnEQSaveSettings runs.
                _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.PresetDialog = dialog;
                _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.PresetCallback = dialog.SetProfileSettings;
                // Only a true result reloads the preset list and rebuilds the dropdown, which then
                // reselects the current profile by id.
                if (_listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.OnEQSaveSettings() == true) {
                    _srPresets.UpdatePresetList();
                    UpdateEqProfilesDropdown();
                }
            } catch (Exception ex) {
                SmartAudioLog.Log("SmartAudio.HP.Client.ListeningExperience.EqualizerHandlerSR::_saveButton_Click()", Severity.Error, ex);
            }
        }

        /// <summary>
        /// Resets the equalizer to the default settings.
        /// </summary>
        public void ResetDefaults() {
            try {
                // Does nothing before Connect has set the client or while the dropdown is empty.
                if (_listeningExperienceClient != null && comboProfiles.Items.Count > 0) {
                    // Item 0 is the first _presetList entry, and selecting it loads that preset's
                    // values through comboProfiles_SelectionChanged while the flag is not null.
                    comboProfiles.SelectedItem = comboProfiles.Items[0].ToString();
                    _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.SelectedItem = comboProfiles.Items[0].ToString();
                    // Raises SelectedItem's change notification on the selector so bindings to it
                    // refresh.
                    _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.FirePropertyChanged("SelectedItem");
                    SetSliderContext();
                }
            } catch (Exception ex) {
                SmartAudioLog.Log("SmartAudio.HP.Client.ListeningExperience.EqualizerHandlerSR::ResetDefaults()", Severity.Error, ex);
            }
        }
    }
}
