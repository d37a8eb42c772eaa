/*
 * Offers a two-item language picker, English and simplified Chinese. The chosen language is stored
 * as a locale code in the client manager's settings, which are reached through the owning feature
 * enumerator. Display names are the keys and locale codes the values, so the selector converts
 * between them in both directions.
 */
using System;
using System.Windows;

using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;

namespace SmartAudio.HP
{
   public class LanguageSelection : ItemSelector<string, string>
   {
      private AudioFeatureEnumerator _hpFeatureClient;
      /// <summary>
      /// Cached display name. It starts as English and is returned whenever the stored locale is
      /// blank or matches no item.
      /// </summary>
      private string _selectedValue = SmartAudio.Localization.Properties.Resources.SA_ENGLISH;

      public LanguageSelection(AudioFeatureEnumerator hpFeatureClient)
         : base("LanguageSelection", null)
      {
         try
         {
            _hpFeatureClient = hpFeatureClient;

            // The key is the localized display name and the value is the locale code. If adding
            // fails, the error is logged and the list stays partly filled.
            AddItem(SmartAudio.Localization.Properties.Resources.SA_ENGLISH, "en-US");
            AddItem(SmartAudio.Localization.Properties.Resources.SA_CHINESEPRC, "zh-Hans");
         }
         catch (Exception ex)
         {
            SmartAudioLog.Log("SmartAudio.HP.LanguageSelection()", Severity.Error, ex);
         }
      }

      /// <summary>
      /// Changes only the cached name; it neither writes settings nor raises a change notification.
      /// </summary>
      public void SetCurrentValue(string value)
      {
          _selectedValue = value;
      }

      public override string SelectedItem
      {
         get
         {
            // A stored "zh-Hans", for example, maps back to the Chinese display name, which
            // replaces the cache. An unknown locale leaves the previous cached name in place.
            string localeString = this.SelectedLocale;
            string val = "";
            if (localeString.Trim().Length > 0)
            {
               val = LookupKeyFromValue(localeString);
               if (val.Trim().Length > 0)
               {
                  _selectedValue = val;
               }
            }
            return _selectedValue;
         }
         set
         {
            _selectedValue = value;
            // Converts the display name to its locale code and stores it. The next line writes the
            // same value back through SelectedLocale before "SelectedValue" is raised.
            _hpFeatureClient.ClientManager.Settings.SelectedLocale = LookupValueFromKey(value);
            this.SelectedLocale = _hpFeatureClient.ClientManager.Settings.SelectedLocale;
            this.FirePropertyChanged("SelectedValue");
         }
      }

      public string SelectedLocale
      {
         get
         {
            return _hpFeatureClient.ClientManager.Settings.SelectedLocale;
         }
         set
         {
            _hpFeatureClient.ClientManager.Settings.SelectedLocale = value;
         }
      }

      public int SelectedIndex
      {
         get
         {
            return IndexOfItem(SelectedItem);
         }
         set
         {
            // Accepts -1 or an index within the list. -1 changes nothing, and out-of-range values
            // are silently ignored. Index 1, for example, assigns the second item through
            // SelectedItem, which stores its locale.
            if ((value < 0 && value >= -1)
               || (value >= 0 && value < ItemsCollection.Count))
            {
               if (value >= 0)
               {
                  SelectedItem = ItemsCollection[value];
               }
            }
         }
      }
   }
}
