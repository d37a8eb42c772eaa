/*
 * Stores an integer in the Setting base type and exposes it through the untyped Value property.
 */
namespace SmartAudio.Core
{
    public class IntSetting : Setting
    {
        public int setting;

        public IntSetting(string name, SettingsTypes type, int setting)
            : base(name, type)
        {
            this.setting = setting;
        }

        public override object Value
        {
            get
            {
                return setting;
            }
            set
            {
                // Unboxing means a null or non-int value throws instead of being converted.
                setting = (int)value;
            }
        }
    }
}
