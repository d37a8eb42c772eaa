/*
 * Loads and saves the user's custom equalizer profiles as XML with XmlSerializer. Create reads the
 * file if it exists. A missing or unreadable file gives an empty list instead, and a read failure
 * is logged. Save writes the whole object back, creating the folder first, and logs a failure
 * instead of throwing.
 */
namespace SmartAudio.Talledex.Client.EffectsPage
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Serialization;
    using SmartAudio.Core;

    /// <summary>
    /// The user's custom equalizer profiles, kept in CustomEQSettings.xml beside the saved
    /// settings.
    /// </summary>
    public class CustomEqualizerSettings
    {
        /// <summary>
        /// Starts with an empty list, so callers have a list to fill even when no profile was
        /// saved.
        /// </summary>
        public CustomEqualizerSettings()
        {
            CustomEQSettings = new List<EQBandSettings>();
        }

        public List<EQBandSettings> CustomEQSettings { get; set; }

        public static string SettingsPath
        {
            get { return Path.Combine(SmartAudioSettings.ApplicationFolder, "CustomEQSettings.xml"); }
        }

        /// <summary>
        /// The saved profiles, or none when nothing was saved or the file can't be read.
        /// </summary>
        public static CustomEqualizerSettings Create()
        {
            try
            {
                // A missing file is not an error: it falls through to the empty settings below
                // without logging.
                if (File.Exists(SettingsPath))
                {
                    using (StreamReader reader = new StreamReader(SettingsPath))
                    {
                        return (CustomEqualizerSettings)new XmlSerializer(typeof(CustomEqualizerSettings)).Deserialize(reader);
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("CustomEqualizerSettings::Create()", Severity.WARNING, "Failed to read " + SettingsPath, ex);
            }
            return new CustomEqualizerSettings();
        }

        public void Save()
        {
            try
            {
                // CreateDirectory does nothing when the folder already exists, and makes it on the
                // first save.
                Directory.CreateDirectory(Path.GetDirectoryName(SettingsPath));
                using (StreamWriter writer = new StreamWriter(SettingsPath))
                {
                    new XmlSerializer(typeof(CustomEqualizerSettings)).Serialize(writer, this);
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("CustomEqualizerSettings::Save()", Severity.Error, "Failed to write " + SettingsPath, ex);
            }
        }
    }
}
