/*
 * Binds the equalizer view to the render client: the ten band sliders go to the equalizer client's
 * bands, and the profile drop-down goes to its EQ profile selector. It then keeps the drop-down
 * and the selector in step. Connect must run first, because every other method reads the client it
 * stores. Connect also wires mediator messages for headphone switches, profile-list refreshes and
 * slider moves. When the user moves a slider, a temporary Custom entry is added to the drop-down,
 * the selector and the profile map. Picking or saving a real profile removes it from all three
 * again. The nullable comboPresetChanging flag decides which of these reactions run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using SmartAudio.Core;
using SmartAudio.Core.Client.GalmerexRender;

using Mediator = SmartAudio.Core.Mediator;

namespace SmartAudio.HP.Client.ListeningExperience
{
    /// <summary>
    /// Interaction logic for EqualizerHandler.xaml
    /// </summary>
    public partial class EqualizerHandler : Handler
    {
        /// <summary>
        /// Stored by Connect. ResetDefaults is the only method here that tests it for null before
        /// use.
        /// </summary>
        private ZALMETOR.Client.ListeningExperience.ListeningExperienceClient _listeningExperienceClient;

        /// <summary>
        /// Three states. Null means selection changes are ignored, both before Connect's idle-time
        /// setup and while UserChangedSlider selects Custom itself. False means idle, so a slider
        /// move switches to Custom. True means a drop-down choice is being pushed to the selector,
        /// and slider messages are ignored meanwhile.
        /// </summary>
        private bool? comboPresetChanging;

        /// <summary>
        /// Constructor for the equalizer handler.
        /// </summary>
        public EqualizerHandler() : base("Audio Enhancement Handler")
        {
            try
            {
                this.InitializeComponent();
                // The Callario grid gets a plain boolean as its data context, true only when the
                // configuration is not ISST, for its bindings to read.
                this.gridCallarioEq.DataContext = !ClientManager.Instance.Configuration.IsISST;
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.ListeningExperience.EqualizerHandler()", Severity.Error, e);
            }
        }

        /// <summary>
        /// Parent class override - used to connect the UI from the xaml file to the data i.e., DTS, Callario, etc.
        /// 
        /// We will also initialize the audio enhancements client objects here too
        /// </summary>
        /// <param name="objectToConnect"></param>
        /// <returns></returns>
        public override bool Connect(object objectToConnect)
        {
            try
            {
                this._listeningExperienceClient = objectToConnect as ZALMETOR.Client.ListeningExperience.ListeningExperienceClient;

                // Lets the client call ResetDefaults through its RestoreEqDefaults delegate.
                this._listeningExperienceClient.RestoreEqDefaults = new ZALMETOR.Client.ListeningExperience.ListeningExperienceClient.ListeningExperienceEqualizerDefaults(this.ResetDefaults);

                //Register controls that the enhancementClient controls/owns. 
                this._listeningExperienceClient.ClientManager.Mediator.Register(Mediator.Messages.ChangeEqPreset, (param) =>
                {
                    // The message parameter is unboxed as a bool, so any other payload throws
                    // here.
                    this.ChangeEqPreset((bool)param);
                });

                this._listeningExperienceClient.ClientManager.Mediator.Register(Mediator.Messages.UpdateProfileList, (param) =>
                {
                    this.UpdateEqProfilesDropdown();
                });

                this._listeningExperienceClient.ClientManager.Mediator.Register(Mediator.Messages.OnSliderValueChanged, param =>
                {
                    this.UserChangedSlider();
                });


                // The loop and the ten bindings read indexes 0 to 9. A non-empty band list with
                // fewer than ten entries throws into the catch below, and the remaining bindings
                // and the drop-down setup are never reached.
                if (this._listeningExperienceClient.GalmerexRenderClient._GalmerexEqualizerClient.ExistingBands.Count > 0)
                {
                    for (int i = 0; i <= 9; ++i)
                    {
                        this._listeningExperienceClient.GalmerexRenderClient._GalmerexEqualizerClient.ExistingBands[i].AlternateColor = 1;
                    }
                    // Each gain control binds to one band in order; for example, _BandGain4 binds
                    // to ExistingBands[3].
                    _BandGain1.DataContext = this._listeningExperienceClient.GalmerexRenderClient._GalmerexEqualizerClient.ExistingBands[0];
                    _BandGain2.DataContext = this._listeningExperienceClient.GalmerexRenderClient._GalmerexEqualizerClient.ExistingBands[1];
                    _BandGain3.DataContext = this._listeningExperienceClient.GalmerexRenderClient._GalmerexEqualizerClient.ExistingBands[2];
                    _BandGain4.DataContext = this._listeningExperienceClient.GalmerexRenderClient._GalmerexEqualizerClient.ExistingBands[3];
                    _BandGain5.DataContext = this._listeningExperienceClient.GalmerexRenderClient._GalmerexEqualizerClient.ExistingBands[4];
                    _BandGain6.DataContext = this._listeningExperienceClient.GalmerexRenderClient._GalmerexEqualizerClient.ExistingBands[5];
                    _BandGain7.DataContext = this._listeningExperienceClient.GalmerexRenderClient._GalmerexEqualizerClient.ExistingBands[6];
                    _BandGain8.DataContext = this._listeningExperienceClient.GalmerexRenderClient._GalmerexEqualizerClient.ExistingBands[7];
                    _BandGain9.DataContext = this._listeningExperienceClient.GalmerexRenderClient._GalmerexEqualizerClient.ExistingBands[8];
                    _BandGain10.DataContext = this._listeningExperienceClient.GalmerexRenderClient._GalmerexEqualizerClient.ExistingBands[9];
                }

                _equalizerText.DataContext = this._listeningExperienceClient;

                this.comboProfiles.DataContext = this._listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector;

                // Deferred to idle priority, so comboPresetChanging stays null and selection
                // changes are ignored while the view loads. Afterwards the flag becomes false and
                // the list is filled from the profile map.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
                {
                    comboPresetChanging = false;
                    this.UpdateEqProfilesDropdown();
                }));
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.ListeningExperience.Connect()", Severity.Error, "Failed to initialize handler", e);
                // A failure is logged, but Connect still reports success.
                return true;
            }

            return true;
        }

        private void UserChangedSlider()
        {
            // Acts only when idle. While a preset is being applied (true) or Custom is being
            // selected programmatically (null), slider messages change nothing.
            if (comboPresetChanging == false)
            {
                // User Preset does not get added by the drop down, so add it manually
                if (!comboProfiles.Items.Contains(HpLocalizableStrings.NamedStrings.Custom))
                {
                    comboProfiles.Items.Add(HpLocalizableStrings.NamedStrings.Custom);
                    _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.AddItem(HpLocalizableStrings.NamedStrings.Custom);
                    // Custom gets profile ID 200 in the map. The Contains check above keeps it
                    // from being added to all three places twice.
                    _listeningExperienceClient.GalmerexRenderClient._EQProfileMap.Add(HpLocalizableStrings.NamedStrings.Custom, (ushort)200);
                }

                // Null makes comboProfiles_SelectionChanged skip this selection, so Custom is not
                // removed again and the selector is left unchanged.
                comboPresetChanging = null;
                comboProfiles.SelectedItem = HpLocalizableStrings.NamedStrings.Custom;
                comboPresetChanging = false;
            }
        }

        private void UpdateEqProfilesDropdown()
        {
            // -1 marks that no listed profile matches the selector's current ID.
            var index = -1;
            comboProfiles.Items.Clear();

            foreach (var pair in _listeningExperienceClient.GalmerexRenderClient._EQProfileMap)
            {
                // Profiles with IDs 14 and 15 are left out of the drop-down.
                if (pair.Value != 14 && pair.Value != 15)
                {
                    comboProfiles.Items.Add(pair.Key);
                    // Example: the map {A:1, B:14, C:3} with current ID 3 gives the items [A, C]
                    // and index 1.
                    if (_listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.CurrentEQProfileID() == pair.Value)
                    {
                        // The profile in use is pair.Value, so set the drop down profile to that
                        index = comboProfiles.Items.Count - 1;
                    }
                }
            }

            // With no match, the first item is selected. Setting the index also raises
            // comboProfiles_SelectionChanged whenever the flag is not null.
            comboProfiles.SelectedIndex = index < comboProfiles.Items.Count && index != -1 ? index : 0;
        }

        private void ChangeEqPreset(bool isHeadphones)
        {
            try
            {
                // The selector's headphone flag is set first, then the selector's resulting
                // selected item is copied to the drop-down.
                _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.IsHeadphones = isHeadphones;
                comboProfiles.SelectedItem = _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.SelectedItem;
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.ListeningExperience.ChangeEqPreset()", Severity.Error, "Failed to set user defined preset", e);
                // On failure, the first profile is shown instead.
                comboProfiles.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Allow the drop box to select a new profile and apply that to the equalizer.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboProfiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null flag is ignored, and so is an empty selection such as the one Items.Clear
            // produces.
            if (comboPresetChanging != null && comboProfiles.SelectedItem != null)
            {
                // Any handled choice drops the temporary Custom entry from the drop-down, the
                // selector and the map together, so the three stay consistent.
                if (comboProfiles.Items.Contains(HpLocalizableStrings.NamedStrings.Custom))
                {
                    comboProfiles.Items.Remove(HpLocalizableStrings.NamedStrings.Custom);
                    _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.RemoveItem(HpLocalizableStrings.NamedStrings.Custom);
                    _listeningExperienceClient.GalmerexRenderClient._EQProfileMap.Remove(HpLocalizableStrings.NamedStrings.Custom);
                }
                // Set to true while the selector applies the choice, so slider messages raised
                // meanwhile don't switch back to Custom.
                comboPresetChanging = true;

                if (comboProfiles.Items.Count > 0)
                {
                    // The selector takes the profile by its display string.
                    _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.SelectedItem = comboProfiles.SelectedItem.ToString();
                }
                comboPresetChanging = false;
            }
        }

        /// <summary>
        /// Event to restore the block to its default values.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDefaultProfile_Click(object sender, RoutedEventArgs e)
        {
            this.ResetDefaults();
        }

        /// <summary>
        /// Event to launch a dialog to save the current EQ block settings under a custom preset name.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _saveButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bool? answer;
                // The dialog is owned by this control's window. It is handed to the selector,
                // together with SetProfileSettings as the callback, before OnEQSaveSettings runs.
                SaveEqProfile saveBox = new SaveEqProfile();
                saveBox.Owner = Window.GetWindow(this);

                this._listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.PresetDialog = saveBox;
                this._listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.PresetCallback = saveBox.SetProfileSettings;
                answer = this._listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.OnEQSaveSettings();

                // On true, the selector's now-selected item is added as a new drop-down entry.
                if (answer == true)
                {
                    comboProfiles.Items.Add(this._listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.SelectedItem);
                }

                // Any non-null result selects the selector's item, raises SelectedItem for its
                // bindings and removes Custom from all three places. A null result leaves
                // everything as it was.
                if (answer != null)
                {
                    comboProfiles.SelectedItem = this._listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.SelectedItem;
                    _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.FirePropertyChanged("SelectedItem");
                    comboProfiles.Items.Remove(HpLocalizableStrings.NamedStrings.Custom);
                    _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.RemoveItem(HpLocalizableStrings.NamedStrings.Custom);
                    _listeningExperienceClient.GalmerexRenderClient._EQProfileMap.Remove(HpLocalizableStrings.NamedStrings.Custom);
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.ListeningExperience._saveButton_Click()", Severity.Error, ex);
            }
        }

        /// <summary>
        /// Resets the UI to its default values.
        /// </summary>
        public void ResetDefaults()
        {
            try
            {
                // Needs Connect to have run and at least one profile listed; otherwise nothing
                // happens.
                if (_listeningExperienceClient != null && comboProfiles.Items.Count > 0)
                {
                    // The first drop-down entry is the default. Selecting it here, then setting
                    // the selector and raising SelectedItem, leaves both sides on the same profile
                    // even when the selection handler skipped the change.
                    comboProfiles.SelectedItem = comboProfiles.Items[0].ToString();
                    _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.SelectedItem = comboProfiles.Items[0].ToString();
                    _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.FirePropertyChanged("SelectedItem");
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecordingExperienceClientHandler.ResetDefaults()", Severity.Error, ex);
            }
        }        
    }
}
