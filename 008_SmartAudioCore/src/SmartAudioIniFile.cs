/*
 * Works out, from INI files in the working directory, which settings and configuration XML names
 * and which skin name apply to a given SSID string. UpdateBySSID does this only when
 * GlobalDefinitions.IsUWPApp is true. It parses SAConfig.ini, turns each returned CopyFiles entry
 * into a file name stored under a running index, then parses SA3_HP.ini or SA3_General.ini for the
 * skin. ParseIniFile reads one file line by line, picks a key from a Callario section by matching
 * the SSID, and then collects entries from the section that key names. The results are read
 * afterwards through DicSAConfig, Setting and SkinGUI.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SmartAudio.Core
{
    public class SmartAudioIniFile
    { 
        /// <summary>
        /// After trimming, lines that start with this are treated as comments and skipped.
        /// </summary>
        private string _delimiter = ";";
        private Dictionary<int,string> _dicSAConfig = new Dictionary<int,string>();
        private string _skinGUI = string.Empty;
        private string _setting = string.Empty;
        /// <summary>
        /// Candidate skin files in order of preference; ParseIniFile reads only the first one that
        /// exists.
        /// </summary>
        private string[] SA3CabDllfiles = new string[2] { "SA3_HP.ini", "SA3_General.ini"};

        public Dictionary<int, string> DicSAConfig
        {
            get { return _dicSAConfig; }
        }

        public string SkinGUI
        {
            get { return _skinGUI; }
        }

        public string Setting
        {
            get { return _setting; }
        }

        /// <summary>
        /// Created on first access through Instance; the public constructor still allows separate
        /// instances, each with its own state.
        /// </summary>
        private static SmartAudioIniFile _Instance;
        public static SmartAudioIniFile Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new SmartAudioIniFile();
                }
                return _Instance;
            }
        }

        public SmartAudioIniFile()
        {
        }
     
        /// <summary>
        /// Outside a UWP app nothing is parsed, and DicSAConfig, SkinGUI and Setting keep whatever
        /// values they had. Inside one, DicSAConfig and SkinGUI are cleared first but Setting is
        /// not, so Setting keeps its old value when no Settings entry is found.
        /// </summary>
        public void UpdateBySSID(string SSID)
        {
            SmartAudioLog.Log("SmartAudioIniFile::UpdateBySSID"
                , Severity.INFORMATION, "SSID=" + SSID);
          
            if (GlobalDefinitions.IsUWPApp)
            {
                _dicSAConfig.Clear();
                _skinGUI = string.Empty;

                // Counts every entry containing "CopyFiles", including entries that match neither
                // branch below, so such an entry leaves a gap in the dictionary's keys. Because
                // the index only grows, Add never meets a duplicate key.
                int dicIndex = 0;
                List<string> listCopyFiles = ParseIniFile(SmartAudioIniFile.iniFile.SAConfig, SSID);
                foreach (string copyFile in listCopyFiles)
                {
                    if (copyFile.Contains("CopyFiles"))
                    { 
                        if (copyFile.Contains("CopyFiles.Settings"))
                        {
                            // "NB.CMIT" is tested before "NB" because any entry that contains the
                            // former also contains the latter.
                            if (copyFile.Contains("NB.CMIT")) 
                            {
                                this._setting = "SASettings.NB.CMIT.xml";
                                _dicSAConfig.Add(dicIndex, this._setting);
                            }
                            else if (copyFile.Contains("NB"))
                            {
                                this._setting = "SASettings.NB.xml";
                                _dicSAConfig.Add(dicIndex, this._setting);
                            }
                            else if (copyFile.Contains("CopyFiles.Settings."))
                            {
                                // For example, "CopyFiles.Settings.Desktop.xml" (ParseIniFile
                                // appends ".xml") becomes "SASettings.Desktop.xml". When several
                                // Settings entries appear, the last one decides Setting.
                                this._setting = copyFile.Replace("CopyFiles.Settings", "SASettings");
                                _dicSAConfig.Add(dicIndex, this._setting);
                            }
                            else 
                            {
                                this._setting = @"SADefaultSettings.xml";
                                _dicSAConfig.Add(dicIndex, this._setting);
                            }
                        }
                        else if (copyFile.Contains("CopyFiles.Config"))
                        {
                            if (copyFile.Contains("Config.Common"))
                            {
                                _dicSAConfig.Add(dicIndex, @"SAConfiguration.xml");
                            }
                            else
                            {
                                // For example, "CopyFiles.Config.Desktop.xml" becomes
                                // "SAConfig.Desktop.xml".
                                _dicSAConfig.Add(dicIndex, copyFile.Replace("CopyFiles.Config", "SAConfig"));
                            }
                        }
                        dicIndex += 1;
                    }
                }
              
                List<string> listSkinGUI = ParseIniFile(SmartAudioIniFile.iniFile.SA3_HP, SSID);
                foreach (string skinGUI in listSkinGUI)
                {
                    // The skin name is the text before the first '-', so "Blue-64" gives "Blue".
                    // Each entry must contain '-', because Substring(0, -1) throws out of
                    // UpdateBySSID. With several entries, the last one wins.
                    _skinGUI = skinGUI.Substring(0, skinGUI.IndexOf('-'));
                }
               
            }//end if
            SmartAudioLog.Log("SmartAudioIniFile::UpdateBySSID"
                , Severity.INFORMATION, "-");
        }

        /// <summary>
        /// Returns an empty list when the type has no file mapped or the file does not exist.
        /// Matching runs in two stages: first a key is chosen from a line in a Callario section,
        /// then lines in the section that key names are collected.
        /// </summary>
        private List<string> ParseIniFile(iniFile iniType, string SSID)
        {
            List<string> _list = new List<string>();
            string file = string.Empty;
            bool exist = false;
            switch (iniType)
            {
                case iniFile.SAConfig:
                    // This is a relative name, so it resolves against the current working
                    // directory.
                    file = "SAConfig.ini";
                    exist = !String.IsNullOrEmpty(file) && File.Exists(file);
                    break;
                case iniFile.SA3_HP:                    
                    foreach (string fileName in SA3CabDllfiles)
                    {
                        file = fileName;
                        if (!String.IsNullOrEmpty(file) && File.Exists(file))
                        {
                            exist = true;
                            break;
                        }
                    }
                    break;
                default:
                    break;
            }

            if (exist)
            {
                try
                {
                    using (StreamReader sr = new StreamReader(file))
                    {
                        string line = string.Empty;
                        string section = string.Empty;
                        string key = string.Empty;

                        const string Callario_14f1 = @"HDAUDIO\FUNC_01&VEN_14F1";
                        const string Callario_INTELw_14f1 = @"INTELAUDIO\FUNC_01&VEN_14F1";
                        const string Callario_10ec = @"HDAUDIO\FUNC_01&VEN_10EC";
                        const string Callario_INTELw_10ec = @"INTELAUDIO\FUNC_01&VEN_10EC";
                        bool find = false;                        

                        while ((line = sr.ReadLine()) != null)
                        {
                            line = line.Trim();

                            if (line.Length == 0 || line.StartsWith(_delimiter))
                                continue;

                            // The section name is the text between '[' and the first ']', for
                            // example "[Callario]" gives "Callario".
                            if (line.StartsWith("[") && line.Contains("]"))
                            {
                                section = line.Substring(1, line.IndexOf(']') - 1).Trim();  
                                continue;
                            }
                            // Once entries have been collected, the first non-header line outside
                            // the key's section ends the read. In SA3_HP mode, collecting uses
                            // section.Contains(key) while this test uses equality, so when the
                            // section name is longer than the key the read stops after one entry.
                            if (find && key != section)
                            { break; }

                            // Only key=value lines matter; other text lines are ignored.
                            if (line.Contains(@"="))
                            {
                                if (iniType == iniFile.SAConfig)
                                {//"CopyFiles.Config.Callario_14f1.0.0.0=SAConfig.Callario_14f1.0.0.0,SAConfig.Desktop_Skin.xml"   

                                    // Only the section named exactly "Callario" is searched for a
                                    // key. A line containing the whole SSID always sets the key,
                                    // replacing any key set earlier by the fallback below, while
                                    // the fallback is tried only while no key is set yet.
                                    if (@"Callario" == section)
                                    {
                                        if (line.Contains(SSID))
                                        {
                                            string tempStr = GetValue(line);
                                            // The key is the value up to its first comma, so
                                            // "A=Desk,Extra" gives "Desk"; a value without a comma
                                            // makes Substring throw, and the catch below logs it.
                                            key = tempStr.Substring(0, tempStr.IndexOf(','));
                                        }
                                        else if (key == string.Empty)
                                        {
                                            // A line ending in FUNC_01&VEN_14F1 matches only when
                                            // the line and the SSID both contain the same one of
                                            // the HDAUDIO or INTELAUDIO constants for it; the
                                            // branch below does the same for FUNC_01&VEN_10EC.
                                            if (line.EndsWith(@"FUNC_01&VEN_14F1")) //"INTELAUDIO\FUNC_01&VEN_14F1" "HDAUDIO\FUNC_01&VEN_14F1"
                                            {
                                                if ((line.Contains(Callario_14f1) && SSID.Contains(Callario_14f1))
                                                    || (line.Contains(Callario_INTELw_14f1) && SSID.Contains(Callario_INTELw_14f1)))
                                                {
                                                    string tempStr = GetValue(line);
                                                    key = tempStr.Substring(0, tempStr.IndexOf(','));
                                                }
                                            }
                                            else if (line.EndsWith(@"FUNC_01&VEN_10EC")) //"INTELAUDIO\FUNC_01&VEN_10EC"  "HDAUDIO\FUNC_01&VEN_10EC"
                                            {
                                                if ((line.Contains(Callario_10ec) && SSID.Contains(Callario_10ec))
                                                    || (line.Contains(Callario_INTELw_10ec) && SSID.Contains(Callario_INTELw_10ec)))
                                                {
                                                    string tempStr = GetValue(line);
                                                    key = tempStr.Substring(0, tempStr.IndexOf(','));
                                                }
                                            }
                                        }
                                    }

                                    // With the key "Desk", each key=value line in "[Desk]" adds
                                    // its value plus ".xml", so "CopyFiles.Config.Desktop" gives
                                    // "CopyFiles.Config.Desktop.xml".
                                    if (key == section)
                                    {
                                        find = true;
                                        _list.Add(GetValue(line) + ".xml");
                                    }                               
                                }
                                else if (iniType == iniFile.SA3_HP)
                                {//"Callario.x64=SA3_HPxxx"
                                    // Only "Callario" sections built for the OS bitness are read,
                                    // for example "[Callario.x64]" on a 64-bit OS.
                                    if (section.Contains("Callario"))
                                    {
                                        if (section.Contains(GlobalDefinitions.Is64BitOs ? "64" : "86"))
                                        {
                                            // Chooses the key the same way as the SAConfig branch,
                                            // but across every Callario section of the right
                                            // bitness rather than only "[Callario]".
                                            if (line.Contains(SSID))
                                            {
                                                string tempStr = GetValue(line);
                                                key = tempStr.Substring(0, tempStr.IndexOf(','));
                                            }
                                            else if (key == string.Empty)
                                            {
                                                if (line.EndsWith(@"FUNC_01&VEN_14F1")) //"INTELAUDIO\FUNC_01&VEN_14F1" "HDAUDIO\FUNC_01&VEN_14F1"
                                                {
                                                    if ((line.Contains(Callario_14f1) && SSID.Contains(Callario_14f1))
                                                        || (line.Contains(Callario_INTELw_14f1) && SSID.Contains(Callario_INTELw_14f1)))
                                                    {
                                                        string tempStr = GetValue(line);
                                                        key = tempStr.Substring(0, tempStr.IndexOf(','));
                                                    }
                                                }
                                                else if (line.EndsWith(@"FUNC_01&VEN_10EC")) //"INTELAUDIO\FUNC_01&VEN_10EC"  "HDAUDIO\FUNC_01&VEN_10EC"
                                                {
                                                    if ((line.Contains(Callario_10ec) && SSID.Contains(Callario_10ec))
                                                        || (line.Contains(Callario_INTELw_10ec) && SSID.Contains(Callario_INTELw_10ec)))
                                                    {
                                                        string tempStr = GetValue(line);
                                                        key = tempStr.Substring(0, tempStr.IndexOf(','));
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Here the key itself is added, not the line's value, once for
                                    // each key=value line in any section whose name contains the
                                    // key.
                                    if (!key.Equals(string.Empty) && section.Contains(key))
                                    {
                                        find = true;
                                        _list.Add(key);
                                    }
                                }
                            }                            
                        }//end while    
                    }//end sr
                }//end try
                catch (Exception e)
                {
                    // Any exception, such as an unreadable file or a value missing its comma,
                    // stops parsing here, and the entries gathered so far are returned.
                    SmartAudioLog.Log("SmartAudioIniFile::SmartAudioIniFile()",
                          Severity.FATALERROR,
                          e);
                }
            }
            return _list;
        }

        private string GetValue(string line)
        {
            // Returns everything after the first '=', trimmed; callers pass only lines that
            // contain '=', so pos is never -1 here.
            int pos = line.IndexOf('=');
            return line.Substring(pos + 1).Trim();
        }

        private string GetKey(string line)
        {
            // Returns everything before the first '=', trimmed; a line with no '=' makes
            // Substring(0, -1) throw.
            int pos = line.IndexOf('=');
            return line.Substring(0, pos).Trim();
        }

        /// <summary>
        /// Selects which file ParseIniFile opens and which matching rules apply to it.
        /// </summary>
        enum iniFile
        {
            SAConfig = 0,
            SA3_HP = 1
        }
    }//end class
}
