using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Mediator;
using SmartAudio.Core.WinSDKHelpers;

using SmartAudio.Core.Client.GalmerexRender;
using SmartAudio.Briveria.Core.Resources.Themes.Templates.Controls;
using HpLocalizableStrings = SmartAudio.HP.HpLocalizableStrings;
using SmartAudio.DTS;
using Action = System.Action;


namespace SmartAudio.ZALMETOR.Client.ListeningExperience
{
  /// <summary>
  /// Interaction logic for EqualizerHandlerDts.xaml
  /// </summary>
  public partial class EqualizerHandlerDts : SmartAudio.Core.Handler
  {
    #region Private Member Variables
    private ListeningExperienceClient _listeningExperienceClient;
    private DtsPresetListClient _dtsPresets;
    /// <summary>
    /// There are three states. null means UserChangedSlider is selecting Custom itself, so
    /// SelectionChanged ignores it. true means a preset is being applied programmatically, and
    /// false means idle. It stays null until the idle dispatch in Connect, so slider changes before
    /// then are not turned into Custom.
    /// </summary>
    private bool? comboPresetChanging = null; // when changing profile selection, set in process
    public EqualizerPlugin _equalizerClient;
    #endregion

    #region Constructors
    /// <summary>
    /// constructor
    /// </summary>
    public EqualizerHandlerDts()
      : base("Audio Enhancement Handler")
    {
      try
      {
        InitializeComponent();
        gridDtsEqualizer.DataContext = ClientManager.Instance.Configuration.EnableDTSFiveBandEqualizer;
      }
      catch (System.Exception e)
      {
        SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.OutputPage.EqualizerHandlerDts()", Severity.Error, e);
      }
      
    }

    #endregion


    #region Public Methods
    /// <summary>
    /// on connecting to the listening experience client
    /// </summary> 
    public override bool Connect(object objectToConnect)
    {
      try
      {
      try{
      _listeningExperienceClient = objectToConnect as ListeningExperienceClient;
      this.DataContext = _listeningExperienceClient;
      }
      catch (System.Exception e)
      {
        SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.OutputPage.EqualizerHandlerDts.Connect()", Severity.Error, "Failed to initialize handler", e);
      }

      _equalizerClient = new EqualizerPlugin();
      _listeningExperienceClient = objectToConnect as ListeningExperienceClient;
      // register for changing EQ preset
      ClientManager.Instance.Mediator.Register(Messages.EqualizeFromPreset,
        (object param) => { ChangeEqPreset((bool)param); });

      ClientManager.Instance.Mediator.Register(Messages.MuteDevicesAndSetHeadphones,
       (object param) => { UpdateForEndpointChange((bool)param); });

      ClientManager.Instance.Mediator.Register(Messages.EqualizeReset,
        (object param) => { ResetSliderValue(); });

      ClientManager.Instance.Mediator.Register(Messages.UserChangedEqualizer,
        (object param) => { UserChangedSlider(); });

      _equalizerClient._sliderBindings._band1Binding.AlternateColor = 1;
      _equalizerClient._sliderBindings._band2Binding.AlternateColor = 1;
      _equalizerClient._sliderBindings._band3Binding.AlternateColor = 1;
      _equalizerClient._sliderBindings._band4Binding.AlternateColor = 1;
      _equalizerClient._sliderBindings._band5Binding.AlternateColor = 1;
      _dtsPresets = new DtsPresetListClient();

      SetSliderContext();
      //set data contexts
      _equalizerText.DataContext = _listeningExperienceClient;
      comboProfiles.DataContext = _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector;

      // This is deferred to ApplicationIdle so the dropdown is filled after loading finishes. The
      // Custom logic only becomes active once this has run.
      Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new Action(() =>
      {
        comboPresetChanging = false; // to update this we need to b/c we're calling ChangeEqPreset() in nonGUI thread                                    
        UpdateEqProfilesDropdown();    
      }));

      // The grid is given a bool context that is true unless the engine status is -1.
      gridEq.DataContext = (int)DTSEqualizer._dtsEqStatus != -1;
      }
      catch (System.Exception ex)
      {
        SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.OutputPage.EqualizerHandlerDts.Connect()", Severity.Error, "Failed to initialize handler", ex);
      }
      return true;
    }

    /// <summary>
    /// when slider is changed, add custom to dropdown list
    /// </summary>
    private void UserChangedSlider()
    {
      // Only a user slider change while idle adds and selects Custom. Changes made while a preset
      // is being applied are ignored.
      if (comboPresetChanging == false)
      {     
        try
        {
          //add custom
          if (!comboProfiles.Items.Contains(HpLocalizableStrings.NamedStrings.Custom))
          {
            comboProfiles.Items.Add(HpLocalizableStrings.NamedStrings.Custom);
            _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.AddItem(HpLocalizableStrings.NamedStrings.Custom);  
            // 200 is the profile id that stands for Custom. UpdateEqProfilesDropdown checks for
            // the same number.
            _listeningExperienceClient.GalmerexRenderClient._EQProfileMap.Add(HpLocalizableStrings.NamedStrings.Custom, 200);  
          }
   
        // Setting null first makes the SelectionChanged raised by the next lines skip itself, so
        // Custom is not removed again straight away.
        comboPresetChanging = null;
        
        if (comboProfiles.SelectedItem != null)
          _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.SelectedItem = comboProfiles.SelectedItem.ToString();
        
        comboProfiles.SelectedItem = HpLocalizableStrings.NamedStrings.Custom;
      
      }
      catch (System.Exception e)
      {
        SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.OutputPage.UserChangedSlider()", Severity.Error, e);
      }
        comboPresetChanging = false;
     }
    
   }

    /// <summary>
    /// converts from the Callario profile names to the presets shown in the dropdown menu
    /// </summary>
    /// <returns></returns>
    private string ConvertName(string name)
    {
      switch (name)
      {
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
          return GalmerexRenderLocalizableStrings.NamedStrings.NoneLabel;

      }
      return string.Empty;
    }
    /// <summary>
    /// used to initialize the dropdown list
    /// </summary>
    private void UpdateEqProfilesDropdown()
    {
      int sel = -1;
      if (comboProfiles.Items.Contains(HpLocalizableStrings.NamedStrings.Custom))
      {
        _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.RemoveItem(HpLocalizableStrings.NamedStrings.Custom);
        _listeningExperienceClient.GalmerexRenderClient._EQProfileMap.Remove(HpLocalizableStrings.NamedStrings.Custom);
      }
      comboProfiles.Items.Clear();

      string galmerexName;
      foreach (DtsEqualizerClient e in _dtsPresets._presetList)
      {
        galmerexName = ConvertName(e.ProfileName);
        // Names without a localized label, such as user presets, are shown as stored.
        comboProfiles.Items.Add(galmerexName != string.Empty ? galmerexName : e.ProfileName);
        // The saved profile is matched by id, since positions may change when the list is rebuilt.
        if (sel == -1 && _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.CurrentEQProfileID() == e.ProfileId)
        {
          sel = comboProfiles.Items.Count - 1;
        }
      }

      // A saved Custom state (id 200) restores Custom instead of selecting a preset.
      if (_listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.CurrentEQProfileID() == 200)
      {
        UserChangedSlider();  
        return;
      }
      comboProfiles.SelectedIndex = (sel != -1) ? sel : 0;  
    }

    /// <summary>
    /// updates data contexts when device is changed
    /// </summary>
    /// <param name="isHeadphone"></param>
    private void UpdateForEndpointChange(bool isHeadphone)
    {
      // Contexts are detached and reattached so the sliders rebind after the device changes.
      ClearSliderContext();

      _equalizerClient._sliderBindings._band1Binding.AlternateColor = 1;
      _equalizerClient._sliderBindings._band2Binding.AlternateColor = 1;
      _equalizerClient._sliderBindings._band3Binding.AlternateColor = 1;
      _equalizerClient._sliderBindings._band4Binding.AlternateColor = 1;
      _equalizerClient._sliderBindings._band5Binding.AlternateColor = 1;
     
      SetSliderContext();
    }

    /// <summary>
    /// used when the device is changed to workaround an issue where dts clears out its registry keys
    /// prompting this being called twice in rapid success will crash the application
    /// </summary>
    private void ResetSliderValue()
    {
      //b/c we're calling the ChangeEqPreset function, don't automatically set to custom
      comboPresetChanging = true;
      ClearSliderContext();
    
      //if we have no preset selected, use default values
      if (comboProfiles.SelectedIndex != -1 && !comboProfiles.SelectedItem.ToString().Contains( HpLocalizableStrings.NamedStrings.Custom))
      { 
        // Values go to the sliders with their contexts detached. Reattaching them afterwards
        // refreshes the display.
        _equalizerClient._audioEqualizer._slider100Hz.SetVolume(_dtsPresets._presetList[comboProfiles.SelectedIndex]._dtsEq[0]);
        _equalizerClient._audioEqualizer._slider300Hz.SetVolume(_dtsPresets._presetList[comboProfiles.SelectedIndex]._dtsEq[1]);
        _equalizerClient._audioEqualizer._slider1KHz.SetVolume(_dtsPresets._presetList[comboProfiles.SelectedIndex]._dtsEq[2]);
        _equalizerClient._audioEqualizer._slider3KHz.SetVolume(_dtsPresets._presetList[comboProfiles.SelectedIndex]._dtsEq[3]);
        _equalizerClient._audioEqualizer._slider10KHz.SetVolume(_dtsPresets._presetList[comboProfiles.SelectedIndex]._dtsEq[4]);
      }
      else  
      {
        DtsEqualizerClient client = null;
        if (AudioEnhancement._isHeadphone)
        {
          // 15 holds the headphone custom gains and 14 the speaker ones. These are the same keys
          // WriteSliderRegKey writes.
          client = new DtsEqualizerClient(15);
        }
        else
        {
          client = new DtsEqualizerClient(14);
        }
  
        _equalizerClient._audioEqualizer._slider100Hz.SetVolume(client._dtsEq[0]);
        _equalizerClient._audioEqualizer._slider300Hz.SetVolume(client._dtsEq[1]);
        _equalizerClient._audioEqualizer._slider1KHz.SetVolume(client._dtsEq[2]);
        _equalizerClient._audioEqualizer._slider3KHz.SetVolume(client._dtsEq[3]);
        _equalizerClient._audioEqualizer._slider10KHz.SetVolume(client._dtsEq[4]);
     
      }

      SetSliderContext();
      comboPresetChanging = false;
    }

    /// <summary>
    /// Changes equalizer sliders to new ones when headphones are plugged in/out
    /// </summary>
    /// <param name="isHeadphones">whether the preferred eq should be for headphones or not</param>
    private void ChangeEqPreset(bool isHeadphones)
    {
      try
      {
        // set the item selector to change the EQs that we get in the ProfileIDChanged handler
        _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.IsHeadphones = isHeadphones;
        // changing the selection syncs us with the item selector's order - the one from the client
        comboProfiles.SelectedItem = _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.SelectedItem;
      }
      catch (System.Exception e)
      {
        SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.OutputPage.EqualizerHandlerDts.ChangeEqPreset()", Severity.Error, "Failed to set user defined preset", e);
        // On failure the first entry is selected, which is treated as the factory default.
        comboProfiles.SelectedIndex = 0;
      }
    }

    /// <summary>
    /// event handler for dropdown box
    /// </summary>
    private void comboProfiles_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
      //if we're changing it here,u want to call the ChangeEqPreset so we shouldn't set it to custom
      if (comboPresetChanging!= null && comboProfiles.SelectedItem != null)
      {
        // if custom takes out of list since user can't change profiles while in custom
        if (comboProfiles.Items.Contains(HpLocalizableStrings.NamedStrings.Custom))
      {
        // Removing Custom here means picking any real preset drops it until the sliders are moved
        // again.
        comboProfiles.Items.Remove(HpLocalizableStrings.NamedStrings.Custom);
        _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.RemoveItem(HpLocalizableStrings.NamedStrings.Custom);
        _listeningExperienceClient.GalmerexRenderClient._EQProfileMap.Remove(HpLocalizableStrings.NamedStrings.Custom);
      }
      
        // This marks the slider updates below as programmatic, so UserChangedSlider does not flip
        // the combo back to Custom.
        comboPresetChanging = true; 
        if (comboProfiles.Items.Count > 0)
      {
        // update profile selector
        _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.SelectedItem = comboProfiles.SelectedItem.ToString();
       
        ClearSliderContext();

        // This relies on the combo index matching _presetList, which holds once Custom has been
        // removed above.
        _equalizerClient._audioEqualizer._slider100Hz.SetVolume(_dtsPresets._presetList[comboProfiles.SelectedIndex]._dtsEq[0]);
        _equalizerClient._audioEqualizer._slider300Hz.SetVolume(_dtsPresets._presetList[comboProfiles.SelectedIndex]._dtsEq[1]);
        _equalizerClient._audioEqualizer._slider1KHz.SetVolume(_dtsPresets._presetList[comboProfiles.SelectedIndex]._dtsEq[2]);
        _equalizerClient._audioEqualizer._slider3KHz.SetVolume(_dtsPresets._presetList[comboProfiles.SelectedIndex]._dtsEq[3]);
        _equalizerClient._audioEqualizer._slider10KHz.SetVolume(_dtsPresets._presetList[comboProfiles.SelectedIndex]._dtsEq[4]);

        SetSliderContext();
      }
      
      comboPresetChanging = false; 
      }
    }

    /// <summary>
    /// set data contexts to none to update
    ///  </summary>
    private void ClearSliderContext()
    {
      _EqBandGain1.DataContext = null;
      _EqBandGain2.DataContext = null;
      _EqBandGain3.DataContext = null;
      _EqBandGain4.DataContext = null;
      _EqBandGain5.DataContext = null;
    }

    /// <summary>
    /// attaches data contexts to sliders to update to proper value
    /// </summary>
    private void SetSliderContext()
    {
      _EqBandGain1.DataContext = _equalizerClient._sliderBindings._band1Binding;
      _EqBandGain2.DataContext = _equalizerClient._sliderBindings._band2Binding;
      _EqBandGain3.DataContext = _equalizerClient._sliderBindings._band3Binding;
      _EqBandGain4.DataContext = _equalizerClient._sliderBindings._band4Binding;
      _EqBandGain5.DataContext = _equalizerClient._sliderBindings._band5Binding;
    }
    /// <summary>
    /// resets user defined profiles to factory defaults
    /// </summary>
    private void btnDefaultProfile_Click(object sender, RoutedEventArgs e)
    {
      ResetDefaults();
    }

    /// <summary>
    /// deletes user defined profile by showing dialog
    /// </summary>
    private void btnDeleteProfile_Click(object sender, RoutedEventArgs e)
    {
      DeleteEqProfile deleteProfile = new DeleteEqProfile() { Owner = Window.GetWindow(this) };
      // The selector shows this dialog and reports back through the callback. Both must be set
      // before OnEQDeletePreset.
      _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.PresetDialog = deleteProfile;
      _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.PresetCallback = deleteProfile.SetProfileSettings;
     
      _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.OnEQDeletePreset();
    }

    public void ResetDefaults()
    {
      try
      {
        //Null guard
        if (_listeningExperienceClient != null && comboProfiles.Items.Count > 0)
        {
          // Items[0] is treated as the factory default preset.
          comboProfiles.SelectedItem = comboProfiles.Items[0].ToString();
          _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.SelectedItem = comboProfiles.Items[0].ToString();

          // This could be an issue if any UI stuff stays binded to the EQProfileSelector
          _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.FirePropertyChanged("SelectedItem");

          //Update the controls to show the new profile
          SetSliderContext();
        }
      }
      catch (System.Exception e)
      {
        SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.OutputPage.EqualizerHandlerDts.ResetDefaults()", Severity.Error, e);
      }
    }

    /// <summary>
    /// adds to the EQ profiles
    /// </summary>
    private void _saveButton_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        SaveEqProfile saveProfile = new SaveEqProfile() { Owner = Window.GetWindow(this) };
        _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.PresetDialog = saveProfile;
        _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.PresetCallback = saveProfile.SetProfileSettings;
      
        bool? result = _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.OnEQSaveSettings();
        {
          // Only OK adds a new entry. Save to file just reselects the current one.
          if (result == true)
          {
            _dtsPresets.AddUserItem();
            comboProfiles.Items.Add(_listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.SelectedItem);
          }

          // true press OK. false save to file pressed. null cancel pressed.
          if (result.HasValue)
          {
            comboProfiles.SelectedItem = _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.SelectedItem;
            _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.FirePropertyChanged("SelectedItem");
          
            // After any save, Custom is removed from the combo, the selector and the profile map,
            // so they stay in sync.
            comboProfiles.Items.Remove(HpLocalizableStrings.NamedStrings.Custom);
            _listeningExperienceClient.GalmerexRenderClient._GalmerexRenderEQProfileSelector.RemoveItem(HpLocalizableStrings.NamedStrings.Custom);
            _listeningExperienceClient.GalmerexRenderClient._EQProfileMap.Remove(HpLocalizableStrings.NamedStrings.Custom);
          }
        }
      }
      catch (System.Exception ex)
      {
        SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience._saveButton_Click()", Severity.Error, ex);
      }
    }
    #endregion
  }


  /// <summary>
  /// Contains all data about DTS presets
  /// </summary>
  public class DtsPresetListClient
  {
    /// <summary>
    /// The list order must match the combo order, because handlers index _presetList with
    /// comboProfiles.SelectedIndex.
    /// </summary>
    public List<DtsEqualizerClient> _presetList = new List<DtsEqualizerClient>();
    private int _userPresetId = 100;


    /// <summary>
    /// initializes all DTS presets
    /// </summary>
    public DtsPresetListClient()
    {
      _presetList.Clear();
      int id = 0;
      DtsEqualizerClient._hive = RegistryHive.LocalMachine;

      // initialize all non user-defined profiles to the client
      while (DtsEqualizerClient.IsPresetValid(id))
      {
        // Factory presets are read as contiguous ids starting at 0. The first id with no
        // ProfileName ends the scan, so a gap hides every id after it.
        _presetList.Add(new DtsEqualizerClient(id++));
      }

      DtsEqualizerClient._hive = RegistryHive.CurrentUser;
      // initialize all user-defined profiles to the client
      // these must be in the CurrentUser hive since they are written on user events - not when admin
      while (DtsEqualizerClient.IsPresetValid(_userPresetId))
      {
        _presetList.Add(new DtsEqualizerClient(_userPresetId));
        _userPresetId++;
      }
      DtsEqualizerClient._hive = RegistryHive.LocalMachine;
    }

    /// <summary>
    /// adds item to the EQ preset list client
    /// </summary>
    public void AddUserItem()
    {
      DtsEqualizerClient._hive = RegistryHive.CurrentUser;
      _presetList.Add(new DtsEqualizerClient(_userPresetId));
      _userPresetId++;
      DtsEqualizerClient._hive = RegistryHive.LocalMachine;
    }


    public void UpdateEQ(int id)
    {
      foreach (DtsEqualizerClient e in _presetList)
      {
        if (e.ProfileId == id)
        {
          // Only the first entry with a matching id is refreshed. An unknown id does nothing.
          e.UpdateEQ();
          break;
        }
      }
    }
  }

  /// <summary>
  /// Class to hold information on DTS equalizer preset
  /// </summary>
  public class DtsEqualizerClient
  {
    #region Member Variables
    private string _profileName = string.Empty;
    private int _profileId = -1;
    private const int _FrequencyCount = 5;
    #endregion

    #region Properties
    public int ProfileId
    {
      get { return this._profileId; }
    }

    public string ProfileName
    {
      get { return this._profileName; }
    }

    #endregion

    public List<int> _dtsEq = new List<int>();

    #region Constructors
    /// <summary>
    /// Constructor for DtsEqualizerClient 
    /// Do not call for every property change!  Only on Callario property changed event.
    /// </summary>
    /// <param name="id">which profile ID</param>
    public DtsEqualizerClient(int id)
    {
      // Registry reads go through the shared static _hive, so the hive used here is whatever the
      // last caller set. The DtsPresetListClient constructor reads factory ids 0, 1, 2... under
      // the default LocalMachine and only switches to CurrentUser before reading ids from 100 up.
      ReadRegInt("SOFTWARE\\Callario\\SAEQ\\1\\" + id, "ProfileID", ref this._profileId);
      ReadRegString("SOFTWARE\\Callario\\SAEQ\\1\\" + id, "ProfileName", ref this._profileName);

      _dtsEq.Clear();

      // Bands are numbered 1 to 5 in the key path, while _dtsEq is indexed 0 to 4. Band1 lands in
      // _dtsEq[0], which feeds the 100 Hz slider.
      for (int i = 1; i <= _FrequencyCount; i++)
      {
        int val = 0;
        // If the read fails, val is left at -1 by ReadRegInt, not 0. A missing band then shows as
        // -1, or as 0 after the factory division.
        ReadRegInt("SOFTWARE\\Callario\\SAEQ\\1\\" + id + "\\Band" + i, "Gainx1001", ref val);
        // if user defined preset, don't divide
        if (id >= 100)
        {
          _dtsEq.Add(val);
        }
        else if (ProfileId == 14 || ProfileId == 15)
        {
          _dtsEq.Add(val); //dts makes a duplicate for the device_custom profiles, don't divide by 10
        }
        else
        {
          // Factory gains are stored at ten times slider scale. A stored 60 becomes 6, and integer
          // division truncates toward zero, so -15 becomes -1.
          _dtsEq.Add(val / 10);
        }
      }
    }


    /// <summary>
    /// Update profile list to get most current settings for profile id from registry
    /// </summary>
    public void UpdateEQ()
    {
      // Profiles whose ProfileID value could not be read keep -1 and are never refreshed.
      if (_profileId == -1)
      {
        return;
      }

      // This permanently switches the shared static hive to CurrentUser for every later registry
      // read or write.
      _hive = RegistryHive.CurrentUser;
      _dtsEq.Clear();

      for (int i = 1; i <= _FrequencyCount; i++)
      {
        int val = 0;
        ReadRegInt("SOFTWARE\\Callario\\SAEQ\\1\\" + this.ProfileId + "\\Band" + i, "Gainx1001", ref val);

        // if user defined preset, don't divide
        if (ProfileId >= 100)
        {
          _dtsEq.Add(val);
        }
        else
        {
          _dtsEq.Add(val / 10);
        }
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Checks whether provided preset id is valid
    /// </summary>
    /// <param name="id">id of preset</param>
    /// <returns>whether preset is valid</returns>
    public static bool IsPresetValid(int id)
    {
      string profileName = string.Empty;
      return ReadRegString("SOFTWARE\\Callario\\SAEQ\\1\\" + id, "ProfileName", ref profileName);
    }

    /// <summary>
    /// writes reg keys based on slider changes
    /// </summary>
    public static void WriteSliderRegKey(int vol, string band, bool isHeadphone)
    {
      // Slider writes always target LocalMachine and overwrite the shared hive. This can redirect
      // the next CurrentUser read made elsewhere.
      _hive = RegistryHive.LocalMachine;
      // Gainx1001 and Gainx1002 both receive the same value, and 15 or 14 is chosen by
      // isHeadphone.
      WriteRegInt("SOFTWARE\\Callario\\SAEQ\\1\\" + (isHeadphone ? "15" : "14") + "\\Band" + band, "Gainx1001", vol);
      WriteRegInt("SOFTWARE\\Callario\\SAEQ\\1\\" + (isHeadphone ? "15" : "14") + "\\Band" + band, "Gainx1002", vol);
    }

    #region Registry Helpers

    public static RegistryHive _hive = RegistryHive.LocalMachine;

    /// <summary>
    /// Reads a string from the registry
    /// </summary>
    /// <param name="key">Registry Key</param>
    /// <param name="value">Registry Setting</param>
    /// <param name="ret">Read value</param>
    /// <returns>Whether or not the read was successful</returns>
    public static bool ReadRegString(string key, string value, ref string ret)
    {
      ret = string.Empty;

      // When the key is missing from CurrentUser, the read falls through to RegistryUtils, still
      // using the CurrentUser hive.
      if (_hive == RegistryHive.CurrentUser)
      {
        RegistryKey userKey = Registry.CurrentUser.OpenSubKey(key);
        if (userKey != null)
        {
          ret = (string)userKey.GetValue(value);
          userKey.Close();

          // A present key with an absent value returns null from GetValue. null != string.Empty is
          // true, so this reports success with a null ret.
          return ret != string.Empty;
        }
      }

      return RegistryUtils.ReadString(_hive, key, value, ref ret);
    }

    /// <summary>
    /// Reads an int from the registry
    /// </summary>
    /// <param name="key">Registry Key</param>
    /// <param name="value">Registry Setting</param>
    /// <param name="ret">Read value</param>
    /// <returns>Whether or not the read was successful</returns>
    public static bool ReadRegInt(string key, string value, ref int ret)
    {
      ret = -1;

      if (_hive == RegistryHive.CurrentUser)
      {
        RegistryKey userKey = Registry.CurrentUser.OpenSubKey(key);
        if (userKey != null)
        {
          object regValue = userKey.GetValue(value);
          // A value of another registry type, such as a string, counts as unread. A stored -1 also
          // reads as a failure.
          ret = regValue is int ? (int)regValue : -1;
          userKey.Close();

          return ret != -1;
        }
      }

      return RegistryUtils.ReadInt32(_hive, key, value, ref ret);
    }

    /// <summary>
    /// Writes an int to the registry
    /// </summary>
    /// <param name="key">Registry Key</param>
    /// <param name="setting">Registry Setting</param>
    /// <param name="value">Int to write</param>
    public static void WriteRegInt(string key, string setting, object value)
    {
      // Under CurrentUser, a missing key is neither created nor written, and the method returns
      // silently.
      if (_hive == RegistryHive.CurrentUser)
      {
        RegistryKey userKey = Registry.CurrentUser.OpenSubKey(key, true);
        if (userKey != null)
        {
          userKey.SetValue(setting, value);
          userKey.Close();
          return;
        }
      }
      else
      {
        RegistryUtils.WriteInt32(_hive, key, setting, (int)value);
      }
    }


    #endregion
    #endregion



  }
}
