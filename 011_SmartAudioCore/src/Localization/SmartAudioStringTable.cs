using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using SmartAudio.Core;

namespace SmartAudio.Localization
{
    /// <summary>
    /// Raised after the user interface language changed.
    /// </summary>
    public delegate void LanguageChangedHandler(object reserved);

    /// <summary>
    /// Base of the string tables. Each table registers its one instance; a language switch sets
    /// the culture the resources are read in, refreshes the tables' bound strings and tells the
    /// subscribers, which read their strings again.
    /// </summary>
    public class SmartAudioStringTable : INotifyPropertyChanged
    {
        public delegate void UpdateRetaskingStringsDelegate();

        private static List<SmartAudioStringTable> _stringTables = new List<SmartAudioStringTable>();

        /// <summary>
        /// Raised after each language switch.
        /// </summary>
        public static event LanguageChangedHandler OnLanguageChanged;

        /// <summary>
        /// Set by the jack popup, which refreshes its retasking texts after a language switch.
        /// </summary>
        public static UpdateRetaskingStringsDelegate UpdateRetaskingStrings { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Tells the bindings that a string changed; an empty name means all of them.
        /// </summary>
        public void RefreshPropery(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public static void RegisterStringTable(SmartAudioStringTable stringTable)
        {
            if (stringTable != null && !_stringTables.Contains(stringTable))
            {
                _stringTables.Add(stringTable);
            }
        }

        /// <summary>
        /// Switches the language the strings are read in to the given locale, then raises
        /// OnLanguageChanged and refreshes the retasking strings.
        /// </summary>
        public static bool ChangeLanguage(string locale)
        {
            try
            {
                CultureInfo culture = new CultureInfo(locale);
                Thread.CurrentThread.CurrentUICulture = culture;
                SmartAudio.Localization.Properties.Resources.Culture = culture;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudioStringTable::ChangeLanguage()", Severity.WARNING, "Unknown locale " + locale, ex);
                return false;
            }

            foreach (SmartAudioStringTable stringTable in _stringTables)
            {
                stringTable.RefreshPropery(string.Empty);
            }

            LanguageChangedHandler languageChanged = OnLanguageChanged;
            if (languageChanged != null)
            {
                languageChanged(locale);
            }

            if (UpdateRetaskingStrings != null)
            {
                UpdateRetaskingStrings();
            }

            return true;
        }
    }
}
