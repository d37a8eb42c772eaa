/*
 * Drives the equalizer settings panel. Once connected to an EffectsPageClient, it fills a preset
 * list, binds the custom-profile controls to the page's CustomProfiles object, and keeps three
 * things in step: a custom checkbox, the selector's SelectedValue (where -1 means custom) and the
 * profile dropdown. Connect must run first, because the handlers use _effectsPage.
 * OnInitializeHandler then wires the events, called either from Connect or from the first Refresh.
 * Several handlers detach and reattach their counterparts around their own writes, so a change
 * does not bounce back through propertyChanged_PropertyChanged or _customEQ_Checked. For two
 * product/vendor id pairs read from DriverAPI, profile changes also set the LED status and virtual
 * audio channel flag and commit a hardware EQ value.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Audio;
using SmartAudio.Core.AudioDriverAPI;
using System.Windows.Threading;
using Microsoft.Win32;
using SmartAudio.Talledex.Controls;

namespace SmartAudio.Talledex.Client.EffectsPage
{
    /// <summary>
    /// Interaction logic for EqualizerSettingsHandler.xaml
    /// </summary>
    ///
    public partial class EqualizerSettingsHandler : Handler
    {
        #region Initializing Handler

        /// <summary>
        /// Set at the start of OnInitializeHandler, before anything there can throw, so Refresh
        /// will not run initialization a second time even if the first pass failed partway.
        /// </summary>
        bool initialStatus = false;

        /// <summary>
        /// Last non-custom SelectedValue seen. The pid 0x33 branch of CommitEQButtonSwitch restores
        /// it when leaving the CF profile. It starts at 0 and is only ever assigned values other
        /// than -1.
        /// </summary>
        private int OldSystemEQIndex = 0; 

        /// <summary>
        /// Assigned in Connect; null until then. Every handler that touches the selector or
        /// profiles reads it without a null check, except the name-box TextChanged handler.
        /// </summary>
        private EffectsPageClient _effectsPage;
        
        /// <summary>
        /// Constructor
        /// </summary>
        public EqualizerSettingsHandler() : base("Equalizer Settings Handler")
        {
            // A failure while loading the XAML is only logged, so the handler object is still
            // created and Connect can still be called.
            try
            {
                InitializeComponent();                
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log(@"SmartAudio.Talledex.Client.EffectsPage.EqualizerSettingsHandler.EqualizerSettingsHandler()", Severity.Debug, ex);
            }
        }

        /// <summary>
        /// Initialize Values for the controls
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="audioClient"></param>
        /// <returns></returns>
        /// 
        public bool OnInitializeHandler(Object sender, AudioClient audioClient)
        {
            // Always returns true; any exception is logged and ends the wiring at the step that
            // threw.
            try
            {
                initialStatus = true;

                //Initializing ListBox containing EqualizerProfiles

                foreach (string property in _effectsPage.EqualizerSelector.ItemsCollection)
                {
                    // Each preset name from the selector becomes a styled ImageListItem in the
                    // selector's order. The list is not cleared first, so every call appends the
                    // names again.
                    ImageListItem item = new ImageListItem();
                    item.Content = property;
                    item.Style = FindResource("EqualizerPresetItem") as Style;
                    _eqProfiles.Items.Add(item);
                }
                
                // The preset list binds to the selector itself, while the add/remove buttons and
                // the name box bind to CustomProfiles. FindResource throws if a style key is
                // missing, which the catch below logs, leaving later events unwired.
                _eqProfiles.DataContext = _effectsPage.EqualizerSelector;
                _eqProfiles.Style = FindResource("WrapPanelImageListBox") as Style;
                _Decrement.DataContext = _effectsPage.CustomProfiles;
                _Increment.DataContext = _effectsPage.CustomProfiles;
                _customProfileName.DataContext = _effectsPage.CustomProfiles;
                _Decrement.Style = FindResource("CustomEQDecreaseButton") as Style;
                _customProfileName.Style = FindResource("EQCustomProfilesNameStyle") as Style;
                _Increment.Style = FindResource("CustomEQIncreaseButton") as Style;

                //CustomEQ Check box checking
                _customEQ.IsChecked = (_effectsPage.EqualizerSelector.SelectedValue == -1);
                // IsChecked is set on the line above, before the Checked handler is attached, so
                // that first assignment does not run UpdateCustomEQ. Checked and Unchecked both
                // route to the same handler, which reads IsChecked to tell them apart.
                _customEQ.Style = FindResource("CustomEQSettingsCheckBox") as Style;
                _customEQ.Checked += new RoutedEventHandler(_customEQ_Checked);
                _customEQ.Unchecked += new RoutedEventHandler(_customEQ_Checked);

                _Increment.Click += new RoutedEventHandler(_Increment_Click);
                _Decrement.Click += new RoutedEventHandler(_Decrement_Click);

                _existingCustomProfiles.DataContext = _effectsPage.CustomProfiles;
                _existingCustomProfiles.Style = FindResource("EnvironmentProfileSelector") as Style;
                _existingCustomProfiles.SelectionChanged += new SelectionChangedEventHandler(_existingCustomProfiles_SelectionChanged);

                // The panel follows outside changes to SelectedValue only when the selector
                // implements INotifyPropertyChanged.
                INotifyPropertyChanged property1 = _effectsPage.EqualizerSelector as INotifyPropertyChanged;

                if (property1 != null)
                {
                    property1.PropertyChanged += new PropertyChangedEventHandler(propertyChanged_PropertyChanged);
                }

                _Decrement.IsEnabledChanged += new DependencyPropertyChangedEventHandler(_Decrement_IsEnabledChanged);
                _Increment.IsEnabledChanged += new DependencyPropertyChangedEventHandler(_Increment_IsEnabledChanged);
                _customProfileName.TextChanged += new TextChangedEventHandler(_customProfileName_TextChanged);
                
                // IsEnabledChanged fires only on later changes, so the starting opacity is set
                // here: full when enabled, half when disabled.
                _Increment.Opacity = _Increment.IsEnabled ? 1.0 : 0.5;
                _Decrement.Opacity = _Decrement.IsEnabled ? 1.0 : 0.5;
                

                // A value of 12 or above checks the box and restores
                // CustomProfiles.OldCustomProfile. Because the Checked handler is wired by now,
                // UpdateCustomEQ runs first and sets SelectedValue to -1; a starting value of 13,
                // for example, becomes -1 before the profile is restored. Any other value except
                // -1 is stored as OldSystemEQIndex.
                if (_effectsPage.EqualizerSelector.SelectedValue >= 12)
                {
                    _customEQ.IsChecked = true;
                    _effectsPage.CustomProfiles.SelectedItem = _effectsPage.CustomProfiles.OldCustomProfile;
                }
                else if(_effectsPage.EqualizerSelector.SelectedValue != -1)
                {
                    OldSystemEQIndex = (int)_effectsPage.EqualizerSelector.SelectedValue;
                }

                // Runs the hardware switch once now and again on every OnSwitchHardwareEQ from the
                // page. On the two recognized devices, each call moves the dropdown on by one
                // step.
                CommitEQButtonSwitch();
                _effectsPage.OnSwitchHardwareEQ += CommitEQButtonSwitch;
            }
            catch (Exception e)
            {
                SmartAudioLog.Log(@"SmartAudio.Talledex.Client.EffectsPage.EqualizerSettingsHandler.Connect()", Severity.Debug, "Failed to initialize handler", e);
            }

            return true;
        }

        /// <summary>
        /// Picks the next profile step from the ids that GetPidVid writes into pid and vid. For pid
        /// 0x70, dropdown index 1 goes to 2, 2 to 3, 3 to 1, and anything else to 1. For pid 0x33,
        /// it toggles between index 1 and the previous system preset. Any other ids, including 0/0,
        /// change nothing. Setting SelectedIndex raises SelectionChanged, so
        /// _existingCustomProfiles_SelectionChanged also runs for the new name and may set the LED
        /// again and commit a hardware EQ value.
        /// </summary>
        private void CommitEQButtonSwitch()
        {
            int pid = 0;
            int vid = 0;
            SmartAudio.Core.AudioDriverAPI.DriverAPI.GetPidVid(ref pid, ref vid);

            if (pid == 0x70 && vid == 0x2AED)
            { //Device with LED light indicator
                if (_existingCustomProfiles.SelectedIndex == 3)  //Custom is selected from the Menu
                {
                   
                    SmartAudio.Core.AudioDriverAPI.DriverAPI.setVirtualAudioChannelFlag(0);  //Close the virtual channel

                    SmartAudio.Core.AudioDriverAPI.DriverAPI.setLEDStatus(2);             //Set the hardware LED indicator -- CF profile mode

                    //Move to the CF profile
                    _existingCustomProfiles.SelectedIndex = 1;
                }
                else if(_existingCustomProfiles.SelectedIndex == 1)  //CF(ReadOnly) is selected from the drop down menu
                {
                    SmartAudio.Core.AudioDriverAPI.DriverAPI.setVirtualAudioChannelFlag(1);  //Use the virtual channel

                    SmartAudio.Core.AudioDriverAPI.DriverAPI.setLEDStatus(1);                //Set the hardware LED indicator -- LOL profile mode

                    //Move to the LOL profile
                    _existingCustomProfiles.SelectedIndex = 2;
                }
                else if (_existingCustomProfiles.SelectedIndex == 2)  //LOL(ReadOnly) is selected from the drop down menu.
                {
                    SmartAudio.Core.AudioDriverAPI.DriverAPI.setLEDStatus(0);                 //Set the hardware LED indicator -- Normal profile mode

                    SmartAudio.Core.AudioDriverAPI.DriverAPI.setVirtualAudioChannelFlag(0);   //Close the virtual channel

                    //Move to the Custom Profile
                    _existingCustomProfiles.SelectedIndex = 3;
                }
                else   //Normal(ReadOnly) is selected.
                {
                    SmartAudio.Core.AudioDriverAPI.DriverAPI.setVirtualAudioChannelFlag(0);  //Close the virtual channel

                    SmartAudio.Core.AudioDriverAPI.DriverAPI.setLEDStatus(2);                 //Set the hardware LED indicator -- CF profile mode

                    //Move to the CF profile
                    _existingCustomProfiles.SelectedIndex = 1;
                }
            } 
            else  if (pid == 0x33 && vid == 0x2AED)
            {
                // Any index other than 1, including -1 when nothing is selected, jumps to CF with
                // the virtual channel on.
                if (_existingCustomProfiles.SelectedIndex != 1)
                {
                    SmartAudio.Core.AudioDriverAPI.DriverAPI.setLEDStatus(2);

                    SmartAudio.Core.AudioDriverAPI.DriverAPI.setVirtualAudioChannelFlag(1);   //Use the virtual channel

                    //Move to the CF profile
                    _existingCustomProfiles.SelectedIndex = 1;
                }
                else   //CF(ReadOnly) is selected from the drop down menu.
                {
                    // Leaving CF sets SelectedValue to a non-custom value. That raises
                    // PropertyChanged, so propertyChanged_PropertyChanged unchecks custom mode and
                    // clears CustomProfiles.SelectedItem.
                    SmartAudio.Core.AudioDriverAPI.DriverAPI.setLEDStatus(0);

                    SmartAudio.Core.AudioDriverAPI.DriverAPI.setVirtualAudioChannelFlag(0);  //Close the virtual channel

                    //Move back to the previous system EQ profile
                    _effectsPage.EqualizerSelector.SelectedValue = OldSystemEQIndex;
                }
            }
        }

        /// <summary>
        /// Mirrors SelectedValue onto the checkbox: -1 checks it, and any other value unchecks it.
        /// Changing IsChecked fires _customEQ_Checked, which detaches this handler while it writes
        /// SelectedValue, so the exchange stops after one round.
        /// </summary>
        private void propertyChanged_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedValue" && _eqProfiles != null && _customEQ != null)
            {
                
                if (_effectsPage.EqualizerSelector.SelectedValue == -1)
                {
                    if (_customEQ.IsChecked == false)
                        _customEQ.IsChecked = true; 
                }
                else
                {
                    /* checking customEQ checkbox */
                    if (_effectsPage.EqualizerSelector.SelectedValue != -1 && _customEQ.IsChecked == true)

                        _customEQ.IsChecked = false; 
                }


                // An empty string is this panel's marker for no custom profile.
                // FirePropertyChanged tells any bindings on CustomProfiles that the selection was
                // cleared.
                if (_customEQ.IsChecked == false && _customEQ.IsChecked != null)
                {
                    _effectsPage.CustomProfiles.SelectedItem = "";
                    _effectsPage.CustomProfiles.FirePropertyChanged("SelectedItem");
               
                }

            }


            // Runs on every property change, not only SelectedValue, and records the current
            // preset whenever it is not custom.
            if (_effectsPage.EqualizerSelector.SelectedValue != -1)
            {
              
                OldSystemEQIndex = (int)_effectsPage.EqualizerSelector.SelectedValue;

            }
        }


        /// <summary>
        /// Connect with the EffectsPage
        /// </summary>
        /// <param name="objectToConnect"></param>
        /// <returns></returns>
        public override bool Connect(object objectToConnect) 
        {
            // Returns false only when the argument is not an EffectsPageClient. An exception is
            // logged and the method still returns true.
            try
            {
                base.Connect(objectToConnect);

                _effectsPage = objectToConnect as EffectsPageClient;

                if (_effectsPage == null)
                {
                    return false;
                }

                // The band editor shares the same page object and reports band edits through
                // OnSelectCustomEQ, which forces custom mode.
                _bandSettings.Connect(_effectsPage);
                _bandSettings.OnSelectCustomEQ += new SelectCustomEQHandler(_bandSettings_OnSelectCustomEQ);

                // When _areTargetCallarioDevicesPresent is -1, initialization waits for the first
                // Refresh, where initialStatus is still false.
                if (SmartAudio.Core.AudioDriverAPI.DriverAPI._areTargetCallarioDevicesPresent != -1)                
                    OnInitializeHandler(this, AudioClient);  
                

                
            }
            catch (Exception e)
            {
                SmartAudioLog.Log(@"SmartAudio.Talledex.Client.EffectsPage.EqualizerSettingsHandler.Connect()", Severity.Debug, "Failed to initialize handler", e);
            }

            return true;
        }

        /// <summary>
        /// Switches to custom EQ mode when a band is changed
        /// </summary>
        /// <param name="index"></param>
        /// 

        void _bandSettings_OnSelectCustomEQ(int index)
        {
            
            // Detaches the selector, dropdown and Checked handlers before forcing custom mode.
            // Otherwise UpdateCustomEQ would put the saved Settings profile back into the dropdown
            // just as it is cleared here. Removing with a new delegate works because delegates
            // compare equal by target and method.
            INotifyPropertyChanged property = _effectsPage.EqualizerSelector as INotifyPropertyChanged;

            if (property != null)
            {
                property.PropertyChanged -= new PropertyChangedEventHandler(propertyChanged_PropertyChanged);
            }

            _customEQ.Checked -= new RoutedEventHandler(_customEQ_Checked);
            _existingCustomProfiles.SelectionChanged -= new SelectionChangedEventHandler(_existingCustomProfiles_SelectionChanged);
            
            _customEQ.IsChecked = true;
            _effectsPage.CustomProfiles.SelectedItem = "";
            _effectsPage.CustomProfiles.NewProfileName = "";
            _effectsPage.CustomProfiles.FirePropertyChanged("SelectedItem");
            _effectsPage.CustomProfiles.FirePropertyChanged("NewProfileName");
            // This runs with propertyChanged_PropertyChanged detached, so OldSystemEQIndex keeps
            // the preset that was active before the band edit.
            _effectsPage.EqualizerSelector.SelectedValue = -1;

            _customEQ.Checked += new RoutedEventHandler(_customEQ_Checked);
            
            if (property != null)
            {
                property.PropertyChanged += new PropertyChangedEventHandler(propertyChanged_PropertyChanged);
            }

            _existingCustomProfiles.SelectionChanged += new SelectionChangedEventHandler(_existingCustomProfiles_SelectionChanged);
        }

        void _customEQ_Checked(object sender, RoutedEventArgs e)
        {
            // Serves both Checked and Unchecked. Passing true lets a check restore the saved
            // custom profile name.
            UpdateCustomEQ(true);
        }

        /// <summary>
        /// Update Custom EQ Mode
        /// </summary>
        /// <param name="flag"></param>
        private void UpdateCustomEQ(bool flag)
        {
            // Detached while SelectedValue is written, so propertyChanged_PropertyChanged does not
            // flip the checkbox back in response to this handler's own change.
            INotifyPropertyChanged property = _effectsPage.EqualizerSelector as INotifyPropertyChanged;

            if (property != null)
            {
                property.PropertyChanged -= new PropertyChangedEventHandler(propertyChanged_PropertyChanged);
            }
            
            if (_customEQ.IsChecked == true)
            {//custom is checked
                if (_effectsPage.EqualizerSelector.SelectedValue != -1)
                {
                    _effectsPage.EqualizerSelector.SelectedValue = -1;
                }
            }
            else if (_customEQ.IsChecked == false)
            {//if custom is unchecked
                // Unchecking returns to the selector's OldProfileValue, clears the custom profile
                // and resets the LED to 0. For example, if OldProfileValue is 4, preset 4 is
                // selected again.
                _effectsPage.EqualizerSelector.SelectedValue = _effectsPage.EqualizerSelector.OldProfileValue;

                _effectsPage.CustomProfiles.SelectedItem = "";
                _effectsPage.CustomProfiles.FirePropertyChanged("SelectedItem");

                SmartAudio.Core.AudioDriverAPI.DriverAPI.setLEDStatus(0);
            }

            if (_customEQ.IsChecked == true &&
                _effectsPage.ClientManager.Settings.SelectedCustomEQProfile.Trim().Length > 0)
            {
                // Checking custom mode puts Settings.SelectedCustomEQProfile into the dropdown,
                // but only when that name is not blank.
                if (flag) _effectsPage.CustomProfiles.SelectedItem = _effectsPage.ClientManager.Settings.SelectedCustomEQProfile;
            }

            if (property != null)
            {
                property.PropertyChanged += new PropertyChangedEventHandler(propertyChanged_PropertyChanged);
            }

            // Read after the handler is reattached. After an uncheck this stores the restored
            // preset, for example 4, while after a check SelectedValue is -1 and the stored index
            // is left alone.
            if (_effectsPage.EqualizerSelector.SelectedValue != -1)
            {
                OldSystemEQIndex = (int)_effectsPage.EqualizerSelector.SelectedValue;
            }
            
        }

        /// <summary>
        /// First keeps the checkbox in step with the dropdown, then maps the three read-only names
        /// to an LED status and, for the two recognized pids, to a hardware EQ commit value. The
        /// 0x70 and 0x33 devices use opposite commit values for CF and LOL, and Normal commits only
        /// on 0x70.
        /// </summary>
        void _existingCustomProfiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_effectsPage.CustomProfiles.SelectedItem != null && _effectsPage.CustomProfiles.SelectedItem.Trim().Length > 0 && _customEQ.IsChecked == false)
            {
                // Checked is detached so that choosing a profile does not run UpdateCustomEQ,
                // which would replace the chosen name with the saved Settings profile.
                // SelectedValue is set to -1 directly instead.
                _customEQ.Checked -= new RoutedEventHandler(_customEQ_Checked);
                _customEQ.IsChecked = true;

                _effectsPage.EqualizerSelector.SelectedValue = -1;

                _customEQ.Checked += new RoutedEventHandler(_customEQ_Checked);

            }
            else if ((_effectsPage.CustomProfiles.SelectedItem == null || _effectsPage.CustomProfiles.SelectedItem.Trim().Length == 0) && _customEQ.IsChecked == true)
            {
                // Clearing the selection while in custom mode unchecks the box. That runs
                // UpdateCustomEQ and returns to the previous preset.
                _customEQ.IsChecked = false;
            }

            // Names other than the three read-only ones leave the LED and hardware EQ as they are.
            if (_effectsPage.CustomProfiles.SelectedItem == "CF(ReadOnly)")
            {
                SmartAudio.Core.AudioDriverAPI.DriverAPI.setLEDStatus(2);

                int pid = 0;
                int vid = 0;
                SmartAudio.Core.AudioDriverAPI.DriverAPI.GetPidVid(ref pid, ref vid);
                
                if (pid == 0x70 && vid == 0x2AED)
                {
                    _effectsPage.CommitHWEQChanged(0);
                }
                else if (pid == 0x33 && vid == 0x2AED)
                {
                    _effectsPage.CommitHWEQChanged(1);
                }
            }
            else if (_effectsPage.CustomProfiles.SelectedItem == "LOL(ReadOnly)")
            {
                SmartAudio.Core.AudioDriverAPI.DriverAPI.setLEDStatus(1);

                int pid = 0;
                int vid = 0;
                SmartAudio.Core.AudioDriverAPI.DriverAPI.GetPidVid(ref pid, ref vid);
                
                if (pid == 0x70 && vid == 0x2AED)
                {
                    _effectsPage.CommitHWEQChanged(1);
                }
                else if (pid == 0x33 && vid == 0x2AED)
                {
                    _effectsPage.CommitHWEQChanged(0);
                } 
            }
            else if (_effectsPage.CustomProfiles.SelectedItem == "Normal(ReadOnly)")
            {
                SmartAudio.Core.AudioDriverAPI.DriverAPI.setLEDStatus(0);

                int pid = 0;
                int vid = 0;
                SmartAudio.Core.AudioDriverAPI.DriverAPI.GetPidVid(ref pid, ref vid);

                if (pid == 0x70 && vid == 0x2AED)
                {
                    _effectsPage.CommitHWEQChanged(0);
                }
                
            }
           
        }

        private void _customProfileName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Copies every edit into NewProfileName and raises IsAdditionAvailable, so bindings
            // that depend on the typed name can update.
            if (_effectsPage != null)
            {
                _effectsPage.CustomProfiles.NewProfileName = _customProfileName.Text;
                _effectsPage.CustomProfiles.FirePropertyChanged("IsAdditionAvailable");
            }
        }

        void _Increment_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            _Increment.Opacity = _Increment.IsEnabled ? 1.0 : 0.5;
        }

        void _Decrement_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Same opacity rule as at initialization: half when disabled, full when enabled.
            _Decrement.Opacity = _Decrement.IsEnabled ? 1.0 : 0.5;
        }

        private void _Decrement_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Removal needs a non-blank string item with a valid index. Any exception,
                // including one from a missing selection, is logged.
                string profileName = _existingCustomProfiles.SelectedItem as string;

                if (profileName.Trim().Length == 0)
                {//returns
                    return;
                }

                if (_existingCustomProfiles.SelectedIndex == -1)
                {
                    return;
                }

                // The three read-only profiles are never removed.
                if(profileName == "CF(ReadOnly)" || profileName == "LOL(ReadOnly)" || profileName == "Normal(ReadOnly)")
                {
                    return;
                }

                // Removes by the dropdown's position, not by name, then clears both the selection
                // and the typed name.
                _effectsPage.CustomProfiles.RemoveBand(_existingCustomProfiles.SelectedIndex);
                _effectsPage.CustomProfiles.SelectedItem = "";
                _effectsPage.CustomProfiles.NewProfileName = "";
                _effectsPage.CustomProfiles.FirePropertyChanged("NewProfileName");                
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log(@"SmartAudio.Talledex.Client.EffectsPage.EqualizerSettingsHandler._Decrement_Click()", Severity.Debug, "Failed to delete ", ex);
            }
        }

        private void _Increment_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string profileName = _effectsPage.CustomProfiles.NewProfileName;

                // Blank or whitespace-only names are ignored. Otherwise the name is added, made
                // the current profile and cleared from the name box.
                if (profileName.Trim().Length == 0)
                {//returns
                    return;
                }
                
                _effectsPage.CustomProfiles.AddCustom(profileName);
                _effectsPage.CustomProfiles.SetCurrentProfile(profileName);
                _effectsPage.CustomProfiles.NewProfileName = "";
                _effectsPage.CustomProfiles.FirePropertyChanged("NewProfileName");                
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log(@"SmartAudio.Talledex.Client.EffectsPage.EqualizerSettingsHandler._Decrement_Click()", Severity.Debug, "Failed to add new profile", ex);
            }
        }

        public override void Refresh()
        {
            try
            {
                // Until initialization has run, Refresh reloads the page values and band settings,
                // initializes, and returns without touching the LED.
                if (!initialStatus)
                {
                    _effectsPage.RefreshValues();
                    _bandSettings.Refresh();
                    OnInitializeHandler(this, AudioClient);
                    return;
                }

                int pid = 0;
                int vid = 0;
                SmartAudio.Core.AudioDriverAPI.DriverAPI.GetPidVid(ref pid, ref vid);
                
                //No device detected, no LED indicator to light
                if (pid == 0 && vid == 0)
                {
                    return;
                }

                // In custom mode the LED follows the selected read-only name: CF gives 2, LOL
                // gives 1, and anything else gives 0. With a preset selected it is always 0. This
                // path sends no hardware EQ commit or virtual channel flag.
                if (_effectsPage.EqualizerSelector.SelectedValue == -1)
                {
                    if (_effectsPage.CustomProfiles.SelectedItem == "CF(ReadOnly)")
                    {
                        SmartAudio.Core.AudioDriverAPI.DriverAPI.setLEDStatus(2);
                    }
                    else if (_effectsPage.CustomProfiles.SelectedItem == "LOL(ReadOnly)")
                    {
                        SmartAudio.Core.AudioDriverAPI.DriverAPI.setLEDStatus(1);
                    }
                    else
                    {
                        SmartAudio.Core.AudioDriverAPI.DriverAPI.setLEDStatus(0);
                    }
                }
                else
                {
                    SmartAudio.Core.AudioDriverAPI.DriverAPI.setLEDStatus(0);
                }

            }
            catch (Exception ex)
            {
                SmartAudioLog.Log(@"EqualizerSettingsHandler::Refresh()", Severity.Debug, ex);
            }
        }
       
        #endregion     
    }
}
