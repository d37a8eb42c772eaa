/*
 * Offers four quick environment profiles by localized name and maps between name, profile value
 * and list position. Any current value outside those four reads back as ENVIRONMENT_DISABLED.
 * Setting SelectedValue, directly or through SelectedItem or SelectedProfile, writes the value to
 * EffectsSettings.CurrentEnvironment and raises a change notice. SetCurrentValue only updates the
 * cached value.
 */
using System;
using System.Collections.Generic;
using SmartAudio.Core.Client;
using System.Diagnostics;
using SmartAudio.Core;

namespace SmartAudio.Talledex.Client.EffectsPage
{
    using Properties = SmartAudio.Localization.Properties;

    public class EnvironmentProfileSelector : ItemSelector<string, EnvironmentProfile>
    {
        private EffectsPageClient _effectsPage;
        private List<EnvironmentProfile> _profiles;
        private EnvironmentProfile _selectedValue;
        public EnvironmentProfileSelector(EffectsPageClient effectsPageClient)
            : base("EnvironmentProfileSelector", null)
                     {
            this._effectsPage = effectsPageClient;
            try
            {
                AddItem(Properties.Resources.SA_EFFECTS_ENV_BATHROOM, EnvironmentProfile.ENVIRONMENT_BATHROOM);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_CONCERTHALL, EnvironmentProfile.ENVIRONMENT_CONCERTHALL);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_UNDERWATER, EnvironmentProfile.ENVIRONMENT_UNDERWATER);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_MUSICPUB, EnvironmentProfile.ENVIRONMENT_MUSIC_PUB);
                // Built after all four AddItem calls, so positions follow NameValuePair.Values;
                // SelectedProfile reads and writes these positions.
                _profiles = new List<EnvironmentProfile>();
                foreach (EnvironmentProfile p in NameValuePair.Values)
                {
                    _profiles.Add(p);
                }

            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.EnvironmentProfileSelector.EnvironmentProfileSelector()", Severity.Error, ex);
            }
		}
        
		
        public override string SelectedItem
        {
            get
            {
                // Recomputed on every read, so the base selection follows the coerced
                // SelectedValue.
                base.SelectedItem = LookupKeyFromValue(SelectedValue);
                return base.SelectedItem;
            }
            set
            {
                base.SelectedItem = value;
				SelectedValue = LookupValueInMap(value);
            }
        }
        public void SetCurrentValue(int currentValue)
        {
            // Casts without a range check and neither writes EffectsSettings nor raises a notice;
            // the getter below coerces a value that is not one of the four.
            _selectedValue = (EnvironmentProfile)currentValue;
        }
        public override EnvironmentProfile SelectedValue
        {
            get
            {
                // The getter writes back: if SetCurrentValue stored a value that is not a quick
                // profile, the first read replaces it with ENVIRONMENT_DISABLED for good.
                if (_selectedValue != EnvironmentProfile.ENVIRONMENT_DISABLED && ! IsQuickProfile(_selectedValue) ) //Custom profile selected ?
                {
                    _selectedValue = EnvironmentProfile.ENVIRONMENT_DISABLED;                   
                }
                return _selectedValue;
            }
            set
            {
                _selectedValue = value;
                // Every assignment goes through to the effect settings, even when the value does
                // not change.
                _effectsPage.EffectsSettings.CurrentEnvironment = (int)value;
                Trace.WriteLine("Environment Profile " + value + " = " + (int)value);
                FirePropertyChanged("SelectedValue");
            }
        }

        public int SelectedProfile
        {
            get
            {   
                EnvironmentProfile currentProfile = SelectedValue;
                int ix = 0;
                foreach (EnvironmentProfile p in _profiles)
                {
                    if (p == currentProfile)
                    {
                        return ix;
                    }
                    ix++;
                }
                return -1;
            }
            set
            {
                // -1 stands for no quick profile and maps to ENVIRONMENT_DISABLED.
                if (value == -1)
                {
                    SelectedValue = EnvironmentProfile.ENVIRONMENT_DISABLED;
                    return;
                }
                // Any value other than -1 indexes _profiles directly, so values outside 0 to 3
                // throw ArgumentOutOfRangeException.
                SelectedValue = _profiles[value];
            }
        }
        public int OldProfileValue
		{
			get;
			set;
		}  
        /// <summary>
        /// Linear scan over the four entries added in the constructor.
        /// </summary>
        public bool IsQuickProfile( EnvironmentProfile profile)
        {
            foreach (KeyValuePair<string, EnvironmentProfile> key in NameValuePair)
            {
                if (key.Value == profile)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
