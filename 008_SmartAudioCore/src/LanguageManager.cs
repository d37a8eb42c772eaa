/*
 * Maps display language names to locale tags and applies a chosen one across the client. The
 * constructor fills a name-to-locale dictionary plus two parallel lists, and one static instance
 * is created when the class is first used. SetLanguage looks a name up case-insensitively, writes
 * the locale into ClientManager's state and settings, and then broadcasts a ChangeUiLanguage
 * message through the mediator. QueryLanguage writes the supported names to a text file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SmartAudio.Core.Mediator;

namespace SmartAudio.Core
{
    public class LanguageManager
    {
        /// <summary>
        /// Keys must be unique or Dictionary.Add throws during construction, but values may repeat:
        /// both Norwegian entries map to "nb-NO".
        /// </summary>
        private Dictionary<string, string> _languageList = new Dictionary<string, string>();
        /// <summary>
        /// Filled in the same pass as _locales, so a position in one list always matches the same
        /// position in the other.
        /// </summary>
        private List<string> _languages = new List<string>();
        private List<string> _locales = new List<string>();

        public LanguageManager()
        {
            BuildLanguageLists();
        }

        private void BuildLanguageLists()
        {
            _languageList.Add("Arabic", "ar-AE");
            _languageList.Add("Bulgarian", "bg-BG");
            _languageList.Add("Chinese-Simplified", "zh-Hans");
            _languageList.Add("Chinese-Traditional", "zh-Hant");
            _languageList.Add("Croatian", "hr-HR");
            _languageList.Add("Czech", "cs-CZ");
            _languageList.Add("Danish", "da-DK");
            _languageList.Add("Dutch", "nl-NL");
            _languageList.Add("English", "en-US");
            _languageList.Add("Estonian", "et-EE");
            _languageList.Add("Finnish", "fi-FI");
            _languageList.Add("French", "fr-FR");
            _languageList.Add("German", "de-DE");
            _languageList.Add("Greek", "el-GR");
            _languageList.Add("Hebrew", "he-IL");
            _languageList.Add("Hungarian", "hu-HU");
            _languageList.Add("Italian", "it-IT");
            _languageList.Add("Japanese", "ja-JP");
            _languageList.Add("Korean", "ko-KR");
            _languageList.Add("Lithuanian", "lt-LT");
            _languageList.Add("Latvian", "lv-LV");
            _languageList.Add("Norwegian-Bokmal", "nb-NO");
            _languageList.Add("Norwegian-Norway", "nb-NO");
            _languageList.Add("Polish", "pl-PL");
            _languageList.Add("Portuguese-Brazilian", "pt-BR");
            _languageList.Add("Portuguese-European", "pt-PT");
            _languageList.Add("Romanian", "ro-RO");
            _languageList.Add("Russian", "ru-RU");
            _languageList.Add("Serbian", "sr-Latn-RS");
            _languageList.Add("Slovak", "sk-SK");
            _languageList.Add("Slovenian", "sl-SI");
            _languageList.Add("Spanish", "es-ES");
            _languageList.Add("Swedish", "sv-SE");
            _languageList.Add("Thai", "th-TH");
            _languageList.Add("Turkish", "tr-TR");
            _languageList.Add("Ukrainian", "uk-UA");

            foreach (var item in _languageList)
            {
                _languages.Add(item.Key);
                _locales.Add(item.Value);
            }
        }

        /// <summary>
        /// Returns the instance built once by the static field initializer below.
        /// </summary>
        public static LanguageManager Instance
        {
            get
            {
                return LanguageManager._Instance;
            }
        }
        private static LanguageManager _Instance = new LanguageManager();

        /// <summary>
        /// Unknown names, including null, match nothing and leave all state untouched. The
        /// comparison ignores case, so "german" matches "German", and index then points at "de-DE"
        /// in _locales.
        /// </summary>
        public void SetLanguage(string language)
        {
            int index = 0;
            bool bFound = false;
            foreach (var item in _languages)
            {
                if (string.Compare(item, language, true) == 0)
                {
                    bFound = true;
                    break;
                }
                ++index;
            }

            if (bFound)
            {
                string locale = _locales[index];
                // The client state and settings are written before the message goes out, so a
                // colleague that reads ClientManager while handling the message already sees the
                // new locale.
                ClientManager.Instance.CurrentLocale = locale;
                ClientManager.Instance.Settings.SelectedLocale = locale;
                ClientManager.Instance.Settings.OverrideCurrentLocale = true;
                ClientManager.Instance.Mediator.NotifyColleagues(Mediator.Messages.ChangeUiLanguage, locale);
            }
        }

        public void QueryLanguage()
        {
            // The path is built from the current working directory, so the file's location depends
            // on where the process was started.
            string languageFileName = System.IO.Path.Combine(Environment.CurrentDirectory, @"LanguageList.txt");
            // An existing file is left as it is and never refreshed, even if the language list
            // changes.
            if (!File.Exists(languageFileName))
            {//language list file not exist
                using (StreamWriter sw = File.CreateText(languageFileName))
                {//create file
                    // WriteLine adds its own line terminator after the embedded "\n", so every
                    // line written here is followed by a blank line.
                    sw.WriteLine("SmartAudio3 supports languages list\n");
                    foreach (var item in _languageList)
                    {
                        sw.WriteLine(String.Format("Language = {0}\n", item.Key));
                    }
                    sw.WriteLine("End--------------------------------\n");
                }//end using
            }//end file not exist
        }
    }
}//end namespace
