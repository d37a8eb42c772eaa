/*
 * Lists 23 reverb environments by name and maps between name, profile value and list position. It
 * keeps no selection of its own: SelectedValue reads and writes EffectsSettings.CurrentEnvironment
 * directly. SelectedItem and SelectedProfile are both derived from that value, so they follow
 * changes made elsewhere to the effect settings. In the shown code no value is coerced and no
 * change notice is raised.
 */
using System;
using System.Collections.Generic;
using SmartAudio.Core.Client;
using System.Diagnostics;
using SmartAudio.Core; 

namespace SmartAudio.Talledex.Client.EffectsPage
{
    using Properties = SmartAudio.Localization.Properties;

    public class EnvironmentSelector : ItemSelector<string, EnvironmentProfile>
	{
        private EffectsPageClient _effectsPage;
        private List<EnvironmentProfile> _profiles;
        
        public EnvironmentSelector(EffectsPageClient effectsPageClient)
            : base("EnvironmentSelector", null)
        {
            try
            {
                this._effectsPage = effectsPageClient;
                
                AddItem(Properties.Resources.SA_EFFECTS_ENV_GENERIC, EnvironmentProfile.ENVIRONMENT_GENERIC);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_PADDEDCELL, EnvironmentProfile.ENVIRONMENT_PADDEDCELL);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_ROOM, EnvironmentProfile.ENVIRONMENT_ROOM);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_LIVINGROOM, EnvironmentProfile.ENVIRONMENT_LIVINGROOM);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_STONEROOM, EnvironmentProfile.ENVIRONMENT_STONEROOM);
                AddItem("Auditorium", EnvironmentProfile.ENVIRONMENT_AUDITORIUM);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_CAVE, EnvironmentProfile.ENVIRONMENT_CAVE);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_ARENA, EnvironmentProfile.ENVIRONMENT_ARENA);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_HANGAR, EnvironmentProfile.ENVIRONMENT_HANGAR);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_CARPETED_HALLWAY, EnvironmentProfile.ENVIRONMENT_CARPETEDHALLWAY);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_HALLWAY, EnvironmentProfile.ENVIRONMENT_HALLWAY);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_STONE_CORRIDOR, EnvironmentProfile.ENVIRONMENT_STONECORRIDOR);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_ALLEY, EnvironmentProfile.ENVIRONMENT_ALLEY);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_FOREST, EnvironmentProfile.ENVIRONMENT_FOREST);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_CITY, EnvironmentProfile.ENVIRONMENT_CITY);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_MOUTAINS, EnvironmentProfile.ENVIRONMENT_MOUNTAINS);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_QUARRY, EnvironmentProfile.ENVIRONMENT_QUARRY);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_PLAIN, EnvironmentProfile.ENVIRONMENT_PLAIN);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_PARKING_LOT, EnvironmentProfile.ENVIRONMENT_PARKINGLOT);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_SEWER_PIPE, EnvironmentProfile.ENVIRONMENT_SEWERPIPE);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_BLURRED, EnvironmentProfile.ENVIRONMENT_DRUGGED);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_DIZZY, EnvironmentProfile.ENVIRONMENT_DIZZY);
                AddItem(Properties.Resources.SA_EFFECTS_ENV_PSYCHOTIC, EnvironmentProfile.ENVIRONMENT_PSYCHOTIC);

                // Positions in this list are what SelectedProfile returns and accepts, in the
                // order NameValuePair.Values yields them.
                _profiles = new List<EnvironmentProfile>();
                foreach ( EnvironmentProfile p in NameValuePair.Values)
				{
					_profiles.Add(p);

                }
                // Goes through ItemSelector's own SelectedValue, not through the override below.
                base.SelectedValue = EnvironmentProfile.ENVIRONMENT_GENERIC;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.EffectsPage.EnvironmentSelector()", Severity.Error, ex);
            }
            
        }
		public override string SelectedItem
		{
			get
			{
			   	// Recomputed on every read from the current effect setting, so a change made
			   	// elsewhere shows up at the next read.
			   	base.SelectedItem = LookupKeyFromValue(SelectedValue);
				return base.SelectedItem;
			}
			set
			{
				base.SelectedItem = value;
				SelectedValue = LookupValueInMap(value);
				
			}
		}
		
		public override EnvironmentProfile SelectedValue
		{
			get{
                    // Any int casts to EnvironmentProfile, including values that are not in this
                    // list.
                    return (EnvironmentProfile)_effectsPage.EffectsSettings.CurrentEnvironment;
			}
			set{
                    // Writes straight through, so the effect settings change on every assignment.
                    _effectsPage.EffectsSettings.CurrentEnvironment = (int)value;
                    Trace.WriteLine("Environment Profile " + value + " = " + (int)value);
			}
		}

        public int SelectedProfile
		{
			get
			{
                // Reads the effect setting once and returns its position in _profiles, or -1 if
                // none matches.
                EnvironmentProfile currentProfile = SelectedValue;
				int ix = 0;
				foreach ( EnvironmentProfile p in _profiles)
				{
					if ( p == currentProfile )
					{
						return ix;
					}
					ix++;
				}
				return -1;
			}
			set
			{
				if ( value == -1 )
				{
                    // -1 goes to the effect settings directly, without SelectedValue's trace line.
                    _effectsPage.EffectsSettings.CurrentEnvironment = -1;
					return;
				}
				// Values other than -1 index _profiles directly, so anything outside 0 to 22
				// throws ArgumentOutOfRangeException.
				SelectedValue = _profiles[value];
			}
		}
    }
}
