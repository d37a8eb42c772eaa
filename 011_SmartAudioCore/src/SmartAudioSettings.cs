using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core
{
    /// <summary>
    /// The user's settings, kept as XML. The defaults ship beside the program
    /// (DefaultSettingsPath); the user's copy is saved under ApplicationFolder.
    /// </summary>
    [XmlRoot("SmartAudioSettings", Namespace = "", IsNullable = false)]
    public class SmartAudioSettings : ISmartAudioSettings, INotifyPropertyChanged
    {
        public delegate void RunInSystemTrayHandler(bool flagSet);

        /// <summary>
        /// Raised when RunInSystemTray is set.
        /// </summary>
        public static event RunInSystemTrayHandler OnRunInSystemTrayToggled;

        protected static SmartAudioSettings _savedSettings;
        protected static SmartAudioSettings _defaultSettings;

        private static string _applicationFolder;

        private bool _runInSystemTray;
        private bool _showJackPopup;

        /// <summary>
        /// Raised when RunInSystemTray or ShowJackPopup changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public SmartAudioSettings()
        {
            ShowJackPopup = true;
            ShowJackPopupBalloon = true;
            ShowSystemTrayIcon = true;
            SelectedLocale = string.Empty;
            SelectedEQProfile = -1;
            SelectedCustomEQProfile = string.Empty;
            RetaskTypeSetting = string.Empty;
        }

        /// <summary>
        /// Loads the shipped defaults and the user's saved settings; when the saved file is
        /// missing or unreadable a copy of the defaults (or, failing those, a new instance) is
        /// saved as the user's settings.
        /// </summary>
        public static SmartAudioSettings CreateSettings()
        {
            try
            {
                _defaultSettings = LoadSettings(DefaultSettingsPath);
                _savedSettings = LoadSettings(SavedSettingsPath);
                if (_savedSettings == null)
                {
                    // A copy of its own, so that the defaults stay as shipped.
                    _savedSettings = LoadSettings(DefaultSettingsPath) ?? new SmartAudioSettings();
                    _savedSettings.Save();
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudioSettings::CreateSettings()", Severity.FATALERROR, "Failed to initialize settings", ex);
            }

            return _savedSettings;
        }

        /// <summary>
        /// Reads settings from an XML file; null when the file is missing or can't be read.
        /// </summary>
        public static SmartAudioSettings LoadSettings(string path)
        {
            try
            {
                if (path == null || !File.Exists(path))
                {
                    return null;
                }

                using (StreamReader reader = new StreamReader(path))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(SmartAudioSettings));
                    return (SmartAudioSettings)serializer.Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudioSettings::LoadSettings()", Severity.WARNING, "Failed to read settings: " + path, ex);
            }

            return null;
        }

        /// <summary>
        /// The folder the user's settings are saved in; by default the user's application data
        /// folder.
        /// </summary>
        public static string ApplicationFolder
        {
            get
            {
                if (_applicationFolder == null)
                {
                    _applicationFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SmartAudio");
                }
                return _applicationFolder;
            }
            set { _applicationFolder = value; }
        }

        /// <summary>
        /// The defaults that ship beside the program.
        /// </summary>
        public static string DefaultSettingsPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SASettings.xml"); }
        }

        public static string SavedSettingsPath
        {
            get { return ApplicationFolder == null ? null : Path.Combine(ApplicationFolder, "SASettings.xml"); }
        }

        public static SmartAudioSettings SASettings
        {
            get { return _savedSettings; }
        }

        public bool RunInSystemTray
        {
            get { return _runInSystemTray; }
            set
            {
                _runInSystemTray = value;
                if (OnRunInSystemTrayToggled != null)
                {
                    OnRunInSystemTrayToggled(value);
                }
                FirePropertyChanged("RunInSystemTray");
            }
        }

        public bool ShowJackPopup
        {
            get { return _showJackPopup; }
            set
            {
                _showJackPopup = value;
                FirePropertyChanged("ShowJackPopup");
            }
        }
        public bool ShowJackPopupBalloon { get; set; }
        public bool ShowSystemTrayIcon { get; set; }
        public string SelectedLocale { get; set; }
        public bool OverrideCurrentLocale { get; set; }
        public Guid SelectedSkin { get; set; }
        public bool SpeakerSpreading { get; set; }
        public bool CallarioMicrophoneEnhancement { get; set; }
        public int CallarioMicrophoneEnhancementPreset { get; set; }
        public bool CallarioRenderEqualizer { get; set; }
        public int CallarioRenderEqualizerPreset { get; set; }
        public int CallarioRenderEqualizerHeadphonesPreset { get; set; }
        public int SelectedEQProfile { get; set; }
        public string SelectedCustomEQProfile { get; set; }
        public string RetaskTypeSetting { get; set; }
        public bool ShowKaraokeMagicVoiceRecordingPopup { get; set; }

        /// <summary>
        /// Whether the notice of a switch between audio technologies stays hidden ("don't remind
        /// me"); saved as HideTechnologySwitchNotice, because the Torritix settings keep an object
        /// of their own under this name.
        /// </summary>
        [XmlIgnore]
        public bool HideTechnologySwitchOption
        {
            get { return HideTechnologySwitchNotice; }
            set { HideTechnologySwitchNotice = value; }
        }

        public bool HideTechnologySwitchNotice { get; set; }

        protected void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The value of the named setting, or null when there is none.
        /// </summary>
        public object GetSetting(string settingName)
        {
            PropertyInfo property = GetType().GetProperty(settingName, BindingFlags.Public | BindingFlags.Instance);
            return property == null ? null : property.GetValue(this, null);
        }

        public virtual bool Save()
        {
            return Save(SavedSettingsPath);
        }

        /// <summary>
        /// Writes the settings as XML; false when the path is null or the file can't be written.
        /// </summary>
        public virtual bool Save(string path)
        {
            if (path == null)
            {
                return false;
            }

            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (StreamWriter writer = new StreamWriter(path))
                {
                    new XmlSerializer(GetType()).Serialize(writer, this);
                }
                return true;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudioSettings::Save()", Severity.FATALERROR, "Failed to save settings: " + path, ex);
            }

            return false;
        }

        /// <summary>
        /// Copies every setting from the shipped defaults, or from a new instance when there are
        /// none.
        /// </summary>
        public void RestoreToDefaults()
        {
            SmartAudioSettings defaults = _defaultSettings;
            if (defaults == null || defaults == this || defaults.GetType() != GetType())
            {
                defaults = (SmartAudioSettings)Activator.CreateInstance(GetType(), true);
            }

            foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                {
                    property.SetValue(this, property.GetValue(defaults, null), null);
                }
            }
        }
    }
}
