/*
 * Offers three room sizes, Small, Medium and Large, added with the numbers 0, 1 and 2, and keeps
 * the chosen number in a local cache. Setting the selection writes that number to the effects
 * page's EffectsSettings.CurrentRoomSize. SetCurrentValue seeds the cache without writing it.
 */
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;

namespace SmartAudio.Talledex.Client.EffectsPage
{
    public class RoomSizeSelector : ItemSelector<string, int>
    {
        private int _selectedValue;
        private EffectsPageClient _effectsPage;

        public RoomSizeSelector(EffectsPageClient effectsPageClient)
            : base("RoomSizeSelector")
        {
            _effectsPage = effectsPageClient;
            AddItem("Small", 0);
            AddItem("Medium", 1);
            AddItem("Large", 2);
        }

        /// <summary>
        /// Changes only the cache; unlike the SelectedValue setter it does not write to
        /// EffectsSettings.
        /// </summary>
        public void SetCurrentValue(int currentValue)
        {
            _selectedValue = currentValue;
        }

        public override string SelectedItem
        {
            get
            {
                // The key is looked up again from the cached number on every read, so a number
                // seeded by SetCurrentValue is reflected here, and the base selection is refreshed
                // to match.
                base.SelectedItem = LookupKeyFromValue(SelectedValue);
                return base.SelectedItem;
            }
            set
            {
                base.SelectedItem = value;
                // Looks up the number for the chosen key and sends it through the SelectedValue
                // setter, which also writes it to the effects settings.
                SelectedValue = LookupValueInMap(value);
            }
        }
        public override int SelectedValue
        {
            get
            {
                return _selectedValue;
            }
            set
            {
                _selectedValue = value;
                _effectsPage.EffectsSettings.CurrentRoomSize = _selectedValue;
            }
        }
    }
}
