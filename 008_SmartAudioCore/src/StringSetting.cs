/*
 * Stores a string in the Setting base type and exposes it through the untyped Value property.
 */
namespace SmartAudio.Core
{
    public class StringSetting : Setting
    {
        public string setting;

        public StringSetting(string name, SettingsTypes type, string setting)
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
                // A null value is stored as null, but a non-string object throws
                // InvalidCastException.
                setting = (string)value;
            }
        }
    }
}
