namespace SmartAudio.ZALMETOR.Client.ListeningExperience
{
    using SmartAudio.Core;
    using HpLocalizableStrings = SmartAudio.HP.HpLocalizableStrings;
    using SmartAudio.Core.Mediator;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for EqualizerHandler.xaml
    /// </summary>
    public partial class EqualizerHandler :  Handler
    {
        /// <summary>
        /// Set in Connect; every other method except the constructor goes through it, so they all
        /// assume Connect has run with a ListeningExperienceClient.
        /// </summary>
        private ListeningExperienceClient _listeningExperienceClient;
        
        /// <summary>
        /// Tracks preset changes; null while initializing or while the selection is set directly
        /// </summary>
        private bool? comboPresetChanging = null;
        
        /// <summary>
        /// Handles the equalizer bands and the equalizer presets
        /// </summary>
        public EqualizerHandler()
            : base("Audio Enhancement Handler")
        {
            try
            {
                this.InitializeComponent();
                // The grid's DataContext is just a bool: true when the DTS five-band equalizer is
                // off, so XAML bindings on this grid see the flag, not a client object.
                this.gridCallarioEq.DataContext = !ClientManager.Instance.Configuration.EnableDTSFiveBandEqualizer;
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.EqualizerHandler()", Severity.Error, exception);
            }
        }

        /// <summary>
        /// Method to allow cross referencing client and handler
        /// </summary>
        /// <param name="objectToConnect">Client handler passes up to connect to</param>
        /// <returns>True in implementation, so Handler knows not to continue looking data context</returns>
        public override bool Connect(object objectToConnect)
        {
            try
            {
                   // Get a client reference for later use
                this._listeningExperienceClient = objectToConnect as ListeningExperienceClient;
                // Lets the client reset this page through ResetDefaults without holding a
                // reference to the handler itself.
                this._listeningExperienceClient.RestoreEqDefaults = new ListeningExperienceClient.ListeningExperienceEqualizerDefaults(this.ResetDefaults);
                // The message parameter is cast straight to bool, so EQSetPreset must always carry
                // a bool, or the cast throws inside the mediator callback.
                this._listeningExperienceClient.ClientManager.Mediator.Register(Messages.EQSetPreset, param => this.ChangeEqPreset((bool)param));
                this._listeningExperienceClient.ClientManager.Mediator.Register(Messages.ListeningExperienceProfilesChanged, param => this.UpdateEqProfilesDropdown());
                this._listeningExperienceClient.ClientManager.Mediator.Register(Messages.EqualizerSliderPositionChanged, param => this.UserChangedSlider());
               
                // Only the count being above zero is checked, yet indexes 0 to 9 are used below,
                // so a list of one to nine bands throws and the Connect catch skips the rest of
                // setup.
                if (this._listeningExperienceClient.GalmerexRenderClient._GalmerexEqualizerClient.ExistingBands.Count > 0)
                {
                    for (int count = 0; count <= 9; count++)
                    {
                        this._listeningExperienceClient.GalmerexRenderClient._GalmerexEqualizerClient.ExistingBands[count].AlternateColor = 1;
                    }

                    this._BandGain1.DataContext = this._listeningExperienceClient.GalmerexRenderClient._GalmerexEqualizerClient.ExistingBands[0];
                    this._BandGain2.DataContext = this._listeningExperienceClient.GalmerexRenderClient._GalmerexEqualizerClient.ExistingBands[1];
                    this._BandGain3.DataContext = this._listeningExperienceClient.GalmerexRenderClient._GalmerexEqualizerClient.ExistingBands[2];
                    this._BandGain4.DataContext = this._listeningExperienceClient.GalmerexRenderClient._GalmerexEqualizerClient.ExistingBands[3];
                    this._BandGain5.DataContext = this._listeningExperienceClient.GalmerexRenderClient._GalmerexEqualizerClient.ExistingBands[4];
                    this._BandGain6.DataContext = this._listeningExperienceClient.GalmerexRenderClient._GalmerexEqualizerClient.ExistingBands[5];
                    this._BandGain7.DataContext = this._listeningExperienceClient.GalmerexRenderClient._GalmerexEqualizerClient.ExistingBands[6];
                    this._BandGain8.DataContext = this._listeningExperienceClient.GalmerexRenderClient._GalmerexEqualizerClient.ExistingBands[7];
                    this._BandGain9.DataContext = this._listeningExperienceClient.GalmerexRenderClient._GalmerexEqualizerClient.ExistingBands[8];
                    this._BandGain10.DataContext = this._listeningExperienceClient.GalmerexRenderClient._GalmerexEqualizerClient.ExistingBands[9];
                }

                this._equalizerText.DataContext = this._listeningExperienceClient;
                this.comboProfiles.DataContext = this._listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector;

                // need to delay updating the combo box until after the correct
                // profile has been set and after the communication between the 
                // UI and the audio engine, so we post a message on the background
                // thread with the lowest priority so that it will wait for all the
                // other thread messages to be completed before it runes so that
                // the combo will show the right profile

                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new Action(delegate
                {
                    // Setting false here turns on UserChangedSlider and the selection handler,
                    // which both ignore events while the flag is still null during start-up.
                    this.comboPresetChanging = false;
                    this.UpdateEqProfilesDropdown();
                }));
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.Connect()", Severity.Error, "Failed to initialize handler", exception);
            }

            return true;
        }

        /// <summary>
        /// Called for every slider move. It switches the combo to the Custom entry, adding it to
        /// the combo, the selector and the profile map first if it is missing.
        /// </summary>
        private void UserChangedSlider()
        {
            // Runs only when the flag is false: null means the selection is being set in code and
            // true means a preset is being applied, and the slider moves caused by a preset must
            // not turn it into Custom.
            if (this.comboPresetChanging == false && this.comboPresetChanging != null)
            {
                // if we get here it means we are in manual mode and the user changed
                // the set EQ preset but the EQ did not change being set because it
                // was already there

                if (this.comboProfiles.Items.Contains(HpLocalizableStrings.NamedStrings.Custom) == false)
                {
                    this.comboProfiles.Items.Add(HpLocalizableStrings.NamedStrings.Custom);
                    this._listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.AddItem(HpLocalizableStrings.NamedStrings.Custom);
                    // Custom is stored under ID 200 so that it has a map entry; the three Add
                    // calls here are undone together by the matching three Remove calls in the
                    // selection and save handlers.
                    this._listeningExperienceClient.GalmerexRenderClient._EQProfileMap.Add(HpLocalizableStrings.NamedStrings.Custom, 200);
                }

                // set the preset combo directly and not through the handler
                this.comboPresetChanging = null;
                this.comboProfiles.SelectedItem = HpLocalizableStrings.NamedStrings.Custom;
                this.comboPresetChanging = false;
            }
        }
        
        /// <summary>
        /// Updates the EQ profiles dropdown from the client
        /// </summary>
        private void UpdateEqProfilesDropdown()
        {
            // The selection is taken from the engine's current profile, since positions may change
            // when the list is rebuilt.
            int selectedIndex = -1;
            this.comboProfiles.Items.Clear();

            foreach (KeyValuePair<string, ushort> profile in this._listeningExperienceClient.GalmerexRenderClient._EQProfileMap)
            {
                // Profiles with IDs 14 and 15 are never listed in the dropdown.
                if (profile.Value != 14 &&
                    profile.Value != 15)
                {
                    this.comboProfiles.Items.Add(profile.Key);

                    // The engine's current profile is matched. For example, if it is the third
                    // listed entry, selectedIndex becomes 2.
                    if (selectedIndex == -1 &&
                        profile.Value == this._listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.CurrentEQProfileID())
                    {
                        selectedIndex = this.comboProfiles.Items.Count - 1;
                    }
                }
            }

            // Falls back to the first entry when the current profile gave no position.
            this.comboProfiles.SelectedIndex = (selectedIndex == -1) ? 0 : selectedIndex;
        }

        private void ChangeEqPreset(bool isHeadphones)
        {
            try
            {
                this._listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.IsHeadphones = isHeadphones;
                // The selector picks its preset for the headphone state, and the combo then
                // follows it. This change fires comboProfiles_SelectionChanged, which writes the
                // same item back.
                this.comboProfiles.SelectedItem = this._listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.SelectedItem;
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.ChangeEqPreset()", Severity.Error, "Failed to set user defined preset", exception);
                // On any failure the first entry is shown, so the combo never stays on an item
                // that was not applied.
                this.comboProfiles.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Combo box handling when the optimization profile change
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        private void comboProfiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Null means the selection is being set in code; a null SelectedItem happens while
            // Items is cleared and rebuilt.
            if (this.comboPresetChanging != null && this.comboProfiles.SelectedItem != null)
            {
                // Leaving Custom for any other item removes Custom from all three places it was
                // added.
                if (this.comboProfiles.Items.Contains(HpLocalizableStrings.NamedStrings.Custom))
                {
                    this.comboProfiles.Items.Remove(HpLocalizableStrings.NamedStrings.Custom);
                    this._listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.RemoveItem(HpLocalizableStrings.NamedStrings.Custom);
                    this._listeningExperienceClient.GalmerexRenderClient._EQProfileMap.Remove(HpLocalizableStrings.NamedStrings.Custom);
                }

                // True while the engine applies the preset, so the slider-move messages it causes
                // are not taken as manual edits.
                this.comboPresetChanging = true;

                if (this.comboProfiles.Items.Count >= 1)
                {
                    this._listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.SelectedItem = this.comboProfiles.SelectedItem.ToString();
                }

                this.comboPresetChanging = false;
            }
        }

        private void btnDefaultProfile_Click(object sender, RoutedEventArgs e)
        {
            this.ResetDefaults();
        }

        private void btnDeleteProfile_Click(object sender, RoutedEventArgs e)
        {
            DeleteEqProfile userControl = new DeleteEqProfile();
            // The owner window lets the dialog centre on this page, as set by CenterOwner.
            userControl.Owner = Window.GetWindow(this);

            this._listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.PresetDialog = userControl;
            this._listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.PresetCallback = userControl.SetProfileSettings;
            
            // The selector shows the dialog through PresetDialog and fills it through
            // PresetCallback, so both must be set before this call.
            this._listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.OnEQDeletePreset();
        }

        private void _saveButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveEqProfile userControl = new SaveEqProfile();
                userControl.Owner = Window.GetWindow(this);

                this._listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.PresetDialog = userControl;
                this._listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.PresetCallback = userControl.SetProfileSettings;
                // True means a new preset was saved, false means an existing one was overwritten,
                // and null means the dialog was cancelled.
                bool? returnFlag = this._listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.OnEQSaveSettings();

                if (returnFlag == true)
                {
                    // Only a new name is added, so overwriting a preset leaves no duplicate in the
                    // combo.
                    this.comboProfiles.Items.Add(this._listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.SelectedItem);
                }

                if (returnFlag != null)
                {
                    this.comboProfiles.SelectedItem = this._listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.SelectedItem;
                    this._listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.FirePropertyChanged("SelectedItem");
                    // Once saved, the sliders match a named preset, so Custom is removed from the
                    // combo, the selector and the map.
                    this.comboProfiles.Items.Remove(HpLocalizableStrings.NamedStrings.Custom);
                    this._listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.RemoveItem(HpLocalizableStrings.NamedStrings.Custom);
                    this._listeningExperienceClient.GalmerexRenderClient._EQProfileMap.Remove(HpLocalizableStrings.NamedStrings.Custom);
                }
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience._saveButton_Click()", Severity.Error, exception);
            }
        }

        public void ResetDefaults()
        {
            try
            {
                // Does nothing before Connect or while the list is empty.
                if (this._listeningExperienceClient != null && this.comboProfiles.Items.Count > 0)
                {
                    // Item 0 is the default profile here; both the combo and the selector are set
                    // so the engine and the display agree.
                    this.comboProfiles.SelectedItem = this.comboProfiles.Items[0].ToString();
                    this._listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.SelectedItem = this.comboProfiles.Items[0].ToString();
                    this._listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.FirePropertyChanged("SelectedItem");
                }
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.MixerPage.RecordingExperienceClientHandler.ResetDefaults()", Severity.Error, exception);
            }
        }
    }
}
