/*
 * Backs a testing page with a language selector. On the first successful Connect to a
 * TestingClient it builds parallel lists of language names and locale codes, fills the drop list,
 * and selects the entry whose locale is stored in the registry, falling back to English.
 * SelectedItem returns the chosen name and, when set, writes the matching locale back to the same
 * registry value. The client's configuration decides whether the selector stays on the page or is
 * removed. OnApplyTemplate takes style and template overrides from the connected client, so
 * Connect must come first.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.WinSDKHelpers;

using Microsoft.Win32;


namespace SmartAudio.Core.Handlers
{
    public partial class TestingHandler : Handler
    {
        /// <summary>
        /// The key and value name, under LocalMachine, that hold the chosen locale code.
        /// </summary>
        private const string languageRegistryKey = @"Software\Callario\SA3";
        private const string languageName = "Language";
        /// <summary>
        /// Set on the first successful Connect, so the lists and the drop list are filled only
        /// once.
        /// </summary>
        private bool _initialized;
        private SmartAudio.Core.Client.TestingClient _testingClient;
        private Dictionary<string, string> _languageList;
        private List<string> _languages;
        private List<string> _locales;
        /// <summary>
        /// An index into both _languages and _locales, which line up entry for entry.
        /// </summary>
        private int _selection;

        public TestingHandler()
            : base("Testing Handler")
        {
            _initialized = false;
            _testingClient = null;
            _languageList = new Dictionary<string, string>();
            _languages = new List<string>();
            _locales = new List<string>();
            _selection = 0;
            InitializeComponent();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Connect must have set _testingClient before the template is applied.
            if (_testingClient.AdditionalGUISettings.Style != null)
            {
                this.Style = _testingClient.AdditionalGUISettings.Style;
            }
            if (_testingClient.AdditionalGUISettings.Template != null)
            {
                this.Template = _testingClient.AdditionalGUISettings.Template;
            }
        }

        public override bool Connect(Object objectToConnect)
        {
            try
            {
                // The base connection runs even when the object is not a TestingClient; in that
                // case false is returned.
                base.Connect(objectToConnect);
                _testingClient = objectToConnect as SmartAudio.Core.Client.TestingClient;
                if (_testingClient == null)
                {
                    return false;
                }

                if (!_initialized)
                {
                    // The flag is set before the lists are built, so if a later step in this block
                    // throws, the next Connect does not repeat the block.
                    _initialized = true;
                    BuildLanguageLists();
                    foreach (string s in _languages)
                    {
                        _languageDroplist.Items.Add(s);
                    }

                    string _locale = "";

                    RegistryUtils.ReadString(RegistryHive.LocalMachine, languageRegistryKey, languageName, ref _locale);
                    // A stored locale that is not in the list gives -1, and the English entry is
                    // selected instead.
                    int _indexOfLocale = _locales.IndexOf(_locale);
                    if (_indexOfLocale > -1)
                    {
                        _selection = _indexOfLocale;
                    }
                    else
                    {
                        _selection = _languages.IndexOf("English");
                    }

                    // When the configuration hides the list, the whole selector group is removed
                    // from the container rather than hidden.
                    if (_testingClient._clientManager.Configuration.ShowLanguageSelectionList)
                    {
                        // Setting the drop list's data context to this handler exposes
                        // SelectedItem to it.
                        _languageDroplist.DataContext = this;
                    }
                    else
                    {
                        _mainContainer.Children.Remove(_languageSelectorGroup);
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("TestingHandler.Connect", Severity.FATALERROR, ex);
                return false;
            }
            return true;
        }

        private void BuildLanguageLists()
        {
            _languageList.Add("Arabic", "ar-AE");
            _languageList.Add("Chinese-Simplified", "zh-Hans");
            _languageList.Add("Chinese-Traditional", "zh-Hant");
            _languageList.Add("Croatian", "hr-HR");
            _languageList.Add("Czech", "cs-CZ");
            _languageList.Add("Danish", "da-DK");
            _languageList.Add("Dutch", "nl-NL");
            _languageList.Add("English", "en-US");
            _languageList.Add("Finnish", "fi-FI");
            _languageList.Add("French", "fr-FR");
            _languageList.Add("German", "de-DE");
            _languageList.Add("Greek", "el-GR");
            _languageList.Add("Hebrew", "he-IL");
            _languageList.Add("Hungarian", "hu-HU");
            _languageList.Add("Italian", "it-IT");
            _languageList.Add("Japanese", "ja-JP");
            _languageList.Add("Korean", "ko-KR");
            _languageList.Add("Norwegian-Bokmal", "nb-NO");
            _languageList.Add("Polish", "pl-PL");
            _languageList.Add("Portuguese-Brazilian", "pt-BR");
            _languageList.Add("Portuguese-European", "pt-PT");
            _languageList.Add("Romanian", "ro-RO");
            _languageList.Add("Russian", "ru-RU");
            _languageList.Add("Slovak", "sk-SK");
            _languageList.Add("Slovenian", "sl-SI");
            _languageList.Add("Spanish", "es-ES");
            _languageList.Add("Swedish", "sv-SE");
            _languageList.Add("Thai", "th-TH");
            _languageList.Add("Turkish", "tr-TR");
            // Both lists are filled in one pass over the dictionary, so _languages[i] and
            // _locales[i] always belong to the same pair. A second call would throw at the first
            // repeated key, which is why Connect calls this only once.
            foreach (KeyValuePair<string, string> entry in _languageList)
            {
                _languages.Add(entry.Key);
                _locales.Add(entry.Value);
            }
        }

        public string SelectedItem
        {
            get
            {
                return _languages[_selection];
            }
            set
            {
                // Looks up the name, then writes its locale straight to the registry; for example,
                // "German" stores "de-DE".
                _selection = _languages.IndexOf(value);
                var _locale = _locales[_selection];
                RegistryUtils.WriteString(RegistryHive.LocalMachine, languageRegistryKey, languageName, _locale);
            }
        }
    }
}
