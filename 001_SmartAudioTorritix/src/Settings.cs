/*
 * Loads, creates and stores the Torritix settings as XML. CreateTorritixSettings loads the default
 * file and then the saved file into static fields kept by the base SmartAudioSettings. If no saved
 * file loads, it falls back to the defaults or to a new instance and writes that to disk.
 * SASettings then returns the saved instance. Each settings object subscribes a handler that calls
 * Save to its HideTechnologySwitchOption, so the file is rewritten when that option changes.
 */
using System;
using System.Text;
using System.Diagnostics;

using System.ComponentModel;
using SmartAudio.Core;
using SmartAudio.Core.Interfaces;

using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace SmartAudio.Torritix
{
    public class HideTechnologySwitchOption : SimpleProperty, IToggleProperty
    {
        private bool _isFlagSet;

        public HideTechnologySwitchOption()
        {

        }
        public HideTechnologySwitchOption(bool initialValue)
        {
            _isFlagSet = initialValue;
        }
        public bool IsFlagSet
        {
            get { return _isFlagSet; }
            // The change notification is raised under the name "IsToggled", not IsFlagSet, so
            // subscribers see it under that name.
            set { _isFlagSet = value; FirePropertyChanged("IsToggled"); }
        }
    }

    [XmlRoot("SmartAudioSettings", Namespace = "", IsNullable = false)]
    public class SmartAudioTorritixSettings : SmartAudioSettings
    {
        public static SmartAudioTorritixSettings CreateTorritixSettings(CxHDAudioAPILib.CxHDAudioFactory audioClassFactory)
        {
            try
            {
                SmartAudioTorritixSettings defaultSettings = LoadSettings(SmartAudioSettings.DefaultSettingsPath);
                // Both statics briefly point at the defaults. The next load replaces
                // _savedSettings, and LoadSettings returns null when that file is missing or
                // unreadable.
                SmartAudioSettings._savedSettings = defaultSettings;
                SmartAudioSettings._defaultSettings = defaultSettings;

                SmartAudioSettings._savedSettings = LoadSettings(SavedSettingsPath);
                // Fallback order: saved file, then defaults, then a new instance. For example,
                // with neither file present, both statics get the same new object and it is saved,
                // so the next start finds a saved file.
                if (SmartAudioSettings._savedSettings == null)
                {
                    SmartAudioSettings._savedSettings = SmartAudioSettings._defaultSettings;
                    if (SmartAudioSettings._savedSettings == null)
                    {
                        SmartAudioTorritixSettings settings = new SmartAudioTorritixSettings();
                        SmartAudioSettings._defaultSettings = settings;
                        SmartAudioSettings._savedSettings = settings;
                    }
                    ((SmartAudioTorritixSettings)SmartAudioSettings._savedSettings).Save();
                }
            }
            catch (Exception exp)
            {
                // Errors are only logged. The return below yields whatever _savedSettings holds at
                // that point, which may be null.
                SmartAudioLog.Log("SmartAudioTorritixSettings::CreateTorritixSettings()", Severity.Error, "Failed to initialized Settings", exp);
            }

            return (SmartAudioTorritixSettings)SmartAudioSettings._savedSettings;
        }


        HideTechnologySwitchOption _technologySwitchOption;

        /// <summary>
        /// The option starts unset and is subscribed here, so toggling it on a new instance
        /// triggers Save.
        /// </summary>
        protected SmartAudioTorritixSettings()
            : base()
        {
            _technologySwitchOption = new HideTechnologySwitchOption(false);
            _technologySwitchOption.SubscribeToPropertyChanges(TechnologySwitchOptionChangedEventHandler);
        }

        public void TechnologySwitchOptionChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            Save();
        }
        /// <summary>
        /// Reads the whole file, converts it to UTF-8 bytes and deserializes from a memory stream.
        /// Any exception, such as a missing file or malformed XML, is printed to the console, and
        /// null is returned.
        /// </summary>
        public static SmartAudioTorritixSettings LoadSettings(String strFilePath)
        {
            try
            {
                SmartAudioLog.Log("SmartAudioSettings::Load()", Severity.Debug, strFilePath);
                TextReader reader = new StreamReader(strFilePath);
                string input = reader.ReadToEnd();
                reader.Close();
                XmlSerializer serializer = new XmlSerializer(typeof(SmartAudioTorritixSettings));
                MemoryStream stream = new MemoryStream(StringToUTF8ByteArray(input));
                XmlTextWriter textWriter = new XmlTextWriter(stream, Encoding.UTF8);
                return (SmartAudioTorritixSettings)serializer.Deserialize(stream);
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e);
            }
            return null;
        }

        String UTF8ByteArrayToString(Byte[] characters)
        {

            UTF8Encoding encoding = new UTF8Encoding();
            String constructedString = encoding.GetString(characters);
            return (constructedString);
        }

        static Byte[] StringToUTF8ByteArray(String pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            Byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }
        

        public HideTechnologySwitchOption HideTechnologySwitchOption
        {
            get { return _technologySwitchOption; }
            // Assigning a new option subscribes the save handler to it, so a replaced option keeps
            // autosaving. A null value leaves no option to subscribe.
            set
            {
                _technologySwitchOption = value;
                if (_technologySwitchOption != null)
                {
                    _technologySwitchOption.SubscribeToPropertyChanges(TechnologySwitchOptionChangedEventHandler);
                }
            }
        }
        /// <summary>
        /// Hides the base property so callers get the derived type. This is null until
        /// CreateTorritixSettings has run.
        /// </summary>
        public new static SmartAudioTorritixSettings SASettings
        {
            get
            {
                return (SmartAudioTorritixSettings)SmartAudioSettings._savedSettings;
            }
        }

        public override bool Save()
        {
            return Save(SmartAudioTorritixSettings.SavedSettingsPath);
        }
        /// <summary>
        /// A null path returns false without writing. Otherwise the object is serialized into
        /// memory, decoded back from UTF-8 bytes into a string, and written to the file. Any
        /// exception is printed and the method returns false.
        /// </summary>
        public override bool Save(String saveSettingsPath)
        {
            bool bSavedSettings = false;
            if (saveSettingsPath != null)
            {
                try
                {
                    SmartAudioLog.Log("SmartAudioSettings::Save()", Severity.Debug, saveSettingsPath);
                    MemoryStream memorystream = new MemoryStream();

                    XmlSerializer serializer = new XmlSerializer(typeof(SmartAudioTorritixSettings));
                    XmlTextWriter textWriter = new XmlTextWriter(memorystream, Encoding.UTF8);

                    serializer.Serialize(textWriter, this);

                    memorystream = (MemoryStream)textWriter.BaseStream;

                    String stringTosave = UTF8ByteArrayToString(memorystream.ToArray());
                    TextWriter writer = new StreamWriter(saveSettingsPath);
                    writer.Write(stringTosave);
                    writer.Close();
                    bSavedSettings = true;
                }
                catch (Exception e)
                {
                    System.Console.WriteLine(e);
                }
            }
            return bSavedSettings;
        }

        /// <summary>
        /// Appends the file name to ApplicationFolder, so a folder "Foo" gives
        /// "Foo\SASettings.xml". When the folder is null this returns null, and Save() then writes
        /// nothing.
        /// </summary>
        public static String SavedSettingsPath
        {
            get
            {
                if (SmartAudioSettings.ApplicationFolder != null)
                {
                    return SmartAudioSettings.ApplicationFolder + "\\SASettings.xml";
                }
                else
                {
                    return null;
                }
            }
        }

    }
}
