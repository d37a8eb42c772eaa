/*
 * Keeps the user's custom equalizer profiles by name and keeps the live equalizer bands, the
 * effect settings and the stored profile list in step with that list. The constructor adds a
 * blank-named placeholder and then loads every stored profile. AddCustom(string) and RemoveBand
 * set Dirty, and Save rebuilds the store only while Dirty is set. Save runs from a five-second
 * timer, marshalled onto the UI dispatcher, and again when the application exits. Selecting a
 * named profile copies its bands into EqualizerBands and EffectsSettings and records its name in
 * the client settings, and new profiles take IDs 12 to 21.
 */
using System;
using System.Collections.Generic;
using SmartAudio.Core;
using SmartAudio.Core.Audio.Effects;
using System.Windows;
using System.Timers;
using SmartAudio.Core.Client;
using SmartAudio.Core.Audio;
using SmartAudio.HP;
using AudioDriverAPI = SmartAudio.Core.AudioDriverAPI;


namespace SmartAudio.Talledex.Client.EffectsPage
{
    public class CustomProfiles : ItemSelector<string, EQBandSettings>
	{
        private EffectsPageClient _eqSettings;
        private CustomEqualizerSettings _customEqualizerSettings;
        //To Save data in every specific interval of time
        private Timer _timer;
        /// <summary>
        /// Set by AddCustom(string) and RemoveBand and cleared by Save once it has rebuilt the
        /// stored list; the timer saves only while this is true.
        /// </summary>
        private bool Dirty = false;
        /// <summary>
        /// Static, so one guard is shared by every CustomProfiles instance; only the timer handler
        /// sets and clears it.
        /// </summary>
        private static Boolean busy = false;

        public CustomProfiles(EffectsPageClient eqSettings, CxAudioFeatureFactory audioFeatureFactory)
            : base("CustomEQ")
        {
            try
            {
                this._eqSettings = eqSettings;
                // Blank-named placeholder with index -1: Save skips it because its trimmed name is
                // empty, and selecting it changes no bands.
                AddItem("", new EQBandSettings(-1, new AudioDriverAPI.Types.eqSettingDesc()));
                _customEqualizerSettings = CustomEqualizerSettings.Create();
                foreach (EQBandSettings v in _customEqualizerSettings.CustomEQSettings)
                {
                    AddItem(v.BandSettings.desc, new EQBandSettings(v.Index, v.BandSettings));
                }
              
  // Also saves on exit, which covers changes made after the last five-second tick.
  Application.Current.Exit += new ExitEventHandler(Current_Exit);

                //Initialize timer
                _timer = new Timer();
                _timer.Interval = 5000; //In millsec every 5sec the timer will be called and save the data..
                _timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);
                // Enabling starts the timer; ticks then repeat every Interval until it is
                // disabled.
                _timer.Enabled = true;
                OldCustomProfileIndex = -1;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.EffectsPage.CustomProfiles.CustomProfiles()", Severity.Error, ex);
            }
        }

        void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {

            // !busy == true reads as (!busy) == true, so a save starts only when none is running
            // and there are unsaved changes.
            if (!busy == true && Dirty == true)
            {
                try
                {
                    busy = true;
                    // System.Timers.Timer raises Elapsed on a thread-pool thread, so Invoke runs
                    // Save on the UI thread and blocks until it returns; busy stays set for that
                    // whole time, which keeps later ticks from starting another save.
                    Application.Current.Dispatcher.Invoke(new AnyschSave(OnAsynchSave));
                    SmartAudioLog.Log("SmartAudioSettings.OnTimedEvent()", Severity.Info, "Saving settings to file from timer event at: " + e.SignalTime);
                }
                catch
                {
                    SmartAudioLog.Log("SmartAudioSettings.OnTimedEvent()", Severity.Error, "Caught an exception while trying to save settings to file from timer event at: " + e.SignalTime);
                }
                finally
                {
                    busy = false;
                }
            }
        }
        private void OnAsynchSave()
        {
            Save();
        }

        void Current_Exit(object sender, ExitEventArgs e)
        {
            Save();
        }

        public void AddCustom(string name)
        {
            try
            {
                Dirty = true;
                // -1 means IDs 12 through 21 are all taken, and then nothing is added.
                int index = GetNextAvailableCustomID();
                if (index == -1)
                {
                    return;
                }
                AudioDriverAPI.Types.eqSettingDesc bandSetting = new AudioDriverAPI.Types.eqSettingDesc();
                bandSetting.desc = name;
                int s_index = 0;

                // Fills bandSetting with the current band values so the new profile captures what
                // is on screen.
                _eqSettings.EqualizerBands.CopyFromCurrentBands( ref s_index,  ref bandSetting);
                AddItem(name, new EQBandSettings(index, bandSetting));
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("CustomEqualizer::AddCustom()", Severity.Error, ex);
            }
        }
        public void Save()
        {
            try
            {
                if (Dirty == true)
                {
                    _customEqualizerSettings.CustomEQSettings.Clear();
                    foreach (KeyValuePair<string, EQBandSettings> key in NameValuePair)
                    {
                        if (key.Key.Trim().Length > 0)
                        {
                            _customEqualizerSettings.CustomEQSettings.Add(key.Value);
                        }
                    }
                    Dirty = false;
                    _customEqualizerSettings.Save();
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.EffectsPage.CustomProfiles.Save()", Severity.Error, ex);
            }
        }
        public int NextCustomProfileIndex
        {
            get
            {
                return GetNextAvailableCustomID();
            }
        }


        /// <summary>
        /// Adds a ready-made descriptor under its desc name with the next free ID; unlike
        /// AddCustom(string), it does not set Dirty.
        /// </summary>
        public void AddCustom(AudioDriverAPI.Types.eqSettingDesc eqSetting)
        {
            try
            {
				int index	= GetNextAvailableCustomID();
				if (index == -1)
				{
					return;
				}
				AddItem(eqSetting.desc, new EQBandSettings(index, eqSetting));
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("CustomEqualizer::AddCustom()", Severity.Error, ex);
            }
        }
        public void RemoveBand(int index)
        {
            try
            {
                Dirty = true;
                // The name that ItemByIndex returns is removed both from this list and from
                // EffectsSettings' descriptions.
                string label = ItemByIndex(index);
                RemoveItem(label);
                _eqSettings.EffectsSettings.RemoveEQDesc ( label );
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("CustomEqualizer::AddCustom()", Severity.Error, ex);
            }
        }
        /// <summary>
        /// Writes base.SelectedItem directly and skips the override below, so the name and
        /// OldCustomProfile update without pushing any bands to the equalizer or the effect
        /// settings.
        /// </summary>
        public void SetCurrentProfile(string profileName)
        {
            base.SelectedItem = profileName;
            OldCustomProfile = profileName;
            FirePropertyChanged("SelectedItem");
        }
        
		public override string SelectedItem
		{
			get
			{
				return base.SelectedItem;
			}
			set
			{
                try
                {
                    base.SelectedItem = value;
                    // A null or blank value, such as the placeholder, only changes the base
                    // selection.
                    if (value != null && value.Trim().Length > 0)
                    {
                        EQBandSettings settings = LookupValueFromKey(value);
                        if (settings != null)
                        {
                            OldCustomProfileIndex = settings.Index;
                            // Updates the bound band values first, then the effect settings, then
                            // the persisted selection name.
                            _eqSettings.EqualizerBands.CopyToCurrentBands(settings.Index, settings.BandSettings);
                            _eqSettings.EffectsSettings.SetEqualizerBandSettings(settings.Index, settings.BandSettings);
                            _eqSettings.ClientManager.Settings.SelectedCustomEQProfile = value;
                        }
                    }
                    // Selecting or clearing a profile can change whether Delete is allowed.
                    FirePropertyChanged("IsDeleteAvailable");
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("CustomEqualizer::SelectedItem{set;}", Severity.Error, ex);
                }
			}
		}
        private string _newProfileName;
        public string NewProfileName
        {
            get
            {
                return _newProfileName;
            }
            set
            {
                _newProfileName = value;
                FirePropertyChanged("IsAdditionAvailable");
                FirePropertyChanged("IsDeleteAvailable");
            }
        }
        public bool IsAdditionAvailable
        {
            get
            {
                // Adding is refused when the item collection holds more than 10 entries, or when
                // the name is null or already used.
                bool isMaxReached = (_itemsCollection.Count > 10) ? true : false;
                if (NewProfileName == null || NameValuePair.ContainsKey(NewProfileName) || isMaxReached)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
		public bool IsDeleteAvailable
		{
			get
			{
				try
				{
                    // Delete needs a non-blank selection, so the placeholder can never be deleted.
                    if( SelectedItem == null || SelectedItem.Trim().Length == 0 || _itemsCollection.Count <= 0 )
						return false;
					return true;
				}
				catch (Exception ex)
				{
					SmartAudioLog.Log("CustomEqualizer::IsDeleteAvailable", Severity.Error, ex);
				}
				return false;
			}
		}
        protected int GetNextAvailableCustomID()
        {   
            // Scans IDs 12 through 21 in order and returns the lowest one that no entry holds:
            // with 12 and 13 taken it returns 14, and with all ten taken it returns -1.
            const int cmaxcustom = 10;
            for (int i = 0 ; i < cmaxcustom; i++)
            {
                int index = 12 + i;
                if (!IsIDPresent(index))
                {
                    return index;
                }
            }
            return -1;
        }

        /// <summary>
        /// Linear scan over every entry; the placeholder's -1 never matches an ID in 12 to 21.
        /// </summary>
        private bool IsIDPresent(int id)
        {
            foreach (KeyValuePair<string, EQBandSettings> kv in NameValuePair)
            {
                if ( kv.Value.Index == id )  return true;
            }
            return false;
        }
        /// <summary>
        /// Set by SetCurrentProfile.
        /// </summary>
        public string OldCustomProfile { get; set; }
        /// <summary>
        /// Starts at -1 and takes the index of each named profile chosen through SelectedItem.
        /// </summary>
        public int OldCustomProfileIndex { get; set; }
    }
}
