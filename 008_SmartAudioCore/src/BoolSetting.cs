/*
 * Keeps one named boolean setting and exposes it through the Setting base as an untyped Value.
 */
namespace SmartAudio.Core
{
    public class BoolSetting : Setting
    {
        public bool setting;

        public BoolSetting(string name, SettingsTypes type, bool setting)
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
                // The unboxing cast throws on null or on any non-bool value instead of storing it.
                setting = (bool)value;
            }
        }
    }
}
