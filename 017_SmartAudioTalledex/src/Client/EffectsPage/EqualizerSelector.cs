/*
 * Lists twelve preset equalizer profiles, numbered 1 to 12 in the order added, and tracks which
 * one is active. Setting SelectedValue pushes the number to
 * EffectsSettings.CurrentEqualizerProfile. For presets it also records the number in
 * OldProfileValue and the client settings, while -1 marks a custom band set and is stored only
 * here. SetCurrentValue updates the stored number without touching the effect settings or raising
 * a notice. SelectedItem's getter derives the name from the current number.
 */
using System;
using SmartAudio.Core.Client;
using SmartAudio.Core;
using System.Windows;

namespace SmartAudio.Talledex.Client.EffectsPage
{
    using Properties = SmartAudio.Localization.Properties;

    public class EqualizerSelector : ItemSelector<string, int>
    {
        private EffectsPageClient _effectsPage;
        /// <summary>
        /// Counter for numbering presets; it is pre-incremented, so Default gets 1 and the last
        /// item gets 12.
        /// </summary>
        int _startingIndex = 0;
        private int _selectedValue;
        public EqualizerSelector(EffectsPageClient effectsPageClient)
            : base("EqualizerSelector", null)
        {
            try
            {
                this._effectsPage = effectsPageClient;
                AddItem("Default", ++_startingIndex);
                AddItem("Dance", ++_startingIndex);
                AddItem("Bass", ++_startingIndex);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_TREBLE, ++_startingIndex);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_LIVE, ++_startingIndex);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_ROCK, ++_startingIndex);
                AddItem("Soft-Rock", ++_startingIndex);
                AddItem("Jazz", ++_startingIndex);
                AddItem("Metal", ++_startingIndex);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_RAP, ++_startingIndex);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_CLASSIC, ++_startingIndex);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_VOCAL, ++_startingIndex);
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.EffectsPage.EqualizerSelector()", Severity.Error, ex);
            }
        }
       
        public override string SelectedItem
        {
            get
            {
                // Recomputed on every read from the stored number.
                base.SelectedItem = LookupKeyFromValue(SelectedValue);
                return base.SelectedItem;
            }
            set
            {
                // Sets only the base name and leaves SelectedValue unchanged.
                base.SelectedItem = value;
            }
        }

        public void SetCurrentValue(int value)
        {
            _selectedValue = value;
            // Records preset values in OldProfileValue even though nothing is pushed to the effect
            // settings.
            if (!IsCustomProfile(value))
            {
                OldProfileValue = value;
            }
        }

        private bool IsCustomProfile(int value)
        {
            // A value is a preset when it is below the item count: with twelve items, 5 is a
            // preset and 15 is custom.
            if (value < ItemsCollection.Count)
            {
                return false;
            }
            return true;
        }

        public override int SelectedValue
        {
            get
            {
                return _selectedValue;
            }
            set
            {
                //-1: Indicates custom band index
                // Save the old profile value before getting into the custom profile.
                if (value != -1 && IsCustomProfile(value) == false)
                {
                    OldProfileValue = value;
                    _effectsPage.ClientManager.Settings.SelectedEQProfile = value;
                }
                
                _selectedValue = value;
                // -1 is never written to CurrentEqualizerProfile, so the effect settings keep
                // their previous profile.
                if (_selectedValue != -1 )
                {
                    _effectsPage.EffectsSettings.CurrentEqualizerProfile = value;
                }               
                FirePropertyChanged("SelectedValue");
            }
        }

        /// <summary>
        /// Last preset value set through SelectedValue or SetCurrentValue.
        /// </summary>
        public int OldProfileValue
        {
            get;
            set;
        }
    }
}
